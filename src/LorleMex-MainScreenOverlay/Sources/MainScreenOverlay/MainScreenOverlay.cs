// The game's name for the SDK's CsMainScreenOverlay (the component placed in the "mainscreenoverlay" scene).
public class MainScreenOverlay : LorleMex.CsMainScreenOverlay
{
}
