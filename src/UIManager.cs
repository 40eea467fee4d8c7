/*
 * Builds and drives the menu scene's UI from one MenuList array of screen objects. Init pulls
 * components out of that array by fixed index, seeds default preferences on first launch, lays out
 * menu elements for the screen's aspect ratio, sets up ads, hides every menu and shared bar, then
 * opens one starting screen. DrawMenu is the single navigation step: it records the previous
 * screen, may request an interstitial, logs an analytics event and calls DrawScreen on the
 * component found at the enum's index. Init's order matters, because "showAd" must be seeded
 * before it is read and mainmenu must be assigned before layout uses it.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Analytics.Google;

/// <summary>
/// Everything important for both the main menu and the career menu
/// </summary>
public class UIManager : MonoBehaviour {

	/// <summary>
	/// Shared across scene loads because its GameObject is marked DontDestroyOnLoad; it is created
	/// only during the first Init, and only when "showAd" is 1. AdScriptInit and DrawMenu
	/// dereference it whenever "showAd" is 1, so it has to be assigned whenever that preference is
	/// 1.
	/// </summary>
	public static AdScript adObject;
	/// <summary>
	/// Indexed two ways: by fixed numbers in Init and AspectRatioInit, and by (int)MenuType in
	/// DrawMenu. The inspector order of this array therefore has to agree with the enum's integer
	/// values and with the indices used here. The hiding loop in Init skips null entries, but
	/// DrawMenu and AspectRatioInit do not check for null.
	/// </summary>
	public GameObject[] MenuList;
	/// <summary>
	/// DrawMenu copies currentMenu into previousMenu before overwriting it, so previousMenu names
	/// the screen shown just before the latest DrawMenu call. Before the first call, both fields
	/// hold whatever value was serialized or the enum's default.
	/// </summary>
	public MenuType currentMenu, previousMenu;
    /// <summary>
    /// This and the component references below are overwritten in Init with lookups on MenuList
    /// entries, so any inspector values they hold are replaced at startup.
    /// </summary>
    public QuickModeMenu quickModeMenu;
	public GameObject topBar, bottomBar;
    public GameObject commonItems;
	public GameObject bannerbg;
	public StoreManager StoreManager;
	public AssetInstaller AssetInstaller;
	public CareerLevelSelections CareerLevelSelections;
	public CareerSelectionMenu CareerSelectionMenu;
	public DownloadList downloadlist;
	public AssetDownloadState downloadState;
	public MainMenu mainmenu;
    public GameObject LoadingBar;
    public GameObject temp;
    /// <summary>
    /// Cleared in Init at the same time LoadingBar is deactivated, so the flag and the bar start
    /// out in agreement.
    /// </summary>
    public bool loadingBarDisplay=false;
	/// <summary>
	/// Gate for the interstitial request in DrawMenu: once it is true, later menu switches skip the
	/// request. It is reset to false only on the first AdScriptInit, when the ad object is created.
	/// </summary>
	public bool is_ads = false;
	public Texture2D tex;
	public static float Dpi;

    /// <summary>
    /// Runs the menu scene's startup in a fixed order. It resets the loading bar and screen
    /// settings, resolves component references from MenuList, seeds preferences, lays out for the
    /// aspect ratio, prepares ads, clears chapter state, hides everything, and finally draws one
    /// screen. OptionPlayerPrefsInit must come before AdScriptInit and DrawMenu, which both read
    /// "showAd". AspectRatioInit must come after mainmenu is assigned.
    /// </summary>
    public void Init() {
        // The loading bar always starts hidden, whatever state a previous visit to the scene left
        // it in.
        loadingBarDisplay = false;
        LoadingBar.SetActive(false);
        // Switches the screen to immersive mode through the shared singleton instance. The next
        // line keeps the display from dimming or sleeping while the menus are open.
        SA.Common.Pattern.Singleton<ImmersiveMode>.Instance.EnableImmersiveMode ();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        // Fixed indices pick out components: 3 for the quick mode menu, 0 for the main menu, and
        // 5, 6 and 13 below. These entries must carry the named components, or the lookups return
        // null.
        quickModeMenu = MenuList [3].GetComponent<QuickModeMenu> ();
        mainmenu = MenuList [0].GetComponent<MainMenu> ();
        // Entry 5 supplies both StoreManager and AssetInstaller, and entry 6 supplies both
        // CareerLevelSelections and CareerSelectionMenu, so each of those objects must carry both
        // components.
        StoreManager = MenuList [5].GetComponent<StoreManager> ();
        AssetInstaller = MenuList [5].GetComponent<AssetInstaller> ();
        CareerLevelSelections = MenuList [6].GetComponent<CareerLevelSelections> ();
        CareerSelectionMenu = MenuList [6].GetComponent<CareerSelectionMenu> ();
        // The entry at index 13 is expected to carry DownloadList here, while AspectRatioInit
        // reads StoreManager from the same index. That object therefore needs both components for
        // the layout code to work.
        downloadlist = MenuList[13].GetComponent<DownloadList>();

        // On a first launch this writes "showAd" as 1 before anything reads it. Without this step,
        // PlayerPrefs.GetInt would return its default of 0 for the missing key, and ads would stay
        // off.
        OptionPlayerPrefsInit ();
        // Layout runs while the menus are still active, before the loop below hides them.
        // Positions set on inactive objects would still stick.
        AspectRatioInit ();

        // Must follow OptionPlayerPrefsInit so that the "showAd" value it reads exists. It also
        // decides whether adObject is created or only has its banner hidden.
        AdScriptInit ();

		// Clears the chapter state held in the static Game class, so every visit to the menu scene
		// starts with no chapter selected.
		Game.chapteravailable = false;
		Game.chapter = 0;
		Game.chapter_Level = 0;
		// Hides every menu so that only the screen chosen by DrawMenu at the end of Init is shown.
		// A null slot in MenuList is skipped rather than throwing.
		for (int i=0;i<MenuList.Length;i++)		// Disable all menus
		{
			if (MenuList[i])
				MenuList[i].SetActive(false);
		}

        // The shared top bar, bottom bar and common items start hidden. Nothing in this class
        // turns them back on.
        topBar.SetActive(false);
		bottomBar.SetActive(false);
        commonItems.SetActive(false);
		// Resets the installer's download state on every Init, so a download state left from an
		// earlier visit does not carry into the menu.
		AssetInstaller.downloadstate = AssetDownloadState.Not_downloading;

        // A player coming back in career mode lands on career level selection; every other game
        // mode lands on the main menu. This first DrawMenu call also sets previousMenu to whatever
        // currentMenu held before Init.
        if (Game.gamemode == GameMode.career_mode)
            DrawMenu(MenuType.CareerLevelSelection);
        else 
        DrawMenu(MenuType.MainMenu);
	}

    /// <summary>
    /// Initialises Ad Scripts
    /// </summary>
    public void AdScriptInit()
    {
		// AdScript.adscriptInit is a static flag, so it marks the first AdScriptInit in the
		// running process. Clearing it at once makes later Init calls, for example after returning
		// from another scene, take the else branch instead of instantiating a second ad object.
		if (AdScript.adscriptInit) 
        {
            // Once the flag is cleared, the ad object is never created again in this process. The
            // object survives scene loads through DontDestroyOnLoad.
            AdScript.adscriptInit = false;
            is_ads = false;
			// When "showAd" is 0 on the first pass, no ad object is created and adObject stays
			// unassigned. DrawMenu and the else branch below both skip their ad calls in that
			// case, because they check the same preference.
			if (PlayerPrefs.GetInt("showAd")==1)
			{
				// Resources.Load resolves this path inside a Resources folder, so the prefab must
				// sit in a folder named Assets within one. The cast fails if the loaded asset is
				// not a GameObject, and Instantiate throws if the load returned null.
				GameObject tempAdObject = (GameObject)Instantiate(Resources.Load("Assets/AdObject"));
				// Keeps the ad object alive across scene changes. The static adObject reference
				// stays valid for later Init calls, which is what lets the else branch reuse it.
				DontDestroyOnLoad(tempAdObject);
				adObject = tempAdObject.GetComponent<AdScript>();
			}
		} 
		else if (PlayerPrefs.GetInt("showAd")==1)
        {
			// On later passes with ads enabled, banner refreshing is switched off and the banner
			// is hidden. is_ads is left as it was, so DrawMenu will not request another
			// interstitial if one was already requested.
			adObject.bannerRefresh = false;
			adObject.bannerHide();
		}
    }

    /// <summary>
    /// Draws a new menu screen. Basically does the "GotoPanel" for Unity.
    /// </summary>
    /// <param name="menuType">Menu type.</param>
    public void DrawMenu(MenuType menuType)
    {
        // previousMenu must be taken before currentMenu is replaced. Reversing these two steps
        // would make both fields hold the new menu.
        previousMenu = currentMenu;
        // With ads on, the first DrawMenu call requests an interstitial and sets is_ads, so later
        // calls skip the request. For example, Init's DrawMenu(MainMenu) requests one, and then
        // opening Options requests none.
        if (is_ads == false && PlayerPrefs.GetInt("showAd") == 1)
        {
            // adObject must be non-null here. It was created in AdScriptInit under the same
            // "showAd" == 1 condition.
            adObject.RequestInterstitial();
            is_ads = true;          
        }
        // currentMenu is updated even when the switch below has no case for menuType. In that
        // situation the state changes but no screen is drawn.
        currentMenu = menuType;
		// Logs one analytics event per menu switch. The category is the menu's enum name, the
		// action is "Click", the label is "Menu" and the value is 0. For example, opening the
		// store sends category "DownloadManager".
		Manager.Client.SendEventHit ("" + menuType.ToString(), "Click", "Menu", 0, false);
		// Every case looks up its component on MenuList[(int)menuType] and calls its DrawScreen.
		// GetComponent returns null if the entry lacks the component, and the call then throws. A
		// value with no case draws nothing, but the analytics event has already been sent.
		switch (menuType) {
		case MenuType.MainMenu:
			MenuList[(int)menuType].GetComponent<MainMenu>().DrawScreen();
			break;
		case MenuType.EngineSelectionMenu:
			MenuList[(int)menuType].GetComponent<EngineSelectionMenu>().DrawScreen();
			break;
		// The enum value and the component type differ in some cases: CompartmentSelectionMenu
		// uses CoachSelectionMenu, CarrierSelectionMenu uses CareerSelectionMenu, and
		// DownloadManager uses StoreManager.
		case MenuType.CompartmentSelectionMenu:
			MenuList[(int)menuType].GetComponent<CoachSelectionMenu>().DrawScreen();
			break;
		case MenuType.QuickModeMenu:
			MenuList[(int)menuType].GetComponent<QuickModeMenu> ().DrawScreen ();
			break;
		case MenuType.OptionsMenu:
			MenuList[(int)menuType].GetComponent<OptionsMenu> ().DrawScreen ();
			break;
		case MenuType.LoadingScreen:
			MenuList[(int)menuType].GetComponent<LoadingScreen> ().DrawScreen ();
			break;
		case MenuType.CarrierSelectionMenu:
			MenuList[(int)menuType].GetComponent<CareerSelectionMenu>().DrawScreen();
			break;
		case MenuType.CareerLevelSelection:
			MenuList[(int)menuType].GetComponent<CareerLevelSelections>().DrawScreen();
			break;
		case MenuType.RouteSelectionMenu:
			MenuList[(int)menuType].GetComponent<RouteSelectionMenu>().DrawScreen();
			break;
        case MenuType.Express:
            MenuList[(int)menuType].GetComponent<ExpressModeMenu>().DrawScreen();
            break;
		case MenuType.DownloadManager:
			MenuList[(int)menuType].GetComponent<StoreManager>().DrawScreen();
			break;
		case MenuType.DownloadList:
			MenuList[(int)menuType].GetComponent<DownloadList>().DrawScreen();
			break;
		case MenuType.DriveSelection:
			MenuList[(int)menuType].GetComponent<DriveSelection>().DrawScreen();
			break;
		}
    }
    /// <summary>
    /// Picks one of seven layout bands from Camera.main.aspect, which is width divided by height.
    /// The thresholds are 1.26, 1.34, 1.51, 1.61, 1.71 and 1.78, tested in ascending order, and the
    /// first match wins. Each band writes hard-coded positions, sizes and scales, plus the menu
    /// camera's field of view. A band leaves alone any element it does not list, so that element
    /// keeps its prior value. Camera.main must exist, or the first line throws.
    /// </summary>
    public void AspectRatioInit() {			// Object position initialisation for aspect ratios

        // Examples of how aspect maps to a band. 1280x1024 gives 1.25, the first band, with field
        // of view 70. 1024x768 gives 1.333, the second band (65). A 3:2 screen gives 1.5, the
        // third band (60). 1280x800 gives 1.6, the fourth band (55). 800x480 gives 1.667, the
        // fifth band (55). 1920x1080 gives 1.778, the sixth band (50). 2160x1080 gives 2.0, the
        // last band (50).
        float asp = Camera.main.aspect;
        // The first band covers every aspect below 1.26, which includes near-square screens and
        // any portrait aspect below 1. It places the bars furthest apart and uses the widest
        // camera field of view of all the bands.
        if (asp < 1.26f)
        {
            // The top bar y position runs 208, 175, 100, 60, 0, 0 and -37 from the narrowest band
            // to the widest. The bottom bar runs -235, -190, -100, -68, -32, -11 and 28, so
            // narrower screens push the two bars further apart.
            topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 208f, 0);
            bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0, -235f, 0);
            // The banner background scale shrinks as the aspect widens. Its x scale goes from
            // 28.87 here to 20.01 in the two widest bands.
            bannerbg.GetComponent<RectTransform>().localScale= new Vector3(28.86727f, 15.67918f, 1.465344f);
            bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(308f, -2, 0);
            //main menu variables
			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -679f);
			// The game titles are positioned only in this band and in the last one. Every other
			// band leaves them where they were.
			mainmenu.gameTitles.transform.localPosition = new Vector2 (0f, 537f);
            //express menu variables
			MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.localPosition=new Vector2(182f, 112f);
			// The express menu's scroll area is resized only in the first three bands and the
			// last. The fourth band moves only the button list, and the fifth and sixth bands
			// leave the express menu untouched.
			MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.sizeDelta = new Vector2(1034,776);
			MenuList[9].GetComponent<ExpressModeMenu>().expressbuttonlist.transform.localPosition = new Vector3(-21,40,0);
            //engine Selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(218,23);
			// The engine button scroll height falls as the aspect widens: 1244 here, then 1093,
			// 979, 918, and 802.04 in the last three bands. The coach scroll below mirrors these
			// values exactly, band by band.
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f, -257f);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta=new Vector2(429,1244);
            //coach Selection Variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(218,23);
			// The coach selection layout reuses the engine selection values, so the two screens
			// line up when the player moves between them.
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -257f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta=new Vector2(429,1244);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoDouble.transform.localPosition=new Vector3(406,91,0);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoSwitch.transform.localPosition=new Vector3(188,91,0);
            //career selection variables
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.anchoredPosition=new Vector2(140f,235f);
			// The career selection list and progress panel are positioned only in the first four
			// bands and, partly, the last. The fifth and sixth bands leave them unchanged. This
			// band sets the list with anchoredPosition, while the others use localPosition.
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.sizeDelta=new Vector2(279,508);
			MenuList[6].GetComponent<CareerSelectionMenu>().progressParent.localPosition=new Vector2(511,190);
			MenuList[6].GetComponent<CareerSelectionMenu>().careerDeets.localPosition=new Vector2(0f, 73f);
			//level selection variables
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localScale=new Vector3(0.9490898f, 0.9490898f, 0.9490898f);
			// The level selection details panel is shrunk slightly, to about 0.95, and moved. This
			// band also places the bottom strip and the unlock items.
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition=new Vector3(508, 269, 0);
			MenuList[7].GetComponent<CareerLevelSelections>().bottom.transform.localPosition=new Vector2(530,428);
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.gameObject.transform.localPosition = new Vector2(506, 87);
			//route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition =new Vector3(-903,1021,0);
			// Both route parents share a y of 1021 here. That y shrinks in later bands to 970,
			// 928, 883 and 846, keeping the two parents level with each other.
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition =new Vector3(367,1021,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition=new Vector3(607, -574, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition=new Vector3(-645, -574, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition=new Vector3(-273, 218, 0);
			// The route arrow is positioned only in this band and the last one.
			MenuList[8].GetComponent<RouteSelectionMenu>().arrow.transform.localPosition=new Vector3(153.326f, -432, 0f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3 (0f,71f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3 (380f,81f,0f);
            //options menu variables
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 180f, 0f);
			// Entry 8 of the options menu's menus array is moved only in this band and the last
			// one, and only the last band also scales it.
			MenuList[4].GetComponent<OptionsMenu>().menus[8].transform.localPosition = new Vector2 (0f, 29f);
            //store list variables
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 963f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 963f);
			// The options scroll bar and its background share height and y in every band, so they
			// stay aligned. The height is 963 here, then 963, 823, 772, 652 and 652, and 639 in
			// the last band.
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -376f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -376f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 963f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 963f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -384f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -390f);
            //shop variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(83f,504f);
			// Only this band rescales the store title and sets the size of its child named "icon".
			// The lookup by name returns null if that child is missing, and the next call then
			// throws.
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localScale = new Vector3(0.5915599f, 0.6160865f, 0.1900573f);
			MenuList[13].GetComponent<StoreManager>().title.transform.FindChild("icon").GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0,103);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-36f,-294f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,844f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.246297f, 1.246297f, 1.246297f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-69f,-17f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.184142f, 1.184142f, 1.184142f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-10f,-7f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.282426f, 1.282426f, 1.282426f);
			// The top-selling parent is moved only in this band.
			MenuList[13].GetComponent<StoreManager>().topsellingparent.gameObject.transform.localPosition = new Vector3(0f,41f,0f);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,19.4f,0f);
			// The asset details panel and the asset bottom bar get mirrored y offsets. Those
			// offsets are ±19.4 here, shrinking to ±1.5 in the widest band.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-19.4f,0f);
            //camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=70;
        }
        else if (asp < 1.34f)
        {
            // Second band, for aspects from 1.26 up to but not including 1.34, such as 4:3 screens
            // at 1.333. It sets the field of view to 65.
            topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 175f, 0);
            bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0f, -190f, 0); 
            // Banner scale for the second band, between the first band's 28.87 and the third
            // band's 23.69 in x.
            bannerbg.GetComponent<RectTransform>().localScale = new Vector3(26.62683f, 14.46229f, 1.351616f);
            bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(363f, -2f, 0);
            //main menu variables
			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -629f);
            //express menu variables
            MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.localPosition=new Vector2(182f,127f);
            // The express scroll is slightly shorter than in the first band, 728 against 776, and
            // sits 15 units higher.
            MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.sizeDelta = new Vector2(1034,728);
            MenuList[9].GetComponent<ExpressModeMenu>().expressbuttonlist.transform.localPosition = new Vector3(-21,36,0);
            //engine selection variables
            MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(218,2);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f, -214.8f);
			// The engine scroll is 1093 tall here. Its anchored y of -214.8 sits between the first
			// band's -257 and the third band's -165.
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta = new Vector2(429, 1093);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoDouble.transform.localPosition=new Vector3(406,119,0);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoSwitch.transform.localPosition=new Vector3(188,119,0);
            //coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(218,2);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -214.8f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta = new Vector2(429, 1093);
            //career selection variables
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.localPosition = new Vector2(136f,220.5f);
			// This band uses localPosition for the career list, whereas the first band sets
			// anchoredPosition on the same element.
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.sizeDelta = new Vector2(279,508);	
			MenuList[6].GetComponent<CareerSelectionMenu>().progressParent.localPosition = new Vector2(511,8);	
			MenuList[6].GetComponent<CareerSelectionMenu>().careerDeets.localPosition = new Vector2(0, 73);
            //level selection variables
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localScale = new Vector3(0.9490898f, 0.9490898f, 0.9490898f);
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition = new Vector3(508, 269, 0);	
			// Of all the level selection values, only the bottom strip's y differs from the first
			// band, at 419 against 428.
			MenuList[7].GetComponent<CareerLevelSelections>().bottom.transform.localPosition = new Vector2(530,419);	
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.gameObject.transform.localPosition = new Vector2(506, 87);	
			//route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition = new Vector3(-903,1021,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition =new Vector3(367,1021,0);
			// The route dropdowns move up from -574 in the first band to -515 here. Both dropdowns
			// always share the same y.
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition = new Vector3(607, -515, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition = new Vector3(-645, -515, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition = new Vector3(-273, 218, 0);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3 (0f,71f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3 (380f,81f,0f);
            //options menu variables
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 180f, 0f);
            //store list variables
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 963f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 963f);
			// The options and credits scroll values match the first band, apart from the credits
			// background y, which is -376 here against -390.
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -376f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -376f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 963f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 963f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -376f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -376f);
            //store variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(0f,504f);
			// categoriesParent receives a localPosition here, and then an anchoredPosition further
			// down. The later assignment is the one that sets where it ends up.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<Transform>().localPosition = new Vector2(0f,-131f);
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0,103);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-36f,-294f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,844f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.246297f, 1.246297f, 1.246297f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-69f,-17f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.184142f, 1.184142f, 1.184142f);
			// This anchored position overrides the localPosition set earlier in the band, giving
			// the categories parent a y of -35 against -7 in the first band.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-10f,-35f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.282426f, 1.282426f, 1.282426f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.282426f, 1.282426f, 1.282426f);
            //asset installer variables
            MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,14.2f,0f);
			// Mirrored offsets of ±14.2 for the asset details panel and the asset bottom bar.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-14.2f,0f);
            //camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=65;
        }
        else if (asp < 1.51f)
        {
            // Third band, for aspects from 1.34 up to but not including 1.51, such as 3:2 screens
            // at 1.5. It sets the field of view to 60.
            topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 100f, 0);
            bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0, -100f, 0);
            // Banner scale of 23.69 in x, sitting 130 units to the right.
            bannerbg.GetComponent<RectTransform>().localScale = new Vector3(23.68636f, 12.86518f, 1.202353f);
            bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(130, -2, 0);
			//main menu variables
			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -559f);
	        //express menu variables
			MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.localPosition=new Vector2(182f,141f);
			// The express scroll shrinks to a height of 634 and moves up to a y of 141.
			MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.sizeDelta =new Vector2(1034,634);
			MenuList[9].GetComponent<ExpressModeMenu>().expressbuttonlist.transform.localPosition = new Vector3(-23,24,0);
	        //engine selection variables
            MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(217,-19);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f, -165f);
			// The engine scroll is 979 tall. The loco buttons below move 5 units left compared
			// with the other bands, to x 401 and 183.
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta = new Vector2(429, 979);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoDouble.transform.localPosition=new Vector3(401,136,0);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoSwitch.transform.localPosition=new Vector3(183,136,0);
	        //coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(217,-19);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -165f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta = new Vector2(429, 979);
	        //career selection variables
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.localPosition = new Vector2(136f,223f);
			// The career list height drops to 444, and its details panel moves down to a y of 41.
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.sizeDelta = new Vector2(279,444);	
			MenuList[6].GetComponent<CareerSelectionMenu>().progressParent.localPosition = new Vector2(511,192);	
			MenuList[6].GetComponent<CareerSelectionMenu>().careerDeets.localPosition = new Vector2(0, 41);	
	        //level selection variables
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localScale = new Vector3(0.9298079f, 0.9298079f, 0.9298079f);
			// The details panel is scaled to 0.93 and placed at x 530.1. This band leaves the
			// unlock items untouched.
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition = new Vector3(530.1f, 256, 0);	
			MenuList[7].GetComponent<CareerLevelSelections>().bottom.transform.localPosition = new Vector2(530,394);	
	        //route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition = new Vector3(-903,970,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition =new Vector3(367,970,0);
			// The route dropdowns sit at y -444 and the toggle at y 167.
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition = new Vector3(607, -444, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition = new Vector3(-645, -444, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition = new Vector3(-273, 167, 0);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3 (0f,50.7f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3 (380f,61f,0f);
			// From this band onward the options panel and its scroll heights step down with the
			// available height: the panel moves to y 100 and the scrolls to a height of 823.
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 100f, 0f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 823f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 823f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -304f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -304f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 823f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 823f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -304f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -304f);
			// The csRefresh element is positioned only from this band onward. Its y rises from
			// -636 here to -513, then to -423 in the three widest bands.
			MenuList[4].GetComponent<OptionsMenu>().csRefresh.GetComponent<RectTransform> ().localPosition = new Vector2 (467f,-636f);
        	//store variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(0f,438f);
			// Same override pattern as in the second band: the anchoredPosition set later in this
			// band replaces this localPosition.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<Transform>().localPosition = new Vector2(0f,-99f);
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0f,104f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-33f,-301f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,864f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.23598f, 1.23598f, 1.23598f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-66f,-17f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.193889f, 1.193889f, 1.193889f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-10f,-5f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.278873f, 1.278873f, 1.278873f);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,11.5f,0f);
			// Mirrored offsets of ±11.5 for the asset details panel and the asset bottom bar.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-11.5f,0f);
			//camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=60;
        }
        else if (asp < 1.61f)
        {
            // Fourth band, for aspects from 1.51 up to but not including 1.61, such as 16:10
            // screens at 1.6. It sets the field of view to 55.
            topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 60f, 0);
            bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0, -68f, 0);
            // Banner scale of 22.301 in x. From this band on, the banner's y is 2 instead of -2.
            bannerbg.GetComponent<RectTransform>().localScale = new Vector3(22.301f, 12.112f, 1.132f);
            bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(47, 2, 0);
			//main menu variables
			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -524f);
			//express menu variables
			MenuList[9].GetComponent<ExpressModeMenu>().expressbuttonlist.transform.localPosition = new Vector3(0f,11f,0f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(217,-32);
			// The engine scroll is 918 tall, and the loco buttons sit at y 146.
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f,-148f);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta = new Vector2(429f,918f);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoDouble.transform.localPosition=new Vector3(406f,146f,0f);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoSwitch.transform.localPosition=new Vector3(188f,146f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(217,-32);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -148f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta = new Vector2(429, 918);
			//career selection variables
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.localPosition = new Vector2(136f,223f);
			// The career list shrinks further, to a height of 413, with its details at a y of 26.
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.sizeDelta = new Vector2(279,413);	
			MenuList[6].GetComponent<CareerSelectionMenu>().progressParent.localPosition = new Vector2(511,175);	
			MenuList[6].GetComponent<CareerSelectionMenu>().careerDeets.localPosition = new Vector2(0, 26);
			//level selection variables
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition = new Vector3(523, 246, 0);		
			// The details panel scale is 0.94 here, between the first two bands' 0.949 and the
			// third band's 0.930.
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localScale = new Vector3(0.9418274f, 0.9418274f, 0.9418274f);
			MenuList[7].GetComponent<CareerLevelSelections>().bottom.transform.localPosition = new Vector2(530,382);	
			// The unlock items move to x 521 in this band. The bands after it use 517 or 520, and
			// the last uses 528.5.
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.transform.localPosition = new Vector2(521,87);	
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3(0f,37.3f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3(380f,50f,0f);
			//options variables
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 59f, 0f);
			// Options scroll heights of 772, with the bar and its background at y -251.
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 772f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 772f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -251f);
			MenuList[4].GetComponent<OptionsMenu>().ScrollBackground.GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -251f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 772f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 772f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -251f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -251f);
			// csRefresh sits at y -513 in this band.
			MenuList[4].GetComponent<OptionsMenu>().csRefresh.GetComponent<RectTransform> ().localPosition = new Vector2 (467f,-513f);
			//store variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(0f,416f);
			// Same override pattern: this localPosition is replaced by the anchoredPosition set a
			// few steps later.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<Transform>().localPosition = new Vector2(0f,-60f);
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0f,83);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-32f,-229f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,734f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.244516f, 1.244516f, 1.244516f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-71f,-18f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.200167f, 1.200167f, 1.200167f);
			// The categories parent moves left to x -53 and scales down to about 1.22.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-53f,-4f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.223012f, 1.223012f, 1.223012f);
			//route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition = new Vector3(-903,928f,0);
			// The route parents sit at y 928, the dropdowns at y -410 and the toggle at y 125.
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition =new Vector3(367,928f,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition = new Vector3(607, -410, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition = new Vector3(-645, -410, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition = new Vector3(-273, 125, 0);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,7.5f,0f);
			// Mirrored offsets of ±7.5 for the asset details panel and the asset bottom bar.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-7.5f,0f);
			//camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=55;
        }
        else if (asp < 1.71f)
        {
            // Fifth band, for aspects from 1.61 up to but not including 1.71, such as 5:3 screens
            // at about 1.667. This band and the next share most of their values. The top bar sits
            // at 0 and the field of view is 55.
            topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 0f, 0);
            bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0, -32f, 0);
            // The banner moves to x -27 from this band on, and its x scale is 21.85.
            bannerbg.GetComponent<RectTransform>().localScale = new Vector3(21.85334f, 11.85925f, 1.108392f);
            bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(-27, 2, 0);
            //main menu variables
			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -470f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(217,-52);
			// The engine and coach scrolls reach their smallest height, 802.04, which is kept for
			// every wider aspect.
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f, -115f);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta = new Vector2(429, 802.04f);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoDouble.transform.localPosition=new Vector3(406,152,0);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoSwitch.transform.localPosition=new Vector3(188,152, 0);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(217,-52);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -115f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta = new Vector2(429, 802.04f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3 (0f,15.9f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3 (380f,20f,0f);
			//options menu variables
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 0f, 0f);
			// The options scrolls are 652 tall at y -191, and the options panel itself sits at 0.
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 652f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 652f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().ScrollBackground.GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 652f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 652f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -191f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -191f);
			// csRefresh sits at y -423, and the sixth band repeats the same value.
			MenuList[4].GetComponent<OptionsMenu>().csRefresh.GetComponent<RectTransform> ().localPosition = new Vector2 (467f,-423f);
			//store variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(0f,369f);
			// This localPosition is again replaced by the anchoredPosition set later in the band,
			// which gives the categories parent x -79 and y 43.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<Transform>().localPosition = new Vector2(0f,0f);
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0f,22);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-34f,-175f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,650f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.249367f, 1.249367f, 1.249367f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-71f,-18f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.200167f, 1.200167f, 1.200167f);
			// Anchored position and scale of about 1.19 for the categories parent. The sixth band
			// repeats these values.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-79f,43f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.194628f, 1.194628f, 1.194628f);
			// The category text is positioned only in this band, the sixth band and the last one,
			// always at the same anchored position.
			MenuList[13].GetComponent<StoreManager>().categoryText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-721f,-115f);
			
			//Little details variable
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition = new Vector3(515, 239, 0);	
			// The level selection details and unlock items move here, but this band sets neither
			// the details scale nor the bottom strip.
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.transform.localPosition = new Vector2(517,87);	
			//route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition =new Vector3(-903, 883f,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition =new Vector3(367,883f,0);
			// Route dropdowns at y -362 and toggle at y 80, matching the sixth band.
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition =new Vector3(607,-362,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition = new Vector3(-645, -362, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition =new Vector3(-273,80,0);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,2.5f,0f);
			// Mirrored offsets of ±2.5 for the asset details panel and the asset bottom bar.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-2.5f,0f);
			//camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=55;
        }
        else if (asp < 1.78f)
        {

	        // Sixth band, for aspects from 1.71 up to but not including 1.78, which includes 16:9
	        // at about 1.778. Compared with the fifth band, it raises the bottom bar to y -11,
	        // shrinks the banner to 20.012 in x, lifts the loco buttons to y 165, moves the store
	        // title to y 352, and narrows the field of view to 50.
	        topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 0f, 0);
	        bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0, -11f, 0);
	        // The banner scale here is the smallest, and the last band reuses it.
	        bannerbg.GetComponent<RectTransform>().localScale = new Vector3(20.012f, 10.86f, 1.015f);
	        bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(-27, 2, 0);
			//main menu variables
			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -470f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(217,-52);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f, -115f);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta = new Vector2(429, 802.04f);
			// The loco buttons sit at y 165, their highest position in any band. The last band
			// does not set them at all.
			MenuList[1].GetComponent<EngineSelectionMenu>().locoDouble.transform.localPosition=new Vector3(406,165,0);
			MenuList[1].GetComponent<EngineSelectionMenu>().locoSwitch.transform.localPosition=new Vector3(188,165,0);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(217,-52);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -115f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta = new Vector2(429, 802.04f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3 (0f,15.9f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3 (380f,20f,0f);
			//options menu variables
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 0f, 0f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 652f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 652f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().ScrollBackground.GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 652f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 652f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -191f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().csRefresh.GetComponent<RectTransform> ().localPosition = new Vector2 (467f,-423f);

			//store variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(0f,352f);
			// Same override pattern as in the earlier bands: the anchoredPosition a few steps
			// later in this band replaces this value.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<Transform>().localPosition = new Vector2(0f,0f);
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0f,22);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-34f,-175f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,650f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.249367f, 1.249367f, 1.249367f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-71f,-18f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.200167f, 1.200167f, 1.200167f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-79f,43f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.194628f, 1.194628f, 1.194628f);
			MenuList[13].GetComponent<StoreManager>().categoryText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-721f,-115f);
			//Little details variables
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.transform.localPosition =new Vector3(520,87,0);	
			// The details panel sits at x 521 and the unlock items at x 520, a few units right of
			// the fifth band's 515 and 517.
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition=new Vector3(521, 239,0);	
			//route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition =new Vector3(-903, 883f,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition =new Vector3(367,883f,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition =new Vector3(607,-362,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition = new Vector3(-645, -362, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition =new Vector3(-273,80,0);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,2.5f,0f);
			// The same ±2.5 mirrored offsets as in the fifth band.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-2.5f,0f);
			//camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=50;
        }
        else
        {

	        // Last band, for every aspect of 1.78 or more, such as 2:1 screens. It flips the
	        // bottom bar to a positive y of 28 and moves the top bar down to -37. It also sets
	        // several elements that the other bands never touch.
	        topBar.GetComponent<RectTransform>().localPosition = new Vector3(0, -37f, 0);
	        bottomBar.GetComponent<RectTransform>().localPosition = new Vector3(0, 28, 0);
	        // Uses the same banner scale and position as the sixth band.
	        bannerbg.GetComponent<RectTransform>().localScale = new Vector3(20.012f, 10.86f, 1.015f);
	        bannerbg.GetComponent<RectTransform>().localPosition = new Vector3(-27, 2, 0);

			mainmenu.ms0bg.localPosition = new Vector2 (-11f, -427f);
			// The game titles are lowered to a y of 375.9 here, against 537 in the first band, the
			// only other band that sets them.
			mainmenu.gameTitles.transform.localPosition = new Vector2 (0f, 375.9f);
			MenuList[6].GetComponent<CareerSelectionMenu>().ourAwesomeList.localPosition = new Vector2(140f,215);	
			// Career_Parent is moved only in this band, shifting the whole career selection down
			// by 19.
			MenuList[6].GetComponent<CareerSelectionMenu>().Career_Parent.transform.localPosition = new Vector2(0,-19);
			MenuList[6].GetComponent<CareerSelectionMenu>().progressParent.localPosition = new Vector2(511,168);	
			MenuList[7].GetComponent<CareerLevelSelections>().bottom.transform.localPosition = new Vector2(530,334);
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.gameObject.transform.localPosition = new Vector2(528.5f, 100.6f);
			MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.localPosition =new Vector2(182f,127f);
			MenuList[9].GetComponent<ExpressModeMenu>().oridinaryExpressScroll.sizeDelta = new Vector2(1034,706);
			// The express button list sits at y -6, its only negative y among the bands.
			MenuList[9].GetComponent<ExpressModeMenu>().expressbuttonlist.transform.localPosition = new Vector3(-25,-6,0);
			
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonParent.localPosition=new Vector2(217,-59);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.anchoredPosition = new Vector2(-376f, -115f);
			MenuList[1].GetComponent<EngineSelectionMenu>().engineButtonScroll.sizeDelta = new Vector2(429, 802.04f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonParent.localPosition=new Vector2(217,-59);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.anchoredPosition = new Vector2(-376f, -115f);
			MenuList[2].GetComponent<CoachSelectionMenu>().coachButtonScroll.sizeDelta = new Vector2(429, 802.04f);
			//engine selection variables
			MenuList[1].GetComponent<EngineSelectionMenu>().engineInfoText.localPosition = new Vector3 (0f,15.9f,0f);
			//coach selection variables
			MenuList[2].GetComponent<CoachSelectionMenu>().carSelection.localPosition = new Vector3 (380f,20f,0f);
			//camera variables
			MyMenu.MenuSceneCamera.GetComponent<Camera>().fieldOfView=50;
			//options menu variables
			MenuList[4].GetComponent<OptionsMenu>().optionMenu.localPosition = new Vector3(0f, 0f, 0f);
			// The options entry menus[8] is scaled down to about 0.91 and shifted 85 units left.
			// The first band, the only other one that touches it, does not scale it.
			MenuList[4].GetComponent<OptionsMenu>().menus[8].transform.localPosition = new Vector2 (-85f, 0f);
			MenuList[4].GetComponent<OptionsMenu>().menus[8].transform.localScale = new Vector3 (0.9117157f, 0.9117157f, 0.9117157f);
			// The options scroll is 639 tall here while the credits scroll below stays at 652.
			// These are the only layout values where the two scrolls differ in height.
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(44f, 639f);
			(MenuList[4].GetComponent<OptionsMenu>().ScrollBackground).GetComponent<RectTransform>().sizeDelta = new Vector2(1178.5f, 639f);
			MenuList[4].GetComponent<OptionsMenu>().scrollBar.GetComponent<RectTransform>().localPosition = new Vector2(568f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().ScrollBackground.GetComponent<RectTransform>().localPosition = new Vector2(-43.5f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (44f, 652f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().sizeDelta = new Vector2 (1178.5f, 652f);
			MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBar.GetComponent<RectTransform> ().localPosition = new Vector2 (568f, -191f);
			(MenuList[4].GetComponent<OptionsMenu>().CreditsScrollBackground).GetComponent<RectTransform> ().localPosition = new Vector2 (-43.5f, -191f);
			MenuList[4].GetComponent<OptionsMenu>().csRefresh.GetComponent<RectTransform> ().localPosition = new Vector2 (467f,-423f);
			//store variables
			MenuList[13].GetComponent<StoreManager>().title.GetComponent<RectTransform>().localPosition = new Vector2(100f,352f);
			// Only this band skips the categories parent's localPosition. Its anchored position of
			// (-127, 34) and scale of about 1.12 are set a few steps later.
			MenuList[13].GetComponent<StoreManager>().Subcategories_optionpage.GetComponent<Transform>().localPosition = new Vector2(0f,22);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().anchoredPosition = new Vector2(-34f,-175f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().sizeDelta = new Vector2(1516f,650f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryList.GetComponent<RectTransform>().localScale = new Vector3(1.249367f, 1.249367f, 1.249367f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-71f,-18f);
			MenuList[13].GetComponent<StoreManager>().buttonCategoryParent.GetComponent<RectTransform>().localScale = new Vector3(1.200167f, 1.200167f, 1.200167f);
			// The categories parent sits furthest left and smallest of all the bands.
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-127f,34f);
			MenuList[13].GetComponent<StoreManager>().categoriesParent.GetComponent<RectTransform>().localScale = new Vector3(1.124021f, 1.124021f, 1.124021f);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().AssetDetails.transform.localScale = new Vector3(0.9258579f, 0.9258579f, 0.9258579f);
			// AssetDetails, a separate field from the assetsDetails used by every band, is scaled
			// to about 0.93 and moved only in this band.
			MenuList[5].GetComponent<AssetInstaller>().AssetDetails.transform.localPosition = new Vector3(0f,-6,0f);
			MenuList[13].GetComponent<StoreManager>().categoryText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-721f,-115f);
			MenuList[7].GetComponent<CareerLevelSelections>().unlockItemParents.transform.localPosition =new Vector3(517,87,0);	
			MenuList[7].GetComponent<CareerLevelSelections>().details.transform.localPosition=new Vector3(515, 239,0);	
			//route selection variables
			MenuList[8].GetComponent<RouteSelectionMenu>().route1Parent.transform.localPosition =new Vector3(-903, 846f,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().route2Parent.transform.localPosition = new Vector3(367,846f,0);
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownTo.transform.localPosition = new Vector3(607,-331,0); 
			MenuList[8].GetComponent<RouteSelectionMenu>().dropDownFrom.transform.localPosition = new Vector3(-645, -331, 0);
			MenuList[8].GetComponent<RouteSelectionMenu>().routeToggle.transform.localPosition = new Vector3(-273,43,0);
			// The route arrow rises to y -203.6 here, against -432 in the first band, the only
			// other band that moves it.
			MenuList[8].GetComponent<RouteSelectionMenu>().arrow.gameObject.transform.localPosition = new Vector3(153.326f,-203.6f,0);
			//asset installer variables
			MenuList[5].GetComponent<AssetInstaller>().assetsDetails.transform.localPosition = new Vector3(0f,1.5f,0f);
			// The smallest mirrored offsets of all the bands, ±1.5, for the asset details panel
			// and the asset bottom bar.
			MenuList[5].GetComponent<AssetInstaller>().bottomBar_Assets.transform.localPosition = new Vector3(0f,-1.5f,0f);
        }
	}

    /// <summary>
    /// Writes first-launch defaults for options, ads, camera toggles and last game selections. The
    /// "initPref1" key marks that this has already run, so the defaults are written only once per
    /// install. Changing any value here therefore affects only new installs, and values the player
    /// changes later are never reset by this method.
    /// </summary>
    public void OptionPlayerPrefsInit()
    {
        // Once "initPref1" exists, the whole block is skipped, even when some of the keys it would
        // write are missing.
        if (!PlayerPrefs.HasKey("initPref1"))
        {
            PlayerPrefs.SetInt("initPref1", 1);
            // Ads start enabled, and AdScriptInit and DrawMenu read this key within the same Init.
            PlayerPrefs.SetInt("showAd", 1);
            // Six gameplay keys, numbered 0 to 5, are seeded, and only "gameplay1" starts at 1.
            PlayerPrefs.SetInt("gameplay0", 0);
            PlayerPrefs.SetInt("gameplay1", 1);
            PlayerPrefs.SetInt("gameplay2", 0);
            PlayerPrefs.SetInt("gameplay3", 0);
            PlayerPrefs.SetInt("gameplay4", 0);
            PlayerPrefs.SetInt("gameplay5", 0);

            // A single graphics value is seeded, starting at 1.
            PlayerPrefs.SetInt("graphics", 1);

			// Two sound values are stored as floats of 0.7 each.
			PlayerPrefs.SetFloat("sound0", 0.7f);
			PlayerPrefs.SetFloat("sound1", 0.7f);

			// Writes eleven keys, "camera0" through "camera10", each set to 1.
			for (int i = 0; i<11; i++)
            {
                PlayerPrefs.SetInt("camera" + i, 1);
            }
            // Seeds the last game selection; "gamedata_to" starts at 3, while weather, time, from,
            // engine and coach start at 0.
            PlayerPrefs.SetInt("gamedata_weather", 0);
            PlayerPrefs.SetInt("gamedata_time", 0);
            PlayerPrefs.SetInt("gamedata_from", 0);
            PlayerPrefs.SetInt("gamedata_to", 3);
            PlayerPrefs.SetInt("gamedata_engine", 0);
            PlayerPrefs.SetInt("gamedata_coach", 0);
            // "gamedata_noc" starts at 4. "DownloadRange", on the next line, starts at 0.
            PlayerPrefs.SetInt("gamedata_noc", 4);
            PlayerPrefs.SetInt("DownloadRange", 0);
        }
    }
}
