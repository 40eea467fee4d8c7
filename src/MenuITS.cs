/*
 * Holds static references to the scene's managers so other classes, such as MainMenu, reach them
 * through MenuITS; Start fills them and initializes the UI manager before the tier data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuITS : MonoBehaviour
{
    public static TierData tierData;
    public static BaseData baseData;
    public static AssetBundleDownload assetBundleDownload;
    public static AssetBundleClass GameInfoAssetBundle;
    public static AllAssetManager allAssetManager;
    public static DownloadManager DownloadManager;
    public static ComingSoonData csd_global;
    public static int increment;
	public string googlePlayConnectionStatus;
    public static UIManager uiManager = null;
    void Start()
    {
        // The scene needs objects named UIManager, TierData and BaseData for these lookups.
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        uiManager.Init();
        tierData = GameObject.Find("TierData").GetComponent<TierData>();
        tierData.Init();
        baseData = GameObject.Find("BaseData").GetComponent<BaseData>();
    }
}
