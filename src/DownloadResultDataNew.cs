using UnityEngine;

/// <summary>
/// Result of one bundle load or download: the asset id, the loaded root object and the object
/// carrying the request's DownloadInstance.
/// </summary>
public class DownloadResultDataNew
{
    public bool success;
    public int id;
    public GameObject asset;
    public GameObject instance;
}
