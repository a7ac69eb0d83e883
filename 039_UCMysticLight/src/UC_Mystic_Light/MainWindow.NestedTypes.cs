/*
 * Helpers nested in MainWindow. MouseSettingsWriter polls per-model monitor keys in the "LED"
 * registry area until they read empty, then uses the UI dispatcher to copy that model's LED
 * registry values into the INI file. MainDeviceMatch tests parts against one entry of
 * MainData.List_PartItem. DeviceRemoval takes a device out of the window's lists, buttons and zone
 * count and moves the selected part. The enums and the delegate type give names to style, status,
 * command and direction values and to a WMI event handler signature.
 */
using CommonAPI;
using Newtonsoft.Json;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO.Compression;
using System.Management;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Runtime.Serialization.Json;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Windows.Web.Http;

namespace UC_Mystic_Light
{
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        private sealed partial class MouseSettingsWriter
        {
            /// <summary>
            /// Blocks whichever thread calls it, checking every 100 ms with no upper limit. Because
            /// the comparison is a string inequality, a key read that yields null also keeps the
            /// loop waiting.
            /// </summary>
            internal void WaitThenSaveGM50()
            {
                while (MainData.GetRegKey("LED", "GM50_Monitor") != "")
                {
                    Thread.Sleep(100);
                }
                // The INI write is marshalled to the UI dispatcher. The delegate is cached in
                // saveGM50Action, so repeated calls reuse one Action.
                Application.Current.Dispatcher.BeginInvoke(this.saveGM50Action ?? (this.saveGM50Action = new Action(this.SaveGM50)), System.Array.Empty<object>());
            }

            /// <summary>
            /// Runs on the UI thread when queued by WaitThenSaveGM50. It reads the current registry
            /// values at run time, not when the wait ended, and writes them under main_section with
            /// INI key names spelled differently from the registry names.
            /// </summary>
            internal void SaveGM50()
            {
                this.ini.IniWriteValue(this.main_section, "GM50 Direction", MainData.GetRegKey("LED", "GM50 DIRECTION"));
                this.ini.IniWriteValue(this.main_section, "GM50 Fadeout", MainData.GetRegKey("LED", "GM50 FADEOUT"));
            }

            /// <summary>
            /// Same polling rule as WaitThenSaveGM50, gated on the GM11 monitor key.
            /// </summary>
            internal void WaitThenSaveGM11()
            {
                while (MainData.GetRegKey("LED", "GM11_Monitor") != "")
                {
                    Thread.Sleep(100);
                }
                Application.Current.Dispatcher.BeginInvoke(this.saveGM11Action ?? (this.saveGM11Action = new Action(this.SaveGM11)), System.Array.Empty<object>());
            }

            /// <summary>
            /// Copies only the direction value; unlike the GM50 and GM30 saves, no fadeout entry is
            /// written.
            /// </summary>
            internal void SaveGM11()
            {
                this.ini.IniWriteValue(this.main_section, "GM11 Direction", MainData.GetRegKey("LED", "GM11 DIRECTION"));
            }

            /// <summary>
            /// Same polling rule as WaitThenSaveGM50, gated on the GM30 monitor key.
            /// </summary>
            internal void WaitThenSaveGM30()
            {
                while (MainData.GetRegKey("LED", "GM30_Monitor") != "")
                {
                    Thread.Sleep(100);
                }
                Application.Current.Dispatcher.BeginInvoke(this.saveGM30Action ?? (this.saveGM30Action = new Action(this.SaveGM30)), System.Array.Empty<object>());
            }

            /// <summary>
            /// Besides direction and fadeout, this save also copies the "CustomColors" registry
            /// value into the same INI section.
            /// </summary>
            internal void SaveGM30()
            {
                this.ini.IniWriteValue(this.main_section, "GM30 Direction", MainData.GetRegKey("LED", "GM30 DIRECTION"));
                this.ini.IniWriteValue(this.main_section, "GM30 Fadeout", MainData.GetRegKey("LED", "GM30 FADEOUT"));
                this.ini.IniWriteValue(this.main_section, "CustomColors", MainData.GetRegKey("LED", "CustomColors"));
            }
        }

        private sealed class MainDeviceMatch
        {
            /// <summary>
            /// Has the shape of a Predicate&lt;PartItem&gt;, true when x has the same MainDevice
            /// string as the part at index i. The field i must be a valid index into
            /// MainData.List_PartItem when this runs.
            /// </summary>
            internal bool Matches(PartItem x)
            {
                return x.MainDevice == MainData.List_PartItem[this.i].MainDevice;
            }

            public int i;
        }

        private enum AllSyncStyle
        {
            Off,
            Rainbow,
            ColorShift,
            Lapped,
            Sequence,
            MusicMovie,
            Music,
            Marquee,
            Breathing,
            /// <summary>
            /// Breathing takes 8 implicitly from its position, so Breathing and Breath are the same
            /// value and either name can be used for it.
            /// </summary>
            Breath = 8,
            Flashing = 9,
            NoAnimation = 10,
            CPUTemp = 11
        }

        private enum AllSyncStyleMB800
        {
            Off,
            Wave,
            Steady,
            Breath,
            CPUTemp,
            Flashing,
            ColorCycle,
            Music,
            MLG,
            // Named by ChangeAllLists and given no place above.
            ColorShift
        }

