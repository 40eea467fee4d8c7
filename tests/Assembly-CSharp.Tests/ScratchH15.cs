using UnityEngine;
using Xunit;
public class ScratchH15
{
    [Fact]
    public void Timings()
    {
        TrackRun.Drive("Palm Bay", "Riverside Junction");
        System.Console.WriteLine("H15 ready t=" + Time.time);
        Host.RunSeconds(70);
        TrackRun.Drag("accCollider", 130);
        System.Console.WriteLine("H15 go t=" + Time.time);
        TrackRun.RunUntil(() => TrackRun.Player.dist_to_trackitem[2] < 15f + 0.0146f * PlayerTrainManager.speed * PlayerTrainManager.speed, 300);
        System.Console.WriteLine("H15 release t=" + Time.time + " v=" + PlayerTrainManager.speed + " d=" + TrackRun.Player.dist_to_trackitem[2]);
        TrackRun.Drag("accCollider", -400);
        TrackRun.RunUntil(() => PlayerTrainManager.speed == 0f, 60);
        System.Console.WriteLine("H15 stop t=" + Time.time + " d=" + TrackRun.Player.dist_to_trackitem[2]);
    }
}
