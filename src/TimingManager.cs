using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls functions back after a number of seconds of play. GameManager ticks it every frame and
/// clears it when a scene loads, so a pending timer belongs to the scene that set it.
/// </summary>
public class TimingManager
{
    /// <summary>
    /// A pending call: the seconds left and the frame it was set in.
    /// </summary>
    private class Timer
    {
        public float SecondsLeft;
        public int SetFrame;
        public System.Action Callback;
    }

    /// <summary>
    /// Float rounding of the frame times may leave a tiny remainder; this keeps it from adding a
    /// frame (e.g. 0.5 s at 30 frames per second ends on the 15th frame).
    /// </summary>
    private const float END_TOLERANCE = 0.0001f;

    private readonly List<Timer> Timers = new List<Timer>();

    /// <summary>
    /// False freezes every pending timer (and the game timer, see GameManager) while the game is
    /// paused.
    /// </summary>
    public bool IsEnabled { get; set; }

    //=========================================================================

    public TimingManager()
    {
        IsEnabled = true;
    }

    //=========================================================================

    /// <summary>
    /// Calls Callback once Seconds of frames have passed, counted from the next frame, so a timer
    /// of 0 seconds (e.g. a blank clip's length) calls back in the next frame.
    /// </summary>
    public void NewTimer(float Seconds, System.Action Callback)
    {
        Timers.Add(new Timer { SecondsLeft = Seconds, SetFrame = Time.frameCount, Callback = Callback });
    }

    /// <summary>
    /// Counts the frame's time off every timer set in an earlier frame and calls back the ones
    /// that end, in the order they were set. Does nothing while disabled.
    /// </summary>
    public void ProcessTimers()
    {
        if (IsEnabled == false)
        {
            return;
        }

        // A callback may set new timers or load a scene, so the ended ones are taken out first.
        List<Timer> EndedTimers = null;

        for (int i = 0; i < Timers.Count; i++)
        {
            Timer CurrentTimer = Timers[i];

            if (CurrentTimer.SetFrame == Time.frameCount)
            {
                continue;
            }

            CurrentTimer.SecondsLeft -= Time.deltaTime;

            if (CurrentTimer.SecondsLeft <= END_TOLERANCE)
            {
                if (EndedTimers == null)
                {
                    EndedTimers = new List<Timer>();
                }

                EndedTimers.Add(CurrentTimer);
                Timers.RemoveAt(i);
                i--;
            }
        }

        if (EndedTimers == null)
        {
            return;
        }

        foreach (Timer EndedTimer in EndedTimers)
        {
            if (EndedTimer.Callback != null)
            {
                EndedTimer.Callback();
            }
        }
    }

    /// <summary>
    /// Drops every pending timer (a new scene has loaded).
    /// </summary>
    public void ClearTimers()
    {
        Timers.Clear();
    }
}
