/*
 * Resolves the UI's current selection into settings objects through a chain of static properties,
 * each of which starts from MainData.main_window or from the previous link. The main window's
 * profile index picks a ProfileSetting. CurrentMainDeviceName then picks the DeviceSetting within
 * it, the device's StyleSelectIndex picks the StyleSetting, and that style's
 * Device_Customized_Setting feeds the customized and combo-box lookups. Nothing is cached: every
 * read walks the chain again, so changing the profile index, the device name or the style index
 * redirects all later reads and writes. Some links return null, -1 or 0 when a level is missing,
 * while others index straight through and throw.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using static UC_Mystic_Light.DataCenter;

namespace UC_Mystic_Light
{
    internal static partial class DataCenter
    {
        #region Variables
        /// <summary>
        /// Key for the device lookups below. It is matched exactly against
        /// DeviceSetting.DeviceName, and against PartItem.MainDevice or MainDevice + "_" +
        /// ShowName.
        /// </summary>
        internal static String CurrentMainDeviceName = "";//供給給ProfileList輸出
        #endregion

        #region Current_Page
        internal static Int32 CurrentProfileIndex
        {
            get
            {
                return MainData.main_window.CurrentProfileIndex;
            }
            set
            {
                MainData.main_window.CurrentProfileIndex = value;
            }
        }
        internal static ProfileFunction CurrentProfileFunction
        {
            get
            {
                return MainData.main_window.profileFunction;
            }
            set
            {
                MainData.main_window.profileFunction = value;
            }
        }
        #endregion

        #region Profile Setting
        internal static ProfileClass CurrentProfileClass
        {
            get
            {
                return CurrentProfileFunction.profile;
            }
        }
        internal static List<ProfileSetting> CurrentList_ProfileSetting
        {
            get
            {
                return CurrentProfileClass.ProfileData;
            }
        }
        internal static ProfileSetting CurrentProfileSetting
        {
            get
            {
                // The profile index is 1-based: CurrentProfileIndex 1 reads element 0. A value of
                // 0, or one past the list's count, throws rather than giving null.
                return CurrentList_ProfileSetting[CurrentProfileIndex - 1];
            }
        }
        #endregion

        #region Device Setting
        internal static List<DeviceSetting> CurrentList_DeviceSetting
        {
            get
            {
                // Returns null when the profile entry or its device list is missing, and the
                // device lookups below treat that as having no current device.
                if (CurrentProfileSetting == null || CurrentProfileSetting.DeviceData == null) return null;
                return CurrentProfileSetting.DeviceData;
            }
            set
            {
                // Replaces the whole device list of the current profile, so the profile entry must
                // exist.
                CurrentProfileSetting.DeviceData = value;
            }
        }
        internal static Int32 CurrentDeviceSettingIndex
        {
            get
            {
                if (CurrentList_DeviceSetting == null) return -1;
                // An exact, case-sensitive match on the device name. With duplicates the first
                // match wins, and -1 means there was no match.
                return CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(CurrentMainDeviceName));
            }
        }
        internal static DeviceSetting CurrentDeviceSetting
        {
            get
            {
                // Each read of CurrentDeviceSettingIndex repeats the whole search, so this getter
                // runs the search twice.
                if (CurrentDeviceSettingIndex <= -1) return null;
                return CurrentList_DeviceSetting[CurrentDeviceSettingIndex];
            }
        }
        #endregion

        #region PartItem Setting
        internal static Int32 CurrentPartItemIndex
        {
            get
            {
                int Return_Value = -1;
                //Note:內建鍵盤、內建滑鼠...多數設備不一定會存在於PartItem中，此判斷可能會導致選單列有內容，但鍵盤不會亮
                Return_Value = MainData.List_PartItem.FindIndex(x => x.MainDevice == CurrentMainDeviceName);
                // Fallback when no item has that MainDevice. It accepts the item at the main
                // window's CurrentPart_DeviceIndex if that item's MainDevice and ShowName, joined
                // by "_", give the name; e.g. "KB" and "Zone1" match "KB_Zone1". The list is
                // indexed here only after the first search fails, and that index must then be in
                // range.
                if (Return_Value == -1 && (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName) == CurrentMainDeviceName)
                    Return_Value = MainData.main_window.CurrentPart_DeviceIndex;
                return Return_Value;
            }
        }
        internal static PartItem CurrentPartItem
        {
            get
            {
                if (CurrentPartItemIndex <= -1) return null;
                return MainData.List_PartItem[CurrentPartItemIndex];
            }
        }
        #endregion

        #region Style Setting
        internal static Int32 CurrentStyleIndex
        {
            get
            {
                // Returns -1 when no device setting is selected. The setter needs a current device
                // to exist.
                if (CurrentDeviceSetting == null) return -1;
                return CurrentDeviceSetting.StyleSelectIndex;
            }
            set
            {
                CurrentDeviceSetting.StyleSelectIndex = value;
            }
        }
        internal static List<StyleSetting> CurrentList_StyleSetting
        {
            get
            {
                if (CurrentDeviceSetting == null || CurrentDeviceSetting.StyleData == null) return null;
                return CurrentDeviceSetting.StyleData;
            }
            set
            {
                CurrentDeviceSetting.StyleData = value;
            }
        }
        internal static StyleSetting CurrentStyleSetting
        {
            get
            {
                // Assumes a current device with style data and a StyleSelectIndex inside that
                // list. The null and -1 results from the properties above are not caught here, so
                // indexing fails in those cases.
                return CurrentList_StyleSetting[CurrentStyleIndex];
            }
            set
            {
                CurrentList_StyleSetting[CurrentStyleIndex] = value;
            }
        }
        internal static EnumStyle CurrentStyle
        {
            get
            {
                return CurrentStyleSetting.Style;
            }
            set
            {
            }
        }
        /// <summary>
        /// This and the style properties below read and write straight through to the StyleSetting
        /// picked by the current device's StyleSelectIndex. For example, after CurrentStyleIndex =
        /// 2, setting CurrentLightspeed = 5 sets Speed on style 2.
        /// </summary>
        internal static Boolean CurrentRGBModeType
        {
            get
            {
                return CurrentStyleSetting.RGBMode;
            }
            set
            {
                CurrentStyleSetting.RGBMode = value;
            }
        }
        internal static Int32 CurrentLightspeed
        {
            get
            {
                return CurrentStyleSetting.Speed;
            }
            set
            {
                CurrentStyleSetting.Speed = value;
            }
        }
        internal static Int32 CurrentWaveLength
        {
            get
            {
                return CurrentStyleSetting.WaveLength;
            }
            set
            {
                CurrentStyleSetting.WaveLength = value;
            }
        }
        internal static Int32 CurrentBrightness
        {
            get
            {
                return CurrentStyleSetting.Brightness;
            }
            set
            {
                CurrentStyleSetting.Brightness = value;
            }
        }
        internal static Int32 CurrentDirection
        {
            get
            {
                return CurrentStyleSetting.Direction;
            }
            set
            {
                CurrentStyleSetting.Direction = value;
            }
        }
        internal static Int32 CurrentWaveMode
        {
            get
            {
                return CurrentStyleSetting.WaveMode;
            }
            set
            {
                CurrentStyleSetting.WaveMode = value;
            }
        }
        #endregion

        #region Device_Customized_Setting
        internal static Device_Customized_Setting CurrentDevice_Customized_Setting
        {
            get
            {
                // Returns null when the selected style entry or its customized setting is null.
                // The ?. guards only those two, not a missing style list.
                return CurrentStyleSetting?.Device_Customized_Setting;
            }
        }
        internal static Int32 Current_Cust_StyleSelectedIndex
        {
            get
            {
                // Falls back to 0 when no customized setting exists, and in that case the setter
                // ignores the value.
                if (CurrentDevice_Customized_Setting == null) return 0;
                return CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex;
            }
            set
            {
                if (CurrentDevice_Customized_Setting != null)
                    CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex = value;
            }
        }
        internal static List<Class_StyleItem> CurrentList_Cust_StyleItem
        {
            get
            {
                return CurrentDevice_Customized_Setting?.List_StyleItem;
            }
        }
        internal static Class_StyleItem Current_Cust_StyleItem
        {
            get
            {
                // Returns null when the item list is missing, but an index outside the list still
                // throws.
                return CurrentList_Cust_StyleItem?[Current_Cust_StyleSelectedIndex];
            }
        }
        internal static EnumStyle Current_Cust_StyleItem_Style
        {
            get
            {
                // Requires a non-null current customized item.
                return Current_Cust_StyleItem.Style;
            }
        }
        internal static List<Class_KeySetting> CurrentList_Cust_KeySetting
        {
            get
            {
                return CurrentDevice_Customized_Setting?.List_KeySetting;
            }
        }
        #endregion

        #region Custimized_ComboBox_Info
        internal static Int32 CurrentZoneIndex
        {
            get
            {
                // The zone index is stored on the customized setting and chooses which combo-box
                // entry the properties below use.
                return CurrentDevice_Customized_Setting.ZoneIndex;
            }
            set
            {
                CurrentDevice_Customized_Setting.ZoneIndex = value;
            }
        }
        internal static List<Cust_Style_ComboBox> CurrentList_Cust_Style_ComboBox
        {
            get
            {
                return CurrentDevice_Customized_Setting?.List_Cust_Style_ComboBox;
            }
        }
        internal static Cust_Style_ComboBox CurrentCust_Style_ComboBox
        {
            get
            {
                return CurrentList_Cust_Style_ComboBox[CurrentZoneIndex];
            }
        }
        internal static int Current_ComboBox_Cust_StyleSelectedIndex
        {
            get
            {
                // Each combo-box entry keeps its own Cust_StyleSelectedIndex. This is separate
                // from the one on Device_Customized_Setting that Current_Cust_StyleItem uses, so
                // the two selections can differ.
                return CurrentCust_Style_ComboBox.Cust_StyleSelectedIndex;
            }
        }
        internal static List<Customized_StyleItem> CurrentList_ComboBox_Customized_StyleItem
        {
            get
            {
                return CurrentCust_Style_ComboBox.List_StyleItem;
            }
        }
        internal static Customized_StyleItem Current_ComboBox_Customized_StyleItem
        {
            get
            {
                // Returns the item chosen by the zone's own selected index. The customized setting
                // must be present, and both the zone index and the item index must be in range.
                return CurrentList_ComboBox_Customized_StyleItem[Current_ComboBox_Cust_StyleSelectedIndex];
            }
        }
        internal static EnumStyle Current_ComboBox_Customized_Style
        {
            get
            {
                return Current_ComboBox_Customized_StyleItem.Style;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Locks the per-key UI through the main window. Any exception is logged and not rethrown,
        /// so callers carry on as though the lock had run.
        /// </summary>
        internal static void ML_LockUI()
        {
            try
            {
                MainData.main_window.PerKey_UI_Lock();
            }
            catch (Exception error)
            {
                // The log line starts with this source file's name, taken from the stack frame; it
                // needs debug info and is empty without it. The method name and the full exception
                // text follow.
                Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + error.ToString());
            }
        }
        #endregion
    }
}
