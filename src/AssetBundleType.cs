/// <summary>
/// Kind of a content bundle; the order matches AssetInstaller.categorySymbols.
/// </summary>
public enum AssetBundleType
{
    engine, coach, chapter, sound, route
}
