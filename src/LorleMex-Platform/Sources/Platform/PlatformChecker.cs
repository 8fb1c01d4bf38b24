// The game's name for the SDK's CsPlatformChecker.
public class PlatformChecker : LorleMex.Platform.CsPlatformChecker
{
}