        /// <summary>
        /// Has the same parameters as a System.Management EventArrived handler.
        /// </summary>
        public delegate void Delegate_EventWatcher(object sender, EventArrivedEventArgs e);

        private enum Enum_DynamicLight_Status_Value
        {
            Off,
            On
        }

        internal enum Enum_ML_Keeper_CMD_Apply_Value
        {
            /// <summary>
            /// Apply and UnknownError follow implicitly as 1 and 2.
            /// </summary>
            Default = 0,
            Apply,
            UnknownError
        }

        public enum Enum_PerKey_Direction
        {
            Up = 0,
            Down,
            Left,
            Right
        }

        private enum ResetBtArray
        {
            Insert,
            Remove
        }

        private sealed class DeviceRemoval
        {
            /// <summary>
            /// All four public fields must be set first, since ID, indexs and window are used
            /// without null checks. The routine changes shared window state in order: lists, button
            /// array, icon count and zone, then the selected index, and finally the visible
            /// selection.
            /// </summary>
            internal void ApplyRemoval()
            {
                this.indexs.Clear();
                this.indexs.Add(this.Uindex);
                this.window.ChangeAllLists(this.indexs, -1);
                // For this one ID the single-index overload runs twice, and the same ID also gets
                // a "|2" button suffix and a two-step index shift below. Other IDs get one call,
                // "|1" and a one-step shift.
                if (this.ID == "VID_0DB0&PID_0B41")
                {
                    this.window.ChangeAllLists(this.Uindex);
                    this.window.ChangeAllLists(this.Uindex);
                }
                else
                {
                    this.window.ChangeAllLists(this.Uindex);
                }
                if (this.ID.Equals("VID_0DB0&PID_0B41"))
                {
                    this.window.ModifyButtonArray(1,(this.ID + "|" + this.Uindex.ToString() + "|2"));
                }
                else
                {
                    this.window.ModifyButtonArray(1, (this.ID + "|" + this.Uindex.ToString() + "|1"));
                }
                // IconCount is decremented before ChangeZone so the zone layout is rebuilt for the
                // reduced count.
                this.window.IconCount = this.window.IconCount - 1;
                this.window.ChangeZone(this.window.IconCount, this.window.StackButtonArray);
                // Keeps CurrentPartIndex on the same part after earlier entries are removed.
                // Example: current 5, Uindex 2, ID "VID_0DB0&PID_0B41" gives 3; any other ID gives
                // 4. An index at or below Uindex is left as it is.
                if (this.window.CurrentPartIndex > this.Uindex)
                {
                    if (this.ID == "VID_0DB0&PID_0B41")
                    {
                        this.window.CurrentPartIndex = this.window.CurrentPartIndex - 2;
                    }
                    else
                    {
                        this.window.CurrentPartIndex = this.window.CurrentPartIndex - 1;
                    }
                }
                // Reselection happens only when the part on show belongs to the removed device and
                // AllSync is off; otherwise the selection stays as it is.
                if (this.window.CurrentPartTag.IndexOf(this.ID) > -1)
                {
                    if (!this.window.AllSync.IsChecked.Value)
                    {
                        if (this.window.StackButtonArray[0] != null)
                        {
                            // When the first button belongs to another device, selection falls
                            // back to index 0. When the first button also belongs to the removed
                            // device, or no first button exists, the panel is closed instead.
                            if (this.window.StackButtonArray[0].stack_button.Tag.ToString().IndexOf(this.ID) < 0)
                            {
                                this.window.CurrentPartIndex = 0;
                                // With more than one part, PerKey_AllSync set to "1", and the
                                // first part's MainDevice one of the listed IDs or
                                // Class_26Zone.DeviceID, selection starts at index 1 instead of 0.
                                if (MainData.List_PartItem.Count > 1 && MainData.GetRegKey("LED", "PerKey_AllSync") == "1" && (MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1565" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1601" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1602" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1604" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1606" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1608" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2633" || MainData.List_PartItem[0].MainDevice == "VID_1462&PID_1603" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1607" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_1801" || MainData.List_PartItem[0].MainDevice == "VID_0DB0&PID_2654" || MainData.List_PartItem[0].MainDevice == Class_26Zone.DeviceID))
                                {
                                    this.window.CurrentPartIndex = this.window.CurrentPartIndex + 1;
                                }
                                // Any exception from the simulated click, including an index
                                // outside StackButtonArray, is swallowed and the method returns
                                // with CurrentPartIndex already changed.
                                try
                                {
                                    this.window.stack_button_Click(this.window.StackButtonArray[this.window.CurrentPartIndex].stack_button, null);
                                    return;
                                }
                                catch
                                {
                                    return;
                                }
                            }
                            this.window.Button_Close_Click();
                            return;
                        }
                        else
                        {
                            this.window.Button_Close_Click();
                        }
                    }
                }
            }

            /// <summary>
            /// Working list that is cleared and refilled with Uindex on each ApplyRemoval call; it
            /// must be non-null beforehand.
            /// </summary>
            public List<int> indexs;

            public int Uindex;

            public string ID;

            public MainWindow window;
        }
    }
}
