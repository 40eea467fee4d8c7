/*
 * Runs the options screen. Init wires the tab buttons and each sub-panel's controls, and
 * ActivateScreen shows one panel and restores its controls from PlayerPrefs. Choices are saved to
 * PlayerPrefs under keys such as "gameplay"+i, "shadow", "graphics", "google", "MultipleDevice",
 * "sound"+i and "camera"+i, and most choices also send an analytics hit through Manager.Client.
 * Two-way and three-way choices slide a marker RectTransform with the MoveSelect coroutine, and
 * markerMoves lets a newer slide of a marker stop an older one. Coming-soon and credits text
 * arrive through an event on a ComingSoonFeature component that is added to this object and
 * destroyed once its data is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SA.Analytics.Google;

/// <summary>
/// The inspector arrays must hold at least as many entries as the loops index: 8 tab buttons, 6
/// gameplay button pairs and markers, 11 camera toggles, 7 support buttons, 3 graphics buttons, and
/// 2 each of shadow and Google Play buttons.
/// </summary>
public class OptionsMenu : MonoBehaviour
{
    public enum OptionsMenuType
    {
        /// <summary>
        /// Init casts tab indexes 0 to 7 to these values, and ActivateScreen uses the value as the
        /// index into menus and main_btns. Main (8) is only used by Init to show its panel.
        /// </summary>
        GamePlay, Graphics, Audio, Camera, Google_Play, Language, Coming_Soon, Support, Main
    }

    public enum SupportMenu
    {
        report_an_issue, coming_soon, like, more_games, rate_it
    }

    public enum CameraMenu
    {
        driver, cabin, front, reverse, pantograph, orbit, birds_eye, signal, passenger, sideForward, sideReverse
    }

    public TopBar topBar;
    public GameObject[] menus;

    //Mulitple
    public GameObject creditMenu;

    // MainMenu & Space Button Var
    public OptionsMenuType currentOptionMenu;
    /// <summary>
    /// Indexed by OptionsMenuType value; Init reads all 8 entries.
    /// </summary>
    public Button[] main_btns = new Button[8] { null, null, null, null, null, null, null, null };
    public GameObject Option_Bg, Option_Icon, Option_text;
    public Transform optionMenu;
    /// <summary>
    /// A true entry leaves that tab without a click listener, and ActivateScreen dims its name and
    /// icon.
    /// </summary>
    public bool[] menu_lock = new bool[8];
    public bool Bg_Moving;

    //Advanced Menu
    public Button csRefresh;
    public GameObject[] advanced_btns1 = new GameObject[7];
    public GameObject[] advanced_btns2 = new GameObject[7];
    /// <summary>
    /// One flag per gameplay row, set while MoveSelect slides that row's marker and cleared when
    /// the slide finishes.
    /// </summary>
    public bool[] advanced_is_selecting = new bool[7];
    public GameObject advanced_btn3;

    //Shadow
    public bool shadowsis_selecting;
    public GameObject[] shadows = new GameObject[2];

    //GooglePlaySave
    public bool googleplay_selecting;
    public bool googleplay_multiDevice;
    public GameObject[] GoogleplayBtns = new GameObject[2];
    public GameObject[] GooglemultiDevice = new GameObject[2];

    //Graphics
    public GameObject[] advanced_btns_select = new GameObject[7];
    public GameObject shadows_selecting;

    //SoundMenu
    public Button button1;
    public Button button2;
    public Button button3;
    public Button button4;

    //Sound Var
    public GameObject engine_volume, master_volume;
    public Text engine_volume_value, sound_volume_value;

    //Camera Variables
    public GameObject[] camera_toggles;

    //Coming Soon
    public GameObject cominSoon_container;
    public Text comingSoon_title;
    public Text update_text, features_text, release_text;
    public Image ScrollImage, ScrollBackground;
    public GameObject scrollBar;
    public Button testbutton;
    /// <summary>
    /// The ComingSoonFeature component of the latest coming-soon request. A new request destroys it
    /// and replaces it, so a request left unanswered can't fill the panel later.
    /// </summary>
    ComingSoonFeature comingSoonRequest;

    //Credits
    public GameObject credits_Container;
    public Text CreditsText;
    public Image CreditsScrollImage, CreditsScrollBackground;
    public GameObject CreditsScrollBar;
    ComingSoonFeature creditsRequest;

    //Support Menu
    public GameObject[] support_btns;

    /// <summary>
    /// Set while the graphics marker slides. googleplayElement and googleplayMultiElement below are
    /// read by MoveSelect's entry check.
    /// </summary>
    public bool graphicsElement;
    public GameObject[] graphicsObject = new GameObject[3];
    public GameObject graphics_btns_select;

    public bool googleplayElement, googleplayMultiElement;
    public GameObject[] googleplayObject = new GameObject[3];
    public GameObject googleplay_btns_select, googleplay_btns_select_multi;
    // The latest move of each marker; an older move of the same marker stops when a newer starts.
    Dictionary<RectTransform, int> markerMoves = new Dictionary<RectTransform, int>();

    /// <summary>
    /// Called from DrawScreen each time the screen opens, so every listener setup below first
    /// removes its old listeners. This keeps handlers from stacking.
    /// </summary>
    public void Init()
    {
        Bg_Moving = true;
        TopBarItems();
        MenuITS.uiManager.bottomBar.SetActive(false);

        // The locks are reset on every Init, and only Language (5) is locked again.
        for (int i = 0; i < 8; i++)
        { menu_lock[i] = false; }
        menu_lock[5] = true;     //lock language
        for (int i = 0; i < 8; i++)
        {
            // Each lambda captures its own copy. If it captured i, every button would see the
            // loop's final value, 8, and open Main.
            int index = i;
            if (!menu_lock[i])
            {
                main_btns[i].onClick.RemoveAllListeners();
                main_btns[i].onClick.AddListener(() =>
                {
                    ActivateScreen((OptionsMenuType)index);
                });
            }
        }

        // Shows the Main panel, which ActivateScreen's hiding loop doesn't touch because that loop
        // stops before the last two panels.
        menus[(int)OptionsMenuType.Main].SetActive(true);

        AdvancedMenuInit();
        GraphicsSelectionInit();
        SoundMenuInit();
        CameraMenuInit();
        SupportMenuInit();
        GooglePlayInit();

        // The refresh button drops the stored coming-soon data and requests it again.
        csRefresh.onClick.RemoveAllListeners();
        csRefresh.onClick.AddListener(() =>
        { ComingSooRefresh(); });
    }

    public void Update()
    {
        // On Android the device back button also shows up as Escape, so it behaves like the top
        // bar's back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        { BackButton(); }
    }

    public void TopBarItems()
    {
        // Looks up the shared top bar again on each Init and points its back button at BackButton.
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);

        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() =>
        { BackButton(); });
    }

    public void BackButton()
    {
        // With credits open, back returns to the Support tab, and ActivateScreen hides creditMenu.
        // Otherwise back closes the options screen.
        if (creditMenu.activeInHierarchy)
            ActivateScreen(OptionsMenuType.Support);
        else
        {
            ClearScreen();
            MenuITS.uiManager.DrawMenu(MenuType.MainMenu);
            // Clears the back handler so the shared top bar no longer calls into this menu after
            // it closes.
            topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        }
    }

    public void DrawScreen()
    {
        // Init must run before ActivateScreen, because it fetches topBar and sets menu_lock, which
        // ActivateScreen reads.
        Init();
        gameObject.SetActive(true);
        ActivateScreen(OptionsMenuType.GamePlay);
    }

    public void ClearScreen()
    {
        topBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows one panel, highlights its tab and reloads that panel's saved values. Each call also
    /// sends an analytics hit named after the tab.
    /// </summary>
    public void ActivateScreen(OptionsMenuType menu)
    {
        int index = (int)menu;

        currentOptionMenu = menu;

        //Sets Anlaytics For Option Menu Selection
        Manager.Client.SendEventHit("Option Menu" + menu.ToString(), "Selection", "Option");

        //Disables All Menus
        for (int i = 0; i < menus.Length - 2; i++)
        {
            // Hides every panel except the last two and resets each tab's colour, so only the
            // chosen one ends up highlighted.
            menus[i].SetActive(false);
            if (!menu_lock[i])
                main_btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 255);
            else
            {
                // Locked tabs keep the normal button colour, but their name text and icon use
                // alpha 50 of 255 so they look disabled.
                main_btns[i].GetComponent<Image>().color = new Color32(255, 214, 90, 255);
                Option_text.transform.FindChild("name" + i).GetComponent<Text>().color = new Color32(1, 1, 1, 50);
                Option_Icon.transform.FindChild("icon" + i).GetComponent<Image>().color = new Color32(1, 1, 1, 50);
            }
        }
        // The credits overlay is closed whenever any tab is chosen, including the Support tab that
        // BackButton returns to.
        creditMenu.SetActive(false);
        menus[index].SetActive(true);

        //Highlights Selected Button
        main_btns[index].GetComponent<Image>().color = new Color32(216, 204, 170, 255);

        if (menu == OptionsMenuType.GamePlay)
        {
            // Restores the six gameplay rows. Each call saves the value back, may send an
            // analytics hit and slides the row's marker. A key that was never set reads as 0.
            for (int i = 0; i < 6; i++) { AdvancedSelectBtn(i, PlayerPrefs.GetInt("gameplay" + i)); }
        }
        else if (menu == OptionsMenuType.Graphics)
        {
            // The stored value serves both as the setting and as the marker stop, so 0 slides to
            // the first position and 1 to the second.
            shadowsSelectBtn(PlayerPrefs.GetInt("shadow"), PlayerPrefs.GetInt("shadow"));
            GraphicSelectionBtn(PlayerPrefs.GetInt("graphics"), PlayerPrefs.GetInt("graphics"));
        }
        else if (menu == OptionsMenuType.Audio)
        {
            for (int i = 0; i < 2; i++) { SoundSelectBtn(i); }
        }
        else if (menu == OptionsMenuType.Google_Play)
        {
            // Restores both Google Play switches. Passing 0 for auto-login also starts a Google
            // Play logout.
            GooglePlayFun(PlayerPrefs.GetInt("google"), PlayerPrefs.GetInt("google"), false);
            GooglePlayFun(PlayerPrefs.GetInt("MultipleDevice"), PlayerPrefs.GetInt("MultipleDevice"), true);
        }
        else if (menu == OptionsMenuType.Camera)
        {
            // Copies each camera toggle's current state into its "camera"+i pref.
            for (int i = 0; i < 11; i++) { CameraSelectBtn(i); }
        }
        else if (menu == OptionsMenuType.Coming_Soon)
        { ComingSoonSelectBtn(); }
    }

    /* Advanced */
    public void AdvancedMenuInit()
    {
        // Wires six rows. The first button of a row stores 0 and the second stores 1 through
        // AdvancedSelectBtn.
        for (int i = 0; i < 6; i++)
        {
            advanced_is_selecting[i] = false;

            int Index = i;

            advanced_btns1[Index].GetComponent<Button>().onClick.RemoveAllListeners();
            advanced_btns1[Index].GetComponent<Button>().onClick.AddListener(() =>
            {
                AdvancedSelectBtn(Index, 0);
            });

            advanced_btns2[Index].GetComponent<Button>().onClick.RemoveAllListeners();
            advanced_btns2[Index].GetComponent<Button>().onClick.AddListener(() =>
            {
                AdvancedSelectBtn(Index, 1);
            });
        }
    }

    /* Shadow */
    public void ShadowInit()
    {
        // The flag is cleared so a shadow slide can start again.
        shadowsis_selecting = false;
        for (int i = 0; i < 2; i++)
        {
            int Index = i;

            shadows[i].GetComponent<Button>().onClick.RemoveAllListeners();
            shadows[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                // Shadow button 0 turns shadows off, and button 1 turns them on and moves the
                // marker to the second stop.
                shadowsSelectBtn(Index, Index);
            });
        }
    }

    /* SHADOW */
    public void shadowsSelectBtn(int index, int toggle)
    {
        // The value is saved, then read back, and drives the menu scene's directional light: 0
        // gives no shadows, and any other value gives hard shadows.
        PlayerPrefs.SetInt("shadow", toggle);
        if (PlayerPrefs.GetInt("shadow") == 0) { MyMenu.MenuSceneCamera.transform.FindChild("Directional light").GetComponent<Light>().shadows = LightShadows.None; }
        else { MyMenu.MenuSceneCamera.transform.FindChild("Directional light").GetComponent<Light>().shadows = LightShadows.Hard; }
        // The shadow flag selects the shadow marker and its two stops.
        StartCoroutine(MoveSelect(index, toggle, false, true, false));
    }

    /* GOOGLE PLAY */
    public void GooglePlayInit()
    {
        // Two buttons for auto-login and two for multiple devices; in each pair, button i stores
        // i.
        googleplay_selecting = false;
        for (int i = 0; i < 2; i++)
        {
            int Index = i;

            GoogleplayBtns[i].GetComponent<Button>().onClick.RemoveAllListeners();
            GoogleplayBtns[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                GooglePlayFun(Index, Index, false);
            });
        }

        googleplay_multiDevice = false;
        for (int i = 0; i < 2; i++)
        {
            int Index = i;

            GooglemultiDevice[i].GetComponent<Button>().onClick.RemoveAllListeners();
            GooglemultiDevice[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                GooglePlayFun(Index, Index, true);
            });
        }
    }

    /// <summary>
    /// isMulti chooses between the auto-login setting ("google") and the multiple-device setting
    /// ("MultipleDevice"). Each branch saves the value, slides its own marker and reports the
    /// stored value to analytics.
    /// </summary>
    public void GooglePlayFun(int index, int toggle, bool isMulti)
    {
        if (!isMulti)
        {
            PlayerPrefs.SetInt("google", toggle);
            if (toggle == 0)
            {
                // The logout coroutine runs on the GooglePlayService component, so its lifetime
                // follows that object and not this menu.
                GooglePlayService gps = MenuInstantiator.googlePlayServiceObject.GetComponent<GooglePlayService>();
                gps.StartCoroutine(gps.LogOut());
            }
            StartCoroutine(MoveSelect(index, toggle, false, false, true));

            //Sets Anlaytics For googlePlay Selection
            Manager.Client.SendEventHit("Option Menu", "AutoLogin", "Option", PlayerPrefs.GetInt("google"));
        }
        else
        {
            // The sixth argument selects the multiple-device marker.
            StartCoroutine(MoveSelect(index, toggle, false, false, false, true));
            PlayerPrefs.SetInt("MultipleDevice", toggle);
            // The setting is also copied into the shared save data's multiple field.
            MenuInstantiator.saveData.multiple = PlayerPrefs.GetInt("MultipleDevice");

            //Sets Anlaytics For MultipleDevice Selection
            Manager.Client.SendEventHit("Option Menu", "MultipleDevice", "Option", PlayerPrefs.GetInt("MultipleDevice"));
        }
    }

    /* AdvancedMenu */
    public void AdvancedSelectBtn(int index, int toggle)
    {
        //Sets Anlaytics For Game play Selection
        if (toggle == 1)
        {
            // Only rows 0, 1, 3 and 5 send a hit. Toggle 1 reports the object name from
            // advanced_btns1, and other values report the name from advanced_btns2.
            if (index % 2 == 1 || index == 0)
            {
                Manager.Client.SendEventHit("Option Menu", "Game Play Option", "Selection" + advanced_btns1[index].gameObject.name, 0);
            }
        }
        else
        {
            if (index % 2 == 1 || index == 0)
            {
                Manager.Client.SendEventHit("Option Menu", "Game Play Option", "Selection" + advanced_btns2[index].gameObject.name, 0);
            }
        }
        //Game Play Var Set
        PlayerPrefs.SetInt("gameplay" + index, toggle);

        // With all flags false, MoveSelect moves this row's marker from advanced_btns_select.
        StartCoroutine(MoveSelect(index, toggle, false, false, false));
    }

    /// <summary>
    /// Slides one marker to stop 0, 1 or 2 (x = pos1, pos2 or pos3). The flags choose the marker in
    /// order: graphics, shadow, googleplay, googleplayMulti, and otherwise row index. Any other
    /// toggle value leaves the marker where it is.
    /// </summary>
    public IEnumerator MoveSelect(int index, int toggle, bool graphics, bool shadow, bool googleplay = false, bool googleplayMulti = false)
    {
        if ((!advanced_is_selecting[index] || !graphicsElement || !shadowsis_selecting || !googleplayElement || !googleplayMultiElement))
        {
            // The speed is 1.5 units per frame with no time scaling, so the slide lasts a set
            // number of frames.
            float speed = 1.5f;
            float pos1 = 0, pos2 = 0, pos3 = 0;
            RectTransform pos;
            // Graphics is the only marker with a third stop. On every other path pos3 stays 0.
            if (graphics)
            {
                pos = graphics_btns_select.GetComponent<RectTransform>();
                pos1 = -1.82f;
                pos2 = 7.66f;
                pos3 = 17.17f;
                graphicsElement = true;
            }
            else if (shadow)
            {
                Debug.Log(shadowsis_selecting + "\t" + shadow);
                pos = shadows_selecting.GetComponent<RectTransform>();
                pos1 = -1.82f;
                pos2 = 7.66f;
                shadowsis_selecting = true;
            }
            else if (googleplay)
            {
                pos = googleplay_btns_select.GetComponent<RectTransform>();
                pos1 = 2.40f;
                pos2 = 12.4f;
                googleplay_selecting = true;
            }
            else if (googleplayMulti)
            {
                pos = googleplay_btns_select_multi.GetComponent<RectTransform>();
                pos1 = 2.40f;
                pos2 = 12.4f;
                googleplayMultiElement = true;
            }
            else
            {
                pos = advanced_btns_select[index].GetComponent<RectTransform>();
                pos1 = 2.40f;
                pos2 = 12.4f;
                advanced_is_selecting[index] = true;
            }

            // Numbers this move for the marker. After each frame the move stops if a later call
            // has taken a higher number, so two clicks in quick succession don't fight over the
            // marker.
            int move = markerMoves[pos] = (markerMoves.ContainsKey(pos) ? markerMoves[pos] : 0) + 1;
            if (toggle == 0)
            {
                // Example: from 12.4 to 2.40, seven steps reach 1.9, which is below 2.40. The loop
                // ends and the next line snaps the marker to 2.40.
                while (pos.anchoredPosition.x > pos1)
                {
                    pos.anchoredPosition = new Vector2(pos.anchoredPosition.x - speed, pos.anchoredPosition.y);
                    yield return null;
                    if (markerMoves[pos] != move) yield break;
                }
                pos.anchoredPosition = new Vector2(pos1, pos.anchoredPosition.y);
            }
            else if (toggle == 1)
            {
                // Example: from 2.40 to 12.4, seven steps reach 12.9 and overshoot. The loop below
                // then steps back to 11.4, and the snap sets 12.4.
                while (pos.anchoredPosition.x < pos2)
                {
                    pos.anchoredPosition = new Vector2(pos.anchoredPosition.x + speed, pos.anchoredPosition.y);
                    yield return null;
                    if (markerMoves[pos] != move) yield break;
                }
                // Handles a marker that starts to the right of pos2, for example one sitting at
                // the graphics third stop.
                while (pos.anchoredPosition.x > pos2)
                {
                    pos.anchoredPosition = new Vector2(pos.anchoredPosition.x - speed, pos.anchoredPosition.y);
                    yield return null;
                    if (markerMoves[pos] != move) yield break;
                }
                pos.anchoredPosition = new Vector2(pos2, pos.anchoredPosition.y);
            }
            else if (toggle == 2)
            {
                // Only moves rightward, because pos3 is the graphics marker's rightmost stop.
                while (pos.anchoredPosition.x < pos3)
                {
                    pos.anchoredPosition = new Vector2(pos.anchoredPosition.x + speed, pos.anchoredPosition.y);
                    yield return null;
                    if (markerMoves[pos] != move) yield break;
                }
                pos.anchoredPosition = new Vector2(pos3, pos.anchoredPosition.y);
            }

            // A move stopped by a newer one returns early and skips this reset; the newer move
            // clears the flag when it finishes.
            if (graphics)
                graphicsElement = false;
            else if (shadow)
                shadowsis_selecting = false;
            else if (googleplay)
                googleplay_selecting = false;
            else if (googleplayMulti)
                googleplayMultiElement = false;
            else
                advanced_is_selecting[index] = false;
        }
        yield return null;
    }

    /* Sound */

    public void SoundMenuInit()
    {
        // Listeners are removed before the saved values are loaded and added back afterwards, so
        // loading doesn't re-save through SoundSelectBtn.
        engine_volume.GetComponent<Slider>().onValueChanged.RemoveAllListeners();
        master_volume.GetComponent<Slider>().onValueChanged.RemoveAllListeners();
        // Prefs hold the slider value divided by 10. For example, a stored 0.7 shows as slider 7.
        engine_volume.GetComponent<Slider>().value = PlayerPrefs.GetFloat("sound0") * 10;
        master_volume.GetComponent<Slider>().value = PlayerPrefs.GetFloat("sound1") * 10;

        // Slider 0 is engine volume and slider 1 is master volume; each change saves its slider at
        // once.
        engine_volume.GetComponent<Slider>().onValueChanged.AddListener((i) =>
        {
            SoundSelectBtn(0);
        });
        master_volume.GetComponent<Slider>().onValueChanged.AddListener((i) =>
        {
            SoundSelectBtn(1);
        });
    }

    public void SoundSelectBtn(int index)
    {
        if (index == 0)
        {
            // Example: slider 7.5 stores 0.75 under "sound0", and the label shows 7 because the
            // value is truncated.
            PlayerPrefs.SetFloat("sound" + index, engine_volume.GetComponent<Slider>().value / 10);
            engine_volume_value.text = "" + (int)engine_volume.GetComponent<Slider>().value;
        }
        else
        {
            PlayerPrefs.SetFloat("sound" + index, master_volume.GetComponent<Slider>().value / 10);
            sound_volume_value.text = "" + (int)master_volume.GetComponent<Slider>().value;
        }
    }

    /* Camera */
    public void CameraMenuInit()
    {
        // Listeners are removed first so that setting isOn from prefs doesn't save back through
        // CameraSelectBtn. Only a stored 1 turns a toggle on.
        for (int i = 0; i < 11; i++)
        {
            camera_toggles[i].GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            if (PlayerPrefs.GetInt("camera" + i) == 1)
            { camera_toggles[i].GetComponent<Toggle>().isOn = true; }
            else
            { camera_toggles[i].GetComponent<Toggle>().isOn = false; }
        }

        for (int i = 0; i < 11; i++)
        {
            int Index = i;
            // Each toggle saves its own index when changed; the isOn argument is ignored and the
            // toggle's state is read again.
            camera_toggles[Index].GetComponent<Toggle>().onValueChanged.AddListener((isOn) =>
            {
                CameraSelectBtn(Index);
            });
        }
    }

    public void CameraSelectBtn(int index)
    {
        // Stores 1 for on and 0 for off under "camera"+index.
        if (camera_toggles[index].GetComponent<Toggle>().isOn)
        { PlayerPrefs.SetInt("camera" + index, 1); }
        else
        { PlayerPrefs.SetInt("camera" + index, 0); }
    }

    /* ComingSoon || Credits */
    public void ComingSooRefresh()
    {
        // Clears the global coming-soon data before issuing a new request.
        MenuITS.csd_global = null;
        ComingSoonSelectBtn();
    }

    public void ComingSoonSelectBtn()
    {
        // The container stays hidden until ComingSoonEventFired fills it. The ComingSoonFeature
        // component added here delivers the data through its event; it takes the place of an
        // earlier request that never answered.
        cominSoon_container.SetActive(false);
        Destroy(comingSoonRequest);
        comingSoonRequest = this.gameObject.AddComponent<ComingSoonFeature>();
        comingSoonRequest.comingSoonDataEvent += ComingSoonEventFired;
    }

    public void CreditsButton()
    {
        creditMenu.SetActive(true);
        // Credits open as an overlay in place of the Support panel; BackButton returns to Support.
        menus[(int)OptionsMenuType.Support].SetActive(false);
        credits_Container.SetActive(false);

        // Credits use the same ComingSoonFeature event as coming soon but a different handler.
        // Each request listens on the component it adds, which takes the place of one left by an
        // earlier request that never answered (the screen was left first).
        Destroy(creditsRequest);
        creditsRequest = this.gameObject.AddComponent<ComingSoonFeature>();
        creditsRequest.comingSoonDataEvent += CreditsEventFired;
    }

    public void ComingSoonEventFired(ComingSoonData _csd)
    {
        Debug.Log("ComingSoonEventFired");
        // The panel stays hidden until this handler fills in the version, feature list and release
        // text.
        update_text.text = "" + _csd.version;
        features_text.text = _csd.feature;
        release_text.text = _csd.releasingDate;

        // Coming Soon Feature //
        ScrollImage.rectTransform.sizeDelta = new Vector2(ScrollImage.rectTransform.sizeDelta.x, (features_text.preferredHeight * features_text.rectTransform.localScale.x));

        //Unsubscribe Event
        comingSoonRequest.comingSoonDataEvent -= ComingSoonEventFired;

        // Example: if the feature text's preferred height is 800 at x scale 0.5, the scroll
        // content becomes 400 high. The scrollbar shows only if that exceeds the background's
        // height.
        if (ScrollImage.rectTransform.sizeDelta.y > ScrollBackground.rectTransform.sizeDelta.y)
        { scrollBar.SetActive(true); }
        else
        { scrollBar.SetActive(false); }

        // The request component is destroyed after unsubscribing, so each request delivers data at
        // most once.
        Destroy(comingSoonRequest);

        cominSoon_container.SetActive(true);
    }

    public void CreditsEventFired(ComingSoonData _csd)
    {
        Debug.Log("Credits Event Fired");
        CreditsText.text = "" + _csd.credits;

        // The content is sized the same way as for coming soon: the text's preferred height times
        // its x scale.
        CreditsScrollImage.rectTransform.sizeDelta = new Vector2(CreditsScrollImage.rectTransform.sizeDelta.x, (CreditsText.preferredHeight * CreditsText.rectTransform.localScale.x));

        //Unsubscribe Event
        creditsRequest.comingSoonDataEvent -= CreditsEventFired;

        if (CreditsScrollImage.rectTransform.sizeDelta.y > CreditsScrollBackground.rectTransform.sizeDelta.y)
        { CreditsScrollBar.SetActive(true); }
        else
        { CreditsScrollBar.SetActive(false); }

        Destroy(creditsRequest);

        credits_Container.SetActive(true);
    }

    /* Support */
    public void SupportMenuInit()
    {
        // The credits overlay starts closed. Buttons 0 to 6 map to the branches of
        // SupportSelectBtn.
        creditMenu.SetActive(false);
        for (int i = 0; i < 7; i++)
        {
            int Index = i;
            support_btns[Index].GetComponent<Button>().onClick.RemoveAllListeners();
            support_btns[Index].GetComponent<Button>().onClick.AddListener(() =>
            {
                SupportSelectBtn(Index);
            });
        }
    }

    /// <summary>
    /// Buttons 0 to 6: rate, social page, more games, email, credits, beta testing and social
    /// group. Each one sends its analytics hit before acting.
    /// </summary>
    public void SupportSelectBtn(int index)
    {
        if (index == 0)
        {
            Manager.Client.SendEventHit("Rate It", "ReDirect", "PlayStore");
            // The rating link is picked from AdScript.rateIt by AdScript.game, and the more-games
            // link below is picked by AdScript.platform.
            Application.OpenURL(AdScript.rateIt[AdScript.game]);
        }
        else if (index == 1)
        {
            Manager.Client.SendEventHit("Facebook Page", "ReDirect", "Social Media");
            Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
        }
        else if (index == 2)
        {
            Manager.Client.SendScreenHit("More Games");
            Application.OpenURL(AdScript.moreGames[AdScript.platform]);
        }
        else if (index == 3)
        {
            Manager.Client.SendEventHit("Email", "ReDirect", "Social Media");
            // Email is handed to FeatureManager.SendEmail with the argument 2.
            FeatureManager.SendEmail(2);
        }
        else if (index == 4)
        {
            Manager.Client.SendEventHit("Credits", "ReDirect", "Other Credits");
            // Credits stay inside this screen; the other buttons leave the app through OpenURL.
            CreditsButton();
        }
        else if (index == 5)
        {
            Manager.Client.SendEventHit("Beta Testing", "ReDirect", "Google Play");
            Application.OpenURL("https://play.google.com/apps/testing/com.example.trainsim");
        }
        else if (index == 6)
        {
            Manager.Client.SendEventHit("Facebook Group", "ReDirect", "Social Media");
            Application.OpenURL("https://www.facebook.com/groups/000000000000000/");
        }
    }

    /// <summary>
    /// Sets up the shadow buttons too, then gives each of the three graphics buttons a handler that
    /// passes its index as both the quality value and the marker stop.
    /// </summary>
    public void GraphicsSelectionInit()
    {
        ShadowInit();
        for (int i = 0; i < 3; i++)
        {
            // Clears the graphics slide flag so the marker can move.
            graphicsElement = false;
            int Index = i;
            graphicsObject[Index].GetComponent<Button>().onClick.RemoveAllListeners();
            if (i != 2)
            {
                graphicsObject[Index].GetComponent<Button>().onClick.AddListener(() =>
                {
                    GraphicSelectionBtn(Index, Index);
                });
            }
            else
            {
                graphicsObject[Index].GetComponent<Button>().onClick.AddListener(() =>
                {
                    GraphicSelectionBtn(Index, Index);
                });
            }
        }
    }

    /// <summary>
    /// Sets up the shadow buttons and adds a GraphicSelectionBtn handler to each of the three
    /// graphicsObject buttons.
    /// </summary>
    public void googleplaySelectionInit()
    {
        ShadowInit();
        for (int i = 0; i < 3; i++)
        {
            graphicsElement = false;
            int Index = i;

            if (i != 2)
            {
                graphicsObject[Index].GetComponent<Button>().onClick.AddListener(() =>
                {
                    GraphicSelectionBtn(Index, Index);
                });
            }
            else
            {
                graphicsObject[Index].GetComponent<Button>().onClick.AddListener(() =>
                {
                    GraphicSelectionBtn(Index, Index);
                });
            }
        }
    }

    /// <summary>
    /// Saves index as the graphics level and slides the graphics marker to the stop chosen by
    /// toggle (0, 1 or 2). Callers pass the same number for both.
    /// </summary>
    public void GraphicSelectionBtn(int index, int toggle)
    {
        PlayerPrefs.SetInt("graphics", index);
        StartCoroutine(MoveSelect(index, toggle, true, false, false));
    }
}
