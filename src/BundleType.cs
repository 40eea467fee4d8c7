/// <summary>
/// How long a loaded bundle stays in memory: Permanent is never unloaded, Temporary is unloaded
/// once its result is delivered, Manual stays until AssetBundleDownload.removeFromMemory.
/// </summary>
public enum BundleType
{
    Permanent, Temporary, Manual
}
