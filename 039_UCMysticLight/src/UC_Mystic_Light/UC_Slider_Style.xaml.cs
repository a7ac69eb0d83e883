/*
 * A WPF slider user control that sends each change of its value to one of sixteen application
 * settings, chosen by OptionIndex (0 to 15). The owner first calls Set_FeedBack_CurValue to pick
 * the target. After that, every change to _slider.Value goes to FeedBack_CurValue as a rounded
 * integer, whether it comes from the repeat buttons, a thumb drag, a border click or a call to
 * SetFeedBackValue. FeedBack_CurValue clamps most targets to a floor and writes the value into
 * shared state on MainData, DataCenter or the main window. Some targets go further: they rebuild
 * per-IC LED settings, post an HTTP command, save a profile, or refresh a device preview or device
 * lighting. Several branches push to hardware only while a particular main-window slider is under
 * the mouse, so a value set from code may only be recorded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Slider_Style.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Selects which setting FeedBack_CurValue updates. It starts at -1, which falls to the
        /// default case, so the slider changes nothing until Set_FeedBack_CurValue has been called.
        /// </summary>
        int OptionIndex = -1;
        public UC_Slider_Style()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Binds this slider instance to one target case of FeedBack_CurValue. It only stores the
        /// index and sends no value, so the current slider position is not applied until the next
        /// interaction or SetFeedBackValue call.
        /// </summary>
        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }
        /// <summary>
        /// Central dispatcher that every input handler calls after changing _slider.Value. Most
        /// cases treat any value at or below a floor as the floor and write that floor back into
        /// _slider.Value, so the thumb never rests below the value actually applied. Example: a
        /// drag that ends at 0 in case 0 moves the thumb to 1 and sets CurrentSpeed to 1.
        /// </summary>
        void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                // Main-window animation speed, floored at 1.
                case 0:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        MainData.main_window.CurrentSpeed = CurValue;
                    }
                    break;
                // Main-window brightness, floored at 1; it only sets the property and does no
                // device refresh itself (compare case 15).
                case 1:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        MainData.main_window.CurrentBright = CurValue;
                    }
                    break;
                // Only enforces the floor of 1 on the slider and writes the value nowhere; the
                // return exits early at the floor, and at other values the case ends with break
                // and no side effects.
                case 2:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                            return;
                        }
                    }
                    break;
                // Ambient brightness: no floor is applied here, so 0 is passed through unchanged.
                case 3:
                    {
                        // The value is stored on the ambient window first, so that the profile
                        // saved below sees the new brightness.
                        MainData.ambi_window.iCurrentAmbiBright = CurValue;
                        // Sends the value to a local HTTP endpoint as a JSON body; with CurValue
                        // 40 the body is {"ibrightness":40}. It runs on every call, including each
                        // DragDelta step of a drag.
                        var get = WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{" + "\"ibrightness\":" + CurValue.ToString() + "}");
                        // Saving right after the request keeps the stored profile in step with
                        // what was just sent.
                        MainData.ambi_window.Panel_AmbiMode.SaveCurrentProfile();
                    }
                    break;
                case 4:
                    {
                        MainData.ambi_window.iCurrentAmbiBright = CurValue;
                        var get = WebClient.WebRequestPost("http://localhost:1462/sdk/command", "{" + "\"ibrightness\":" + CurValue.ToString() + "}");
                        MainData.ambi_window.Panel_AmbiMode.SaveCurrentProfile();
                    }
                    break;
                // Cases 5 to 10 share one pattern for the mix-effect panel: floor at 1, store into
                // speed or brightness for effect 1, 2 or 3, then lock the per-key UI. Case 5 is
                // effect 1 speed.
                case 5:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        // The mix-effect panel may not exist yet; in that case only the slider
                        // floor is applied.
                        if (MainData.Panel_MixEffect != null)
                        {
                            MainData.Panel_MixEffect.iEffect1Speed = CurValue;
                        }
                        // The per-key UI lock is skipped while the panel's bResetUI flag is true,
                        // so setting values during a UI reset does not lock the UI.
                        if (MainData.Panel_MixEffect != null && (MainData.Panel_MixEffect.bResetUI == false))
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                    break;
                // Effect 1 brightness, same pattern as case 5.
                case 6:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        if (MainData.Panel_MixEffect != null)
                        {
                            MainData.Panel_MixEffect.iEffect1Brightness = CurValue;
                        }
                        if (MainData.Panel_MixEffect != null && (MainData.Panel_MixEffect.bResetUI == false))
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                    break;
                // Effect 2 speed, same pattern as case 5.
                case 7:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        if (MainData.Panel_MixEffect != null)
                        {
                            MainData.Panel_MixEffect.iEffect2Speed = CurValue;
                        }
                        if (MainData.Panel_MixEffect != null && (MainData.Panel_MixEffect.bResetUI == false))
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                    break;
                // Effect 2 brightness, same pattern as case 5.
                case 8:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        if (MainData.Panel_MixEffect != null)
                        {
                            MainData.Panel_MixEffect.iEffect2Brightness = CurValue;
                        }
                        if (MainData.Panel_MixEffect != null && (MainData.Panel_MixEffect.bResetUI == false))
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                    break;
                // Effect 3 speed, same pattern as case 5.
                case 9:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        if (MainData.Panel_MixEffect != null)
                        {
                            MainData.Panel_MixEffect.iEffect3Speed = CurValue;
                        }
                        if (MainData.Panel_MixEffect != null && (MainData.Panel_MixEffect.bResetUI == false))
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                    break;
                // Effect 3 brightness, same pattern as case 5.
                case 10:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        if (MainData.Panel_MixEffect != null)
                        {
                            MainData.Panel_MixEffect.iEffect3Brightness = CurValue;
                        }
                        if (MainData.Panel_MixEffect != null && (MainData.Panel_MixEffect.bResetUI == false))
                        {
                            MainData.main_window.PerKey_UI_Lock();
                        }
                    }
                    break;
                // Speed for the NUC126_MB800 basic page of the JARGB V2 settings. The value is
                // always recorded in MainData.iJargbV2_Speed when it changes. The LED settings
                // list is rebuilt and previewed only if several UI conditions hold at once: the
                // main-window speed slider is under the mouse, Basic mode is checked and the Gen2
                // grid is visible.
                case 11:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        // Equality guard: repeated calls with the same value, such as
                        // DragCompleted after the last DragDelta, do no further work.
                        if(MainData.iJargbV2_Speed != CurValue)
                        {
                            MainData.iJargbV2_Speed = CurValue;
                            // The chipset is taken from the first part item's first entry, so an
                            // empty or null part list stops here after recording the speed.
                            if (MainData.List_PartItem!=null&&MainData.List_PartItem.Count>0)
                            {
                                if (MainData.List_PartItem[0].Chipest[0]==EnumChipest.NUC126_MB800)
                                {
                                    // Mouse-over gating means SetFeedBackValue calls made from
                                    // code, while the pointer is elsewhere, only update
                                    // iJargbV2_Speed and do not touch the LED list.
                                    if (MainData.main_window.JargbV2_Slider_Speed.IsMouseOver)
                                    {
                                        if (MainData.main_window.JargbV2_Basic_RadioButton.IsChecked.Equals(true))
                                        {
                                            if (MainData.main_window.JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                                            {
                                                // Works out which IC's settings list to edit from
                                                // the selected device's ShowName, defaulting to 1
                                                // when neither marker string is present.
                                                int iGen2_Index = 1;
                                                if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                                                {
                                                    // Takes the single character right after the
                                                    // nine-character "JARGB_V2_" prefix as a number.
                                                    // Example: a name beginning "JARGB_V2_3" gives 3, so
                                                    // IC_Index becomes 2. Convert.ToInt32 throws if that
                                                    // character is not a digit.
                                                    iGen2_Index = Convert.ToInt32(MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                                                }
                                                else if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                                                {
                                                    // Names containing this marker always map to IC 4,
                                                    // which is IC_Index 3.
                                                    iGen2_Index = 4;
                                                }
                                                int IC_Index = iGen2_Index - 1;

                                                // Finds the checked color palette button. The checks
                                                // run in order without else, so if more than one
                                                // were checked the highest number would win; if none
                                                // is checked the value stays 1.
                                                int iSelectColorPrefix = 1;
                                                if (MainData.main_window.Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 1;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 2;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 3;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 4;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 5;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 6;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 7;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 8;
                                                }

                                                // Working copy with eight slots. A slot is reached
                                                // either by copy position i or by iSelectColorPrefix
                                                // - 1, which is 0 to 7.
                                                LED_Setting_MB800[] setting_MB_BaseIC = new LED_Setting_MB800[8] {
                                                new LED_Setting_MB800(),new LED_Setting_MB800(),new LED_Setting_MB800(),
                                                new LED_Setting_MB800(),new LED_Setting_MB800(),new LED_Setting_MB800(),
                                                new LED_Setting_MB800(),new LED_Setting_MB800() };
                                                // Stays -1 when the IC's list is empty; otherwise it
                                                // ends as the last copied index, Count - 1.
                                                int iEndIndex= -1;
                                                // Copies each stored entry field by field into a
                                                // fresh LED_Setting_MB800, so later edits apply to
                                                // new objects rather than to the instances already
                                                // in the list.
                                                for (int i = 0; i < MainData.Led_Settings_MB800[IC_Index].Count; i++)
                                                {
                                                    setting_MB_BaseIC[i].Fixed_ID = MainData.Led_Settings_MB800[IC_Index][i].Fixed_ID;
                                                    setting_MB_BaseIC[i].Style = MainData.Led_Settings_MB800[IC_Index][i].Style;
                                                    setting_MB_BaseIC[i].Color_R1 = MainData.Led_Settings_MB800[IC_Index][i].Color_R1;
                                                    setting_MB_BaseIC[i].Color_G1 = MainData.Led_Settings_MB800[IC_Index][i].Color_G1;
                                                    setting_MB_BaseIC[i].Color_B1 = MainData.Led_Settings_MB800[IC_Index][i].Color_B1;
                                                    setting_MB_BaseIC[i].Color_R2 = MainData.Led_Settings_MB800[IC_Index][i].Color_R2;
                                                    setting_MB_BaseIC[i].Color_G2 = MainData.Led_Settings_MB800[IC_Index][i].Color_G2;
                                                    setting_MB_BaseIC[i].Color_B2 = MainData.Led_Settings_MB800[IC_Index][i].Color_B2;
                                                    setting_MB_BaseIC[i].Color_R3 = MainData.Led_Settings_MB800[IC_Index][i].Color_R3;
                                                    setting_MB_BaseIC[i].Color_G3 = MainData.Led_Settings_MB800[IC_Index][i].Color_G3;
                                                    setting_MB_BaseIC[i].Color_B3 = MainData.Led_Settings_MB800[IC_Index][i].Color_B3;
                                                    setting_MB_BaseIC[i].Color_R4 = MainData.Led_Settings_MB800[IC_Index][i].Color_R4;
                                                    setting_MB_BaseIC[i].Color_G4 = MainData.Led_Settings_MB800[IC_Index][i].Color_G4;
                                                    setting_MB_BaseIC[i].Color_B4 = MainData.Led_Settings_MB800[IC_Index][i].Color_B4;
                                                    setting_MB_BaseIC[i].ColorCount = MainData.Led_Settings_MB800[IC_Index][i].ColorCount;
                                                    setting_MB_BaseIC[i].SelectAll = MainData.Led_Settings_MB800[IC_Index][i].SelectAll;
                                                    setting_MB_BaseIC[i].Direction = MainData.Led_Settings_MB800[IC_Index][i].Direction;
                                                    setting_MB_BaseIC[i].ColorSelection = MainData.Led_Settings_MB800[IC_Index][i].ColorSelection;
                                                    setting_MB_BaseIC[i].Speed = MainData.Led_Settings_MB800[IC_Index][i].Speed;
                                                    setting_MB_BaseIC[i].Brightness = MainData.Led_Settings_MB800[IC_Index][i].Brightness;
                                                    setting_MB_BaseIC[i].LED_Num = MainData.Led_Settings_MB800[IC_Index][i].LED_Num;

                                                    iEndIndex = i;
                                                }
                                                // Only the entry at the selected palette position
                                                // gets a new speed; every other copied entry keeps
                                                // its stored values.
                                                int selectIndex = MainData.main_window.ComboBox_Device.SelectedIndex;               
                                                // The "Default" style uses the first part item's own
                                                // first speed value rather than the slider value;
                                                // otherwise the slider value is used. Both are cast
                                                // to byte, so any value above 255 wraps.
                                                if (MainData.main_window.listJargbV2BasicStyleString[MainData.main_window.JargbV2_ComboBox_Style.SelectedIndex] == "Default")
                                                {                                
                                                    setting_MB_BaseIC[iSelectColorPrefix - 1].Speed = (byte)MainData.List_PartItem[0].Speed[0];                            
                                                }
                                                else
                                                {                                
                                                    setting_MB_BaseIC[iSelectColorPrefix - 1].Speed = (byte)MainData.iJargbV2_Speed;                            
                                                }                               

                                                // Replaces the list contents with the copies in
                                                // their original order. If the list was empty,
                                                // iEndIndex is -1, nothing is re-added, and the
                                                // speed written above lands in an unused slot.
                                                MainData.Led_Settings_MB800[IC_Index].Clear();
                                                for (int i=0;i<=iEndIndex;i++)
                                                {
                                                    MainData.Led_Settings_MB800[IC_Index].Add(setting_MB_BaseIC[i]);                                  
                                                }
                                                // Locks the UI before starting the preview of the
                                                // rebuilt settings.
                                                DataCenter.ML_LockUI();
                                                MainData.main_window.Preview_JARGB_Setting();
                                            }
                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                    break;
                // Brightness for the JARGB V2 settings, mirroring case 11 with two differences:
                // its mouse-over check uses JargbV2_Slider_Brightness, and it has an extra
                // Advanced-page branch. The value is recorded in MainData.iJargbV2_Brightness
                // whenever it changes.
                case 12:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }                       
                        
                        // Same equality guard as case 11, so repeated identical values skip the
                        // rebuild and preview.
                        if(MainData.iJargbV2_Brightness != CurValue)
                        {
                            MainData.iJargbV2_Brightness = CurValue;
                            if (MainData.List_PartItem!=null&&MainData.List_PartItem.Count>0)
                            {
                                if (MainData.List_PartItem[0].Chipest[0]==EnumChipest.NUC126_MB800)
                                {
                                    // Only interaction with the main-window brightness slider
                                    // reaches the basic-page rebuild or the advanced per-IC store
                                    // below.
                                    if (MainData.main_window.JargbV2_Slider_Brightness.IsMouseOver)
                                    {
                                        if (MainData.main_window.JargbV2_Basic_RadioButton.IsChecked.Equals(true))
                                        {
                                            if (MainData.main_window.JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                                            {
                                                // Same IC selection as case 11: the digit after the
                                                // "JARGB_V2_" prefix, IC 4 for the other marker,
                                                // otherwise 1.
                                                int iGen2_Index = 1;
                                                if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                                                {
                                                    iGen2_Index = Convert.ToInt32(MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                                                }
                                                else if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                                                {
                                                    iGen2_Index = 4;
                                                }
                                                int IC_Index = iGen2_Index - 1;

                                                // Same palette resolution as case 11: the
                                                // highest-numbered checked palette wins, and the
                                                // default is 1.
                                                int iSelectColorPrefix = 1;
                                                if (MainData.main_window.Jargb_V2_ColorPalette1.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 1;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette2.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 2;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette3.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 3;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette4.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 4;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette5.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 5;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette6.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 6;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette7.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 7;
                                                }
                                                if (MainData.main_window.Jargb_V2_ColorPalette8.IsChecked.Equals(true))
                                                {
                                                    iSelectColorPrefix = 8;
                                                }

                                                // Same copy, edit and rebuild sequence as case 11,
                                                // but the Brightness field of the selected palette
                                                // entry is the one replaced.
                                                LED_Setting_MB800[] setting_MB_BaseIC = new LED_Setting_MB800[8] {
                                                new LED_Setting_MB800(),new LED_Setting_MB800(),new LED_Setting_MB800(),
                                                new LED_Setting_MB800(),new LED_Setting_MB800(),new LED_Setting_MB800(),
                                                new LED_Setting_MB800(),new LED_Setting_MB800() };
                                                int iEndIndex= -1;
                                                for (int i = 0; i < MainData.Led_Settings_MB800[IC_Index].Count; i++)
                                                {
                                                    setting_MB_BaseIC[i].Fixed_ID = MainData.Led_Settings_MB800[IC_Index][i].Fixed_ID;
                                                    setting_MB_BaseIC[i].Style = MainData.Led_Settings_MB800[IC_Index][i].Style;
                                                    setting_MB_BaseIC[i].Color_R1 = MainData.Led_Settings_MB800[IC_Index][i].Color_R1;
                                                    setting_MB_BaseIC[i].Color_G1 = MainData.Led_Settings_MB800[IC_Index][i].Color_G1;
                                                    setting_MB_BaseIC[i].Color_B1 = MainData.Led_Settings_MB800[IC_Index][i].Color_B1;
                                                    setting_MB_BaseIC[i].Color_R2 = MainData.Led_Settings_MB800[IC_Index][i].Color_R2;
                                                    setting_MB_BaseIC[i].Color_G2 = MainData.Led_Settings_MB800[IC_Index][i].Color_G2;
                                                    setting_MB_BaseIC[i].Color_B2 = MainData.Led_Settings_MB800[IC_Index][i].Color_B2;
                                                    setting_MB_BaseIC[i].Color_R3 = MainData.Led_Settings_MB800[IC_Index][i].Color_R3;
                                                    setting_MB_BaseIC[i].Color_G3 = MainData.Led_Settings_MB800[IC_Index][i].Color_G3;
                                                    setting_MB_BaseIC[i].Color_B3 = MainData.Led_Settings_MB800[IC_Index][i].Color_B3;
                                                    setting_MB_BaseIC[i].Color_R4 = MainData.Led_Settings_MB800[IC_Index][i].Color_R4;
                                                    setting_MB_BaseIC[i].Color_G4 = MainData.Led_Settings_MB800[IC_Index][i].Color_G4;
                                                    setting_MB_BaseIC[i].Color_B4 = MainData.Led_Settings_MB800[IC_Index][i].Color_B4;
                                                    setting_MB_BaseIC[i].ColorCount = MainData.Led_Settings_MB800[IC_Index][i].ColorCount;
                                                    setting_MB_BaseIC[i].SelectAll = MainData.Led_Settings_MB800[IC_Index][i].SelectAll;
                                                    setting_MB_BaseIC[i].Direction = MainData.Led_Settings_MB800[IC_Index][i].Direction;
                                                    setting_MB_BaseIC[i].ColorSelection = MainData.Led_Settings_MB800[IC_Index][i].ColorSelection;
                                                    setting_MB_BaseIC[i].Speed = MainData.Led_Settings_MB800[IC_Index][i].Speed;
                                                    setting_MB_BaseIC[i].Brightness = MainData.Led_Settings_MB800[IC_Index][i].Brightness;
                                                    setting_MB_BaseIC[i].LED_Num = MainData.Led_Settings_MB800[IC_Index][i].LED_Num;

                                                    iEndIndex = i;
                                                }
                                                int selectIndex = MainData.main_window.ComboBox_Device.SelectedIndex;
                                                // The "Default" style takes the first part item's
                                                // first brightness; other styles take the slider
                                                // brightness; both are truncated to byte.
                                                if (MainData.main_window.listJargbV2BasicStyleString[MainData.main_window.JargbV2_ComboBox_Style.SelectedIndex] == "Default")
                                                {
                                                    setting_MB_BaseIC[iSelectColorPrefix - 1].Brightness = (byte)MainData.List_PartItem[0].Brightness[0];
                                                }
                                                else
                                                {
                                                    setting_MB_BaseIC[iSelectColorPrefix - 1].Brightness = (byte)MainData.iJargbV2_Brightness;
                                                }

                                                // Clears and refills the IC's list from the copies,
                                                // so entry count and order are kept and only the one
                                                // entry's Brightness differs.
                                                MainData.Led_Settings_MB800[IC_Index].Clear();
                                                for (int i = 0; i <= iEndIndex; i++)
                                                {
                                                    MainData.Led_Settings_MB800[IC_Index].Add(setting_MB_BaseIC[i]);
                                                }
                                                // Locks the UI, then previews the rebuilt brightness
                                                // settings.
                                                DataCenter.ML_LockUI();
                                                MainData.main_window.Preview_JARGB_Setting();
                                            }
                                        }
                                        else if (MainData.main_window.JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible))
                                        {
                                            // Advanced page branch (when Basic is not checked):
                                            // the brightness is only stored per IC in
                                            // iArrayJargbV2_Brightness, with no list rebuild, UI
                                            // lock or preview.
                                            int iGen2_Index = 1;
                                            if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("JARGB_V2_"))
                                            {
                                                iGen2_Index = Convert.ToInt32(MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Substring(9, 1));
                                            }
                                            else if (MainData.main_window.tempList[MainData.main_window.ComboBox_Device.SelectedIndex].ShowName.Contains("EZ Conn"))
                                            {
                                                iGen2_Index = 4;
                                            }
                                            // The slot index is the IC number minus one; with
                                            // "JARGB_V2_2" the brightness goes into slot 1.
                                            MainData.iArrayJargbV2_Brightness[iGen2_Index-1] = MainData.iJargbV2_Brightness;
                                        }
                                    }
                                }
                            }
                            
                        }

                    }
                    break;
                // Per-key wavelength with a floor of 2; the slider moves in whole steps and the
                // stored value is half of it, so 2 gives 1.0 and 7 gives 3.5.
                case 13:
                    {
                        if (CurValue <= 2)
                        {
                            _slider.Value = 2;
                            CurValue = 2;
                        }
                        // The cast to double before dividing keeps the half step; integer division
                        // would turn 7 into 3.
                        MainData.main_window.PerKey_CurrentWaveLenth = (double)CurValue / 2;
                    }
                    break;
                // Ignores the value and applies no floor: it re-reads the customized settings from
                // the normal-device panel, previews them and locks the per-key UI on every call.
                case 14:
                    {
                        MainData.Panel_NormalDevice.Update_Customized_Setting();
                        MainData.Panel_NormalDevice.PreviewEffect();
                        MainData.main_window.PerKey_UI_Lock();
                    }
                    break;
                // General brightness, floored at 1. It updates both the main window and the
                // current style setting, and pushes to hardware only while one of the two basic
                // brightness sliders is under the mouse.
                case 15:
                    {
                        if (CurValue <= 1)
                        {
                            _slider.Value = 1;
                            CurValue = 1;
                        }
                        // No-op when both stored brightness values already equal the new value,
                        // which prevents repeated device writes during repeated identical calls.
                        if (MainData.main_window.CurrentBright == CurValue && DataCenter.CurrentStyleSetting.Brightness == CurValue)
                        {
                        }
                        else
                        {
                            // Both values are written before the mouse-over check, so calls made
                            // from code still keep them in sync even though they send nothing to
                            // the device.
                            MainData.main_window.CurrentBright = CurValue;
                            DataCenter.CurrentStyleSetting.Brightness = CurValue;
                            // Pushing to a device happens only during direct interaction with one
                            // of these two main-window sliders.
                            if (MainData.main_window.Slider_Brightness_Basic.IsMouseOver || MainData.main_window.Slider_MB800_Brightness_Basic.IsMouseOver)
                            {
                                // Two specific device names have their own panels; each locks the
                                // UI and then sets that panel's lighting.
                                if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MEG Vision X AI")
                                {
                                    DataCenter.ML_LockUI();
                                    MainData.main_window.Panel_B921.Set_Device_Light();
                                }
                                else if (MainData.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == "MPG Trident AS AI 2nd")
                                {
                                    DataCenter.ML_LockUI();
                                    MainData.main_window.Panel_B944.Set_Device_Light();
                                }
                                else if (MainData.main_window.JargbV2_Basic_RadioButton.IsChecked.Equals(true) && MainData.main_window.JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible))
                                {
                                    // For the Gen2 basic view, the basic and info data are
                                    // refreshed before the MB 800 panel applies the light, so the
                                    // device receives the updated settings.
                                    MainData.main_window.UpdateGen2Basic();
                                    MainData.main_window.UpdateGen2Info();
                                    DataCenter.ML_LockUI();
                                    MainData.main_window.Panel_MB_800.Set_Device_Light();
                                }
                                else
                                {

                                    // Every other device: builds a "MainDevice_ShowName" key from
                                    // the current part item and applies select-all for that key
                                    // before setting the light. This branch indexes by
                                    // CurrentPartIndex, whereas the name checks above use
                                    // CurrentPart_DeviceIndex.
                                    string RGB_Name = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice + "_" + MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ShowName.ToString();
                                    MainData.main_window.profileFunction.UpdateMBSelectAll(RGB_Name);
                                    DataCenter.ML_LockUI();
                                    MainData.main_window.Panel_MB_800.Set_Device_Light();
                                }
                            }
                        }

                    }
                    break;
                // Unknown indexes, including the initial -1, do nothing.
                default:
                    break;
            }
        }
        /// <summary>
        /// Steps the value up by one and reports it. Slider coerces Value into its Minimum to
        /// Maximum range, so at the maximum the same value is reported again.
        /// </summary>
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value += 1;
            // Convert.ToInt32 rounds the double to the nearest integer, sending halves to the even
            // neighbour, so a fractional slider value such as 2.5 is reported as 2.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
        /// <summary>
        /// Steps the value down by one. Values below a case's floor are lifted again inside
        /// FeedBack_CurValue, so the thumb snaps back to the floor.
        /// </summary>
        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value -= 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Fires repeatedly while the thumb is dragged, so FeedBack_CurValue runs on every move;
        /// cases without an equality guard (such as 3, 4 and 14) repeat their work each time.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Sets the slider from code and applies the value through the same dispatcher as user
        /// input. In cases 11, 12 and 15 the device update is gated on mouse-over, so this call may
        /// only record the value.
        /// </summary>
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Reports the final position once the drag ends, after the last DragDelta; the equality
        /// guards in cases 11, 12 and 15 make this repeat cheap.
        /// </summary>
        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// A left-button release on the border steps the value up by one, just like the increase
        /// button.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _slider.Value += 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
    }
}
