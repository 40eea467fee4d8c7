using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchH11
{
    readonly ITestOutputHelper o;
    public ScratchH11(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Tally()
    {
        GameRun.StartMenu();
        var sw = System.Diagnostics.Stopwatch.StartNew();
        var t = new Dictionary<string, int>();
        for (int i = 0; i < 30; i++)
        {
            GameRun.Click("PlayNow");
            string k = "E" + Game.gameData.engine_id + " C" + Game.gameData.coach_id + " " + GameRun.Text("fromStation") + "->" + GameRun.Text("toStation") + " " + Application.loadedLevelName;
            t[k] = t.ContainsKey(k) ? t[k] + 1 : 1;
            Application.LoadLevel(0);
            Host.RunSeconds(1);
        }
        o.WriteLine("ms " + sw.ElapsedMilliseconds);
        foreach (var p in t.OrderBy(p => p.Key)) o.WriteLine(p.Value + " " + p.Key);
    }
}
