using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Track-scene helpers for the track tests: the player's way into a run (menus, loading screen) and the driving done with
// the Player's own drag command on the HUD levers.
public static class TrackRun
{
    public static PlayerTrainManager Player { get { return Game.playerTrainManager; } }
    public static TrainController Train { get { return Game.playerTrainManager.trainController; } }

    // Runs frames until the condition holds; false when the game time runs out first.
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 30; i++)
        {
            if (done()) return true;
            Host.RunFrame();
        }
        return done();
    }

    // Drive mode: the gameplay switches given turned on in the settings, the first engine and coach (onEngine/onCoach may
    // change them on their screens), the trip picked by city names, morning and clear weather; a route not yet on the
    // device is installed from the store first. Returns once the levers show (boarded, route known).
    public static void Drive(string from = "Palm Bay", string to = "Fort Halt", int[] gameplayOn = null, Action onEngine = null, Action onCoach = null)
    {
        GameRun.StartMenu();
        if (gameplayOn != null)
        {
            GameRun.Click("Settings");
            GameRun.Click("GamePlay");
            foreach (int i in gameplayOn) GameRun.Click("gameplay" + i + "/On");
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames(2);
        }
        GameRun.Click("Drive");
        GameRun.Click("Custom");
        if (onEngine != null) onEngine();
        GameRun.Click("BottomBar/select");
        if (GameRun.Text("BottomBar/bottomBarText") == "COACH SELECTION")
        {
            if (onCoach != null) onCoach();
            GameRun.Click("BottomBar/select");
        }
        Pick("From", from);
        Pick("To", to);
        if (GameRun.Text("BottomBar/select/label") == "Download")
        {
            GameRun.Click("BottomBar/select");
            GameRun.Click("Install");
            RunUntil(() => GameRun.Shown("Delete"), 10);
            GameRun.Click("TopBar/back");
        }
        GameRun.Click("BottomBar/select");
        GameRun.Click("time/Morning");
        GameRun.Click("weather/Clear");
        GameRun.Click("BottomBar/select");
        WaitForDrive();
    }

    static void Pick(string dropdown, string city)
    {
        int i = Program.Component<Dropdown>(dropdown).options.FindIndex(o => o.text == city);
        if (i < 0) throw new Exception(city + " is not in " + dropdown);
        Program.Run("select " + dropdown + " " + i);
    }

    // Until the HUD levers show (doors closed, route known).
    public static void WaitForDrive()
    {
        if (!RunUntil(() => Game.playerTrainManager != null && Game.inputController != null && Train != null
                && Game.inputController.accbrakecontrols.accCollider.activeInHierarchy && Train.pathFinder.selected_path != null, 120))
            throw new Exception("the train never got ready to drive");
    }

    // Each start draws the other trains anew: Pause, Restart and the levers again, until a train waits at Riverside
    // Junction's Up or Branch platform to go back towards Fort Halt (at most `starts` starts). Returns that train.
    public static TrainController RestartUntilATrainWaitsToReturn(int starts = 10)
    {
        Func<TrainController> back = () => Game.AITrains.Where(g => g != null).Select(g => g.GetComponent<TrainController>())
            .FirstOrDefault(t => t.current_track.name != "Down" && t.direction == Direction.backward);
        for (int i = 0; i < starts && back() == null; i++)
        {
            GameRun.Click("PauseButton");
            GameRun.Click("Restart");
            Host.RunFrames(2);
            WaitForDrive();
        }
        if (back() == null) throw new Exception("no start put a train at Riverside Junction to go back");
        return back();
    }

    // Palm Bay to Riverside Junction with the Fort Halt stop, leaving Palm Bay 80 s late: by the Fort Halt stop the train
    // from Riverside Junction holds its way back over the crossover that the player's next leg needs, and the waiting
    // view opens.
    public static void DriveToFortHaltBehindTheReturningTrain()
    {
        Drive("Palm Bay", "Riverside Junction");
        RestartUntilATrainWaitsToReturn();
        Host.RunSeconds(80);
        DriveToStation();
        if (!RunUntil(() => Game.renderCamScript.isRenderCamActive, 60)) throw new Exception("the waiting view never opened");
    }

    public static void Drag(string lever, float dy) { Program.Run("drag " + lever + " " + dy); }

    // Throttle open until the next stop is `margin` units beyond the braking distance, then throttle shut (and the brake
    // lever, when shown) until the train stands.
    public static void DriveToStation(float margin = 15f)
    {
        Drag("accCollider", 130);
        // Full brake (7 km/h a second) stops in 0.0146 v² track units.
        if (!RunUntil(() => Player.dist_to_trackitem[2] < margin + 0.0146f * PlayerTrainManager.speed * PlayerTrainManager.speed, 300))
            throw new Exception("the station never came near: " + Player.dist_to_trackitem[2]);
        Halt();
    }

    public static void Halt()
    {
        Drag("accCollider", -400);
        if (PlayerTrainManager.Accelsimple != 0) Drag("brakeCollider", 400);
        RunUntil(() => PlayerTrainManager.speed == 0f, 60);
    }

    public static int Number(string path) { return int.Parse(GameRun.Text(path)); }

    public static SignalState[] RouteSignals(TrainPathFinder pf)
    {
        return pf.selected_path.path.Where(t => t.trackItemType == TrackItemType.Signal).Select(t => t.GetComponent<SignalController>().state).ToArray();
    }
}
