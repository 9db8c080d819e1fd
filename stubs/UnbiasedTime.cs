// Stand-in for the UnbiasedTime plug-in: a clock that cheating with the device clock cannot move.
// Here: the clock at program start plus the simulated time that has passed.
using System;
using System.Diagnostics;
using UnityEngine;

public class UnbiasedTime {
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    static readonly DateTime start = Process.GetCurrentProcess().StartTime;

    public DateTime Now() {
        return start.AddSeconds(Time.time);
    }
}
