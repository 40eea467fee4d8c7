/*
 * Drives the store and level download menus, then checks what they show, the files under
 * persistentDataPath and the player prefs. Downloads go through WWW, which sends every http(s)
 * request to the host named in GAME_SERVER. OtherServer changes that setting for the length of a
 * using block and puts it back on Dispose. The new setting points either at a GameServer that
 * serves a given folder or at a port where nothing listens. Each test starts from
 * GameRun.StartMenu or GameRun.Fresh, clicks objects by name, and runs frames or seconds with Host
 * so that started downloads can finish.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// M14 to M16: store and install, download several, update check; and an install while the server does not answer.
public class DownloadTests
{
    // Points GAME_SERVER at another server for a while: a GameServer on contentRoot, or with null a closed port.
    sealed class OtherServer : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the setting from
        /// before the change; null means it was unset, and Dispose sets it back to null.
        /// </summary>
        readonly string old = Environment.GetEnvironmentVariable("GAME_SERVER");
        readonly GameServer server;

        public OtherServer(string contentRoot)
        {
            int port;
            if (contentRoot == null)
            {
                // Port 0 lets the system pick a free port; the listener is stopped at once, so
                // nothing should be listening when requests arrive there.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            else
            {
                // The second argument is the data folder that the download-count test fills with
                // downloads.json before it builds this server.
                server = new GameServer(contentRoot, Path.Combine(GameRun.DataDir, "server"));
                port = server.Start();
            }
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
        }

        public void Dispose()
        {
            // Restores the setting before the server stops, so no later request is sent to the
            // stopped port.
            Environment.SetEnvironmentVariable("GAME_SERVER", old);
            if (server != null) server.Stop();
        }
    }

    /// <summary>
    /// The bundle folder beside the test binaries; it is the content root for OtherServer and the
    /// source copied for the newer server in M16.
    /// </summary>
    static string Bundles { get { return Path.Combine(AppContext.BaseDirectory, "AssetBundles"); } }

    /// <summary>
    /// Where an installed bundle is stored; the tests check whether this file exists to see whether
    /// an install or a delete took effect.
    /// </summary>
    static string LocalBundle(string name) { return Path.Combine(Application.persistentDataPath, "Bundles", name); }

    static void InstallFromStore(string row)
    {
        GameRun.Click("Store");
        GameRun.Click(row);
        GameRun.Click("Install");
        // Runs 0.2 s of frames so the requests started by Install finish; WWW completes a request
        // at the end of the frame that started it.
        Host.RunSeconds(0.2f);
    }

    [Fact]
    public void M14_StoreInstallsServerEngineWithProgressThenDeletesIt()
    {
        GameRun.StartMenu();
        GameRun.Click("Store");
        GameRun.Click("engine4");                      // Lakeside Flyer, on the server only
        Assert.Equal("LAKESIDE FLYER", GameRun.Text("AssetDetails/Asset_name"));
        GameRun.Click("Install");
        // Before any frame has run, the request is still pending, so the bar reads 0%; one frame
        // finishes it and the bar reads 100%.
        Assert.Equal("0%", GameRun.Text("ProgressBar_percenteges"));
        Host.RunFrame();
        Assert.Equal("100%", GameRun.Text("ProgressBar_percenteges"));
        Assert.Equal("16.2 MB /16.2 MB", GameRun.Text("ProgressBar_Parent/Asset_Size"));
        Host.RunSeconds(0.2f);
        Assert.True(GameRun.Shown("Installed"));
        Assert.True(File.Exists(LocalBundle("engine4")));

        GameRun.Click("back");                         // the list shows it installed
        Assert.Equal("INSTALLED", GameRun.Text("engine4/Model_Status"));
        GameRun.Click("back");
        GameRun.Click("Drive");
        GameRun.Click("Custom");
        Host.RunSeconds(1);
        GameRun.Click("engineButton4");
        // The installed engine can now be chosen on the Custom drive screen.
        Assert.Equal("Select", GameRun.Text("BottomBar/select/label"));

        GameRun.Click("back");
        GameRun.Click("back");
        GameRun.Click("Store");
        GameRun.Click("engine4");
        GameRun.Click("Delete");
        Assert.True(GameRun.Shown("Install"));
        Assert.False(File.Exists(LocalBundle("engine4")));
        GameRun.Click("back");
        Assert.Equal("FREE", GameRun.Text("engine4/Model_Status"));
    }

    [Fact]
    public void M14_DownloadCountIsShownInThousands()
    {
        GameRun.StartMenu();
        string data = Path.Combine(GameRun.DataDir, "server");
        Directory.CreateDirectory(data);
        // Key "3" belongs to the engine3 row; 5000 downloads are shown as "5K".
        File.WriteAllText(Path.Combine(data, "downloads.json"), "{\"3\": 5000}");
        using (new OtherServer(Bundles))
        {
            GameRun.Click("Store");
            GameRun.Click("engine3");
            Host.RunFrame();
            Assert.Equal("5K", GameRun.Text("Download_Count"));
        }
    }

    [Fact]
    public void M15_LevelMissingTwoAssetsDownloadsBothOneAfterAnother()
    {
        GameRun.StartMenu();
        GameRun.Click("Career");
        GameRun.Click("select");
        Host.RunSeconds(1);
        GameRun.Click("LEVELS3");                      // needs engine 4 and the Hill Line
        Host.RunSeconds(1);
        GameRun.Click("select");
        Assert.Equal("LAKESIDE FLYER", GameRun.Text("DownloadList 1/Model_Name"));
        Assert.Equal("Hill Line", GameRun.Text("DownloadList 2/Model_Name"));

        GameRun.Click("DownloadAll");
        // Only the first row has started: the second stays FREE until the first is installed.
        Assert.Equal("0%", GameRun.Text("DownloadList 1/Progress Bar/ProgressPercentage"));
        Assert.Equal("FREE", GameRun.Text("DownloadList 2/Model_Status0"));
        Host.RunSeconds(0.1f);
        Assert.Equal("INSTALLED", GameRun.Text("DownloadList 1/Model_Status0"));
        // After 0.1 s the first row is installed but the route file is not there yet; another 0.2
        // s brings the second.
        Assert.False(File.Exists(LocalBundle("route1")));
        Host.RunSeconds(0.2f);
        Assert.Equal("INSTALLED", GameRun.Text("DownloadList 2/Model_Status0"));
        Assert.True(File.Exists(LocalBundle("engine4")));
        Assert.True(File.Exists(LocalBundle("route1")));
    }

    [Fact]
    public void M16_CheckTwoDaysLaterShowsBadgeAndUpdateInstallsNewerVersion()
    {
        GameRun.StartMenu();
        InstallFromStore("engine4");
        // A copy of the bundle folder in which engine 4 is version 2 and its top_speed is 170
        // instead of 160.
        string newer = Path.Combine(GameRun.DataDir, "newer");  // the server with engine 4 at version 2
        Directory.CreateDirectory(newer);
        foreach (string f in Directory.GetFiles(Bundles)) File.Copy(f, Path.Combine(newer, Path.GetFileName(f)));
        Replace(Path.Combine(newer, "gameinfo.json"), "\"version\": 1, \"asset_name\": \"engineinfo\"", "\"version\": 2, \"asset_name\": \"engineinfo\"");
        Replace(Path.Combine(newer, "engineinfo.json"), "\"version\": 1, \"asset_name\": \"engine4\"", "\"version\": 2, \"asset_name\": \"engine4\"");
        Replace(Path.Combine(newer, "engine4.json"), "\"top_speed\": 160", "\"top_speed\": 170");
        TimeCalculation last = new TimeCalculation();
        // Dates the last update check three days back, so the restarted menu checks again and
        // shows the badge.
        last.storedTime = DateTime.Now.AddDays(-3);
        PlayerPrefs.SetString("stored_time", last.Serialize(last));
        PlayerPrefs.Save();

        using (new OtherServer(newer))
        {
            // Restarts the menu but keeps the installed engine 4 and the prefs that were just
            // saved.
            GameRun.StartMenu(keepData: true);
            Assert.Equal("1", GameRun.Text("StoreCount/count"));
            Assert.Equal(2, MenuITS.allAssetManager.GetAssetFromID(4).version);
            GameRun.Click("Store");
            Assert.Equal("UPDATE", GameRun.Text("engine4/Model_Status"));
            GameRun.Click("engine4");
            GameRun.Click("Update");
            Host.RunSeconds(0.2f);
        }
        // Checked after the using block, once GAME_SERVER points at the usual server again.
        Assert.True(GameRun.Shown("Installed"));
        Assert.Equal(0, PlayerPrefs.GetInt("AssetState4"));
        // The new top_speed in the installed file shows that the version 2 bundle replaced the old
        // one.
        Assert.Contains("\"top_speed\": 170", File.ReadAllText(LocalBundle("engine4")));
    }

    static void Replace(string file, string from, string to)
    {
        string s = File.ReadAllText(file);
        // If the expected text is missing, the test fails here; otherwise the newer server would
        // serve unchanged content.
        Assert.Contains(from, s);
        File.WriteAllText(file, s.Replace(from, to));
    }

    [Fact]
    public void M14_InstallWithServerStoppedTellsThePlayerAndFailsCleanly()
    {
        GameRun.Fresh();                               // the test server runs, so it does not take GAME_SERVER back
        using (new OtherServer(null))
        {
            GameRun.StartMenu();                       // the update check fails too; the menus work
            // With nothing listening on the port, the install ends in a toast; Printed collects
            // the output written while the action runs.
            Assert.Contains("[Toast] Our servers might be Busy", GameRun.Printed(() => InstallFromStore("engine3")));
            Assert.True(GameRun.Shown("Install"));
            Assert.False(GameRun.Shown("Installed"));
            // A failed download must not leave the asset counted as local.
            Assert.False(MenuITS.assetBundleDownload.checkIfLocal(MenuITS.allAssetManager.GetAssetFromID(3)));
            GameRun.Click("back");
            Assert.Equal("FREE", GameRun.Text("engine3/Model_Status"));

            GameRun.Click("back");                     // the download list of a level gives the row back too
            GameRun.Click("Career");
            GameRun.Click("select");
            Host.RunSeconds(1);
            GameRun.Click("LEVELS3");
            Host.RunSeconds(1);
            GameRun.Click("select");
            GameRun.Click("DownloadAll");
            Host.RunSeconds(0.2f);
            // The level's download list also returns its first row to FREE and shows the
            // DownloadAll button again.
            Assert.Equal("FREE", GameRun.Text("DownloadList 1/Model_Status0"));
            Assert.True(GameRun.Shown("DownloadAll"));
        }
    }
}
