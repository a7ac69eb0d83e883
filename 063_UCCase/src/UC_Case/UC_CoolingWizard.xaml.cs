/*
 * Hosts the fan-curve panel of a case cooling control: it loads five saved profiles plus a
 * "Current" section from an INI file, falling back to built-in defaults, and parses each fan's
 * curve string into the shared _Struct_Coreliquid byte arrays. Radio-button handlers change
 * MainData.sFanMode and tell the host whether unsaved changes exist. UpdateCurrentProfileData
 * turns the struct back into curve strings. ApplyFanControl sends one curve to the device through
 * C_Client. While the case is connected, a one-second timer polls the device and shows a fan
 * speed. The constructor has to merge resources, create _UC_FanSetting and run InitFan in that
 * order, because the sync methods set radio buttons on _UC_FanSetting.
 */
using CS_CommonAPI;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using System.Collections.Generic;
using System.Security.Policy;
using System.Web.Script.Serialization;
using System.Linq;

namespace UC_Case
{
    /// <summary>
    /// Interaction logic for UC_CoolingWizard.xaml
    /// </summary>
    public partial class UC_CoolingWizard : UserControl
    {
        /// <summary>
        /// Get Default System Language ID
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        /// <summary>
        /// Language strings picked by display LCID in the constructor; merged into this control's
        /// resources only if a Source was set.
        /// </summary>
        public System.Windows.ResourceDictionary resLanguageDictionary = new System.Windows.ResourceDictionary();
        /// <summary>
        /// Style dictionary; the constructor never sets its Source, so the null check there leaves
        /// it unmerged.
        /// </summary>
        public System.Windows.ResourceDictionary resCustomStyleDictionary = new System.Windows.ResourceDictionary();
        /// <summary>
        /// Image set chosen from DataCenter.PlatformInfo.UI_Platform in the constructor.
        /// </summary>
        public System.Windows.ResourceDictionary resImageDictionary = new System.Windows.ResourceDictionary();

        /// <summary>
        /// App Panel Info
        /// </summary>
        public CoolingWizard_PanelInfo _PanelInfo;

        /// <summary>
        /// Flag to indicate the Libary already initization
        /// </summary>
        private bool bInit = false;
        public static string sStyleKind = "Gaming";

        /// <summary>
        /// Scratch buffers for ApplyFanControl: UTF-8 payload, device reply and the text being
        /// built.
        /// </summary>
        private byte[] JSON_Bytes;
        private byte[] ByteBuffer;
        private string StrBuffer = "";
        /// <summary>
        /// 0 for Silent, 2 for GameMode and 3 for Customize, set by the two sync methods that
        /// switch on mode.
        /// </summary>
        private int FanModeIndex;
        private delegate void Update_CW_Curve_UI_DispatcherDelegate();
        /// <summary>
        /// Created only in the Loaded handler when the case is connected, so it stays null
        /// otherwise; the Unloaded handler checks for that.
        /// </summary>
        public System.Timers.Timer _GetFanInfoTimer;

        /// <summary>
        /// Reader/writer for the profile sections "Profile0".."Profile4" and "Current", each with
        /// keys Mode and Fan0..Fan3; Current also has Index.
        /// </summary>
        private INI ini = new INI("Profile.cfg");
        /// <summary>
        /// Folder under CommonApplicationData; InitFan tests this path plus sProfileName to choose
        /// between loading and default initialisation.
        /// </summary>
        private string sProfilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Case\Profile\", Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData));
        private string sProfileName = @"Profile.cfg";

        /// <summary>
        /// Fan slot ApplyFanControl sends; it indexes _Struct_Coreliquid[0], so it must be 0..3 and
        /// that entry must be filled before the call.
        /// </summary>
        public int tempCureve = -1;
        public double tempDuty;
        public double tempTemp;
        public UC_FanSetting _UC_FanSetting;
        public ProfileObj _ProfileObj;
        public System.Collections.Generic.Dictionary<string, ProfileObj> _dicProfile;
        public CurrentObj _currentObj;

        /// <summary>
        /// Four rows of four SmartFAN entries. The fan methods in this control fill row 0 only, one
        /// entry per fan (Fan0..Fan3), each with 10-byte Level_D and Level_T arrays of which slots
        /// 0..3 are used.
        /// </summary>
        public CS_CommonAPI.Struct_Info_SmartFAN[][] _Struct_Coreliquid = new CS_CommonAPI.Struct_Info_SmartFAN[4][] { 
            new CS_CommonAPI.Struct_Info_SmartFAN[4], 
            new CS_CommonAPI.Struct_Info_SmartFAN[4], 
            new CS_CommonAPI.Struct_Info_SmartFAN[4], 
            new CS_CommonAPI.Struct_Info_SmartFAN[4]
        };

