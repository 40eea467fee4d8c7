/*
 * Drives a career chapter's level-selection screen, from loading the chapter's levels through
 * showing a chosen level's details to leaving the screen. DrawScreen calls LevelsScreen, Init and
 * ShowScreen in that order: LevelsScreen sets totalbuttons, which Init uses to size btns, and
 * ShowScreen selects a level through ButtonClicked, which walks btns. ButtonClicked recolours the
 * buttons and starts the LevelDetails coroutine, which resolves the level's engine, coach and
 * route assets, sets the bottom bar to Download, Select or Locked, and fills route, time and
 * weather fields plus Game.gameData stations. Progress is shared through PlayerPrefs keys built
 * from the chapter and level index, and through static Game fields. Begin, DownloadAssets and
 * BackButton each leave the screen through ClearScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// list of chapters will be shown in UI 
/// according to Setting(Options selection) menu
/// Data will saved in playerpref
/// </summary>

public class CareerLevelSelections : MonoBehaviour
{
    //current Topbar
    public TopBar topBar;

    //current Botttombar
    public BottomBar bottomBar;

    //Sample button prefab
    public Button sampleButton;

    //list of buttons
    public Button[] btns;

    //Button Parents
    public GameObject buttons_Parent;

    //Screen Parents
    public GameObject carrerLevelDetailsParent;

    //none now
    public GameObject details;

    //bottom Parents
    public RectTransform bottom;

    //Number of levels in Each chapter
    public int numofSublevels;

    //current level button
    public int currentBtn;

    //total button in the screen
    public int totalbuttons;

    //current index 
    public int current_index;

    //total height of the Layout element
    public int totalButton_Height;

    //Routes
    public Text fromValues;
    /// <summary>
    /// Shows the name of the level's ending station; fromValues shows the starting station's name.
    /// </summary>
    public Text toValues;

    //time
    public Text timeValues;

    //weather
    public Sprite[] weather = new Sprite[5];

    //number of Cars
    public Text numofCars;
    /// <summary>
    /// The engine and coach images get the thumbnails of the first two assets that LevelDetails
    /// collects; weatherImages gets an entry of the weather array.
    /// </summary>
    public Image engineImage;
    public Image coacheImages;
    public Image weatherImages;

    //mor,ame,eve,night
    public string[] time = { "MORNING", "NOON", "AFTERNOON", "EVENING", "NIGHT" };
    /// <summary>
    /// One GameData per level, found under the chapter object; the array index equals the button
    /// index.
    /// </summary>
    public GameData[] levels;

    public int totalRoutes;

    //list of routes in from (which type)
    public List<GameObject> fromRoutes = new List<GameObject>();

    // route info
    public Routeinfo routeinfo;

    //list of routes in to (which type)
    public List<GameObject> toRoutes = new List<GameObject>();

    //from object
    public GameObject fromObject;

    //to object
    public GameObject toObject;

    //Chapter
    public GameObject Chapter;

    //current chapter
    public int CurrentChapter;

    //list of engine and coach curresponding to this level
    public List<AssetBundleClass> assetbundle_Engine_Coach = new List<AssetBundleClass>();

    //list of item curresponding to this level
    public static List<AssetBundleClass> assetbundle_Engine_Coach_NotDownload = new List<AssetBundleClass>();

    //Scroll bar and its parameters
    public Scrollbar Scrollbar;

    /// <summary>
    /// Distance in anchored-position units that scrollBarRoutine moves the button list, set in Init
    /// from the button height and the saved level.
    /// </summary>
    public float ScrollBarRange;

    /// <summary>
    /// True when the last selection came from a button click; ShowScreen and Begin leave it false.
    /// </summary>
    public static bool manual_Select;

    //unlock items
    public Image unlockItems;

    /// <summary>
    /// Panel shown only when the selected level has an entry in careerinfo.career_unlocks.
    /// </summary>
    public Image unlockItemParents;
    public Text model_name;
    public Text category_Name;
    public Text status_details;
  
    //Career chapter info class
    public CareerInfo careerinfo;

    /// <summary>
    /// Reward asset of the level currently shown, or null when that level has no unlock entry.
    /// </summary>
    public static AssetBundleClass CareerLevelLocked;

    #region Unity functions

    void Start()
    {
       
    }

    #endregion

    #region Private functions
    /// <summary>
    /// Initializes the data
    /// </summary>
    public void Init()
    {
        // Reset here and set again by UnlockLevelItemsDisplayed once a level is selected.
        CareerLevelLocked = null;
        // Reads the same key as current_index in DrawScreen, so Game.chapter and current_index
        // hold the same value on this screen.
        Game.chapter=PlayerPrefs.GetInt("gamedata_Career");//hardcoded
       
        // Sized from totalbuttons, so LevelsScreen must already have run; ButtonArrangement fills
        // every slot.
        btns = new Button[(totalbuttons)];
        unlockItemParents.gameObject.SetActive(false);

        careerinfo = null;

        // CareerInfo is read from slot 2 of the asset manager's Infos, and Routeinfo from slot 4
        // on the next line.
        careerinfo = MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>();
       
        routeinfo = MenuITS.allAssetManager.Infos[4].GetComponent<Routeinfo>();

        // Each button takes its rect height plus 5 units of spacing, times the saved level index;
        // for example a height of 100 and saved level 4 give (100+5)*4 = 420.
        ScrollBarRange = (sampleButton.GetComponent<RectTransform>().rect.height+5) * PlayerPrefs.GetInt("gamedata_Career_Levels"+Game.chapter);

        TopBarItems();
        ButtonArrangement();

    }
    /// <summary>
    /// Arrange the button and its content
    /// </summary>
    public void ButtonArrangement()
    {
        // Sum of the buttons' preferred heights, rebuilt from zero on each call.
        totalButton_Height = 0;
        for (int i = 0; i < totalbuttons; i++)
        {
            // Cloned from the sampleButton of the instance registered on the UI manager, not
            // necessarily this component's own field.
            btns[i] = Instantiate(MenuITS.uiManager.CareerLevelSelections.sampleButton) as Button;

            btns[i].transform.FindChild("Text").GetComponent<Text>().text = "level " + (i + 1);
            btns[i].transform.FindChild("Toggle").gameObject.SetActive(true);
            // Names run LEVELS1..LEVELSn, one-based, while btns is zero-based.
            btns[i].name = "LEVELS" + (i + 1);

            totalButton_Height = totalButton_Height + (int)btns[i].GetComponent<LayoutElement>().preferredHeight;

            // Setting transform.parent keeps the world transform, so the next step resets the
            // local scale to 1 to undo any scale picked up from the parent.
            btns[i].transform.parent = buttons_Parent.transform;

            btns[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        }
        //for delection in toggle also this one

        for (int i = 0; i < totalbuttons; i++)
        {
            // A copy is needed because C# for-loop closures share the loop variable; without it
            // every listener would see totalbuttons once the loop ends.
            int m = i;
            btns[m].onClick.AddListener(() => { ButtonClicked(m, true); });
        }

    }

    

    /// <summary>
    /// Escape runs the same exit path as the top bar's back button.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape)==true)
        {
            BackButton();
        }
    }
    /// <summary>
    /// Scrolbar transition
    /// </summary>
    /// <returns></returns>
    private IEnumerator scrollBarRoutine()
    {
        // Puts the list back at the top before the scroll starts, so each run begins from y = 0.
        buttons_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(buttons_Parent.GetComponent<RectTransform>().anchoredPosition.x, 0, 0);

        float scrollrange = buttons_Parent.GetComponent<RectTransform>().anchoredPosition.y;
        // A value of 1 puts the scrollbar at the top; when the user drags it to 0, the loop below
        // stops.
        Scrollbar.value=1;

        // Half a second passes before the list starts to move.
        yield return new WaitForSeconds(0.5f);
        while (scrollrange < ScrollBarRange)
        {
            if (Scrollbar.value!=0)
            {
                // Moves up 30*60 = 1800 units per second whatever the frame rate, which is 30
                // units per frame at 60 fps; a range of 420 is reached in about 14 frames at that
                // rate.
                buttons_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(buttons_Parent.GetComponent<RectTransform>().anchoredPosition.x, buttons_Parent.GetComponent<RectTransform>().anchoredPosition.y + 30 * Time.deltaTime * 60, 0);
                scrollrange = buttons_Parent.GetComponent<RectTransform>().anchoredPosition.y;
                yield return null;
            }else
            {
                // Setting the counter to the range ends the loop at once, without yielding, when
                // the scrollbar sits at the bottom.
                scrollrange = ScrollBarRange;
            }
          
        }
        yield break;
        }

    /// <summary>
    /// Entry point for the screen: it switches the active component from the chapter menu to this
    /// one and records the menu history before building anything.
    /// </summary>
    public void DrawScreen()
    {
        MenuITS.uiManager.CareerLevelSelections.GetComponent<CareerLevelSelections>().enabled = true;
        MenuITS.uiManager.CareerSelectionMenu.GetComponent<CareerSelectionMenu>().enabled = false;
        gameObject.SetActive(true);
        MenuITS.uiManager.previousMenu = MenuITS.uiManager.currentMenu;
        MenuITS.uiManager.currentMenu = MenuType.CareerLevelSelection;
        LevelsScreen();
        // The chapter index used for the saved per-chapter selection key.
        current_index = PlayerPrefs.GetInt("gamedata_Career");

      
       

        Init();
        ShowScreen();
        gameObject.SetActive(true);

        // A nonzero value starts the animated scroll; otherwise the list is snapped to the top at
        // once.
        if (PlayerPrefs.GetInt("gamedata_coach") != 0)
        {
            StartCoroutine(scrollBarRoutine());
        }else
        {
            buttons_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(buttons_Parent.GetComponent<RectTransform>().anchoredPosition.x, 0, 0);
        }
        
    }
    /// <summary>
    /// Feed value of the level details - chapter level
    /// </summary>
    public void LevelsScreen()
    {
      
        int levelCount = 0;
        // In career mode the chapter comes from Game.gameData.chapterLevel_Object, the object
        // Begin and DownloadAssets keep alive across loads; otherwise Chapter must already be
        // assigned.
        if (Game.gamemode == GameMode.career_mode)
        {
                levelCount = Game.gameData.chapterLevel_Object.transform.childCount;
                Chapter = Game.gameData.chapterLevel_Object;
        }else
        {
                levelCount = Chapter.transform.childCount;
            }
            
            totalbuttons = levelCount;



        levels = new GameData[totalbuttons];
        if (Game.gamemode == GameMode.career_mode)
        {
            for (int i = 0; i < totalbuttons; i++)
            {
                // Children must be named level1..levelN with no gaps; a missing name makes
                // FindChild return null and GetComponent throw.
                levels[i] = Game.gameData.chapterLevel_Object.transform.FindChild("level" + (i + 1)).GetComponent<GameData>();
            }
        }
        else
        {
            // Arriving from the chapter menu, the chapter object kept from an earlier visit is
            // destroyed before this chapter's levels are read.
            if (MenuITS.uiManager.previousMenu == MenuType.CarrierSelectionMenu || Game.gamemode == GameMode.career_mode)
            {
                Destroy(Game.gameData.chapterLevel_Object);
            }
            for (int i = 0; i < totalbuttons; i++)
            {
                levels[i] = Chapter.transform.FindChild("level" + (i + 1)).GetComponent<GameData>();
            }
        }
        
        }

    /// <summary>
    /// Show Screen
    /// </summary>
    public void ShowScreen()
    {
        // Falls back to the last saved selection for this chapter, or 0 when nothing is saved.
        currentBtn = PlayerPrefs.GetInt("gamedata_Career_Levels"+current_index);
        bool levelExists = true;
        for (int k = 0; k < totalbuttons; k++)
        {
            // The first level that is unlocked but not yet completed wins; for example, with
            // levels 0 and 1 completed and level 2 unlocked, level 2 is selected.
            if (PlayerPrefs.GetInt("ChapterLevelUnlock"+Game.chapter+k) == 1 && PlayerPrefs.GetInt("ChapterLevelSucess" + Game.chapter + k) == 0)
            {
                currentBtn = k;
                ButtonClicked(k, false);
                levelExists = false;
                UnlockLevelItemsDisplayed();
                break;
            }
        }

        // Reached only when no level is unlocked and still unfinished; the saved selection is
        // shown then.
        if (levelExists)
        {
            ButtonClicked(currentBtn, false);
            UnlockLevelItemsDisplayed();
        }
      
    }

    public void ClearScreen(bool Currentmenu)
    {
        // True only from BackButton; it destroys the chapter objects as well, while Begin and
        // DownloadAssets keep Chapter for the next scene.
        if (Currentmenu)
        {
            for (int k = 0; k < MenuITS.uiManager.CareerSelectionMenu.chapter.Length; k++)
            {

                Destroy(Chapter);
                Destroy(MenuITS.uiManager.CareerSelectionMenu.chapter[k]);

            }
            CurrentChapter = 0;
        }
       
        routeinfo = null;

        // Every call destroys the level buttons and hides both bars, so DrawScreen must rebuild
        // them through Init.
        for (int k = 0; k < btns.Length; k++)
        {
            Destroy(btns[k].gameObject);
        }
        carrerLevelDetailsParent.SetActive(false);
        topBar.gameObject.SetActive(false);
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// index denotes the button index
    /// details should be updated accordingly
    /// </summary>
    /// <param name="index"></param>
    public void ButtonClicked(int index, bool is_manual)
    {  
        // Saves the new selection under the chapter key only when it changes, so ShowScreen can
        // restore it next time.
        if (currentBtn != index)
        {
            PlayerPrefs.SetInt("gamedata_Career_Levels"+current_index, index);
            currentBtn = index;
        }
        for (int i = 0; i < btns.Length; i++)
        {
            // The toggle shows completion: it is on for any nonzero success flag.
            if (PlayerPrefs.GetInt("ChapterLevelSucess" + Game.chapter+i) == 0)
            {
                btns[i].transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
            }
            else
            {
                btns[i].transform.FindChild("Toggle").GetComponent<Toggle>().isOn = true;
            }
            // Yellow marks the selected button and teal marks the others; alpha 135 instead of 255
            // dims locked levels in both colours.
            if (i != currentBtn)
            {
                if (PlayerPrefs.GetInt("ChapterLevelUnlock" + Game.chapter + i) == 1)
                {
                    btns[i].GetComponent<Image>().color = new Color32(80, 167, 140, 255);
                }
                else
                {
                    btns[i].GetComponent<Image>().color = new Color32(80, 167, 140, 135);
                }

            }
            else
            {
                if (PlayerPrefs.GetInt("ChapterLevelUnlock" + Game.chapter + i) == 1)
                {
                    btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 255);
                }
                else
                {
                    btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 135);
                }

            }
            manual_Select = is_manual;
        }
        // The details are filled a few frames later by the coroutine, while the unlock panel below
        // is refreshed at once.
        StartCoroutine(LevelDetails(index));

        UnlockLevelItemsDisplayed();

    }
   
    /// <summary>
    /// Level Details and checking_already downloaded or not....
    /// </summary>
    /// <param name="index"></param>
    /// <returns>Downloaded or not</returns>
    public IEnumerator LevelDetails(int index)
    {

        // The coroutine waits three frames before touching any level data.
        yield return null;
        yield return null;
        yield return null;

        
        Game.chapter_Level = index;
        Game.chapteravailable = true;
        carrerLevelDetailsParent.SetActive(true);


        ChapterClass Chapter = MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().chapterClass[current_index];

       
            

        // Order matters: index 0 is the engine and index 1 the coach, which the thumbnail lines
        // read by position; the route assets follow from index 2.
        assetbundle_Engine_Coach.Clear();
        assetbundle_Engine_Coach_NotDownload.Clear();
        assetbundle_Engine_Coach.Add(MenuITS.allAssetManager.GetAssetFromID(levels[index].engine_id));
        engineImage.sprite = assetbundle_Engine_Coach[0].ThumbnailImage;
        assetbundle_Engine_Coach.Add(MenuITS.allAssetManager.GetAssetFromID(levels[index].coach_id));
        coacheImages.sprite = assetbundle_Engine_Coach[1].ThumbnailImage;

        for (int i = 0; i < levels[index].route_id.Count; i++)
        {
            // Each route id of the level indexes routeinfo.routeClass, and that entry's
            // AssetBundleClass id is resolved through the asset manager.
            assetbundle_Engine_Coach.Add(MenuITS.allAssetManager.GetAssetFromID(routeinfo.routeClass[levels[index].route_id[i]].GetComponent<AssetBundleClass>().id));
        }

        // here...assets download logics
        for (int i = 0; i < assetbundle_Engine_Coach.Count; i++)
        {

            // An asset counts as missing only when its state is not local and the download manager
            // also reports that it is not on disk.
            if (assetbundle_Engine_Coach[i].downloadState != DownloadState.local && MenuITS.assetBundleDownload.checkIfLocal(assetbundle_Engine_Coach[i]) == false)
            {
                assetbundle_Engine_Coach_NotDownload.Add(assetbundle_Engine_Coach[i]);
            }
        }

        if (assetbundle_Engine_Coach_NotDownload.Count > 0)
        {
            // Passing 1 makes BottomBarItems hand index 0 to DownloadAssets; -1 selects the Select
            // or Locked branch.
            BottomBarItems(1);

        }
        else
        {
            BottomBarItems(-1);
            // if something is there in list, display downloadButton...else Buttons
        }


        // The level's time value indexes the five-entry time array, for example 3 gives "EVENING";
        // the weather value likewise indexes the weather sprites.
        timeValues.text = string.Empty + time[levels[index].time];
        weatherImages.sprite = (weather[levels[index].weather]);
        numofCars.text = string.Empty + levels[index].number_of_cars;
        // From here on Game.gameData is the selected level's own GameData, so the station fields
        // set below are written onto that level.
        Game.gameData = levels[index];

        fromRoutes.Clear();

        GameObject cities = routeinfo.transform.FindChild("cities").gameObject;
        int citycount = cities.transform.childCount;
        Debug.Log("CityCount\t\t\t" + citycount);


        for (int j = 0; j < citycount; j++)
        {
            
            GameObject obj=cities.transform.GetChild(j).gameObject;
            // Only cities with a station id other than -1 become candidates for start, end and AI
            // stations.
            if (obj.GetComponent<CityClass>().stationid != -1)
            {
                fromRoutes.Add(obj);
            }


            // The first entry of the level's stationid list is matched as the starting station and
            // the last entry as the ending station.
            if (levels[index].stationid[0] == obj.GetComponent<CityClass>().stationid)
            {
                Game.gameData.StartingStation = fromRoutes[fromRoutes.Count - 1];
            }

            if (levels[index].stationid[levels[index].stationid.Count - 1] == obj.GetComponent<CityClass>().stationid)
            {
                Game.gameData.EndingStation = fromRoutes[fromRoutes.Count - 1];
            }

           
        }

        fromValues.text = string.Empty + Game.gameData.StartingStation.name;
        toValues.text = string.Empty + Game.gameData.EndingStation.name;
        Game.AI_Stations.Clear();
        // The AI stations are the stations on the level's tier, the starting station's route.
        for (int j = 0; j < fromRoutes.Count; j++)
        {
            // A station joins AI_Stations when its route_id list contains the level's tier.
            if (fromRoutes[j].GetComponent<CityClass>().route_id.Contains(Game.gameData.tier))
            {
                if (fromRoutes[j].GetComponent<CityClass>().stationid != -1)
                {
                    Game.AI_Stations.Add(fromRoutes[j].GetComponent<CityClass>());
                }
            }
        }

        // In career mode the level's stationid list is rebuilt from stationId_Sample; in other
        // modes stationId_Sample is rebuilt from stationid, so the two lists match in both modes.
        if (Game.gamemode == GameMode.career_mode)
        {
            levels[index].stationid.Clear();
            for (int j = 0; j < Game.gameData.stationId_Sample.Count; j++)
            {
                levels[index].stationid.Add(Game.gameData.stationId_Sample[j]);
            }
        }
        else
        {
            Game.gameData.stationId_Sample.Clear();
            for(int j=0;j<levels[index].stationid.Count;j++)
            {
                Game.gameData.stationId_Sample.Add( levels[index].stationid[j]);
            }
           
         }
        

        yield break;
    }

    #endregion

    #region TopBar Functions etc,.
    /// <summary>
    /// Loading the top bar UI
    /// </summary>
    public void TopBarItems()
    {

        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);
        // Listeners are cleared before one is added, so repeated calls never stack more than one
        // back handler.
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => { BackButton(); });
    }
    /// <summary>
    /// Download or Loading the Bottom bar Content 
    /// </summary>
    /// <param name="Islocal"></param>
    public void BottomBarItems(int Islocal)
    {
        

        bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.gameObject.SetActive(true);
        bottomBar.select.SetActive(true);
        bottomBar.bottomBarText.gameObject.SetActive(true);
        bottomBar.bottomBarText.text = "LEVEL SELECTION";

        // -1 means every asset is local; the button then begins the level only when the level's
        // unlock flag is 1, and otherwise reads LOCKED with no handler.
        if (Islocal == -1)
        {
            if (PlayerPrefs.GetInt("ChapterLevelUnlock" + Game.chapter +Game.chapter_Level)==1)
            {
                Debug.Log(string.Empty + PlayerPrefs.GetInt("ChapterLevelUnlock" + Game.chapter + Game.chapter_Level));
                bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "SELECT";
                bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
                bottomBar.select.GetComponent<Button>().onClick.AddListener(() => { Begin(); });
            }else
            {
                bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
                bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "LOCKED";
            }
           
        }
        else
        {

           


            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Download";
            // The Download handler receives Islocal-1, so LevelDetails' value of 1 becomes index 0
            // in the missing-asset list.
            int m = Islocal-1;
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() => { DownloadAssets(m); });
        }
    }
    /// <summary>
    /// Download button implimentation
    /// </summary>
    /// <param name="k"></param>
    public void DownloadAssets(int k)
    {

        Game.gameData.chapterLevel_Object = Chapter;
        // Keeps the chapter object alive across the next scene change, since the level data lives
        // on its children.
        DontDestroyOnLoad(Game.gameData.chapterLevel_Object.gameObject);
        ClearScreen(false);
        // One missing asset goes straight to the installer for that entry; more than one opens a
        // list screen that receives the same static list.
        if (assetbundle_Engine_Coach_NotDownload.Count == 1)
        {
            MenuITS.uiManager.DrawMenu(MenuType.DownloadManager);
            MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen(k, MenuITS.assetBundleDownload.checkIfLocal(assetbundle_Engine_Coach_NotDownload[k]), assetbundle_Engine_Coach_NotDownload[k]);
        }

        else
        {

            ClearScreen(false);
            MenuITS.uiManager.downloadlist.assetsList = assetbundle_Engine_Coach_NotDownload;
            MenuITS.uiManager.DrawMenu(MenuType.DownloadList);
        }
    }

    /// <summary>
    /// Go to quicktrip map loading background screen
    /// </summary>
    public void Begin()
    {
        Game.gameData.chapterLevel_Object = Chapter;
        DontDestroyOnLoad(Game.gameData.chapterLevel_Object.gameObject);
        manual_Select = false;
        ClearScreen(false);
        Game.gamemode = GameMode.career_mode;
        // The station count is one less than the number of station ids; for example, 4 ids give 3.
        Game.gameData.number_of_stations = Game.gameData.stationid.Count - 1;
        MenuITS.uiManager.DrawMenu(MenuType.LoadingScreen);
    }

    /// <summary>
    /// back implimentation
    /// </summary>
    public void BackButton()
    {
       
        // Drops the kept chapter object and resets the game mode before the screen and chapters
        // are torn down.
        Destroy(Game.gameData.chapterLevel_Object);
        Game.gamemode = GameMode.playnow;
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        ClearScreen(true);
        // The return target depends on CareerSelectionMenu.selection: the menu stored in
        // engine_coach, or the chapter selection menu.
        if (CareerSelectionMenu.selection)
        {

            MenuITS.uiManager.DrawMenu(CareerSelectionMenu.engine_coach);
        }
        else
        {
            MenuITS.uiManager.DrawMenu(MenuType.CarrierSelectionMenu);
        }
    }


   /// <summary>
   /// Unlock Level items to be displayed
   /// </summary>
    public void UnlockLevelItemsDisplayed()
    {
        CareerLevelLocked = null;
        unlockItemParents.gameObject.SetActive(false);
        // Scans every unlock entry; when several match this chapter and level, the last one sets
        // the panel and CareerLevelLocked.
        for (int i = 0; i < careerinfo.career_unlocks.Count; i++)
        {
            if (careerinfo.career_unlocks[i].chater_id == Game.chapter && careerinfo.career_unlocks[i].level_id == currentBtn)
            {
                unlockItemParents.gameObject.SetActive(true);
                unlockItemParents.transform.FindChild("Completed ").gameObject.SetActive(false);
                AssetBundleClass unlock_Asset = MenuITS.allAssetManager.GetAssetFromID(careerinfo.career_unlocks[i].unlock_id);
                unlockItems.sprite = (unlock_Asset.ThumbnailImage);
                // The displayed name comes from EngineClass for engines and from CoachClass for
                // any other asset type.
                if (unlock_Asset.assetType == AssetBundleType.engine)
                {
                    model_name.text = ""+unlock_Asset.gameObject.GetComponent<EngineClass>().nameValue.ToUpper();
                }else
                {
                    model_name.text = ""+unlock_Asset.gameObject.GetComponent<CoachClass>().nameValue.ToUpper();
                }
                category_Name.text = string.Empty + unlock_Asset.assetType.ToString().ToUpper();
                // The reward shows as UNLOCKED, with the Completed marker, only when this level's
                // success flag is exactly 1.
                if (PlayerPrefs.GetInt("ChapterLevelSucess"+Game.chapter+currentBtn)!=1)
                {
                    status_details.text = "LOCKED";
                }
                else
                {
                    status_details.text = "UNLOCKED";
                    unlockItemParents.transform.FindChild("Completed ").gameObject.SetActive(true);
                }
                CareerLevelLocked = unlock_Asset;
            }
        }
    }
    #endregion
    }

#region DataClass
/// <summary>
/// Serializable record linking an unlock asset id to the chapter and level whose completion grants
/// it.
/// </summary>
[Serializable]
public class CareerLevelUnlocked
{
    [SerializeField]
    public int unlock_id;
    public int chater_id;
    public int level_id;
   
}

#endregion
