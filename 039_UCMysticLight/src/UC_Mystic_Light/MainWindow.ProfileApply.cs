using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        public int CurrentProfileIndex;
        private byte CurrentAllSyncG;
        private byte CurrentAllSyncB;
        public bool bInited;
        public bool bRdbProfileLoadFlag;

        /// <summary>
        /// Switches off the effect on every part in list_All and builds a comma-separated list of
        /// their indexes. Once the control is initialised, it stores that list, the sync style and
        /// colour, and the "ALL" page in the registry.
        /// </summary>
        private void ApplyProfile()
        {
            int ModelIndex = 0;

            this.List_SwitchIndex = "";
            foreach (List<int> list in this.list_All)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Indexes outside List_PartItem are ignored.
                    if (list[i] >= 0 && list[i] < MainData.List_PartItem.Count)
                    {
                        // Selecting any M0 part switches off every M0 part in the list, so
                        // selecting several M0 parts appends the same indexes more than once.
                        if (MainData.List_PartItem[list[i]].ItemType.IndexOf("M0") > -1)
                        {
                            foreach (PartItem value in MainData.List_PartItem)
                            {
                                if (value.ItemType.IndexOf("M0") > -1)
                                {
                                    value.LEDEffect = false;
                                    List_SwitchIndex += value.Index.ToString() + ",";
                                }
                            }
                        }
                        else if (MainData.List_PartItem[list[i]].ItemType.IndexOf("V0") > -1)
                        {
                            MainData.List_PartItem[list[i]].LEDEffect = false;
                            List_SwitchIndex += MainData.List_PartItem[list[i]].Index.ToString() + ",";
                            if (MainData.List_PartItem[list[i]].DeviceName.Count > 1)
                            {
                                // A V0 part with more than one device name also switches off the
                                // next DeviceName.Count - 1 entries after it, as the count includes
                                // the part itself. This relies on those entries following it
                                // directly in List_PartItem.
                                for (int j = 1; j < MainData.List_PartItem[list[i]].DeviceName.Count; j++)
                                {
                                    MainData.List_PartItem[list[i] + j].LEDEffect = false;
                                    List_SwitchIndex += MainData.List_PartItem[list[i] + j].Index.ToString() + ",";
                                }
                            }
                            
                        }
                        else
                        {
                            MainData.List_PartItem[list[i]].LEDEffect = false;
                            List_SwitchIndex += MainData.List_PartItem[list[i]].Index.ToString() + ",";
                        }
                    }
                }
                ModelIndex++;
            }
            if (this.bInited)
            {
                if (List_SwitchIndex.Length > 1)
                {
                    // Drops the trailing comma, so "3,5," is stored as "3,5". When nothing was
                    // switched, the switch list is not written and SaveData is not called, but the
                    // sync values below are still stored.
                    List_SwitchIndex = List_SwitchIndex.Substring(0, List_SwitchIndex.Length - 1);
                    MainData.SetRegKey("LED", "ML_UI_Switch", List_SwitchIndex, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SaveData(true);
                }
                MainData.SetRegKey("LED", "CurrentAllSyncStyleIndex", CurrentAllSyncStyleIndex.ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncR", CurrentAllSyncR.ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncG", CurrentAllSyncG.ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentAllSyncB", CurrentAllSyncB.ToString(), Microsoft.Win32.RegistryValueKind.String);
                MainData.SetRegKey("LED", "CurrentPartPage", "ALL", Microsoft.Win32.RegistryValueKind.String);
                // Records the page for each profile separately, for example "CurrentPartPageP2"
                // for profile 2.
                string text = "CurrentPartPageP" + CurrentProfileIndex.ToString();
                MainData.SetRegKey("LED", text, "ALL", Microsoft.Win32.RegistryValueKind.String);

                // Blocks the calling thread for AllDelayTime milliseconds; with the default 0 it
                // does not wait.
                System.Threading.Thread.Sleep(AllDelayTime);
            }
        }

        // Another version of SaveProfile_Device, on a part model (PELRAVEL_ID sections with models) that this version lacks; the INI save joined from the other version (src/UC_Dynamic/MainWindow.DeviceProfileSave.cs) is built.
#if OTHER_VERSION
        /// <summary>
        /// Records the current profile and, through the dispatcher, copies each section of its
        /// Profile_N.cfg onto the matching part and its models.
        /// </summary>
        public void SaveProfile_Device()
        {
            // Does nothing while the profile radio button is being loaded, so loading a profile
            // does not trigger this work on itself.
            if (bRdbProfileLoadFlag == true)
                return;
            // Only profiles 1 to 3 exist. Any other index, including 0, is reset to 1 before the
            // file name is built.
            if (this.CurrentProfileIndex <= 0 || this.CurrentProfileIndex >= 4)
                this.CurrentProfileIndex = 1;
            Class_INI ini = new Class_INI("Profile_" + this.CurrentProfileIndex.ToString() + ".cfg");

            string main_section = "";
            // With no parts, returns before ProfileInfo.cfg is written, so the stored active
            // profile stays unchanged.
            if (MainData.List_PartItem.Count < 1)
                return;
            Class_INI ini_info = new Class_INI("ProfileInfo.cfg");
            ini_info.IniWriteValue("CurrentProfileIndex", "Index", CurrentProfileIndex.ToString());
            
            void big()
            {
                List<string> list_section = ini.IniGetSections();
                foreach (string key_tag in list_section)
                {
                    string PELRAVEL_ID = ini.IniReadValue(key_tag, "PELRAVEL_ID");
                    int index = Class_MysticLight_API.Get_PartIndex_bySourceIndex(PELRAVEL_ID);
                    // Sections whose PELRAVEL_ID maps to no known part are skipped.
                    if (index < 0 || index >= MainData.List_PartItem.Count)
                        continue;
                    MainData.List_PartItem[index].LEDStyle_ID = ini.IniReadValue(key_tag, "LEDStyle");
                    // M_Zone keeps its colours, brightness and speed on the part itself, not on
                    // its models.
                    if (key_tag == "M_Zone")
                    {
                        string value = ini.IniReadValue(key_tag, "StartColor");
                        if (value.Length > 0)
                            MainData.List_PartItem[index].Color_Start = ColorTranslator.FromHtml("#" + value);
                        value = ini.IniReadValue(key_tag, "EndColor");
                        if (value.Length > 0)
                            MainData.List_PartItem[index].Color_End = ColorTranslator.FromHtml("#" + value);
                        value = ini.IniReadValue(key_tag, "Bright");
                        if (value.Length > 0)
                            MainData.List_PartItem[index].Bright= value;
                        value = ini.IniReadValue(key_tag, "Speed");
                        if (value.Length > 0)
                            MainData.List_PartItem[index].Speed= value;
                        continue;
                    }
                    
                    // M_Corsair gets only its LEDStyle; its models are left untouched.
                    if (key_tag == "M_Corsair")
                        continue;
                    foreach (PartItem model in MainData.List_PartItem[index].List_Model)
                    {
                        // Models with a negative DisplayIndex are skipped, so their settings stay
                        // as they were.
                        if (model.DisplayIndex < 0)
                            continue;
                        model.LEDStyle_ID = ini.IniReadValue(key_tag, "LEDStyle_" + model.Model_Symbol);
                        string model_key_tag = key_tag + "_" + model.Model_Symbol;
                        string value = ini.IniReadValue(model_key_tag, "StartColor");
                        if (value.Length > 0)
                            model.Color_Start = ColorTranslator.FromHtml("#" + value);
                        value = ini.IniReadValue(model_key_tag, "EndColor");
                        if (value.Length > 0)
                            model.Color_End = ColorTranslator.FromHtml("#" + value);
                        value = ini.IniReadValue(model_key_tag, "Bright");
                        if (value.Length > 0)
                            model.Bright = value;
                        value = ini.IniReadValue(model_key_tag, "Speed");
                        if (value.Length > 0)
                            model.Speed = value;
                        value = ini.IniReadValue(model_key_tag, "Direction");
                        if (value.Length > 0)
                            model.Direction = value;
                        value = ini.IniReadValue(model_key_tag, "CloseMode");
                        if (value.Length > 0)
                            model.CloseMode = value;
                    }
                }
            }
            // big runs later on the UI dispatcher, so this method returns before the profile is
            // read. The part values change only when the dispatcher gets to it.
            Application.Current.Dispatcher.BeginInvoke(new Action(big));

        }
#endif

    }
}
