/*
 * Plays a system alarm sound in a loop and stops it after 60 seconds through a one-shot timer.
 * stopSound ends it at once but leaves that timer pending, and Timer_StopSound_Stop cancels and
 * disposes the timer.
 */
using System;
using System.Threading;
using System.Media;

namespace LanneRia
{
    public class SoundPlay
    {
        private const string File = "c:\\Windows\\Media\\Alarm05.wav";
        /// <summary>
        /// Created once from a fixed path and reused by every call.
        /// </summary>
        private static SoundPlayer SimpleSound = new SoundPlayer(File);
        private static TimerCallback callback_StopSound;
        private static Timer Timer_StopSound;

       // 播放
        public static void playSimpleSound()
        {
            SimpleSound.PlayLooping();
            Timer_StopSound_Start();
        }

        // 停止
        public static void stopSound()
        {
            SimpleSound.Stop();
        }

        // 定時關閉計時器
        public static void Timer_StopSound_Task(Object obj)
        {
            SimpleSound.Stop();
        }

        // 開啟定時關閉計時器
        public static void Timer_StopSound_Start()
        {
            // Disposing the earlier timer means each play restarts the full 60 seconds.
            if (Timer_StopSound != null)
            {
                Timer_StopSound.Dispose();
            }
            callback_StopSound = new TimerCallback(Timer_StopSound_Task);
            // Due after 60 × 1000 = 60000 ms; a period of 0 makes the callback fire once.
            Timer_StopSound = new Timer(callback_StopSound, null, 60 * 1000, 0);
        }

        // 結束定時關閉計時器
        public static void Timer_StopSound_Stop()
        {
            if (Timer_StopSound != null)
            {
                // -1 is Timeout.Infinite, which disables the timer before it is disposed.
                Timer_StopSound.Change(-1, -1);
                Timer_StopSound.Dispose();
                Timer_StopSound = null;
                Thread.Sleep(1);
            }

        }
    }
}
