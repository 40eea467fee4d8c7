using System;
using UnityEngine;
using UnityEngine.UI;

// Track-scene helpers for the track tests: the player's ways into a run (menus, loading screen) and the driving done with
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

    // Main menu, optionally the gameplay switch that shows the brake lever, then Play now: the loading screen and the
    // built-in route's scene; returns once the levers are shown (the train has boarded and has its path).
    public static void QuickPlay(bool brakeLever = false)
    {
        GameRun.StartMenu();
        if (brakeLever) UseBrakeLever();
        GameRun.Click("PlayNow");
        WaitForDrive();
    }

    // Drive mode: the first engine and coach (onEngine/onCoach may change them on their screens), the trip picked by city
    // names, morning and clear weather; a route not yet on the device is downloaded from the store first.
    public static void Drive(string from = "Palm Bay", string to = "Fort Halt", bool brakeLever = false, Action onEngine = null, Action onCoach = null)
    {
        GameRun.StartMenu();
        if (brakeLever) UseBrakeLever();
        GameRun.Click("Drive");
        GameRun.Click("Custom");
        if (onEngine != null) onEngine();
        GameRun.Click("BottomBar/select");
        if (onCoach != null) onCoach();
        GameRun.Click("BottomBar/select");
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

    public static void UseBrakeLever()
    {
        GameRun.Click("Settings");
        GameRun.Click("GamePlay");
        GameRun.Click("gameplay0/On");
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(2);
    }

    // Until the HUD levers show (doors closed, route known).
    public static void WaitForDrive()
    {
        if (!RunUntil(() => Game.playerTrainManager != null && Game.inputController != null && Game.inputController.accbrakecontrols.accCollider.activeInHierarchy
                && Train != null && Train.pathFinder.selected_path != null, 120))
            throw new Exception("the train never got ready to drive");
    }

    public static void Drag(string lever, float dy) { Program.Run("drag " + lever + " " + dy); }

    // Drives on to the next stop of the run and halts inside the platform window (throttle back; brake lever when shown).
    public static void DriveToStation()
    {
        Drag("accCollider", 130);
        // Full brake (7 km/h a second) stops in 0.0146 v² track units.
        if (!RunUntil(() => Player.dist_to_trackitem[2] < 15f + 0.0146f * PlayerTrainManager.speed * PlayerTrainManager.speed, 300))
            throw new Exception("the station never came near: " + Player.dist_to_trackitem[2]);
        Drag("accCollider", -400);
        if (Game.inputController.accbrakecontrols.brakeCollider.activeInHierarchy && PlayerTrainManager.Accelsimple != 0)
            Drag("brakeCollider", 400);
        RunUntil(() => PlayerTrainManager.speed == 0f, 60);
    }
}
