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
        TrackRun.QuickPlay();
        GameRun.Click("FwdRev/Reverse");
        P("reverse=" + TrackRun.Train.isReverse + " len=" + TrackRun.Player.train_length);
        TrackRun.Drag("accCollider", 60);
        for (int i = 0; i < 60; i++)
        {
            Host.RunSeconds(1); if (i < 12 || i > 34) continue;
            P("t" + i + " pos=" + TrackRun.Train.current_position + " v=" + PlayerTrainManager.speed + " msg=" + Game.playerTrainManager.messageSystem.messageText.text + " state=" + TrackRun.Player.gameState + " trk=" + TrackRun.Train.current_track.name + " dir=" + TrackRun.Train.direction + " rev=" + TrackRun.Train.isReverse + " items=" + string.Join(",", TrackRun.Train.track_item.Select(t => t == null ? "-" : t.name))
              + " tail=" + TrackRun.Player.last.transform.position.z + " rear=" + TrackRun.Player.LastBeforeCompartment.GetComponent<CompartmentController>().connected_items[1].GetComponent<SplineWalkerDistance>().Distance);
        }
    }
}
