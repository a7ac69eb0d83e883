/*
 * Drives the all-sync lighting styles. Twelve integer lists (Off, Rainbow, ColorShift, Lapped,
 * Sequence, Movie, Music, Marquee, Breathing, Flashing, NoAnimation, CPUTemp) record which part
 * indexes each style covers, and a worker thread runs for each style. Every change follows the
 * same order: StopAllSyncThread aborts the workers, the lists and the registry or color fields are
 * updated, SaveProfile writes ML3.cfg, and StartAllSyncThread builds fresh threads. RunStyles
 * moves a group of parts to one style and Monitor_3FA4_Change adds one part. The three
 * ChangeAllLists overloads move, renumber or bump indexes across all twelve lists.
 */
using CS_CommonAPI.Class;
using CS_CommonAPI.Manager;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace UC_Dynamic
{
    public partial class MainWindow
    {
        /// <summary>
        /// Moves every part index named in infos to style style_index and restarts the workers.
        /// infos is a comma-separated list of integers; for example, "0,2,5" gives indexes 0, 2 and
        /// 5. Convert.ToInt32 throws FormatException on an empty or non-numeric field such as in
        /// "0,,5", before any thread is stopped. r, g and b are kept only in the NoAnimation,
        /// Breathing, Flashing, Marquee and Music cases.
        /// </summary>
        private void RunStyles(string infos, int style_index, byte r, byte g, byte b)
        {
            // Convert.ToInt32 accepts whitespace around a number, as in "0, 2". Duplicates are
            // kept, so "1,1" lists index 1 twice.
            string[] s1 = infos.Split(',');
            List<int> ChangeIndexs = new List<int>();

            for (int i = 0; i < s1.Length; i++)
            {
                ChangeIndexs.Add(Convert.ToInt32(s1[i]));
            }

            // Every style thread is aborted before the lists and registry values change;
            // StartAllSyncThread at the end starts fresh ones.
            StopAllSyncThread();

            // All twelve per-style registry values are blanked, whichever style is chosen.
            MainData.SetRegKey("LED", "StyleNoAnimation", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleOff", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleRainbow", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleBreathing", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleFlashing", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleMarquee", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleColorShift", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleLapped", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleSequence", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleMusic", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleMovie", "", RegistryValueKind.String);
            MainData.SetRegKey("LED", "StyleCPUTemp", "", RegistryValueKind.String);


            // Replaces the chosen style's list with these indexes and removes one occurrence of
            // each from every other list.
            ChangeAllLists(ChangeIndexs, style_index);

            // Every moved part is sent 0,0,0 through SetDevicePathLED, whatever style it is moving
            // to.
            foreach (int item in ChangeIndexs)
            {
                SetDevicePathLED(item, 0, 0, 0);
            }

            // The same integer that picked the list above is cast to AllSyncStyle here. A value
            // with no case leaves every ThreadStart as it was, and the method only saves and
            // restarts.
            switch ((AllSyncStyle)style_index)
            {
                case AllSyncStyle.Off:

                    ThreadStart_TimerSyncOff = new ThreadStart(IlluminationMonitor_StyleOff);

                    break;
                // The color is stored in fields owned by the style, so each colored style keeps
                // its last color separately from the others.
                case AllSyncStyle.NoAnimation:

                    NoAnimation_R = r;
                    NoAnimation_G = g;
                    NoAnimation_B = b;

                    ThreadStart_TimerSyncNoAnimation = new ThreadStart(IlluminationMonitor_StyleNoAnimation);

                    break;
                case AllSyncStyle.Breathing:

                    Breathing_R = r;
                    Breathing_G = g;
                    Breathing_B = b;

                    ThreadStart_TimerSyncBreathing = new ThreadStart(IlluminationMonitor_StyleBreathing);

                    break;
                case AllSyncStyle.Flashing:

                    Flashing_R = r;
                    Flashing_G = g;
                    Flashing_B = b;

                    ThreadStart_TimerSyncFlashing = new ThreadStart(IlluminationMonitor_StyleFlashing);

                    break;
                case AllSyncStyle.Marquee:

                    Marquee_R = r;
                    Marquee_G = g;
                    Marquee_B = b;

                    ThreadStart_TimerSyncMarquee = new ThreadStart(IlluminationMonitor_StyleMarquee);

                    break;
                // ColorShift, Lapped, Sequence, MusicMovie and Rainbow, like Off, ignore r, g and
                // b and only get a new ThreadStart.
                case AllSyncStyle.ColorShift:

                    ThreadStart_TimerSyncColorShift = new ThreadStart(IlluminationMonitor_StyleColorShift);

                    break;
                case AllSyncStyle.Lapped:

                    ThreadStart_TimerSyncLapped = new ThreadStart(IlluminationMonitor_StyleLapped);

                    break;
                case AllSyncStyle.Sequence:

                    ThreadStart_TimerSyncSequence = new ThreadStart(IlluminationMonitor_StyleSequence);

                    break;

                case AllSyncStyle.Music:

                    Music_R = r;
                    Music_G = g;
                    Music_B = b;

                    ThreadStart_TimerSyncMusic = new ThreadStart(IlluminationMonitor_StyleMusic);

                    break;
                case AllSyncStyle.MusicMovie:

                    ThreadStart_TimerSyncMovie = new ThreadStart(IlluminationMonitor_StyleMovie);

                    break;
                case AllSyncStyle.Rainbow:

                    ThreadStart_TimerSyncRainbow = new ThreadStart(IlluminationMonitor_StyleRainbow);

                    break;
                case AllSyncStyle.CPUTemp:
                    // CPUTemp writes its settings to the registry instead of color fields. Each
                    // row of Array_CPUTempMultiColorValue contributes its first three elements,
                    // each followed by a comma; for example, rows {255,0,0} and {0,0,255} give
                    // "255,0,0,0,0,255," with a trailing comma.
                    string colorString = "";

                    for (int i = 0; i < Array_CPUTempMultiColorValue.Length; i++)
                    {
                        colorString += Array_CPUTempMultiColorValue[i][0].ToString() + ",";
                        colorString += Array_CPUTempMultiColorValue[i][1].ToString() + ",";
                        colorString += Array_CPUTempMultiColorValue[i][2].ToString() + ",";
                    }

                    // These three values are written only when CPUTemp is chosen; other styles
                    // leave whatever was stored before, even though the Style* values above were
                    // blanked.
                    MainData.SetRegKey("LED", "MultiColorsAllsync_CPUTemp", colorString, RegistryValueKind.String);
                    MainData.SetRegKey("LED", "Allsync_CPUTemp1", iAll_CPUTemp1.ToString(), RegistryValueKind.String);
                    MainData.SetRegKey("LED", "Allsync_CPUTemp2", iAll_CPUTemp2.ToString(), RegistryValueKind.String);

                    ThreadStart_TimerSyncCPUTemp = new ThreadStart(IlluminationMonitor_StyleCPUTemp);

                    break;
            }

            // The profile is saved while the workers are still stopped. StartAllSyncThread then
            // creates new Thread objects from the ThreadStart fields set above.
            SaveProfile("ML3.cfg", false);
            StartAllSyncThread();

        }

        /// <summary>
        /// Adds one part index to the list for style_index without removing it from other lists and
        /// without checking for an existing copy, so a part can appear in several lists or twice in
        /// one. The numbers map as in ChangeAllLists: 0 Off, 1 Rainbow, 2 ColorShift, 3 Lapped, 4
        /// Sequence, 5 Movie, 6 Music, 7 Marquee, 8 Breathing, 9 Flashing, 10 NoAnimation, 11
        /// CPUTemp. Any other value adds nothing but still saves and restarts.
        /// </summary>
        public void Monitor_3FA4_Change(int index, int style_index)
        {
            // As in RunStyles, the list change happens between aborting all workers and starting
            // fresh ones.
            StopAllSyncThread();

            // The checks are separate ifs rather than else-if, but each tests a different number,
            // so at most one list receives the index.
            if (style_index == 8)
            {
                list_Breathing.Add(index);
            }
            if (style_index == 9)
            {
                list_Flashing.Add(index);
            }
            if (style_index == 7)
            {
                list_Marquee.Add(index);
            }
            if (style_index == 2)
            {
                list_ColorShift.Add(index);
            }
            if (style_index == 3)
            {
                list_Lapped.Add(index);
            }
            if (style_index == 4)
            {
                list_Sequence.Add(index);
            }
            if (style_index == 0)
            {
                list_Off.Add(index);
            }
            if (style_index == 10)
            {
                list_NoAnimation.Add(index);
            }
            if (style_index == 1)
            {
                list_Rainbow.Add(index);
            }
            if (style_index == 6)
            {
                list_Music.Add(index);
            }
            if (style_index == 5)
            {
                list_Movie.Add(index);
            }
            if (style_index == 11)
            {
                list_CPUTemp.Add(index);
            }

            SaveProfile("ML3.cfg", false);
            StartAllSyncThread();
        }

        /// <summary>
        /// Works through each of the twelve style lists in turn. The list matching style_index is
        /// replaced by a copy of indexs, and every other list loses the first occurrence of each
        /// value in indexs. A style_index outside 0–11, such as the -1 passed from
        /// SmartRGB_Break_Chan, takes the removal branch for every list and so takes the parts out
        /// of all styles.
        /// </summary>
        private void ChangeAllLists(List<int> indexs, int style_index)
        {
            //----------breathing---------- 
            if (style_index == 8)
            {
                // Clearing first drops parts that were on this style but are not in indexs, and
                // this call adds them to no other list. For example, list_Breathing [1,3] with
                // indexs [4,5] becomes [4,5].
                list_Breathing.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Breathing.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    // The scan stops at the first match, so only one copy is removed:
                    // list_Breathing [1,3,3] with indexs [3] becomes [1,3]. The break right after
                    // RemoveAt also keeps the loop from going on over shifted positions.
                    for (int j = 0; j < list_Breathing.Count; j++)
                    {
                        if (index == list_Breathing[j])
                        {
                            list_Breathing.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            //----------flashing----------
            if (style_index == 9)
            {
                // Flashing is style 9; it uses the same replace-or-remove rule as Breathing.
                list_Flashing.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Flashing.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Flashing.Count; j++)
                    {
                        if (index == list_Flashing[j])
                        {
                            list_Flashing.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            //---------marquee-----------

            if (style_index == 7)
            {
                // Marquee is style 7.
                list_Marquee.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Marquee.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Marquee.Count; j++)
                    {
                        if (index == list_Marquee[j])
                        {
                            list_Marquee.RemoveAt(j);

                            break;
                        }
                    }
                }
            }

            //-------ColorShift----------

            if (style_index == 2)
            {
                // ColorShift is style 2.
                list_ColorShift.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_ColorShift.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_ColorShift.Count; j++)
                    {
                        if (index == list_ColorShift[j])
                        {
                            list_ColorShift.RemoveAt(j);
                            break;
                        }

                    }
                }
            }

            //----------Lapped--------
            if (style_index == 3)
            {
                // Lapped is style 3.
                list_Lapped.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Lapped.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Lapped.Count; j++)
                    {
                        if (index == list_Lapped[j])
                        {
                            list_Lapped.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            //-------Sequence----------

            if (style_index == 4)
            {
                // Sequence is style 4.
                list_Sequence.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Sequence.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Sequence.Count; j++)
                    {
                        if (index == list_Sequence[j])
                        {
                            list_Sequence.RemoveAt(j);

                            break;
                        }
                    }
                }
            }

            //--------Off--------
            if (style_index == 0)
            {
                // Off is style 0.
                list_Off.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Off.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Off.Count; j++)
                    {
                        if (index == list_Off[j])
                        {
                            list_Off.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            //---NoAnimation----

            if (style_index == 10)
            {
                // NoAnimation is style 10.
                list_NoAnimation.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_NoAnimation.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_NoAnimation.Count; j++)
                    {
                        if (index == list_NoAnimation[j])
                        {
                            list_NoAnimation.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            //--------Rainbow-------
            if (style_index == 1)
            {
                // Rainbow is style 1.
                list_Rainbow.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Rainbow.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Rainbow.Count; j++)
                    {
                        if (index == list_Rainbow[j])
                        {
                            list_Rainbow.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            //--------Music-------

            if (style_index == 6)
            {
                // Music is style 6.
                list_Music.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Music.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Music.Count; j++)
                    {
                        if (index == list_Music[j])
                        {
                            list_Music.RemoveAt(j);
                            break;
                        }

                    }
                }
            }

            //--------Music Movie-------
            if (style_index == 5)
            {
                // Movie is style 5.
                list_Movie.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_Movie.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_Movie.Count; j++)
                    {
                        if (index == list_Movie[j])
                        {
                            list_Movie.RemoveAt(j);

                            break;
                        }
                    }
                }
            }

            //--------CPU Temp-------
            if (style_index == 11)
            {
                // CPUTemp is style 11 and is the last list handled.
                list_CPUTemp.Clear();

                for (int j = 0; j < indexs.Count; j++)
                {
                    list_CPUTemp.Add(indexs[j]);
                }

            }
            else
            {
                foreach (int index in indexs)
                {
                    for (int j = 0; j < list_CPUTemp.Count; j++)
                    {
                        if (index == list_CPUTemp[j])
                        {
                            list_CPUTemp.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shifts stored indexes the way list positions shift when the element at position index is
        /// removed. Every entry greater than index, in all twelve lists, drops by one; an entry
        /// equal to index is left as it is. For example, index 2 turns [1,3,5] into [1,2,4], while
        /// an entry of 2 would stay 2.
        /// </summary>
        private void ChangeAllLists(int index)
        {
            // Each list is scanned in full, so every entry above index moves, not just the first.
            for (int j = 0; j < list_Breathing.Count; j++)
            {
                if (index < list_Breathing[j])
                {
                    list_Breathing[j]--;
                }
            }

            for (int j = 0; j < list_Flashing.Count; j++)
            {
                if (index < list_Flashing[j])
                {
                    list_Flashing[j]--;
                }
            }

            for (int j = 0; j < list_Marquee.Count; j++)
            {
                if (index < list_Marquee[j])
                {
                    list_Marquee[j]--;
                }
            }

            for (int j = 0; j < list_ColorShift.Count; j++)
            {
                if (index < list_ColorShift[j])
                {
                    list_ColorShift[j]--;
                }
            }

            for (int j = 0; j < list_Lapped.Count; j++)
            {
                if (index < list_Lapped[j])
                {
                    list_Lapped[j]--;
                }
            }

            for (int j = 0; j < list_Sequence.Count; j++)
            {
                if (index < list_Sequence[j])
                {
                    list_Sequence[j]--;
                }
            }

            for (int j = 0; j < list_Off.Count; j++)
            {
                if (index < list_Off[j])
                {
                    list_Off[j]--;
                }
            }

            for (int j = 0; j < list_NoAnimation.Count; j++)
            {
                if (index < list_NoAnimation[j])
                {
                    list_NoAnimation[j]--;
                }
            }

            for (int j = 0; j < list_Rainbow.Count; j++)
            {
                if (index < list_Rainbow[j])
                {
                    list_Rainbow[j]--;
                }
            }

            for (int j = 0; j < list_Music.Count; j++)
            {
                if (index < list_Music[j])
                {
                    list_Music[j]--;
                }
            }

            for (int j = 0; j < list_Movie.Count; j++)
            {
                if (index < list_Movie[j])
                {
                    list_Movie[j]--;
                }
            }

            // CPUTemp gets the same shift as the eleven lists above.
            for (int j = 0; j < list_CPUTemp.Count; j++)
            {
                if (index < list_CPUTemp[j])
                {
                    list_CPUTemp[j]--;
                }
            }
        }

        /// <summary>
        /// Adds one to every entry equal to MainData.List_PartItem.Count in all twelve lists; other
        /// entries are untouched. Each entry is tested once, so with Count 4 the list [1,4] becomes
        /// [1,5], not [1,6]. With Count 4, the list [4,5] becomes [5,5].
        /// </summary>
        private void ChangeAllLists()
        {
            for (int j = 0; j < list_Breathing.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Breathing[j])
                {
                    list_Breathing[j]++;
                }
            }

            for (int j = 0; j < list_Flashing.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Flashing[j])
                {
                    list_Flashing[j]++;
                }
            }

            for (int j = 0; j < list_Marquee.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Marquee[j])
                {
                    list_Marquee[j]++;
                }
            }

            for (int j = 0; j < list_ColorShift.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_ColorShift[j])
                {
                    list_ColorShift[j]++;
                }
            }

            for (int j = 0; j < list_Lapped.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Lapped[j])
                {
                    list_Lapped[j]++;
                }
            }

            for (int j = 0; j < list_Sequence.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Sequence[j])
                {
                    list_Sequence[j]++;
                }
            }

            for (int j = 0; j < list_Off.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Off[j])
                {
                    list_Off[j]++;
                }
            }

            for (int j = 0; j < list_NoAnimation.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_NoAnimation[j])
                {
                    list_NoAnimation[j]++;
                }
            }

            for (int j = 0; j < list_Rainbow.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Rainbow[j])
                {
                    list_Rainbow[j]++;
                }
            }

            for (int j = 0; j < list_Music.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Music[j])
                {
                    list_Music[j]++;
                }
            }

            for (int j = 0; j < list_Movie.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_Movie[j])
                {
                    list_Movie[j]++;
                }
            }

            for (int j = 0; j < list_CPUTemp.Count; j++)
            {
                if (MainData.List_PartItem.Count == list_CPUTemp[j])
                {
                    list_CPUTemp[j]++;
                }
            }
        }

        /// <summary>
        /// Aborts every style worker and the two check threads, skipping null fields for threads
        /// never created. Each field keeps pointing at its old Thread until StartAllSyncThread
        /// replaces it.
        /// </summary>
        private void StopAllSyncThread()
        {
            // SetDevicePathRainbow(0x00, false) is sent first, and only when at least one part
            // exists; with an empty part list only the threads are aborted.
            if (MainData.List_PartItem.Count > 0)
            {
                SetDevicePathRainbow(0x00, false);
            }


            // Thread_TimerSync is aborted here but is not started by StartAllSyncThread.
            if (this.Thread_TimerSync != null)
            {
                this.Thread_TimerSync.Abort();
            }

            if (this.Thread_TimerSyncNoAnimation != null)
            {
                this.Thread_TimerSyncNoAnimation.Abort();
            }

            if (this.Thread_TimerSyncOff != null)
            {
                this.Thread_TimerSyncOff.Abort();
            }

            if (this.Thread_TimerSyncRainbow != null)
            {
                this.Thread_TimerSyncRainbow.Abort();
            }

            if (this.Thread_TimerSyncBreathing != null)
            {
                this.Thread_TimerSyncBreathing.Abort();
            }

            if (this.Thread_TimerSyncFlashing != null)
            {
                this.Thread_TimerSyncFlashing.Abort();
            }

            if (this.Thread_TimerSyncMarquee != null)
            {
                this.Thread_TimerSyncMarquee.Abort();
            }

            if (this.Thread_TimerSyncColorShift != null)
            {
                this.Thread_TimerSyncColorShift.Abort();
            }

            if (this.Thread_TimerSyncLapped != null)
            {
                this.Thread_TimerSyncLapped.Abort();
            }

            if (this.Thread_TimerSyncSequence != null)
            {
                this.Thread_TimerSyncSequence.Abort();
            }

            if (this.Thread_TimerSyncMusic != null)
            {
                this.Thread_TimerSyncMusic.Abort();
            }

            if (this.Thread_TimerSyncMovie != null)
            {
                this.Thread_TimerSyncMovie.Abort();
            }

            // This field may hold a Thread that was created but never started, because
            // StartAllSyncThread starts it only when the first part lists CPUTemp.
            if (this.Thread_TimerSyncCPUTemp != null)
            {
                this.Thread_TimerSyncCPUTemp.Abort();
            }

            // Of the two check threads, only Thread_TimerRazerCheck is restarted by
            // StartAllSyncThread, and only on platform types other than the one it excludes.
            if (this.Thread_TimerRazerCheck != null)
            {
                this.Thread_TimerRazerCheck.Abort();
            }

            if (this.Thread_TimerRazerSwitchCheck != null)
            {
                this.Thread_TimerRazerSwitchCheck.Abort();
            }

        }

        /// <summary>
        /// Creates and starts a new Thread for each style worker. A Thread object cannot be started
        /// twice, so each call builds new ones rather than reusing those StopAllSyncThread aborted.
        /// ThreadStart fields set by RunStyles are reused, and a null one falls back to the
        /// IlluminationMonitor method for that style. The eleven other style threads always start;
        /// only the CPUTemp and check threads are conditional.
        /// </summary>
        private void StartAllSyncThread()
        {

            if (ThreadStart_TimerSyncNoAnimation == null)
            {
                ThreadStart_TimerSyncNoAnimation = new ThreadStart(IlluminationMonitor_StyleNoAnimation);
            }
            Thread_TimerSyncNoAnimation = new Thread(ThreadStart_TimerSyncNoAnimation);
            Thread_TimerSyncNoAnimation.Start();

            if (ThreadStart_TimerSyncOff == null)
            {
                ThreadStart_TimerSyncOff = new ThreadStart(IlluminationMonitor_StyleOff);
            }
            Thread_TimerSyncOff = new Thread(ThreadStart_TimerSyncOff);
            Thread_TimerSyncOff.Start();

            if (ThreadStart_TimerSyncRainbow == null)
            {
                ThreadStart_TimerSyncRainbow = new ThreadStart(IlluminationMonitor_StyleRainbow);
            }
            Thread_TimerSyncRainbow = new Thread(ThreadStart_TimerSyncRainbow);
            Thread_TimerSyncRainbow.Start();

            if (ThreadStart_TimerSyncBreathing == null)
            {
                ThreadStart_TimerSyncBreathing = new ThreadStart(IlluminationMonitor_StyleBreathing);
            }
            Thread_TimerSyncBreathing = new Thread(ThreadStart_TimerSyncBreathing);
            Thread_TimerSyncBreathing.Start();

            if (this.ThreadStart_TimerSyncFlashing == null)
            {
                ThreadStart_TimerSyncFlashing = new ThreadStart(IlluminationMonitor_StyleFlashing);
            }
            Thread_TimerSyncFlashing = new Thread(ThreadStart_TimerSyncFlashing);
            Thread_TimerSyncFlashing.Start();

            if (ThreadStart_TimerSyncMarquee == null)
            {
                ThreadStart_TimerSyncMarquee = new ThreadStart(IlluminationMonitor_StyleMarquee);
            }
            Thread_TimerSyncMarquee = new Thread(ThreadStart_TimerSyncMarquee);
            Thread_TimerSyncMarquee.Start();

            if (ThreadStart_TimerSyncColorShift == null)
            {
                ThreadStart_TimerSyncColorShift = new ThreadStart(IlluminationMonitor_StyleColorShift);
            }
            Thread_TimerSyncColorShift = new Thread(ThreadStart_TimerSyncColorShift);
            Thread_TimerSyncColorShift.Start();

            if (ThreadStart_TimerSyncLapped == null)
            {
                ThreadStart_TimerSyncLapped = new ThreadStart(IlluminationMonitor_StyleLapped);
            }
            Thread_TimerSyncLapped = new Thread(ThreadStart_TimerSyncLapped);
            Thread_TimerSyncLapped.Start();

            if (ThreadStart_TimerSyncSequence == null)
            {
                ThreadStart_TimerSyncSequence = new ThreadStart(IlluminationMonitor_StyleSequence);
            }
            Thread_TimerSyncSequence = new Thread(ThreadStart_TimerSyncSequence);
            Thread_TimerSyncSequence.Start();

            if (ThreadStart_TimerSyncMusic == null)
            {
                ThreadStart_TimerSyncMusic = new ThreadStart(IlluminationMonitor_StyleMusic);
            }
            Thread_TimerSyncMusic = new Thread(ThreadStart_TimerSyncMusic);
            Thread_TimerSyncMusic.Start();

            if (ThreadStart_TimerSyncMovie == null)
            {
                ThreadStart_TimerSyncMovie = new ThreadStart(IlluminationMonitor_StyleMovie);
            }
            Thread_TimerSyncMovie = new Thread(ThreadStart_TimerSyncMovie);
            Thread_TimerSyncMovie.Start();

            if (ThreadStart_TimerSyncCPUTemp == null)
            {
                ThreadStart_TimerSyncCPUTemp = new ThreadStart(IlluminationMonitor_StyleCPUTemp);
            }
            // The CPUTemp Thread is always created, so StopAllSyncThread later finds a non-null
            // field. It is started only when the first part's Style list contains
            // EnumStyle.CPUTemp, and never when there are no parts.
            Thread_TimerSyncCPUTemp = new Thread(ThreadStart_TimerSyncCPUTemp);

            if (MainData.List_PartItem.Count > 0)
            {
                // Only List_PartItem[0] is checked; a later part listing CPUTemp does not start
                // the thread if the first part does not.
                if (MainData.List_PartItem[0].Style.FindIndex(x => x == EnumStyle.CPUTemp) > -1)
                {
                    Thread_TimerSyncCPUTemp.Start();
                }
            }

            // On the excluded platform type no new check thread is created, so
            // Thread_TimerRazerCheck keeps its previous Thread or stays null.
            if (DataCenter.PlatformInfo.PlatformType != CS_CommonAPI.Enum_Platform.ASROCK_AMD_OLD)
            {
                if (ThreadStart_TimerRazerCheck == null)
                {
                    ThreadStart_TimerRazerCheck = new ThreadStart(IlluminationMonitor_RazerCheck);
                }
                Thread_TimerRazerCheck = new Thread(ThreadStart_TimerRazerCheck);
                Thread_TimerRazerCheck.Start();
            }


        }
    }
}
