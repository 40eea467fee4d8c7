using System.Linq;
using UnityEngine;
using Xunit;

// T12, T13, T18 and the shared-switch rule: the other trains Game.SpawnEnemy puts on the routes (never on a platform
// the player's route holds), the waiting-for-train view and the crash, from the menus through the loading screen, driven with the HUD levers.
public class OtherTrainsTests
{
    static TrainController[] OtherTrains()
    {
        return Game.AITrains.Where(g => g != null && g.activeInHierarchy).Select(g => g.GetComponent<TrainController>()).ToArray();
    }

    static ConnectingTrack Crossover { get { return GameObject.Find("Riverside Crossover").GetComponent<ConnectingTrack>(); } }

    [Fact]
    public void T12OtherTrainsRunTheirPathsAndStopAtStations()
    {
        TrackRun.Drive();
        TrainController[] others = OtherTrains();
        Assert.True(others.Length >= 2, "other trains: " + others.Length);
        Assert.All(others, t => Assert.False(string.IsNullOrEmpty(t.GetComponent<AITrainManager>().expressName)));
        // One that has its whole route to its target platform: it runs there, stops and goes on from there.
        TrainController ai = others.First(t => t.pathFinder.state == PathFinderState.full_path && t.pathFinder.selected_path.path.Count > 0);
        TrackItem platform = ai.pathFinder.selected_path.path.Last();
        int target = ai.target_station;
        Assert.Equal(target, platform.GetComponent<PlatformController>().station_id);
        CompartmentController[] cars = ai.transform.parent.GetComponentsInChildren<CompartmentController>();
        float length = Mathf.Abs(ai.current_position - cars.Last().current_position);
        Assert.True(TrackRun.RunUntil(() => ai.current_speed != 0f, 10), ai.name + " never started");
        Assert.True(TrackRun.RunUntil(() => ai.current_speed == 0f && ai.current_track == platform.connected_track && Mathf.Abs(ai.current_position - platform.track_position) < 5f, 150),
            ai.name + " never stopped at " + platform.name + ": " + ai.current_position);
        // The cars followed their engine along the track, each model on its own two points.
        Assert.Equal(length, Mathf.Abs(ai.current_position - cars.Last().current_position), 1);
        Assert.All(ai.transform.parent.GetComponentsInChildren<PhysicalPosition>(), p => Assert.Equal(p.reference[0].transform.position, p.transform.position));
        Assert.True(TrackRun.RunUntil(() => !ai.gameObject.activeInHierarchy || (ai.target_station != target && ai.current_speed != 0f), 120), ai.name + " never went on from " + platform.name);
    }

    [Fact]
    public void T12TrainWhosePlatformIsHeldTakesTheOtherPlatformOfItsStation()
    {
        // Riverside Junction to Palm Bay: a train waits at Riverside Junction Up to go back, so the train at Fort Halt bound
        // for Riverside Junction is given the Branch platform, though the player's route holds part of its way there.
        TrackRun.Drive("Riverside Junction", "Palm Bay");
        TrainController bound = OtherTrains().Single(t => t.target_station == 2);
        Assert.Equal("Riverside Junction Branch", bound.pathFinder.selected_path?.path.Last().name);
        TrackRun.DriveToStation();
        Assert.True(TrackRun.RunUntil(() => bound.current_track.name == "Branch", 90), bound.name + " never reached the Branch: " + bound.current_position);
    }

