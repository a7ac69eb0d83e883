using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
        /// program of slot 1..5, whose icon goes to the screens; the other groups go to every screen
        /// whole (ChangedScreenSettings). A screen that refuses a setting is logged.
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
            foreach (KeyValuePair<string, byte[]> setting in ChangedScreenSettings(changed))
            {
                foreach (int index in MEG381_Index)
                {
                    try
                    {
                        SendScreenSetting(index, setting.Key, setting.Value);
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print("Screen " + index + " " + setting.Key, ex);
                    }
                }
            }
            Reg.SetKeyValue(Reg.MEG381Setting_Path, "Changed", "", Reg.kStr);
        }

        /// <summary>
        /// The screen settings the changed tags touch, each group read whole from the page's saved
        /// values in tag order: the OLED switch "0000" (0 is on), the main-menu entries "0001".."0010",
        /// the lighting sync "1101".."1111", the monitor items "3001".."3011" and the animations
        /// "4001".."4002". "INIT" touches every group.
        /// </summary>
        internal static Dictionary<string, byte[]> ChangedScreenSettings(string changed)
        {
            string[] tags = changed.Split('/');
            bool init = changed == "INIT";
            Func<string, int, int, byte[]> values = (prefix, first, count) =>
                Enumerable.Range(first, count).Select(n => (byte)Convert.ToInt32(Reg.GetKeyValue(Reg.MEG381Setting_Path, prefix + n.ToString("00")))).ToArray();

            Dictionary<string, byte[]> settings = new Dictionary<string, byte[]>();
            if (init || tags.Contains("0000"))
                settings["Display"] = values("00", 0, 1);
            if (init || tags.Any(t => t.Length == 4 && t.StartsWith("00") && t != "0000"))
                settings["MainMenu"] = values("00", 1, 10);
            if (init || tags.Any(t => t.Length == 4 && t.StartsWith("11")))
                settings["LightingSync"] = values("11", 1, 11);
            if (init || tags.Any(t => t.Length == 4 && t[0] == '3'))
                settings["Monitor"] = values("30", 1, 11);
            if (init || tags.Any(t => t.Length == 4 && t[0] == '4'))
                settings["Animation"] = values("40", 1, 2);
            return settings;
        }

        private static void SendScreenSetting(int index, string name, byte[] value)
        {
            switch (name)
            {
                case "Display":
                    OLED._SetOLEDDisplay(index, ref value[0]);
                    break;
                case "MainMenu":
                    OLED._ShowMainMenu(index, ref value[0]);
                    break;
                case "LightingSync":
                    OLED._SetOLEDMysticLightSync(index, ref value[0]);
                    break;
                case "Monitor":
                    OLED._ShowOLEDType(index, (byte)MenuEntry.Monitor, ref value[0]);
                    break;
                case "Animation":
                    // Each chosen animation's image, beside the shortcut's default one, under
                    // hierarchy 4 (the tag group) and the animation's number.
                    for (int n = 1; n <= value.Length; n++)
                    {
                        string file = Reg.GearFolder + @"MEG381_KC\Animation" + n + ".gif";
                        if (value[n - 1] != 1 || !File.Exists(file))
                            continue;
                        byte[] data = File.ReadAllBytes(file);
                        ushort checksum = 0;
                        foreach (byte b in data)
                            checksum += b;
                        OLED.HierarchyNum hierarchy = new OLED.HierarchyNum { H1 = 4, H2 = (byte)n, H3 = 0 };
                        OLED._UploadOLEDIMAGE(ref Handle, index, ref hierarchy, (uint)data.Length, checksum, ref data[0]);
                    }
                    break;
            }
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
