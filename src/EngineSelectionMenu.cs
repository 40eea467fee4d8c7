/*
 * Runs the engine-selection menu: it builds one button per engine class, shows a 3D model of the
 * chosen engine, and sets the shared bottom bar's select button to Select, Unlock or Download.
 * DrawScreen calls ClearScreen, Init and ShowScreen in that order. Models come from Resources
 * right away, or from locally stored bundles through the downloadResultEvent and
 * DownloadResultCompletedEvent callbacks. The chosen index is kept in the PlayerPrefs key
 * "gamedata_engine" and restored on each draw. ClearScreen must run before leaving the menu,
 * because it unhooks those callbacks, destroys models and buttons, and hides the bars and the menu
 * camera.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class EngineSelectionMenu : MonoBehaviour
{
    public GameObject a;

    public int totalButtons;
    public Button Sample_Button;
    public Button[] btns;
    public GameObject Button_Parent;

    public TopBar topBar;
    public BottomBar bottomBar;

    public int currentBtn;

    public Transform enginePosition;
    public GameObject[] engines;
    public GameObject preview;
    public GameObject previewButton;

    public Text speedValue;
    public Text powerValue;
    public Text serviceValue;
    public Text operatorValue;
    public Text nameValue;
    public Text jobValue;

    public int totalButton_Height;

    public Scrollbar scrollbar;
    public float ScrollBarRange;


    public EngineInfo engineinfo;

    public Transform engineButtonParent;
    public RectTransform engineButtonScroll;

    public Transform engineInfoText;

    public CareerInfo careerinfo_engine;

    public int careerChapterCount;

    public GameObject locoSwitch;
    public GameObject locoDouble;

    public void Init()
    {
        engineinfo = null;
        careerinfo_engine = null;

        // engineinfo must be assigned before the array sizes below are read from
        // engineClass.Length.
        careerinfo_engine = MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>();

        engineinfo = MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>();

        // engines, btns and engineinfo.engineClass are parallel arrays: position i in each refers
        // to the same engine.
        totalButtons = engineinfo.engineClass.Length;

        engines = new GameObject[totalButtons];

        btns = new Button[totalButtons];

        // Each row counts as the button's rect height plus 30, multiplied by the saved index. For
        // example, a 100-high button with saved index 4 gives 130 * 4 = 520, the offset
        // scrollBarRoutine scrolls to.
        ScrollBarRange = (Sample_Button.GetComponent<RectTransform>().rect.height + 30) * PlayerPrefs.GetInt("gamedata_engine");

        // TopBarItems and BottomBarItems assign topBar and bottomBar, which DrawScreen and
        // ButtonManagement use right after Init returns.
        TopBarItems();
        BottomBarItems();
        Button_Arrangement();

        // Kept hidden until ButtonManagement finds that the current engine is neither on disk nor
        // stored locally.
        preview.SetActive(false);
    }

    /// <summary>
    /// Runs once per DrawScreen, after ClearScreen has destroyed the previous buttons.
    /// totalButton_Height starts again from 0, so it holds this draw's buttons only.
    /// </summary>
    public void Button_Arrangement()
    {
        totalButton_Height = 0;
        for (int i = 0; i < totalButtons; i++)
        {
            btns[i] = Instantiate(Sample_Button) as Button;
            btns[i].name = "engineButton" + (i + 1);
            // Sums the preferred heights so the total can be checked against 750 below.
            totalButton_Height += (int)btns[i].GetComponent<LayoutElement>().preferredHeight;
            btns[i].transform.parent = Button_Parent.transform;
            btns[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        for (int i = 0; i < btns.Length; i++)
        {
            // Copies i so that each listener captures its own index. The for-loop variable is
            // shared, so capturing it would give every button the final value, totalButtons.
            int b = i;
            btns[b].onClick.AddListener(() => ButtonClicked(b));
        }
        // When all buttons fit within 750 units the scrollbar is hidden, and DrawScreen then skips
        // the auto-scroll because activeInHierarchy is false.
        if (totalButton_Height <=750)
        {
            scrollbar.gameObject.SetActive(false);
        }
    }

    public void Update()
    {
        // Escape does the same as the top-bar back button, so it is also ignored until the select
        // button is visible.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }

    public void ShowScreen()
    {
        for (int i = 0; i < engines.Length; i++)
        {
            Destroy(engines[i]);
        }
        InstantiateAbsentEngines();

         // currentBtn already equals the saved index here, so ButtonClicked skips its reset branch
         // and only updates colours and stats. That is why ButtonManagement is called explicitly
         // afterwards.
         currentBtn = PlayerPrefs.GetInt("gamedata_engine");
        ButtonClicked(currentBtn);

        ButtonManagement();
    }
  
  /// <summary>
  /// Handler for downloadResultEvent. Every engine class whose bundle id matches the result gets a
  /// copy of the bundle's "MenuEngine" child, placed at the origin of trainPosition at scale 15.
  /// ButtonManagement then runs again so a model that arrives for the current engine is shown.
  /// </summary>
  public void  LoadedFromLocal(DownloadResultDataNew _drdn)
    {
        if (_drdn.success)
        {
            for(int i=0;i< engineinfo.engineClass.Length;i++)
            {
                if(engineinfo.engineClass[i].GetComponent<AssetBundleClass>().id== _drdn.id)
                {
                    engines[i] = Instantiate(_drdn.asset.gameObject.transform.FindChild("MenuEngine").gameObject);
                    engines[i].transform.parent = MyMenu.MenuSceneCamera.transform.FindChild("trainPosition").transform;
                    engines[i].transform.localScale = new Vector3(15, 15, 15);
                    engines[i].transform.localPosition = Vector3.zero;
                }
            }
            ButtonManagement();
        }
    }

    /// <summary>
    /// Runs once the started local loads report completion. It unhooks both handlers and only then
    /// reveals the select button, which also unlocks BackButton.
    /// </summary>
    public void AllCompleted()
    {
        ButtonManagement();
        MenuITS.assetBundleDownload.downloadResultEvent -= LoadedFromLocal;
        MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= AllCompleted;

        bottomBar.select.SetActive(true);
    }

    public void InstantiateAbsentEngines()
    {
        // ClearScreen turns this camera off, so each draw turns it back on before models are
        // placed under it.
        MyMenu.MenuSceneCamera.SetActive(true);
        bool callAll = true;
        // Subscribes before the loop, so results raised by loadFromLocal during the loop are
        // caught.
        MenuITS.assetBundleDownload.downloadResultEvent += LoadedFromLocal;
        MenuITS.assetBundleDownload.DownloadResultCompletedEvent += AllCompleted;

        for (int i = 0; i < engines.Length; i++)
        {
            if (engines[i] == null)
            {
                // Engines already on disk load synchronously from Resources through local_link and
                // are placed the same way LoadedFromLocal places them.
                if (engineinfo.engineClass[i].GetComponent<AssetBundleClass>().downloadState == DownloadState.Disk)
                {
                    GameObject resources_engine = Resources.Load(engineinfo.engineClass[i].GetComponent<AssetBundleClass>().local_link) as GameObject;
                    engines[i] = Instantiate(resources_engine.transform.FindChild("MenuEngine").gameObject);
                    engines[i].transform.parent = MyMenu.MenuSceneCamera.transform.FindChild("trainPosition").transform;
                    engines[i].transform.localScale = new Vector3(15, 15, 15);
                    engines[i].transform.localPosition = Vector3.zero;
                }
                else if (MenuITS.assetBundleDownload.checkIfLocal(engineinfo.engineClass[i].GetComponent<AssetBundleClass>()))
                {

                    // At least one asynchronous load has started, so unhooking and showing the
                    // select button is left to AllCompleted.
                    callAll = false;
                    MenuITS.assetBundleDownload.loadFromLocal(engineinfo.engineClass[i].GetComponent<AssetBundleClass>(), BundleType.Manual);
                }
                else
                {
                    // No model is created; ButtonManagement later offers Download for this engine.
                    Debug.Log("not in local");
                }

                // Only slots whose model was null on entry get their thumbnail set.
                btns[i].gameObject.transform.FindChild("image").GetComponent<Image>().sprite = engineinfo.engineClass[i].gameObject.GetComponent<AssetBundleClass>().ThumbnailImage;
            }

        }
        // No bundle load was started, so this does here the same work AllCompleted would do.
        if (callAll)
        {
            MenuITS.assetBundleDownload.downloadResultEvent -= LoadedFromLocal;
            MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= AllCompleted;

            bottomBar.select.SetActive(true);
        }
    }

    void ButtonManagement()
    {
        bottomBar.bottomBarText.text = "ENGINE SELECTION";
        // Engines on disk are always selectable; the locked flag is only checked for locally
        // stored bundles.
        if (engineinfo.engineClass[currentBtn].GetComponent<AssetBundleClass>().downloadState == DownloadState.Disk)
        {
            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";


            // Listeners are cleared before adding so repeated calls don't stack handlers on the
            // shared select button.
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() => SelectBtn(false));

            turnOffEngines();

            // The slot can still be null while an asynchronous load is running; LoadedFromLocal
            // calls this method again once the model exists.
            if (engines[currentBtn])
            {
                engines[currentBtn].SetActive(true);
            }
            preview.SetActive(false);
        }
        else if (MenuITS.assetBundleDownload.checkIfLocal(engineinfo.engineClass[currentBtn].GetComponent<AssetBundleClass>()))
        {
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            if (!engineinfo.engineClass[currentBtn].locked)
            {

                bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
                bottomBar.select.GetComponent<Button>().onClick.AddListener(() => SelectBtn(false));
            }
            else
            {
                // Listeners were already cleared above, so LevelUnlocKCheck adds either Select or
                // UNLOCK onto an empty button.
                LevelUnlocKCheck(currentBtn);
            }

            turnOffEngines();

            if (engines[currentBtn])
            {
                engines[currentBtn].SetActive(true);
            }
            preview.SetActive(false);
        }
        else
        {
            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Download";
            bottomBar.bottomBarText.text = "PLEASE DOWNLOAD THIS ENGINE";
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() => DownloadPreviewBtn());
            turnOffEngines();
            preview.SetActive(true);
        }
    }

    /// <summary>
    /// Scans career_unlocks for entries whose unlock_id equals the current engine's bundle id and
    /// reads the field currentBtn throughout. If no entry matches and the engine is locked,
    /// UnlockText stays empty.
    /// </summary>
    public void LevelUnlocKCheck(int CrrentBtn)
    {
        string UnlockText = string.Empty;


        for (int i = 0; i < careerinfo_engine.career_unlocks.Count; i++)
        {
            if (engineinfo.engineClass[currentBtn].GetComponent<AssetBundleClass>().id == careerinfo_engine.career_unlocks[i].unlock_id)
            {
                // The key joins chapter and level ids with no separator; for example, chapter 1
                // and level 12 read "ChapterLevelSucess112". A stored value of 1 unlocks the
                // engine.
                if (PlayerPrefs.GetInt("ChapterLevelSucess" + careerinfo_engine.career_unlocks[i].chater_id+ careerinfo_engine.career_unlocks[i].level_id) == 1)
                {
                    // Changes the flag on the shared EngineInfo component, so the engine stays
                    // unlocked for as long as that component lives.
                    engineinfo.engineClass[currentBtn].locked = false;
                    bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
                    bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Select";
                    bottomBar.select.GetComponent<Button>().onClick.AddListener(() => SelectBtn(false));
                }
                else
                {
                    PlayerPrefs.SetInt("chapterCount", careerinfo_engine.career_unlocks[i].chater_id);
                    PlayerPrefs.SetInt("gamedata_Career", careerinfo_engine.career_unlocks[i].chater_id);
                    int currLevel_Career = PlayerPrefs.GetInt("gamedata_Career_Levels" + careerinfo_engine.career_unlocks[i].chater_id, careerinfo_engine.career_unlocks[i].level_id);
               
                    // Ids are shown 1-based; for example, level_id 2 and chater_id 0 give "Unlock
                    // level 3 of chapter 1".
                    UnlockText = "Unlock level " + (careerinfo_engine.career_unlocks[i].level_id+1).ToString().ToUpper() + " of chapter " + (careerinfo_engine.career_unlocks[i].chater_id+1).ToString().ToUpper();

                }
            }
        }
        // Still locked after the scan, so the loco toggles are hidden and UNLOCK calls
        // SelectBtn(true), which opens the carrier menu.
        if (engineinfo.engineClass[currentBtn].locked)
        {
            locoDouble.gameObject.SetActive(false);
            locoSwitch.gameObject.SetActive(false);
            bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "UNLOCK";
            bottomBar.bottomBarText.text = UnlockText;
            bottomBar.select.GetComponent<Button>().onClick.AddListener(() => SelectBtn(true));
        }
    }
    public void turnOffEngines()
    {
        for (int i = 0; i < engines.Length; i++)
        {
            if (engines[i])
                engines[i].SetActive(false);
        }
    }

    public void DownloadPreviewBtn()
    {
        // Clears first so the callbacks are unhooked and the models destroyed before the download
        // screen opens.
        ClearScreen();

        MenuITS.uiManager.DrawMenu(MenuType.DownloadManager);
        AssetBundleClass assetInfo = engineinfo.engineClass[currentBtn].GetComponent<AssetBundleClass>();
        MenuITS.uiManager.AssetInstaller.AssetsInstall_Screen(currentBtn, MenuITS.assetBundleDownload.checkIfLocal(assetInfo), assetInfo);
    }



    public void PurchaseBtn()
    {

    }
    public void TopBarItems()
    {
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);
        // The top bar is shared with other menus, so its old listeners are removed before this
        // menu's back handler is added.
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => BackButton());

    }

    public void BottomBarItems()
    {
        bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
        bottomBar.gameObject.SetActive(true);
        // The select button stays hidden until model loading ends, either through AllCompleted or
        // the callAll path.
        bottomBar.select.SetActive(false);
        bottomBar.bottomBarText.gameObject.SetActive(true);
        bottomBar.bottomBarText.text = "ENGINE SELECTION";
        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
        previewButton.GetComponent<Button>().onClick.AddListener(() => DownloadPreviewBtn());
    }

    public void DrawScreen()
    {
        // ClearScreen works on the engines and btns left from the previous draw, so it must run
        // before Init replaces those arrays.
        ClearScreen();
        Init();
        bottomBar.select.SetActive(false);
        ShowScreen();
        // ClearScreen deactivated this object; it must be active again before StartCoroutine below
        // can run.
        gameObject.SetActive(true);

        // Auto-scrolls only when the list overflows and the saved index is not the first one;
        // otherwise the list snaps to the top.
        if (scrollbar.gameObject.activeInHierarchy && PlayerPrefs.GetInt("gamedata_engine") != 0)
        {
            StartCoroutine(scrollBarRoutine());
        }
        else
        {
            Button_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(Button_Parent.GetComponent<RectTransform>().anchoredPosition.x, 0, 0);
        }
    }
    private IEnumerator scrollBarRoutine()
    {
        float scrollvalue = -1;
        Button_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(Button_Parent.GetComponent<RectTransform>().anchoredPosition.x, 0, 0);
        float scrollrange = Button_Parent.GetComponent<RectTransform>().anchoredPosition.y;
        scrollbar.value = 1;
        yield return new WaitForSeconds(0.5f);
        // Moves the list up 30 * 60 units per second, about 30 per frame at 60 fps, until y
        // reaches ScrollBarRange; 520 takes about 0.29 s. A scrollbar value of 0 ends the loop
        // early.
        while (scrollrange < ScrollBarRange)
        {
            if (scrollbar.value != 0)
            {
                Button_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector3(Button_Parent.GetComponent<RectTransform>().anchoredPosition.x, Button_Parent.GetComponent<RectTransform>().anchoredPosition.y + 30 * Time.deltaTime * 60, 0);
                scrollrange = Button_Parent.GetComponent<RectTransform>().anchoredPosition.y;
                yield return null;
            }
            else
            {
                scrollrange = ScrollBarRange;
            }
        }
    }

    public void ClearScreen()
    {
        // Loads still running must not spawn previews into the cleared menu; the next
        // InstantiateAbsentEngines hooks the handlers again.
        MenuITS.assetBundleDownload.downloadResultEvent -= LoadedFromLocal;
        MenuITS.assetBundleDownload.DownloadResultCompletedEvent -= AllCompleted;
        for (int i = 0; i < engines.Length; i++)
        {
            Destroy(engines[i]);
        }

        // Slots can be null if an earlier draw was cleared, so each button is checked first.
        for (int i = 0; i < btns.Length; i++)
        {
            if (btns[i] != null)
            {
                Destroy(btns[i].gameObject);
            }

        }
        // The bars are only assigned by Init, so they may be unset before the first draw.
        if (topBar)
        {
            topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
            topBar.gameObject.SetActive(false);
        }

        if (bottomBar)
        {
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            bottomBar.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
        // Hides the camera that holds trainPosition; InstantiateAbsentEngines turns it back on.
        MyMenu.MenuSceneCamera.SetActive(false);
    }


    public void BackButton()
    {
        // Acts only while the select button is visible, that is, after loading has finished.
        if (bottomBar.select.activeInHierarchy)
        {
            Game.gameData.is_OnlyEngine = false;
            Game.gameData.is_DoubleEngine = false;
            topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
            bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
            previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
            ClearScreen();
            MenuITS.uiManager.DrawMenu(MenuType.DriveSelection);
        }
    }

    public void SelectBtn(bool is_Locked)
    {

        // Listeners are cleared first so a second click can't start another menu switch.
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        previewButton.GetComponent<Button>().onClick.RemoveAllListeners();
        if (!is_Locked)
        {
            Game.gameData.engine_id = engineinfo.engineClass[currentBtn].GetComponent<AssetBundleClass>().id;
            PlayerTrainManager.maxspeed = engineinfo.engineClass[currentBtn].maxspeed;
            ClearScreen();

            // The toggles are read after ClearScreen; the values are copied into gameData before
            // leaving the menu.
            Game.gameData.is_OnlyEngine = locoSwitch.gameObject.transform.FindChild("Toggle").GetComponent<Toggle>().isOn;
            Game.gameData.is_DoubleEngine = locoDouble.gameObject.transform.FindChild("Toggle").GetComponent<Toggle>().isOn;
            // enabled is this component's Behaviour.enabled. While the component is enabled, an on
            // switch toggle goes to route selection and an off toggle goes to compartment
            // selection.
            if (locoSwitch.gameObject.transform.FindChild("Toggle").GetComponent<Toggle>().isOn==enabled)
            {
                MenuITS.uiManager.DrawMenu(MenuType.RouteSelectionMenu);
            }
            else
            {
                MenuITS.uiManager.DrawMenu(MenuType.CompartmentSelectionMenu);
            }
           
        }
        else
        {
            Game.gameData.is_OnlyEngine = false;
            Game.gameData.is_DoubleEngine = false;
            ClearScreen();
            MenuITS.uiManager.DrawMenu(MenuType.CarrierSelectionMenu);
        }



    }


    public void ButtonClicked(int index)
    {
        // The index is saved on every click, so the next DrawScreen restores it and scrolls to it.
        PlayerPrefs.SetInt("gamedata_engine", index);
        // Only a change of engine resets both loco toggles and rebuilds the bottom bar; clicking
        // the current button just refreshes colours and stats.
        if (currentBtn != index)
        {
            currentBtn = index;
            locoDouble.gameObject.SetActive(true);
            locoSwitch.gameObject.SetActive(true);
            locoDouble.gameObject.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
            locoSwitch.gameObject.transform.FindChild("Toggle").GetComponent<Toggle>().isOn = false;
            ButtonManagement();
        }
        for (int i = 0; i < btns.Length; i++)
        {
            if (i != currentBtn)
            {
                btns[i].GetComponent<Image>().color = new Color32(80, 167, 140, 255);
            }
            else
            {
                btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 255);
            }
        }
        // Stat labels are copied straight from the selected engine class's strings.
        speedValue.text = engineinfo.engineClass[currentBtn].speedValue;
        powerValue.text = engineinfo.engineClass[currentBtn].powerValue;
        serviceValue.text = engineinfo.engineClass[currentBtn].serviceValue;
        operatorValue.text = engineinfo.engineClass[currentBtn].operatorValue;
        nameValue.text = engineinfo.engineClass[currentBtn].nameValue;
        jobValue.text = engineinfo.engineClass[currentBtn].jobValue;
        
    }
}
