/*
 * Taps through the menu scene as a player would, checking every screen from the main menu to the
 * loading screen and the rules behind them: career locks, car limits, reachable stations, forced
 * stops, lasting settings and texts fetched from the server. The helpers chain: ToRoutes goes
 * through ToCoaches, which goes through ToEngines, and each taps select and waits a game second
 * for the next screen. Install taps the store page's Install, waits for the download and goes
 * back. Every fact begins with GameRun.StartMenu on a fresh data folder; M13 restarts with
 * keepData to read back what was stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// M3 to M13: every screen from the main menu to the loading screen, and the rules the menus rest on
// (locks from career progress, car limits, reachable destinations, forced stops on multi-route stations).
public class MenuJobsTests
{
    static void Wait(float s) { Host.RunSeconds(s); }
    static void Tap(params string[] paths) { foreach (string p in paths) GameRun.Click(p); }
    /// <summary>
    /// Sets the dropdown to the index of the option with that text (FindIndex gives -1 if none
    /// matches), then runs one frame so the menu reacts.
    /// </summary>
    static void Select(string path, string option)
    {
        Dropdown d = Program.Component<Dropdown>(path);
        d.value = d.options.FindIndex(o => o.text == option);
        Host.RunFrame();
    }
    static string[] Options(string path) { return Program.Component<Dropdown>(path).options.Select(o => o.text).ToArray(); }
    /// <summary>
    /// Joins the bottom bar text and the select button label with " / ", the form the asserts
    /// compare, for example "LEVEL SELECTION / SELECT".
    /// </summary>
    static string Bottom() { return GameRun.Text("BottomBar/bottomBarText") + " / " + GameRun.Text("select/label"); }
    /// <summary>
    /// Whether the loading screen's coach child is active; this tells an engine-only run from one
    /// with coaches.
    /// </summary>
    static bool CoachShown() { return Game.loadingScreenMenu.transform.Find("coach").gameObject.activeSelf; }

    static void ToEngines() { Tap("Drive", "Custom"); Wait(1); }
    static void ToCoaches() { ToEngines(); Tap("select"); Wait(1); }
    static void ToRoutes() { ToCoaches(); Tap("select"); Wait(1); }
    /// <summary>
    /// Career, then select on the first chapter, lands on level selection.
    /// </summary>
    static void ToLevels() { Tap("Career"); Wait(1); Tap("select"); Wait(1); }

    // The store page the menu opened: install from the server, then back to that menu.
    static void Install() { Tap("Install"); Wait(3); Tap("back"); Wait(1); }

    // Back to the menu scene, as the pause and report screens go.
    static void BackToMenu() { Application.LoadLevel(0); Wait(3); }


    [Fact]
    public void M3_PlayNowPicksAmongEveryPresentUnlockedEngineCoachAndStation()
    {
        GameRun.StartMenu();
        ToEngines();
        Tap("engineButton4", "select");                // a server engine and a server coach, installed
        Wait(1);
        Install();
        Tap("select");
        Wait(1);
        Tap("coachButton4", "select");
        Wait(1);
        Install();
        Tap("back");
        Wait(1);
        // One back leaves coach selection, then two more return to the main menu.
        Tap("back", "back");

        var engines = new HashSet<int>(); var coaches = new HashSet<int>(); var stations = new HashSet<string>();
        // Forty PlayNow starts sample the random choice. Each must pick local, unlocked assets in
        // play-now mode on the built-in route, with two different stations.
        for (int i = 0; i < 40; i++)
        {
            Tap("PlayNow");
            AssetBundleClass engine = MenuITS.allAssetManager.GetAssetFromID(Game.gameData.engine_id);
            Assert.True(MenuITS.assetBundleDownload.checkIfLocal(engine));
            Assert.False(engine.GetComponent<EngineClass>().locked);
            Assert.True(MenuITS.assetBundleDownload.checkIfLocal(MenuITS.allAssetManager.GetAssetFromID(Game.gameData.coach_id)));
            Assert.Equal(GameMode.playnow, Game.gamemode);
            Assert.True(GameRun.Shown("cloning_lowdetail"));         // the built-in route's scene
            string from = GameRun.Text("LoadingScreen(Clone)/fromStation"), to = GameRun.Text("LoadingScreen(Clone)/toStation");
            Assert.NotEqual(from, to);
            engines.Add(Game.gameData.engine_id); coaches.Add(Game.gameData.coach_id); stations.Add(from); stations.Add(to);
            BackToMenu();
        }
        Assert.Equal(new[] { 1, 2, 4 }, engines.OrderBy(e => e));                       // engine 3 is locked
        Assert.Equal(new[] { 101, 102, 103, 104 }, coaches.OrderBy(c => c));
        Assert.Equal(new[] { "Fort Halt", "Palm Bay", "Riverside Junction" }, stations.OrderBy(s => s));   // the Hill Line is not installed
    }

    [Fact]
    public void M4_DriveChooserOpensExpressOrEngineSelectionAndBackReturns()
    {
        GameRun.StartMenu();
        Tap("Drive");
        Assert.True(GameRun.Shown("DriveSelection"));
        Tap("back");
        Assert.True(GameRun.Shown("MainMenu"));
        Tap("Drive", "Express");
        Assert.True(GameRun.Shown("ExpressModeMenu"));
        Tap("back");
        Assert.True(GameRun.Shown("DriveSelection"));
        Tap("Custom");
        Assert.True(GameRun.Shown("EngineSelectionMenu"));
        Wait(1);
        Tap("back", "back");                           // the main menu drawn three times: one exit prompt, one handler
        // Escape on the main menu opens the exit prompt and No closes it. Exactly one printed line
        // may load an interstitial ad.
        string ads = GameRun.Printed(() => { Program.Run("key Escape"); Tap("exitMenu/No"); });
        Assert.Single(ads.Split('\n'), l => l.Contains("LoadInterstitialAd"));
    }

    [Fact]
    public void M5_EngineOnlyDriveSkipsCoachesAndLeavesNoTraceInPlayNow()
    {
        GameRun.StartMenu();
        ToEngines();
        Tap("engineButton2");
        Assert.Equal("Valley Hauler", GameRun.Text("EngineSelectionMenu/nameValue"));
        Tap("engineButton3");
        // Engine 3 is not local yet, so the bottom bar asks for the download.
        Assert.Equal("PLEASE DOWNLOAD THIS ENGINE / Download", Bottom());
        // With the EngineOnly toggle on, select goes straight from engines to route selection.
        Tap("engineButton1", "EngineOnly/Toggle", "select");
        Wait(1);
        Assert.True(GameRun.Shown("RouteSelectionMenu"));
        Tap("select", "select");
        Assert.True(GameRun.Shown("cloning_lowdetail"));         // the built-in route's scene
        Assert.False(CoachShown());

        BackToMenu();
        // A later PlayNow shows the coach again, so the engine-only choice is not carried into it.
        Tap("PlayNow");
        Assert.True(CoachShown());
    }

    [Fact]
    public void M6_CoachCarsStayWithinTheTiersLimits()
    {
        GameRun.StartMenu();
        ToCoaches();
        Tap("coachButton3");
        Assert.Equal("Covered Wagon", GameRun.Text("CoachSelectionMenu/nameValue"));
        // Two CarsDown taps reach the minimum of 4.
        Tap("CarsDown", "CarsDown");
        Assert.Equal("4", GameRun.Text("no_of_cars"));                  // the minimum
        for (int i = 0; i < 6; i++) Tap("CarsUp");
        Assert.Equal("8", GameRun.Text("no_of_cars"));                  // the maximum at medium graphics
        Tap("select");
        Assert.True(GameRun.Shown("RouteSelectionMenu"));
        Assert.Equal(8, Game.gameData.number_of_cars);
        Assert.Equal(103, Game.gameData.coach_id);
    }

    [Fact]
    public void M7_ExpressTrainWithItsCarsGoesOnToRouteSelection()
    {
        GameRun.StartMenu();
        Tap("Drive", "Express");
        Wait(1);
        Assert.Equal("Coastal Express", GameRun.Text("SampleButtonsCategories0/Text"));
        Assert.Equal("6", GameRun.Text("no_of_cars"));
        Tap("SampleButtonsCategories1");
        Assert.Equal("PLEASE DOWNLOAD THE REQUIRED ASSETS / Download", Bottom());
        // Three CarsUp taps from 6 end at 8, so the third tap is held at the cap.
        Tap("SampleButtonsCategories0", "CarsUp", "CarsUp", "CarsUp");
        Assert.Equal("8", GameRun.Text("no_of_cars"));
        Tap("select");
        Assert.True(GameRun.Shown("RouteSelectionMenu"));
        Assert.Equal("COASTAL EXPRESS", Game.gameData.expressName);
        Assert.Equal(new[] { 1, 102, 8 }, new[] { Game.gameData.engine_id, Game.gameData.coach_id, Game.gameData.number_of_cars });
    }

    [Fact]
    public void M8_RouteSelectionListsReachableStationsByStateAndAsksForAMissingRoute()
    {
        GameRun.StartMenu();
        ToRoutes();
        // From the default start, four destinations are reachable; the last two are on the Hill
        // Line.
        Assert.Equal(new[] { "Fort Halt", "Riverside Junction", "Hill View", "Tea Gardens" }, Options("To"));
        // Each from_Up tap steps to the next state and lists that state's stations in From.
        Tap("from_Up");
        Assert.Equal("Goa", GameRun.Text("from_text"));
        Assert.Equal(new[] { "Palm Bay", "Fort Halt", "Riverside Junction" }, Options("From"));
        Tap("from_Up");
        Assert.Equal(new[] { "Hill View", "Tea Gardens" }, Options("From"));
        Tap("from_Up", "back");
        Wait(1);
        Tap("select");
        Wait(1);
        Tap("from_Up");                                // after a second visit one tap is still one step
        Assert.Equal("Goa", GameRun.Text("from_text"));

        Select("To", "Tea Gardens");
        Assert.Equal("PLEASE DOWNLOAD THIS ROUTE / Download", Bottom());
        Tap("select");
        // Selecting a station on an uninstalled route opens the store page for that route.
        Assert.Equal("Hill Line", GameRun.Text("Asset_name"));
    }

    [Fact]
    public void RouteThroughAMultiRouteStationAlwaysStopsThere()
    {
        GameRun.StartMenu();
        ToRoutes();
        Select("To", "Hill View");
        Tap("select");
        Wait(1);
        Install();
        Assert.Equal("ROUTE SELECTION / Select", Bottom());
        Toggle fort = Program.Component<Toggle>("stops/Fort Halt"), junction = Program.Component<Toggle>("stops/Riverside Junction");
        Assert.True(fort.isOn && fort.interactable);
        // Riverside Junction can be neither chosen nor changed on this route.
        Assert.False(junction.isOn || junction.interactable);
        Tap("stops/Fort Halt", "select", "select");
        // Tapping the Fort Halt stop and then select twice stores station ids 0, 2 and 3, with 2
        // shown as the number of stops.
        Assert.Equal(new[] { 0, 2, 3 }, Game.gameData.stationid);
        Assert.Equal("2", GameRun.Text("numberofStops"));
    }

    [Fact]
    public void M9_TimeAndWeatherGoToTheGameAndTheLoadingScreen()
    {
        GameRun.StartMenu();
        ToRoutes();
        Tap("select");
        Assert.True(GameRun.Shown("QuickModeMenu"));
        Tap("back");
        Assert.True(GameRun.Shown("RouteSelectionMenu"));
        // After the first select opens QuickModeMenu, Evening and Rain reach both gameData and the
        // loading screen.
        Tap("select", "Evening", "Rain", "select");
        Assert.Equal(3, Game.gameData.time);
        Assert.Equal(3, Game.gameData.weather);
        Assert.Equal(GameMode.custom_mode, Game.gamemode);
        Assert.Equal("18:00", GameRun.Text("LoadingScreen(Clone)/time/time"));
        Assert.Equal("Rain", Program.Component<Image>("LoadingScreen(Clone)/weather/weatherImage").sprite.name);
    }

    [Fact]
    public void M9_OneEscapeOnTimeAndWeatherGoesBackOneScreen()
    {
        GameRun.StartMenu();
        ToRoutes();
        Tap("select");
        // A single Escape must step back only one screen.
        Program.Run("key Escape");
        Assert.True(GameRun.Shown("RouteSelectionMenu"));
    }

    [Fact]
    public void M10_CareerChaptersShowProgressAndOpenLevelsOrOfferTheDownload()
    {
        GameRun.StartMenu();
        Tap("Career");
        Wait(1);
        Assert.Equal("FIRST STEPS", GameRun.Text("career_Title"));
        // On a fresh device no level of the chapter is passed yet.
        Assert.Equal("0/3", GameRun.Text("progressText"));
        Tap("Chapter 2");
        Wait(1);
        // Chapter 2 is not local, so the bottom bar offers the download.
        Assert.Equal("DOWNLOAD THIS CHAPTER / Download", Bottom());
        Tap("Chapter 1", "select");
        Wait(1);
        Assert.Equal("LEVEL SELECTION / SELECT", Bottom());
        Assert.Equal("level 3", GameRun.Text("LEVELS3/Text"));
    }

    [Fact]
    public void M11_CareerLevelIsLockedUntilThePreviousIsPassedAndBeginStartsIt()
    {
        GameRun.StartMenu();
        ToLevels();
        Tap("LEVELS2");
        Wait(1);
        // On a fresh device level 2 is locked, and it shows the engine it unlocks.
        Assert.Equal("LOCKED", GameRun.Text("select/label"));
        Assert.Equal("SUMMIT ELECTRIC", GameRun.Text("unlock/model_name"));
        Tap("LEVELS1");
        Wait(1);
        Assert.Equal("Fort Halt", GameRun.Text("levelDetails/toValues"));
        Tap("select");
        Assert.Equal(GameMode.career_mode, Game.gamemode);
        Assert.Equal("Palm Bay", GameRun.Text("LoadingScreen(Clone)/fromStation"));
        Assert.Equal("09:00", GameRun.Text("LoadingScreen(Clone)/time/time"));
    }

    [Fact]
    public void M11_BackFromCareerLevelsTakesTheLevelsRewardPanelAway()
    {
        GameRun.StartMenu();
        ToLevels();
        Tap("LEVELS2");
        Wait(1);
        Assert.True(GameRun.Shown("unlock"));
        Tap("back");
        Wait(1);
        Assert.False(GameRun.Shown("unlock"));
    }

    [Fact]
    public void LockedEngineShowsTheLevelThatUnlocksItUntilThatLevelIsPassed()
    {
        GameRun.StartMenu();
        ToEngines();
        Tap("engineButton3", "select");
        Wait(1);
        Install();
        Tap("engineButton3");
        // Once installed, engine 3 is locked by career progress, names the level that unlocks it,
        // and select leads to level selection.
        Assert.Equal("Unlock level 2 of chapter 1 / UNLOCK", Bottom());
        Tap("select");
        Wait(1);
        Assert.Equal("LEVEL SELECTION / SELECT", Bottom());

        PlayerPrefs.SetInt("ChapterLevelSucess01", 1);  // chapter 1 level 2 passed, as the end of a career run stores it
        Tap("back");
        Wait(1);
        Tap("engineButton3");
        // After going back and choosing the engine again, the stored key makes it selectable.
        Assert.Equal("ENGINE SELECTION / Select", Bottom());
    }

    [Fact]
    public void M12_LoadingScreenLoadsTheServerTrackSceneForADownloadedRoute()
    {
        GameRun.StartMenu();
        ToRoutes();
        // Tea Gardens needs the Hill Line installed first; after that, a run between its stations
        // loads LoadRouteAssets rather than cloning_lowdetail.
        Select("To", "Tea Gardens");
        Tap("select");
        Wait(1);
        Install();
        Select("From", "Hill View");
        Select("To", "Tea Gardens");
        Tap("select", "select");
        Assert.True(GameRun.Shown("LoadRouteAssets"));           // the downloaded routes' scene
        Assert.True(Game.loadingScreenMenu != null);
        Assert.Equal("Hill View", GameRun.Text("LoadingScreen(Clone)/fromStation"));
    }

    [Fact]
    public void M13_SettingsChangeShowAndSurviveARestart()
    {
        GameRun.StartMenu();
        Tap("Settings", "gameplay4/On", "gameplay2/On", "gameplay2/Off");     // a quick change of mind
        Wait(1);
        // After On and then Off, the gameplay2 marker sits at the Off position, 2.4.
        Assert.Equal(2.4f, Program.Component<RectTransform>("gameplay2/Marker").anchoredPosition.x);
        Tap("Graphics", "High", "ShadowOff", "Audio");
        Program.Run("slide EngineVolume 5");
        Tap("Camera", "orbit", "GooglePlay", "MultiDeviceOn");
        Wait(1);
        // The stored ints follow the taps: gameplay4 on is 1, gameplay2 off is 0, High graphics is
        // 2, shadow off is 0, camera5 is 0 after the orbit tap, and MultipleDevice on is 1.
        Assert.Equal(new[] { 1, 0, 2, 0, 0, 1 }, new[] { "gameplay4", "gameplay2", "graphics", "shadow", "camera5", "MultipleDevice" }.Select(k => PlayerPrefs.GetInt(k)));
        // Engine volume 5 on the slider is stored as 0.5.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sound0"));
        PlayerPrefs.Save();

        // The restart keeps the data folder. Markers at 12.4 show On and at 2.4 show Off, read
        // back from the stored values.
        GameRun.StartMenu(keepData: true);
        Tap("Settings");
        Wait(1);
        Assert.Equal(12.4f, Program.Component<RectTransform>("gameplay4/Marker").anchoredPosition.x);
        Assert.Equal(2.4f, Program.Component<RectTransform>("gameplay2/Marker").anchoredPosition.x);
        Tap("Graphics");
        Wait(1);
        Assert.Equal(17.17f, Program.Component<RectTransform>("GraphicsMarker").anchoredPosition.x);
        Assert.Equal(-1.82f, Program.Component<RectTransform>("ShadowMarker").anchoredPosition.x);
        Tap("Audio");
        Assert.Equal("5", GameRun.Text("EngineVolume/value"));
        Tap("Camera");
        Assert.False(Program.Component<Toggle>("CameraPanel/orbit").isOn);
        Tap("GooglePlay");
        Wait(1);
        Assert.Equal(12.4f, Program.Component<RectTransform>("MultiDeviceMarker").anchoredPosition.x);
    }

    [Fact]
    public void M13_SupportLinksOpenOnceAndCreditsAndComingSoonComeFromTheServer()
    {
        GameRun.StartMenu();
        // The record file in AssetBundles supplies the version and credits texts compared below.
        string record = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AssetBundles", "GameDetails.txt"));
        Tap("Settings", "back", "Settings", "ComingSoon");
        Wait(1);
        Assert.Contains("VersionNumber:" + GameRun.Text("update_text") + "|", record);
        Host.OpenedUrls.Clear();
        Tap("Support", "Rate", "Page", "MoreGames", "Mail", "Beta", "Group", "Credits");
        Wait(1);
        // Rate, Page, MoreGames, Mail, Beta and Group each open one URL, so Mail is at index 3 and
        // Group at index 5.
        Assert.Equal(6, Host.OpenedUrls.Count);
        Assert.StartsWith("mailto:", Host.OpenedUrls[3]);
        Assert.Contains("facebook.com/groups/", Host.OpenedUrls[5]);
        Assert.Contains("Credits:" + GameRun.Text("CreditsText"), record);
    }

    [Fact]
    public void M13_ComingSoonRefreshFetchesTheRecordAgainAndLeavesNoRequestBehind()
    {
        GameRun.StartMenu();
        Tap("Settings", "ComingSoon", "back", "Settings", "ComingSoon");   // the first request is left before it answers
        Wait(1);
        string printed = GameRun.Printed(() => { Tap("ComingSoonPanel/Refresh"); Wait(1); });
        Assert.Contains("log downloaded", printed);
        Assert.True(GameRun.Shown("update_text"));
        // The refresh prints a fresh download, and no ComingSoonFeature is left on the options
        // menu from either request.
        Assert.Empty(Program.Component<OptionsMenu>("OptionsMenu").GetComponents<ComingSoonFeature>());
    }
}
