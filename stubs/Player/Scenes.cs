// Stand-in for the game's Unity scenes (Unity host): builds each scene's root objects, the ones the game's code shows the
// scene holds; everything else comes from the game's code, its Resources and its bundles. Used by the Player and the tests.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const string Menu = "Menu";
    public const string TrackSet0 = "TrackSet0";
    public const string TrackSetServer = "TrackSet_Server";

    public static void Register()
    {
        Host.RegisterScene(Menu, 0, BuildMenu);
        Host.RegisterScene(TrackSet0, 1, BuildTrackSet0);
        Host.RegisterScene(TrackSetServer, 2, BuildTrackSetServer);
    }

    // Menu scene: the canvas the menus are put under, the main camera UIManager measures, and the boot object.
    static void BuildMenu()
    {
        Host.CreateRoot("Main Camera", typeof(Camera)).tag = "MainCamera";
        Host.CreateRoot("mainCanvas", typeof(RectTransform), typeof(Canvas));
        Host.CreateRoot("MenuInstantiator", typeof(MenuInstantiator));
    }

    // Built-in route (tier 0): the track roots, the terrain the instantiator hides, the route itself (Resources
    // "Routes/TrackSet0": tracks, switch, stations, speed limits, signals, TrackSet, weather) and the two starters.
    static void BuildTrackSet0()
    {
        BuildTrackRoots();
        Host.CreateRoot("cloning_lowdetail");
        Host.CreateRoot("medium_terrain");
        Object.Instantiate(Resources.Load("Routes/TrackSet0"));
        Host.CreateRootFromJson("{\"name\": \"GameController\", \"components\": [{\"type\": \"GameController\", \"fields\": {\"mainspline\": null}}]}");
        Host.CreateRootFromJson("{\"name\": \"Gameinstantiator\", \"components\": [{\"type\": \"Gameinstantiator\", \"fields\": {\"routeinfo\": null}}]}");
    }

    // Downloaded routes: the route bundle (with "Gamecontrol_ins") is placed by LoadRouteAssets.
    static void BuildTrackSetServer()
    {
        BuildTrackRoots();
        Host.CreateRootFromJson("{\"name\": \"LoadRouteAssets\", \"components\": [{\"type\": \"LoadRouteAssets\", \"fields\": {\"routeinfo\": null}}]}");
    }

    // The driver's messages of the MessageMenu, by number (MessageSystem.kind[n].phrase); 5 and 6 get the station's name.
    static readonly string[] Messages = {
        "", "SIGNAL AT CAUTION: BE READY TO STOP", "RED SIGNAL PASSED", "SIGNAL CLEAR", "", "REACHED", "APPROACHING STATION", "",
        "STATION MISSED: PENALTY", "STOPPED AT A RED SIGNAL: WAIT FOR CLEARANCE", "OVERSPEEDING: SLOW DOWN",
        "STATION MISSED: SIMULATION FAILED", "EMERGENCY BRAKE APPLIED", "BUFFER STOP HIT: SIMULATION FAILED",
        "", "", "", "", "", "", "", "", "SIMULATION SUCCESSFUL",
        "PASSENGERS BOARDING", "PASSENGERS BOARDED: PROCEED", "NO ROUTE YET: WAIT FOR THE SIGNAL", "", "JUNCTION AHEAD: SLOW DOWN",
        "LOADING GOODS", "JUNCTION AHEAD", "GOODS LOADED: PROCEED", "RED SIGNAL PASSED: SIMULATION FAILED", "BUFFER STOP HIT: TRAIN STOPPED" };

    // What every track scene holds: the track registry, crash handler, the canvas the loading screen moves under,
    // the message panel, the stop marker, the log line and the passengers.
    static void BuildTrackRoots()
    {
        Host.CreateRoot("TrackManager", typeof(TrackManager));
        Host.CreateRoot("CrashManager", typeof(CrashManager));
        Host.CreateRoot("Canvas", typeof(RectTransform), typeof(Canvas));
        Host.CreateRootFromJson("{\"name\": \"MessageMenu\", \"components\": [{\"type\": \"MessageSystem\", \"fields\": {\"messagePanel\": \"#messagePanel\", \"messageText\": \"#messagePanel/messageText\","
            + " \"kind\": [" + string.Join(", ", Messages.Select(m => "{\"phrase\": \"" + m + "\"}")) + "]}}],"
            + " \"children\": [{\"name\": \"messagePanel\", \"children\": [{\"name\": \"messageText\", \"components\": [{\"type\": \"Text\"}]}]}]}");
        Host.CreateRoot("Stopper");
        Host.CreateRoot("logtext", typeof(Text));
        Host.CreateRoot("PeopleManager", typeof(PeopleManager));
        Host.CreateRootFromJson("{\"name\": \"PeopleSample\", \"components\": [{\"type\": \"Animator\"}, {\"type\": \"HumanMovement\","
            + " \"fields\": {\"animator\": null, \"path\": null, \"target\": null, \"point\": null}}]}");
    }
}
