/*
 * Tests that drive the game end to end: each test starts a run with TrackRun.Drive, optionally
 * naming the start and destination stations or menu choices, and then advances time with
 * Host.RunSeconds or RunFrame. Waits that depend on other trains or the route use
 * TrackRun.RunUntil, which takes a condition and a limit and returns whether the condition came
 * true. The tests read shared static game state (Game, GameController, PlayerTrainManager)
 * together with scene objects and HUD texts. They check the route registry, the path finder's
 * reservations and signals, the shown speed and distances, and how the run ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// T1-T5, T17 and the path rules: the track scene, reached from the menus through the loading screen and driven with the
// HUD levers (the Player's drag command).
public class TrackTests
{
    /// <summary>
    /// Returns the path finder of the train whose controller is on the named track within 5 units
    /// of the given position, so TrainAt("Up", 332f) matches a train at 330 but not one at 338;
    /// First throws when no train matches, so the test fails at this point.
    /// </summary>
    static TrainPathFinder TrainAt(string track, float position)
    {
        return Object.FindObjectsOfType<TrainPathFinder>().First(p => p.GetComponent<TrainController>().current_track.name == track
            && Mathf.Abs(p.GetComponent<TrainController>().current_position - position) < 5f);
    }

    [Fact]
    public void T1LoadingScreenLoadsRouteWithHudCamerasSkyAndTrackRegistry()
    {
        TrackRun.Drive();

        Assert.True(GameRun.Shown("cloning_lowdetail"));         // the built-in route's scene
        Assert.False(Game.loadingScreenMenu.activeSelf);
        Assert.Equal("GameScene", Game.inputController.transform.parent.name);
        Assert.Equal("GameScene", Game.messagingSystem.transform.parent.name);
        Assert.Equal("Main Camera(Clone)", Camera.main.name);
        Assert.Equal("sKY-01", GameObject.Find("Sky(Clone)").GetComponent<Renderer>().materials[0].mainTexture.name);
        Assert.False(Game.weatherInitialiser.Rain.activeSelf);
        TrackManager tm = GameController.trackManager;
        // The registry keeps the tracks in this order, so index 0 below is the Up track.
        Assert.Equal(new[] { "Up", "Down", "Branch" }, tm.tracks.Select(t => t.name));
        var up = tm.tracks[0].track_items;
        Assert.Contains(up, t => t.name == "Fort Halt Up");
        // Pairs each item with the next one and passes only if positions never decrease; the
        // Contains check above ensures the list is not empty.
        Assert.True(up.Zip(up.Skip(1), (a, b) => a.track_position <= b.track_position).All(x => x));
        Assert.Equal(9, tm.platforms.Count);
        PlatformController palmBay = tm.platforms.First(p => p.name == "Palm Bay Up");
        // Sorting first makes the check independent of the order in which the targets are stored.
        Assert.Equal(new[] { 1, 2 }, palmBay.possible_targets_ids.OrderBy(i => i));
    }

    [Fact]
    public void T2TwoEnginesAndTheChosenCoachesStandAtTheStartPlatform()
    {
        // The callbacks run on the engine and coach menus; with the coach button clicked once, the
        // run must report five cars.
        TrackRun.Drive(onEngine: () => GameRun.Click("DoubleEngine/Toggle"), onCoach: () => GameRun.Click("CarsUp"));

        Assert.Equal(5, Game.gameData.number_of_cars);
        Assert.Equal("Palm Bay Up", Game.currentStation.name);
        Transform train = GameObject.Find("trainPlayer").transform;
        Assert.Equal(2, train.GetComponentsInChildren<TrainLength>().Count(m => m.CoachType == CoachModel.Enginemodel));
        Assert.Equal(5, train.GetComponentsInChildren<TrainLength>().Count(m => m.name == "SleeperCar(Clone)"));
        Assert.Equal(332f, TrackRun.Train.current_position);
        // Distances are taken from the walkers on the Up spline and sorted from front to back, so
        // the last value is the rearmost point, which must still be more than 20 units along the
        // track.
        float[] points = train.GetComponentsInChildren<SplineWalkerDistance>().Where(w => w.Spline.name == "Up").Select(w => w.Distance).OrderByDescending(d => d).ToArray();
        Assert.Equal(8, points.Length);
        Assert.True(points.Last() > 20f);
    }

    [Fact]
    public void T3PathToNextStationReservesTheSwitchSetsSignalsAndShowsPathFound()
    {
        TrackRun.Drive("Fort Halt", "Riverside Junction");

        TrainPathFinder pf = TrackRun.Train.pathFinder;
        Assert.Equal("Riverside Junction Up", pf.selected_path.path.Last().name);
        Assert.Equal(PathFinderState.full_path, pf.state);
        ConnectingTrack sw = GameObject.Find("Junction Switch").GetComponent<ConnectingTrack>();
        Assert.Equal("player", sw.subscription[0].train.name);
        Assert.False(sw.switchTracks);
        // The route's signals are listed in path order: the first two are clear and the last shows
        // caution.
        Assert.Equal(new[] { SignalState.Green, SignalState.Green, SignalState.Yellow }, TrackRun.RouteSignals(pf));
        Assert.Equal("PATH FOUND", GameRun.Text("StationGroup/PathFound"));
    }

    [Fact]
    public void T4LeversChangeSpeedShownInKmhAndMoveTheTrain()
    {
        TrackRun.Drive(gameplayOn: new[] { 0 });
        float start = TrackRun.Train.current_position;
        float modelStart = GameObject.Find("EngineModel(Clone)").transform.position.z;

        // A drag of 150 on the throttle lever is what the next assertions expect to show as 46%.
        TrackRun.Drag("accCollider", 150);
        Host.RunSeconds(15);
        Assert.Equal("46%", GameRun.Text("MessagingSystem/Throttle"));
        int kmh = TrackRun.Number("SpeedGroup/Speed");
        Assert.True(kmh > 20, "speed " + kmh);
        // The HUD shows the manager's speed rounded to a whole km/h.
        Assert.Equal(Mathf.RoundToInt(PlayerTrainManager.speed), kmh);
        Assert.Equal("KMPH", GameRun.Text("SpeedGroup/SpeedUnit"));
        Assert.True(TrackRun.Train.current_position > start + 50f);
        Assert.True(GameObject.Find("EngineModel(Clone)").transform.position.z > modelStart + 50f);

        // The throttle is pulled back by more than it was raised before braking, so no power
        // remains while the train stops.
        TrackRun.Drag("accCollider", -400);
        TrackRun.Drag("brakeCollider", 300);
        // The comparison is exact, so the speed must settle at exactly zero within the limit.
        Assert.True(TrackRun.RunUntil(() => PlayerTrainManager.speed == 0f, 15));
        Assert.Equal("0", GameRun.Text("SpeedGroup/Speed"));
    }

    [Fact]
    public void T4SpeedShownInMph()
    {
        TrackRun.Drive(gameplayOn: new[] { 4 });
        TrackRun.Drag("accCollider", 150);
        Host.RunSeconds(10);

        // 0.6214 converts km/h to mph, so a speed of 50 shows as 31.07, which rounds to 31.
        Assert.Equal(Mathf.RoundToInt(PlayerTrainManager.speed * 0.6214f), TrackRun.Number("SpeedGroup/Speed"));
        // The unit text includes a leading tab.
        Assert.Equal("\tMPH", GameRun.Text("SpeedGroup/SpeedUnit"));
    }

    [Fact]
    public void T5HudDistancesToSignalStationLimitAndJunctionFallAndShowTheSignalColour()
    {
        TrackRun.Drive("Riverside Junction", "Hill View");
        // The test waits for the first route signal to clear, then runs one more frame so the HUD
        // light can take the new colour.
        Assert.True(TrackRun.RunUntil(() => TrackRun.RouteSignals(TrackRun.Train.pathFinder)[0] == SignalState.Green, 30));
        Host.RunFrame();
        Assert.Equal(Color.green, Game.messagingSystem.SignalLight.GetComponent<Image>().color);
        // These baselines must all fall once the train moves.
        int signal = TrackRun.Number("SignalGroup/SignalDistance"), station = TrackRun.Number("StationGroup/StationDistance");
        int limit = TrackRun.Number("NextLimitGroup/LimitDistance");

        TrackRun.Drag("accCollider", 130);
        Host.RunSeconds(8);
        Assert.True(TrackRun.Number("SignalGroup/SignalDistance") < signal);
        Assert.True(TrackRun.Number("StationGroup/StationDistance") < station);
        Assert.True(TrackRun.Number("NextLimitGroup/LimitDistance") < limit);
        // The junction distance is shown only after the train has gone some way, so the test waits
        // for it to appear before reading it.
        Assert.True(TrackRun.RunUntil(() => GameRun.Shown("JunctionDistance"), 20));
        int junction = TrackRun.Number("JunctionGroup/JunctionDistance");
        Host.RunSeconds(2);
        Assert.True(TrackRun.Number("JunctionGroup/JunctionDistance") < junction);
    }

    [Fact]
    public void T17JunctionCityLoadsTheNextTierAndTheRunGoesOn()
    {
        TrackRun.Drive("Fort Halt", "Tea Gardens");
        // The first tier covers stations 1 to 4.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Game.gameData.stationid);
        TrackRun.DriveToStation();

        // Reaching the last station brings up the asset loading screen; once it finishes, the next
        // tier drops station 1 and the run restarts at Riverside Junction.
        Assert.True(TrackRun.RunUntil(() => GameRun.Shown("LoadRouteAssets"), 30));
        TrackRun.WaitForDrive();
        Assert.Equal(1, Game.gameData.tier);
        Assert.Equal(new[] { 2, 3, 4 }, Game.gameData.stationid);
        Assert.Equal("Riverside Junction Up", Game.currentStation.name);
        Assert.Equal("Hill View Up", TrackRun.Train.pathFinder.selected_path.path.Last().name);

        // The next station of the new tier is left again.
        TrackRun.DriveToStation();
        TrackRun.WaitForDrive();
        Assert.Equal("Tea Gardens Up", TrackRun.Train.pathFinder.selected_path.path.Last().name);
        float hillView = TrackRun.Train.current_position;
        TrackRun.Drag("accCollider", 130);
        Assert.True(TrackRun.RunUntil(() => TrackRun.Train.current_position > hillView + 20f, 30));
    }

    [Fact]
    public void SwitchReservedForOneTrainMakesTheOtherWait()
    {
        TrackRun.Drive("Riverside Junction", "Hill View");
        ConnectingTrack sw = GameObject.Find("Junction Switch").GetComponent<ConnectingTrack>();
        // 332 is the start position on Up, where the second train waits.
        TrainPathFinder other = TrainAt("Up", 332f);

        Assert.Equal("player", sw.subscription[0].train.name);
        Assert.True(sw.subscription[0].switched);
        Assert.True(sw.switchTracks);
        // Because the player holds the switch, the other train has no path, depends on the player,
        // is stopped and faces a red signal.
        Assert.Equal("player", other.dependantTrain.name);
        Assert.Null(other.selected_path);
        Assert.Equal(SignalState.Red, GameObject.Find("Signal Up 1").GetComponent<SignalController>().state);
        Assert.Equal(0f, other.GetComponent<TrainController>().current_speed);

        TrackRun.Drag("accCollider", 150);
        // The test waits until the player is on the connecting spline and more than 30 units along
        // it.
        Assert.True(TrackRun.RunUntil(() => TrackRun.Train.is_connecting_spline && TrackRun.Train.current_position > 30f, 120));
        // On the switch, the route's distance to the station counts what is left of the switch, as the HUD does.
        Assert.InRange(TrackRun.Train.pathFinder.getDistanceToStation() - TrackRun.Number("StationGroup/StationDistance"), -1f, 1f);
        Assert.True(TrackRun.RunUntil(() => TrackRun.Train.current_track.name == "Up", 60));
        // Once the train has left the switch, its reservation on the switch is removed.
        Assert.DoesNotContain(sw.subscription, s => s.train.name == "player");
    }

    [Fact]
    public void NoRouteIsClearedPastARedSignalWhileAnotherTrainHoldsTheWay()
    {
        TrackRun.DriveToFortHaltBehindTheReturningTrain();
        TrainPathFinder pf = TrackRun.Train.pathFinder;
        Assert.NotNull(pf.dependantTrain);
        Assert.Contains(SignalState.Red, TrackRun.RouteSignals(pf));

        // The red signal clears only when the train holding the way has gone; the path then drops
        // its dependency and shows the normal aspects.
        Assert.True(TrackRun.RunUntil(() => !TrackRun.RouteSignals(pf).Contains(SignalState.Red), 90));
        Assert.Null(pf.dependantTrain);
        Assert.Equal(new[] { SignalState.Green, SignalState.Green, SignalState.Yellow }, TrackRun.RouteSignals(pf));
    }

    [Fact]
    public void ReversingBacksIntoThePlatformWindowAfterOverrunning()
    {
        TrackRun.Drive();
        // The argument makes the train stop past the platform, which the range below confirms: a
        // negative distance to item 2 means the stop point has been passed.
        TrackRun.DriveToStation(-22f);
        Host.RunSeconds(2);
        float overrun = TrackRun.Player.dist_to_trackitem[2];
        Assert.InRange(overrun, -30f, -15.5f);
        // An overrun alone does not end the run.
        Assert.Equal(GameState.playing, TrackRun.Player.gameState);

        GameRun.Click("FwdRev/Reverse");
        Host.RunSeconds(1);
        Assert.True(TrackRun.Train.isReverse);
        Assert.Equal(GameState.playing, TrackRun.Player.gameState);
        TrackRun.Drag("accCollider", 30);
        // Reversing at low throttle until the train is within 8 units of the stop point brings it
        // back inside the platform window.
        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.dist_to_trackitem[2] > -8f, 30));
        TrackRun.Halt();
        // Halting inside the window ends the run as a success.
        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.gameState == GameState.gameover, 5));
        Assert.Equal("SIMULATION SUCCESSFUL", TrackRun.Player.messageSystem.messageText.text);
    }

    [Fact]
    public void ReversingIntoTheBufferStopEndsTheRun()
    {
        TrackRun.Drive();
        GameRun.Click("FwdRev/Reverse");
        TrackRun.Drag("accCollider", 100);

        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.gameState == GameState.gameover, 120));
        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.messageSystem.messageText.text == "BUFFER STOP HIT: SIMULATION FAILED", 10));
        // The rearmost compartment's connected walker must be more than 15 units along its spline
        // when the buffer stop is hit.
        Assert.True(TrackRun.Player.LastBeforeCompartment.GetComponent<CompartmentController>().connected_items[1].GetComponent<SplineWalkerDistance>().Distance > 15f);
    }
}
