/// <summary>
/// Outcome of an asset bundle download, yielded last by downloadAssetBundle.
/// </summary>
public enum DownloadResult
{
	Success,
	Failure
}
