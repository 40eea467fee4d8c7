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

    static void Log(string tag)
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TrainController>()) P(tag + " " + Describe(t));
        P(tag + " cam=" + Game.renderCamScript.isRenderCamActive + " text=" + Game.camTargetCount.text + " rt=" + Game.RenderCamText.text + " next=" + Game.next_station_index + " t=" + Time.time);
    }

    [Fact]
    public void ScratchDrive()
    {
        TrackRun.Drive("Palm Bay", "Riverside Junction");
        P("stations " + string.Join(",", Game.gameData.stationid));
        Log("start");
        TrackRun.DriveToStation();
        Log("fort");
        for (int i = 0; i < 6; i++) { Host.RunSeconds(5); Log("w" + i); }
        TrackRun.Drag("accCollider", 130);
        for (int i = 0; i < 20; i++) { Host.RunSeconds(3); Log("d" + i); }
    }

    [Theory]
    [InlineData("Palm Bay", "Riverside Junction", 20)]
    [InlineData("Palm Bay", "Riverside Junction", 40)]
    [InlineData("Palm Bay", "Riverside Junction", 60)]
    [InlineData("Palm Bay", "Riverside Junction", 80)]
    [InlineData("Fort Halt", "Riverside Junction", 30)]
    [InlineData("Fort Halt", "Riverside Junction", 60)]
    [InlineData("Fort Halt", "Riverside Junction", 90)]
    [InlineData("Riverside Junction", "Palm Bay", 40)]
    [InlineData("Riverside Junction", "Palm Bay", 80)]
    public void ScratchDelay(string from, string to, int delay) { delayStart = delay; ScratchTrips(from, to); }
    static int delayStart;

    [Theory]
    [InlineData("Palm Bay", "Riverside Junction")]
    [InlineData("Palm Bay", "Fort Halt")]
    [InlineData("Fort Halt", "Riverside Junction")]
    [InlineData("Fort Halt", "Palm Bay")]
    [InlineData("Riverside Junction", "Fort Halt")]
    [InlineData("Riverside Junction", "Palm Bay")]
    public void ScratchTrips(string from, string to)
    {
        TrackRun.Drive(from, to);
        P(from + ">" + to + " stations " + string.Join(",", Game.gameData.stationid));
        string seen = "";
        bool crashed = false;
        Func<bool> watch = () =>
        {
            if (Game.renderCamScript.isRenderCamActive && !seen.Contains(Game.camTargetCount.text)) { seen += "|" + Game.camTargetCount.text + "@" + (int)Time.time; Log("VIEW"); }
            foreach (var t in UnityEngine.Object.FindObjectsOfType<TrainController>()) if (!t.enabled && !crashed) { crashed = true; Log("CRASH"); }
            foreach (var pf in UnityEngine.Object.FindObjectsOfType<TrainPathFinder>())
                if (!pf.trainController.isPlayer && pf.selected_path == null && pf.isPossibilitiesFound && pf.paths.Count > 1 && pf.paths[0].path_details != null
                    && pf.paths[0].path_details.path_state != PathSelectState.subscription && pf.paths.Skip(1).Any(x => x.path_details != null && x.path_details.path_state == PathSelectState.subscription && x.path_details.trains.Distinct().Count() <= 2))
                    { if (!seen.Contains("S66" + pf.name)) { seen += "|S66" + pf.name + "@" + (int)Time.time + ":" + string.Join("/", pf.paths.Select(x => x.path_details.path_state + ">" + x.path.Last().name)); } }
            return false;
        };
        for (int leg = 1; leg < Game.gameData.stationid.Count; leg++)
        {
            Log("leg" + leg);
            TrackRun.RunUntil(() => { watch(); return Game.inputController.accbrakecontrols.accCollider.activeInHierarchy; }, 120);
            if (leg == 1) TrackRun.RunUntil(watch, delayStart);
            TrackRun.Drag("accCollider", 130);
            TrackRun.RunUntil(() => { watch(); return TrackRun.Player.dist_to_trackitem[2] < 15f + 0.0146f * PlayerTrainManager.speed * PlayerTrainManager.speed; }, 300);
            TrackRun.Drag("accCollider", -400);
            TrackRun.RunUntil(() => { watch(); return PlayerTrainManager.speed == 0f; }, 60);
            Log("at" + leg);
            TrackRun.RunUntil(watch, 15);
        }
        Log("end");
        P("RESULT " + from + ">" + to + " delay=" + delayStart + " views=" + seen + " crashed=" + crashed + " closed=" + !Game.renderCamScript.isRenderCamActive);
    }

    [Fact]
    public void ScratchReverse()
    {
        TrackRun.Drive("Fort Halt", "Riverside Junction");
        Log("start");
        GameRun.Click("FwdRev/Reverse");
        TrackRun.Drag("accCollider", 130);
        for (int i = 0; i < 40; i++)
        {
            Host.RunSeconds(3);
            Log("r" + i);
            if (UnityEngine.Object.FindObjectsOfType<TrainController>().Any(t => !t.enabled)) { Log("CRASH"); break; }
        }
        foreach (var rb in UnityEngine.Object.FindObjectsOfType<Rigidbody>()) P("rb " + rb.name + " parent=" + rb.transform.parent?.name + " f=" + rb.GetAccumulatedForce());
    }

    [Fact]
    public void ScratchFly()
    {
        TrackRun.Drive("Palm Bay", "Riverside Junction");
        Host.RunSeconds(60);
        TrackRun.DriveToStation();
        TrackRun.RunUntil(() => Game.renderCamScript.isRenderCamActive, 60);
        P("open t=" + Time.time + " rcs at " + Game.renderCamScript.transform.position + " player " + Game.player.transform.position);
        for (int i = 0; i < 120; i++)
        {
            Host.RunFrame();
            if (i % 5 == 0) P("f" + i + " target=" + Game.RenderCamTarget.transform.position + " parent=" + Game.RenderCamTarget.transform.parent?.name + " rt=" + Game.RenderCamText.text);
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
