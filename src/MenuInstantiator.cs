/*
 * Runs the menu scene's startup. It builds the menu UI and sets up sign-in and cloud-save
 * handling. On the first entry it also creates the persistent objects that hold game data, the
 * asset bundle downloader, six asset info objects and the train manager. Each info object is
 * loaded one at a time: a cached bundle goes through the shared downloader, or a prefab shipped in
 * Resources is instantiated. Either way the result ends up in tempInfo, which the waiting
 * coroutine polls every frame. A stored version number then decides whether cached assets are
 * deleted and reloaded (loadInfos) or whether a server check may run (DownloadAssets). That check,
 * DrawScreenRoutine, refreshes changed info slots and counts updates for a badge, while Download
 * and DownloadFinished show and hide a loading bar that Update spins.
 */
using SA.Common.Pattern;
using SA.Analytics.Google;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class MenuInstantiator : MonoBehaviour {
    /// <summary>
    /// Count of assets with available updates; DrawScreenRoutine seeds it from the "updateCount"
    /// pref, adds to it and writes it back.
    /// </summary>
    public static int UpdateCount = 0;
    /// <summary>
    /// Handle to the running DrawScreenRoutine, kept so the result handlers can stop it when a load
    /// fails.
    /// </summary>
    public Coroutine downloadAssets;
    /// <summary>
    /// True from the start of DrawScreenRoutine until its last frame; the result handlers stop
    /// downloadAssets only while this is set.
    /// </summary>
    public bool coroutine_run;
    public AssetBundleDownload AssetsDownload;
    /// <summary>
    /// Start resets this to false; while it is true, neither Start nor loadInfos starts the server
    /// check.
    /// </summary>
    public bool Corroutines;
    public bool is_download = true;
    /// <summary>
    /// Read by Update each frame to spin the loading plane; Download sets it and DownloadFinished
    /// clears it.
    /// </summary>
    public static bool Rotate = false;
    /// <summary>
    /// Level count per chapter, indexed by chapter: Gamesave checks levels 0 to chapterData[i]-1 of
    /// chapter i, so four chapters with 5, 8, 10 and 12 levels.
    /// </summary>
    public static int[] chapterData = new int[] { 5, 8, 10, 12 };
    private GameObject temp_allAssetManager;
    public static Coroutine GameInfoCoroutine;
    public static Coroutine RemaingData;
    public Texture2D Big;
    public static bool isPlayServiceConnected = false;
    public static GameObject googlePlayServiceObject;
	/// <summary>
	/// DrawScreenRoutine sets this to true just before testing it, so its body runs on every call.
	/// </summary>
	public static bool download_at_first_entry = true;
    /// <summary>
    /// Pool of messages; pushNotification picks one at random for the notification scheduled 259200
    /// seconds (72 hours) ahead.
    /// </summary>
    public static string[] After72MEssage = { "Passengers, your attention please. Train No. 12433 Rajdhani Express is waiting for you on Platform No. 4.", "Yaatriyon, krupya dhyaan dein. Play Indian Train Simulator." };
    #region Download_State

    /// <summary>
    /// One flag per info slot 0 to 5, set by CheckVersionGameInfo when the server lists a different
    /// version for that slot; DrawScreenRoutine downloads only flagged slots.
    /// </summary>
    private bool[] downloadInfoCheck = new bool[6];
    /// <summary>
    /// Hand-off between loaders and waiting coroutines: a coroutine sets it to null, starts a load,
    /// and waits until a result handler or tempAssetIns fills it.
    /// </summary>
    public GameObject tempInfo;
    /// <summary>
    /// Set by OnLoadComplete when a cached bundle fails to load; Start's wait loops read it, clear
    /// it and fall back to the shipped prefab.
    /// </summary>
    private bool localLoadFailed;
    #endregion
    /// <summary>
    /// Time of the last server check, stored as a serialized string under "stored_time".
    /// </summary>
    private TimeCalculation timeCalculation = new TimeCalculation();

    #region GameStart
    /// <summary>
    /// Runs as a coroutine so it can wait frames for asynchronous bundle loads.
    /// </summary>
    IEnumerator Start() {
        
        // These fields are static and keep their values across scene loads, so each entry into the
        // menu resets them.
        isPlayServiceConnected = false;
        Rotate = false;
        is_download = true;
        Corroutines = false;
        coroutine_run = false;
        UpdateCount= 0;
        Application.targetFrameRate = 30;
        // Caps Unity's asset bundle cache at 629,000,000 bytes.
        Caching.maximumAvailableDiskSpace = 629000000;
        // MenuScene holds the prefab here; LoadMenu replaces it with the instance, so the prefab
        // must be loaded again before each LoadMenu call.
        MyMenu.MenuScene = (GameObject)Resources.Load("MenuScene");
        MyMenu.MenuSceneCamera = (GameObject)Instantiate(Resources.Load("QRCamera"));
        Game.mainCanvas = GameObject.Find("mainCanvas");
        MyMenu.MenuSceneCamera.SetActive(false);
        // The object is created only when none with this name is in the scene; the static field
        // keeps the reference used below.
        if (!GameObject.Find("googlePlayServiceObject")) {

            googlePlayServiceObject = new GameObject();
            googlePlayServiceObject.name = "googlePlayServiceObject";
            googlePlayServiceObject.AddComponent<GooglePlayService>();

            // First-run defaults: sign-in enabled and MultipleDevice set to 0.
            if (!PlayerPrefs.HasKey("google")) {
                PlayerPrefs.SetInt("google", 1);

                PlayerPrefs.SetInt("MultipleDevice", 0);
            }
        }
        // Logs in only when the "google" preference allows it and a network is reachable.
        if ((PlayerPrefs.GetInt("google") == 1) && (Application.internetReachability != NetworkReachability.NotReachable)) {

            StartCoroutine(googlePlayServiceObject.GetComponent<GooglePlayService>().LogIn());
        }
        // After the career is finished, signed-in players with MultipleDevice set load their cloud
        // saves. Others get the new-save handler subscribed to the manager's event and then called
        // once directly.
        if(Game.gamemode == GameMode.career_mode && PlayerPrefs.GetInt("CareerFinished")==1) {
            if (PlayerPrefs.GetInt("login") == 1 && PlayerPrefs.GetInt("MultipleDevice") == 1) {
                googlePlayServiceObject.GetComponent<GooglePlayService>().LoadSavedGames();
            } else {
                
                GooglePlaySavedGamesManager.ActionNewGameSaveRequest += googlePlayServiceObject.GetComponent<GooglePlayService>().ActionNewGameSaveRequest;
                googlePlayServiceObject.GetComponent<GooglePlayService>().ActionNewGameSaveRequest();
            }
        }
        // One-time GPU check on the text before the first '-': a name such as "Mali-G72" gives
        // "Mali", which turns shadows off; any other prefix gets hard shadows.
        if (PlayerPrefs.GetInt("CheckDevice") == 0) {
            string DeviceName = SystemInfo.graphicsDeviceName;
            string DeviceName_temp = DeviceName.Split('-')[0];
            if (DeviceName_temp == "Mali") {
                PlayerPrefs.SetInt("shadow", 0);
                MyMenu.MenuSceneCamera.transform.FindChild("Directional light").GetComponent<Light>().shadows = LightShadows.None;
            } else {
                PlayerPrefs.SetInt("shadow", 1);
                MyMenu.MenuSceneCamera.transform.FindChild("Directional light").GetComponent<Light>().shadows = LightShadows.Hard;
            }
            PlayerPrefs.SetInt("CheckDevice", 1);
        }
        // GameData already exists only when returning from gameplay; then the menu is rebuilt,
        // bundles are freed from memory and tracking starts after 2 seconds.
        if (GameObject.Find("GameData")) {
            LoadMenu();
            MenuITS.assetBundleDownload.removeFromMemory();
            yield return new WaitForSeconds(2);
            Manager.StartTracking();

        } else {
            LoadMenu();
            
            // Waits one frame after building the menu before creating the persistent objects.
            yield return null;
            GameObject tempGameData = new GameObject("GameData");
            Game.gameData = tempGameData.AddComponent<GameData>();
            DontDestroyOnLoad(tempGameData);
            GameObject tempAsset = new GameObject("assetBundleDownload");
            MenuITS.assetBundleDownload = tempAsset.AddComponent<AssetBundleDownload>();
            DontDestroyOnLoad(tempAsset);
            MenuITS.GameInfoAssetBundle = ((GameObject)Instantiate(Resources.Load("GameInfoAssetBundle"))).GetComponent<AssetBundleClass>();
            AssetsDownload = GameObject.Find("assetBundleDownload").GetComponent<AssetBundleDownload>();

            DontDestroyOnLoad(MenuITS.GameInfoAssetBundle.gameObject);
			temp_allAssetManager = new GameObject("AllAssetManager");
            temp_allAssetManager.AddComponent<AllAssetManager>();
            // The bundle host list is replaced rather than appended to, and Infos gets six empty
            // slots filled below.
            temp_allAssetManager.GetComponent<AllAssetManager>().serverLinks.Clear();
            temp_allAssetManager.GetComponent<AllAssetManager>().serverLinks.Add("http://www.bundle-host.example/AssetBundles/");
            temp_allAssetManager.GetComponent<AllAssetManager>().serverLinks.Add("http://cdn.bundle-host.example/");
            temp_allAssetManager.GetComponent<AllAssetManager>().Infos = new GameObject[6];
            // Stored version below 24 gives 1 (delete all assets), 24 to 26 gives 2 (delete coach,
            // route and engine assets and the infos), and 27 gives 3 (delete engine assets and the
            // infos). Each case stores 28; for example a stored 25 gives 2. A stored 28 or higher
            // leaves 0.
            int isVersionChanged = 0;
            if (PlayerPrefs.HasKey("gameversion")) {
                if (PlayerPrefs.GetInt("gameversion") < 24) {
                    isVersionChanged = 1;
                    PlayerPrefs.SetInt("gameversion", 28);
                } else if (PlayerPrefs.GetInt("gameversion")<27) {
                    isVersionChanged = 2;
                    PlayerPrefs.SetInt("gameversion", 28);
                } else if (PlayerPrefs.GetInt("gameversion") < 28) {
                    isVersionChanged = 3;
                    PlayerPrefs.SetInt("gameversion",28);
                }
            } else {
                // On a fresh install, with no stored version, the value stays 0 and version 28 is
                // stored.
                if (MenuITS.assetBundleDownload.checkIfLocal(MenuITS.GameInfoAssetBundle)) {
                    isVersionChanged = 0;
                }
                PlayerPrefs.SetInt("gameversion",28);

            }

            Debug.Log("version changed2:" + isVersionChanged);
            tempInfo = null;
            // The game info comes from the cache only when it is cached and the version is
            // unchanged; otherwise the shipped prefab is used. Download shows the bar before
            // OnLoadComplete is subscribed and the load starts.
            if (MenuITS.assetBundleDownload.checkIfLocal(MenuITS.GameInfoAssetBundle) && isVersionChanged == 0) {

                Download();
                MenuITS.assetBundleDownload.downloadResultEvent += OnLoadComplete;
				MenuITS.assetBundleDownload.loadFromLocal(MenuITS.GameInfoAssetBundle, BundleType.Permanent);
				
            } else {
				
                tempInfo = (GameObject)Instantiate(Resources.Load("gameinfo"));
            }
            // Polls each frame until OnLoadComplete or the fallback below supplies the object.
            while (tempInfo == null) {
                // A local copy that fails to load gives way to the one shipped with the game.
                if (localLoadFailed) {
                    localLoadFailed = false;
                    tempInfo = (GameObject)Instantiate(Resources.Load("gameinfo"));
                }
                yield return null;
            }
            temp_allAssetManager.GetComponent<AllAssetManager>().gameInfo = tempInfo;

            GameObject gameInfo = temp_allAssetManager.GetComponent<AllAssetManager>().gameInfo;
            // Child i of the game info describes the bundle for slot i; tempAssetIns uses the same
            // order: 0 engine, 1 coach, 2 career, 3 sound, 4 route, 5 express.
            for (int i = 0; i < 6; i++) {
                tempInfo = null;
                if (MenuITS.assetBundleDownload.checkIfLocal(gameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>()) && isVersionChanged == 0) {

                    Download();
                    MenuITS.assetBundleDownload.downloadResultEvent += OnLoadComplete;
					MenuITS.assetBundleDownload.loadFromLocal(gameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>(), BundleType.Permanent);
					
                } else {

                    tempAssetIns(i);
                }
                while (tempInfo == null) {
                    if (localLoadFailed) {
                        localLoadFailed = false;
                        tempAssetIns(i);
                    }
                    yield return null;
                }
                // Parenting under the manager keeps each info with the manager object, which is
                // kept across scene loads below.
                tempInfo.transform.parent = temp_allAssetManager.transform;

                temp_allAssetManager.GetComponent<AllAssetManager>().Infos[i] = tempInfo;
            }
			
            MenuITS.allAssetManager = temp_allAssetManager.GetComponent<AllAssetManager>();
			
            // DontDestroyOnLoad on a component applies to its whole GameObject.
            DontDestroyOnLoad(MenuITS.allAssetManager);
			
			
			
            GameObject tempTrainManager = (GameObject)Instantiate(Resources.Load("TrainManager"));
            tempTrainManager.name = "TrainManager";
            DontDestroyOnLoad(tempTrainManager);
            Game.trainManager = tempTrainManager.GetComponent<TrainManager>();
            yield return null;

            // Any version change deletes assets and reloads the infos through loadInfos, which
            // then runs the server check; with no change, DownloadAssets decides whether to check.
            if(isVersionChanged==1) {
               
                MenuITS.allAssetManager.deleteAllAssets();
               StartCoroutine(loadInfos());
            }else if (isVersionChanged == 2) {
                
                MenuITS.allAssetManager.deleteAsset(AssetBundleType.coach);
                    MenuITS.allAssetManager.deleteAsset(AssetBundleType.route);
                MenuITS.allAssetManager.deleteAsset(AssetBundleType.engine);
                MenuITS.allAssetManager.deleteAllInfos();
                StartCoroutine(loadInfos());
            } else if (isVersionChanged == 3) {

                MenuITS.allAssetManager.deleteAsset(AssetBundleType.engine);
                MenuITS.allAssetManager.deleteAllInfos();
                StartCoroutine(loadInfos());
            } else if (!Corroutines) {
               
                DownloadAssets();

            }
            if (isVersionChanged != 0) {
                // Sets the eleven keys "camera0" to "camera10" to 1 after a version change.
                for (int i = 0; i <= 10; i++) {
                    PlayerPrefs.SetInt("camera" + i, 1);
                    
                }
            }

            // pushNotification reads Infos 0, 1 and 2, so it must follow the loading above; after
            // a version change it reads the infos loaded in Start while loadInfos is still
            // running.
            pushNotification();
            if(isVersionChanged!=0) {
                AndroidToast.ShowToastNotification("You are using the latest version of ITS. All downloaded assets incompatible with this version have been removed.", 10);

            }
        }
        yield return null;
        
        // Reached on both the first entry and a return from gameplay.
        AndroidGoogleAnalytics.Instance.SendView("Menu Screen");

    }
    #endregion
    /// <summary>
    /// Shared save object that Gamesave refills and serializes each time.
    /// </summary>
    public static SavedData saveData= new SavedData();
    /// <summary>
    /// For each chapter, records the highest level j whose "ChapterLevelSucess"+i+j pref is 1. The
    /// key has no separator, so chapter 1 level 2 reads "ChapterLevelSucess12". If no level is
    /// done, chapterLevels keeps its default. The result is stored under "ChapterComplete".
    /// </summary>
    public static void Gamesave() {
        saveData.chapterClass.Clear();
        for(int i=0;i<chapterData.Length;i++) {
            saveData.chapterClass.Add(new Chapterdata());
            
            for (int j = 0; j < chapterData[i]; j++) {
                if(PlayerPrefs.GetInt("ChapterLevelSucess" + i + j)==1) {
                    saveData.chapterClass[i].chapterLevels=j;
                }
            }
        }
        saveData.Serialize(saveData);
        PlayerPrefs.SetString("ChapterComplete", saveData.serializedString);
    }
    /// <summary>
    /// Scans career unlocks in order and acts on the first one whose level is not completed. It
    /// clears pending notifications, then schedules an unlock reminder in 86400 seconds (24 hours)
    /// and a random message in 72 hours, and stops. If every level is done, nothing is cleared or
    /// scheduled.
    /// </summary>
    public void pushNotification() {
        for (int i = 0; i < MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks.Count; i++) {

            if (PlayerPrefs.GetInt("ChapterLevelSucess"+ MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].chater_id + MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].level_id) != 1) {
                // An unlock_id up to the engine count names an engine, counted from 1: id 3 uses
                // engineClass[2]; larger ids go to the coach branch.
                if (MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].unlock_id <= MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>().engineClass.Length) {
                    PlayerPrefs.SetInt("Notification" + MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].chater_id + MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].level_id, 1);
                    PushNotification.clearAllNotifications();
                    PushNotification.scheduleNotification("Indian Train Simulator", "Unlock new " + (MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>().engineClass[MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].unlock_id - 1].nameValue.ToUpper()) + " engine right now.", 86400);
                    PushNotification.scheduleNotification("Indian Train Simulator ", After72MEssage[Random.Range(0, After72MEssage.Length)], 259200);
                    break;
                } else {
                    PlayerPrefs.SetInt("Notification" + MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].chater_id + MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].level_id, 1);
                    PushNotification.clearAllNotifications();

                    // The coach comes from the last decimal digit of unlock_id: 14 gives 4, so
                    // coachClass[3].
                    string TrainId = ""+MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[i].unlock_id;
                    int coachNumber = int.Parse(TrainId.Substring(TrainId.Length-1));
                    PushNotification.scheduleNotification("Indian Train Simulator", "Unlock new " + (MenuITS.allAssetManager.Infos[1].GetComponent<CoachInfo>().coachClass[coachNumber-1].nameValue.ToUpper()) + " coach right now.", 86400);
                    PushNotification.scheduleNotification("Indian Train Simulator ", After72MEssage[Random.Range(0, After72MEssage.Length)], 259200);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Reloads the game info and the six infos the same way as Start, loading from the cache
    /// whenever a copy is there. Each old object is destroyed only after its replacement is in
    /// hand.
    /// </summary>
    private IEnumerator loadInfos() {
        tempInfo = null;
        if (MenuITS.assetBundleDownload.checkIfLocal(MenuITS.GameInfoAssetBundle)) {

            Download();
            MenuITS.assetBundleDownload.downloadResultEvent += OnLoadComplete;
            MenuITS.assetBundleDownload.loadFromLocal(MenuITS.GameInfoAssetBundle, BundleType.Permanent);

        } else {

            tempInfo = (GameObject)Instantiate(Resources.Load("gameinfo"));
        }
        while (tempInfo == null) {
            yield return null;
        }
        Destroy(temp_allAssetManager.GetComponent<AllAssetManager>().gameInfo);
        temp_allAssetManager.GetComponent<AllAssetManager>().gameInfo = tempInfo;

        GameObject gameInfo = temp_allAssetManager.GetComponent<AllAssetManager>().gameInfo;
        for (int i = 0; i < 6; i++) {
            tempInfo = null;
            if (MenuITS.assetBundleDownload.checkIfLocal(gameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>())) {

                Download();
                MenuITS.assetBundleDownload.downloadResultEvent += OnLoadComplete;
                MenuITS.assetBundleDownload.loadFromLocal(gameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>(), BundleType.Permanent);

            } else {

                tempAssetIns(i);
            }
            while (tempInfo == null) {
                yield return null;
            }
            tempInfo.transform.parent = temp_allAssetManager.transform;

            Destroy(temp_allAssetManager.GetComponent<AllAssetManager>().Infos[i]);
            temp_allAssetManager.GetComponent<AllAssetManager>().Infos[i] = tempInfo;
        }


        MenuITS.allAssetManager = temp_allAssetManager.GetComponent<AllAssetManager>();

        DontDestroyOnLoad(MenuITS.allAssetManager);



        // Start made the infos and the TrainManager already; these take their place.
        Destroy(Game.trainManager.gameObject);
        GameObject tempTrainManager = (GameObject)Instantiate(Resources.Load("TrainManager"));
        tempTrainManager.name = "TrainManager";
        DontDestroyOnLoad(tempTrainManager);
        Game.trainManager = tempTrainManager.GetComponent<TrainManager>();
        yield return null;
        if (!Corroutines) {

            downloadAssets = StartCoroutine(DrawScreenRoutine());

        }

    }
    /// <summary>
    /// Runs the server check the first time, or when at least two whole days have passed since the
    /// stored time; in both cases the current time is stored first. After 1 day and 23 hours, Days
    /// is 1, so the check is skipped.
    /// </summary>
    public void DownloadAssets() {
        if (PlayerPrefs.HasKey("stored_time")) {

            timeCalculation.serializedString = PlayerPrefs.GetString("stored_time");
            timeCalculation = (TimeCalculation)timeCalculation.DeSerialize();


            if (timeCalculation.getDifference().Days >= 2) {
                timeCalculation.StoreTime();
                timeCalculation.Serialize(timeCalculation);
                PlayerPrefs.SetString("stored_time", timeCalculation.serializedString);
                downloadAssets = StartCoroutine(DrawScreenRoutine());
            }
        } else {
            timeCalculation.StoreTime();
            timeCalculation.Serialize(timeCalculation);
            PlayerPrefs.SetString("stored_time", timeCalculation.serializedString);

            downloadAssets = StartCoroutine(DrawScreenRoutine());

        }



    }
	
	
	/// <summary>
	/// Maps a slot index to its shipped prefab; an index outside 0 to 5 leaves tempInfo unchanged.
	/// </summary>
	public void tempAssetIns(int i)
	{
		if (i == 0) {
            tempInfo = (GameObject)Instantiate(Resources.Load("EngineInfo"));
        } else if (i == 1) {
            tempInfo = (GameObject)Instantiate(Resources.Load("CoachInfo"));
        } else if (i == 2) {
            tempInfo = (GameObject)Instantiate(Resources.Load("CareerInfo"));
        } else if (i == 3) {
            tempInfo = (GameObject)Instantiate(Resources.Load("SoundInfo"));
        } else if (i == 4) {
            tempInfo = (GameObject)Instantiate(Resources.Load("RouteInfo"));

        } else if (i == 5) {
            tempInfo = (GameObject)Instantiate(Resources.Load("ExpressInfo"));
        }
	}
	
	
    #region DownloadResult
    /// <summary>
    /// Handles cache loads and unsubscribes itself, so each subscription handles exactly one
    /// result. On success the asset is instantiated into tempInfo. On failure it sets
    /// localLoadFailed and, if DrawScreenRoutine is running, stops it and shows the badge from the
    /// count stored earlier.
    /// </summary>
    public void OnLoadComplete(DownloadResultDataNew _drdn) {
        DownloadFinished();
        MenuITS.assetBundleDownload.downloadResultEvent -= OnLoadComplete;
        if (_drdn.success) {
            MenuITS.uiManager.downloadState = AssetDownloadState.Not_downloading;
            tempInfo = Instantiate(_drdn.asset);
            tempInfo.name += "local_version";

        } else {
            localLoadFailed = true;

            if (coroutine_run) {
                StopCoroutine(downloadAssets);
                MenuITS.uiManager.downloadState = AssetDownloadState.Not_downloading;
                if (PlayerPrefs.GetInt("updateCount") > 0) {
                    MenuITS.uiManager.mainmenu.StoreCountImage.gameObject.SetActive(true);
                    MenuITS.uiManager.mainmenu.storecount.text = "" + PlayerPrefs.GetInt("updateCount");
                } else {
                    MenuITS.uiManager.mainmenu.StoreCountImage.gameObject.SetActive(false);
                }
            }

            MenuITS.uiManager.downloadState = AssetDownloadState.Not_downloading;
        }
    }

    /// <summary>
    /// Same as OnLoadComplete but for server downloads; on failure tempInfo stays null and
    /// localLoadFailed is not set, so a running DrawScreenRoutine is stopped here instead of
    /// waiting on.
    /// </summary>
    public void OnDownLoadComplete(DownloadResultDataNew _drdn) {
        DownloadFinished();
        MenuITS.assetBundleDownload.downloadResultEvent -= OnDownLoadComplete;
        if (_drdn.success) {
            MenuITS.uiManager.downloadState = AssetDownloadState.Not_downloading;
            tempInfo = Instantiate(_drdn.asset);
            tempInfo.name += "server_version";

        } else {

            if (coroutine_run) {
                StopCoroutine(downloadAssets);
                MenuITS.uiManager.downloadState = AssetDownloadState.Not_downloading;
                if (PlayerPrefs.GetInt("updateCount") > 0) {
                    MenuITS.uiManager.mainmenu.StoreCountImage.gameObject.SetActive(true);
                    MenuITS.uiManager.mainmenu.storecount.text = "" + PlayerPrefs.GetInt("updateCount");
                } else {
                    MenuITS.uiManager.mainmenu.StoreCountImage.gameObject.SetActive(false);
                }
            }

            MenuITS.uiManager.downloadState = AssetDownloadState.Not_downloading;
        }
    }
    #endregion
    #region LoadMenu
    public static void LoadMenu() {//menu scene is instantiated at the time of game start
        // Places the instance under mainCanvas at zero local position and unit scale, with
        // MenuObjects under it; ForceUpdateCanvases lays the UI out right away.
        MyMenu.MenuScene = Instantiate(MyMenu.MenuScene);
        MyMenu.MenuScene.transform.parent = Game.mainCanvas.transform;
        MyMenu.MenuScene.transform.localPosition = Vector3.zero;
        MyMenu.MenuScene.transform.localScale = new Vector3(1, 1, 1);
        MyMenu.MenuObjects = (GameObject)Instantiate(Resources.Load("MenuObjects"));
        MyMenu.MenuObjects.transform.parent = MyMenu.MenuScene.transform;
        MyMenu.MenuObjects.transform.localPosition = Vector3.zero;
        MyMenu.MenuObjects.transform.localScale = new Vector3(1, 1, 1);
        Canvas.ForceUpdateCanvases();
    }
    #endregion
    #region ScreenRoutine
    /// <summary>
    /// Downloads the server game info and compares it with the current one. It then downloads only
    /// the slots whose version changed and counts asset updates for the store badge.
    /// </summary>
    public IEnumerator DrawScreenRoutine() {

        download_at_first_entry = true;
        coroutine_run = true;
        if (download_at_first_entry) {
            UpdateCount = PlayerPrefs.GetInt("updateCount");
            download_at_first_entry = false;
            tempInfo = null;
            MenuITS.uiManager.downloadState = AssetDownloadState.Downloading;

            Download();
            MenuITS.assetBundleDownload.downloadResultEvent += OnDownLoadComplete;
            MenuITS.assetBundleDownload.downloadAsset(MenuITS.GameInfoAssetBundle, BundleType.Permanent);
            Debug.Log("download game info");
            // Marks the current game info by name before it is compared with the downloaded one
            // and destroyed.
            MenuITS.allAssetManager.gameInfo.name += "scene version";
            while (tempInfo == null) {
                yield return null;
            }
            CheckVersionGameInfo(MenuITS.allAssetManager.gameInfo, tempInfo);

            Destroy(MenuITS.allAssetManager.gameInfo);
            MenuITS.allAssetManager.gameInfo = tempInfo;

            for (int i = 0; i < 6; i++) {
                if (downloadInfoCheck[i]) {
                    tempInfo = null;
                    MenuITS.uiManager.downloadState = AssetDownloadState.Downloading;
                    Download();
                    MenuITS.assetBundleDownload.downloadResultEvent += OnDownLoadComplete;
                    MenuITS.assetBundleDownload.downloadAsset(MenuITS.allAssetManager.gameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>(), BundleType.Permanent);
                    while (tempInfo == null) {
                        yield return null;
                    }

                    // Children are paired by index, up to the shorter list. A pair counts as an
                    // update when the new entry is not in the Disk state, a cached copy exists,
                    // and its version is newer. If supported_bundle_version is above the cached
                    // version, the cache is deleted; otherwise "AssetState"+id is set to 1. For
                    // example, cached 3 and new 5: supported 4 deletes, supported 3 flags.
                    int count = Mathf.Min(MenuITS.allAssetManager.Infos[i].transform.childCount, tempInfo.transform.childCount);
                    for (int j = 0; j < count; j++) {
                        if (tempInfo.transform.GetChild(j).GetComponent<AssetBundleClass>()) {
                            if (tempInfo.transform.GetChild(j).GetComponent<AssetBundleClass>().downloadState != DownloadState.Disk &&
                                MenuITS.assetBundleDownload.checkIfLocal(tempInfo.transform.GetChild(j).GetComponent<AssetBundleClass>())
                                && tempInfo.transform.GetChild(j).GetComponent<AssetBundleClass>().version > MenuITS.allAssetManager.Infos[i].transform.GetChild(j).GetComponent<AssetBundleClass>().version) {
                                UpdateCount++;
                                if (tempInfo.transform.GetChild(j).GetComponent<AssetBundleClass>().supported_bundle_version > MenuITS.allAssetManager.Infos[i].transform.GetChild(j).GetComponent<AssetBundleClass>().version) {
                                    MenuITS.assetBundleDownload.deleteLocalData(MenuITS.allAssetManager.Infos[i].transform.GetChild(j).GetComponent<AssetBundleClass>());
                                } else {
                                    PlayerPrefs.SetInt("AssetState" + tempInfo.transform.GetChild(j).GetComponent<AssetBundleClass>().id, 1);
                                }
                            }
                        }
                    }

                    // Entries the old info lacks count as updates too: 10 old children and 12 new
                    // ones add 2.
                    if (tempInfo.transform.childCount > count) {
                        UpdateCount += Mathf.Abs(count - tempInfo.transform.childCount);
                    }

                    Destroy(MenuITS.allAssetManager.Infos[i]);
                    MenuITS.allAssetManager.Infos[i] = tempInfo;
                    tempInfo.transform.parent = MenuITS.allAssetManager.transform;
                }
            }
            // The stored count survives restarts and is what the failure handlers show on the
            // badge.
            PlayerPrefs.SetInt("updateCount", UpdateCount);
            if (PlayerPrefs.GetInt("updateCount") > 0) {
                MenuITS.uiManager.mainmenu.StoreCountImage.gameObject.SetActive(true);
                MenuITS.uiManager.mainmenu.storecount.text = "" + PlayerPrefs.GetInt("updateCount");
            } else {
                MenuITS.uiManager.mainmenu.StoreCountImage.gameObject.SetActive(false);
            }

        }
        yield return null;
        // Cleared only after the final frame, so a failure during the routine still finds it set.
        coroutine_run = false;


    }

    /// <summary>
    /// Sets a flag only for slots whose version differs in either direction; the flags are cleared
    /// on each call.
    /// </summary>
    public void CheckVersionGameInfo(GameObject oldGameInfo, GameObject newGameInfo) {
        for (int i = 0; i < 6; i++) {
            downloadInfoCheck[i] = false;
            if (oldGameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>().version != newGameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>().version) {
                Debug.Log("check:" + i);
                downloadInfoCheck[i] = true;
            }
        }
    }
    #endregion

    #region Loading Display

    /// <summary>
    /// Acts only while the bar is hidden, so nested loads do not reset it; temp is set to the
    /// loadingPlane child that Update rotates.
    /// </summary>
    public static void Download() {
        if (!MenuITS.uiManager.LoadingBar.gameObject.activeInHierarchy) {
            Rotate = true;
            MenuITS.uiManager.loadingBarDisplay = true;
            MenuITS.uiManager.temp = null;
            MenuITS.uiManager.LoadingBar.gameObject.SetActive(true);
            MenuITS.uiManager.temp = MenuITS.uiManager.LoadingBar.transform.FindChild("loadingPlane").gameObject;

        }
    }

    /// <summary>
    /// Hides the bar every time it is called, even while another load is still pending.
    /// </summary>
    public static void DownloadFinished() {
        Rotate = false;
        MenuITS.uiManager.LoadingBar.gameObject.SetActive(false);
        MenuITS.uiManager.loadingBarDisplay = false;
    }
    #endregion

    /// <summary>
    /// Turns the plane 2 degrees per frame, about 60 degrees a second at the 30 fps target. It
    /// starts connectIfInternetAvailable each frame while a network is reachable, and marks the
    /// connection once Play services report connected.
    /// </summary>
    public void Update() {

        if (Rotate) {
            MenuITS.uiManager.temp.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, MenuITS.uiManager.temp.GetComponent<RectTransform>().eulerAngles.z + 2);

        }
        if (Application.internetReachability != NetworkReachability.NotReachable) {

            StartCoroutine(connectIfInternetAvailable());
        }

        if(GooglePlayConnection.State==GPConnectionState.STATE_CONNECTED) {
            isPlayServiceConnected = true;
        }
    }
    /// <summary>
    /// Shown on every menu except Welcome.
    /// </summary>
    public static void ServerBusyToast() {
        if (MenuITS.uiManager.currentMenu != MenuType.Welcome) {      
            
            AndroidToast.ShowToastNotification("Our servers might be Busy, please try later");
        }
    }
   

    /// <summary>
    /// Sets isPlayServiceConnected on its first run and then waits one second, so later frames see
    /// the flag set and return at once.
    /// </summary>
    public IEnumerator connectIfInternetAvailable() {
        if (!isPlayServiceConnected) {

            isPlayServiceConnected = true;
            yield return new WaitForSeconds(1);
            

        }
    }


}
