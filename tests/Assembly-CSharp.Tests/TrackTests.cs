using System.Linq;
using UnityEngine;
using Xunit;

// T1-T5 and T17: the track scene, from the menus through the loading screen, driven with the HUD levers.
public class TrackTests
{
    [Fact]
    public void T17JunctionLoadsNextTierAndRunGoesOn()
    {
        TrackRun.Drive("Palm Bay", "Hill View");
        System.Console.WriteLine("stations " + string.Join(",", Game.gameData.stationid));
        TrackRun.DriveToStation();
        System.Console.WriteLine("at " + TrackRun.Train.current_position + " dist " + TrackRun.Player.dist_to_trackitem[2]);
        TrackRun.WaitForDrive();
        TrackRun.RunUntil(() => Game.next_station_index == 2, 30);
        System.Console.WriteLine("next " + Game.next_station_index + " path to " + TrackRun.Train.pathFinder.selected_path.path.Last().name);
        TrackRun.DriveToStation();
        System.Console.WriteLine("at " + TrackRun.Train.current_position + " dist " + TrackRun.Player.dist_to_trackitem[2]);
        TrackRun.RunUntil(() => Application.loadedLevelName == "TrackSet_Server", 30);
        TrackRun.WaitForDrive();
        System.Console.WriteLine("tier " + Game.gameData.tier + " at " + Game.currentStation.name + " path " + TrackRun.Train.pathFinder.selected_path.path.Last().name);
    }
}
