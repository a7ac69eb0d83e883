/*
 * Writes the current lighting state into the numbered profile file: which devices belong to each
 * effect list, the all-sync settings, each item's effect parameters and some device-specific
 * extras. SaveProfile_Device writes the active profile index to ProfileInfo.cfg at once and queues
 * the rest on the WPF dispatcher, so the profile body is written on the UI thread after the caller
 * has returned. Each effect list is stored as comma-joined device references, built either inline
 * or through ProfileListString. The per-item loop then writes sections whose names reuse the same
 * device and index pairs. Some extra keys are written later still, by background tasks that wait
 * for a registry marker to clear. For two device ids in the 'M' branch, no section is written; the
 * item instead triggers an effect save through a panel object and a Multimedia device class.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
#region Profile

        /// <summary>
        /// One effect list as the profile stores it: the entries of the other lists' encoding
        /// (graphics card "device|index", side light "SLI", headset stand "device|part index",
        /// linked device "ABLdevice", else the device), joined by commas.
        /// </summary>
        private string ProfileListString(List<int> list)
        {
            // Appends "entry," for each element and cuts the final comma at the end, so a single
            // pass handles every kind of entry without a separate join step.
            string str = "";
            foreach (int i in list)
            {
                // This test comes first because an index at or past List_PartItem.Count has no
                // item to inspect. The later tests run in a fixed order, so a type containing both
                // 'V' and 'S01' takes the 'V' form. Example: List_PartItem has four items and the
                // list is [0, 2, 7]. Item 0 has type 'V01', MainDevice 'D0' and ExtendParameter1
                // [5, 1]. Item 2 has type 'T0E' and MainDevice 'D2'. The result is
                // 'D0|1,D2|2,ABLdevice'.
                if (i >= MainData.List_PartItem.Count)
                    str = str + "ABLdevice,";
                else if (MainData.List_PartItem[i].ItemType.IndexOf("V") > -1)
                    str = str + MainData.List_PartItem[i].MainDevice + "|" + ((List<int>)MainData.List_PartItem[i].ExtendParameter1)[1] + ",";
                else if (MainData.List_PartItem[i].ItemType.IndexOf("S01") > -1)
                    str = str + "SLI,";
                else if (MainData.List_PartItem[i].ItemType.Equals("T0E"))
                    str = str + MainData.List_PartItem[i].MainDevice + "|" + i + ",";
                else
                    str = str + MainData.List_PartItem[i].MainDevice + ",";
            }
            // An empty list gives an empty string; otherwise the trailing comma is removed. For
            // the same list, this helper gives the same text as the inline loops in
            // SaveProfile_Device.
            return str == "" ? str : str.Substring(0, str.Length - 1);
        }

        /// <summary>
        /// Saves nothing while bRdbProfileLoadFlag is set or while List_PartItem is empty.
        /// Otherwise the profile index is written straight away and everything else is queued, so
        /// callers cannot rely on the profile file being complete when this method returns.
        /// </summary>
        public void SaveProfile_Device()
        {
            // Returning here also skips the ProfileInfo.cfg write, so the recorded current index
            // keeps its earlier value.
            if (bRdbProfileLoadFlag)
                return;


            // The file name follows the current index; for example, CurrentProfileIndex 3 gives
            // 'Profile_3.cfg'. The object is created before the empty-list check, but nothing is
            // written through it when that check returns.
            Class_INI ini = new Class_INI("Profile_" + CurrentProfileIndex + ".cfg");
            // One section name is shared by every branch of the per-item loop. The device-specific
            // blocks after each branch add keys to whatever section that branch left in this
            // variable.
            string main_section = "";

            // With no items the method returns before ProfileInfo.cfg is touched, so the stored
            // index does not change.
            if (MainData.List_PartItem.Count < 1)
                return;


            Class_INI ini_info = new Class_INI("ProfileInfo.cfg");
            // This is the only write made synchronously. It happens even though the profile body
            // below may not be written for some time.
            ini_info.IniWriteValue("CurrentProfileIndex", "Index", this.CurrentProfileIndex.ToString());



            // BeginInvoke queues the body and returns at once. The body then runs on the UI
            // thread, where it can read the WPF controls it uses: combo boxes, a slider and check
            // boxes. If this method is called twice in a row, two bodies are queued, and each
            // reads the state current when it runs, not when it was queued.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Any exception in the body is swallowed. Keys written before the failing step
                // stay written, and every later key in the body is skipped for this save.
                try
                {


                    //保存的時候，要把list_off, list_noAnimation, ... 也記錄在profile裡
                    //避免還在前景跑動畫時，切換profile，會發生list_XXX設定到錯的燈光


                    //list_Off
                    string str = "";
                    // This is the same encoding as ProfileListString, written inline. The 'V',
                    // 'S01' and 'T0E' branches each repeat the bound check before indexing,
                    // indexes past the item list become the fixed token, and every other item is
                    // stored as its bare device.
                    for (int i = 0; i < this.list_Off.Count; i++)
                    {
                        // The 'V' form reads element 1 of ExtendParameter1, which must be a
                        // List<int> with at least two elements. Otherwise the cast or the index
                        // throws, and the outer catch ends the whole save.
                        if ((list_Off[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Off[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Off[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Off[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Off[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Off[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Off[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            // For 'T0E' items the suffix is the item's position in List_PartItem,
                            // not a value stored on the item, so the entry depends on the current
                            // item order.
                            str = str + MainData.List_PartItem[list_Off[i]].MainDevice + "|" + list_Off[i] + ",";
                        }
                        else if ((list_Off[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Off[i]].MainDevice + ",";
                        }
                    }
                    // The trim runs only when something was appended. An empty list is therefore
                    // written as an empty value, and Substring is never called with a length of
                    // -1.
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Off", "ListString", str);


                    //list_NoAnimation
                    str = "";
                    // Same loop shape as list_Off. Unlike list_Off, this list also stores a colour
                    // triple after its ListString.
                    for (int i = 0; i < this.list_NoAnimation.Count; i++)
                    {
                        if ((list_NoAnimation[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_NoAnimation[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_NoAnimation[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_NoAnimation[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_NoAnimation[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_NoAnimation[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_NoAnimation[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_NoAnimation[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_NoAnimation[i]].MainDevice + "|" + list_NoAnimation[i] + ",";
                        }
                        else if ((list_NoAnimation[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_NoAnimation[i]].MainDevice + ",";
                        }



                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_NoAnimation", "ListString", str);
                    // The colour is written as three separate keys in the list's own section, next
                    // to ListString. Each value is the field's ToString() text.
                    ini.IniWriteValue("list_NoAnimation", "ColorR", NoAnimation_R.ToString());
                    ini.IniWriteValue("list_NoAnimation", "ColorG", NoAnimation_G.ToString());
                    ini.IniWriteValue("list_NoAnimation", "ColorB", NoAnimation_B.ToString());


                    //list_Breathing
                    str = "";
                    // The Breathing, Flashing, Marquee and Music lists each save a colour triple
                    // after their list. The Rainbow, ColorShift, Lapped, Sequence, Movie and
                    // CPUTemp sections, like list_Off, hold only ListString.
                    for (int i = 0; i < this.list_Breathing.Count; i++)
                    {
                        if ((list_Breathing[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breathing[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Breathing[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Breathing[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Breathing[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breathing[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Breathing[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Breathing[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Breathing[i]].MainDevice + "|" + list_Breathing[i] + ",";
                        }
                        else if ((list_Breathing[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Breathing[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Breathing", "ListString", str);
                    ini.IniWriteValue("list_Breathing", "ColorR", Breathing_R.ToString());
                    ini.IniWriteValue("list_Breathing", "ColorG", Breathing_G.ToString());
                    ini.IniWriteValue("list_Breathing", "ColorB", Breathing_B.ToString());


                    //list_Flashing
                    str = "";
                    // Flashing uses the same encoding; its colour comes from the Flashing_R,
                    // Flashing_G and Flashing_B fields.
                    for (int i = 0; i < this.list_Flashing.Count; i++)
                    {
                        if ((list_Flashing[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Flashing[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Flashing[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Flashing[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Flashing[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Flashing[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Flashing[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Flashing[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Flashing[i]].MainDevice + "|" + list_Flashing[i] + ",";
                        }
                        else if ((list_Flashing[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Flashing[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Flashing", "ListString", str);
                    ini.IniWriteValue("list_Flashing", "ColorR", Flashing_R.ToString());
                    ini.IniWriteValue("list_Flashing", "ColorG", Flashing_G.ToString());
                    ini.IniWriteValue("list_Flashing", "ColorB", Flashing_B.ToString());


                    //list_Marquee
                    str = "";
                    // Marquee entries use the same encoding, followed by the Marquee colour
                    // triple.
                    for (int i = 0; i < this.list_Marquee.Count; i++)
                    {
                        if ((list_Marquee[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Marquee[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Marquee[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Marquee[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Marquee[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Marquee[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Marquee[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Marquee[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Marquee[i]].MainDevice + "|" + list_Marquee[i] + ",";
                        }
                        else if ((list_Marquee[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Marquee[i]].MainDevice + ",";
                        }
                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Marquee", "ListString", str);
                    ini.IniWriteValue("list_Marquee", "ColorR", Marquee_R.ToString());
                    ini.IniWriteValue("list_Marquee", "ColorG", Marquee_G.ToString());
                    ini.IniWriteValue("list_Marquee", "ColorB", Marquee_B.ToString());


                    //list_Rainbow
                    str = "";
                    // Rainbow stores its membership only; no colour keys are written for it.
                    for (int i = 0; i < this.list_Rainbow.Count; i++)
                    {
                        if ((list_Rainbow[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Rainbow[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Rainbow[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Rainbow[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Rainbow[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Rainbow[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Rainbow[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Rainbow[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Rainbow[i]].MainDevice + "|" + list_Rainbow[i] + ",";
                        }
                        else if ((list_Rainbow[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Rainbow[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Rainbow", "ListString", str);


                    //list_ColorShift
                    str = "";
                    // ColorShift likewise writes only its ListString key.
                    for (int i = 0; i < this.list_ColorShift.Count; i++)
                    {

                        if ((list_ColorShift[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_ColorShift[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_ColorShift[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_ColorShift[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_ColorShift[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_ColorShift[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_ColorShift[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_ColorShift[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_ColorShift[i]].MainDevice + "|" + list_ColorShift[i] + ",";
                        }
                        else if ((list_ColorShift[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_ColorShift[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_ColorShift", "ListString", str);


                    //list_Lapped
                    str = "";
                    // Lapped writes only the list string, with no colour keys.
                    for (int i = 0; i < this.list_Lapped.Count; i++)
                    {
                        if ((list_Lapped[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Lapped[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Lapped[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Lapped[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Lapped[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Lapped[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Lapped[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Lapped[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Lapped[i]].MainDevice + "|" + list_Lapped[i] + ",";
                        }
                        else if ((list_Lapped[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Lapped[i]].MainDevice + ",";
                        }


                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Lapped", "ListString", str);


                    //list_Sequence
                    str = "";
                    // Sequence follows the same list-only pattern.
                    for (int i = 0; i < this.list_Sequence.Count; i++)
                    {
                        if ((list_Sequence[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Sequence[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Sequence[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Sequence[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Sequence[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Sequence[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Sequence[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Sequence[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Sequence[i]].MainDevice + "|" + list_Sequence[i] + ",";
                        }
                        else if ((list_Sequence[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Sequence[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Sequence", "ListString", str);


                    //list_Music
                    str = "";
                    // Music stores both the list and a colour triple from the Music_R, Music_G and
                    // Music_B fields.
                    for (int i = 0; i < this.list_Music.Count; i++)
                    {
                        if ((list_Music[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Music[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Music[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Music[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Music[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Music[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Music[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Music[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Music[i]].MainDevice + "|" + list_Music[i] + ",";
                        }
                        else if ((list_Music[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Music[i]].MainDevice + ",";
                        }


                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Music", "ListString", str);
                    ini.IniWriteValue("list_Music", "ColorR", Music_R.ToString());
                    ini.IniWriteValue("list_Music", "ColorG", Music_G.ToString());
                    ini.IniWriteValue("list_Music", "ColorB", Music_B.ToString());


                    //list_Movie
                    str = "";
                    // Movie writes only its ListString key.
                    for (int i = 0; i < this.list_Movie.Count; i++)
                    {
                        if ((list_Movie[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Movie[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_Movie[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_Movie[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_Movie[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Movie[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_Movie[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_Movie[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_Movie[i]].MainDevice + "|" + list_Movie[i] + ",";
                        }
                        else if ((list_Movie[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_Movie[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_Movie", "ListString", str);


                    //list_CPUTemp
                    str = "";
                    // CPUTemp is the last list encoded inline, and it writes only its ListString
                    // key.
                    for (int i = 0; i < this.list_CPUTemp.Count; i++)
                    {
                        if ((list_CPUTemp[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_CPUTemp[i]].ItemType.IndexOf("V") > -1)
                        {
                            str = str + MainData.List_PartItem[list_CPUTemp[i]].MainDevice + "|" + ((List<int>)MainData.List_PartItem[list_CPUTemp[i]].ExtendParameter1)[1] + ",";
                        }
                        else if ((list_CPUTemp[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_CPUTemp[i]].ItemType.IndexOf("S01") > -1)//Sideligt
                        {
                            str = str + "SLI,";
                        }
                        else if ((list_CPUTemp[i]) < MainData.List_PartItem.Count && MainData.List_PartItem[list_CPUTemp[i]].ItemType.Equals("T0E")) //耳機架hybrid
                        {
                            str = str + MainData.List_PartItem[list_CPUTemp[i]].MainDevice + "|" + list_CPUTemp[i] + ",";
                        }
                        else if ((list_CPUTemp[i]) >= MainData.List_PartItem.Count)//ABl device
                        {
                            str = str + "ABLdevice" + ",";
                        }
                        else
                        {
                            str = str + MainData.List_PartItem[list_CPUTemp[i]].MainDevice + ",";
                        }

                    }
                    if (str != "")
                        str = str.Substring(0, str.Length - 1);


                    //寫入
                    ini.IniWriteValue("list_CPUTemp", "ListString", str);


                    // This version's steady, breath and custom-steady lists, written as its own
                    // save body (SetParameter1) writes them.
                    ini.IniWriteValue("list_Steady", "ListString", ProfileListString(list_Steady));
                    // These three lists go through ProfileListString, which produces the same text
                    // the inline loops above would. Each one also keeps its own colour triple.
                    ini.IniWriteValue("list_Steady", "ColorR", Steady_R.ToString());
                    ini.IniWriteValue("list_Steady", "ColorG", Steady_G.ToString());
                    ini.IniWriteValue("list_Steady", "ColorB", Steady_B.ToString());
                    ini.IniWriteValue("list_Breath", "ListString", ProfileListString(list_Breath));
                    ini.IniWriteValue("list_Breath", "ColorR", Breath_R.ToString());
                    ini.IniWriteValue("list_Breath", "ColorG", Breath_G.ToString());
                    ini.IniWriteValue("list_Breath", "ColorB", Breath_B.ToString());
                    ini.IniWriteValue("list_CustomSteady", "ListString", ProfileListString(list_CustomSteady));
                    ini.IniWriteValue("list_CustomSteady", "ColorR", CustomSteady_R.ToString());
                    ini.IniWriteValue("list_CustomSteady", "ColorG", CustomSteady_G.ToString());
                    ini.IniWriteValue("list_CustomSteady", "ColorB", CustomSteady_B.ToString());


                    //CurrentAllSyncStyleIndex
                    ini.IniWriteValue("AllSyncStyleIndex", "CurrentStyleIndex", CurrentAllSyncStyleIndex.ToString());


                    //AllSyncItemArray
                    str = "";
                    // Only buttons that exist and whose SyncCheck reads true are added. The
                    // comparison with true treats a null check state as unchecked.
                    for (int i = 0; i < this.StackButtonArray.Length; i++)
                    {
                        // The null test allows gaps in StackButtonArray; empty slots add nothing
                        // to the sync list.
                        if (StackButtonArray[i] != null)
                            if (StackButtonArray[i].SyncCheck.IsChecked == true)
                            {
                                //0:VID_1044&PID_7A3F,1:Corsa,2:S11-0101-01G2X
                                string[] TagArray = ((StackButtonArray[i].stack_button).Tag.ToString().Split('|'));
                                // Keeps the first two '|' fields of the button's tag; for example,
                                // a tag 'A|B|C' adds 'A|B,'. Unlike the effect lists, the trailing
                                // comma is not trimmed here. A tag with fewer than two fields
                                // throws, and the outer catch then drops every later key in the
                                // body.
                                str = str + TagArray[0] + "|" + TagArray[1] + ",";
                            }
                    }

                    //寫入
                    ini.IniWriteValue("SyncList", "CurrentSyncList", str);


                    //All sync
                    ini.IniWriteValue("AllSyncColor", "CurrentAllSyncR", CurrentAllSyncR.ToString());
                    ini.IniWriteValue("AllSyncColor", "CurrentAllSyncG", CurrentAllSyncG.ToString());
                    ini.IniWriteValue("AllSyncColor", "CurrentAllSyncB", CurrentAllSyncB.ToString());





                    // Walks every item and writes one section per item, with two exceptions.
                    // Synced items of the two special 'M' ids write nothing, and the two-part
                    // device below also consumes the item after it. The branch order sets the
                    // section name: 'M' types first, then 'V0', then 'S01', then all other types.
                    for (int i = 0; i < MainData.List_PartItem.Count; i++)
                    {

                        // 'M' types are split by device id. Two ids run their own effect save;
                        // every other id gets a section named after the device and its Index.
                        if (MainData.List_PartItem[i].ItemType.IndexOf("M") > -1)
                        {
                            switch (MainData.List_PartItem[i].MainDevice)
                            {
                                // For this id the item's settings are saved through the per-key
                                // panel and device class instead of as keys in this file.
                                case "VID_1462&PID_1565":

                                    // Here continue leaves the whole loop iteration, not just the
                                    // switch. A synced item of this id therefore skips every block
                                    // below, including the trailing device-specific writes.
                                    // StackButtonArray is read at the item's own index, so the two
                                    // arrays are expected to line up, with a button present for
                                    // each such item.
                                    if (StackButtonArray[i].SyncCheck.IsChecked.Value)
                                        continue;

                                    //執行底層API - Key Flash & SetKeyColor 儲存色塊顏色
                                    if (bButtonApply_Click && bPerKeySave && this.CurrentPartTag.Contains("VID_1462&PID_1565") && !bleaveallsync)
                                    {
                                        // A failure in the device save is swallowed. Because
                                        // bPerKeySave is cleared only after the calls succeed, it
                                        // stays set after a failure.
                                        try
                                        {
                                            //續航
                                            System.Threading.Thread.Sleep(1000);
                                            // The one-second pause before this call runs on the
                                            // dispatcher thread, so the window processes no input
                                            // during that second.
                                            Multimedia.Device_PerKey.KeyEffect_Save();

                                            //保存路徑
                                            PerKey_Profile_Save(MainData.List_PartItem[i].MainDevice);

                                            //啟動PerKey儲存
                                            bPerKeySave = false;

                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {

                                        //PerKey切換所有sync燈光項目 - 退出編輯模式
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);


                                        // This branch runs on apply or when leaving all-sync. It
                                        // first resets the registry marker from '1' to '0', then
                                        // pauses one second. After that the panel prepares its
                                        // colour array, applies the effect, and the device saves
                                        // it.
                                        System.Threading.Thread.Sleep(1000);

                                        //執行底層API - Key Flash & SetKeyColor
                                        try
                                        {
                                            // Records in ProfileInfo.cfg which profile the saved
                                            // device effect belongs to.
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());

                                            // The panel is created on first use and kept in the
                                            // field, so later saves reuse the same instance.
                                            if (Panel_PerKey == null)
                                                Panel_PerKey = new Animation_3rd.UC_Panel_PerKey();

                                            // The initialisation runs before PerKey_SetEffect, and
                                            // KeyEffect_Save comes last, after the effect has been
                                            // set.
                                            Panel_PerKey.Array_PerKey_ColorBall_Init();
                                            Panel_PerKey.PerKey_SetEffect();
                                            Multimedia.Device_PerKey.KeyEffect_Save();

                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    // The flag is cleared after the first item of either special
                                    // id reaches this point. A second such item in the same pass
                                    // sees the flag false and takes a branch only if
                                    // bButtonApply_Click is set.
                                    if (bleaveallsync)
                                        bleaveallsync = false;

                                    // break leaves only the switch. The trailing device-specific
                                    // checks below still run, with main_section unchanged from the
                                    // previous item.
                                    break;

                                // This id follows the same flow as the previous one, using the
                                // four-zone panel and the Device_4Zone class instead.
                                case "VID_1462&PID_1601":

                                    // A synced item of this id also skips the rest of the
                                    // iteration, including the trailing device blocks.
                                    if (StackButtonArray[i].SyncCheck.IsChecked.Value)
                                        continue;

                                    //執行底層API - Key Flash & SetKeyColor 儲存色塊顏色
                                    if (bButtonApply_Click && bPerKeySave && this.CurrentPartTag.Contains("VID_1462&PID_1601") && !bleaveallsync)
                                    {
                                        try
                                        {
                                            //續航
                                            System.Threading.Thread.Sleep(1000);
                                            Multimedia.Device_4Zone.KeyEffect_Save();

                                            //保存路徑
                                            PerKey_Profile_Save(MainData.List_PartItem[i].MainDevice);

                                            //啟動PerKey儲存
                                            bPerKeySave = false;


                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    else if (bButtonApply_Click || bleaveallsync)
                                    {

                                        //PerKey切換所有sync燈光項目 - 退出編輯模式
                                        if (MainData.GetRegKey("LED", "PerKey_AllSync") == "1")
                                            MainData.SetRegKey("LED", "PerKey_AllSync", "0", Microsoft.Win32.RegistryValueKind.String);


                                        System.Threading.Thread.Sleep(1000);

                                        //執行底層API - Key Flash & SetKeyColor
                                        try
                                        {
                                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());

                                            // Created lazily like the per-key panel. This panel
                                            // also runs its advanced colour initialisation before
                                            // the effect is set.
                                            if (Panel_4Zone == null)
                                                Panel_4Zone = new Animation_3rd.UC_Panel_4Zone();

                                            Panel_4Zone.Array_PerKey_ColorBall_Init();
                                            Panel_4Zone.Array_PerKey_ColorBall_Advanced_Init();
                                            Panel_4Zone.PerKey_SetEffect();
                                            Multimedia.Device_4Zone.KeyEffect_Save();

                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    // Shares the same flag as the previous case, so whichever
                                    // special item comes first in List_PartItem clears it.
                                    if (bleaveallsync)
                                        bleaveallsync = false;

                                    break;


                                default:

                                    // Example: MainDevice 'D' with Index 2 gives the section
                                    // 'D_2'. Speed and Brightness store element 1 of their arrays,
                                    // the same element used in every branch below.
                                    main_section = MainData.List_PartItem[i].MainDevice + "_" + MainData.List_PartItem[i].Index;
                                    ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                                    ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                                    ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                                    ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                                    ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                                    ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                                    ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                                    ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                                    break;

                            }
                        }
                        else if (MainData.List_PartItem[i].ItemType.IndexOf("V0") > -1)
                        {

                            // The suffix is the same ExtendParameter1[1] used in the
                            // 'device|index' list encoding, so an item's list entries and its
                            // section use the same pair. Only types containing 'V0' land here;
                            // other 'V' types fall through to the branches below.
                            main_section = MainData.List_PartItem[i].MainDevice + "_" + ((List<int>)MainData.List_PartItem[i].ExtendParameter1)[1];
                            ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                            ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                            ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                            ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                            ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                            ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                            ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                            ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                        }
                        else if (MainData.List_PartItem[i].ItemType.IndexOf("S01") > -1)
                        {

                            // Every 'S01' item writes to the single 'SLI' section, matching the
                            // single 'SLI' token in the lists. With several such items, the values
                            // of the last one in List_PartItem order remain.
                            main_section = "SLI";
                            ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                            ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                            ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                            ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                            ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                            ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                            ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                            ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());

                        }
                        else
                        {

                            #region 老鼠墊

                            // This id is handled as two consecutive items, saved as '_0' and '_1'
                            // sections. The block ends with continue, so the trailing
                            // device-specific writes never run for it.
                            if (MainData.List_PartItem[i].MainDevice.Equals("VID_0DB0&PID_0B41")) //GK41:0x0B41
                            {
                                try
                                {
                                    //1st part
                                    main_section = MainData.List_PartItem[i].MainDevice + "_0";
                                    ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                                    ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                                    ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                                    ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                                    ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                                    ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                                    ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                                    ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());

                                    if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B41")  //GK41:0x0B41
                                    {
                                        // Direction and fade-out are read from the shared
                                        // on-screen controls at save time, and the custom colours
                                        // from the registry, not from the item.
                                        ini.IniWriteValue(main_section, "GK41 Direction", cmbDirection.SelectedIndex.ToString());
                                        ini.IniWriteValue(main_section, "GK41 Fadeout", Slider_FadeOut._slider.Value.ToString());
                                        ini.IniWriteValue(main_section, "GK41 CUSTCOLOR", MainData.GetRegKey("LED", "GK41 CUSTCOLOR"));
                                    }


                                    //2nd part - for ignore
                                    if (MainData.List_PartItem.Count >= i + 2)
                                    {
                                        // Advancing i here makes the for loop step past the second
                                        // item, so it is not written again as a generic section.
                                        i++;

                                        // The suffix is always '_1', but the device part comes
                                        // from the next item's own MainDevice.
                                        main_section = MainData.List_PartItem[i].MainDevice + "_1";
                                        ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                                        ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                                        ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                                        ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                                        ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                                        ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                                        ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                                        ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());
                                    }


                                    continue;
                                }
                                catch (Exception)
                                {
                                    // Both the normal path and this catch continue. After a
                                    // failure, some keys of this item or its partner may be
                                    // missing, but the loop goes on with the next item.
                                    continue;
                                }
                            }


                            #endregion 老鼠墊

                            
                            // Generic items use the bare device as their section name, so two
                            // items with the same MainDevice overwrite each other's keys, and the
                            // later item wins.
                            main_section = MainData.List_PartItem[i].MainDevice;


                            ini.IniWriteValue(main_section, "LEDEffect", MainData.List_PartItem[i].LEDEffect.ToString());
                            ini.IniWriteValue(main_section, "StyleSelectIndex", MainData.List_PartItem[i].StyleSelectIndex.ToString());
                            ini.IniWriteValue(main_section, "ColorR", MainData.List_PartItem[i].RGBValue[0].ToString());
                            ini.IniWriteValue(main_section, "ColorG", MainData.List_PartItem[i].RGBValue[1].ToString());
                            ini.IniWriteValue(main_section, "ColorB", MainData.List_PartItem[i].RGBValue[2].ToString());
                            ini.IniWriteValue(main_section, "RGBMode", MainData.List_PartItem[i].RGBMode.ToString());
                            ini.IniWriteValue(main_section, "Speed", MainData.List_PartItem[i].Speed[1].ToString());
                            ini.IniWriteValue(main_section, "Brightness", MainData.List_PartItem[i].Brightness[1].ToString());

                        }


                        #region GM50之前的紀錄方向值，會記上一個值，需延後

                        // The section is copied into a local first. main_section is reassigned by
                        // later iterations before the delayed write runs, and the lambda must keep
                        // this item's section.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D50")  //GM50:0x0D50
                        {
                            string gm50_section = main_section;

                            // A thread-pool task checks the registry marker every 100 ms until it
                            // reads empty, then hands the writes back to the dispatcher. The keys
                            // are written only after this save body has finished, and if the
                            // marker never clears, the task keeps checking.
                            Task.Factory.StartNew(() =>
                            {
                                //GM系列需要等待通訊完成
                                while (MainData.GetRegKey("LED", "GM50_Monitor") != "")
                                    System.Threading.Thread.Sleep(100);

                                // The writes are passed back to the dispatcher so the shared ini
                                // object is used on the UI thread, like the rest of the body.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // The values are read from the registry when this delayed
                                    // write runs, not when the save started.
                                    ini.IniWriteValue(gm50_section, "GM50 Direction", MainData.GetRegKey("LED", "GM50 DIRECTION"));
                                    ini.IniWriteValue(gm50_section, "GM50 Fadeout", MainData.GetRegKey("LED", "GM50 FADEOUT"));
                                }));
                            });
                        }


                        // Same delayed pattern with its own marker and local copy of the section;
                        // only the direction is stored.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D11")  //GM11:0x0D11
                        {
                            string gm11_section = main_section;

                            Task.Factory.StartNew(() =>
                            {
                                //GM系列需要等待通訊完成
                                while (MainData.GetRegKey("LED", "GM11_Monitor") != "")
                                    System.Threading.Thread.Sleep(100);

                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    ini.IniWriteValue(gm11_section, "GM11 Direction", MainData.GetRegKey("LED", "GM11 DIRECTION"));
                                }));
                            });
                        }


                        // Same delayed pattern; besides direction and fade-out it also stores a
                        // colour value.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D30")  //GM30:0x0D30
                        {
                            string gm30_section = main_section;

                            Task.Factory.StartNew(() =>
                            {
                                //GM系列需要等待通訊完成
                                while (MainData.GetRegKey("LED", "GM30_Monitor") != "")
                                    System.Threading.Thread.Sleep(100);

                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    ini.IniWriteValue(gm30_section, "GM30 Direction", MainData.GetRegKey("LED", "GM30 DIRECTION"));
                                    ini.IniWriteValue(gm30_section, "GM30 Fadeout", MainData.GetRegKey("LED", "GM30 FADEOUT"));
                                    // This reads the unprefixed 'CustomColors' registry value
                                    // under the same key name, while the next block reads a
                                    // prefixed registry value.
                                    ini.IniWriteValue(gm30_section, "CustomColors", MainData.GetRegKey("LED", "CustomColors"));
                                }));
                            });
                        }


                        // Written immediately, unlike the three blocks above that wait for a
                        // registry marker.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D2E")  //GM20 ELITE:0x0D2E
                        {
                            ini.IniWriteValue(main_section, "GM20ELITE Direction", MainData.GetRegKey("LED", "GM20ELITE DIRECTION"));
                            ini.IniWriteValue(main_section, "CustomColors", MainData.GetRegKey("LED", "GM20ELITE_CustomColors"));
                        }


                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D51")  //GM51:0x0D51
                        {

                            // Also sets ProfileInfo.cfg's per-key index to this profile.
                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());

                            ini.IniWriteValue(main_section, "GM51 Direction", MainData.GetRegKey("LED", "GM51 DIRECTION"));
                            ini.IniWriteValue(main_section, "GM51 Fadeout", MainData.GetRegKey("LED", "GM51 FADEOUT"));

                            // The three zone values come from static fields of the device class,
                            // not from the registry.
                            ini.IniWriteValue(main_section, "GM51 Customize_Style_Middle", Multimedia.Device_GM51.LED_Zone_Middle.ToString());
                            ini.IniWriteValue(main_section, "GM51 Customize_Style_Left", Multimedia.Device_GM51.LED_Zone_Left.ToString());
                            ini.IniWriteValue(main_section, "GM51 Customize_Style_Right", Multimedia.Device_GM51.LED_Zone_Right.ToString());
                        }


                        // Mirrors the previous block: it updates the per-key index and uses the
                        // Device_GM51W static zone fields.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0D5B")  //GM51W:0x0D5B
                        {

                            ini_info.IniWriteValue("CurrentProfileIndex_PerKey", "Index", CurrentProfileIndex.ToString());

                            ini.IniWriteValue(main_section, "GM51W Direction", MainData.GetRegKey("LED", "GM51W DIRECTION"));
                            ini.IniWriteValue(main_section, "GM51W Fadeout", MainData.GetRegKey("LED", "GM51W FADEOUT"));

                            ini.IniWriteValue(main_section, "GM51W Customize_Style_Middle", Multimedia.Device_GM51W.LED_Zone_Middle.ToString());
                            ini.IniWriteValue(main_section, "GM51W Customize_Style_Left", Multimedia.Device_GM51W.LED_Zone_Left.ToString());
                            ini.IniWriteValue(main_section, "GM51W Customize_Style_Right", Multimedia.Device_GM51W.LED_Zone_Right.ToString());
                        }


                        // Direction, fade-out and colours come from the registry. The combo box
                        // index is saved as an extra key only when the item's selected style is
                        // Radar.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5A")  //GK50LP:0x0B5A
                        {
                            ini.IniWriteValue(main_section, "GK50LP Direction", MainData.GetRegKey("LED", "GK50LP DIRECTION"));
                            ini.IniWriteValue(main_section, "GK50LP Fadeout", MainData.GetRegKey("LED", "GK50LP FADEOUT"));
                            ini.IniWriteValue(main_section, "GK50LP CUSTCOLOR", MainData.GetRegKey("LED", "GK50LP CUSTCOLOR"));

                            // Style is indexed by StyleSelectIndex, which must fall inside the
                            // Style collection, or the outer catch ends the save.
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                ini.IniWriteValue(main_section, "GK50LP Radar_style", cmbDirection.SelectedIndex.ToString());
                        }


                        // Same keys and Radar rule as the block above, under this id's key prefix.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5B")  //GK50ELITE:0x0B5B
                        {
                            ini.IniWriteValue(main_section, "GK50ELITE Direction", MainData.GetRegKey("LED", "GK50ELITE DIRECTION"));
                            ini.IniWriteValue(main_section, "GK50ELITE Fadeout", MainData.GetRegKey("LED", "GK50ELITE FADEOUT"));
                            ini.IniWriteValue(main_section, "GK50ELITE CUSTCOLOR", MainData.GetRegKey("LED", "GK50ELITE CUSTCOLOR"));

                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                ini.IniWriteValue(main_section, "GK50ELITE Radar_style", cmbDirection.SelectedIndex.ToString());
                        }


                        // Same pattern again, with its own registry names and key prefix.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B5C")  //GK50LP_TKL:0x0B5C
                        {
                            ini.IniWriteValue(main_section, "GK50LP_TKL Direction", MainData.GetRegKey("LED", "GK50LP_TKL DIRECTION"));
                            ini.IniWriteValue(main_section, "GK50LP_TKL Fadeout", MainData.GetRegKey("LED", "GK50LP_TKL FADEOUT"));
                            ini.IniWriteValue(main_section, "GK50LP_TKL CUSTCOLOR", MainData.GetRegKey("LED", "GK50LP_TKL CUSTCOLOR"));

                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                ini.IniWriteValue(main_section, "GK50LP_TKL Radar_style", cmbDirection.SelectedIndex.ToString());
                        }


                        // This is the last of the per-id extras, following the same Radar rule.
                        if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_0B7A")  //GK71:0x0B7A
                        {
                            ini.IniWriteValue(main_section, "GK71 Direction", MainData.GetRegKey("LED", "GK71 DIRECTION"));
                            ini.IniWriteValue(main_section, "GK71 Fadeout", MainData.GetRegKey("LED", "GK71 FADEOUT"));
                            ini.IniWriteValue(main_section, "GK71 CUSTCOLOR", MainData.GetRegKey("LED", "GK71 CUSTCOLOR"));

                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                ini.IniWriteValue(main_section, "GK71 Radar_style", cmbDirection.SelectedIndex.ToString());
                        }

                        #endregion GM50之前的紀錄方向值，會記上一個值，需延後

                    }


                    //cycle number
                    ini.IniWriteValue("CycleNumber", "CycleNumber", this.tbxCycleNumber.Text);



                    //改為207制
                    if ((MainData.List_PartItem.Count > 0) && (MainData.List_PartItem[0].ItemType.IndexOf("M") > -1) && (this.ComboBox_Device.Items.Count > 0))
                        ini.IniWriteValue("CurrentDeviceIndex", "CurrentDeviceIndex", ComboBox_Device.SelectedIndex.ToString());


                    //ABLdevice
                    if (this.Style_Button_ABLdevice.Visibility == Visibility.Visible)
                    {
                        // These keys are written only while the linked-device button is visible;
                        // otherwise this save does not write them.
                        ini.IniWriteValue("Style_Button_ABLdevice", "SyncCheck", this.Style_Button_ABLdevice.SyncCheck.IsChecked.Value.ToString());

                        // A missing ambient window throws here, for example a null ambi_window.
                        // The empty catch stops that from aborting the rest of the body.
                        try
                        {
                            if (MainData.ambi_window.Panel_AmbiMode != null)
                            {
                                // IsChecked.Value throws when a check box state is null, and that
                                // exception is caught by the same empty catch.
                                ini.IniWriteValue("Style_Button_ABLdevice", "LED", MainData.ambi_window.Panel_AmbiMode.CheckBox_AmbiModeSwitch.IsChecked.Value.ToString());
                                ini.IniWriteValue("Style_Button_ABLdevice", "Sound", MainData.ambi_window.Panel_AmbiMode.CheckBox_SoundModeSwitch.IsChecked.Value.ToString());
                                ini.IniWriteValue("Style_Button_ABLdevice", "Bright", MainData.ambi_window.iCurrentAmbiBright.ToString());
                                ini.IniWriteValue("Style_Button_ABLdevice", "Mode", MainData.ambi_window.iCurrentAmbiMode.ToString());
                            }
                        }
                        catch { }
                    }


                    //當前選中項目
                    if (AllSync.IsChecked.Value)
                    {
                        // Order of precedence: all-sync first, then the visible and checked
                        // linked-device button, then the current part tag. AllSync.IsChecked.Value
                        // throws on a null state, and the outer catch would then skip this key.
                        ini.IniWriteValue("CurrentPartTag", "CurrentPartTag", "All");
                    }
                    else if (this.Style_Button_ABLdevice.Visibility == Visibility.Visible && Style_Button_ABLdevice.stack_button.IsChecked == true)
                    {
                        ini.IniWriteValue("CurrentPartTag", "CurrentPartTag", "Style_Button_ABLdevice");
                    }
                    else
                    {
                        ini.IniWriteValue("CurrentPartTag", "CurrentPartTag", CurrentPartTag);
                    }

                }
                catch (Exception)
                {
                }
            }));





        }

#endregion
    }
}
