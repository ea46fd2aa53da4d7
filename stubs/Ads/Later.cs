// Stand-in helper shared by the ad, Facebook and Stan's Assets stand-ins: runs an SDK answer on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class Later
{
    static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
    static int lastFrame;

    public static void Run(Action answer)
    {
        DropIfClockReset();
        queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        Engine.tick -= Tick;
        Engine.tick += Tick;
    }

    static void Tick(float dt)
    {
        DropIfClockReset();
        List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key < Time.frameCount);
        queue.RemoveAll(e => e.Key < Time.frameCount);
        foreach (KeyValuePair<int, Action> e in due)
            try { e.Value(); } catch (Exception ex) { Engine.Report(ex, "SDK answer"); }
    }

    // Engine.Reset restarts the clock: answers queued before it belong to a finished run.
    static void DropIfClockReset()
    {
        if (Time.frameCount < lastFrame) queue.Clear();
        lastFrame = Time.frameCount;
    }
}
