// Stand-in for UnityEngine.Application (Unity engine): data path, URLs, quit, level loading, frame rate, reachability.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath;
        internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // GAME_DATA_DIR, else a PlayerData folder under the working directory; created on first use.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData") : env);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        // Frame length is 1 / targetFrameRate seconds (30 frames a second when unset), no shorter than the device manages (Host.DeviceFrameRate).
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return reachability; } }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            Host.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }

        public static void LoadLevel(int index) { Host.RequestLoad(null, index); }
        public static void LoadLevel(string name) { Host.RequestLoad(name, -1); }

        internal static void Reset()
        {
            dataPath = null;
            targetFrameRate = -1;
            reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
