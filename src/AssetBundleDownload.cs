using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads content for the menus and the game. Disk assets come from Resources at local_link;
/// server assets are downloaded into persistentDataPath/Bundles/asset_name and loaded from there.
/// Every load or download ends with one downloadResultEvent; a batch of loadFromLocal calls ends
/// with DownloadResultCompletedEvent.
/// </summary>
public class AssetBundleDownload : MonoBehaviour
{
    public delegate void DownloadResult(DownloadResultDataNew _drdn);
    public delegate void DownloadResultCompleted();
    public event DownloadResult downloadResultEvent;
    public event DownloadResultCompleted DownloadResultCompletedEvent;

    // Open bundles by asset name, and how long each stays in memory.
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    private Dictionary<string, BundleType> bundleTypes = new Dictionary<string, BundleType>();
    // Local loads requested and not yet delivered; the batch is complete when it returns to 0.
    private int pendingLoads;

    public bool checkIfLocal(AssetBundleClass abc)
    {
        if (abc == null)
            return false;
        if (abc.downloadState == DownloadState.Disk)
            return true;
        return !string.IsNullOrEmpty(abc.asset_name) && File.Exists(LocalPath(abc));
    }

    /// <summary>
    /// Loads one frame later, so callers subscribe and request a whole batch first.
    /// </summary>
    public void loadFromLocal(AssetBundleClass abc, BundleType bundleType)
    {
        pendingLoads++;
        StartCoroutine(LoadRoutine(abc, bundleType));
    }

    public void downloadAsset(AssetBundleClass abc, BundleType bundleType)
    {
        StartCoroutine(DownloadRoutine(abc, bundleType));
    }

    /// <summary>
    /// Removes the downloaded copy; false when there was none (Disk assets have none).
    /// </summary>
    public bool deleteLocalData(AssetBundleClass abc)
    {
        if (abc == null || string.IsNullOrEmpty(abc.asset_name))
            return false;
        Release(abc.asset_name);
        string path = LocalPath(abc);
        if (!File.Exists(path))
            return false;
        File.Delete(path);
        return true;
    }

    /// <summary>
    /// Unloads every open bundle except the Permanent ones; objects already made stay.
    /// </summary>
    public void removeFromMemory()
    {
        List<string> names = new List<string>(bundles.Keys);
        for (int i = 0; i < names.Count; i++)
        {
            if (bundleTypes[names[i]] != BundleType.Permanent)
                Release(names[i]);
        }
    }

    IEnumerator LoadRoutine(AssetBundleClass abc, BundleType bundleType)
    {
        yield return null;
        GameObject asset = null;
        if (abc.downloadState == DownloadState.Disk)
            asset = Resources.Load(abc.local_link) as GameObject;
        else if (checkIfLocal(abc))
            asset = LoadBundleAsset(abc, bundleType);
        pendingLoads--;
        Deliver(abc, asset, bundleType);
        if (pendingLoads == 0 && DownloadResultCompletedEvent != null)
            DownloadResultCompletedEvent();
    }

    IEnumerator DownloadRoutine(AssetBundleClass abc, BundleType bundleType)
    {
        DownloadInstance.percentage = 0;
        DownloadInstance.progressvalue = 0;
        GameObject asset = null;
        string link = ServerLink();
        if (link != null && !string.IsNullOrEmpty(abc.asset_name))
        {
            WWW www = new WWW(link + abc.asset_name);
            while (!www.isDone)
            {
                DownloadInstance.progressvalue = www.progress;
                DownloadInstance.percentage = www.progress * 100f;
                yield return null;
            }
            if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
            {
                DownloadInstance.progressvalue = 1f;
                DownloadInstance.percentage = 100f;
                // The progress screens see 100 % a frame before the bundle is written (their
                // "installing" step) and another frame before the result.
                yield return null;
                Release(abc.asset_name);
                string path = LocalPath(abc);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, www.bytes);
                yield return null;
                asset = LoadBundleAsset(abc, bundleType);
                // A file that is no bundle is not kept as a local copy.
                if (asset == null)
                    deleteLocalData(abc);
            }
            else
            {
                Debug.Log("download failed: " + abc.asset_name + " " + www.error);
                MenuInstantiator.ServerBusyToast();
            }
        }
        Deliver(abc, asset, bundleType);
    }

    void Deliver(AssetBundleClass abc, GameObject asset, BundleType bundleType)
    {
        GameObject instance = new GameObject("DownloadInstance");
        instance.transform.parent = transform;
        instance.AddComponent<DownloadInstance>().abc = abc;
        DownloadResultDataNew result = new DownloadResultDataNew();
        result.success = asset != null;
        result.id = abc.id;
        result.asset = asset;
        result.instance = instance;
        if (downloadResultEvent != null)
            downloadResultEvent(result);
        Destroy(instance);
        if (bundleType == BundleType.Temporary && abc.downloadState != DownloadState.Disk)
            Release(abc.asset_name);
    }

    GameObject LoadBundleAsset(AssetBundleClass abc, BundleType bundleType)
    {
        AssetBundle bundle;
        if (!bundles.TryGetValue(abc.asset_name, out bundle) || bundle == null)
        {
            bundle = AssetBundle.LoadFromFile(LocalPath(abc));
            if (bundle == null)
                return null;
            bundles[abc.asset_name] = bundle;
            bundleTypes[abc.asset_name] = bundleType;
        }
        else if (bundleType == BundleType.Permanent)
        {
            bundleTypes[abc.asset_name] = bundleType;
        }
        GameObject asset = bundle.LoadAsset<GameObject>(abc.asset_name);
        if (asset == null)
        {
            string[] names = bundle.GetAllAssetNames();
            if (names.Length > 0)
                asset = bundle.LoadAsset<GameObject>(names[0]);
        }
        return asset;
    }

    void Release(string assetName)
    {
        AssetBundle bundle;
        if (bundles.TryGetValue(assetName, out bundle))
        {
            if (bundle != null)
                bundle.Unload(false);
            bundles.Remove(assetName);
            bundleTypes.Remove(assetName);
        }
    }

    static string LocalPath(AssetBundleClass abc)
    {
        return Path.Combine(Application.persistentDataPath, "Bundles", abc.asset_name);
    }

    /// <summary>
    /// The server chosen on the store's server switch (AssetInstaller.serverCount), else the first.
    /// </summary>
    static string ServerLink()
    {
        if (MenuITS.allAssetManager == null || MenuITS.allAssetManager.serverLinks.Count == 0)
            return null;
        int server = AssetInstaller.serverCount;
        if (server < 0 || server >= MenuITS.allAssetManager.serverLinks.Count)
            server = 0;
        return MenuITS.allAssetManager.serverLinks[server];
    }
}
