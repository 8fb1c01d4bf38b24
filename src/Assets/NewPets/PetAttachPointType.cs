/// <summary>
/// Eight values, Master first, numbered from zero in this order.
/// </summary>
public enum PetAttachPointType {
  Master,
  Head,
  Body,
  LeftEye,
  RightEye,
  ShellTop,
  Mouth,
  Lip
}