        /// <summary>
        /// Fixed culture so hex formatting in UpdateCurrentProfileData does not depend on the
        /// user's locale.
        /// </summary>
        private System.Globalization.CultureInfo enCulture = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// Builds the panel. The order matters: resources first, then panel info, then the settings
        /// sub-control, then empty profile containers, then InitFan. Any Checked events raised
        /// before the last step runs are ignored by the radio handler.
        /// </summary>
        public UC_CoolingWizard()
        {
            InitializeComponent();

            // Publishes this instance globally; SetProfileAsDefault and other code reach the radio
            // buttons through MainData.main_window_CW.
            MainData.main_window_CW = this;

            // Version from the registry. A malformed string makes the Version constructor throw,
            // and nothing here catches it.
            string Sdk_Verison_Path = CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version");
            if (!string.IsNullOrWhiteSpace(Sdk_Verison_Path))
            {
                DataCenter.sSDK_Version = new Version(Sdk_Verison_Path);
            }

            #region Language Resource Dictionary
            // Setting Source loads the dictionary at once, so a missing {LCID}.xaml throws here
            // and falls through to the English 1033 file.
            try
            {
                resLanguageDictionary.Source = new Uri(string.Format(@"pack://application:,,,/UC_Case;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), System.UriKind.RelativeOrAbsolute);
            }
            catch (System.Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Langs/1033.xaml", System.UriKind.RelativeOrAbsolute);
                    // Kept in step with the fallback dictionary so later code sees the LCID
                    // actually loaded.
                    iSystemDefaultLangID = 1033;
                }
                catch (System.Exception)
                {
                }
            }
            if (resLanguageDictionary.Source != null)
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            #endregion

            #region Custom Style Resource Dictionary
            if (resCustomStyleDictionary.Source != null)
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            #endregion

            #region Image Resource Dictionary
            // Themed platforms share a few image sets. Unlisted platforms, and any failure here,
            // use PrestigeImage.xaml.
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Gaming ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Modern ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Anvil ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Venus ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Aegis_2026)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/Gaming.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Prestige_1 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Maverick ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.CoolBlack ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.CreatorFlow || 
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Venus_2026 ||
                    DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Pulse_2026)

                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/PrestigeImage.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Radiant_Silver)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/EVA_Dark.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Radiant_White)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/EVA_Light.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.HighContrast)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/HighContrast.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.DragonNest2)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/MonsterHunter.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.Stalker2)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/Stalker2.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.ToyStory)
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/ToyStory.xaml", System.UriKind.RelativeOrAbsolute);
                }
                else
                {
                    resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/PrestigeImage.xaml", System.UriKind.RelativeOrAbsolute);
                }
            }
            catch (System.Exception)
            {
                // The fallback assignment is outside any try, so if this file also fails to load,
                // the exception leaves the constructor.
                resImageDictionary.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/PrestigeImage.xaml", System.UriKind.RelativeOrAbsolute);
            }
            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
                // This platform gets a second image dictionary merged after the first. WPF
                // searches merged dictionaries from last to first, so its keys override matching
                // keys in MonsterHunter.xaml.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_Platform.DragonNest2)
                {
                    try
                    {
                        System.Windows.ResourceDictionary resDic = new System.Windows.ResourceDictionary();
                        resDic.Source = new Uri(@"pack://application:,,,/UC_Case;Component/Resources/Img/MonsterHunter_LCDOnly.xaml", System.UriKind.RelativeOrAbsolute);
                        this.Resources.MergedDictionaries.Add(resDic);
                    }
                    catch (System.Exception ex)
                    {
                        Log.RecordCWLogWriter("Merge resource dictionary fail." + ex.Message, false);
                    }
                }
            }
            #endregion

            // Size and support flag are read from the main grid and MainData at construction and
            // exposed through Tag.
            _PanelInfo.Component = DataCenter.ComponentName;
            _PanelInfo.dblWidth = gr_Case_CW_Main.Width;
            _PanelInfo.dblHeight = gr_Case_CW_Main.Height;
            _PanelInfo.IsSupport = MainData.bCaseConnected;
            this.Tag = _PanelInfo;

            // Must exist before InitFan, because UpdateUISyncProfile sets its radio buttons.
            if (_UC_FanSetting == null)
            {
                _UC_FanSetting = new UC_FanSetting(this);
                cv_Case_CW_PopSetting.Children.Add(_UC_FanSetting);
            }

            // Empty containers. Profile_Load adds keys to this dictionary, so it must start empty
            // or Dictionary.Add throws on a duplicate "ProfileN".
            _ProfileObj = new ProfileObj();
            _ProfileObj.dic_profileData = new System.Collections.Generic.Dictionary<string, ProfileData>();
            _ProfileObj.currentObj = new CurrentObj();

            _dicProfile = new System.Collections.Generic.Dictionary<string, ProfileObj>();
            _currentObj = new CurrentObj();

            InitFan();

            // From here on, the fan-mode Checked handler reacts to user clicks.
            bInit = true;
        }

        #region FAN Control

        /// <summary>
        /// Chooses between loading the saved file and building defaults. Both branches then push
        /// the active profile's curves into _Struct_Coreliquid and select the matching mode
        /// buttons.
        /// </summary>
        public void InitFan()
        {
            if (File.Exists(sProfilePath + sProfileName))
            {
                Profile_Load();
                UpdateUISyncProfile();
            }
            else
            {
                ProfileObjInit();

                UpdateUISyncProfile();
            }
        }

        /// <summary>
        /// Replaces every profile container with fresh objects: five "ProfileN" entries in Silent
        /// mode, all four fans using the same default curve, with the current object pointing at
        /// index 0. Nothing is written to disk.
        /// </summary>
        public void ProfileObjInit()
        {
            Log.RecordCWLogWriter("Profile obj init.", false);
            _ProfileObj = new ProfileObj();
            _ProfileObj.dic_profileData = new System.Collections.Generic.Dictionary<string, ProfileData>();
            _ProfileObj.currentObj = new CurrentObj();
            _dicProfile = new System.Collections.Generic.Dictionary<string, ProfileObj>();
            _currentObj = new CurrentObj();

            // Curve string format used throughout: eight '@'-separated hex bytes, the first four
            // being Level_D[0..3] and the last four Level_T[0..3].
            string sDefaultValue = "19@23@32@32@55@5F@64@64";

            ProfileData prof = new ProfileData();

            for (int i = 0; i < 5; i++)
            {
                prof = new ProfileData();
                string ProfileName = "Profile" + i;
                prof.mode = "Silent";
                prof.fan0 = sDefaultValue;
                prof.fan1 = sDefaultValue;
                prof.fan2 = sDefaultValue;
                prof.fan3 = sDefaultValue;

                _ProfileObj.dic_profileData.Add(ProfileName, prof);
                Log.RecordCWLogWriter(ProfileName + ": " + prof.ToString(), false);
            }

            // ElementAt picks by enumeration position rather than by key, so index 0 means the
            // first entry added.
            _currentObj.index = 0;
            _currentObj.mode = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.mode;
            Log.RecordCWLogWriter("Set default, Index: " + _currentObj.index.ToString(), false);
            _currentObj.fan0 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan0;
            _currentObj.fan1 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan1;
            _currentObj.fan2 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan2;
            _currentObj.fan3 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan3;
            _ProfileObj.currentObj = _currentObj;
        }

        /// <summary>
        /// Fills the five profiles from the INI and then builds the current object. Missing current
        /// keys are taken from the profile at the current index. It adds to the existing
        /// dictionary, so calling it twice without a reset throws on the duplicate keys.
        /// </summary>
        public void Profile_Load()
        {
            Log.RecordCWLogWriter("Load profile.", false);
            
            for (int i = 0; i < 5; i++)
            {
                ProfileData prof = new ProfileData();
                string ProfileName = "Profile" + i;
                
                // If any one of the five keys is empty, the whole profile falls back to Silent
                // with default curves; partial entries are not kept.
                if (string.IsNullOrEmpty(ini.IniReadValue(ProfileName, "Mode")) || string.IsNullOrEmpty(ini.IniReadValue(ProfileName, "Fan0")) || 
                    string.IsNullOrEmpty(ini.IniReadValue(ProfileName, "Fan1")) || string.IsNullOrEmpty(ini.IniReadValue(ProfileName, "Fan2")) || string.IsNullOrEmpty(ini.IniReadValue(ProfileName, "Fan3")))
                {
                    Log.RecordCWLogWriter("Data is null. Set duty and temperature as default.", false);
                    string sDefaultValue = "19@23@32@32@55@5F@64@64";
                    prof.mode = "Silent";
                    prof.fan0 = sDefaultValue;
                    prof.fan1 = sDefaultValue;
                    prof.fan2 = sDefaultValue;
                    prof.fan3 = sDefaultValue;

                }
                else
                {
                    prof.mode = ini.IniReadValue(ProfileName, "Mode");
                    prof.fan0 = ini.IniReadValue(ProfileName, "Fan0");
                    prof.fan1 = ini.IniReadValue(ProfileName, "Fan1");
                    prof.fan2 = ini.IniReadValue(ProfileName, "Fan2");
                    prof.fan3 = ini.IniReadValue(ProfileName, "Fan3");
                }
                
                _ProfileObj.dic_profileData.Add(ProfileName, prof);
                Log.RecordCWLogWriter(ProfileName + ": " + prof.ToString(), false);
            }

            // A non-numeric Index makes Convert.ToInt32 throw. An index outside 0..4 makes the
            // ElementAt calls below throw ArgumentOutOfRangeException. Neither is caught here.
            if (!string.IsNullOrEmpty(ini.IniReadValue("Current", "Index")))
            {
                _currentObj.index = Convert.ToInt32(ini.IniReadValue("Current", "Index"));
                Log.RecordCWLogWriter("Current profile Index: " + _currentObj.index.ToString(), false);
            }
            else
            {
                _currentObj.index = 0;
                Log.RecordCWLogWriter("Set default, Index: " + _currentObj.index.ToString(), false);
            }

            // The saved current mode wins over the profile's own mode, and it is also published to
            // MainData.sFanMode.
            if (!string.IsNullOrEmpty(ini.IniReadValue("Current", "Mode")))
            {
                _currentObj.mode = ini.IniReadValue("Current", "Mode");
                MainData.sFanMode = _currentObj.mode;
                Log.RecordCWLogWriter("Current profile of setting mode: " + MainData.sFanMode, false);
            }
            else
            {
                _currentObj.mode = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.mode;
                MainData.sFanMode = _currentObj.mode;
                Log.RecordCWLogWriter("Current profile of setting mode: " + MainData.sFanMode, false);
            }


            // As with the profiles, all four current fan keys must be present, otherwise all four
            // are copied from the indexed profile.
            if (string.IsNullOrEmpty(ini.IniReadValue("Current", "Fan0")) || string.IsNullOrEmpty(ini.IniReadValue("Current", "Fan1")) || 
                string.IsNullOrEmpty(ini.IniReadValue("Current", "Fan2")) || string.IsNullOrEmpty(ini.IniReadValue("Current", "Fan3")))
            {
                _currentObj.fan0 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan0;
                _currentObj.fan1 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan1;
                _currentObj.fan2 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan2;
                _currentObj.fan3 = _ProfileObj.dic_profileData.ElementAt(_currentObj.index).Value.fan3;
            }
            else
            {
                _currentObj.fan0 = ini.IniReadValue("Current", "Fan0");
                _currentObj.fan1 = ini.IniReadValue("Current", "Fan1");
                _currentObj.fan2 = ini.IniReadValue("Current", "Fan2");
                _currentObj.fan3 = ini.IniReadValue("Current", "Fan3");
            }

            // Keeps _ProfileObj.currentObj and _currentObj pointing at the same object, so later
            // edits to either are seen by both.
            _ProfileObj.currentObj = _currentObj;

            // Logs the resolved current state as JSON for diagnosis.
            string JsonObj = JsonClass.JavaScriptSerialize<CurrentObj>(_currentObj);
            Log.RecordCWLogWriter("[Debug] Load profile and current obj: " + JsonObj, false);
        }

        /// <summary>
        /// Parses the current object's four curve strings into _Struct_Coreliquid[0] and sets the
        /// global fan mode. Unlike the other sync methods, it does not touch any radio button.
        /// </summary>
        public void UpdateUISyncCurrentPorfile()
        {
            MainData.sFanMode = _ProfileObj.currentObj.mode;
            List<string[]> setFan0 = new List<string[]>();
            string[] arrayValue0 = _ProfileObj.currentObj.fan0.Split('@');
            string[] arrayValue1 = _ProfileObj.currentObj.fan1.Split('@');
            string[] arrayValue2 = _ProfileObj.currentObj.fan2.Split('@');
            string[] arrayValue3 = _ProfileObj.currentObj.fan3.Split('@');

            setFan0.Add(arrayValue0);
            setFan0.Add(arrayValue1);
            setFan0.Add(arrayValue2);
            setFan0.Add(arrayValue3);

            try
            {
                string bufferString = "";
                // Each fan entry is replaced with new zeroed 10-byte arrays before parsing. Token
                // j goes to Level_D[j] and token j+4 goes to Level_T[j]; for example,
                // "A@14@1E@28@32@3C@46@50" gives D = 10,20,30,40 and T = 50,60,70,80.
                for (int i = 0; i < 4; i++)
                {
                    _Struct_Coreliquid[0][i] = new Struct_Info_SmartFAN();
                    _Struct_Coreliquid[0][i].Level_D = new byte[10];
                    _Struct_Coreliquid[0][i].Level_T = new byte[10];

                    for (int j = 0; j < 4; j++)
                    {
                        bufferString = setFan0[i].ElementAt<string>(j);
                        _Struct_Coreliquid[0][i].Level_D[j] = byte.Parse(bufferString, System.Globalization.NumberStyles.HexNumber);

                        bufferString = setFan0[i].ElementAt<string>(j + 4);
                        _Struct_Coreliquid[0][i].Level_T[j] = byte.Parse(bufferString, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A bad hex token, or fewer than eight tokens, stops parsing at that point.
                // Entries already replaced keep their new values, and the failing entry is only
                // partly filled.
                Log.RecordCWLogWriter("Apply profeile setting fail. " + ex.Message, true);
            }
        }

        /// <summary>
        /// Applies a saved profile (not the current object) to _Struct_Coreliquid and to the mode
        /// radio buttons on both this panel and _UC_FanSetting.
        /// </summary>
        public void UpdateUISyncProfile()
        {
            Log.RecordCWLogWriter("Apply profile settings.", false);
            // Mode comes from the profile at DataCenter.iCurIndex, while the curves below come
            // from the profile at _ProfileObj.currentObj.index.
            MainData.sFanMode = _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.mode;
            List<string[]> setFan0 = new List<string[]>();
            string[] arrayValue0 = _ProfileObj.dic_profileData.ElementAt(_ProfileObj.currentObj.index).Value.fan0.Split('@');
            string[] arrayValue1 = _ProfileObj.dic_profileData.ElementAt(_ProfileObj.currentObj.index).Value.fan1.Split('@');
            string[] arrayValue2 = _ProfileObj.dic_profileData.ElementAt(_ProfileObj.currentObj.index).Value.fan2.Split('@');
            string[] arrayValue3 = _ProfileObj.dic_profileData.ElementAt(_ProfileObj.currentObj.index).Value.fan3.Split('@');

            setFan0.Add(arrayValue0);
            setFan0.Add(arrayValue1);
            setFan0.Add(arrayValue2);
            setFan0.Add(arrayValue3);

            try
            {
                string bufferString = "";
                for (int i = 0; i < 4; i++)
                {
                    _Struct_Coreliquid[0][i] = new Struct_Info_SmartFAN();
                    _Struct_Coreliquid[0][i].Level_D = new byte[10];
                    _Struct_Coreliquid[0][i].Level_T = new byte[10];

                    for (int j = 0; j < 4; j++)
                    {
                        bufferString = setFan0[i].ElementAt<string>(j);
                        _Struct_Coreliquid[0][i].Level_D[j] = byte.Parse(bufferString, System.Globalization.NumberStyles.HexNumber);

                        bufferString = setFan0[i].ElementAt<string>(j + 4);
                        _Struct_Coreliquid[0][i].Level_T[j] = byte.Parse(bufferString, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.RecordCWLogWriter("Apply profeile setting fail. " + ex.Message, true);
            }

            // "Customize" and "GameMode" are matched exactly. Any other mode, including "Silent"
            // or null, selects Silent.
            switch (MainData.sFanMode)
            {
                case "Customize":
                    FanModeIndex = 3;
                    _UC_FanSetting.bt_RadioButton_Customize.IsChecked = true;
                    rb_Case_CW_Customize.IsChecked = true;
                    break;
                case "GameMode":
                    FanModeIndex = 2;
                    _UC_FanSetting.bt_RadioButton_Performance.IsChecked = true;
                    rb_Case_CW_Performance.IsChecked = true;
                    break;
                default:
                    FanModeIndex = 0;
                    _UC_FanSetting.bt_RadioButton_Silent.IsChecked = true;
                    rb_Case_CW_Silent.IsChecked = true;
                    break;
            }

        }

        /// <summary>
        /// Same parse and mode selection as UpdateUISyncProfile, but the source is the in-memory
        /// _currentObj. Use it to show unsaved edits rather than a stored profile.
        /// </summary>
        public void UpdateUISyncCurrentObj()
        {
            Log.RecordCWLogWriter("Sync UI as current obj.", false);
            List<string[]> setFan0 = new List<string[]>();
            string[] arrayValue0 = _currentObj.fan0.Split('@');
            string[] arrayValue1 = _currentObj.fan1.Split('@');
            string[] arrayValue2 = _currentObj.fan2.Split('@');
            string[] arrayValue3 = _currentObj.fan3.Split('@');

            setFan0.Add(arrayValue0);
            setFan0.Add(arrayValue1);
            setFan0.Add(arrayValue2);
            setFan0.Add(arrayValue3);

            try
            {
                string bufferString = "";
                for (int i = 0; i < 4; i++)
                {
                    _Struct_Coreliquid[0][i] = new Struct_Info_SmartFAN();
                    _Struct_Coreliquid[0][i].Level_D = new byte[10];
                    _Struct_Coreliquid[0][i].Level_T = new byte[10];

                    for (int j = 0; j < 4; j++)
                    {
                        bufferString = setFan0[i].ElementAt<string>(j);
                        _Struct_Coreliquid[0][i].Level_D[j] = byte.Parse(bufferString, System.Globalization.NumberStyles.HexNumber);

                        bufferString = setFan0[i].ElementAt<string>(j + 4);
                        _Struct_Coreliquid[0][i].Level_T[j] = byte.Parse(bufferString, System.Globalization.NumberStyles.HexNumber);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.RecordCWLogWriter("Sync UI as current obj fail. " + ex.Message, true);
            }
            switch (_currentObj.mode)
            {
                case "Customize":
                    FanModeIndex = 3;
                    _UC_FanSetting.bt_RadioButton_Customize.IsChecked = true;
                    rb_Case_CW_Customize.IsChecked = true;
                    break;
                case "GameMode":
                    FanModeIndex = 2;
                    _UC_FanSetting.bt_RadioButton_Performance.IsChecked = true;
                    rb_Case_CW_Performance.IsChecked = true;
                    break;
                default:
                    FanModeIndex = 0;
                    _UC_FanSetting.bt_RadioButton_Silent.IsChecked = true;
                    rb_Case_CW_Silent.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// The INI write is queued on the application dispatcher and returns at once. A read made
        /// right after this call, on the same thread, may not see the value yet.
        /// </summary>
        public void Profile_Save(string _section, string _key, string _value)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ini.IniWriteValue(_section, _key, _value);
            }));
        }

        /// <summary>
        /// Resets the current object to Silent with default curves and selects the Silent button.
        /// It leaves _Struct_Coreliquid, the stored profiles and _UC_FanSetting's buttons
        /// unchanged.
        /// </summary>
        public void SetProfileAsDefault()
        {
            Log.RecordCWLogWriter("Set Profile obj as default.", false);
            _currentObj = new CurrentObj();
            string sDefaultValue = "19@23@32@32@55@5F@64@64";
            _currentObj.mode = "Silent";
            _currentObj.fan0 = sDefaultValue;
            _currentObj.fan1 = sDefaultValue;
            _currentObj.fan2 = sDefaultValue;
            _currentObj.fan3 = sDefaultValue;
            // The new object has to be re-linked to _ProfileObj, because _currentObj was replaced
            // rather than modified.
            _ProfileObj.currentObj = _currentObj;

            MainData.sFanMode = "Silent";
            MainData.main_window_CW.rb_Case_CW_Silent.IsChecked = true;

        }

        /// <summary>
        /// Inverse of the parse step: turns _Struct_Coreliquid[0] back into the current object's
        /// curve strings, and takes mode and index from MainData.sFanMode and DataCenter.iCurIndex.
        /// </summary>
        public void UpdateCurrentProfileData()
        {
            _currentObj.mode = MainData.sFanMode;
            _currentObj.index = DataCenter.iCurIndex;
            string currentValue = "";
            string currentValue2 = "";

            for (int i = 0; i < 4; i++)
            {
                currentValue = "";
                currentValue2 = "";

                for (int j = 0; j < 4; j++)
                {
                    // Format "X" gives uppercase hex with no padding, for example 5 becomes "5"
                    // and 30 becomes "1E"; byte.Parse with HexNumber reads both back.
                    currentValue += _Struct_Coreliquid[0][i].Level_D[j].ToString("X", enCulture);
                    currentValue2 += _Struct_Coreliquid[0][i].Level_T[j].ToString("X", enCulture);

                    // Every D value is followed by '@', including the last, and only the first
                    // three T values are. This makes D = 10,20,30,40 and T = 50,60,70,80 join into
                    // "A@14@1E@28@32@3C@46@50", the same layout the parsers expect.
                    if (j < 3)
                    {
                        currentValue += "@";
                        currentValue2 += "@";
                    }
                    else
                    {
                        currentValue += "@";
                    }
                }

                switch (i)
                {
                    case 0:
                        _currentObj.fan0 = currentValue + currentValue2;
                        break;
                    case 1:
                        _currentObj.fan1 = currentValue + currentValue2;
                        break;
                    case 2:
                        _currentObj.fan2 = currentValue + currentValue2;
                        break;
                    case 3:
                        _currentObj.fan3 = currentValue + currentValue2;
                        break;
                    default:
                        break;
                }
            }
            _ProfileObj.currentObj = _currentObj;
        }

        /// <summary>
        /// Copies the current curves into the stored profile at DataCenter.iCurIndex. This compiles
        /// only because ProfileData is a reference type, so the dictionary entry itself changes.
        /// Mode is not copied, and nothing is written to the INI.
        /// </summary>
        public void SetProfileValueAsCurrent()
        {
            _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.fan0 = _currentObj.fan0;
            _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.fan1 = _currentObj.fan1;
            _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.fan2 = _currentObj.fan2;
            _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.fan3 = _currentObj.fan3;
        }

        #endregion

        private void bt_RadioButton_FanMode_Checked(object sender, RoutedEventArgs e)
        {
            // Any Checked event raised before the constructor finishes is ignored.
            if (!bInit)
                return;

            // The button's Tag picks the mode: "0" is GameMode, "1" is Silent, "2" is Customize.
            // ModelIndex uses 2, 0 and 3, the same numbers as FanModeIndex. Any other tag changes
            // nothing, but the unsaved check still runs.
            string sInput = (sender as RadioButton).Tag as string;

            switch (sInput)
            {
                case "0":
                    MainData.sFanMode = "GameMode";
                    MainData.ModelIndex = 2;
                    break;
                case "1":
                    MainData.sFanMode = "Silent";
                    MainData.ModelIndex = 0;
                    break;
                case "2":
                    MainData.sFanMode = "Customize";
                    MainData.ModelIndex = 3;
                    // Only Customize snapshots the struct into _currentObj, so the comparison
                    // below sees the curves currently being edited.
                    UpdateCurrentProfileData();
                    break;
                default:
                    break;
            }

            // Re-evaluates whether the host should show the "not saved" alert after the mode
            // change.
            CheckSettingToShowMessage();
        }

        /// <summary>
        /// Sends the curve of fan slot tempCureve to the device. The payload is
        /// "slot;T0;D0;T1;D1;T2;D2;T3;D3;" in decimal; for example, slot 1 with T = 50,60,70,80 and
        /// D = 10,20,30,40 gives "1;50;10;60;20;70;30;80;40;".
        /// </summary>
        public void ApplyFanControl()
        {
            StrBuffer = "";

            for (int i = 0; i < 4; i++)
            {
                StrBuffer += (_Struct_Coreliquid[0][tempCureve].Level_T[i].ToString() + ";" + _Struct_Coreliquid[0][tempCureve].Level_D[i].ToString() + ";");
            }

            JSON_Bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0};{1}", tempCureve.ToString(), StrBuffer));
            // Array.Resize keeps the first two command bytes and swaps the shared MainData array
            // for one sized exactly to header plus payload. The next call resizes it again.
            Array.Resize(ref MainData.CMD_SetSmartFanValue, 2 + JSON_Bytes.Length);
            Array.Copy(JSON_Bytes, 0, MainData.CMD_SetSmartFanValue, 2, JSON_Bytes.Length);
            // The device reply is kept in ByteBuffer and is not examined here.
            ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartFanValue);
        }


        /// <summary>
        /// Refreshes the settings sub-control's mode, asks the host to show the module full size,
        /// then reveals the settings overlay.
        /// </summary>
        private void bt_Case_CW_Setting_Click(object sender, RoutedEventArgs e)
        {
            _UC_FanSetting.CheckMode();
            DataCenter.Transfer_ToModule("Cooling Wizard", "ShowFull", DataCenter.ComponentName);
            cv_Case_CW_PopSetting.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Tells the host whether to show the unsaved alert: ";0" when _currentObj's four curves
        /// and the global mode all equal the stored profile at DataCenter.iCurIndex, ";1" when
        /// anything differs.
        /// </summary>
        public void CheckSettingToShowMessage()
        {
            // Only _ProfileObj and its currentObj are checked for null; the comparison itself
            // reads the _currentObj field.
            if (_ProfileObj != null && _ProfileObj.currentObj != null)
            {
                ProfileData profile = new ProfileData();
                profile = _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value;

                // Curve strings are compared as text, so the same bytes written with different hex
                // case or padding count as changed.
                if (profile.fan0 == _currentObj.fan0 &&
                    profile.fan1 == _currentObj.fan1 &&
                    profile.fan2 == _currentObj.fan2 &&
                    profile.fan3 == _currentObj.fan3)
                {
                    if (MainData.sFanMode == _ProfileObj.dic_profileData.ElementAt(DataCenter.iCurIndex).Value.mode)
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
                        Log.RecordCWLogWriter("[Debug] The ball setting values and mode is the same. Don't need to alert not save status message.", false);
                    }
                    else
                    {
                        DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");
                        Log.RecordCWLogWriter("[Debug] The ball setting values is the same. But the mode was changed. Show the save status message.", false);
                    }
                }
                else
                {
                    DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";1");
                    Log.RecordCWLogWriter("[Debug] The ball setting values was changed. Show the save status message.", false);
                }
            }
            else
            {
                Log.RecordCWLogWriter("Check setting to show message fail. Beacuse current obj is null.", true);
            }
        }

        /// <summary>
        /// Starts speed polling only if the case was connected at load time, and always clears the
        /// unsaved alert. Each load creates a new timer.
        /// </summary>
        private void UC_Case_CW_Loaded(object sender, RoutedEventArgs e)
        {
            Log.RecordCWLogWriter("****** CW loaded ******", false);

            if (MainData.bCaseConnected)
            {
                // The interval is given both in the constructor and on the next line; both are one
                // second.
                _GetFanInfoTimer = new System.Timers.Timer(1000);
                _GetFanInfoTimer.Elapsed += _GetFanInfoTimer_Tick;
                _GetFanInfoTimer.Interval = 1000; //ms
                _GetFanInfoTimer.Start();
            }

            // ";0" clears the host's not-saved alert whenever the panel loads.
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
            Log.RecordCWLogWriter("[Debug] don't need to alert not save status message. (Loaded)", false);

        }

        /// <summary>
        /// To Reset Timer
        /// </summary>
        private void UC_Case_CW_Unloaded(object sender, RoutedEventArgs e)
        {
            // The timer is only stopped, so a later Loaded starts a new one rather than restarting
            // this one.
            if (_GetFanInfoTimer != null)
            {
                _GetFanInfoTimer.Stop();
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. Dispatcher.Invoke moves the
        /// work to the UI thread and blocks the timer thread until UpdateFanSpeed finishes.
        /// </summary>
        private void _GetFanInfoTimer_Tick(object sender, System.EventArgs e)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
            new Update_CW_Curve_UI_DispatcherDelegate(UpdateFanSpeed));
        }

        /// <summary>
        /// Polls the device monitor and shows one fan speed. A reply of ten bytes or fewer, or one
        /// with fewer than twelve ';' fields, leaves the displayed value unchanged.
        /// </summary>
        private void UpdateFanSpeed()
        {
            byte[] fan = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
            if (fan.Length > 10)
            {
                string strData = System.Text.Encoding.UTF8.GetString(fan);
                // The reply is treated as UTF-8 text split on ';'; the fields at indexes 4, 6, 8
                // and 10 are read as speeds.
                string[] strArray = strData.Split(';');

                if (strArray.Length >= 12)
                {
                    // Shows the first field that is neither empty nor "0"; for example, fields 4 =
                    // "0" and 6 = "1200" display 1200, and the later fields are not checked.
                    if (!string.IsNullOrEmpty(strArray[4]) && strArray[4] != "0")
                    {
                        tb_Case_CW_SpeedValue.Text = strArray[4];
                        return;
                    }

                    if (!string.IsNullOrEmpty(strArray[6]) && strArray[6] != "0")
                    {
                        tb_Case_CW_SpeedValue.Text = strArray[6];
                        return;
                    }

                    if (!string.IsNullOrEmpty(strArray[8]) && strArray[8] != "0")
                    {
                        tb_Case_CW_SpeedValue.Text = strArray[8];
                        return;
                    }

                    if (!string.IsNullOrEmpty(strArray[10]) && strArray[10] != "0")
                    {
                        tb_Case_CW_SpeedValue.Text = strArray[10];
                        return;
                    }
                    // All four candidate fields are empty or "0", so the display shows 0.
                    tb_Case_CW_SpeedValue.Text = "0";
                }
            }
        }
    }
}
