using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTrainsTests
{
    static void P(string s) { Console.WriteLine("H15 " + s); }

    static string Describe(TrainController t)
    {
        var pf = t.pathFinder;
        return t.name + "@" + (t.current_track == null ? "-" : t.current_track.name) + ":" + (int)t.current_position + " v=" + t.current_speed.ToString("0.0") + " dir=" + t.direction + " tgt=" + t.target_station
            + " st=" + pf.state + " dep=" + (pf.dependantTrain == null ? "-" : pf.dependantTrain.name) + " path=" + (pf.selected_path == null ? "-" : string.Join(",", pf.selected_path.path.Select(x => x.name)));
    }

    [Fact]
    public void ScratchTea()
    {
        TrackRun.Drive("Riverside Junction", "Tea Gardens");
        P("stations " + string.Join(",", Game.gameData.stationid));
        for (int leg = 0; leg < 3; leg++)
        {
            foreach (var t in UnityEngine.Object.FindObjectsOfType<TrainController>()) P("leg" + leg + " " + Describe(t));
            try { TrackRun.DriveToStation(); } catch (Exception e) { P("EX " + e.Message); }
            Host.RunSeconds(15);
            foreach (var t in UnityEngine.Object.FindObjectsOfType<TrainController>()) P("after" + leg + " " + Describe(t));
            P("cam=" + Game.renderCamScript.isRenderCamActive + " text=" + Game.camTargetCount.text + " rt=" + Game.RenderCamText.text + " next=" + Game.next_station_index);
        }
    }

    [Fact]
    public void ScratchWatch()
    {
        TrackRun.Drive();
        for (int i = 0; i < 40; i++)
        {
            foreach (var t in UnityEngine.Object.FindObjectsOfType<TrainController>()) P("t" + i * 5 + " " + Describe(t));
            P("cam=" + Game.renderCamScript.isRenderCamActive + " text=" + Game.camTargetCount.text + " rt=" + Game.RenderCamText.text);
            Host.RunSeconds(5);
        }
    }
}
