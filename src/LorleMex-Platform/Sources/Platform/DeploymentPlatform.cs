// The store a build is made for.
public enum DeploymentPlatform
{
	Android,
	Amazon,
	IOS,
	Other
}
