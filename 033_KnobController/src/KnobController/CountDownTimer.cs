using System;
using System.Diagnostics;

namespace KnobController
{
    /// <summary>
    /// The knob's countdown timer: counts down from the time set, can be paused and continued,
    /// and raises isAlarm once the time has run out (until Stop).
    /// </summary>
    internal class CountDownTimer
    {
        private TimeSpan SetTime = TimeSpan.Zero;
        private Stopwatch Elapsed = new Stopwatch();

        /// <summary>The time left; zero once the time has run out.</summary>
        internal TimeSpan CountingTime
        {
            get
            {
                TimeSpan left = SetTime - Elapsed.Elapsed;
                return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        /// <summary>True once a started countdown has reached zero.</summary>
        internal bool isAlarm
        {
            get { return SetTime > TimeSpan.Zero && Elapsed.Elapsed >= SetTime; }
        }

        internal void Start(int Hours, int Minutes, int Seconds)
        {
            SetTime = new TimeSpan(Hours, Minutes, Seconds);
            Elapsed.Restart();
        }

        internal void Pause()
        {
            Elapsed.Stop();
        }

        internal void Continue()
        {
            Elapsed.Start();
        }

        internal void Stop()
        {
            Elapsed.Reset();
            SetTime = TimeSpan.Zero;
        }
    }
}
