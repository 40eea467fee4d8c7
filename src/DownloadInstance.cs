using UnityEngine;

/// <summary>
/// One running load or download. The statics give the progress of the current download:
/// percentage 0..100 and progressvalue 0..1.
/// </summary>
public class DownloadInstance : MonoBehaviour
{
    public static float percentage;
    public static float progressvalue;
    public AssetBundleClass abc;
}
