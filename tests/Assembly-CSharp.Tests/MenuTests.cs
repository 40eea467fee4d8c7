/*
 * Checks the game's first start and its main menu by running the menu scene through GameRun and
 * then reading PlayerPrefs, the asset infos held by MenuITS.allAssetManager and the UI manager's
 * current menu. A first start must seed the settings, load the infos and open the main menu. The
 * Escape prompt must close on No and request a quit on Yes. A restart with keepData must keep the
 * saved settings, and a downloaded engine info that is damaged must be replaced by the shipped
 * one.
 */
using System.IO;
using UnityEngine;
using Xunit;

// M1 and M2: the start and the main menu.
public class MenuTests
{
    [Fact]
    public void FirstStartSeedsSettingsLoadsInfosAndShowsMainMenu()
    {
        GameRun.StartMenu();

        Assert.Equal(1, PlayerPrefs.GetInt("showAd"));
        Assert.True(PlayerPrefs.HasKey("initPref1"));
        Assert.Equal(28, PlayerPrefs.GetInt("gameversion"));
        // The infos are read by slot: 0 holds engines, 1 coaches, 2 career, 4 routes and 5 express
        // trains, while slot 3 is only checked for being present.
        Assert.NotNull(MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>());
        Assert.NotNull(MenuITS.allAssetManager.Infos[1].GetComponent<CoachInfo>());
        Assert.NotNull(MenuITS.allAssetManager.Infos[2].GetComponent<CareerInfo>());
        Assert.NotNull(MenuITS.allAssetManager.Infos[3]);
        Assert.NotNull(MenuITS.allAssetManager.Infos[4].GetComponent<Routeinfo>());
        Assert.NotNull(MenuITS.allAssetManager.Infos[5].GetComponent<ExpressInfo>());
        Assert.True(Game.trainManager != null);
        Assert.Equal(MenuType.MainMenu, MenuITS.uiManager.currentMenu);
        Assert.True(GameRun.Shown("MainMenu"));
    }

    [Fact]
    public void EscapeOpensExitPromptNoClosesItYesQuits()
    {
        GameRun.StartMenu();
        MainMenu menu = MenuITS.uiManager.mainmenu;

        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(2);
        Assert.True(menu.exitMenu.activeSelf);
        GameRun.Click("exitMenu/No");
        Assert.False(menu.exitMenu.activeSelf);
        Assert.False(Host.QuitRequested);

        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(2);
        GameRun.Click("exitMenu/Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SecondStartKeepsTheFirstStartsSettings()
    {
        GameRun.StartMenu();
        PlayerPrefs.SetInt("graphics", 2);
        // Saving before the restart makes sure the value 2 is part of the data the restart keeps.
        PlayerPrefs.Save();

        GameRun.StartMenu(keepData: true);
        Assert.Equal(2, PlayerPrefs.GetInt("graphics"));
        Assert.Equal(MenuType.MainMenu, MenuITS.uiManager.currentMenu);
    }

    [Fact]
    public void RestartWithADamagedDownloadedInfoUsesTheShippedOne()
    {
        GameRun.StartMenu();                           // the update check keeps the game info on the device
        // This replaces the downloaded engine info with text that is not a bundle. The restart
        // must still put an EngineInfo in slot 0, and the store must still list engine4 as FREE.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Bundles", "engineinfo"), "not a bundle");

        GameRun.StartMenu(keepData: true);
        Assert.NotNull(MenuITS.allAssetManager.Infos[0].GetComponent<EngineInfo>());
        GameRun.Click("Store");
        Assert.Equal("FREE", GameRun.Text("engine4/Model_Status"));
    }
}
