/*
 * Runs the main menu: five buttons open other menus through MenuITS.uiManager, Escape opens an
 * exit confirmation and a second press quits, and small popups drive the rate-it flow. The
 * play-now button builds a random session in InstantMode. It unlocks engines and coaches from
 * career progress, draws a present and unlocked engine and coach, then picks stations.
 * FromToRoutes lists available stations in fromRoutes, RandomCitySelection with type 1 fills
 * toRoutes from the chosen start, and with type 0 it finds a path with TraverseTravelCity and
 * passes it to CityListObject, which writes Game.gameData. These steps share the route lists and
 * endpoints, so their order matters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MainMenu : MonoBehaviour
{
    public RectTransform ms0bg;
    public TopBar topBar;
    public GameObject exitMenu;
    public GameObject rateMenu;
    public GameObject enjoyMenu;
    public GameObject suggestionMenu;
    public GameObject gameTitles;
    /// <summary>
    /// Init wires exactly five entries, and each button's position is the index that ButtonClicked
    /// compares against ButtonType, so the order here must follow the enum.
    /// </summary>
    public Button[] btns = new Button[5];
    public Button exit_yes, exit_no;
    public Button rate_yes, rate_no;
    public Button enjoy_yes, enjoy_no;
    public Button sugg_yes, sugg_no;
    /// <summary>
    /// True while the exit confirmation is open; it makes ButtonClicked ignore clicks and makes the
    /// next Escape quit instead of reopening the dialog.
    /// </summary>
    bool is_exitMenu;
    public int routedownloadid;
    public enum ButtonType
    {
        careermode,
        playnowmode,
        drivemode,
        storemode,
        settingmode
    }

    public int totalRoutes;
    public Routeinfo routeinfo;
    /// <summary>
    /// Stations with at least one downloaded or local route, as found by FromToRoutes; InstantMode
    /// draws the start from here.
    /// </summary>
    public List<GameObject> fromRoutes = new List<GameObject>();
    /// <summary>
    /// Every station linked to the chosen start, filled by Traverse, with the start itself removed
    /// afterwards by RandomCitySelection.
    /// </summary>
    public List<GameObject> toRoutes = new List<GameObject>();
    // Junctions that Traverse has walked through; they never enter toRoutes.
    List<GameObject> junctionsVisited = new List<GameObject>();
    public GameObject fromObject;
    public GameObject toObject;
    public List<GameObject> CityList = new List<GameObject>();
    public bool direction_forward = true;
    /// <summary>
    /// Each path from fromObject that reaches toObject; CityListObject uses only the first entry.
    /// </summary>
    public List<RouteInfoMainMenu> CityList_Route = new List<RouteInfoMainMenu>();
    public int ListRange;
    public Text storecount;
    public Image StoreCountImage;
    public CareerInfo careerinfo_engine;
    public EngineInfo engineinfo;
    public CoachInfo CoachInfo;

    public void Init()
    {
        is_exitMenu = false;
        exitMenu.SetActive(false);
        TopBarItems();
        for (int i = 0; i < 5; i++)
        {
            // Clearing first keeps repeated DrawScreen calls from stacking listeners; the same is
            // done for the exit buttons below.
            btns[i].onClick.RemoveAllListeners();
            // The loop variable is shared by all iterations, so capturing i would make every
            // listener see its final value 5; the copy gives each button its own index.
            int j = i;
            btns[i].onClick.AddListener(() => ButtonClicked(j));
        }

        exit_yes.onClick.RemoveAllListeners();
        exit_no.onClick.RemoveAllListeners();
        exit_yes.onClick.AddListener(() => ExitYes());
        exit_no.onClick.AddListener(() => ExitNo());
    }
    void Update()
    {

        // On Android the system back button arrives as Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Exitmenu();
        }
    }
    public void Exitmenu()
    {
        // Opens the dialog only on the first press, and only when no loading bar shows and game
        // info is loaded; in every other case, including a second press while the dialog is open,
        // the app quits at once.
        if (!is_exitMenu && !MenuITS.uiManager.loadingBarDisplay && MenuITS.allAssetManager != null && MenuITS.allAssetManager.gameInfo != null)
        {
            is_exitMenu = true;
            exitMenu.SetActive(true);
            // PlayerPrefs.GetInt returns 0 for a missing key, so the ad shows only once "showAd"
            // has been stored as 1.
            if (PlayerPrefs.GetInt("showAd") == 1)
            {
                UIManager.adObject.ShowInterstitial();
            }
        }
        else
        {

            Application.Quit();
        }
    }
    public void ExitYes()
    {
        Application.Quit();
    }
    public void ExitNo()
    {
        if (PlayerPrefs.GetInt("showAd") == 1) UIManager.adObject.RequestInterstitial();
        // Resetting the flag lets the next Escape reopen the dialog rather than quit.
        is_exitMenu = false;
        exitMenu.SetActive(false);
    }

    public void TopBarItems()
    {
        // Caches the shared top bar from uiManager and hides it with its back button while the
        // main menu is up.
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(false);
        topBar.back.SetActive(false);
    }

    public void DrawScreen()
    {
        // Init runs before activation, so each time the screen is drawn the exit dialog is closed
        // and the button listeners are rebuilt.
        Init();
        gameObject.SetActive(true);
    }
    public void ClearScreen()
    {
        // Dropping routeinfo and the endpoints means InstantMode must fetch routeinfo again, which
        // it does at its start.
        routeinfo = null;
        toObject = null;
        fromObject = null;
        fromRoutes.Clear();
        toRoutes.Clear();
        topBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    #region InstantMode
    public void InstantMode()
    {
        // Infos is used by slot here: 0 engines, 1 coaches, 2 career, 4 routes.
        routeinfo = MenuITS.allAssetManager.Infos[4].GetComponent<Routeinfo>();
        careerinfo_engine = null;
        engineinfo = null;
        CoachInfo = null;

        careerinfo_engine = MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>();
        engineinfo = MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>();
        CoachInfo = MenuITS.allAssetManager.Infos[1].GetComponent<CoachInfo>();

        // An engine is unlocked when some career unlock with its id points to a level whose
        // success flag is 1; the key joins chapter and level ids, so chapter 2 level 3 reads
        // "ChapterLevelSucess23". The loop only clears locked and never sets it.
        for (int i = 0; i < engineinfo.engineClass.Length; i++)
        {
            for (int j = 0; j < careerinfo_engine.career_unlocks.Count; j++)
            {
                if (
                    engineinfo.engineClass[i].GetComponent<AssetBundleClass>().id ==
                    careerinfo_engine.career_unlocks[j].unlock_id)
                {
                    if (PlayerPrefs.GetInt("ChapterLevelSucess" + careerinfo_engine.career_unlocks[j].chater_id + careerinfo_engine.career_unlocks[j].level_id) == 1)
                    {
                        engineinfo.engineClass[i].locked = false;
                    }
                }
            }
        }
        // Coaches are unlocked by the same rule as engines.
        for (int i = 0; i < CoachInfo.coachClass.Length; i++)
        {
            for (int j = 0; j < careerinfo_engine.career_unlocks.Count; j++)
            {
                if (CoachInfo.coachClass[i].GetComponent<AssetBundleClass>().id ==
                    careerinfo_engine.career_unlocks[j].unlock_id)
                {
                    if (PlayerPrefs.GetInt("ChapterLevelSucess" + careerinfo_engine.career_unlocks[j].chater_id + careerinfo_engine.career_unlocks[j].level_id) == 1)
                    {
                        CoachInfo.coachClass[i].locked = false;
                    }
                }
            }
        }

        AssetBundleClass coachData = null;
        AssetBundleClass engineData = null;
        // A drawn engine is rejected and redrawn when it is locked, or when it is neither
        // downloaded nor available locally.
        while (engineData == null)
        {
            // Random.Range on ints excludes the upper bound, so with 6 children ids 1..6 are
            // drawn from Range(1, 7).
            Game.gameData.engine_id = UnityEngine.Random.Range(1, MenuITS.allAssetManager.Infos[0].transform.childCount + 1);
            engineData = MenuITS.allAssetManager.GetAssetFromID(Game.gameData.engine_id);
            if (((engineData.downloadState != DownloadState.Downloaded) && (!MenuITS.assetBundleDownload.checkIfLocal(engineData))) || (engineData.gameObject.GetComponent<EngineClass>().locked))
                engineData = null;
        }
        while (coachData == null)
        {
            // Coach ids start at 101; with 6 children ids 101..106 are drawn. As with engines,
            // this never ends if no coach qualifies.
            Game.gameData.coach_id = UnityEngine.Random.Range(101, 101 + MenuITS.allAssetManager.Infos[1].transform.childCount);
            coachData = MenuITS.allAssetManager.GetAssetFromID(Game.gameData.coach_id);
            if (((coachData.downloadState != DownloadState.Downloaded) && (!MenuITS.assetBundleDownload.checkIfLocal(coachData))) || (coachData.gameObject.GetComponent<CoachClass>().locked))
                coachData = null;
        }

        // Rebuilds fromRoutes and refreshes isAvailable on every station before any station is
        // drawn.
        FromToRoutes();

        int RandomSelectionFrom = UnityEngine.Random.Range(0, fromRoutes.Count);

        // FromToRoutes adds only available stations, so this check passes on the first draw.
        while (!fromRoutes[RandomSelectionFrom].GetComponent<CityClass>().isAvailable)
        {
            RandomSelectionFrom = UnityEngine.Random.Range(0, fromRoutes.Count);
        }
        // Type 1 makes this the start and fills toRoutes with the stations reachable from it.
        RandomCitySelection(RandomSelectionFrom, 1);

        int RandomSelectionTo = UnityEngine.Random.Range(0, toRoutes.Count);

        // Traverse adds stations whatever their isAvailable, so unavailable destinations are
        // redrawn here.
        while (!toRoutes[RandomSelectionTo].GetComponent<CityClass>().isAvailable)
        {
            RandomSelectionTo = UnityEngine.Random.Range(0, toRoutes.Count);
        }
        // Type 0 makes this the destination, finds the path and sets Game.gameData.tier, which the
        // AI station list below depends on.
        RandomCitySelection(RandomSelectionTo, 0);

        Game.AI_Stations.Clear();
        // AI stations are the available stations from fromRoutes that lie on the chosen tier
        // route; a station is added once per matching entry in its route_id.
        for (int i = 0; i < fromRoutes.Count; i++)
        {
            for (int j = 0; j < fromRoutes[i].GetComponent<CityClass>().route_id.Count; j++)
            {
                if (Game.gameData.tier == (fromRoutes[i].GetComponent<CityClass>().route_id[j]))
                {
                    if (fromRoutes[i].GetComponent<CityClass>().stationid != -1)
                    {
                        Game.AI_Stations.Add(fromRoutes[i].GetComponent<CityClass>());
                    }
                }
            }
        }
        // Graphics settings 0, 1 and 2 allow 7, 8 and 9 cars; any other value keeps the earlier
        // max_cars.
        if (PlayerPrefs.GetInt("graphics") == 0)
        {
            MenuITS.tierData.max_cars = 7;
        }
        else if (PlayerPrefs.GetInt("graphics") == 1)
        {
            MenuITS.tierData.max_cars = 8;
        }
        else if (PlayerPrefs.GetInt("graphics") == 2)
        {
            MenuITS.tierData.max_cars = 9;
        }

        // The upper bound is excluded, so setting 0 gives 4 to 6 cars and setting 2 gives 4 to 8.
        Game.gameData.number_of_cars = UnityEngine.Random.Range(4, MenuITS.tierData.max_cars);

        // Time index 4 is redrawn, so with five time buttons the result is 0 to 3.
        Game.gameData.time = UnityEngine.Random.Range(0, MenuITS.uiManager.MenuList[3].GetComponent<QuickModeMenu>().time_btns.Length);
        while (Game.gameData.time == 4)
        {
            Game.gameData.time = UnityEngine.Random.Range(0, MenuITS.uiManager.MenuList[3].GetComponent<QuickModeMenu>().time_btns.Length);
        }

        // Weather indices 3 and 4 are redrawn in the same way.
        Game.gameData.weather = UnityEngine.Random.Range(0, MenuITS.uiManager.MenuList[3].GetComponent<QuickModeMenu>().weather_btns.Length);
        while (Game.gameData.weather == 3 || Game.gameData.weather == 4)
        {
            Game.gameData.weather = UnityEngine.Random.Range(0, MenuITS.uiManager.MenuList[3].GetComponent<QuickModeMenu>().weather_btns.Length);
        }

        Game.gameData.is_OnlyEngine = false;
        Game.gameData.is_DoubleEngine = false;
        Game.gamemode = GameMode.playnow;
    }
    #endregion

    public void ButtonClicked(int index)
    {
        // Clicks are ignored while the exit dialog is open, while loading, or before game info has
        // loaded.
        if (MenuITS.allAssetManager != null && !is_exitMenu && !MenuITS.uiManager.loadingBarDisplay && MenuITS.allAssetManager.gameInfo != null)
        {
            switch (index)
            {
                case (int)ButtonType.careermode:
                    ClearScreen();
                    MenuITS.uiManager.DrawMenu(MenuType.CarrierSelectionMenu);
                    break;
                case (int)ButtonType.playnowmode:
                    // ClearScreen runs before InstantMode, so InstantMode starts from empty lists
                    // and reloads routeinfo, and the loading screen is drawn only after gameData
                    // is filled.
                    ClearScreen();
                    InstantMode();
                    MenuITS.uiManager.DrawMenu(MenuType.LoadingScreen);
                    break;
                case (int)ButtonType.drivemode:
                    ClearScreen();
                    MenuITS.uiManager.DrawMenu(MenuType.DriveSelection);
                    break;
                case (int)ButtonType.storemode:
                    ClearScreen();
                    MenuITS.uiManager.DrawMenu(MenuType.DownloadManager);
                    break;
                case (int)ButtonType.settingmode:
                    ClearScreen();
                    MenuITS.uiManager.DrawMenu(MenuType.OptionsMenu);
                    break;
            }
        }
    }
    #region RateItAlert
    /// <summary>
    /// Enjoy yes leads to the rate popup and no to the suggestion popup; each choice closes the
    /// popup it came from.
    /// </summary>
    public void enjoyPopYes()
    {
        enjoyMenu.SetActive(false);
        rateMenu.SetActive(true);
    }
    public void enjoyPopNo()
    {
        enjoyMenu.SetActive(false);
        suggestionMenu.SetActive(true);
    }
    public void suggestPopYes()
    {
        suggestionMenu.SetActive(false);
        FeatureManager.SendEmail(1);
    }
    public void suggestPopNo()
    {
        suggestionMenu.SetActive(false);
    }
    public void ratePopYes()
    {
        rateMenu.SetActive(false);
        // The store link is picked from AdScript.rateIt by the current AdScript.game index.
        Application.OpenURL(AdScript.rateIt[AdScript.game]);
    }
    public void ratePopNo()
    {
        rateMenu.SetActive(false);
    }
    #endregion


    #region Traversing
    /// <summary>
    /// Marks each station, meaning a child whose stationid is not -1, available when one of its
    /// routes is downloaded or local, and collects the available ones in fromRoutes; junctions are
    /// skipped and keep their old flag.
    /// </summary>
    public void FromToRoutes()
    {
        fromRoutes.Clear();
        toRoutes.Clear();
        junctionsVisited.Clear();
        totalRoutes = routeinfo.routeClass.Length;		
        GameObject cities = routeinfo.transform.FindChild("cities").gameObject;
        for (int i=0; i<cities.transform.childCount;i++)
        {
            GameObject childs = cities.transform.GetChild(i).gameObject;
            if(childs.GetComponent<CityClass>().stationid != -1)
            { 
                // Route ids are checked in order and the first present one wins; missing ones set
                // the flag false until then. For route_id [2, 5] with 2 missing and 5 downloaded,
                // the flag goes false then true. A station with an empty route_id keeps its
                // previous flag.
                for (int j = 0; j < childs.GetComponent<CityClass>().route_id.Count; j++)
                {
                    // route_id entries index routeClass directly.
                    if (routeinfo.routeClass[(childs.GetComponent<CityClass>().route_id[j])].GetComponent<AssetBundleClass>().downloadState == DownloadState.Downloaded)
                    {
                        childs.GetComponent<CityClass>().isAvailable = true;
                        break;
                    }
                    else if (MenuITS.assetBundleDownload.checkIfLocal(routeinfo.routeClass[(childs.GetComponent<CityClass>().route_id[j])].GetComponent<AssetBundleClass>()))
                    {
                        childs.GetComponent<CityClass>().isAvailable = true;
                        // The first present route makes the station available.
                        break;
                    }
                    else
                    {
                        childs.GetComponent<CityClass>().isAvailable = false;
                    }
                }
                if (childs.GetComponent<CityClass>().isAvailable)
                {
                    fromRoutes.Add(childs);
                }
            }
        }
    }
    /// <summary>
    /// Type 1 sets the start and builds toRoutes; any other value sets the destination and searches
    /// the path, so the start must be chosen first.
    /// </summary>
    public void RandomCitySelection(int index, int type)
    {
        if (type == 1)
            fromObject = fromRoutes[index];
        else
            toObject = toRoutes[index];

        if (type == 1)
        {
            Traverse(fromRoutes[index]);
            // Traverse can walk back to the start through a previous link and list it, so it is
            // dropped here to keep start and destination apart.
            toRoutes.Remove(fromRoutes[index]);
        }

        if (type != 1)
        {
            CityList.Clear();
            CityList.Add(fromObject);
            direction_forward = true;
            CityList_Route.Clear();
            // The search first follows next links from the start; only when no forward path
            // reaches the destination does it try previous links.
            TraverseTravelCity(fromObject.GetComponent<CityClass>(), toObject.GetComponent<CityClass>(), true, new RouteInfoMainMenu());
            if (CityList_Route.Count == 0)
            {
                TraverseTravelCity(fromObject.GetComponent<CityClass>(), toObject.GetComponent<CityClass>(), false, new RouteInfoMainMenu());
            }
            CityListObject();
        }

    }
    /// <summary>
    /// Depth-first walk over both next and previous links. toRoutes doubles as the visited set of
    /// stations; non-station nodes are never added to it and are kept in junctionsVisited instead,
    /// so linked junctions are walked once.
    /// </summary>
    public void Traverse(GameObject root)
    {
        
        for(int i=0;i<root.GetComponent<CityClass>().next_cities.Count;i++)
        { 
            GameObject child = root.GetComponent<CityClass>().next_cities[i].gameObject;
           
            // A node already in either set is skipped, which keeps the walk from circling through
            // loops in the track graph.
            if (!(toRoutes.Contains(child)) && !junctionsVisited.Contains(child))
            {
                if (child.GetComponent<CityClass>().stationid != -1)
				{ 
					toRoutes.Add(child);
				}
				else
				{
					junctionsVisited.Add(child);
				}
				Traverse(child);
            }
               
        }
        // Following previous links too makes stations behind the start reachable as destinations.
        for(int i=0;i<root.GetComponent<CityClass>().previous_cities.Count;i++)
        {            
            GameObject child = root.GetComponent<CityClass>().previous_cities[i].gameObject;
            if (!(toRoutes.Contains(child)) && !junctionsVisited.Contains(child))
            {
                if (child.GetComponent<CityClass>().stationid != -1)
                {
                    toRoutes.Add(child);
                }
                else
                {
                    junctionsVisited.Add(child);
                }
                Traverse(child);
            }
        }
    }

    /// <summary>
    /// Builds paths depth first by copying the path so far for each branch, and records every copy
    /// whose last stop is dest. A station neighbour is followed through its first next or previous
    /// link only; at a junction the walk fans out to every other branch. Recursion stops where the
    /// chosen link list is empty; reaching dest does not stop it.
    /// </summary>
    public void TraverseTravelCity(CityClass root, CityClass dest,bool direction, RouteInfoMainMenu _Route)
    {
        // Each call gets its own copy, so a path stored in CityList_Route is never extended by
        // deeper calls.
        _Route.cities.Add(root);
        if (root == dest)
        {
            CityList_Route.Add(_Route);
        }
        if (direction)
        {
            if (root.next_cities.Count > 0)
            {
                if (root.next_cities[0].stationid != -1)
                {
                    TraverseTravelCity(root.next_cities[0], dest, direction, new RouteInfoMainMenu(_Route));
                }
                else
                {
                    // The junction branch whose entry in next_cities is root tells which route the
                    // walk arrived on; route_id is read at the same index, and stays 0 if root is
                    // not listed.
                    int route_id = 0;
                    for (int i = 0; i < root.next_cities[0].next_cities.Count; i++)
                    {
                        if (root == root.next_cities[0].next_cities[i])
                        {
                            route_id = root.next_cities[0].route_id[i];
                        }
                    }
                    for (int i = 0; i < root.next_cities[0].next_cities.Count; i++)
                    {
                        if (root != root.next_cities[0].next_cities[i])
                        {
                            // Arriving on route 0, a branch with route 0 goes forward and any
                            // other backward; arriving on route 2, a branch with route 2 goes
                            // backward and any other forward.
                            bool direction_new = false;
                            if (route_id == root.next_cities[0].route_id[i])
                            {
                                direction_new = route_id == 0 ? true : false;
                            }
                            else
                            {
                                direction_new = route_id == 0 ? false : true;
                            }
                            Debug.Log("Dorection\t\t:\t"+ direction_new);
                            TraverseTravelCity(root.next_cities[0].next_cities[i], dest, direction_new,new RouteInfoMainMenu(_Route));
                        }
                    }
                }
            }
        }
        else if (root.previous_cities.Count > 0)
        {
            if (root.previous_cities[0].stationid != -1)
            {
                TraverseTravelCity(root.previous_cities[0], dest, direction, new RouteInfoMainMenu(_Route));
            }
            else
            {
                int route_id = 0;
                // A junction lists every branch, root's too, in next_cities, parallel to route_id.
                for (int i = 0; i < root.previous_cities[0].next_cities.Count;i++ )
                {
                    if(root == root.previous_cities[0].next_cities[i])
                    {
                        route_id = root.previous_cities[0].route_id[i];
                    }
                }
                for (int i = 0; i < root.previous_cities[0].next_cities.Count; i++)
                {
                    if (root != root.previous_cities[0].next_cities[i])
                    {
                        // Branch direction follows the same rule as in the forward case above.
                        bool direction_new = false;
                        if (route_id == root.previous_cities[0].route_id[i])
                        {
                            direction_new = route_id == 0 ? true : false;
                        }
                        else
                        {
                            direction_new = route_id == 0 ? false : true;
                        }

                        TraverseTravelCity(root.previous_cities[0].next_cities[i], dest, direction_new, new RouteInfoMainMenu(_Route));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes start and end ids and objects, picks the tier route, sometimes drops a stop, and
    /// fills the station id list from the first found path.
    /// </summary>
    public void CityListObject()
    {
        Game.gameData.stationid = new List<int>();
        Game.gameData.starting_station = fromObject.GetComponent<CityClass>().stationid;
        Game.gameData.ending_station = toObject.GetComponent<CityClass>().stationid;
        Game.gameData.StartingStation = fromObject;
        Game.gameData.EndingStation = toObject;

        bool getTier = false;

        // Tier is the first route id shared by both stations that is downloaded or local. When a
        // pair differs and i is at the start's last route, tier falls back to that last id; for a
        // start with [1, 4] and a destination with [2], tier ends as 4.
        for (int i = 0; i < fromObject.GetComponent<CityClass>().route_id.Count; i++)
        {
            for (int j = 0; j < toObject.GetComponent<CityClass>().route_id.Count; j++)
            {
                if (fromObject.GetComponent<CityClass>().route_id[i] == toObject.GetComponent<CityClass>().route_id[j])
                {
                    if (routeinfo.routeClass[fromObject.GetComponent<CityClass>().route_id[i]].GetComponent<AssetBundleClass>().downloadState == DownloadState.Downloaded)
                    {
                        Game.gameData.tier = fromObject.GetComponent<CityClass>().route_id[i];
                        getTier = true;
                        break;
                    }
                    else if (MenuITS.assetBundleDownload.checkIfLocal(routeinfo.routeClass[fromObject.GetComponent<CityClass>().route_id[i]].GetComponent<AssetBundleClass>()))
                    {
                        Game.gameData.tier = fromObject.GetComponent<CityClass>().route_id[i];
                        getTier = true;
                        break;
                    }
                }
                else if (i == (fromObject.GetComponent<CityClass>().route_id.Count - 1))
                {
                    Game.gameData.tier = fromObject.GetComponent<CityClass>().route_id[i];
                }
            }
            if(getTier)
            {
                break;
            }
        }

        // Range(0, 3) yields 0, 1 or 2, so this runs one time in three, and only for paths with
        // more than two stops.
        if (CityList_Route[0].cities.Count > 2 && UnityEngine.Random.Range (0,3) == 2 )
		{
			// Indices 1 to Count-2 are drawn, so the first and last stops stay; a path of 5 stops
			// can lose stop 1, 2 or 3.
			int extractStationsRange = UnityEngine.Random.Range(1, CityList_Route[0].cities.Count-1);
			// The stop is dropped only if it lies on at most one route.
			if(CityList_Route[0].cities[extractStationsRange].route_id.Count <= 1)
			{
				CityList_Route[0].cities.RemoveAt(extractStationsRange);
				CityList.TrimExcess();
			}
		}
								
		for (int i = 0; i < CityList_Route[0].cities.Count; i++)
		{
			// Junctions have stationid -1 and are left out of the id list.
			if (CityList_Route[0].cities[i].GetComponent<CityClass>().stationid != -1)
			{ 
				Game.gameData.stationid.Add(CityList_Route[0].cities[i].GetComponent<CityClass>().stationid);
			}
		}
		// Counts legs between stations: 4 station ids give 3.
		Game.gameData.number_of_stations = Game.gameData.stationid.Count-1;
		
        
    }
    #endregion
}

/// <summary>
/// A path as an ordered list of stops; the copy constructor makes a new list holding the same
/// CityClass references, so a branch can grow its own path without touching its parent's.
/// </summary>
public class RouteInfoMainMenu
{
    public List<CityClass> cities = new List<CityClass>();
    public RouteInfoMainMenu()
    {
        cities.Clear();
    }
    public RouteInfoMainMenu(RouteInfoMainMenu _clone)
    {
        cities = new List<CityClass>();
        for (int i = 0; i < _clone.cities.Count; i++)
        {
            cities.Add(_clone.cities[i]);
        }
    }
}
