/*
 * Sets up a train game scene: a Unity component whose Start coroutine waits for the track manager,
 * prepares per-run state, then spawns the player's train and, after it, AI trains at the route's
 * cities. Most state sits in static fields so other scripts can reach it through the class. The
 * instance fields engine_model, coach_model and engine_power hold the models being built for the
 * train currently spawning. They are filled either at once from Resources or later by
 * OnDownloadComplete, while the spawning coroutine checks them every frame. isInitialised turns
 * true only after SpawnEnemy has tried every AI slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game: MonoBehaviour {
	public static int link_stationId;
	public static int link_platformId;
	public static float link_spawnDistance;
	public static GameMode gamemode;
	public static int chapter;
	public static int chapter_Level;
	public static bool chapteravailable;
	public GameObject trainReference;
	public static GameObject player;
	public static GameObject GameScene;
	public static TrackSet trackSet;

	public static PathFinder pathfinder;
	public static TierData tierData;
	/// <summary>
	/// Index into gameData.stationid of the player's next target. SpawnPlayer sets it to 1 because
	/// entry 0 is the starting station.
	/// </summary>
	public static int next_station_index = 0;
	/// <summary>
	/// Last node of the player's selected path, set once the path finder has produced one; Update
	/// copies it into next_station_public.
	/// </summary>
	public static TrackItem target_station;
	public TrackItem next_station_public;
	public static int total_target_stations = 0;
	public static TrainManager trainManager;
	/// <summary>
	/// Index last handed out by getUniqueID; callers read it right after the call, and it also goes
	/// into AI container names.
	/// </summary>
	static int uniqueID=0;
	/// <summary>
	/// Slot 0 tracks used passenger name indexes and slot 1 freight ones. The lists themselves are
	/// created in Start, so getUniqueID must not run before that point.
	/// </summary>
	public static List<int>[] usedIDs=new List<int>[2];
	public static InputController inputController;
	public static MessagingSystem messagingSystem;
	public static CrashManager crashManager;
	public static WeatherInitialiser weatherInitialiser;
	public static PlayerTrainManager playerTrainManager;
	public static RenderCamScript renderCamScript;
	public static int total_stations;
	public static TrackSetData trackSetData;
	public static GameObject RenderTrainCamParent;
	public static GameObject RenderCamTarget;
	public static UnityEngine.UI.Text camTargetCount;
	public static TextMesh RenderCamText;
	public static GameObject mainCanvas;
	/// <summary>
	/// Route cities for the current tier; SpawnEnemy gives each one or two AI train slots.
	/// </summary>
	public static List<CityClass> AI_Stations=new List<CityClass>();
	public static List<GameObject> AITrains=new List<GameObject>();
	public static int compartment_count;
	public static GameData gameData;
	public static float total_val=0;
	/// <summary>
	/// Platform used instead of a platform type when the scene is reloaded (reLoadScene).
	/// </summary>
	public static int platform_id;
	public static TrackItem currentStation;
	public static PeopleManager peopleManager;
	public static GameObject loadingScreenMenu;
	public static GameObject loadingScreenGame;
	public static GameObject loadingAssetsScreenGame;
	/// <summary>
	/// Distance from the back of the engine to the last compartment, computed in SpawnPlayer;
	/// engine_val is the engine's own length.
	/// </summary>
	public static float dist_value;
	public static float engine_val;
	public int Coach_id = 0;
	/// <summary>
	/// False from Start until SpawnEnemy has finished placing AI trains.
	/// </summary>
	public static bool isInitialised=false;
	public static bool reLoadScene;
	/// <summary>
	/// Name pool for AI passenger trains whose express type is not 0, indexed through
	/// getUniqueID(0, ...).
	/// </summary>
	public string[] trainName = new string[] {"Lalbagh Express",
	  "Kaveri Express",
		"Brindavan Express",
		"Bagmati Express",
		"Chamundi Express",
		"Island Express",
		"Mumbai Gujarat Express",
		"Mumbai Saurashtra Mail",
		"Karnavati Express",
		"Bandra Bhuj Express",
		"Gujarat Mail",
		"Surya Nagiri Express",
		"Lok Shakthi Express",
		"Firozpur Janata Express",
		"Swaraj Express",
		"Paschim Express",
		"Jammu Tawi Special",
		"Golden Temple Malhour",
		"Jaipur AC Special",
		"Avantika Express",
		"Vivek Express",
		"Ajmer Express",
		"Vadodara Express",
		"Navajeevan Express",
	};
	/// <summary>
	/// Name pool for AI goods trains, indexed through getUniqueID(1, ...).
	/// </summary>
	public string[] freightTrainName=new string[]{ "Salt Cotours",
		"Ahmedabad Arrow",
		"Green Arrow",
		"Blue Flame",
		"Red Star",
		"Black Gold",
		"Green Bullet",
		"Freight Chief",
		"Super Link Express",
		"Dakshin Parcel Express",
		"Millennium Parcel Express"
	};
	/// <summary>
	/// Shared slots for the train being built. Each spawn step sets them to null and then waits
	/// until a synchronous load or OnDownloadComplete fills them.
	/// </summary>
	public GameObject engine_model = null;
	public GameObject coach_model = null;
	public GameObject engine_power=null;
	/// <summary>
	/// Appended to every AI train name and raised once per AI train, so names stay apart even when
	/// a name pool starts over.
	/// </summary>
	public int row = 0;
	public GameObject panthograph21;
	public GameObject panthograph22;
	public bool _random = true;
	public static float masterVolume;

	IEnumerator Start() {
		next_station_index = 0;
		AI_Stations.Clear();
		// Cities for the current tier. The track manager is not needed yet, so this runs before
		// the wait below.
		AI_Stations = MenuITS.allAssetManager.GetCityClassesFromRouteId(gameData.tier, true);
		// Later steps call into GameController.trackManager, so this waits one frame at a time
		// until it is assigned.
		while (GameController.trackManager == null) {
			yield return null;
		}
			usedIDs[0]=new List<int>();
			usedIDs[1]=new List<int>();
		usedIDs[0].Clear ();
		usedIDs[1].Clear ();
			isInitialised = false;
		_random = true;
		// A one-second pause before any spawning work.
		yield return new WaitForSeconds(1);
		uniqueID = 0;
		// The people system is kept only when the saved graphics setting is nonzero and the train
		// has coaches. Otherwise the PeopleManager and PeopleSample objects are switched off and
		// peopleManager is left unset.
		if (PlayerPrefs.GetInt("graphics") != 0 && !gameData.is_OnlyEngine) {
			if (GameObject.Find("PeopleManager")) {
				peopleManager = GameObject.Find("PeopleManager").GetComponent<PeopleManager>();
			}
		} else {
			if (GameObject.Find("PeopleManager")) {
				GameObject.Find("PeopleManager").SetActive(false);
			}
			if (GameObject.Find("PeopleSample")) {
				GameObject.Find("PeopleSample").SetActive(false);
			}

		}
		pathfinder=gameObject.AddComponent<PathFinder>();

		// messagingSystem is used without a null check, so it must be assigned before Start gets
		// here.
		messagingSystem.init();
		// Platform targets are calculated only after every platform reports ready, and spawning
		// starts only after that, because it looks up stations through the track manager.
		while (!GameController.trackManager.checkIfAllPlatformsInitialized()) {
			yield return null;
		}
		GameController.trackManager.calculateTargetsForAllPlatforms();
		yield return null;
		// SpawnPlayer runs as a separate coroutine. Start does not wait for it; it goes on to the
		// sound setup two frames later.
		StartCoroutine(SpawnPlayer());
		yield return null;
		yield return null;
		SoundInit();
		// Five seconds in, on the first run only, a frame-rate checker object is created. The
		// saved checkFrame key makes later sessions skip this.
		yield return new WaitForSeconds(5f);
		if (!PlayerPrefs.HasKey("checkFrame")) {
			GameObject ins=new GameObject("Checkframerate");
			inputController.checkframerate=ins.AddComponent<CheckFrameRate>();
			PlayerPrefs.SetInt("checkFrame",1);
		}
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Game Screen");
		yield return null;
	}



	IEnumerator SpawnPlayer() {

		// Cleared so the wait loops below keep yielding until the new models exist.
		engine_model = null;
		coach_model = null;
		engine_power=null;
		Coach_id = 0;
		// The coach bundle is looked up only for trains with coaches; for engine-only trains
		// coach_bundle stays null and is never read.
		AssetBundleClass engine_bundle=MenuITS.allAssetManager.GetAssetFromID(gameData.engine_id);
		AssetBundleClass coach_bundle=null;
		
		if (!gameData.is_OnlyEngine) {
			coach_bundle=MenuITS.allAssetManager.GetAssetFromID(gameData.coach_id);
			Coach_id = coach_bundle.id;
		}

		// A downloaded bundle is cloned at once from its Resources prefab (children EngineModel
		// and EnginePower). A bundle that is only local is loaded asynchronously and fills the
		// slots through OnDownloadComplete. If neither holds, the loop below waits on.
		if (engine_bundle.downloadState == DownloadState.Downloaded) {
			engine_model = Instantiate<GameObject>((((GameObject)Resources.Load(engine_bundle.local_link)).transform.FindChild("EngineModel")).gameObject);
			engine_power = Instantiate<GameObject>((((GameObject)Resources.Load(engine_bundle.local_link)).transform.FindChild("EnginePower")).gameObject);
		} else if (MenuITS.assetBundleDownload.checkIfLocal (engine_bundle)) {
			MenuITS.assetBundleDownload.downloadResultEvent+=OnDownloadComplete;
			MenuITS.assetBundleDownload.loadFromLocal(engine_bundle, BundleType.Manual);
		}
		// Waits once per frame; the engine must be ready before the coach load starts, so the two
		// callbacks never overlap.
		while(engine_model == null) {
			yield return null;
		}
		if (!gameData.is_OnlyEngine) {
			if (coach_bundle.downloadState == DownloadState.Downloaded) {
				coach_model = Instantiate<GameObject>((((GameObject)Resources.Load(coach_bundle.local_link)).transform.FindChild("Coach")).gameObject);
			} else if (MenuITS.assetBundleDownload.checkIfLocal(coach_bundle)) {
				MenuITS.assetBundleDownload.downloadResultEvent+=OnDownloadComplete;
				MenuITS.assetBundleDownload.loadFromLocal(coach_bundle, BundleType.Manual);
			}
			while(coach_model == null) {
				yield return null;
			}

		}

		TrackItem tempstation;

		// Starting platform: coach type 0 uses a passenger platform and any other type a goods
		// platform, keyed by the first two station ids. On reload platform_id is used instead.
		// Engine-only trains always use a passenger platform.
		if (!gameData.is_OnlyEngine) {
			if (coach_bundle.GetComponent<CoachClass>().coachType==0) {
				if (!reLoadScene)
					tempstation = GameController.trackManager.getStation(gameData.stationid[0], gameData.stationid[1], PlatformType.passenger);
				else
					tempstation = GameController.trackManager.getStation(gameData.stationid[0], gameData.stationid[1], platform_id);
			} else {
				if (!reLoadScene)
					tempstation = GameController.trackManager.getStation(gameData.stationid[0], gameData.stationid[1], PlatformType.goods);
				else
					tempstation = GameController.trackManager.getStation(gameData.stationid[0], gameData.stationid[1], platform_id);

				// Random cargo look. Random.Range(0, count+1) gives 0..count. For example, with
				// count 3, index 0 hides Goods-Asset-01 to -03, while index 2 hides only
				// Goods-Asset-02.
				if (coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset")!=null) {
					int count = coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset").gameObject.transform.childCount;
					int index=Random.Range(0,count+1);
					if (index==0) {
						for (int i=0;i<count;i++) {
							coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset").gameObject.transform.FindChild("Goods-Asset-0"+(i+1)).gameObject.SetActive(false);
						}
					} else
						coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset").gameObject.transform.FindChild("Goods-Asset-0"+index).gameObject.SetActive(false);
				}
			}
		} else
			tempstation = GameController.trackManager.getStation(gameData.stationid[0], gameData.stationid[1], PlatformType.passenger);

		// A missing station is only logged; currentStation keeps its old value, and the null is
		// still passed to the train builder below.
		if (tempstation==null)
		{
			Debug.Log(name + " no route to station");
		} else {
			currentStation=tempstation;
		}
		int no_of_compartments=gameData.number_of_cars;
		compartment_count=no_of_compartments;
		total_target_stations = gameData.stationid.Count;
		next_station_index=1;
		GameObject train = new GameObject();
		// Builds the train under the new empty container and returns the engine object, which
		// becomes the player.
		player=trainManager.indianTrainGeneratingOnpoint(tempstation, no_of_compartments, train, engine_model, coach_model, engine_power,gameData.is_OnlyEngine,gameData.is_DoubleEngine);
		train.name="trainPlayer";
		player.name="player";
		player.AddComponent<PlayerTrainManager>();
		playerTrainManager = player.GetComponent<PlayerTrainManager>();
		// Copies flags from trainManager and the last compartment from TrainManager.last_compart,
		// which the builder call above sets.
		player.GetComponent<PlayerTrainManager>().isPlayerOnly=trainManager.isEngineonly;
		player.GetComponent<PlayerTrainManager>().isDoubleEngine=trainManager.doubleEngineOnly;
		player.GetComponent<PlayerTrainManager>().no_of_compartments=no_of_compartments;
		player.GetComponent<PlayerTrainManager>().last=TrainManager.last_compart;
		if (!gameData.is_OnlyEngine) {
			if (coach_bundle.GetComponent<CoachClass>().coachType==0)
			{
				player.GetComponent<TrainController>().platformType=PlatformType.passenger;
			} else
				player.GetComponent<TrainController>().platformType=PlatformType.goods;		

		} else
			player.GetComponent<TrainController>().platformType=PlatformType.passenger;
		// Example: the engine is at spline distance 500, the last item is at 440 and the engine
		// length is 20. Then dist_value = |500-440| - 20 = 40, and train_length = 20 + 40 = 60.
		engine_val = engine_model.GetComponent<TrainLength>().length;
		dist_value = Mathf.Abs(player.GetComponent<SplineWalkerDistance>().InitialDistance - trainManager.FindlastItem(player.GetComponent<TrackItem>()).GetComponent<SplineWalkerDistance>().InitialDistance) - engine_val;
		player.GetComponent<PlayerTrainManager>().train_length = engine_val + dist_value;

		// Hierarchy: player under its container, and the container under GameScene.
		player.transform.parent = train.transform;
		train.transform.parent = GameScene.transform;
		// The first target is stationid[1], the station after the start.
		player.GetComponent<TrainController>().target_station=gameData.stationid[next_station_index];
		// Removes any AITrainManager from the player object, so only PlayerTrainManager is added
		// for it here.
		Destroy(player.GetComponent<AITrainManager>());
		yield return null;
		yield return null;
		// AI trains are spawned only after the player exists; trains are then refreshed with the
		// player already in place.
		StartCoroutine(SpawnEnemy());
		yield return null;
		GameController.trackManager.refreshAllTrains(null);

		inputController.Init();
		yield return null;
		yield return null;
		// Waits until the player's path finder has chosen a path, then reports success and takes
		// the path's final node as target_station.
		while (player.GetComponent<TrainController>().pathFinder.selected_path == null) {
			yield return null;
		}
		messagingSystem.PathFound(true);
		target_station = player.GetComponent<TrainController>().pathFinder.selected_path.path[player.GetComponent<TrainController>().pathFinder.selected_path.path.Count-1];
		
		yield return null;
	}

	public void OnDownloadComplete(DownloadResultDataNew _data) {
		// Unsubscribes first, so each subscription handles exactly one result, one per load
		// started by the spawners.
		MenuITS.assetBundleDownload.downloadResultEvent -= OnDownloadComplete;
		// On failure nothing is set, so the spawner waiting on that slot keeps yielding.
		if (_data.success) {
			// The asset type of the finished bundle decides whether the engine slots or the coach
			// slot is filled.
			if (_data.instance.GetComponent<DownloadInstance>().abc.assetType == AssetBundleType.engine) {
				engine_model = Instantiate<GameObject>((_data.asset.transform.FindChild("EngineModel")).gameObject);
				engine_power = Instantiate<GameObject>((_data.asset.transform.FindChild("EnginePower")).gameObject);
			} else if (_data.instance.GetComponent<DownloadInstance>().abc.assetType== AssetBundleType.coach) {
				coach_model = Instantiate<GameObject>((_data.asset.transform.FindChild("Coach")).gameObject);
			}
		}
	}

	IEnumerator SpawnEnemy() {

		// The candidate pools are rebuilt on every call from the asset manager's Infos groups.
		total_val = 0;
		List<GameObject> expressclassListFilter = new List<GameObject>();
		List<GameObject> expressclassList = new List<GameObject>();
		List<GameObject> goodsEngineList = new List<GameObject>();
		List<GameObject> goodsCoachList = new List<GameObject>();
		expressclassListFilter.Clear();
		// Express classes (group 5) are kept only when both their engine and coach bundles are
		// downloaded or locally loadable.
		for(int i=0;i<MenuITS.allAssetManager.Infos[5].transform.childCount;i++)
		{
			if ((MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[5].transform.GetChild(i).GetComponent<ExpressClass>().engine_id).downloadState == DownloadState.Downloaded)||(MenuITS.assetBundleDownload.checkIfLocal(MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[5].transform.GetChild(i).GetComponent<ExpressClass>().engine_id)))) {
				if ((MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[5].transform.GetChild(i).GetComponent<ExpressClass>().coach_id).downloadState == DownloadState.Downloaded)) {
					expressclassList.Add (MenuITS.allAssetManager.Infos[5].transform.GetChild(i).gameObject);
				} else if (MenuITS.assetBundleDownload.checkIfLocal (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[5].transform.GetChild(i).GetComponent<ExpressClass>().coach_id))) {
					expressclassList.Add (MenuITS.allAssetManager.Infos[5].transform.GetChild(i).gameObject);
				}
			}
		}
		// Engines (group 0) are kept only when their job type is Goods and the bundle is
		// available.
		for(int i=0;i<MenuITS.allAssetManager.Infos[0].transform.childCount;i++)
		{
			if (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[0].transform.GetChild(i).GetComponent<AssetBundleClass>().id).GetComponent<EngineClass>().jobType == JobType.Goods) {
				if ((MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[0].transform.GetChild(i).GetComponent<AssetBundleClass>().id).downloadState == DownloadState.Downloaded) || MenuITS.assetBundleDownload.checkIfLocal (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[0].transform.GetChild(i).GetComponent<AssetBundleClass>().id))) {

					if ((MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[0].transform.GetChild(i).GetComponent<AssetBundleClass>().id).downloadState == DownloadState.Downloaded)) {
						goodsEngineList.Add (MenuITS.allAssetManager.Infos[0].transform.GetChild(i).gameObject);
					} else if (MenuITS.assetBundleDownload.checkIfLocal (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[0].transform.GetChild(i).GetComponent<AssetBundleClass>().id))) {
						goodsEngineList.Add (MenuITS.allAssetManager.Infos[0].transform.GetChild(i).gameObject);
					}
				}
			}
		}
		// Coaches (group 1) are kept only when their type is Goods and the bundle is available.
		for(int i=0;i<MenuITS.allAssetManager.Infos[1].transform.childCount;i++)
		{
			if (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[1].transform.GetChild(i).GetComponent<AssetBundleClass>().id).GetComponent<CoachClass>().coachType == CoachType.Goods) {
				if ((MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[1].transform.GetChild(i).GetComponent<AssetBundleClass>().id).downloadState == DownloadState.Downloaded) || MenuITS.assetBundleDownload.checkIfLocal (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[1].transform.GetChild(i).GetComponent<AssetBundleClass>().id))) {

					if ((MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[1].transform.GetChild(i).GetComponent<AssetBundleClass>().id).downloadState == DownloadState.Downloaded)) {
						goodsCoachList.Add (MenuITS.allAssetManager.Infos[1].transform.GetChild(i).gameObject);
					} else if (MenuITS.assetBundleDownload.checkIfLocal (MenuITS.allAssetManager.GetAssetFromID(MenuITS.allAssetManager.Infos[1].transform.GetChild(i).GetComponent<AssetBundleClass>().id))) {
						goodsCoachList.Add (MenuITS.allAssetManager.Infos[1].transform.GetChild(i).gameObject);
					}
				}
			}
		}
		yield return null;
		int ordinaryTrain=0;
		// Local expresses are always moved to the filter list. For an ordinary entry, while fewer
		// than five have been taken, the entry at a random index is moved. That entry can differ
		// from entry i. After each removal, i-- checks the shifted slot again.
		for (int i=0;i<expressclassList.Count;i++) {
			if (expressclassList[i].GetComponent<ExpressClass>().type==ExpressType.locals) {
				expressclassListFilter.Add(expressclassList[i]);
				expressclassList.Remove(expressclassList[i]);
				expressclassList.TrimExcess();
				i--;
			} else {
				int index=Random.Range(0,expressclassList.Count);
				if (ordinaryTrain<5 && expressclassList[i].GetComponent<ExpressClass>().type==ExpressType.oridinary) {
					expressclassListFilter.Add(expressclassList[index]);
					expressclassList.Remove(expressclassList[index]);
					expressclassList.TrimExcess();
					ordinaryTrain++;
					i--;
				}
			}
		}

		yield return null;
		expressclassList.Clear();
		yield return null;
		yield return null;
		// Only the entries moved into the filter list remain as AI express choices.
		expressclassList=expressclassListFilter;
		yield return null;
		for (int i=0;i<AI_Stations.Count;i++) {
			int towards_player_count=2;
			
			// Random.Range(1,9) gives 1..8, and only 8 yields two slots, so about one city in
			// eight gets two AI trains.
			int max_AI_per_station=Random.Range(1,9);
			if (max_AI_per_station<8)
				max_AI_per_station=1;
			else
				max_AI_per_station=2;
			int current_AI_per_station=0;
			
			for (int j=0;j<max_AI_per_station;j++) {
				int targetStationAI=-1;
				TrackItem tempstation = null;
				List<CityClass> fwd_rev_list=new List<CityClass>();
				List<int> fwd_rev_list_dir=new List<int>();
				// Candidate destinations in order: a random next city and a random next city of
				// that one, then a random previous city and a random previous city of that one.
				// Each is added only when it exists.
				if (MenuITS.allAssetManager.GetNextCities(AI_Stations[i].GetComponent<CityClass>()).Count>0) {
					fwd_rev_list_dir.Add(1);
					fwd_rev_list.Add(MenuITS.allAssetManager.GetNextCities(AI_Stations[i].GetComponent<CityClass>())[Random.Range(0,MenuITS.allAssetManager.GetNextCities(AI_Stations[i].GetComponent<CityClass>()).Count)]);

					if (MenuITS.allAssetManager.GetNextCities(fwd_rev_list[fwd_rev_list.Count-1].GetComponent<CityClass>()).Count>0) {
						fwd_rev_list_dir.Add(1);
						fwd_rev_list.Add(MenuITS.allAssetManager.GetNextCities(fwd_rev_list[fwd_rev_list.Count-1].GetComponent<CityClass>())[Random.Range(0,MenuITS.allAssetManager.GetNextCities(fwd_rev_list[fwd_rev_list.Count-1].GetComponent<CityClass>()).Count)]);
					}
				}
				if (MenuITS.allAssetManager.GetPreviousCities(AI_Stations[i].GetComponent<CityClass>()).Count>0) {
					fwd_rev_list_dir.Add(0);
					fwd_rev_list.Add(MenuITS.allAssetManager.GetPreviousCities(AI_Stations[i].GetComponent<CityClass>())[Random.Range(0,MenuITS.allAssetManager.GetPreviousCities(AI_Stations[i].GetComponent<CityClass>()).Count)]);

					if (MenuITS.allAssetManager.GetPreviousCities(fwd_rev_list[fwd_rev_list.Count-1].GetComponent<CityClass>()).Count>0) {
						fwd_rev_list_dir.Add(0);
						fwd_rev_list.Add(MenuITS.allAssetManager.GetPreviousCities(fwd_rev_list[fwd_rev_list.Count-1].GetComponent<CityClass>())[Random.Range(0,MenuITS.allAssetManager.GetPreviousCities(fwd_rev_list[fwd_rev_list.Count-1].GetComponent<CityClass>()).Count)]);
					}
				}
				// Values 0..9: 0 to 6 pick a passenger express (about 70%), 7 to 9 a goods engine
				// and coach (about 30%).
				int AI_classifi = Random.Range(0, 10);
				Coach_id = 0;
				engine_model=null;
				coach_model=null;
				engine_power=null;
				// Each AI train gets 4 to 6 compartments.
				int no_of_compartments = Random.Range(4, 7);
				// With no express class, or no goods engine or coach, on the device this slot
				// spawns no train of that kind.
				if (AI_classifi < 7 ? expressclassList.Count == 0 : (goodsEngineList.Count == 0 || goodsCoachList.Count == 0))
					continue;
				GameObject train = new GameObject();
				int express_random=-1;
				int ai_engine_id;
				int ai_coach_id;
				if (AI_classifi < 7) {
					express_random=Random.Range(0,expressclassList.Count);
					ai_engine_id=expressclassList[express_random].GetComponent<ExpressClass>().engine_id;
					ai_coach_id=expressclassList[express_random].GetComponent<ExpressClass>().coach_id;
				} else {
					int engine_index=Random.Range(0, goodsEngineList.Count);
					int coach_index=Random.Range(0,goodsCoachList.Count);
					ai_engine_id=goodsEngineList[engine_index].GetComponent<AssetBundleClass>().id;
					ai_coach_id=goodsCoachList[coach_index].GetComponent<AssetBundleClass>().id;
				}
				int tempAI_direction = -1;
				// The first candidate city, in list order, for which this city has a platform of
				// the matching type wins; its direction goes to the AI manager.
				for (int k = 0; k < fwd_rev_list.Count; k++) {
					targetStationAI = fwd_rev_list[k].stationid;
					if (MenuITS.allAssetManager.GetAssetFromID(ai_coach_id).GetComponent<CoachClass>().coachType==0) {
						tempstation = GameController.trackManager.getStation(AI_Stations[i].GetComponent<CityClass>().stationid, targetStationAI, PlatformType.passenger);
					} else
						tempstation = GameController.trackManager.getStation(AI_Stations[i].GetComponent<CityClass>().stationid, targetStationAI, PlatformType.goods);
					if (tempstation != null) {
						tempAI_direction = fwd_rev_list[k].direction;
						break;
					}

				}

				// Unity's object-to-bool check is false both for null and for a destroyed object.
				if (tempstation) {
					Debug.Log("temp station is assigned");
					AssetBundleClass engine_bundle = MenuITS.allAssetManager.GetAssetFromID(ai_engine_id);
					AssetBundleClass coach_bundle = MenuITS.allAssetManager.GetAssetFromID(ai_coach_id);
					Coach_id = coach_bundle.id;
					// Same load-and-wait pattern as SpawnPlayer, so only one asynchronous load is
					// pending at a time.
					if (engine_bundle.downloadState == DownloadState.Downloaded) {
						engine_model = Instantiate<GameObject>((((GameObject)Resources.Load(engine_bundle.local_link)).transform.FindChild("EngineModel")).gameObject);
						engine_power = Instantiate<GameObject>((((GameObject)Resources.Load(engine_bundle.local_link)).transform.FindChild("EnginePower")).gameObject);
					} else if (MenuITS.assetBundleDownload.checkIfLocal(engine_bundle)) {
						MenuITS.assetBundleDownload.downloadResultEvent+=OnDownloadComplete;
						MenuITS.assetBundleDownload.loadFromLocal(engine_bundle, BundleType.Manual);
					}
					while(engine_model == null) {
						yield return null;
					}
					if (coach_bundle.downloadState == DownloadState.Downloaded) {
						coach_model = Instantiate<GameObject>((((GameObject)Resources.Load(coach_bundle.local_link)).transform.FindChild("Coach")).gameObject);
					} else if (MenuITS.assetBundleDownload.checkIfLocal(coach_bundle)) {
						MenuITS.assetBundleDownload.downloadResultEvent+=OnDownloadComplete;
						MenuITS.assetBundleDownload.loadFromLocal(coach_bundle, BundleType.Manual);
					}
					while(coach_model == null) {
						yield return null;
					}
					// Same cargo hiding as in SpawnPlayer, applied here when the coach type is 0.
					if (coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset")!=null && coach_bundle.GetComponent<CoachClass>().coachType==0) {
						int count = coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset").gameObject.transform.childCount;
						int index=Random.Range(0,count+1);
						if (index==0) {
							for (int k=0;k<count;k++) {
								coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset").gameObject.transform.FindChild("Goods-Asset-0"+(k+1)).gameObject.SetActive(false);
							}
						} else
							coach_model.transform.GetChild(0).transform.FindChild("Goods-Asset").gameObject.transform.FindChild("Goods-Asset-0"+index).gameObject.SetActive(false);
					}
					GameObject tempAI = trainManager.indianTrainGeneratingOnpoint(tempstation, no_of_compartments, train, engine_model, coach_model, engine_power, false, false);
					yield return null;

					if (coach_bundle.GetComponent<CoachClass>().coachType==0) {
						tempAI.GetComponent<TrainController>().platformType=PlatformType.passenger;
					} else
						tempAI.GetComponent<TrainController>().platformType=PlatformType.goods;	
					tempAI.AddComponent<AITrainManager>();
					tempAI.GetComponent<AITrainManager>().cityDirection=tempAI_direction;
					// Goods coaches draw from the freight pool, express type 0 uses its class
					// name, and others draw from the passenger pool. Example: freight index 3 with
					// row 7 gives freightTrainName[3] followed by 7.
					if (coach_bundle.GetComponent<CoachClass>().coachType==CoachType.Goods) {
						getUniqueID(1,freightTrainName.Length);
						tempAI.GetComponent<AITrainManager>().expressName="" + freightTrainName[uniqueID] + "" + row;
					} else if (expressclassList[express_random].GetComponent<ExpressClass>().type==0) {
						tempAI.GetComponent<AITrainManager>().expressName="" + expressclassList[express_random].GetComponent<ExpressClass>().name + "" + row; 
					}
					else { 
						getUniqueID(0,trainName.Length);
						tempAI.GetComponent<AITrainManager>().expressName="" + trainName[uniqueID] + "" + row;
					}
					tempAI.name = "" + tempAI.GetComponent<AITrainManager>().expressName;
					// For express type 0 no index is drawn, so uniqueID here still holds the
					// previous pick.
					train.name="trainAI " +coach_bundle.GetComponent<CoachClass>().coachType+" "+uniqueID;

					row++;
					tempAI.GetComponent<AITrainManager>().no_of_compartments = no_of_compartments;
					// Stores the spawn city, the engine id and the last compartment that the
					// builder set on TrainManager.
					tempAI.GetComponent<AITrainManager>().current_station = AI_Stations[i].stationid;
					tempAI.GetComponent<AITrainManager>().ai_train_id = ai_engine_id;
					tempAI.GetComponent<AITrainManager>().last_AI_Compart = TrainManager.last_compart;
					tempAI.transform.parent = train.transform;
					train.transform.parent = GameScene.transform;
					tempAI.GetComponent<TrainController>().target_station=targetStationAI;
					AITrains.Add(tempAI);
				
				
					current_AI_per_station++;
					// Stops filling this city's slots once its quota is met.
					if (current_AI_per_station >= max_AI_per_station) {
						break;
					}

				} else {
					Debug.Log("temp station is null");
				}
			}

		}
		yield return null;
		yield return null;
		// Set only after every city's slots have been tried, then all trains are refreshed with
		// the AI trains included.
		isInitialised=true;
		GameController.trackManager.refreshAllTrains(null);
		yield return null;
	}

	/// <summary>
	/// Picks a random index in [0, length) that has not yet been handed out for this name list and
	/// stores it in the static uniqueID. Type 0 is the passenger name list and type 1 is the
	/// freight list. On a clash it calls itself again with a fresh random index. Once every index
	/// has been handed out the list starts over, so names repeat (the row number keeps them
	/// apart). Callers read uniqueID right after the call.
	/// </summary>
	void getUniqueID(int type,int length)
	{
		// Once every index has been used, the list starts over, so the search below can always
		// finish.
		if (usedIDs[type].Count>=length)
			usedIDs[type].Clear();
		int id=Random.Range(0,length);
		if (usedIDs[type].Count==0)	 {
			uniqueID=id;
			usedIDs[type].Add(uniqueID);
		} else {
			// Scans the used list. A match draws again through recursion; reaching the last entry
			// with no match records the draw. Example: length 3, used {0,2}. Drawing 2 recurses;
			// drawing 1 passes 0, reaches 2 as the last entry and adds 1.
			for (int a = 0; a < usedIDs[type].Count; a++) {
				if (usedIDs[type][a]==id) {
					getUniqueID(type,length);
					break;
				} else {
					if (a==usedIDs[type].Count-1) {
						uniqueID=id;
						usedIDs[type].Add(uniqueID);
						break;
					}
				}
			}
		}
	}

	void Update() {
			// Copies the static target into the instance field next_station_public.
			if(target_station)
			{
				next_station_public=target_station;

			}
		// The input controller is updated from here each frame, once it has been assigned.
		if (inputController) {
			inputController.MyUpdate();
		}
	}

	void SoundInit() {

		// The saved "sound1" value becomes the global listener volume; PlayerPrefs returns 0 when
		// the key is missing, which mutes all audio.
		masterVolume=PlayerPrefs.GetFloat("sound1");
		AudioListener.volume=masterVolume;
	}

}
