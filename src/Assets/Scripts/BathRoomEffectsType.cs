/// <summary>
/// Each EffectPlayer stores one of these eight values as its Type.
/// </summary>
public enum BathRoomEffectsType
{
    FrogJumpingSplash,
    PollenFloatingEffect,
    TapWaterSplash,
    TotoJumpingSlpash,
    TotoPushingToysSplash,
    TotoShakeWaterEffect,
    TotoSlidingSplash,
    ToyFallingSplash
}
