using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace MEG381_KC
{
    /// <summary>
    /// MEG381_KC.exe, started by the Gaming Gear SDK plug-in when the knob controller's page asks
    /// for it. It finds the screens, starts the lighting sync, hardware-monitor and weather pages,
    /// then serves the page's saved settings and the knob.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The indexes of the connected screens, 0 to the IC count less one.
        /// </summary>
        public static List<int> MEG381_Index = new List<int>();
        public static IntPtr Handle = IntPtr.Zero;

        private const int PollInterval_ms = 100;

        /// <summary>
        /// The knob's first hierarchy level is the main-menu entry, numbered as the page's
        /// settings "0001".."0010"; the second is the item chosen in it (0 while none is).
        /// </summary>
        private enum MenuEntry : byte
        {
            MysticLight = 1,
            Shortcut = 2,
            Monitor = 3,
            Volume = 4,
            MusicSwitch = 5,
            Mode = 6,
            ResponseTime = 7,
            InputSource = 8,
            GSync = 9,
            DPOverClocking = 10
        }

        private static void Main()
        {
            C_Log.Init(Reg.GearFolder + "MEG381_KC", "MEG381_KC");

            int count = 0;
            OLED._GetICNumber(ref count);
            for (int i = 0; i < count; i++)
            {
                MEG381_Index.Add(i);
            }
            C_Log.Print("Screens: " + count);

            MysticLight.Init();
            HWMonitor.Init();
            Weather.Init();

            OLED.Knob[] knobs = new OLED.Knob[count];
            for (int i = 0; i < count; i++)
            {
                OLED.GetKnob(MEG381_Index[i], ref knobs[i]);
            }

            while (true)
            {
                try
                {
                    ApplyChangedSettings();
                    for (int i = 0; i < count; i++)
                    {
                        ServeKnob(MEG381_Index[i], ref knobs[i]);
                    }
                }
                catch (Exception ex)
                {
                    C_Log.Print("Main loop", ex);
                }
                Thread.Sleep(PollInterval_ms);
            }
        }

        /// <summary>
        /// The page writes the tags it changed to "Changed" ("2001/3004", or "INIT" after writing
        /// every default) and waits for it to be emptied. Shortcut tags "2001".."2005" hold the
        /// program of slot 1..5, whose icon goes to the screens.
        /// </summary>
        private static void ApplyChangedSettings()
        {
            string changed = Convert.ToString(Reg.GetKeyValue(Reg.MEG381Setting_Path, "Changed"));
            if (string.IsNullOrEmpty(changed))
            {
                return;
            }

            string[] tags = changed == "INIT" ? new[] { "2001", "2002", "2003", "2004", "2005" } : changed.Split('/');
            foreach (string tag in tags)
            {
                if (tag.Length == 4 && tag[0] == '2')
                {
                    Shortcut.ShortcutIconUpload(Convert.ToString(Reg.GetKeyValue(Reg.MEG381Setting_Path, tag)), tag[3]);
                }
            }
            Reg.SetKeyValue(Reg.MEG381Setting_Path, "Changed", "", Reg.kStr);
        }

        /// <summary>
        /// Turns count the volume; choosing an item runs it: a lighting style, a shortcut slot's
        /// program, a media key, or a monitor setting.
        /// </summary>
        private static void ServeKnob(int index, ref OLED.Knob knob)
        {
            byte menu = knob.H1;
            byte item = knob.H2;
            OLED.GetKnobNew(index, ref knob);
            int steps = (sbyte)(knob.Count_New - knob.Count);
            knob.Count = knob.Count_New;

            if ((MenuEntry)knob.H1 == MenuEntry.Volume)
            {
                if (steps > 0)
                    AudioControl.Vol_Up(steps);
                else if (steps < 0)
                    AudioControl.Vol_Down(-steps);
                return;
            }

            if (knob.H2 == 0 || (knob.H1 == menu && knob.H2 == item))
            {
                return;
            }

            switch ((MenuEntry)knob.H1)
            {
                case MenuEntry.MysticLight:
                    MysticLight.Sync = MysticLight.IsSync();
                    MysticLight.SetStyle(knob.H2);
                    break;
                case MenuEntry.Shortcut:
                    string program = Convert.ToString(Reg.GetKeyValue(Reg.MEG381Setting_Path, "200" + knob.H2));
                    if (!string.IsNullOrEmpty(program))
                        Process.Start(program);
                    break;
                case MenuEntry.MusicSwitch:
                    if (knob.H2 == 1) AudioControl.Media_Play();
                    else if (knob.H2 == 2) AudioControl.Media_Pause();
                    else if (knob.H2 == 3) AudioControl.Media_Next();
                    else if (knob.H2 == 4) AudioControl.Media_Prev();
                    break;
                case MenuEntry.Mode:
                    Monitor.SetMonitor(Monitor.VCPCode.Mode, knob.H2);
                    break;
                case MenuEntry.ResponseTime:
                    Monitor.SetMonitor(Monitor.VCPCode.ResponseTime, knob.H2);
                    break;
                case MenuEntry.InputSource:
                    Monitor.SetMonitor(Monitor.VCPCode.InputSource, knob.H2);
                    break;
                case MenuEntry.GSync:
                    Monitor.SetMonitor(Monitor.VCPCode.GSync, knob.H2);
                    break;
                case MenuEntry.DPOverClocking:
                    Monitor.SetMonitor(Monitor.VCPCode.DPOverClocking, knob.H2);
                    break;
            }
        }
    }
}
