/*
 * A stopwatch starts when the singleton wakes. Time reports elapsed milliseconds and TimeSec
 * reports seconds, for example 1500 milliseconds as 1.5.
 */
using UnityEngine;

public class PerT : ALRORIOSingleton<PerT> {
    readonly System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

    protected override void Awake()
    {
        base.Awake();
        _stopwatch.Start();
    }

    public float Time
    {
        get
        {
            return _stopwatch.ElapsedMilliseconds;
        }
    }

    public float TimeSec
    {
        get {
            return _stopwatch.ElapsedMilliseconds*0.001f;
        }
    }
}
