/*
 * Drives the game through its menus and HUD as a player would, checking station stops, penalties
 * and failed career runs, the driver's side buttons, the end of a career level, pausing and
 * screenshots. The shared list seen holds each distinct driver message that Until noticed while
 * polling frames, so a test can ask later whether a message showed even after it was replaced.
 * Drive and BeginCareerLevel clear it before each run. Each fact starts a run, either directly in
 * drive mode or from the career menu. It then moves the levers by dragging their colliders and
 * waits on game conditions with a limit in game seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// T6-T11 and the rules they rest on: stops at stations, penalties and failed runs, the driver's buttons, the end of a
// career level, pause and screenshot; driven from the menus with the HUD levers and buttons, as a player does.
public class DrivingRulesTests
{
    // The driver's messages shown so far, in order (each is shown for 3 s of game time).
    static List<string> seen = new List<string>();

    /// <summary>
    /// The text now in the player's message box. An empty string means nothing is showing, and
    /// Until records nothing then.
    /// </summary>
    static string Message { get { return TrackRun.Player.messageSystem.messageText.text; } }

    // Frames until the condition holds, noting every message that shows meanwhile.
    static bool Until(Func<bool> done, float seconds)
    {
        // Wraps done so that each time RunUntil asks, the current message is recorded before done
        // is tested; the bool returned is RunUntil's own.
        return TrackRun.RunUntil(() =>
        {
            // A message is added only when it differs from the last one recorded, so text held
            // over many frames appears once, while the same text shown again after another message
            // is added again. While Game.playerTrainManager is unset, nothing is read.
            if (Game.playerTrainManager != null && Message != "" && (seen.Count == 0 || seen.Last() != Message)) seen.Add(Message);
            return done();
        }, seconds);
    }

    /// <summary>
    /// Succeeds once the message has been recorded at any point since seen was last cleared, not
    /// only if it is showing now, so a message shown before this call also counts.
    /// </summary>
    static bool Shows(string message, float seconds) { return Until(() => seen.Contains(message), seconds); }

    /// <summary>
    /// The condition is never true, so this only advances the given game seconds while still
    /// recording messages.
    /// </summary>
    static void Wait(float seconds) { Until(() => false, seconds); }

    // Until the levers show again after a stop (doors closed, route known).
    static bool Boarded() { return Until(() => Game.inputController.accbrakecontrols.accCollider.activeInHierarchy && TrackRun.Train.pathFinder.selected_path != null, 120); }

    // Career, the first chapter, a level of it, Begin; back once the levers show. passed: levels already passed on this
    // device, as the end of their runs stores them.
    static void BeginCareerLevel(int level, int passed = 0)
    {
        // Cleared before the menus load, so messages from an earlier run cannot satisfy Shows.
        seen.Clear();
        GameRun.StartMenu();
        // Runs after the fresh start has replaced the data folder but before Career is tapped. For
        // example, passed 1 sets ChapterLevelSucess00 and ChapterLevelUnlock01; the keys are the
        // chapter digit 0 followed by a 0-based level index.
        for (int i = 0; i < passed; i++)
        {
            PlayerPrefs.SetInt("ChapterLevelSucess0" + i, 1);
            PlayerPrefs.SetInt("ChapterLevelUnlock0" + (i + 1), 1);
        }
        GameRun.Click("Career");
        GameRun.Click("select");
        Host.RunSeconds(1);
        // level is the 1-based button number. T9 starts LEVELS2 and then finds its success stored
        // under index 1.
        GameRun.Click("LEVELS" + level);
        Host.RunSeconds(1);
        GameRun.Click("select");
        TrackRun.WaitForDrive();
    }

    // Drive mode with the brake lever shown.
    static void Drive(string from = "Palm Bay", string to = "Fort Halt")
    {
        seen.Clear();
        // The stations default to a run from Palm Bay to Fort Halt.
        TrackRun.Drive(from, to, gameplayOn: new[] { 0 });
    }

    /// <summary>
    /// Reads the Value text of one row of the end-of-run report, such as Penalty or Total; callers
    /// compare it as a string or parse it as an int.
    /// </summary>
    static string Report(string row) { return GameRun.Text("ReportMenu/Panel/Container/" + row + "/Value"); }


    /// <summary>
    /// Covers a whole station stop (door side, passengers, score, next target), then the junction
    /// route and the comfort cost of taking it too fast.
    /// </summary>
    [Fact]
    public void T6StopInThePlatformWindowOpensThePlatformSideDoorsMovesPassengersScoresAndSetsTheNextTarget()
    {
        Drive("Palm Bay", "Riverside Junction");
        TrackRun.RestartUntilATrainWaitsToReturn();     // it stands at Riverside Junction Up
        // Three stations are chosen; after the stop at Fort Halt the train's target becomes index
        // 2.
        Assert.Equal(new[] { 0, 1, 2 }, Game.gameData.stationid);
        Assert.All(TrackRun.Player.rightdoors, d => Assert.Equal(180f, d.transform.localEulerAngles.z));   // right doors shut
        TrackRun.Drag("accCollider", 130);
        Assert.True(Shows("APPROACHING STATION:\tFORT HALT", 120));
        TrackRun.DriveToStation();
        // Absolute distance to track item 2 at the halt, kept to recompute the accuracy points
        // below.
        float off = Mathf.Abs(TrackRun.Player.dist_to_trackitem[2]);
        Assert.True(Shows("REACHED:\tFORT HALT", 2));
        Wait(3);

        Assert.Equal(DoorState.open, TrackRun.Player.doorState);
        // The open angle depends on a door's swing: clockwise doors end at 270 degrees, the others
        // at 90. The left doors stay at 0.
        Assert.All(TrackRun.Player.rightdoors, d => Assert.Equal(d.GetComponent<DoorScript>().clockwise ? 270f : 90f, d.transform.localEulerAngles.z));   // Fort Halt Up: platform on the right
        Assert.All(TrackRun.Player.leftdoors, d => Assert.Equal(0f, d.transform.localEulerAngles.z));
        HumanMovement[] walking = UnityEngine.Object.FindObjectsOfType<HumanMovement>().Where(h => h.playingAnim == "walk").ToArray();
        Assert.Contains(walking, h => h.target.name.StartsWith("right_door"));                               // boarding
        Assert.Contains(walking, h => h.target.transform.parent.name == "people");                           // getting off
        ScoreManager score = TrackRun.Player.scoremanager;
        Assert.Equal(1, score.stationsStopped);
        // Accuracy remaps the stop distance from the range 0..30 onto 100..0. Both sides are
        // truncated to int, so fractions cannot make the comparison fail.
        Assert.Equal((int)AccBrakeControls.Remap(off, 0, 30, 100, 0), (int)score.stopAccuracyPoints);
        Assert.Equal(2, TrackRun.Train.target_station);

        Assert.True(Boarded());
        Assert.True(Until(() => TrackRun.Player.rightdoors.All(d => d.transform.localEulerAngles.z == 180f), 2));   // shut again
        Assert.Equal("Riverside Junction Branch", TrackRun.Train.pathFinder.selected_path.path.Last().name);
        Assert.Contains("PASSENGERS BOARDED: PROCEED", seen);
        Assert.Contains("JUNCTION AHEAD", seen);

        // The switch to the branch (limit 40) taken faster costs comfort (T7).
        TrackRun.Drag("brakeCollider", -400);
        // The brake is released first; throttle 150 then carries the train past 40 by the time it
        // is on the connecting spline.
        TrackRun.Drag("accCollider", 150);
        Assert.True(Until(() => TrackRun.Train.is_connecting_spline, 60));
        Assert.True(PlayerTrainManager.speed > 40f);
        // Two below the 100 comfort that the clean run in T9 reports.
        Assert.Equal(98, score.comfort);
    }

    [Fact]
    public void DoorsStillOpeningWhenBoardingEndsShutOnASlowDevice()
    {
        // A device of 4 frames a second: the doors swing 2 degrees a frame, so they are still opening when the 10 s of
        // boarding at Palm Bay (platform on the left) end; they turn back and shut.
        seen.Clear();
        // The frame rate is set through the onEngine hook of the drive start, so boarding at the
        // first station already runs at 4 frames a second.
        TrackRun.Drive(onEngine: () => Program.Run("fps 4"));
        Assert.True(Until(() => TrackRun.Player.leftdoors.All(d => d.transform.localEulerAngles.z == 0f), 10));
    }

    [Fact]
    public void StopShortOfThePlatformWindowKeepsTheDoorsShutUntilTheTrainStandsInsideIt()
    {
        Drive();
        // Stopping 40 short leaves the train more than 30 from the stop point, outside the window,
        // so the doors stay shut and alert 4 keeps its first colour.
        TrackRun.DriveToStation(40f);
        Host.RunSeconds(3);
        Assert.True(TrackRun.Player.dist_to_trackitem[2] > 30f, "stopped " + TrackRun.Player.dist_to_trackitem[2]);
        Assert.Equal(DoorState.close, TrackRun.Player.doorState);
        Assert.Equal(new Color32(255, 209, 0, 255), (Color32)Game.messagingSystem.alertText[4].color);

        TrackRun.Drag("brakeCollider", -400);
        TrackRun.Drag("accCollider", 40);
        // Light throttle with the brakes off until the distance drops under 25, where alert 4
        // changes colour; halting there opens the doors.
        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.dist_to_trackitem[2] < 25f, 60));
        Assert.Equal(new Color32(71, 216, 102, 255), (Color32)Game.messagingSystem.alertText[4].color);   // inside the window
        TrackRun.Halt();
        Host.RunSeconds(1);
        Assert.Equal(DoorState.open, TrackRun.Player.doorState);
    }

    [Fact]
    public void T7OverspeedAndAMissedStationArePenalisedAndTheJunctionAfterThemFailsTheCareerRun()
    {
        BeginCareerLevel(1);                           // Palm Bay to Fort Halt
        // Full throttle from the start of career level 1 both overspeeds and carries the train
        // past Fort Halt without stopping.
        TrackRun.Drag("accCollider", 150);
        Assert.True(Shows("OVERSPEEDING: SLOW DOWN", 60));
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Game.messagingSystem.alertText[3].color);
        Assert.True(Shows("STATION MISSED: SIMULATION FAILED", 200));

        // The missed station first costs a penalty, and only the later message ends the run.
        Assert.Contains("STATION MISSED: PENALTY", seen);
        Assert.Equal(GameState.gameover, TrackRun.Player.gameState);
        ScoreManager score = TrackRun.Player.scoremanager;
        Assert.Equal(1f, score.stationMissedPenalty);
        Assert.True(score.speedPenalty >= 1f);
        Assert.Equal("SIMULATIONS FAILED", GameRun.Text("Total/Label"));
        // The report penalty is the speed penalty plus 1 for the one missed station; for example,
        // a speed penalty of 2 shows "3".
        Assert.Equal((score.speedPenalty + 1).ToString(), Report("Penalty"));
        // A failed level stores no progress: all three keys read 0, which Unity's GetInt also
        // returns for a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("CareerFinished"));
        Assert.Equal(0, PlayerPrefs.GetInt("ChapterLevelSucess00"));
        Assert.Equal(0, PlayerPrefs.GetInt("ChapterLevelUnlock01"));
    }

    [Fact]
    public void BufferStopTouchedBelowTwentyOnlyStopsTheTrain()
    {
        Drive();
        // In reverse at throttle 20, the train runs back into the buffer stop slowly. Stopping
        // zeroes the throttle but keeps the game in play.
        GameRun.Click("FwdRev/Reverse");
        TrackRun.Drag("brakeCollider", -400);
        TrackRun.Drag("accCollider", 20);
        Assert.True(Shows("BUFFER STOP HIT: TRAIN STOPPED", 200));

        Assert.Equal(0f, PlayerTrainManager.speed);
        Assert.Equal("0%", GameRun.Text("MessagingSystem/Throttle"));
        Assert.Equal(GameState.playing, TrackRun.Player.gameState);
    }

    [Fact]
    public void T8EmergencyBrakeDirectionPanelAtAHaltAndTheCabinAndHeadLights()
    {
        Drive();
        Assert.True(GameRun.Shown("FwdRev"));
        TrackRun.Drag("accCollider", 150);
        Assert.True(Until(() => PlayerTrainManager.speed > 25f, 60));
        // The direction panel is hidden once the speed passes 25. It shows again only one frame
        // after the train stands at 0.
        Assert.False(GameRun.Shown("FwdRev"));

        GameRun.Click("EmergencyBrake");
        // The emergency brake cuts the throttle to 0% at once, before the train has slowed.
        Assert.Equal("0%", GameRun.Text("MessagingSystem/Throttle"));
        Assert.True(Shows("EMERGENCY BRAKE APPLIED", 1));
        Assert.True(Until(() => PlayerTrainManager.speed == 0f, 6));
        Host.RunFrame();
        Assert.True(GameRun.Shown("FwdRev/Reverse"));
        TrackRun.Drag("brakeCollider", -400);
        TrackRun.Drag("accCollider", 20);
        Assert.Equal("6%", GameRun.Text("MessagingSystem/Throttle"));     // the next drag starts from the cut throttle

        GameRun.Click("CabinLight");
        GameRun.Click("HeadLight");
        Assert.True(CameraControls.cabinLight.activeSelf);
        Assert.True(CameraControls.headLight.activeSelf && CameraControls.ultralightBeam.activeSelf);
        // Button images mark state by colour; switching CabinLight off returns its image to full
        // white.
        Assert.Equal(new Color32(29, 206, 59, 255), (Color32)Program.Component<Image>("SideButtons/HeadLight").color);
        GameRun.Click("CabinLight");
        Assert.False(CameraControls.cabinLight.activeSelf);
        Assert.Equal(new Color32(255, 255, 255, 255), (Color32)Program.Component<Image>("SideButtons/CabinLight").color);
    }

    [Fact]
    public void T9LastStationEndsTheCareerLevelWithScoreExperienceAndRewardSavesProgressAndTheMenuShowsTheNextLevel()
    {
        BeginCareerLevel(2, passed: 1);                // Riverside Junction, Fort Halt, Palm Bay; unlocks an engine
        TrackRun.DriveToStation();
        // The middle station loads goods; Boarded then waits for the levers and the next route.
        Assert.True(Shows("LOADING GOODS", 5));
        Assert.True(Boarded());
        // Releases the brake left on from the stop before driving the last leg.
        TrackRun.Drag("brakeCollider", -400);
        TrackRun.DriveToStation();
        Assert.True(Shows("SIMULATION SUCCESSFUL", 2));
        Host.RunSeconds(1);

        Assert.Equal(GameState.gameover, TrackRun.Player.gameState);
        Assert.Equal("SIMULATIONS COMPLETED", GameRun.Text("Total/Label"));
        int mission = int.Parse(Report("Mission")), comfort = int.Parse(Report("Comfort")), accuracy = int.Parse(Report("Accuracy"));
        int penalty = int.Parse(Report("Penalty")), experience = int.Parse(Report("Total"));
        Assert.Equal(300, mission);                    // three stations
        Assert.Equal(100, comfort);
        Assert.Equal((int)(TrackRun.Player.scoremanager.stopAccuracyPoints / 2), accuracy);
        // Experience is mission minus penalty plus comfort plus accuracy, where accuracy is half
        // the stop accuracy points, truncated. For example, 90 points give 45, and 300 - 0 + 100 +
        // 45 = 445.
        Assert.Equal(mission - penalty + comfort + accuracy, experience);
        Assert.Equal("SUMMIT ELECTRIC", GameRun.Text("CareerDetails/Model_Name"));
        Assert.Equal("ENGINE", GameRun.Text("CareerDetails/Category_Name"));
        Assert.Equal("Unlocked", GameRun.Text("CareerDetails/Model_Status"));
        Assert.Equal(experience, PlayerPrefs.GetInt("ExperiencePoints"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChapterLevelSucess01"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChapterLevelUnlock02"));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerFinished"));
        SavedData saved = (SavedData)new SavedData().DeSerialize(PlayerPrefs.GetString("ChapterComplete"));
        Assert.Equal(1, saved.chapterClass[0].chapterLevels);      // the highest level passed in chapter 1

        // OK leads back to level selection with level 2 selected and level 3 at full alpha.
        GameRun.Click("ReportMenu/Panel/OK");
        Host.RunSeconds(3);
        Assert.True(GameRun.Shown("mainCanvas"));                // the menu scene
        Assert.Equal(MenuType.CareerLevelSelection, MenuITS.uiManager.currentMenu);
        Assert.True(Program.Component<Toggle>("LEVELS2/Toggle").isOn);
        Assert.Equal(1f, Program.Component<Image>("LEVELS3").color.a);   // no longer dimmed
    }

    [Fact]
    public void T10PauseStopsGameTimeResumeGoesOnRestartBeginsAgainAndExitLeavesForTheMenu()
    {
        Drive();
        TrackRun.Drag("accCollider", 150);
        // Eight seconds at full throttle, so the train is moving when paused.
        Host.RunSeconds(8);
        GameRun.Click("PauseButton");
        float position = TrackRun.Train.current_position;
        string speed = GameRun.Text("SpeedGroup/Speed");
        Host.RunSeconds(5);
        Assert.Equal(0f, Time.timeScale);
        // With timeScale at 0, neither the position nor the speed text changes over five seconds.
        Assert.Equal(position, TrackRun.Train.current_position);
        Assert.Equal(speed, GameRun.Text("SpeedGroup/Speed"));

        GameRun.Click("Resume");
        Host.RunSeconds(1);
        Assert.False(GameRun.Shown("Resume"));
        Assert.True(TrackRun.Train.current_position > position);

        GameRun.Click("PauseButton");
        GameRun.Click("Restart");
        // Restart reloads the run. After two frames and WaitForDrive, the train is back at
        // position 332 with speed text 0 and timeScale at 1.
        Host.RunFrames(2);
        TrackRun.WaitForDrive();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(332f, TrackRun.Train.current_position);
        Assert.Equal("0", GameRun.Text("SpeedGroup/Speed"));

        GameRun.Click("PauseButton");
        GameRun.Click("Exit");
        Host.RunSeconds(3);
        Assert.True(GameRun.Shown("mainCanvas"));                // the menu scene
        // After Exit the menu scene runs with timeScale back at 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameRun.Shown("Career"));
    }

    [Fact]
    public void T11ScreenshotFromThePauseMenuIsSavedToTheGalleryAndShared()
    {
        Drive();
        GameRun.Click("PauseButton");
        GameRun.Click("Screenshot");
        // One frame after Screenshot, the pause menu is gone and the captured picture, 1280 wide,
        // is shown.
        Host.RunFrame();
        Assert.False(GameRun.Shown("Resume"));
        Assert.Equal(1280f, Program.Component<Image>("Frame/Picture/Image").sprite.texture.width);

        // The plug-in call printed on Save names a 1280x720 image.
        Assert.Contains("[Gallery] SaveImageToGalalry image 1280x720", GameRun.Printed(() => GameRun.Click("Save")));
        string shared = GameRun.Printed(() => GameRun.Click("Share"));
        Assert.Contains("[Share] 'Share' 'Driving HARBOUR DIESEL in ", shared);
        Assert.DoesNotContain("[Gallery]", shared);      // saved once already
        // Game time stays frozen while the frame is shown; Cancel closes it and sets timeScale
        // back to 1.
        Assert.Equal(0f, Time.timeScale);
        GameRun.Click("Cancel");
        Assert.False(GameRun.Shown("Frame/Buttons"));
        Assert.Equal(1f, Time.timeScale);
    }
}
