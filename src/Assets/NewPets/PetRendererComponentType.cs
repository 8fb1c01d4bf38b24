/// <summary>
/// Two values, Head as 0 and ClosedEye3 as 1.
/// </summary>
public enum PetRendererComponentType {
  Head,
  ClosedEye3
}
