/// <summary>
/// Whether a store download is running.
/// </summary>
public enum AssetDownloadState
{
    Not_downloading, Downloading
}
