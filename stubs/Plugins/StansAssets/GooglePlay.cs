// Stand-in for Stan's Assets Google Play sign-in and saved games (GooglePlayConnection, GooglePlaySavedGamesManager and their result types); snapshots are files in GAME_CLOUD_DIR, reached only while signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayResult : SA.Common.Models.Result
{
    public GooglePlayResult(bool succeeded) : base(succeeded) { }
}

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
}

public class GP_SnapshotMeta
{
    public string Title, Description;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta = new GP_SnapshotMeta();
    public string stringData;
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    public GP_Snapshot Snapshot;
    public GP_SpanshotLoadResult(bool succeeded, GP_Snapshot snapshot) : base(succeeded) { Snapshot = snapshot; }
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    // Sign-in always succeeds here.
    public void Connect()
    {
        State = GPConnectionState.STATE_CONNECTED;
        Console.WriteLine("[GooglePlay] Connect: connected");
        if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
    }

    public void Disconnect()
    {
        State = GPConnectionState.STATE_DISCONNECTED;
        Console.WriteLine("[GooglePlay] Disconnect");
    }
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
    public static event Action ActionNewGameSaveRequest;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;

    public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

    class SnapshotFile
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Data { get; set; }
    }

    // The cloud folder: GAME_CLOUD_DIR, else "CloudSaves" under the working directory (apart from the device data).
    public static string CloudDir
    {
        get
        {
            string dir = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
            return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "CloudSaves") : dir;
        }
    }

    static string PathOf(string name)
    {
        return Path.Combine(CloudDir, "snapshot_" + Uri.EscapeDataString(name ?? "") + ".json");
    }

    // One printable line: line breaks flattened, long text cut.
    static string Short(string text)
    {
        text = (text ?? "").Replace("\r", " ").Replace("\n", " ");
        return text.Length > 80 ? text.Substring(0, 80) + "..." : text;
    }

    static GP_Snapshot ToSnapshot(SnapshotFile f)
    {
        GP_Snapshot s = new GP_Snapshot { stringData = f.Data };
        s.meta.Title = f.Title; s.meta.Description = f.Description;
        return s;
    }

    // Saved games answer only a signed-in player, as on a device.
    static bool SignedIn(string call)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) return true;
        Console.WriteLine("[SavedGames] " + call + " failed: not signed in");
        return false;
    }

    /// <summary>
    /// The coverImage and playedTime arguments are ignored here, while the plug-in passes them to
    /// Google Play Games as snapshot metadata.
    /// </summary>
    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
    {
        GP_SpanshotLoadResult result;
        if (!SignedIn("save")) result = new GP_SpanshotLoadResult(false, null);
        else try
        {
            SnapshotFile f = new SnapshotFile { Title = name ?? "", Description = description, Data = data };
            Directory.CreateDirectory(CloudDir);
            // The snapshot becomes a local JSON file named after the escaped title, rather than an
            // upload to the Google Play Games cloud, so a second save under the same name
            // overwrites the first file.
            File.WriteAllText(PathOf(name), JsonSerializer.Serialize(f));
            Console.WriteLine("[SavedGames] saved '" + f.Title + "' description '" + Short(description) + "' data '" + Short(data) + "'");
            result = new GP_SpanshotLoadResult(true, ToSnapshot(f));
        }
        catch (Exception e)
        {
            Console.WriteLine("[SavedGames] save failed: " + e.Message);
            result = new GP_SpanshotLoadResult(false, null);
        }
        if (ActionGameSaveResult != null) ActionGameSaveResult(result);
    }

    // Lists the cloud folder, newest first.
    public void LoadAvailableSavedGames()
    {
        AvailableGameSaves = new List<GP_SnapshotMeta>();
        bool ok = SignedIn("listing");
        try
        {
            if (ok && Directory.Exists(CloudDir))
                foreach (FileInfo fi in new DirectoryInfo(CloudDir).GetFiles("snapshot_*.json").OrderByDescending(x => x.LastWriteTimeUtc).ThenBy(x => x.Name, StringComparer.Ordinal))
                    AvailableGameSaves.Add(ToSnapshot(JsonSerializer.Deserialize<SnapshotFile>(File.ReadAllText(fi.FullName))).meta);
        }
        catch (Exception e)
        {
            Console.WriteLine("[SavedGames] listing failed: " + e.Message);
            ok = false;
        }
        Console.WriteLine("[SavedGames] " + AvailableGameSaves.Count + " saved game(s)" + string.Concat(AvailableGameSaves.Select(m => " '" + m.Title + "'")));
        if (ActionAvailableGameSavesLoaded != null) ActionAvailableGameSavesLoaded(new GooglePlayResult(ok));
    }

    public void LoadSpanshotByName(string name)
    {
        GP_SpanshotLoadResult result;
        if (!SignedIn("load")) result = new GP_SpanshotLoadResult(false, null);
        else try
        {
            SnapshotFile f = JsonSerializer.Deserialize<SnapshotFile>(File.ReadAllText(PathOf(name)));
            Console.WriteLine("[SavedGames] loaded '" + f.Title + "' description '" + Short(f.Description) + "'");
            result = new GP_SpanshotLoadResult(true, ToSnapshot(f));
        }
        catch (Exception e)
        {
            Console.WriteLine("[SavedGames] load of '" + name + "' failed: " + e.Message);
            result = new GP_SpanshotLoadResult(false, null);
        }
        if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result);
    }
}
