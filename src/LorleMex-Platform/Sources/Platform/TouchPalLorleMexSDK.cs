// The OBB downloader scripts import the namespace TouchPal.LorleMexSDK; they use nothing from it
// (their platform checks are the global PlatformChecker / DeploymentPlatform). A namespace exists only
// with a type in it, so this placeholder keeps it.
namespace TouchPal.LorleMexSDK
{
	internal static class LorleMexSDKNamespace
	{
	}
}
