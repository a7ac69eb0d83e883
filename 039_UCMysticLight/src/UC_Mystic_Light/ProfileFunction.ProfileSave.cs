using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Windows.Threading;
using UC_Mystic_Light.Animation_3rd;
using UC_Mystic_Light;
using System.Drawing;
using static UC_Mystic_Light.Multimedia;

namespace UC_Mystic_Light
{
    public partial class ProfileFunction
    {
        /// <summary>
        /// Writes the lighting state into the 1-based profile slot current_profile_index, where 0
        /// is treated as 1, and then persists the whole profile. Results go into
        /// this.profile.ProfileData[current_profile_index - 1] and into several DataCenter fields.
        /// Nothing is returned and exceptions are caught and logged, so a caller gets no failure
        /// signal. The backup argument is passed as false when the method calls itself after a
        /// reset.
        /// </summary>
        public void SaveProfile(int current_profile_index, bool backup)
        {
            // The outer handler covers the parts of the save that lie outside the per-part
            // handler, including serialization and file writing; anything thrown there ends the
            // save with only a log line.
            try
            {
                // A null profile or ProfileData would make every later index into ProfileData
                // throw, so the stale file is deleted and Init is called before the loop. The rest
                // of the method then indexes ProfileData as if Init has made it usable.
                if(this.profile == null || this.profile.ProfileData == null)
                {
                    // File.Delete does not throw for a file that is not there, but it does throw
                    // when its directory is not there, so the parent directory is checked first.
                    // This path is built by joining SavePath and SaveName as plain strings.
                    if (Directory.Exists(Directory.GetParent(this.SavePath + this.SaveName).FullName))
                        File.Delete(this.SavePath + this.SaveName);
                    this.Init();
                    MainData.LogMessage.WriteErrLog("SaveProfile profile Null");
                }
                // ProfileData is addressed with current_profile_index - 1, so an index of 0 would
                // become -1. Mapping 0 to 1 makes slot 0 and slot 1 both write ProfileData[0].
                if (current_profile_index == 0)
                {
                    current_profile_index = 1;
                }
                // main_section is the DeviceName key under which a generic part's settings are
                // looked up and stored; each generic branch sets it before use.
                string main_section = "";
                // bfirtst lets the shared-board block after the mainboard switch run at most once
                // per save, even if several parts meet its condition.
                bool bfirtst = true;
                MainData.LogMessage.WriteErrLog("Start Save Device");
                // Branches for parts with their own profile classes overwrite
                // DataCenter.CurrentMainDeviceName to load their style. The value saved here is
                // put back after the loop, so the rest of the program again sees the device that
                // was current before the save.
                string BackupCurrentMainDeviceName = DataCenter.CurrentMainDeviceName;
                // Parts are visited in list order. Several branches build keys from positions in
                // this list, such as a part's offset from the first part with the same MainDevice,
                // so changing the list order changes the keys that are written.
                for (int i = 0; i < MainData.List_PartItem.Count; i++)
                {
                    // Per-part handler: an exception while saving one part is logged with its
                    // index and the loop continues with the next part, so one failing part does
                    // not stop the file from being written.
                    try
                    {
                        MainData.LogMessage.WriteErrLog("Start Save Device: " + i.ToString());
                        // ItemType routing: an ItemType containing "M" takes this branch, one
                        // containing "V0" but no "M" takes the next, and any other ItemType
                        // without "S01" takes the last. Items whose ItemType has "S01" and neither
                        // of the first two markers are not saved by this loop.
                        if (MainData.List_PartItem[i].ItemType.IndexOf("M") > -1)
                        {
                            // The switch compares the exact MainDevice string. The listed IDs are
                            // served by dedicated device classes that only read style state back
                            // from the profile, while every other ID falls to default and is
                            // written generically.
                            switch (MainData.List_PartItem[i].MainDevice)
                            {
                                // These four IDs share one handler class. The lookup name becomes
                                // Class_4Zone.DeviceID rather than the part's own MainDevice, so
                                // all four read the same DeviceData entry.
                                case "VID_0DB0&PID_1604":
                                case "VID_0DB0&PID_1606":
                                case "VID_0DB0&PID_1608":
                                case "VID_0DB0&PID_2633":
                                    DataCenter.CurrentMainDeviceName = Class_4Zone.DeviceID;
                                    // When DataCenter has no setting list, or the list has no
                                    // entry for this device, the 4-zone panel is created on demand
                                    // and the device's profile list is initialized before the
                                    // stored entry is read.
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                        {
                                        if (MainData.main_window.Panel_4Zone_V2 == null)
                                            MainData.main_window.Panel_4Zone_V2 = new UC_Mystic_Light.Animation_3rd.UC_Panel_4Zone_V2();

                                        Multimedia.Device_4Zone.List_Profile_Init();
                                    }
                                    // These reads use DataCenter.CurrentProfileIndex, not
                                    // current_profile_index, so this branch reflects the profile
                                    // active in DataCenter rather than the slot being saved; it
                                    // writes nothing into ProfileData.
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        // nindex is the position of this device's DeviceSetting.
                                        // When it is found, its StyleSelectIndex and the StyleData
                                        // element at that position become the current style in
                                        // DataCenter. StyleData is indexed by position here, so
                                        // the element for style k is expected at position k; an
                                        // out-of-range value throws and is logged by the per-part
                                        // handler.
                                        int nindex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                        if (nindex > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                    break;
                                // The two IDs served by Class_25Zone follow the same pattern as
                                // the 4-zone case: set the shared device name, initialize its
                                // profile list if DataCenter has none for it, then copy the stored
                                // style into DataCenter.
                                case "VID_0DB0&PID_1801":
                                case "VID_0DB0&PID_2654":
                                    DataCenter.CurrentMainDeviceName = Class_25Zone.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                    {
                                        if (MainData.main_window.Panel_25Zone == null)
                                            MainData.main_window.Panel_25Zone = new UC_Mystic_Light.Animation_3rd.UC_Panel_25Zone();

                                        Class_25Zone.List_Profile_Init();
                                    }
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) > -1)
                                            {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                    break;
                                // The single ID served by Class_26Zone follows the same load-only
                                // pattern and creates its panel the first time it is needed.
                                case "VID_0DB0&PID_1605":
                                    DataCenter.CurrentMainDeviceName = Class_26Zone.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                    {
                                        if (MainData.main_window.Panel_26Zone == null)
                                            MainData.main_window.Panel_26Zone = new UC_Mystic_Light.Animation_3rd.UC_Panel_26Zone();

                                        Class_26Zone.List_Profile_Init();
                                    }
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) > -1)
                                            {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                    break;
                                default:
                            // Generic mainboard path. A part whose first chipset entry is
                            // NUC126_MB800 is not written here; it is handled by the shared-board
                            // block after the switch. Every other part is saved under the key
                            // MainDevice_ShowName.
                            if (MainData.List_PartItem[i].Chipest[0] != EnumChipest.NUC126_MB800)
                            {
                                // The key joins MainDevice and ShowName with an underscore, so
                                // parts on the same device with different ShowName values get
                                // separate DeviceData entries. For example, MainDevice "A" with
                                // ShowName "B" is stored as "A_B".
                                main_section = MainData.List_PartItem[i].MainDevice + "_" + MainData.List_PartItem[i].ShowName;
                                int nIndex = -1;
                                int n = -1;
                                // A profile slot with no DeviceData gets an empty list and nIndex
                                // stays -1, which sends control to the create path below.
                                if (this.profile.ProfileData[current_profile_index - 1].DeviceData == null)
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                                else
                                    nIndex = this.profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));


                                // Create path: the device has no entry yet, so a DeviceSetting is
                                // built with one StyleSetting. It takes the part's selected style,
                                // its Speed[1] and Brightness[1] values, and the first three bytes
                                // of RGBValue as a single color.
                                if (nIndex.Equals(-1))
                                {
                                    // n can be 0 because the new entry holds exactly one
                                    // StyleSetting. nIndex is set to 0 only as a placeholder and
                                    // is recomputed after the add, since the entry is appended at
                                    // the end of the list.
                                    nIndex = 0;
                                    n = 0;
                                    DeviceSetting ds = new DeviceSetting();
                                    ds.DeviceName = main_section;
                                    ds.StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                    ds.StyleData = new List<StyleSetting> {
                                    new StyleSetting
                                    {
                                        StyleIndex = MainData.List_PartItem[i].StyleSelectIndex,
                                        LEDEffect = MainData.List_PartItem[i].LEDEffect,
                                        RGBMode = MainData.List_PartItem[i].RGBMode,
                                        Speed = MainData.List_PartItem[i].Speed[1],
                                        Brightness = MainData.List_PartItem[i].Brightness[1],
                                        Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } }
                                    }
                                };
                                    // CurrentPartTag is copied from the main window on both the
                                    // create and the update path, so the slot records which part
                                    // was selected when it was last saved.
                                    this.profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData.Add(ds);
                                    // Finding the entry again by name gives its real position;
                                    // with two earlier entries this returns 2, not the placeholder
                                    // 0.
                                    nIndex = this.profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));
                                }
                                else
                                {
                                    // Update path: the entry exists, so its StyleSelectIndex
                                    // follows the part, and the StyleSetting whose StyleIndex
                                    // equals the selected style is looked up by value rather than
                                    // by position.
                                    this.profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                    n = this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                    // The selected style has never been stored for this device, so
                                    // a new StyleSetting with Extension set to null is appended.
                                    if (n.Equals(-1))
                                    {
                                        n = 0;
                                        StyleSetting ss = new StyleSetting
                                        {
                                            StyleIndex = MainData.List_PartItem[i].StyleSelectIndex,
                                            LEDEffect = MainData.List_PartItem[i].LEDEffect,
                                            RGBMode = MainData.List_PartItem[i].RGBMode,
                                            Speed = MainData.List_PartItem[i].Speed[1],
                                            Brightness = MainData.List_PartItem[i].Brightness[1],
                                            Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } },
                                            Extension = null
                                        };
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.Add(ss);
                                        // Sorting by StyleIndex keeps StyleData ordered, so
                                        // positional reads elsewhere match style indexes when
                                        // those indexes are contiguous. The sort can move the new
                                        // element, so n is found again. Example: indexes [0, 3]
                                        // plus a new 2 become [0, 2, 3], and n becomes 1.
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.Sort((x, y) => { return x.StyleIndex.CompareTo(y.StyleIndex); });
                                        n = this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                    }
                                    else
                                    {
                                        // For a style that already exists, its fields are
                                        // overwritten from the part. Only Color[0] is replaced, so
                                        // any further colors stored for this style survive an
                                        // ordinary save.
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].StyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].LEDEffect = MainData.List_PartItem[i].LEDEffect;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].RGBMode = MainData.List_PartItem[i].RGBMode;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Speed = MainData.List_PartItem[i].Speed[1];
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Brightness = MainData.List_PartItem[i].Brightness[1];

                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorR = MainData.List_PartItem[i].RGBValue[0];
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorG = MainData.List_PartItem[i].RGBValue[1];
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorB = MainData.List_PartItem[i].RGBValue[2];

                                        // Extension is reset to null each time this style is saved
                                        // here, so extension data stored earlier for it is
                                        // dropped.
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = null;
                                    }
                                }
                                // Extra data is stored only for the part selected in the main
                                // window. Its MainDevice must appear in CurrentPartTag, and its
                                // list position must equal CurrentPart_DeviceIndex.
                                if (MainData.main_window.CurrentPartTag.Contains(MainData.List_PartItem[i].MainDevice) && MainData.main_window.CurrentPart_DeviceIndex.Equals(i))
                                {
                                    // DeviceSelectData keeps one record per MainDevice holding the
                                    // selected part index. The record is created on first use and
                                    // updated in place afterwards.
                                    int idv = -1;
                                    if (this.profile.ProfileData[current_profile_index - 1].DeviceSelectData == null)
                                        this.profile.ProfileData[current_profile_index - 1].DeviceSelectData = new List<DeviceSelectPart>();
                                    else
                                        idv = this.profile.ProfileData[current_profile_index - 1].DeviceSelectData.FindIndex(x => x.DeviceName.Equals(MainData.List_PartItem[i].MainDevice));

                                    if (idv.Equals(-1))
                                    {
                                        DeviceSelectPart ds = new DeviceSelectPart { DeviceName = MainData.List_PartItem[i].MainDevice, SelectPart = MainData.main_window.CurrentPart_DeviceIndex };
                                        this.profile.ProfileData[current_profile_index - 1].DeviceSelectData.Add(ds);
                                    }
                                    else
                                    {
                                        this.profile.ProfileData[current_profile_index - 1].DeviceSelectData[idv].SelectPart = MainData.main_window.CurrentPart_DeviceIndex;
                                    }
                                    // Style[StyleSelectIndex] turns the selected position into its
                                    // style kind. For Flame, the stored color list is cleared and
                                    // refilled with the two rows of the window's multi-color
                                    // array. For CPUTemp, it is refilled with the three rows of
                                    // the CPU-temperature array, in array order.
                                    if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Flame)
                                    {
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Clear();
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(new ColorSetting { ColorR = MainData.main_window.Array_MultiColorValue[0][0], ColorG = MainData.main_window.Array_MultiColorValue[0][1], ColorB = MainData.main_window.Array_MultiColorValue[0][2] });
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(new ColorSetting { ColorR = MainData.main_window.Array_MultiColorValue[1][0], ColorG = MainData.main_window.Array_MultiColorValue[1][1], ColorB = MainData.main_window.Array_MultiColorValue[1][2] });
                                    }
                                    else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.CPUTemp)
                                    {
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Clear();
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(new ColorSetting { ColorR = MainData.main_window.Array_CPUTempMultiColorValue[0][0], ColorG = MainData.main_window.Array_CPUTempMultiColorValue[0][1], ColorB = MainData.main_window.Array_CPUTempMultiColorValue[0][2] });
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(new ColorSetting { ColorR = MainData.main_window.Array_CPUTempMultiColorValue[1][0], ColorG = MainData.main_window.Array_CPUTempMultiColorValue[1][1], ColorB = MainData.main_window.Array_CPUTempMultiColorValue[1][2] });
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(new ColorSetting { ColorR = MainData.main_window.Array_CPUTempMultiColorValue[2][0], ColorG = MainData.main_window.Array_CPUTempMultiColorValue[2][1], ColorB = MainData.main_window.Array_CPUTempMultiColorValue[2][2] });
                                    }
                                }
                            }
                                    break;
                            }
                            // This runs for every M part after the switch. It applies to a
                            // NUC126_MB800 part when the all-sync switch is off and the first
                            // part's ItemType contains "M01". In that case the style of the
                            // selected board part is loaded into DataCenter and UpdateMBSelectAll
                            // is called. Because i must equal CurrentPartIndex and bfirtst must
                            // still be true, this happens once per save.
                            if (MainData.List_PartItem[i].Chipest[0] == EnumChipest.NUC126_MB800 && !MainData.main_window.bAllSyncSwitchChecked && MainData.List_PartItem[0].ItemType.Contains("M01"))
                            {
                                if (bfirtst && i == MainData.main_window.CurrentPartIndex)
                                {
                                    // The device name comes from the part at
                                    // CurrentPart_DeviceIndex, while select_section below comes
                                    // from the part at CurrentPartIndex. Both use the
                                    // MainDevice_ShowName form of the generic mainboard keys.
                                    DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                    {
                                        if (MainData.main_window.Panel_MB_800 == null)
                                            MainData.main_window.Panel_MB_800 = new UC_Mystic_Light.Animation_3rd.UC_Panel_MB_800();

                                        MainData.main_window.Panel_MB_800.List_Profile_Init();
                                    }
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                    // UpdateMBSelectAll receives the key of the part at
                                    // CurrentPartIndex in the same MainDevice_ShowName form stored
                                    // in DeviceData.
                                    string select_section = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.ToString();
                                    MainData.main_window.profileFunction.UpdateMBSelectAll(select_section);
                                    // Clearing the flag stops later parts from repeating the load
                                    // and the select-all call during this save.
                                    bfirtst = false;
                                }
                            }
                            else if (MainData.List_PartItem.Count > MainData.main_window.CurrentPart_DeviceIndex && MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                            {
                                // When the shared-board condition is false, the part at
                                // CurrentPart_DeviceIndex is checked by ShowName, after the Count
                                // comparison has confirmed that index is in range. These checks do
                                // not depend on i, so they repeat for each such M part. For this
                                // ShowName, the device name is the bare MainDevice, and Panel_B921
                                // initializes the profile list when DataCenter lacks it.
                                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                                if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                    MainData.main_window.Panel_B921.List_Profile_Init();
                                if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                {
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) > -1)
                                    {
                                        DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex;
                                        DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleData[DataCenter.CurrentStyleIndex];
                                    }
                                }
                            }
                            else if (MainData.List_PartItem.Count > MainData.main_window.CurrentPart_DeviceIndex && MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                            {
                                // A second ShowName follows the same load-only steps, with
                                // Panel_B944 initializing the profile list.
                                DataCenter.CurrentMainDeviceName = MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice;
                                if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                    MainData.main_window.Panel_B944.List_Profile_Init();
                                if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                {
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) > -1)
                                    {
                                        DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleSelectIndex;
                                        DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[DataCenter.CurrentDeviceSettingIndex].StyleData[DataCenter.CurrentStyleIndex];
                                    }
                                }
                            }
                        }
                        else if(MainData.List_PartItem[i].ItemType.IndexOf("V0") > -1)
                        {
                            // V0 parts are keyed by MainDevice alone, so all parts sharing a
                            // MainDevice share one DeviceData entry.
                            main_section = MainData.List_PartItem[i].MainDevice;
                                int nIndex = -1;
                                int n = -1;
                                if (this.profile.ProfileData[current_profile_index - 1].DeviceData == null)
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                                else
                                    nIndex = this.profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));


                            // A V0 part on an ITE10 chipset with no stored entry gets no
                            // DeviceSetting here. Instead, Panel_NV5000 is asked to set its
                            // default profile when that panel exists. Other V0 parts without an
                            // entry are created in the same way as generic parts.
                            if (nIndex.Equals(-1) && MainData.List_PartItem[i].Chipest[0] == EnumChipest.ITE10)
                            {
                                if (MainData.main_window.Panel_NV5000 != null)
                                    MainData.main_window.Panel_NV5000.SetDefaultProfile();
                            }
                            else if (nIndex.Equals(-1))
                                {
                                    nIndex = 0;
                                    n = 0;
                                    DeviceSetting ds = new DeviceSetting();
                                    ds.DeviceName = main_section;
                                    ds.StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                    ds.StyleData = new List<StyleSetting> {
                                    new StyleSetting
                                    {
                                        StyleIndex = MainData.List_PartItem[i].StyleSelectIndex,
                                        LEDEffect = MainData.List_PartItem[i].LEDEffect,
                                        RGBMode = MainData.List_PartItem[i].RGBMode,
                                        Speed = MainData.List_PartItem[i].Speed[1],
                                        Brightness = MainData.List_PartItem[i].Brightness[1],
                                        Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } }
                                    }
                                };
                                    this.profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData.Add(ds);
                                    nIndex = this.profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));
                            }
                                else
                                {
                                    // Update path for V0 parts. Unlike the mainboard path,
                                    // Color[0] is written only when the Color list exists and is
                                    // non-empty.
                                    this.profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                    n = this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                    if (n.Equals(-1))
                                    {
                                        n = 0;
                                        StyleSetting ss = new StyleSetting
                                        {
                                            StyleIndex = MainData.List_PartItem[i].StyleSelectIndex,
                                            LEDEffect = MainData.List_PartItem[i].LEDEffect,
                                            RGBMode = MainData.List_PartItem[i].RGBMode,
                                            Speed = MainData.List_PartItem[i].Speed[1],
                                            Brightness = MainData.List_PartItem[i].Brightness[1],
                                            Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } },
                                            Extension = null
                                        };
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.Add(ss);
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.Sort((x, y) => { return x.StyleIndex.CompareTo(y.StyleIndex); });
                                    n = this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                    }
                                    else
                                    {
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].StyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].LEDEffect = MainData.List_PartItem[i].LEDEffect;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].RGBMode = MainData.List_PartItem[i].RGBMode;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Speed = MainData.List_PartItem[i].Speed[1];
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Brightness = MainData.List_PartItem[i].Brightness[1];
                                        if (this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color != null && this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Count > 0)
                                        {
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorR = MainData.List_PartItem[i].RGBValue[0];
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorG = MainData.List_PartItem[i].RGBValue[1];
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorB = MainData.List_PartItem[i].RGBValue[2];
                                        }
                                        
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = null;

                                    // When Panel_NV5000 exists, colors after the first come from
                                    // its gColorRGB, depending on the selected style. Wave takes
                                    // slots 1 and 2 plus gDirection, ColorCycle takes slots 1 and
                                    // 2, and FadeIn, Breath and Arrow take slot 1. This runs only
                                    // when the style entry already existed, and the Color list
                                    // must already hold those slots.
                                    if (MainData.main_window.Panel_NV5000 != null)
                                        switch (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex])
                                        {
                                            case EnumStyle.Wave:
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorB;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[2].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[2].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[2].ColorB;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = MainData.main_window.Panel_NV5000.gDirection;
                                                break;
                                            case EnumStyle.ColorCycle:
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorB;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[2].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[2].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[2].ColorB;
                                                break;
                                            case EnumStyle.FadeIn:
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorB;
                                                break;
                                            case EnumStyle.Breath:
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorB;
                                                break;
                                            case EnumStyle.Arrow:
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorR;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorG;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_NV5000.gColorRGB[1].ColorB;
                                                break;
                                        }
                                    }
                                }
                        }
                        else if (MainData.List_PartItem[i].ItemType.IndexOf("S01") <= -1)
                        {
                            // Last route, for every remaining ItemType without "S01". Peripherals
                            // with their own profile classes only reload style state; everything
                            // else is written generically under a device-specific key. A T17 part
                            // is handled only for the exact MainDevice compared just below; a T17
                            // part with any other MainDevice leaves this branch without saving.
                            if (MainData.List_PartItem[i].ItemType.IndexOf("T17") > -1)
                            {
                                if (MainData.List_PartItem[i].MainDevice == "VID_0DB0&PID_1188")
                                {
                                    // Class_MOUSE_DOCK_PRO supplies the device name. Its profile
                                    // list is initialized when DataCenter has none for it, then
                                    // the stored style is copied into DataCenter using the found
                                    // position.
                                    DataCenter.CurrentMainDeviceName = Class_MOUSE_DOCK_PRO.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                        Class_MOUSE_DOCK_PRO.List_Profile_Init();
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        int nindex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                        if (nindex > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                }
                            }
                            else if (MainData.List_PartItem[i].MainDevice.IndexOf(Class_STRIKE_PRO_WIRELESS.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                            {
                                // This match ignores case and accepts the class's device ID
                                // anywhere inside MainDevice, so a MainDevice with extra text
                                // before or after the ID still selects this class.
                                DataCenter.CurrentMainDeviceName = Class_STRIKE_PRO_WIRELESS.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                        Class_STRIKE_PRO_WIRELESS.List_Profile_Init();
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        int nindex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                        if (nindex > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                }
                                else if (MainData.List_PartItem[i].MainDevice.IndexOf(Class_STRIKE_700_WIRELESS_8K_HE.DeviceID, StringComparison.InvariantCultureIgnoreCase) > -1)
                                {
                                    // Class_STRIKE_700_WIRELESS_8K_HE is matched the same
                                    // case-insensitive way and reloads its style like the class
                                    // above.
                                    DataCenter.CurrentMainDeviceName = Class_STRIKE_700_WIRELESS_8K_HE.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                        Class_STRIKE_700_WIRELESS_8K_HE.List_Profile_Init();
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        int nindex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                        if (nindex > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                        else if (DataCenter.CurrentList_DeviceSetting != null)
                                        {
                                            // When the profile slot has no entry for this device
                                            // but DataCenter holds a setting list, the device's
                                            // setting is copied into the profile slot. If that
                                            // list has no such entry either, FindIndex returns -1,
                                            // the indexer throws and the empty handler swallows
                                            // the exception, so nothing is added.
                                            try
                                            {
                                                int nLocationIndex = DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                                this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.Add(DataCenter.CurrentList_DeviceSetting[nLocationIndex]);
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                    }
                                }
                                else if (MainData.List_PartItem[i].MainDevice.IndexOf(Class_VERSA_PRO_WIRELESS.DeviceID) > -1)
                                {
                                    // Class_VERSA_PRO_WIRELESS is matched with the default IndexOf
                                    // overload, which takes case into account, unlike the two
                                    // matches above.
                                    DataCenter.CurrentMainDeviceName = Class_VERSA_PRO_WIRELESS.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                        Class_VERSA_PRO_WIRELESS.List_Profile_Init();
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        int nindex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                        if (nindex > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                    }
                                }
                                else if (MainData.List_PartItem[i].MainDevice.IndexOf(Class_VERSA_300_WIRELESS_8K.DeviceID) > -1)
                                {
                                    // Class_VERSA_300_WIRELESS_8K also uses the case-sensitive
                                    // match. Like the STRIKE_700 class, it copies its setting from
                                    // DataCenter into the profile slot when the slot lacks one.
                                    DataCenter.CurrentMainDeviceName = Class_VERSA_300_WIRELESS_8K.DeviceID;
                                    if (DataCenter.CurrentList_DeviceSetting == null || DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName)) < 0)
                                        Class_VERSA_300_WIRELESS_8K.List_Profile_Init();
                                    if (this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData != null)
                                    {
                                        int nindex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                        if (nindex > -1)
                                        {
                                            DataCenter.CurrentStyleIndex = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleSelectIndex;
                                            DataCenter.CurrentStyleSetting = this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData[nindex].StyleData[DataCenter.CurrentStyleIndex];
                                        }
                                        else if (DataCenter.CurrentList_DeviceSetting != null)
                                        {
                                            try
                                            {
                                                int nLocationIndex = DataCenter.CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(DataCenter.CurrentMainDeviceName));
                                                this.profile.ProfileData[DataCenter.CurrentProfileIndex - 1].DeviceData.Add(DataCenter.CurrentList_DeviceSetting[nLocationIndex]);
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Generic peripheral path. The key starts as MainDevice and is
                                    // extended for the device IDs that follow.
                                    main_section = MainData.List_PartItem[i].MainDevice;
                                    
                                    // A MainDevice containing this ID is keyed as
                                    // MainDevice_ShowName, in the same form as mainboard parts.
                                    if (main_section.Contains("VID_0DB0&PID_0B41"))
                                        main_section = MainData.List_PartItem[i].MainDevice + "_" + MainData.List_PartItem[i].ShowName;
                                    else if (main_section.Contains("VID_1462&PID_3FA4"))
                                    {
                                        // For this ID the key suffix comes from a stored setting.
                                        // nLocation is the part's offset from the first part with
                                        // the same MainDevice, and GetRegKey is called with "LED"
                                        // and "MAG_ModelIndex" plus that offset. Example: matching
                                        // parts at positions 4 and 5 with i = 5 give offset 1 and
                                        // the name MAG_ModelIndex1.
                                        try
                                        {
                                            string nKeyBoardID = "";
                                            int locationIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_3FA4");
                                            if (locationIndex > -1)
                                            { 
                                                int nLocation = i - locationIndex;
                                                nKeyBoardID = MainData.GetRegKey("LED", "MAG_ModelIndex" + nLocation.ToString());
                                            }
                                            // An empty value falls back to the fixed 53. If
                                            // Convert.ToInt32 throws, the handler logs the failure
                                            // and main_section stays the bare MainDevice.
                                            int nValue = 53;
                                            if (nKeyBoardID != "")
                                                nValue = Convert.ToInt32(nKeyBoardID);
                                            main_section = MainData.List_PartItem[i].MainDevice + "_" + nValue.ToString();
                                        }
                                        catch 
                                        {
                                            MainData.LogMessage.WriteErrLog("-SaveProfile VID_1462&PID_3FA4 Fail.");
                                        }
                                    }
                                    else if (main_section.Contains("VID_0DB0&PID_40C1") || main_section.Contains("VID_0DB0&PID_4C42") || main_section.Contains("VID_0DB0&PID_EA38"))
                                    {
                                        // For these three IDs the key suffix is the part's offset
                                        // from the first part with the same MainDevice, so the
                                        // first such part is stored as MainDevice_0 and the second
                                        // as MainDevice_1. The search always finds at least the
                                        // current part, because main_section still equals its
                                        // MainDevice at this point.
                                        try
                                        {
                                            string nKeyBoardID = "";
                                            int locationIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == main_section);
                                            if (locationIndex > -1)
                                            {
                                                int nLocation = i - locationIndex;
                                                nKeyBoardID = nLocation.ToString();
                                            }
                                            main_section = MainData.List_PartItem[i].MainDevice + "_" + nKeyBoardID;
                                        }
                                        catch
                                        {
                                            MainData.LogMessage.WriteErrLog("-SaveProfile Liberator Fail.");
                                        }
                                    }
                                    // From here the create/update logic matches the mainboard
                                    // path. nIndex and n are left pointing at the DeviceSetting
                                    // and StyleSetting that the device switch below extends.
                                    int nIndex = -1;
                                    int n = -1;
                                    if (this.profile.ProfileData[current_profile_index - 1].DeviceData == null)
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                                    else
                                        nIndex = this.profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));


                                    // On create, three device families get one StyleSetting for
                                    // each entry in the part's Style list, with StyleIndex equal
                                    // to the list position. All other devices get a single
                                    // StyleSetting for the selected style.
                                    if (nIndex.Equals(-1))
                                    {
                                        nIndex = 0;
                                        n = 0;
                                        DeviceSetting ds = new DeviceSetting();
                                        ds.DeviceName = main_section;
                                        ds.StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                        // This family is chosen by Contains on the key, not by an
                                        // exact compare. Each style's defaults depend on its kind,
                                        // and styles not listed in the switch keep an empty Color
                                        // list.
                                        if (main_section.Contains("VID_0DB0&PID_C9EB"))
                                        {
                                            ds.StyleData = new List<StyleSetting>();
                                            for (int j = 0; j < MainData.List_PartItem[i].Style.Count; j++)
                                            {
                                                StyleSetting ss = new StyleSetting();
                                                ss.StyleIndex = j;
                                                ss.Style = MainData.List_PartItem[i].Style[j];
                                                ss.LEDEffect = true;
                                                ss.RGBMode = false;
                                                ss.Speed = MainData.List_PartItem[i].Speed[1];
                                                ss.Brightness = MainData.List_PartItem[i].Brightness[1];
                                                ss.Color = new List<ColorSetting>();
                                                switch (MainData.List_PartItem[i].Style[j])
                                                {
                                                    case EnumStyle.Default:
                                                    case EnumStyle.Marquee:
                                                    case EnumStyle.Stack:
                                                    case EnumStyle.Meteor:
                                                        // For these kinds, the color is the part's
                                                        // DefaultRGBValue and RGBMode is true. The Default
                                                        // style keeps the part's own RGBMode when it is the
                                                        // selected style.
                                                        ss.RGBMode = true;
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].DefaultRGBValue[0], ColorG = MainData.List_PartItem[i].DefaultRGBValue[1], ColorB = MainData.List_PartItem[i].DefaultRGBValue[2] } };
                                                        if (MainData.List_PartItem[i].Style[j] == EnumStyle.Default && MainData.List_PartItem[i].StyleSelectIndex == j)
                                                            ss.RGBMode = MainData.List_PartItem[i].RGBMode;
                                                        break;
                                                    // FadeIn and Breath start with two fixed colors,
                                                    // 255,0,0 and then 0,255,0; Arrow gets the same
                                                    // pair.
                                                    case EnumStyle.FadeIn:
                                                    case EnumStyle.Breath:
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 } };
                                                        break;
                                                    case EnumStyle.Arrow:
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 } };
                                                        break;
                                                    // Wave and ColorCycle start with four fixed colors
                                                    // and RGBMode true. Together with Breath's two
                                                    // colors, these lists provide the slots that the
                                                    // Panel_PSU copy further down writes: slots 1 to 3
                                                    // for Wave and ColorCycle, and slot 1 for Breath.
                                                    case EnumStyle.Wave:
                                                        ss.RGBMode = true;
                                                        ss.Direction = 0;
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 }, new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255 }, new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 255 } };
                                                        break;
                                                    // These kinds start with RGBMode true and the part's
                                                    // DefaultRGBValue as their one color.
                                                    case EnumStyle.Rhythm:
                                                    case EnumStyle.Flowing:
                                                    case EnumStyle.Whirling:
                                                    case EnumStyle.Twisting:
                                                        ss.RGBMode = true;
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].DefaultRGBValue[0], ColorG = MainData.List_PartItem[i].DefaultRGBValue[1], ColorB = MainData.List_PartItem[i].DefaultRGBValue[2] } };
                                                        if (MainData.List_PartItem[i].Style[j] == EnumStyle.Default && MainData.List_PartItem[i].StyleSelectIndex == j)
                                                            ss.RGBMode = MainData.List_PartItem[i].RGBMode;
                                                        break;
                                                    case EnumStyle.ColorCycle:
                                                        ss.RGBMode = true;
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 0 }, new ColorSetting { ColorR = 0, ColorG = 255, ColorB = 0 }, new ColorSetting { ColorR = 0, ColorG = 0, ColorB = 255 }, new ColorSetting { ColorR = 255, ColorG = 255, ColorB = 255 } };
                                                        break;
                                                    // These kinds start with DefaultRGBValue as their
                                                    // one color and leave RGBMode false.
                                                    case EnumStyle.NoAnimation:
                                                    case EnumStyle.Flashing:
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].DefaultRGBValue[0], ColorG = MainData.List_PartItem[i].DefaultRGBValue[1], ColorB = MainData.List_PartItem[i].DefaultRGBValue[2] } };
                                                        break;
                                                    case EnumStyle.Patrolling:
                                                    case EnumStyle.Steady:
                                                    case EnumStyle.Doubleflashing:
                                                        ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].DefaultRGBValue[0], ColorG = MainData.List_PartItem[i].DefaultRGBValue[1], ColorB = MainData.List_PartItem[i].DefaultRGBValue[2] } };
                                                        break;
                                                }
                                                ds.StyleData.Add(ss);
                                            }
                                            // Because StyleIndex equals the list position, n
                                            // equals StyleSelectIndex whenever that index lies
                                            // inside the Style list.
                                            n = ds.StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                        }
                                        else if (main_section.Contains(Class_VERSA300Elite.DeviceID))
                                        {
                                            // For this class, every style starts with RGBMode
                                            // true, Direction 0 and the part's current RGBValue as
                                            // its only color; Off, NoAnimation and Breath then
                                            // switch RGBMode off.
                                            ds.StyleData = new List<StyleSetting>();
                                            for (int j = 0; j < MainData.List_PartItem[i].Style.Count; j++)
                                            {
                                                StyleSetting ss = new StyleSetting();
                                                ss.StyleIndex = j;
                                                ss.Style = MainData.List_PartItem[i].Style[j];
                                                ss.LEDEffect = true;
                                                ss.RGBMode = true;
                                                ss.Speed = MainData.List_PartItem[i].Speed[1];
                                                ss.Brightness = MainData.List_PartItem[i].Brightness[1];
                                                ss.Direction = 0;
                                                ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } };
                                            switch(ss.Style)
                                            {
                                                case EnumStyle.Off:
                                                case EnumStyle.NoAnimation:
                                                case EnumStyle.Breath:
                                                    ss.RGBMode = false;
                                                    break;
                                            }
                                                ds.StyleData.Add(ss);
                                            }
                                            n = ds.StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                        }
                                        else if (main_section.Contains(Class_VERSA_WIRELESS_MLG_EDITION.DeviceID))
                                        {
                                            // This class builds its per-style list with the same
                                            // defaults and the same RGBMode exceptions as the
                                            // class above.
                                            ds.StyleData = new List<StyleSetting>();
                                            for (int j = 0; j < MainData.List_PartItem[i].Style.Count; j++)
                                            {
                                                StyleSetting ss = new StyleSetting();
                                                ss.StyleIndex = j;
                                                ss.Style = MainData.List_PartItem[i].Style[j];
                                                ss.LEDEffect = true;
                                                ss.RGBMode = true;
                                                ss.Speed = MainData.List_PartItem[i].Speed[1];
                                                ss.Brightness = MainData.List_PartItem[i].Brightness[1];
                                                ss.Direction = 0;
                                                ss.Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } };
                                                switch (ss.Style)
                                                {
                                                    case EnumStyle.Off:
                                                    case EnumStyle.NoAnimation:
                                                    case EnumStyle.Breath:
                                                        ss.RGBMode = false;
                                                        break;
                                                }
                                                ds.StyleData.Add(ss);
                                            }
                                            n = ds.StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                        }
                                        else
                                            ds.StyleData = new List<StyleSetting> {
                                    new StyleSetting
                                    {
                                        // Any other new device stores only its selected style,
                                        // built as on the mainboard create path; n stays 0, which
                                        // indexes this single element.
                                        StyleIndex = MainData.List_PartItem[i].StyleSelectIndex,
                                        LEDEffect = MainData.List_PartItem[i].LEDEffect,
                                        RGBMode = MainData.List_PartItem[i].RGBMode,
                                        Speed = MainData.List_PartItem[i].Speed[1],
                                        Brightness = MainData.List_PartItem[i].Brightness[1],
                                        Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } }
                                    }
                                };
                                        // CurrentPartTag is recorded and the new entry appended;
                                        // nIndex is then found again because the entry lands at
                                        // the end of DeviceData.
                                        this.profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData.Add(ds);
                                        nIndex = this.profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));
                                    }
                                    else
                                    {
                                        // Update path for generic peripherals, with the same steps
                                        // as the V0 path, including the guard on an empty Color
                                        // list.
                                        this.profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                        n = this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                        // A style saved for the first time is appended and
                                        // StyleData is sorted by StyleIndex again; the sort can
                                        // move the new element, so n is looked up once more.
                                        if (n.Equals(-1))
                                        {
                                            n = 0;
                                            StyleSetting ss = new StyleSetting
                                            {
                                                StyleIndex = MainData.List_PartItem[i].StyleSelectIndex,
                                                LEDEffect = MainData.List_PartItem[i].LEDEffect,
                                                RGBMode = MainData.List_PartItem[i].RGBMode,
                                                Speed = MainData.List_PartItem[i].Speed[1],
                                                Brightness = MainData.List_PartItem[i].Brightness[1],
                                                Color = new List<ColorSetting> { new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[0], ColorG = MainData.List_PartItem[i].RGBValue[1], ColorB = MainData.List_PartItem[i].RGBValue[2] } },
                                                Extension = null
                                            };
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.Add(ss);
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.Sort((x, y) => { return x.StyleIndex.CompareTo(y.StyleIndex); });

                                            n = this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                                        }
                                        else
                                        {
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].StyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].LEDEffect = MainData.List_PartItem[i].LEDEffect;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].RGBMode = MainData.List_PartItem[i].RGBMode;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Speed = MainData.List_PartItem[i].Speed[1];
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Brightness = MainData.List_PartItem[i].Brightness[1];
                                            if (this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color != null && this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Count > 0)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorR = MainData.List_PartItem[i].RGBValue[0];
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorG = MainData.List_PartItem[i].RGBValue[1];
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorB = MainData.List_PartItem[i].RGBValue[2];
                                            }
                                            
                                            // Extension is cleared here; for styles that use one,
                                            // the device switch that follows in the same save
                                            // writes a fresh value.
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = null;
                                        }
                                    }
                                    // The device extras are chosen by the exact MainDevice, not by
                                    // main_section, so a part whose key carries a suffix still
                                    // reaches its case. Each case writes into
                                    // DeviceData[nIndex].StyleData[n], taking values from static
                                    // fields in Multimedia or the device classes.
                                    switch (MainData.List_PartItem[i].MainDevice)
                                    {
                                        // For this device, only the Customize style stores extra
                                        // data: the string returned by GK30_SetCust becomes the
                                        // Extension.
                                        case "VID_0DB0&PID_0B30":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK30_SetCust();
                                            break;
                                        // Keyboard pattern, shared by the next several cases.
                                        // Wave, Whirlpool and Reactive store only the device's
                                        // direction. Radar, Horizon and Ripple store direction and
                                        // fade-out. Customize stores the string returned by the
                                        // device's SetCust call. Other styles add nothing.
                                        case "VID_0DB0&PID_0B41":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK41_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK41_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK41_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK41_SetCust();

                                            // Parts of this device whose ShowName contains "Side"
                                            // also store the palette selection index, but only
                                            // while ColorPalette2 is visible; otherwise the stored
                                            // Color2Index is left unchanged.
                                            if (MainData.List_PartItem[i].ShowName.Contains("Side"))
                                            {
                                                if (MainData.main_window.ColorPalette2.Visibility == Visibility.Visible)
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color2Index = MainData.main_window.ColorPalette2.GridViewSelectIndex;
                                            }
                                            break;
                                        // These two IDs share the GK41Lite fields and follow the
                                        // keyboard pattern.
                                        case "VID_0DB0&PID_0B4A":
                                        case "VID_0DB0&PID_3C16":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK41Lite_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK41Lite_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK41Lite_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK41Lite_SetCust();
                                            break;
                                        case "VID_0DB0&PID_0B5A":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50LP_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50LP_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK50LP_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK50LP_SetCust();
                                            break;
                                        // Here direction and fade-out come from the GK50E fields
                                        // while Customize calls GK50ELITE_SetCust; the TKL case
                                        // after the next one pairs its fields in the same way.
                                        case "VID_0DB0&PID_0B5B":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50E_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50E_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK50E_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK50ELITE_SetCust();
                                            break;
                                        case "VID_0DB0&PID_0B5C":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50LP_TKL_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50LP_TKL_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK50LP_TKL_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK50LP_TKL_SetCust();
                                            break;
                                        case "VID_0DB0&PID_0B5D":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50E_TKL_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK50E_TKL_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK50E_TKL_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK50ELITE_TKL_SetCust();
                                            break;
                                        case "VID_0DB0&PID_0B7A":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK71_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GK71_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GK71_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.GK71_SetCust();
                                            break;
                                        // This ID also follows the keyboard pattern, using the
                                        // STRIKE600 fields.
                                        case "VID_0DB0&PID_CBB6":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.STRIKE600_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.STRIKE600_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.STRIKE600_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Multimedia.STRIKE600_SetCust();
                                            break;
                                        // This device departs from the keyboard pattern. Ripple
                                        // stores only a direction, and Radar and Horizon store
                                        // direction and fade-out. Customize reads the
                                        // "CustomColors" value through GetRegKey instead of
                                        // calling a SetCust method.
                                        case "VID_0DB0&PID_0D30":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM30_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM30_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GM30_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = MainData.GetRegKey("LED","CustomColors");
                                            break;
                                        // Wave stores a direction; Radar, JCORSAIR_Clock, Ripple
                                        // and Meteor store direction and fade-out. No extension is
                                        // written for any style, so on the update path it stays
                                        // null after the clear above.
                                        case "VID_0DB0&PID_0D50":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM50_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.JCORSAIR_Clock || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Meteor)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM50_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GM50_Fadeout;
                                            }
                                            break;
                                        // Mouse pattern, shared by the next three cases. Wave
                                        // stores a direction, and Radar stores direction and
                                        // fade-out. Customize packs the three LED zones and their
                                        // custom groups into a ZoneData. That object is assigned
                                        // to the class's static List_ZoneData, and its JSON is
                                        // stored as the Extension.
                                        case "VID_0DB0&PID_0D51":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM51_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM51_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GM51_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                            {
                                                // LED_Custom_Group is read in the order middle,
                                                // left, right: element 0 fills Zone_Middle_Data,
                                                // element 1 Zone_Left_Data and element 2
                                                // Zone_Right_Data.
                                                Class_GM51.List_ZoneData = new Class_GM51.ZoneData
                                                {
                                                    Zone_Left = Device_GM51.LED_Zone_Left,
                                                    Zone_Middle = Device_GM51.LED_Zone_Middle,
                                                    Zone_Right = Device_GM51.LED_Zone_Right,
                                                    Zone_Middle_Data = Device_GM51.LED_Custom_Group[0],
                                                    Zone_Left_Data = Device_GM51.LED_Custom_Group[1],
                                                    Zone_Right_Data = Device_GM51.LED_Custom_Group[2],
                                                };
                                                string ext = CS_CommonAPI.EX_JSON.JSONSerializer(Class_GM51.List_ZoneData);
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = ext;
                                            }
                                            break;
                                        case "VID_0DB0&PID_0D5B":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM51W_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.GM51W_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.GM51W_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                            {
                                                Class_GM51W.List_ZoneData = new Class_GM51W.ZoneData
                                                {
                                                    Zone_Left = Device_GM51W.LED_Zone_Left,
                                                    Zone_Middle = Device_GM51W.LED_Zone_Middle,
                                                    Zone_Right = Device_GM51W.LED_Zone_Right,
                                                    Zone_Middle_Data = Device_GM51W.LED_Custom_Group[0],
                                                    Zone_Left_Data = Device_GM51W.LED_Custom_Group[1],
                                                    Zone_Right_Data = Device_GM51W.LED_Custom_Group[2],
                                                };
                                                string ext = CS_CommonAPI.EX_JSON.JSONSerializer(Class_GM51W.List_ZoneData);
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = ext;
                                            }
                                            break;
                                        // Same mouse pattern, using the VERSA300Elite fields and
                                        // class.
                                        case "VID_0DB0&PID_87CF":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.VERSA300Elite_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.VERSA300Elite_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.VERSA300Elite_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                            {
                                                Class_VERSA300Elite.List_ZoneData = new Class_VERSA300Elite.ZoneData
                                                {
                                                    Zone_Left = Device_VERSA300Elite.LED_Zone_Left,
                                                    Zone_Middle = Device_VERSA300Elite.LED_Zone_Middle,
                                                    Zone_Right = Device_VERSA300Elite.LED_Zone_Right,
                                                    Zone_Middle_Data = Device_VERSA300Elite.LED_Custom_Group[0],
                                                    Zone_Left_Data = Device_VERSA300Elite.LED_Custom_Group[1],
                                                    Zone_Right_Data = Device_VERSA300Elite.LED_Custom_Group[2],
                                                };
                                                string ext = CS_CommonAPI.EX_JSON.JSONSerializer(Class_VERSA300Elite.List_ZoneData);
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = ext;
                                            }
                                            break;
                                        // Same mouse pattern, using the VERSA_WIRELESS_MLG_EDITION
                                        // fields and class.
                                        case "VID_0DB0&PID_BB4B":
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction;
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                                            {
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout;
                                            }
                                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                            {
                                                Class_VERSA_WIRELESS_MLG_EDITION.List_ZoneData = new Class_VERSA_WIRELESS_MLG_EDITION.ZoneData
                                                {
                                                    Zone_Left = Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Left,
                                                    Zone_Middle = Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Middle,
                                                    Zone_Right = Device_VERSA_WIRELESS_MLG_EDITION.LED_Zone_Right,
                                                    Zone_Middle_Data = Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[0],
                                                    Zone_Left_Data = Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[1],
                                                    Zone_Right_Data = Device_VERSA_WIRELESS_MLG_EDITION.LED_Custom_Group[2],
                                                };
                                                string ext = CS_CommonAPI.EX_JSON.JSONSerializer(Class_VERSA_WIRELESS_MLG_EDITION.List_ZoneData);
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = ext;
                                            }
                                            break;
                                        // For this ID the Extension is refreshed from
                                        // M99Pro_SetCust on every save, whatever the style;
                                        // Trailing and CyclicTrailing also store the wave length
                                        // in FadeOut.
                                        case "VID_04D9&PID_A31C":
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = Device_M99Pro.M99Pro_SetCust();
                                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Trailing || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.CyclicTrailing)
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].FadeOut = Multimedia.M99Pro_WaveLength;

                                            break;
                                        // These three IDs keep a second color in RGBValue bytes 3
                                        // to 5 and, for Customize, store zone data serialized from
                                        // Class_Liberator. A failure inside is logged, and the
                                        // entry keeps what was written before the failure.
                                        case "VID_0DB0&PID_40C1":
                                        case "VID_0DB0&PID_4C42":
                                        case "VID_0DB0&PID_EA38":
                                            try
                                            {
                                                ColorSetting cs = new ColorSetting();
                                                // A part with only three color bytes is widened to
                                                // six, with 255,0,255 as the second color. The array
                                                // is written back to the part, so later saves see
                                                // six bytes. Example: {10,20,30} becomes
                                                // {10,20,30,255,0,255}.
                                                if (MainData.List_PartItem[i].RGBValue.Length < 4)
                                                {
                                                    byte[] nValue = new byte[6];
                                                    Array.Copy(MainData.List_PartItem[i].RGBValue, nValue, 3);
                                                    nValue[3] = 255;
                                                    nValue[4] = 0;
                                                    nValue[5] = 255;
                                                    MainData.List_PartItem[i].RGBValue = nValue;
                                                    cs = new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255 };
                                                }
                                                else
                                                    cs = new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[3], ColorG = MainData.List_PartItem[i].RGBValue[4], ColorB = MainData.List_PartItem[i].RGBValue[5] };

                                                // Color slot 1 receives the second color. It is
                                                // overwritten when the list already has two or more
                                                // entries; otherwise cs is appended, which puts it
                                                // in slot 1 when slot 0 is the only entry.
                                                if (this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Count > 1)
                                                {
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.List_PartItem[i].RGBValue[3];
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.List_PartItem[i].RGBValue[4];
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.List_PartItem[i].RGBValue[5];
                                                }
                                                else
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(cs);

                                                // The direction stored is the shared
                                                // Device_Liberator setting, so every part with these
                                                // IDs stores the same value.
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.Device_Liberator.ledSetting.direction;
                                                if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                {
                                                    // The part's offset from the first part with the
                                                    // same MainDevice decides which zone list becomes
                                                    // the Extension. When the offset equals Device_Num -
                                                    // 1, this slot's List_Profile_Zone entry is
                                                    // serialized and copied into List_Profile1 if
                                                    // Device_Num is 1, or List_Profile2 otherwise. Any
                                                    // other offset serializes the stored copy from the
                                                    // other list. Example: with Device_Num 2, offset 1
                                                    // stores the zone data and copies it to
                                                    // List_Profile2, while offset 0 stores
                                                    // List_Profile1.
                                                    string strExtension = "";
                                                    int nLocationIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainData.List_PartItem[i].MainDevice);
                                                    if (i-nLocationIndex == Multimedia.Device_Liberator.Device_Num - 1)
                                                    {
                                                        strExtension = CS_CommonAPI.EX_JSON.JSONSerializer(Class_Liberator.List_Profile_Zone[current_profile_index - 1]);
                                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = strExtension;
                                                        if (Multimedia.Device_Liberator.Device_Num == 1)
                                                            Class_Liberator.List_Profile1[current_profile_index - 1] = Class_Liberator.List_Profile_Zone[current_profile_index - 1];
                                                        else
                                                            Class_Liberator.List_Profile2[current_profile_index - 1] = Class_Liberator.List_Profile_Zone[current_profile_index - 1];
                                                    }
                                                    else
                                                    {
                                                        if (Multimedia.Device_Liberator.Device_Num == 1)
                                                            strExtension = CS_CommonAPI.EX_JSON.JSONSerializer(Class_Liberator.List_Profile2[current_profile_index - 1]);
                                                        else
                                                            strExtension = CS_CommonAPI.EX_JSON.JSONSerializer(Class_Liberator.List_Profile1[current_profile_index - 1]);
                                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = strExtension;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                MainData.LogMessage.WriteErrLog("-SaveProfile Liberator Fail.");
                                            }
                                            break;
                                        // Handled like the three IDs above for the second color.
                                        // Direction and speed come from Device_Gamepad.ledSetting,
                                        // replacing the speed written earlier from Speed[1]. For
                                        // Customize, the serialized Class_Gamepad zone list for
                                        // this slot is stored.
                                        case "VID_0DB0&PID_DDD1":
                                            try
                                            {
                                                ColorSetting cs = new ColorSetting();
                                                if (MainData.List_PartItem[i].RGBValue.Length < 4)
                                                {
                                                    byte[] nValue = new byte[6];
                                                    Array.Copy(MainData.List_PartItem[i].RGBValue, nValue, 3);
                                                    nValue[3] = 255;
                                                    nValue[4] = 0;
                                                    nValue[5] = 255;
                                                    MainData.List_PartItem[i].RGBValue = nValue;
                                                    cs = new ColorSetting { ColorR = 255, ColorG = 0, ColorB = 255 };
                                                }
                                                else
                                                    cs = new ColorSetting { ColorR = MainData.List_PartItem[i].RGBValue[3], ColorG = MainData.List_PartItem[i].RGBValue[4], ColorB = MainData.List_PartItem[i].RGBValue[5] };

                                                if (this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Count > 1)
                                                {
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.List_PartItem[i].RGBValue[3];
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.List_PartItem[i].RGBValue[4];
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.List_PartItem[i].RGBValue[5];
                                                }
                                                else
                                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Add(cs);

                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = Multimedia.Device_Gamepad.ledSetting.direction;
                                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Speed = Multimedia.Device_Gamepad.ledSetting.speed;
                                                if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                                                {
                                                    string strExtension = "";
                                                        strExtension = CS_CommonAPI.EX_JSON.JSONSerializer(Class_Gamepad.List_Profile_Zone[current_profile_index - 1]);
                                                        this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = strExtension;
                                                }
                                            }
                                            catch
                                            {
                                                MainData.LogMessage.WriteErrLog("-SaveProfile Gamepad Fail.");
                                            }
                                            break;
                                        // This ID writes the base fields again, clears Extension,
                                        // then copies extra colors from Panel_PSU.gColorRGB. Wave
                                        // takes slots 1 to 3 plus gDirection, ColorCycle takes
                                        // slots 1 to 3, and Breath takes slot 1.
                                        case "VID_0DB0&PID_C9EB":
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].StyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].LEDEffect = MainData.List_PartItem[i].LEDEffect;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].RGBMode = MainData.List_PartItem[i].RGBMode;
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Speed = MainData.List_PartItem[i].Speed[1];
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Brightness = MainData.List_PartItem[i].Brightness[1];
                                
                                if (this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color != null && this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color.Count > 0)
                                {
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorR = MainData.List_PartItem[i].RGBValue[0];
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorG = MainData.List_PartItem[i].RGBValue[1];
                                    this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[0].ColorB = MainData.List_PartItem[i].RGBValue[2];
                                }
                                
                                this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Extension = null;

                                // For entries built by the per-style defaults of this device, the
                                // Color slots written here already exist: Wave and ColorCycle
                                // start with four colors and Breath with two.
                                switch (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex])
                                    {
                                        case EnumStyle.Wave:
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_PSU.gColorRGB[1].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_PSU.gColorRGB[1].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_PSU.gColorRGB[1].ColorB;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorR = MainData.main_window.Panel_PSU.gColorRGB[2].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorG = MainData.main_window.Panel_PSU.gColorRGB[2].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorB = MainData.main_window.Panel_PSU.gColorRGB[2].ColorB;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[3].ColorR = MainData.main_window.Panel_PSU.gColorRGB[3].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[3].ColorG = MainData.main_window.Panel_PSU.gColorRGB[3].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[3].ColorB = MainData.main_window.Panel_PSU.gColorRGB[3].ColorB;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Direction = MainData.main_window.Panel_PSU.gDirection;

                                            break;
                                        case EnumStyle.ColorCycle:
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_PSU.gColorRGB[1].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_PSU.gColorRGB[1].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_PSU.gColorRGB[1].ColorB;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorR = MainData.main_window.Panel_PSU.gColorRGB[2].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorG = MainData.main_window.Panel_PSU.gColorRGB[2].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[2].ColorB = MainData.main_window.Panel_PSU.gColorRGB[2].ColorB;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[3].ColorR = MainData.main_window.Panel_PSU.gColorRGB[3].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[3].ColorG = MainData.main_window.Panel_PSU.gColorRGB[3].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[3].ColorB = MainData.main_window.Panel_PSU.gColorRGB[3].ColorB;
                                            break;
                                        case EnumStyle.Breath:
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorR = MainData.main_window.Panel_PSU.gColorRGB[1].ColorR;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorG = MainData.main_window.Panel_PSU.gColorRGB[1].ColorG;
                                            this.profile.ProfileData[current_profile_index - 1].DeviceData[nIndex].StyleData[n].Color[1].ColorB = MainData.main_window.Panel_PSU.gColorRGB[1].ColorB;
                                        break;
                                }
                                            break;
                                    }
                            }
                        }

                }
                    catch (Exception ex)
                    {
                        // The log entry carries the part's position in List_PartItem and the full
                        // exception text.
                        MainData.LogMessage.WriteErrLog("SaveProfile Device: " + i.ToString() + " Exception: " + ex.ToString());
                    }
            }
                // Restores the device name saved before the loop, undoing the changes made by the
                // load-only branches.
                DataCenter.CurrentMainDeviceName = BackupCurrentMainDeviceName;
            MainData.LogMessage.WriteErrLog("Start Save Device Done");
            // The whole profile, every slot included, is serialized into one JSON string and
            // written to Path.Combine(SavePath, SaveName) with append set to false, which replaces
            // the previous file contents.
            string output = CS_CommonAPI.EX_JSON.JSONSerializer(this.profile);
                if (!string.IsNullOrWhiteSpace(output))
                {
                    using (StreamWriter file = new StreamWriter(Path.Combine(this.SavePath, this.SaveName), false))
                    {
                        // The complete JSON text is written as one line followed by a line
                        // terminator.
                        file.WriteLine(output);
                    
                }
            }
                else
                {
                    // An empty serialization result leads to the same reset as a null profile:
                    // delete the file, call Init and log. SaveProfile then runs again with backup
                    // set to false against the reset profile.
                    if (Directory.Exists(Directory.GetParent(this.SavePath + this.SaveName).FullName))
                        File.Delete(this.SavePath + this.SaveName);
                this.Init();
                    MainData.LogMessage.WriteErrLog("SaveProfile context Null");
                    this.SaveProfile(current_profile_index, false);
                
            }
        }
            catch (Exception ex)
            {
                // Errors outside the per-part handler, including serialization and file writing,
                // end the save with this log entry.
                MainData.LogMessage.WriteErrLog("SaveProfile Fail:"+ ex);
        }
    }

    }
}