    [Fact]
    public void NoOtherTrainStartsOnAPlatformThePlayersRouteHolds()
    {
        // Engine only, Riverside Junction to Tea Gardens through Hill View (not a stop): the route holds Hill View Up
        // before the other trains are placed, so none starts there and the way is clear to Tea Gardens.
        TrackRun.Drive("Riverside Junction", "Tea Gardens", onEngine: () => GameRun.Click("EngineOnly/Toggle"));
        TrainPathFinder pf = TrackRun.Train.pathFinder;
        Assert.Equal("Tea Gardens Up", pf.selected_path.path.Last().name);
        Assert.Contains(pf.selected_path.path, i => i.name == "Hill View Up");
        Assert.DoesNotContain(SignalState.Red, TrackRun.RouteSignals(pf));
        TrackRun.DriveToStation();
        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.gameState == GameState.gameover, 10));
        Assert.Equal("SIMULATION SUCCESSFUL", TrackRun.Player.messageSystem.messageText.text);
    }

    [Fact]
    public void NoOtherTrainStartsOnTheOtherSideOfAPlatformThePlayersRouteHolds()
    {
        // Fort Halt to Riverside Junction on a start with a second train at Riverside Junction: the route holds the Up
        // platform, so that train starts at the Branch, not on the Up platform's side for trains going back.
        TrackRun.Drive("Fort Halt", "Riverside Junction");
        Assert.Equal("Branch", TrackRun.RestartUntilATrainWaitsToReturn(16).current_track.name);
        Assert.Equal("Riverside Junction Up", TrackRun.Train.pathFinder.selected_path.path.Last().name);
        TrackRun.DriveToStation();
        Assert.True(TrackRun.RunUntil(() => TrackRun.Player.gameState == GameState.gameover, 10));
        Assert.Equal("SIMULATION SUCCESSFUL", TrackRun.Player.messageSystem.messageText.text);
    }

    [Fact]
    public void T13WaitingViewShowsTheTrainTheDriverWaitsFor()
    {
        TrackRun.DriveToFortHaltBehindTheReturningTrain();
        TrainController other = TrackRun.Train.pathFinder.dependantTrain;
        Assert.NotNull(other);
        Assert.Equal(0f, PlayerTrainManager.speed);
        Assert.Equal("waiting for " + other.name, Game.camTargetCount.text);
        // The next signal is red and the other train holds a switch of the player's route.
        Assert.Equal(SignalState.Red, TrackRun.Player.stored_track_item[3].GetComponent<SignalController>().state);
        Assert.Contains(TrackRun.Train.pathFinder.selected_path.path, i => i.trackItemType == TrackItemType.trackchange && i.getSubscribedItem(0) == other.GetComponent<TrackItem>());
        // The view's target flies from where the view was, over the midpoint, down onto that train, with no jump.
        Vector3 at = Game.RenderCamTarget.transform.position;
        float way = Vector3.Distance(at, other.transform.position), jump = 0f;
        Assert.True(TrackRun.RunUntil(() =>
        {
            jump = Mathf.Max(jump, Vector3.Distance(at, Game.RenderCamTarget.transform.position));
            at = Game.RenderCamTarget.transform.position;
            return Game.RenderCamTarget.transform.parent == other.transform;
        }, 10));
        Assert.True(jump < way / 4, jump + " of " + way);
        // Aerial view of it, named without its row number, then the view closes once the way is free.
        string name = other.GetComponent<AITrainManager>().expressName;
        Assert.True(TrackRun.RunUntil(() => Game.RenderCamText.text == "Aerial view - " + name.Substring(0, name.Length - 1), 10), Game.RenderCamText.text);
        // Its switch turns it onboard and back; minimize hides it behind RenderCamButton, which brings it back.
        Program.Run("drag RenderCamSwitch 0");
        Assert.Equal("Onboard view - " + name.Substring(0, name.Length - 1), Game.RenderCamText.text);
        Program.Run("drag RenderCamSwitch 0");
        Assert.StartsWith("Aerial view - ", Game.RenderCamText.text);
        Camera view = Game.renderCamScript.rendercam.GetComponent<Camera>();
        Program.Run("drag minimize 0");
        Assert.False(view.enabled);
        GameRun.Click("RenderCamButton");
        Assert.True(view.enabled);
        Assert.False(GameRun.Shown("RenderCamButton"));
        Assert.True(TrackRun.RunUntil(() => !Game.renderCamScript.isRenderCamActive, 90), "the view stayed open");
        Assert.Null(TrackRun.Train.pathFinder.dependantTrain);
        Assert.Equal(string.Empty, Game.camTargetCount.text.Trim());
        Assert.True(Game.inputController.accbrakecontrols.accCollider.activeInHierarchy);
        // The train it showed sounds the horn as it leaves its next stop; the horn ends by itself.
        AudioSource horn = TrackRun.Player.soundManager.hornSound;
        Assert.True(TrackRun.RunUntil(() => horn.isPlaying, 30));
        Assert.True(TrackRun.RunUntil(() => !horn.isPlaying, 4));
    }

    [Fact]
    public void SharedSwitchIsSetForTheFirstTrainWhileTheNextWaits()
    {
        TrackRun.DriveToFortHaltBehindTheReturningTrain();
        TrackItem other = TrackRun.Train.pathFinder.dependantTrain.GetComponent<TrackItem>();
        TrackItem me = TrackRun.Train.GetComponent<TrackItem>();
        // Both are queued at the crossover; the first one crosses over and has it set its way.
        Assert.Equal(other, Crossover.subscription[0].train);
        Assert.Contains(Crossover.subscription, s => s.train == me && !s.switched);
        Assert.True(Crossover.switchTracks);
        // Once it has gone over, the crossover is the player's and set straight on.
        Assert.True(TrackRun.RunUntil(() => Crossover.subscription.Count > 0 && Crossover.subscription[0].train == me, 90));
        Assert.False(Crossover.switchTracks);
        Assert.DoesNotContain(Crossover.subscription, s => s.train == other);
    }

    [Fact]
    public void T18TrainsMeetingOnOneTrackCrash()
    {
        // From Fort Halt; the train at Palm Bay waits for the player's platform. The player backs up into it.
        TrackRun.Drive("Fort Halt", "Riverside Junction");
        TrainController waiting = OtherTrains().First(t => t.current_track == TrackRun.Train.current_track && t.current_position < TrackRun.Train.current_position);
        TrainController[] bystanders = OtherTrains().Where(t => t != waiting).ToArray();
        GameRun.Click("FwdRev/Reverse");
        TrackRun.Drag("accCollider", 130);
        Assert.True(TrackRun.RunUntil(() => !TrackRun.Train.enabled, 150), "no crash: " + TrackRun.Train.current_position);
        Host.RunSeconds(2);
        // Both trains' pieces get physics; the other trains run on.
        foreach (TrainController t in new[] { TrackRun.Train, waiting })
        {
            Assert.False(t.enabled);
            Assert.All(t.transform.parent.GetComponentsInChildren<MeshRenderer>(), m => Assert.NotEqual(Vector3.zero, m.GetComponent<Rigidbody>().GetAccumulatedForce()));
        }
        Assert.All(bystanders, t => Assert.True(t.enabled));
        // The C key sets the player's train off again: each piece keeps its one rigidbody and is pushed up once more.
        Program.Run("key C");
        Host.RunFrame();
        Assert.All(TrackRun.Train.transform.parent.GetComponentsInChildren<MeshRenderer>(), m => Assert.Equal(100f, m.GetComponent<Rigidbody>().GetAccumulatedForce().y));
    }
}
