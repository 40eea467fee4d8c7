using UnityEngine;

/// <summary>
/// Describes one content bundle: its id (engines 1.., coaches 101..), kind, version and where it
/// lives. Sits on every asset and info object next to its content class.
/// </summary>
public class AssetBundleClass : MonoBehaviour
{
    public int id;
    public AssetBundleType assetType;
    public DownloadState downloadState;
    /// <summary>
    /// Bundle version; a bundle whose supported_bundle_version is above the installed version
    /// cannot be updated in place.
    /// </summary>
    public int version;
    public int supported_bundle_version;
    /// <summary>
    /// Bundle name on the server and in the bundle file.
    /// </summary>
    public string asset_name;
    /// <summary>
    /// Resources path of a Disk asset.
    /// </summary>
    public string local_link;
    /// <summary>
    /// Size in MB.
    /// </summary>
    public float file_size;
    public Sprite ThumbnailImage;
}
