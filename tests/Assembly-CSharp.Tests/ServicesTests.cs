using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// M17, M18, G1 to G4: cloud save, unlock reminders, ads, analytics, frame-rate check, side bar.
public class ServicesTests
{

    // The first career level begun from the menu and passed: stored as PlayerTrainManager stores a successful end, then
    // back to the menu as the report screen goes.
    static void FinishFirstCareerLevel()
    {
        GameRun.Click("Career");
        GameRun.Click("select");
        Host.RunSeconds(1);
        GameRun.Click("select");
        PlayerPrefs.SetInt("ChapterLevelUnlock" + Game.chapter + (Game.chapter_Level + 1), 1);
        PlayerPrefs.SetInt("ChapterLevelSucess" + Game.chapter + Game.chapter_Level, 1);
        PlayerPrefs.SetInt("CareerFinished", 1);
        MenuInstantiator.Gamesave();
        Application.LoadLevel(0);
        Host.RunSeconds(3);
    }

    [Fact]
    public void M17_ProgressSavedToCloudLoadsOnAnotherDevice()
    {
        GameRun.StartMenu();                           // signs in on start (auto-login is on)
        string cloud = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
        FinishFirstCareerLevel();
        Assert.Single(Directory.GetFiles(cloud));

        GameRun.Fresh();                               // another device, same account
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", cloud);
        Host.LoadScene(0);
        Host.RunSeconds(3);
        Program.Run("answer YES");                     // "Would you like to load your saved progress?"
        Assert.Equal(1, PlayerPrefs.GetInt("ChapterLevelSucess00"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChapterLevelUnlock01"));

        GameRun.Click("Settings");                     // the auto-login switch off signs out
        GameRun.Click("GooglePlay");
        GameRun.Click("AutoLoginOff");
        Host.RunSeconds(2);
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);

        GameRun.Click("back");
        GameRun.Click("Career");
        GameRun.Click("select");
        Assert.True(Program.Component<Toggle>("LEVELS1/Toggle").isOn);
    }

    [Fact]
    public void M17_MultipleDevicesLoadUploadsThisDevicesProgressOnce()
    {
        GameRun.StartMenu();
        string cloud = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
        FinishFirstCareerLevel();                      // the cloud holds level 0 of chapter 0

        GameRun.Fresh();                               // another device, same account, multiple devices on
        Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", cloud);
        Host.LoadScene(0);
        Host.RunSeconds(3);
        Program.Run("answer NO");
        GameRun.Click("Settings");
        GameRun.Click("GooglePlay");
        GameRun.Click("MultiDeviceOn");
        GameRun.Click("back");
        PlayerPrefs.SetInt("ChapterLevelSucess01", 1);  // levels 1 and 2 passed on this device earlier
        PlayerPrefs.SetInt("ChapterLevelSucess02", 1);
        FinishFirstCareerLevel();                      // back at the menu the cloud progress is offered
        string saved = GameRun.Printed(() => { Program.Run("answer YES"); Host.RunFrames(2); });

        Assert.Single(saved.Split('\n'), l => l.StartsWith("[SavedGames] saved"));
        SavedData read = new SavedData();
        read.serializedString = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Directory.GetFiles(cloud).Single())).RootElement.GetProperty("Description").GetString();
        Assert.Equal(2, ((SavedData)read.DeSerialize()).chapterClass[0].chapterLevels);
    }

    [Fact]
    public void M18_ReminderNamesTheNextUnlock()
    {
        string printed = GameRun.Printed(() => GameRun.StartMenu());
        CareerLevelUnlocked next = MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>().career_unlocks[0];
        string engine = MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>().engineClass[next.unlock_id - 1].nameValue.ToUpper();
        Assert.Contains("'Unlock new " + engine + " engine right now.' in 86400 s", printed);
        Assert.Contains("' in 259200 s", printed);        // and the 72-hour reminder
    }

    [Fact]
    public void G1_AdsFollowTheShowAdSetting()
    {
        string shown = GameRun.Printed(() =>
        {
            GameRun.StartMenu();
            Program.Run("key Escape");
            GameRun.Click("exitMenu/No");
        });
        Assert.Contains("[Ads] LoadInterstitialAd", shown);
        Assert.Contains("[Ads] ShowInterstitialAd", shown);

        PlayerPrefs.SetInt("showAd", 0);
        PlayerPrefs.Save();
        string none = GameRun.Printed(() =>
        {
            GameRun.StartMenu(keepData: true);
            Program.Run("key Escape");
            GameRun.Click("exitMenu/No");
        });
        Assert.DoesNotContain("[Ads]", none);
        Assert.Equal(MenuType.MainMenu, MenuITS.uiManager.currentMenu);
    }

    [Fact]
    public void G2_ViewsAndEventsRecorded()
    {
        int from = SA.Analytics.Google.Manager.Hits.Count;     // the hit list lives as long as the process
        GameRun.StartMenu();
        GameRun.Click("Settings");
        GameRun.Click("back");
        GameRun.Click("Settings");
        GameRun.Click("GooglePlay");
        GameRun.Click("MultiDeviceOn");
        GameRun.Click("GamePlay");
        int before = SA.Analytics.Google.Manager.Hits.Count;
        GameRun.Click("gameplay1/On");
        Assert.Equal(1, SA.Analytics.Google.Manager.Hits.Count - before);     // one event for a tap, however often the screen opened
        var hits = SA.Analytics.Google.Manager.Hits.Skip(from).ToList();
        Assert.Contains("view Menu Screen", hits);
        Assert.Contains("event MainMenu/Click/Menu/0", hits);
        Assert.Contains("event OptionsMenu/Click/Menu/0", hits);
        Assert.Equal(1, hits.Count(h => h == "event Option Menu/MultipleDevice/Option/1"));
    }

    [Fact]
    public void G3_SlowDeviceLowersGraphicsOnItsFirstRun()
    {
        GameRun.StartMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("graphics"));
        Program.Run("fps 20");                         // the device manages 20 frames a second
        GameRun.Click("PlayNow");
        Host.RunSeconds(60);
        Assert.Equal(0, PlayerPrefs.GetInt("graphics"));
        Assert.Null(GameObject.Find("Checkframerate"));
    }

    [Fact]
    public void G4_SideBarHidesAndShows()
    {
        TrackRun.Drive(gameplayOn: new[] { 3 });       // auto-hide side bar on
        Transform bar = Game.inputController.SideButtonParent.transform;
        Assert.True(TrackRun.RunUntil(() => bar.localPosition.x < 0f, 15));   // untouched for 400 frames: the bar slides out
        float x = bar.localPosition.x;
        Assert.InRange(x, -179f, -1f);
        Host.SetMouse(0, true, new Vector3(20, 300, 0));   // a touch at the left edge brings it back from where it is
        Host.RunFrame();
        Host.SetMouse(0, false, new Vector3(20, 300, 0));
        Assert.True(bar.localPosition.x > x);
        Host.RunFrames(30);
        Assert.Equal(0f, bar.localPosition.x);
        Host.RunFrames(420);
        Assert.Equal(-180f, bar.localPosition.x);
    }
}
