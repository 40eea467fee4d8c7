using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScratchH9
{
    static void P(string s) { Console.WriteLine("H9 " + s); }

    [Fact]
    public void S55NoPathLimitDistance()
    {
        GameRun.StartMenu();
        GameRun.Click("PlayNow");
        TrackRun.RunUntil(() => Game.playerTrainManager != null && TrackRun.Train != null, 60);
        for (int i = 0; i < 30; i++)
        {
            Host.RunSeconds(1);
            var p = TrackRun.Player;
            P("t" + i + " path=" + (TrackRun.Train.pathFinder.selected_path != null) + " limitShown=" + Game.messagingSystem.text_parent[5].activeInHierarchy
              + " text=" + Game.messagingSystem.alertText[5].text + " stored=" + p.stored_distance[1] + " dist=" + p.dist_to_trackitem[1]);
        }
    }

    [Fact]
    public void S57ReverseIntoBuffer()
    {
        TrackRun.Drive();
        GameRun.Click("FwdRev/Reverse");
        P("reverse=" + TrackRun.Train.isReverse + " len=" + TrackRun.Player.train_length);
        TrackRun.Drag("accCollider", 60);
        for (int i = 0; i < 60; i++)
        {
            Host.RunSeconds(1); if (i % 3 != 0) continue;
            P("t" + i + " pos=" + TrackRun.Train.current_position + " v=" + PlayerTrainManager.speed + " msg=" + Game.playerTrainManager.messageSystem.messageText.text + " state=" + TrackRun.Player.gameState + " trk=" + TrackRun.Train.current_track.name + " dir=" + TrackRun.Train.direction + " rev=" + TrackRun.Train.isReverse + " items=" + string.Join(",", TrackRun.Train.track_item.Select(t => t == null ? "-" : t.name))
              + " tail=" + TrackRun.Player.last.transform.position.z + " rear=" + TrackRun.Player.LastBeforeCompartment.GetComponent<CompartmentController>().connected_items[1].GetComponent<SplineWalkerDistance>().Distance);
        }
    }

    [Fact]
    public void S54ReverseWindow()
    {
        TrackRun.Drive();
        TrackRun.Drag("accCollider", 130);
        TrackRun.RunUntil(() => TrackRun.Player.dist_to_trackitem[2] < 0.0146f * PlayerTrainManager.speed * PlayerTrainManager.speed - 22f, 300);
        TrackRun.Drag("accCollider", -400);
        TrackRun.RunUntil(() => PlayerTrainManager.speed == 0f, 60);
        Host.RunSeconds(2);
        P("stopped dist=" + TrackRun.Player.dist_to_trackitem[2] + " next=" + Game.next_station_index + " msg=" + TrackRun.Player.messageSystem.messageText.text);
        GameRun.Click("FwdRev/Reverse");
        for (int i = 0; i < 6; i++)
        {
            Host.RunFrame();
            P("f" + i + " dist=" + TrackRun.Player.dist_to_trackitem[2] + " next=" + Game.next_station_index + " msg=" + TrackRun.Player.messageSystem.messageText.text + " rev=" + TrackRun.Train.isReverse);
        }
    }

    [Fact]
    public void S55b()
    {
        TrackRun.Drive("Palm Bay", "Riverside Junction");
        TrackRun.DriveToStation();
        for (int i = 0; i < 40; i++)
        {
            Host.RunFrames(3);
            var p = TrackRun.Player;
            P("f" + i + " path=" + (TrackRun.Train.pathFinder.selected_path != null) + " limitShown=" + Game.messagingSystem.text_parent[5].activeInHierarchy
              + " text=" + Game.messagingSystem.alertText[5].text + " stored=" + p.stored_distance[1] + " dist=" + p.dist_to_trackitem[1] + " item=" + TrackRun.Train.track_item[1] + " pos=" + TrackRun.Train.current_position);
        }
    }

    [Fact]
    public void S69()
    {
        TrackRun.Drive("Palm Bay", "Riverside Junction");
        TrackRun.DriveToStation();
        TrackRun.WaitForDrive();
        TrackRun.Drag("accCollider", 130);
        for (int i = 0; i < 400; i++)
        {
            Host.RunFrames(3);
            var pf = TrackRun.Train.pathFinder;
            if (i % 10 != 0 && !TrackRun.Train.is_connecting_spline) continue;
            P("f" + i + " conn=" + TrackRun.Train.is_connecting_spline + " trk=" + TrackRun.Train.current_track.name + " pos=" + TrackRun.Train.current_position + " hud=" + Game.messagingSystem.alertText[4].text
              + " toStation=" + pf.getDistanceToStation() + " toSignal=" + pf.getDistanceToSignal() + " hudSignal=" + Game.messagingSystem.alertText[0].text + " last=" + pf.selected_path.path.Last().name);
        }
    }

    [Fact]
    public void Tier1Start()
    {
        TrackRun.Drive("Riverside Junction", "Hill View");
        for (int i = 0; i < 90; i++)
        {
            Host.RunSeconds(1);
            if (i == 30) TrackRun.Drag("accCollider", 130);
            if (i % 15 != 0) continue;
            foreach (TrainPathFinder pf in UnityEngine.Object.FindObjectsOfType<TrainPathFinder>())
            {
                if (pf.name != "player" && pf.name != "Red Star0") continue;
                var ct = GameObject.Find("Junction Switch").GetComponent<ConnectingTrack>();
                P("t" + i + " " + pf.name + " at " + pf.GetComponent<TrainController>().current_track.name + ":" + pf.GetComponent<TrainController>().current_position + " path=" + (pf.selected_path == null ? "-" : string.Join(",", pf.selected_path.path.Select(x => x.name)))
                  + " dep=" + (pf.dependantTrain == null ? "-" : pf.dependantTrain.name) + " subs=" + string.Join(",", ct.subscription.Select(x => x.train.name + ":" + x.switched)) + " sw=" + ct.switchTracks + " finding=" + pf.isFindingPath + " poss=" + pf.isPossibilitiesFound + " paths=" + pf.paths.Count + " st=" + string.Join("/", pf.paths.Select(x => x.path_details.path_state + ">" + x.path.Last().name)) + " state=" + pf.state + " rev=" + pf.GetComponent<TrainController>().isReverse + " tgt=" + pf.GetComponent<TrainController>().target_station + " sig=" + (pf.selected_path == null ? "" : string.Join(",", pf.selected_path.path.Where(x => x.GetComponent<SignalController>() != null).Select(x => x.name + ":" + x.GetComponent<SignalController>().state))));
            }
        }
        foreach (SignalController sc in UnityEngine.Object.FindObjectsOfType<SignalController>()) P(sc.name + " " + sc.state);
    }
}
