// Stand-in for Stan's Assets Google Analytics (SA.Analytics.Google.Manager / Client) and AndroidGoogleAnalytics: records and prints each hit.
using System;
using System.Collections.Generic;

namespace SA.Analytics.Google
{
    public static class Manager
    {
        // Every hit sent, in order ("event category/action/label[/value]", "screen name", "view name"); read by the Player and tests.
        public static readonly List<string> Hits = new List<string>();
        public static readonly Client Client = new Client();

        public static void StartTracking()
        {
            Console.WriteLine("[Analytics] StartTracking");
        }

        internal static void Record(string hit)
        {
            Hits.Add(hit);
            Console.WriteLine("[Analytics] " + hit);
        }
    }

    public class Client
    {
        public void SendEventHit(string category, string action, string label = null, int? value = null, bool interactionHit = true)
        {
            Manager.Record("event " + category + "/" + action + "/" + label + (value.HasValue ? "/" + value.Value : ""));
        }

        public void SendScreenHit(string screenName)
        {
            Manager.Record("screen " + screenName);
        }
    }
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
    public void SendView(string view)
    {
        SA.Analytics.Google.Manager.Record("view " + view);
    }
}
