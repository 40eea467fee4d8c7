/*
 * Shows the time and weather screen and keeps the player's choice. DrawScreen rebinds every
 * button, restores the saved choices through TimeSelect and WeatherSelect, and sets up the shared
 * top and bottom bars. Each select clamps the index, writes it to Game.gameData and the saved
 * settings, and redraws the highlight. StartBtn and BackButton both call ClearScreen, which
 * unbinds and hides everything, before opening the next menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Time and weather screen between route selection and the loading screen. time_btns[i] picks
/// time i (0..4 for 09:00..21:00) and weather_btns[i] weather i; the choice goes to Game.gameData
/// and the "gamedata_time" / "gamedata_weather" settings, and Start opens the loading screen.
/// </summary>
public class QuickModeMenu : MonoBehaviour
{
    public Button[] time_btns;
    public Button[] weather_btns;
    public TopBar topBar;
    public BottomBar bottomBar;

    public void DrawScreen()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < time_btns.Length; i++)
        {
            // Each lambda needs its own copy of the index, because every closure shares the single
            // for-loop variable and would see its final value.
            int index = i;
            // Removing old listeners first stops handlers from piling up when DrawScreen runs more
            // than once.
            time_btns[i].onClick.RemoveAllListeners();
            time_btns[i].onClick.AddListener(() => TimeSelect(index));
        }
        for (int i = 0; i < weather_btns.Length; i++)
        {
            int index = i;
            weather_btns[i].onClick.RemoveAllListeners();
            weather_btns[i].onClick.AddListener(() => WeatherSelect(index));
        }
        // The last choice is shown and used until another is tapped.
        TimeSelect(PlayerPrefs.GetInt("gamedata_time"));
        WeatherSelect(PlayerPrefs.GetInt("gamedata_weather"));
        TopBarItems();
        BottomBarItems();
    }

    void Update()
    {
        // Update runs only while this object is active, and ClearScreen deactivates it, so Escape
        // has no effect here once the screen is left.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButton();
        }
    }

    public void TimeSelect(int index)
    {
        // An unset setting reads as 0, and a saved value past the end is pulled back to the last
        // button; with 5 buttons, a saved 7 becomes 4.
        index = Mathf.Clamp(index, 0, time_btns.Length - 1);
        Game.gameData.time = index;
        // This also runs for the restore call in DrawScreen, which writes back the clamped value.
        PlayerPrefs.SetInt("gamedata_time", index);
        Highlight(time_btns, index);
    }

    public void WeatherSelect(int index)
    {
        index = Mathf.Clamp(index, 0, weather_btns.Length - 1);
        Game.gameData.weather = index;
        PlayerPrefs.SetInt("gamedata_weather", index);
        Highlight(weather_btns, index);
    }

    // The chosen button is drawn fully opaque, the others dimmed.
    void Highlight(Button[] btns, int index)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // The unselected buttons get alpha 100 out of 255.
            btns[i].GetComponent<Image>().color = i == index ? new Color32(255, 255, 255, 255) : new Color32(255, 255, 255, 100);
        }
    }

    public void TopBarItems()
    {
        // ClearScreen uses the bars stored here, so DrawScreen must run before it.
        topBar = MenuITS.uiManager.topBar.GetComponent<TopBar>();
        topBar.gameObject.SetActive(true);
        topBar.back.SetActive(true);
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.AddListener(() => BackButton());
    }

    public void BottomBarItems()
    {
        bottomBar = MenuITS.uiManager.bottomBar.GetComponent<BottomBar>();
        bottomBar.gameObject.SetActive(true);
        bottomBar.select.SetActive(true);
        bottomBar.select.transform.FindChild("label").GetComponent<Text>().text = "Start";
        bottomBar.bottomBarText.gameObject.SetActive(true);
        bottomBar.bottomBarText.text = "TIME AND WEATHER";
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.select.GetComponent<Button>().onClick.AddListener(() => StartBtn());
    }

    public void ClearScreen()
    {
        for (int i = 0; i < time_btns.Length; i++)
            time_btns[i].onClick.RemoveAllListeners();
        for (int i = 0; i < weather_btns.Length; i++)
            weather_btns[i].onClick.RemoveAllListeners();
        topBar.back.GetComponent<Button>().onClick.RemoveAllListeners();
        bottomBar.select.GetComponent<Button>().onClick.RemoveAllListeners();
        topBar.gameObject.SetActive(false);
        bottomBar.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void StartBtn()
    {
        // The chosen time and weather are already in Game.gameData, so the loading screen can read
        // them.
        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.LoadingScreen);
    }

    public void BackButton()
    {
        ClearScreen();
        MenuITS.uiManager.DrawMenu(MenuType.RouteSelectionMenu);
    }
}
