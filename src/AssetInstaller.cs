/*
 * Drives the detail screen for one store asset. AssetsInstall_Screen fills the texts and images
 * from an AssetBundleClass, then shows and wires the Install, Delete and Update buttons according
 * to download state, the is_Local flag and a per-id "AssetState" PlayerPrefs flag. Install_Asset
 * starts a download through MenuITS.assetBundleDownload, subscribes OnDownloadComplete, and runs a
 * coroutine that copies DownloadInstance progress into the bar each frame. The static
 * downloadstate is shared by every instance; while it is Downloading, installing, updating and
 * deleting are ignored, and only OnDownloadComplete sets it back. Download counts arrive through
 * an event that is subscribed before GetDownloads starts and that GetDownloadCount unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AssetInstaller : MonoBehaviour {
    public TopBar topBar;
    public BottomBar bottomBar;

    public GameObject AssetDetails;
    public Text Asset_name;
    public Image Asset_Image;
    public Text Asset_Category_name;
    public GameObject ProgressBar_Parent;
    public Image ProgressBar;
    public Text Asset_Size;
    public Text ProgressBar_percenteges;
    public Text Download_Count;
    public Text TotalSize;
    public Image Category;
    public GameObject Installed;
    public Button Install;
    public Button Delete;
    public Button Update_Assets;
    public Text Description;

    /// <summary>
    /// Asset of the download in flight; OnDownloadComplete reads this rather than its argument, so
    /// Install_Asset sets it before calling downloadAsset.
    /// </summary>
    public AssetBundleClass Current_InstallAsset;
    /// <summary>
    /// Divisors paired index-for-index with downloadrangeText; index 0 shows counts as K via 1000,
    /// index 1 as M via 1000000.
    /// </summary>
    public int[] downloadrange = new int[] { 1000, 1000000 };
    /// <summary>
    /// Indexed by (int)assetType, so its order must follow the AssetBundleType values, with one
    /// sprite for each value shown.
    /// </summary>
    public Sprite[] categorySymbols;
    public string[] downloadrangeText = new string[] { "K", "M" };

    /// <summary>
    /// Set to Downloading in Install_Asset and back to Not_downloading in either branch of
    /// OnDownloadComplete.
    /// </summary>
    public static AssetDownloadState downloadstate;

    /// <summary>
    /// Listeners added in AssetsInstall_Screen read this field when clicked, not when wired, so
    /// they act on the asset last passed to AssetsInstall_Screen.
    /// </summary>
    public AssetBundleClass assets;
    public string AssetName;
    public string AssetDescription;
    public int percentage;
    /// <summary>
    /// Used both as the bar's fill amount and as the fraction of file_size shown as downloaded.
    /// </summary>
    public float processValue;
    public GameObject installing;
    public GameObject server_Switch;
    public GameObject assetsDetails;
    public GameObject bottomBar_Assets;

    /// <summary>
    /// 1 or 0 from the server toggle at install time; it is sent with the start and success
    /// analytics hits and then reset to 0.
    /// </summary>
    public static int serverCount;


    // Use this for initialization
    void Start () {
        serverCount = 0;
    }
	
	// Update is called once per frame
	void Update () {

    }


    /// <summary>
    /// Displays The Selected Store Assets Details And Gives Various Option To Download And Install The Selected Asset
    /// </summary>
    /// <param name="CurrentAsset"></param>
    /// <param name="is_Local"></param>
    /// <param name="Assets"></param>
    public void AssetsInstall_Screen(int CurrentAsset, bool is_Local,AssetBundleClass Assets)
    {
        assets = Assets;
        MenuITS.uiManager.currentMenu = MenuType.DownloadManagerDetails;
        MenuITS.uiManager.StoreManager.ClearScreen();
        // Clearing first keeps handlers from an asset shown earlier from stacking onto this one.
        Install.onClick.RemoveAllListeners();
        Update_Assets.onClick.RemoveAllListeners();
        Delete.onClick.RemoveAllListeners();
        // Everything starts visible; the branches below hide what does not apply.
        server_Switch.SetActive(true);
        AssetDetails.SetActive(true);
        ProgressBar_Parent.SetActive(false);
        Delete.gameObject.SetActive(true);
        Install.gameObject.SetActive(true);
        Update_Assets.gameObject.SetActive(true);
        // Must run before AssetName and AssetDescription are read below.
        AssetClass(Assets);
        if (Assets.assetType == AssetBundleType.engine)
        {
            Asset_name.text = "" + AssetName.ToUpper();
        }
        else
        { Asset_name.text = "" + AssetName; }
        Description.text = AssetDescription;
        Asset_Image.sprite = Assets.ThumbnailImage;
        TotalSize.text = "" + Assets.file_size+" MB";
        Category.sprite = categorySymbols[(int)Assets.assetType];
        Asset_Category_name.text = "" + Assets.assetType.ToString().ToUpper();
        Download_Count.text = "" + 0;
        // Undownloaded assets show "--" and make no request. Otherwise GetDownloadCount is
        // subscribed before the coroutine starts, and it removes itself on the first count it
        // receives.
        if(Assets.downloadState == DownloadState.Undownloaded)
        {
            Download_Count.text = "--";
        }
        else
        {
            MenuITS.allAssetManager.DownloadCountEvent += GetDownloadCount;
            StartCoroutine(MenuITS.allAssetManager.GetDownloads(assets.id));
        }

        // Three layouts. A downloaded local asset gets Delete plus either the Installed marker or
        // Update. A downloaded non-local asset gets only Install. An Undownloaded asset gets the
        // Installed marker with no buttons.
        if (Assets.downloadState != DownloadState.Undownloaded)
        {
            if (is_Local)
            {
                server_Switch.SetActive(false);
                Install.gameObject.SetActive(false);
                Delete.onClick.AddListener(() => { delete(assets); });
                // Only the value 1 turns on Update. Any other value, including a missing key that
                // GetInt reads as 0, shows the Installed marker.
                if (PlayerPrefs.GetInt("AssetState" + Assets.id) != 1)
                {
                    Installed.SetActive(true);
                    Update_Assets.gameObject.SetActive(false);
                }
                else
                {
                    Update_Assets.gameObject.SetActive(true);
                    Update_Assets.onClick.AddListener(() => { Update_Asset(assets); });
                    Installed.SetActive(false);
                }
            }
            else
            {
                Install.onClick.AddListener(() => { Install_Asset(assets); });
                Delete.gameObject.SetActive(false);
                Installed.SetActive(false);
                Update_Assets.gameObject.SetActive(false);
            }
        }
        else
        {
            Installed.SetActive(true);
            server_Switch.SetActive(false);
            Delete.gameObject.SetActive(false);
            Install.gameObject.SetActive(false);
            Update_Assets.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Download The Asset ,Displays Progress Until The Asset Gets Downloaded
    /// </summary>
    /// <param name="Assets"></param>
    public void Install_Asset(AssetBundleClass Assets)
    {
        if (downloadstate != AssetDownloadState.Downloading)
        {
            // serverCount is 1 when the child "Toggle" isOn equals this behaviour's enabled flag,
            // otherwise 0.
            serverCount = ((server_Switch.gameObject.transform.FindChild("Toggle")).GetComponent<Toggle>().isOn == enabled) ? 1 : 0;

            SA.Analytics.Google.Manager.Client.SendEventHit("Server", "Selection", "ServerChanged", serverCount, false);

            // Set before the download starts, so further clicks on Install, Update or Delete do
            // nothing until the result event arrives.
            downloadstate = AssetDownloadState.Downloading;
            Current_InstallAsset = Assets;
            server_Switch.SetActive(false);
            Install.gameObject.SetActive(false);
            ProgressBar_Parent.SetActive(true);
            Asset_Size.text = "" + 0 + " MB/" + Assets.file_size+" MB";
            ProgressBar.fillAmount = 0;
            ProgressBar_percenteges.text = "" + 0 + "%";
            Debug.Log("" + assets.file_size);
            // Subscribed before downloadAsset is called. OnDownloadComplete removes it, so each
            // install adds exactly one handler.
            MenuITS.assetBundleDownload.downloadResultEvent += OnDownloadComplete;
            MenuITS.assetBundleDownload.downloadAsset(Assets, BundleType.Temporary);
            StartCoroutine(Progressbar(assets));
        }
    }

    /// <summary>
    /// progress value UpDation 
    /// </summary>
    /// <param name="Assets"></param>
    /// <returns></returns>
    IEnumerator Progressbar(AssetBundleClass Assets)
    {
        percentage = 0;
        processValue = 0;
        // Polls once per frame and ends only when the reported percentage reaches 99. For example,
        // 98.7 truncates to 98 and the loop continues. After the loop the bar gives way to the
        // installing indicator, which OnDownloadComplete hides.
        while(percentage < 99)
        {
            percentage = (int)DownloadInstance.percentage;
            processValue = DownloadInstance.progressvalue;
            Progressbar(percentage, processValue, Assets);
            yield return null;
        }
        ProgressBar_Parent.SetActive(false);
        installing.SetActive(true);
    }
    
    /// <summary>
    /// To update the Assets to latest Version
    /// </summary>
    /// <param name="Assets"></param>
    public void Update_Asset(AssetBundleClass Assets)
    {
        // Delete runs before Install_Asset. A successful delete also clears an AssetState flag of
        // 1 and hides Update; Install_Asset then sets downloadstate itself.
        if (downloadstate != AssetDownloadState.Downloading)
        {
            Update_Assets.gameObject.SetActive(false);
            delete(Assets);
            Install_Asset(Assets);
        }
    }

    /// <summary>
    /// To delete the Asset Which is already Installed
    /// </summary>
    /// <param name="Assets"></param>
    public void delete(AssetBundleClass Assets)
    {
        if (downloadstate != AssetDownloadState.Downloading)
        {
            // Cleared so that the failure branch below re-adds exactly one delete handler.
            Delete.onClick.RemoveAllListeners();
            // On success the screen switches to the install layout. On failure it keeps the
            // installed layout and rewires Delete so the user can retry.
            if (MenuITS.assetBundleDownload.deleteLocalData(Assets))
            {
                MenuITS.assetBundleDownload.removeFromMemory();
                Installed.SetActive(false);
                Delete.gameObject.SetActive(false);
                server_Switch.SetActive(true);
                Install.gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("AssetState" + assets.id) == 1)
                {
                    Update_Assets.gameObject.SetActive(false);
                    Update_Assets.onClick.RemoveAllListeners();
                    PlayerPrefs.SetInt("AssetState" + assets.id, 0);
                }
                // Wired with the argument asset, not the assets field.
                Install.onClick.AddListener(() => { Install_Asset(Assets); });
            }
            else
            {
                server_Switch.SetActive(false);
                Installed.SetActive(true);
                Delete.gameObject.SetActive(true);
                Install.gameObject.SetActive(false);
                Delete.onClick.AddListener(() => { delete(Assets); });
            }
        }
    }

    /// <summary>
    /// On Download Completion Event Will be fired and  Responsded here by updating UI
    /// </summary>
    /// <param name="_drdn"></param>
    public void OnDownloadComplete(DownloadResultDataNew _drdn)
    {
        // Removed first, so the handler fires once for each Install_Asset call.
        MenuITS.assetBundleDownload.downloadResultEvent -= OnDownloadComplete;
        if (_drdn.success)
        {
            downloadstate = AssetDownloadState.Not_downloading;
            Current_InstallAsset.downloadState = DownloadState.fully_downloaded;
            Installed.SetActive(true);
            server_Switch.SetActive(false);
            Install.gameObject.SetActive(false);
            Delete.gameObject.SetActive(true);
            // Reads Current_InstallAsset at click time.
            Delete.onClick.AddListener(() => { delete(Current_InstallAsset); });
            Install.onClick.RemoveAllListeners();
            Update_Assets.onClick.RemoveAllListeners();
            StartCoroutine(MenuITS.allAssetManager.SetDownloads(Current_InstallAsset.id));
            SA.Analytics.Google.Manager.Client.SendEventHit("Server", "ServerDownload", "ServerDownloadSuccess", serverCount, false);
            // Resets the server choice so the next install starts from the default toggle state.
            serverCount = 0; 
            (server_Switch.gameObject.transform.FindChild("Toggle")).GetComponent<Toggle>().isOn = false;

            // Clearing the flag makes AssetsInstall_Screen show the Installed marker rather than
            // Update the next time this asset opens.
            if (PlayerPrefs.GetInt("AssetState" + Current_InstallAsset.id) == 1)
            {
                PlayerPrefs.SetInt("AssetState" + Current_InstallAsset.id, 0);
            }
        }
        else
        {
            downloadstate = AssetDownloadState.Not_downloading;
            // After a failed download, a pending update flag is dropped along with the Update
            // button, and the Install button is rewired for another attempt.
            if (PlayerPrefs.GetInt("AssetState" + Current_InstallAsset.id) == 1)
            {
                Update_Assets.onClick.RemoveAllListeners();
                Update_Assets.gameObject.SetActive(false);
                PlayerPrefs.SetInt("AssetState" + Current_InstallAsset.id, 0);
            }                
            Install.onClick.RemoveAllListeners();
            Install.onClick.AddListener(() => { Install_Asset(assets); });
            server_Switch.SetActive(true);
            Install.gameObject.SetActive(true);
        }
        // Both outcomes hide the progress bar, the Update button and the installing indicator.
        ProgressBar_Parent.SetActive(false);
        Update_Assets.gameObject.SetActive(false);
        installing.SetActive(false);
    }

    /// <summary>
    /// Updates progress bar events
    /// </summary>
    /// <param name="percentage"></param>
    /// <param name="Percentage_Range"></param>
    /// <param name="Assets"></param>
    public void Progressbar(int percentage,float Percentage_Range,AssetBundleClass Assets)
    {
        ProgressBar_percenteges.text = "" + percentage + "%";
        // Shows the downloaded part rounded to two places. For example, 0.25 with file_size 40
        // gives "10 MB /40 MB".
        Asset_Size.text = "" + System.Math.Round(Percentage_Range * Assets.file_size, 2)+ " MB /"+assets.file_size+" MB" ;
        ProgressBar.fillAmount = Percentage_Range;
    }

    /// <summary>
    /// Gets the Count Of Downloads 
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    public void GetDownloadCount(int id, int count)
    {
        // Moves to the next unit once the scaled count reaches 1000; e.g. 1,000,000 / 1000 =
        // 1000 bumps the stored index from K to M. The index is kept in PlayerPrefs per id.
        if ((count / downloadrange[PlayerPrefs.GetInt("DownloadRange" + id)]) >= 1000)
        {
            PlayerPrefs.SetInt("DownloadRange" + id, PlayerPrefs.GetInt("DownloadRange" + id) + 1);
        }
        // Counts under 1000 show as they are. Otherwise integer division by the stored unit's
        // divisor applies. With index 0, 2500 gives 2 and shows "2K". With 1,500,000, 1500 ≥ 1000
        // first raises the index to 1, then 1,500,000 / 1,000,000 gives "1M".
        if (count >= 1000)
        {
            Download_Count.text = "" + (count / downloadrange[PlayerPrefs.GetInt("DownloadRange" + id)]) + downloadrangeText[PlayerPrefs.GetInt("DownloadRange" + id)];
        }
        else
        {
            Download_Count.text = "" + count;
        }
        // Pairs with the subscription in AssetsInstall_Screen, so each screen opening handles a
        // single count.
        MenuITS.allAssetManager.DownloadCountEvent -= GetDownloadCount;

    }
   /// <summary>
   /// Gets the Name and Description of Obtained Store Asset
   /// </summary>
   /// <param name="assets"></param>
    public void AssetClass(AssetBundleClass assets)
    {
        // Cleared first, so an assetType matched by none of the branches leaves both values null.
        // The caller then shows an empty name and description.
        AssetName = null;
        AssetDescription = null;
        if (assets.assetType == AssetBundleType.engine)
        {
            AssetName = assets.GetComponent<EngineClass>().nameValue;
            AssetDescription = assets.GetComponent<EngineClass>().description;
        }
        else if(assets.assetType == AssetBundleType.coach)
        {
            AssetName = assets.GetComponent<CoachClass>().nameValue;
            AssetDescription = assets.GetComponent<CoachClass>().description;
        }
        else if(assets.assetType == AssetBundleType.chapter)
        {
            AssetName = assets.GetComponent<ChapterClass>().chapter_name;
            AssetDescription = assets.GetComponent<ChapterClass>().description;
        }
        else if(assets.assetType == AssetBundleType.sound)
        {
            AssetName = assets.GetComponent<SoundClass>().name;
            AssetDescription = assets.GetComponent<SoundClass>().description;
        }
        else if (assets.assetType == AssetBundleType.route)
        {
            AssetName = assets.GetComponent<RouteClass>().name;
            AssetDescription = assets.GetComponent<RouteClass>().description;
        }

    }

}
