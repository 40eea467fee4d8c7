/*
 * Runs the route selection screen. The player steps through states for an origin and a
 * destination, picks cities from two dropdowns, and may switch the stops in between on or off
 * before starting or downloading a route. Init builds the two state maps and the top and bottom
 * bars, then StateSelectionCalled fills the origin state list and refreshes both sides.
 * ButtonArrangement lists the origin stations of the chosen state, ButtonClicked walks the city
 * graph with Traverse to list reachable destinations, and TraverseTravelCity finds the path that
 * Toggle turns into stop toggles. Choices are kept in PlayerPrefs, so they survive reopening;
 * ClearScreen undoes what Init creates, and SelectBtn writes the chosen run into Game.gameData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RouteSelectionMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Init to the number of entries in routeinfo.routeClass.
    /// </summary>
    public int totalRoutes;
    public Button Sample_Button;
    public List<GameObject> fromRoutes = new List<GameObject>();
    public List<GameObject> toRoutes = new List<GameObject>();
    public List<Button> fromButtons = new List<Button>();
    public List<Button> toButtons = new List<Button>();
    public TopBar topBar;
    public BottomBar bottomBar;
    public Routeinfo routeinfo;
    public int routedownloadid;
    /// <summary>
    /// Read only by ButtonArrangement, which hides the origin scrollbar when this is 750 or less;
    /// nothing in this class assigns it.
    /// </summary>
    public int totalButton_Height;
    public Scrollbar scrollbarFrom;
    public Scrollbar scrollbarTo;
    public GameObject fromBtnParent;
    public GameObject toBtnParent;
    /// <summary>
    /// ChangeButtonColor paints the picked button with selectedColor, and paints the rest with
    /// availableColor or not_availableColor according to each city's isAvailable.
    /// </summary>
    public Color32 selectedColor;
    public Color32 availableColor;
    public Color32 not_availableColor;
    public GameObject CitySeection;
    public GameObject fromObject;
    public GameObject toObject;
    /// <summary>
    /// Holds the origin; it is refilled each time a destination is picked.
    /// </summary>
    public List<GameObject> CityList = new List<GameObject>();
    /// <summary>
    /// Every path TraverseTravelCity finds from origin to destination; only index 0 feeds Toggle
    /// and SelectBtn.
    /// </summary>
    public List<RouteInfoMainMenu> CityList_Route = new List<RouteInfoMainMenu>();
    public bool direction_forward = true;
    /// <summary>
    /// One name per States value in enum order, so index i here equals (States)i, which StatesMap
    /// relies on for the origin map.
    /// </summary>
    public List<string> availableFromStates = new List<string>();
    /// <summary>
    /// Index 0 is always the AllStates name, which lists every reachable destination; the rest are
    /// the states of reachable stations in the order Traverse found them.
    /// </summary>
    public List<string> availableToStates = new List<string>();
    /// <summary>
    /// Destinations shown in toDropDown, in the same order as its options, so toDropDown.value
    /// indexes this list directly.
    /// </summary>
    public List<GameObject> toRoutesAvailable = new List<GameObject>();
    // Junctions that Traverse has walked through; they never enter toRoutes.
    List<GameObject> junctionsVisited = new List<GameObject>();
    /// <summary>
    /// Asset ids of routes that the current path needs but that are not available; routeDownload
    /// holds the matching assets.
    /// </summary>
    public List<int> routeDownloadList = new List<int>();
    public List<AssetBundleClass> routeDownload = new List<AssetBundleClass>();
    /// <summary>
    /// The menu to return to on Back, and the source of the game mode in SelectBtn.
    /// </summary>
    public MenuType previousmenu;
    public AssetBundleClass coach;
    public GameObject checkListButton;
    public GameObject toggleParent;
    /// <summary>
    /// One toggle per intermediate stop of the first path: toggleList[i] stands for
    /// CityList_Route[0].cities[i + 1], since the origin and destination get no toggle.
    /// </summary>
    public List<GameObject> toggleList;
    public Text Nostop;
    public Scrollbar scrollbar;
    public int ListRange;
    /// <summary>
    /// Offsets that Init computes from the saved dropdown indices; the scroll coroutines slide the
    /// button lists until they reach them.
    /// </summary>
    public float ScrollBarRangeFrom;
    public float ScrollBarRangeTo;
    public Button from_Up;
    public Button to_UP;
    public Button to_Down;
    public Button from_Down;
    public Text from_text;
    public Text to_text;
    public GameObject toStatesMaps;
    public GameObject fromStatesMaps;
    public Dropdown fromDropDown;
    public Dropdown toDropDown;
    public GameObject route1Parent;
    public GameObject route2Parent;
    public GameObject routeToggle;
    public GameObject dropDownTo;
    public GameObject dropDownFrom;
    public GameObject arrow;
    // Use this for initialization
    public void Init()
    {
        // The options are rebuilt by ButtonArrangement and ButtonClicked during
        // StateSelectionCalled below.
        fromDropDown.options.Clear();
        toDropDown.options.Clear();
        fromObject = null;
        toObject = null;
        coach = null;
        routeinfo = null;
        routeinfo = MenuITS.allAssetManager.Infos[4].GetComponent<Routeinfo>();
        coach = MenuITS.allAssetManager.GetAssetFromID(Game.gameData.coach_id);
        totalRoutes = routeinfo.routeClass.Length;
        MyMenu.MenuSceneCamera.SetActive(true);
        // Each side gets its own copy of the states child, so the from and to maps can show
        // different states; ClearScreen destroys both copies.
        fromStatesMaps = Instantiate(routeinfo.gameObject.transform.FindChild("states").gameObject);
        // Setting transform.parent keeps the world position, so the local position is zeroed to
        // seat each copy on its anchor.
        fromStatesMaps.transform.parent = MyMenu.MenuSceneCamera.transform.FindChild("FromRoutePosition").transform;
        fromStatesMaps.transform.localPosition = new Vector3(0f, 0f, 0f);

        toStatesMaps = Instantiate(routeinfo.gameObject.transform.FindChild("states").gameObject);
        toStatesMaps.transform.parent = MyMenu.MenuSceneCamera.transform.FindChild("ToRoutePosition").transform;
        toStatesMaps.transform.localPosition = new Vector3(0, 0, 0);

        MyMenu.MenuSceneCamera.transform.FindChild("ToRoutePosition").GetComponent<trainRotation>().enabled = true;
        MyMenu.MenuSceneCamera.transform.FindChild("FromRoutePosition").GetComponent<trainRotation>().enabled = true;

        // One row is the sample button height plus 6 units of spacing, times the saved index. With
        // a 60-unit button and a saved index of 5, the target is 66 * 5 = 330.
        ScrollBarRangeFrom = (Sample_Button.GetComponent<RectTransform>().rect.height + 6) * PlayerPrefs.GetInt("FromRoutes");
        ScrollBarRangeTo = (Sample_Button.GetComponent<RectTransform>().rect.height + 6) * PlayerPrefs.GetInt("ToRoutes");
        //Load Top Bar..........
        TopBarItems();
        //Load Bottom Bar.......
        BottomBarItems();

        toDropDown.value = PlayerPrefs.GetInt("ToRoutes");
        fromDropDown.value = PlayerPrefs.GetInt("FromRoutes");
        StateSelectionCalled();

        // previousmenu is updated only from these three menus; after any other menu it keeps the
        // value stored on an earlier opening.
        if (MenuITS.uiManager.previousMenu == MenuType.Express || MenuITS.uiManager.previousMenu == MenuType.CompartmentSelectionMenu
            || MenuITS.uiManager.previousMenu == MenuType.EngineSelectionMenu)
        {
            previousmenu = MenuITS.uiManager.previousMenu;
        }

        // Both coroutines start after the lists are built, so they scroll toward the entries just
        // restored.
        StartCoroutine(scrollBarRoutineFrom());
        StartCoroutine(scrollBarRoutineTo());
    }


    public void StateSelectionCalled()
    {
        availableFromStates.Clear();
        // Casting i to States takes each index, from 0 up to the number of enum values, as a
        // state.
        for (int i = 0; i < System.Enum.GetValues(typeof(States)).Length; i++)
        {
            availableFromStates.Add(((States)i).ToString());
        }
        // Count 2 refreshes a side without stepping its index. The origin side goes first because
        // it rebuilds availableToStates, which the destination side then reads.
        StateSelection(2, 0);
        StateSelection(2, 1);


        // Init runs on every opening, so the arrows' old listeners are removed before new ones
        // are added; one tap steps one state.
        from_Up.onClick.RemoveAllListeners();
        from_Down.onClick.RemoveAllListeners();
        to_UP.onClick.RemoveAllListeners();
        to_Down.onClick.RemoveAllListeners();
        from_Up.onClick.AddListener(() =>
        {
            StateSelection(1, 0);
        });

        from_Down.onClick.AddListener(() =>
        {

            StateSelection(-1, 0);
        });

        to_UP.onClick.AddListener(() =>
        {

            StateSelection(1, 1);
        });

        to_Down.onClick.AddListener(() =>
        {

            StateSelection(-1, 1);
        });
    }
    /// <summary>
    /// count is +1 or -1 for an arrow tap and 2 for a refresh; buttonType 0 is the origin side and
    /// any other value is the destination side.
    /// </summary>
    public void StateSelection(int count, int buttonType)
    {
        if (buttonType == 0)//from
        {
            if (count != 2)
            {
                // Stepping wraps around. At the last index, +1 first sets -1 so the increment
                // below lands on 0; at 0, -1 first sets Count so the decrement lands on Count - 1.
                // With 5 states, stepping up from 4 gives -1 and then 0.
                if (PlayerPrefs.GetInt("FromSelection") == availableFromStates.Count - 1 && count == 1)
                {
                    PlayerPrefs.SetInt("FromSelection", -1);
                }
                if (PlayerPrefs.GetInt("FromSelection") == 0 && count == -1)
                {
                    PlayerPrefs.SetInt("FromSelection", availableFromStates.Count);
                }
            }
            Debug.Log(availableFromStates.Count);
            // These guards keep the stored index inside the list; count 2 matches neither branch
            // and leaves the index as it is.
            if (PlayerPrefs.GetInt("FromSelection") < availableFromStates.Count - 1 && count == 1)
            {
                PlayerPrefs.SetInt("FromSelection", PlayerPrefs.GetInt("FromSelection") + count);
            }
            else if (PlayerPrefs.GetInt("FromSelection") > 0 && count == -1)
            {
                PlayerPrefs.SetInt("FromSelection", PlayerPrefs.GetInt("FromSelection") + count);

            }

            // A new origin state changes the origin list. ButtonArrangement rebuilds it and the
            // chosen origin, which also rebuilds the destination lists, before both maps are
            // redrawn.
            ButtonArrangement();
            StatesMap(PlayerPrefs.GetInt("FromSelection"), fromStatesMaps, true);
            StatesMap(PlayerPrefs.GetInt("ToSelection"), toStatesMaps, false);
        }
        else
        {
            if (count != 2)
            {
                if (PlayerPrefs.GetInt("ToSelection") == availableToStates.Count - 1 && count == 1)
                {
                    PlayerPrefs.SetInt("ToSelection", -1);
                }
                if (PlayerPrefs.GetInt("ToSelection") == 0 && count == -1)
                {
                    PlayerPrefs.SetInt("ToSelection", availableToStates.Count);
                }
            }


            if (PlayerPrefs.GetInt("ToSelection") < availableToStates.Count - 1 && count == 1)
            {
                PlayerPrefs.SetInt("ToSelection", PlayerPrefs.GetInt("ToSelection") + count);
            }
            else if (PlayerPrefs.GetInt("ToSelection") > 0 && count == -1)
            {
                PlayerPrefs.SetInt("ToSelection", PlayerPrefs.GetInt("ToSelection") + count);
            }

            // The destination state is stored by name so ButtonClicked can find it again after
            // availableToStates is rebuilt in a new order.
            PlayerPrefs.SetString("statesSelection", availableToStates[PlayerPrefs.GetInt("ToSelection")]);
            // Re-running the origin pick rebuilds toDropDown, filtered by the new ToSelection.
            DropDown(1, false);
            StatesMap(PlayerPrefs.GetInt("ToSelection"), toStatesMaps, false);
        }
    }
    /// <summary>
    /// Hides every child of the map and shows the one for index k, so the map's children must
    /// follow States enum order. The side's label is also set to the stored selection.
    /// </summary>
    public void StatesMap(int k, GameObject StatesMaps, bool from_to_states)
    {
        for (int i = 0; i < StatesMaps.gameObject.transform.childCount; i++)
        {
            StatesMaps.gameObject.transform.GetChild(i).gameObject.SetActive(false);

            if (!from_to_states)
            { /////bool = TO Stations
                to_text.text = "" + availableToStates[PlayerPrefs.GetInt("ToSelection")];
                // The destination list is filtered and begins with AllStates, so its indices do
                // not match the enum and the child is matched by name instead.
                if (((States)i).ToString() == availableToStates[k])
                {
                    StatesMaps.gameObject.transform.GetChild(i).gameObject.SetActive(true);

                }
            }
            else
            {
                from_text.text = "" + availableFromStates[PlayerPrefs.GetInt("FromSelection")];
                // availableFromStates follows enum order, so the index alone selects the child.
                if (i == k)
                {
                    StatesMaps.gameObject.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Resets the origin list to the top and waits half a second. It then slides the list up each
    /// frame until it reaches ScrollBarRangeFrom, which brings the saved origin into view.
    /// </summary>
    IEnumerator scrollBarRoutineFrom()
    {
        fromBtnParent.GetComponent<RectTransform>().anchoredPosition = new Vector3(fromBtnParent.GetComponent<RectTransform>().anchoredPosition.x, 0f, 0f);
        float scrollrangeFrom = fromBtnParent.GetComponent<RectTransform>().anchoredPosition.y;
        scrollbarFrom.value = 1f;
        yield return new WaitForSeconds(0.5f);
        while (scrollrangeFrom < ScrollBarRangeFrom)
        {
            // Once the scrollbar reaches 0 the list cannot move further. This branch does not
            // yield, so it ends the loop at once by setting the range to the target.
            if (scrollbarFrom.value != 0f)
            {
                // 30 * deltaTime * 60 is 30 units per frame at 60 fps and the same speed at other
                // frame rates; reaching 330 takes about 11 frames at 60 fps.
                fromBtnParent.GetComponent<RectTransform>().anchoredPosition = new Vector3(fromBtnParent.GetComponent<RectTransform>().anchoredPosition.x, fromBtnParent.GetComponent<RectTransform>().anchoredPosition.y + 30f * Time.deltaTime * 60f, 0f);
                scrollrangeFrom = fromBtnParent.GetComponent<RectTransform>().anchoredPosition.y;
                yield return null;
            }
            else
            {
                scrollrangeFrom = ScrollBarRangeFrom;
            }
        }
    }

    /// <summary>
    /// Same as scrollBarRoutineFrom, for the destination list and ScrollBarRangeTo.
    /// </summary>
    IEnumerator scrollBarRoutineTo()
    {
        toBtnParent.GetComponent<RectTransform>().anchoredPosition = new Vector3(toBtnParent.GetComponent<RectTransform>().anchoredPosition.x, 0f, 0f);
        float scrollrangeTo = toBtnParent.GetComponent<RectTransform>().anchoredPosition.y;
        scrollbarTo.value = 1f;
        yield return new WaitForSeconds(0.5f);
        while (scrollrangeTo < ScrollBarRangeTo)
        {
            if (scrollbarTo.value != 0f)
            {
                toBtnParent.GetComponent<RectTransform>().anchoredPosition = new Vector3(toBtnParent.GetComponent<RectTransform>().anchoredPosition.x, toBtnParent.GetComponent<RectTransform>().anchoredPosition.y + 30f * Time.deltaTime * 60f, 0f);
                scrollrangeTo = toBtnParent.GetComponent<RectTransform>().anchoredPosition.y;
                yield return null;
            }
            else
            {
                scrollrangeTo = ScrollBarRangeTo;
            }
        }
    }
    public void ButtonArrangement()
    {
        for (int m = 0; m < fromButtons.Count; m++)
        {
            Destroy(fromButtons[m].gameObject);
        }
        fromButtons.Clear();
        fromRoutes.Clear();
        fromDropDown.options.Clear();
        string statename = null;
        GameObject root = routeinfo.transform.FindChild("cities").gameObject;
        for (int count = root.transform.childCount, i = 0; i < count; i++)
        {

            GameObject city = root.transform.GetChild(i).gameObject;
            // A city in the chosen state keeps its own state name, and any other city gets the
            // name at index 0. So when index 0 is selected, every station passes the check below
            // and the list spans all states.
            if (city.GetComponent<CityClass>().indianStates.ToString() == availableFromStates[PlayerPrefs.GetInt("FromSelection")])
            {
                statename = city.GetComponent<CityClass>().indianStates.ToString();
            }
            else
            {
                statename = availableFromStates[0];
            }
            // Cities with stationid -1 are skipped: they get no availability and are never listed.
            if (city.GetComponent<CityClass>().stationid != -1)
            {
                // Availability is worked out for every station, even outside the chosen state,
                // because Toggle reads isAvailable along the path. A Downloaded route sets true
                // without leaving the loop, while a locally found bundle sets true and breaks.
                // Without that break, the last route checked decides: route_id [2, 5], with 2
                // downloaded and 5 neither downloaded nor local, ends false.
                for (int j = 0; j < city.GetComponent<CityClass>().route_id.Count; j++)
                {

                    if (routeinfo.routeClass[city.GetComponent<CityClass>().route_id[j]].GetComponent<AssetBundleClass>().downloadState == DownloadState.Downloaded)
                    {
                        city.GetComponent<CityClass>().isAvailable = true;
                    }
                    else
                    {
                        if (MenuITS.assetBundleDownload.checkIfLocal(routeinfo.routeClass[city.GetComponent<CityClass>().route_id[j]].GetComponent<AssetBundleClass>()))
                        {
                            city.GetComponent<CityClass>().isAvailable = true;
                            break;
                        }
                        else
                        {
                            city.GetComponent<CityClass>().isAvailable = false;
                        }
                    }
                }
                if (statename == availableFromStates[PlayerPrefs.GetInt("FromSelection")])
                {
                    fromRoutes.Add(city);
                    fromDropDown.options.Add(new Dropdown.OptionData(){text = city.name});
                }
            }
        }

        // Resetting the listeners leaves exactly one handler on the dropdown after each rebuild.
        fromDropDown.onValueChanged.RemoveAllListeners();
        fromDropDown.onValueChanged.AddListener((int a) =>
        {
            DropDown(1, true);
        });
        if(totalButton_Height <= 750)
        {
            scrollbarFrom.gameObject.SetActive(false);
        }
        // This restores the saved origin index, clamped to the last entry when the state now holds
        // fewer cities. A state with no station leaves the list empty; DropDown then picks no origin.
        if (fromRoutes.Count - 1 >= PlayerPrefs.GetInt("FromRoutes"))
        {
            fromDropDown.value = PlayerPrefs.GetInt("FromRoutes");
        }
        else
        {
            fromDropDown.value = fromRoutes.Count - 1;
        }
        DropDown(1, true);
    }

    /// <summary>
    /// type 1 handles the origin dropdown and any other value the destination one; is_from asks for
    /// the destination map to be redrawn after an origin change.
    /// </summary>
    public void DropDown(int type,bool is_from)
    {
        if (type == 1)
        {
            // A from-state with no station leaves fromRoutes empty, and there is no origin to pick.
            if (fromRoutes.Count == 0)
            {
                return;
            }
            ButtonClicked(fromDropDown.value, type);
            fromDropDown.captionText.text = "" + fromRoutes[fromDropDown.value].name;
            if (is_from)
            {
                // ButtonClicked may have moved ToSelection when it rebuilt availableToStates, so
                // the destination map is redrawn to match.
                StatesMap(PlayerPrefs.GetInt("ToSelection"), toStatesMaps, false);
            }
        }
        else
        {
            ButtonClicked(toDropDown.value, type);
            // toRoutesAvailable follows the order of toDropDown's options, so the dropdown value
            // indexes it directly.
            toDropDown.captionText.text = "" + toRoutesAvailable[toDropDown.value].name;
        }
    }
    public void Update()
    {
        // Escape, which Unity also reports for the Android back key, leaves the screen the same
        // way as the top bar's back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }

    public void TopBarItems()
    {
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);
        // Old listeners are removed first so a tap runs BackButton once, however many times the
        // screen has opened.
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() =>
        {
            BackButton();
        });
    }
    public void BottomBarItems()
    {

        bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
        bottomBar.gameObject.SetActive(true);
        // The select button's handler is wired later by Toggle, which chooses Select or Download
        // once a path is known.
        bottomBar.select.SetActive(true);
        bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
        bottomBar.bottomBarText.gameObject.SetActive(true);
        bottomBar.bottomBarText.text = "ROUTE SELECTION";
    }


    public void DrawScreen()
    {
        // The angles are zeroed and trainRotation turned off before Init turns it back on, so both
        // maps start turning from a fresh orientation on every opening.
        MyMenu.MenuSceneCamera.transform.FindChild("ToRoutePosition").transform.localEulerAngles = Vector3.zero;
        MyMenu.MenuSceneCamera.transform.FindChild("FromRoutePosition").transform.localEulerAngles = Vector3.zero;
        MyMenu.MenuSceneCamera.transform.FindChild("ToRoutePosition").GetComponent<trainRotation>().enabled = false;
        MyMenu.MenuSceneCamera.transform.FindChild("FromRoutePosition").GetComponent<trainRotation>().enabled = false;

        gameObject.SetActive(true);
        Init();
    }
    /// <summary>
    /// Undoes Init and the lists built since. It destroys only the map copies it currently
    /// references, so each Init needs one ClearScreen before the next.
    /// </summary>
    public void ClearScreen()
    {
        MyMenu.MenuSceneCamera.SetActive(false);
        Destroy(fromStatesMaps.gameObject);
        Destroy(toStatesMaps.gameObject);
        // SelectBtn calls this first and then builds a new stationid list.
        Game.gameData.stationid.Clear();
        for (int i = 0; i < fromButtons.Count; i++)
        {
            Destroy(fromButtons[i].gameObject);

        }
        fromButtons.Clear();
        for (int i = 0; i < toButtons.Count; i++)
        {
            Destroy(toButtons[i].gameObject);

        }

        toDropDown.onValueChanged.RemoveAllListeners();
        fromDropDown.onValueChanged.RemoveAllListeners();

        toButtons.Clear();

        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.gameObject.SetActive(false);
        bottomBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void BackButton()
    {
        ClearScreen();
        MenuITS.uiManager.DrawMenu(previousmenu);
    }
    /// <summary>
    /// Writes the chosen run into Game.gameData and opens QuickModeMenu. stationid holds the
    /// origin, then the kept stops of the first path, then the destination.
    /// </summary>
    public void SelectBtn()
    {
        // ClearScreen does not touch toggleList, so the toggles' states can still be read below.
        ClearScreen();
        Game.AI_Stations.Clear();
        Game.gameData.stationid = new List<int>();
        // fromObject and toObject must already be set; ButtonClicked sets them while building the
        // lists.
        Game.gameData.starting_station = fromObject.GetComponent<CityClass>().stationid;
        Game.gameData.ending_station = toObject.GetComponent<CityClass>().stationid;
        Game.gameData.stationid.Add(fromObject.GetComponent<CityClass>().stationid);
        Game.gameData.StartingStation = fromObject;
        Game.gameData.EndingStation = toObject;

        for (int i = 0; i < toggleList.Count; i++)
        {
            // With a coach, a stop is kept when it is switched on, or when Toggle locked it off on
            // a non-Goods coach. On a Goods coach, a locked stop is kept only if it carries the
            // colour Toggle gives multi-route stops. Since Toggle locks every Goods stop, only
            // stops with more than one route_id reach the list.
            if (!Game.gameData.is_OnlyEngine)
            {
                if ((toggleList[i].GetComponent<Toggle>().isOn && toggleList[i].GetComponent<Toggle>().interactable) || (!toggleList[i].GetComponent<Toggle>().isOn && !toggleList[i].GetComponent<Toggle>().interactable && (coach.GetComponent<CoachClass>().coachType != CoachType.Goods)))
                {
                    Game.gameData.stationid.Add(CityList_Route[0].cities[i + 1].GetComponent<CityClass>().stationid);
                }
                else if (!toggleList[i].GetComponent<Toggle>().isOn && !toggleList[i].GetComponent<Toggle>().interactable && coach.GetComponent<CoachClass>().coachType == CoachType.Goods && toggleList[i].GetComponent<Image>().color == new Color32(6, 146, 133, 255))
                {
                    Game.gameData.stationid.Add(CityList_Route[0].cities[i + 1].GetComponent<CityClass>().stationid);
                }
            }
            else
            {
                // Engine-only mode: Toggle locks only multi-route stops and leaves the others off
                // but switchable. So multi-route stops are always kept, and single-route ones only
                // when switched on.
                if ((toggleList[i].GetComponent<Toggle>().isOn && toggleList[i].GetComponent<Toggle>().interactable) || (!toggleList[i].GetComponent<Toggle>().isOn && !toggleList[i].GetComponent<Toggle>().interactable))
                {
                    Game.gameData.stationid.Add(CityList_Route[0].cities[i + 1].GetComponent<CityClass>().stationid);
                }
                else if (!toggleList[i].GetComponent<Toggle>().isOn && !toggleList[i].GetComponent<Toggle>().interactable && toggleList[i].GetComponent<Image>().color == new Color32(6, 146, 133, 255))
                {
                    Game.gameData.stationid.Add(CityList_Route[0].cities[i + 1].GetComponent<CityClass>().stationid);
                }
            }
        }

        Game.gameData.stationid.Add(toObject.GetComponent<CityClass>().stationid);

        // This counts legs, not stations: origin, two stops and destination give 4 entries and 3
        // legs.
        Game.gameData.number_of_stations = Game.gameData.stationid.Count - 1;

        // stationid[1] is the first kept stop after the origin, or the destination when no stop is
        // kept.
        CityClass city = MenuITS.allAssetManager.GetCityClassFromID(Game.gameData.stationid[1]);
        // tier becomes a route that both cities share. The break leaves only the inner loop, so
        // the last origin route with a match wins: origin [1, 3] and city [3, 1] give 1, then 3,
        // ending at 3. With no shared route, tier keeps its previous value.
        for (int i = 0; i < fromObject.GetComponent<CityClass>().route_id.Count; i++)
        {
            for (int j = 0; j < city.route_id.Count; j++)
            {
                if (fromObject.GetComponent<CityClass>().route_id[i] == city.route_id[j])
                {
                    Game.gameData.tier = city.route_id[j];

                    break;
                }
            }
        }

        // AI_Stations gets every listed origin-state station that lies on route tier.
        for (int j = 0; j < fromRoutes.Count; j++)
        {
            for (int k = 0; k < fromRoutes[j].GetComponent<CityClass>().route_id.Count; k++)
            {
                if (Game.gameData.tier == fromRoutes[j].GetComponent<CityClass>().route_id[k] && fromRoutes[j].GetComponent<CityClass>().stationid != -1)
                {

                    Game.AI_Stations.Add(fromRoutes[j].GetComponent<CityClass>());
                }
            }
        }

        // Coming from EngineSelectionMenu leaves Game.gamemode as it was.
        if (previousmenu == MenuType.Express)
        {
            Game.gamemode = GameMode.express_mode;
        }
        else if (previousmenu == MenuType.CompartmentSelectionMenu)
        {
            Game.gamemode = GameMode.custom_mode;
        }

        MenuITS.uiManager.DrawMenu(MenuType.QuickModeMenu);
    }

    /// <summary>
    /// k is an index into routeinfo.routeClass for one route; -1 sends the whole routeDownload list
    /// to the download list screen.
    /// </summary>
    public void DownloadBtn(int k)
    {
        ClearScreen();
        if (k != -1)
        {
            // The download manager menu is drawn before its installer screen is filled with the
            // route and with whether checkIfLocal finds it.
            MenuITS.uiManager.DrawMenu(MenuType.DownloadManager);
            AssetBundleClass assetDownload = routeinfo.routeClass[k].GetComponent<AssetBundleClass>();
            MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen(k, MenuITS.assetBundleDownload.checkIfLocal(assetDownload), assetDownload);
        }
        else
        {
            MenuITS.uiManager.downloadlist.assetsList = routeDownload;
            MenuITS.uiManager.DrawMenu(MenuType.DownloadList);
        }
    }

    /// <summary>
    /// btns and routes are parallel lists, and index must be valid in both.
    /// </summary>
    public void ChangeButtonColor(int index, List<Button> btns, List<GameObject> routes)
    {
        for (int i = 0; i < btns.Count; i++)
        {
            if (i != index)
            {
                if (routes[i].GetComponent<CityClass>().isAvailable)
                {
                    btns[i].GetComponent<Image>().color = availableColor;
                }
                else
                {
                    btns[i].GetComponent<Image>().color = not_availableColor;
                }
            }
        }
        btns[index].GetComponent<Image>().color = selectedColor;
    }


    /// <summary>
    /// type 1 picks the origin at index in fromRoutes and rebuilds the destination side. Any other
    /// type picks the destination at toDropDown.value and builds the path and the stop toggles.
    /// </summary>
    public void ButtonClicked(int index, int type)
    {
        if (type == 1)
        {
            fromObject = fromRoutes[index];
            PlayerPrefs.SetInt("FromRoutes", index);
        }
        else
        {
            for (int i = 0; i < toRoutes.Count; i++)
            {
                // toRoutesAvailable holds objects taken from toRoutes, so this loop finds the same
                // object by reference.
                if (toRoutes[i] == toRoutesAvailable[toDropDown.value])
                {
                    toObject = toRoutes[i];
                    break;
                }
            }
            PlayerPrefs.SetInt("ToRoutes", toDropDown.value);
            // The name is saved so the destination can be found again after the list is rebuilt in
            // another order.
            PlayerPrefs.SetString("ToRoutesNames", toObject.name);
        }
        if (type == 1)
        {

            toDropDown.options.Clear();
            string statename = null;
            toRoutes.Clear();
            // Traverse uses both lists as its record of visited nodes, so both are cleared before
            // each walk.
            junctionsVisited.Clear();
            Traverse(fromRoutes[index]);
            toRoutes = toRoutes.Distinct().ToList();
            // The walk can return to the origin through its neighbours' back links, so the origin
            // is removed here.
            toRoutes.Remove(fromRoutes[index]);
            availableToStates.Clear();
            toRoutesAvailable.Clear();
            // AllStates sits at index 0, so selecting 0 lists every reachable destination through
            // the statename rule below.
            availableToStates.Add(States.AllStates.ToString());
            for (int i = 0; i < toRoutes.Count; i++)
            {
                if (!availableToStates.Contains("" + toRoutes[i].GetComponent<CityClass>().indianStates.ToString()))
                {
                    availableToStates.Add("" + toRoutes[i].GetComponent<CityClass>().indianStates.ToString());
                }
            }
            // The saved index is first clamped to the new list. The name match below overrides it
            // when the stored state is still present: if statesSelection names a state now at
            // index 2, ToSelection becomes 2.
            if (availableToStates.Count - 1 < PlayerPrefs.GetInt("ToSelection"))
            {
                PlayerPrefs.SetInt("ToSelection", availableToStates.Count - 1);
            }

            for(int i = 0; i< availableToStates.Count;i ++)
            {
                if(PlayerPrefs.GetString("statesSelection") == availableToStates[i])
                {
                    PlayerPrefs.SetInt("ToSelection", i);
                }
            }
            // Same rule as in ButtonArrangement: a station in the chosen state keeps its own state
            // name and any other takes availableToStates[0], so AllStates lets every station
            // through.
            for (int i = 0; i < toRoutes.Count; i++)
            {
                if (toRoutes[i].GetComponent<CityClass>().indianStates.ToString() == availableToStates[PlayerPrefs.GetInt("ToSelection")])
                {
                    statename = toRoutes[i].GetComponent<CityClass>().indianStates.ToString();

                }
                else
                {
                    statename = availableToStates[0];
                }

                if (statename == availableToStates[PlayerPrefs.GetInt("ToSelection")])
                {
                    toDropDown.options.Add(new Dropdown.OptionData() { text = toRoutes[i].name });
                    toRoutesAvailable.Add(toRoutes[i]);
                }
            }

            // The saved destination is looked up by name so it stays chosen when it moves to a new
            // index; otherwise ToRoutes falls back to 0.
            bool savedDestinationFound = false;
            for (int i = 0; i < toRoutesAvailable.Count; i++)
            {
                if (toRoutesAvailable[i].name == PlayerPrefs.GetString("ToRoutesNames"))
                {
                    savedDestinationFound = true;
                    toDropDown.value = i;
                    PlayerPrefs.SetInt("ToRoutes", toDropDown.value);
                }
            }
            if (!savedDestinationFound)
            {
                PlayerPrefs.SetInt("ToRoutes", 0);
            }

            // The saved index is kept only when it is below the last index; otherwise the last one
            // is used. With 4 options, a saved 1 stays 1 and a saved 5 becomes 3.
            if (toDropDown.options.Count - 1 > PlayerPrefs.GetInt("ToRoutes"))
            {
                toDropDown.value = PlayerPrefs.GetInt("ToRoutes");
            }
            else
            {
                toDropDown.value = toDropDown.options.Count - 1;
                PlayerPrefs.SetInt("ToRoutes", toDropDown.options.Count - 1);
            }
            // DropDown is called directly so the destination and its path are set now; the
            // listener added afterwards handles later picks.
            DropDown(2, false);
            toDropDown.onValueChanged.RemoveAllListeners();
            toDropDown.onValueChanged.AddListener((int a) =>
            {
                DropDown(2, false);
            });

        }
        if (type != 1)
        {
            // This runs only for destination picks, so the path is built once both ends are known.
            CityList.Clear();
            CityList.Add(fromObject);
            direction_forward = true;
            CityList_Route.Clear();

            // The walk goes forward along next_cities first, and backward only when forward found
            // no path.
            TraverseTravelCity(fromObject.GetComponent<CityClass>(), toObject.GetComponent<CityClass>(), true, new RouteInfoMainMenu());

            if (CityList_Route.Count == 0)
            {
                TraverseTravelCity(fromObject.GetComponent<CityClass>(), toObject.GetComponent<CityClass>(), false, new RouteInfoMainMenu());
            }

            // Toggle reads CityList_Route[0], the first path recorded.
            Toggle();

        }
    }

    /// <summary>
    /// This is a depth-first walk over next and previous links. The Contains checks stop it from
    /// revisiting nodes, which keeps cycles from recursing forever. Junctions (-1) are walked
    /// through once but never added to toRoutes.
    /// </summary>
    public void Traverse(GameObject root)
    {
        for (int i = 0; i < root.GetComponent<CityClass>().next_cities.Count; i++)
        {

            GameObject next_ob = root.GetComponent<CityClass>().next_cities[i].gameObject;
            if (!toRoutes.Contains(next_ob) && !junctionsVisited.Contains(next_ob))
            {
                if (next_ob.GetComponent<CityClass>().stationid != -1)
                {
                    toRoutes.Add(next_ob);
                }
                else
                {
                    junctionsVisited.Add(next_ob);
                }
                Traverse(next_ob);
            }
        }
        for (int i = 0; i < root.GetComponent<CityClass>().previous_cities.Count; i++)
        {
            GameObject prev_ob = root.GetComponent<CityClass>().previous_cities[i].gameObject;
            if (!toRoutes.Contains(prev_ob) && !junctionsVisited.Contains(prev_ob))
            {
                if (prev_ob.GetComponent<CityClass>().stationid != -1)
                {
                    toRoutes.Add(prev_ob);
                }
                else
                {
                    junctionsVisited.Add(prev_ob);
                }
                Traverse(prev_ob);
            }
        }
    }
    /// <summary>
    /// Every path that reaches dest is recorded. The walk does not stop at dest and continues past
    /// it along the line. Each recursive call gets its own RouteInfoMainMenu built from _Route, so
    /// branches do not share one list.
    /// </summary>
    public void TraverseTravelCity(CityClass root, CityClass dest, bool direction, RouteInfoMainMenu _Route)
    {
        // root is added before the dest check, so a recorded path starts with the first root
        // passed in and ends with dest.
        _Route.cities.Add(root);

        if (root == dest)
        {
            CityList_Route.Add(_Route);
        }
        if (direction)
        {
            // Between stations, only the first link is followed; a node with no links ends this
            // branch.
            if (root.next_cities.Count > 0)
            {
                if (root.next_cities[0].stationid != -1)
                {
                    TraverseTravelCity(root.next_cities[0], dest, direction, new RouteInfoMainMenu(_Route));
                }
                else
                {
                    // At a junction, route_id runs parallel to the junction's next_cities; this
                    // loop finds the route of the branch that led here. If root is not among them,
                    // route 0 is assumed.
                    int route_id_root = 0;
                    for (int i = 0; i < root.next_cities[0].next_cities.Count; i++)
                    {
                        if (root == root.next_cities[0].next_cities[i])
                        {
                            route_id_root = root.next_cities[0].route_id[i];
                        }
                    }

                    // Each other branch is entered in a direction set by route ids. Arriving on
                    // route 0, a branch on route 0 is walked forward and any other backward.
                    // Arriving on route 3, a branch on route 3 is walked backward and one on route
                    // 0 or 5 forward. The junction itself is never added to the path.
                    for (int i = 0; i < root.next_cities[0].next_cities.Count; i++)
                    {
                        if (root != root.next_cities[0].next_cities[i])
                        {
                            bool _direction = false;
                            if (route_id_root == root.next_cities[0].route_id[i])
                            {
                                _direction = route_id_root == 0 ? true : false;
                            }
                            else
                            {
                                _direction = route_id_root == 0 ? false : true;
                            }
                            TraverseTravelCity(root.next_cities[0].next_cities[i], dest, _direction, new RouteInfoMainMenu(_Route));
                        }
                    }
                }
            }
        }
        else
        {

            // Mirrors the forward case along previous_cities[0].
            if (root.previous_cities.Count > 0)
            {
                if (root.previous_cities[0].stationid != -1)
                {
                    TraverseTravelCity(root.previous_cities[0], dest, direction, new RouteInfoMainMenu(_Route));
                }
                else
                {

                    int route_id_root = 0;
                    // As going forward, the arrival route is found among the junction's
                    // next_cities, the list that route_id runs parallel to and the fan-out walks.
                    for (int i = 0; i < root.previous_cities[0].next_cities.Count; i++)
                    {
                        if (root == root.previous_cities[0].next_cities[i])
                        {
                            route_id_root = root.previous_cities[0].route_id[i];
                        }
                    }

                    // Uses the same direction rule as the forward fan-out.
                    for (int i = 0; i < root.previous_cities[0].next_cities.Count; i++)
                    {
                        if (root != root.previous_cities[0].next_cities[i])
                        {
                            bool _direction = false;
                            if (route_id_root == root.previous_cities[0].route_id[i])
                            {
                                _direction = route_id_root == 0 ? true : false;
                            }
                            else
                            {
                                _direction = route_id_root == 0 ? false : true;
                            }
                            TraverseTravelCity(root.previous_cities[0].next_cities[i], dest, _direction, new RouteInfoMainMenu(_Route));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the stop toggles for the first path. It then uses city availability to decide
    /// whether the bottom button starts the run or opens downloads.
    /// </summary>
    public void Toggle()
    {
        routeDownloadList.Clear();
        routeDownload.Clear();
        for (int k = 0; k < toggleList.Count; k++)
        {
            Destroy(toggleList[k].gameObject);
        }
        toggleList.Clear();
        Nostop.gameObject.SetActive(false);
        // Index 0 and the last index are the origin and destination, which get no toggle.
        for (int i = 0; i < CityList_Route[0].cities.Count; i++)
        {
            if (i != 0 && i != CityList_Route[0].cities.Count - 1)
            {
                GameObject button = Instantiate(checkListButton);
                button.name = "" + CityList_Route[0].cities[i].name;
                button.transform.FindChild("Label").GetComponent<Text>().text = CityList_Route[0].cities[i].name;
                button.GetComponent<Toggle>().isOn = true;
                // Coming from Express with coach id 105 or 104, stops start off and interactable
                // is left as the prefab sets it; otherwise they start on and switchable.
                if (MenuITS.uiManager.previousMenu == MenuType.Express)
                {
                    if (Game.gameData.coach_id == 105 || Game.gameData.coach_id == 104)
                    {
                        button.GetComponent<Toggle>().isOn = false;
                    }
                    else
                    {
                        button.GetComponent<Toggle>().interactable = true;
                    }
                }
                else
                {
                    button.GetComponent<Toggle>().interactable = true;
                }
                // Setting the parent keeps the world transform, so the scale is reset to 1 under
                // the toggle parent.
                button.transform.parent = toggleParent.transform;
                button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // In every mode, stops with more than one route_id are locked off and painted a
                // fixed colour, which SelectBtn reads back to keep them. A Goods coach also locks
                // every other stop off, and engine-only mode leaves the other stops off but
                // switchable.
                if (!Game.gameData.is_OnlyEngine)
                {
                    if (coach.GetComponent<CoachClass>().coachType == CoachType.Goods)
                    {
                        if (CityList_Route[0].cities[i].GetComponent<CityClass>().route_id.Count > 1)
                        {
                            button.GetComponent<Toggle>().isOn = false;
                            button.GetComponent<Toggle>().interactable = false;
                            button.GetComponent<Image>().color = new Color32(6, 146, 133, 255);
                        }

                        else
                        {
                            button.GetComponent<Toggle>().isOn = false;
                            button.GetComponent<Toggle>().interactable = false;
                        }
                    }
                    else
                    {
                        if (CityList_Route[0].cities[i].GetComponent<CityClass>().route_id.Count > 1)
                        {
                            button.GetComponent<Toggle>().isOn = false;
                            button.GetComponent<Toggle>().interactable = false;
                            button.GetComponent<Image>().color = new Color32(6, 146, 133, 255);
                        }
                    }
                }
                else
                {
                    if (CityList_Route[0].cities[i].GetComponent<CityClass>().route_id.Count > 1)
                    {
                        button.GetComponent<Toggle>().isOn = false;
                        button.GetComponent<Toggle>().interactable = false;
                        button.GetComponent<Image>().color = new Color32(6, 146, 133, 255);
                    }
                    else
                    {
                        button.GetComponent<Toggle>().isOn = false;
                        button.GetComponent<Toggle>().interactable = true;
                    }
                }

                toggleList.Add(button);
            }
        }
        // No intermediate stop means the origin and destination are adjacent, so the Nostop text
        // is shown.
        if (toggleList.Count == 0)
        {
            Nostop.gameObject.SetActive(true);
        }

        // Each city on the path that has at most one route_id and is not isAvailable needs its
        // route. Its last route id indexes routeClass, and the asset id found there is collected;
        // multi-route cities are not checked.
        int route_ids = 0;
        for (int i = 0; i < CityList_Route[0].cities.Count; i++)
        {
            if (CityList_Route[0].cities[i].GetComponent<CityClass>().route_id.Count <= 1 && !CityList_Route[0].cities[i].GetComponent<CityClass>().isAvailable)
            {
              route_ids = CityList_Route[0].cities[i].GetComponent<CityClass>().route_id[CityList_Route[0].cities[i].GetComponent<CityClass>().route_id.Count - 1];
                routeDownloadList.Add(routeinfo.routeClass[route_ids].GetComponent<AssetBundleClass>().id);
            }
        }
        // Duplicates are removed so the count gives the number of distinct missing routes.
        routeDownloadList = routeDownloadList.Distinct().ToList();
        for (int i = 0; i < routeDownloadList.Count; i++)
        {
            routeDownload.Add(MenuITS.allAssetManager.GetAssetFromID(routeDownloadList[i]));
        }
        routeDownload = routeDownload.Distinct().ToList();

        // With no missing route, the button runs SelectBtn. With one, it sends DownloadBtn the
        // routeClass index of the last city that needed it. With more, it passes -1 to open the
        // full list.
        if (routeDownloadList.Count == 0)
        {
            bottomBar.bottomBarText.text = "ROUTE SELECTION";
            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() =>
            {
                SelectBtn();
            });
        }
        else if (routeDownloadList.Count == 1)
        {
            bottomBar.bottomBarText.text = "PLEASE DOWNLOAD THIS ROUTE";
            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Download";
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            int _route_id = route_ids;
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() =>
            {
                DownloadBtn( _route_id);
            });
        }
        else
        {
            bottomBar.bottomBarText.text = "PLEASE DOWNLOAD THIS ROUTE";
            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Download";
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() =>
            {
                DownloadBtn(-1);
            });
        }
    }
}
