/// <summary>
/// Where an asset is. Disk (0, also called Downloaded and local) ships inside the game and loads
/// from Resources at local_link; the other values are bundles from the server.
/// fully_downloaded marks a bundle fetched in this run.
/// </summary>
public enum DownloadState
{
    Disk = 0,
    Downloaded = Disk,
    local = Disk,
    Undownloaded,
    NEW,
    fully_downloaded
}
