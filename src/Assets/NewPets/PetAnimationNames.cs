/// <summary>
/// Holds the pet animator's constants: two layer indices, base 0 and facial 1, and the names of the
/// animation states as strings, so each name is written in one place and shared by every caller of
/// these members.
/// </summary>
public static class PetAnimationNames {
  public const int baseLayer = 0;
  public const int facialLayer = 1;

  /// <summary>
  /// Renaming a constant leaves its string untouched: the string, not the member name, is the value
  /// callers receive.
  /// </summary>
  public const string idle = "Idle";
  public const string walk = "Walk";
  public const string run = "Run";
  public const string sit = "Sit";
  public const string sitChewing = "SitChewing";
  public const string chewing = "Chewing";
  public const string slideIdle = "SlideIdle";
  public const string climbToBed = "ClimbToBed";
  public const string hesitateClimbToBed = "HestitateClimbToBed";
  public const string hesitateWalk = "HestitateWalk";
  public const string drinkMedicine = "DrinkMedicine";
  public const string drinkWater = "DrinkWater";
  public const string waitToDrink = "WaitToDrink";
  public const string waitForFood = "WaitForFood";
  public const string expectBeforeEat = "ExpectBeforeEat";
  public const string refuseToEat = "RefuseToEat";
  public const string teasing = "Teasing";
  public const string pettingStart = "PettingStart";
  public const string pettingEnd = "PettingEnd";
  public const string toTickle = "ToTickle";
  public const string rollOverTickle = "RollOverTickle";
  public const string rotateToLand = "RotateToLand";
  public const string startDance = "StartDance";
  public const string endDance = "EndDance";
  public const string wakeUp = "WakeUp";
}
