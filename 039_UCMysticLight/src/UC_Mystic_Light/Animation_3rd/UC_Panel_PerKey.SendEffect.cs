/*
 * Turns the stored lighting style of the per-key device in the current profile into calls on
 * Multimedia.Device_PerKey. PerKey_SetEffect reads the active style and fills the control's shared
 * fields: PerKey_Effect, Slider_Period, key center, wave length, wave mode, direction and the
 * gradient list list_Color. It uses Set_ColorBall_Normal, Set_ColorBall_Rainbow,
 * Set_LightSpeed_Value and Set_Direction_Value to do this. Whole-keyboard styles then push those
 * fields to every key in one call. Music goes through registry values instead, and Customize sends
 * per key or per key group inside its own loop. Fields a case leaves alone keep whatever an
 * earlier call set.
 */
namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PerKey : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Reads the active style of the device named MainDeviceName in the current profile and
        /// sends it to the keyboard. Inside each case the shared fields are written first, because
        /// the device calls at the end of the method read them as they stand.
        /// </summary>
        public void PerKey_SetEffect()
        {
            // Index of the per-key device in MainData.List_PartItem. The same index is used into
            // the profile's DeviceData, so the two lists are read in the same order.
            int DeviceIndex = UC_Mystic_Light.MainData.List_PartItem.FindIndex(x => x.MainDevice == UC_Mystic_Light.Animation_3rd.UC_Panel_PerKey.MainDeviceName);
            // CurrentProfileIndex is one-based here, hence the -1. StyleSelectIndex picks which
            // entry of StyleData is active.
            int style_index = Class_PerKey.List_Profile_PerKey.ProfileData[UC_Mystic_Light.MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            // Refers to the same DeviceData entry and is handed to each helper, so they all read
            // the style entry chosen here.
            UC_Mystic_Light.DeviceSetting Temp_DeviceSeting = Class_PerKey.List_Profile_PerKey.ProfileData[UC_Mystic_Light.MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex];
            // A music mode left on from before is switched off first. The flag is set to "0", and
            // the method waits 100 ms before sending anything new. The flag is stored as a string,
            // so the check compares against "0".
            if (MainData.GetRegKey("LED", "isPerKey_MusicOn") != "0")
            {
                MainData.SetRegKey("LED", "isPerKey_MusicOn", 0, Microsoft.Win32.RegistryValueKind.String);
                System.Threading.Thread.Sleep(100);
            }
            // Each case maps the UI style onto a device effect number in PerKey_Effect. Some
            // styles share a number and differ only in PerKey_WaveDirection_Value: StarLight and
            // Reactive use 5 (direction 1 vs 0), Firework and Ripple use 7, and Laser and Comet
            // use 8.
            switch (Temp_DeviceSeting.StyleData[style_index].Style)
            {
                case UC_Mystic_Light.EnumStyle.Steady:
                    {
                        // Steady needs only colors. Slider_Period and the wave fields keep their
                        // earlier values and are sent unchanged in the final push.
                        PerKey_Effect = 1;
                        Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Breath:
                    {
                        // Breath falls to the default speed table in Set_LightSpeed_Value, where
                        // speed 0, 1 and 2 give periods 12, 8 and 4.
                        PerKey_Effect = 2;
                        Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.ColorCycle:
                    {
                        PerKey_Effect = 3;
                        // RGBMode replaces the stored colors with the fixed rainbow gradient;
                        // otherwise the stored colors are spread evenly by Set_ColorBall_Normal.
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Wave:
                    {
                        // Wave is the only whole-keyboard style that calls Set_Direction_Value,
                        // which sets the key center, wave mode and direction. The wave length is
                        // fixed at 1.0.
                        PerKey_Effect = 4;
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_Direction_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveLenth = 1.0;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Disco:
                    {
                        // Disco leaves list_Color as it was. All key effects are turned off here,
                        // before the final push sends effect 0 to every key.
                        PerKey_Effect = 0;
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        Multimedia.Device_PerKey.Set_AllKeys_Effect_Off();
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Music:
                    {
                        // Music never calls Set_KeyEffect. It turns all key effects off, clears
                        // the flag, stores the colors as text in PerKey_Music_Colors, then sets
                        // the flag to 1. Writing the flag last means the color string is already
                        // stored when the flag turns on.
                        Multimedia.Device_PerKey.Set_AllKeys_Effect_Off();
                        MainData.SetRegKey("LED", "isPerKey_MusicOn", 0, Microsoft.Win32.RegistryValueKind.String);
                        string strColor = "";
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                        {
                            // In RGB mode, every stored color except the last is written, each as
                            // "R,G,B,|".
                            for (int i = 0; i < (Temp_DeviceSeting.StyleData[style_index].Color.Count - 1); i++)
                            {
                                strColor = strColor + Temp_DeviceSeting.StyleData[style_index].Color[i].ColorR.ToString() + ",";
                                strColor = strColor + Temp_DeviceSeting.StyleData[style_index].Color[i].ColorG.ToString() + ",";
                                strColor = strColor + Temp_DeviceSeting.StyleData[style_index].Color[i].ColorB.ToString() + ",";
                                strColor = strColor + "|";
                            }
                        }
                        else
                        {
                            // Without RGB mode, only the last stored color is written, in the same
                            // "R,G,B,|" form.
                            strColor = strColor + Temp_DeviceSeting.StyleData[style_index].Color[Temp_DeviceSeting.StyleData[style_index].Color.Count - 1].ColorR.ToString() + ",";
                            strColor = strColor + Temp_DeviceSeting.StyleData[style_index].Color[Temp_DeviceSeting.StyleData[style_index].Color.Count - 1].ColorG.ToString() + ",";
                            strColor = strColor + Temp_DeviceSeting.StyleData[style_index].Color[Temp_DeviceSeting.StyleData[style_index].Color.Count - 1].ColorB.ToString() + ",";
                            strColor = strColor + "|";
                        }
                        // Strips the trailing ",|" of the final entry. Example: colors (255,0,0)
                        // and (0,128,255) build "255,0,0,|0,128,255,|", which becomes
                        // "255,0,0,|0,128,255". A single entry "255,0,0,|" becomes "255,0,0".
                        strColor = strColor.Substring(0, strColor.Length - 2);
                        MainData.SetRegKey("LED", "PerKey_Music_Colors", strColor, Microsoft.Win32.RegistryValueKind.String);
                        MainData.SetRegKey("LED", "isPerKey_MusicOn", 1, Microsoft.Win32.RegistryValueKind.String);
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.StarLight:
                    {
                        // StarLight gets a fixed period of 3.0 from Set_LightSpeed_Value, and its
                        // speed level becomes PerKey_WaveMode_Value 5, 3 or 1. Direction 1 sets it
                        // apart from Reactive on the same effect number.
                        PerKey_Effect = 5;
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveDirection_Value = 1;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Firework:
                    {
                        // Firework shares effect 7 with Ripple, with wave length 3.0 and direction
                        // 1 against Ripple's 1.0 and 0. Its speed level goes into the wave mode
                        // (13, 10, 7) under a fixed period of 4.0.
                        PerKey_Effect = 7;
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveLenth = 3.0;
                        PerKey_WaveDirection_Value = 1;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Laser:
                    {
                        // Laser shares effect 8 and wave length 8.0 with Comet and differs by
                        // direction 1. Its period is fixed at 1.3, with the speed level in the
                        // wave mode (6, 4, 2).
                        PerKey_Effect = 8;
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveLenth = 8.0;
                        PerKey_WaveDirection_Value = 1;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Reactive:
                    {
                        // Reactive reuses effect 5 with direction 0 and always uses the stored
                        // colors, never the rainbow.
                        PerKey_Effect = 5;
                        Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveDirection_Value = 0;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Ripple:
                    {
                        // Ripple sends effect 7 with direction 0 and wave length 1.0; its speed
                        // maps to periods 4, 3 and 2.
                        PerKey_Effect = 7;
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveLenth = 1.0;
                        PerKey_WaveDirection_Value = 0;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Comet:
                    {
                        // Comet sends effect 8 with direction 0 and wave length 8.0; its speed
                        // maps to periods 2.3, 1.7 and 0.8.
                        PerKey_Effect = 8;
                        if (Temp_DeviceSeting.StyleData[style_index].RGBMode)
                            Set_ColorBall_Rainbow();
                        else
                            Set_ColorBall_Normal(DeviceIndex, style_index, Temp_DeviceSeting);
                        Set_LightSpeed_Value(DeviceIndex, style_index, Temp_DeviceSeting);
                        PerKey_WaveLenth = 8.0;
                        PerKey_WaveDirection_Value = 0;
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Customize:
                    {
                        // Customize carries its own list of per-key settings. Each entry gives a
                        // key index, LED style, speed, color balls, wave values and a group
                        // number.
                        PerKey_Customized_Item Temp_Customize = Temp_DeviceSeting.StyleData[style_index].PerKey_Cust_Item;
                        System.Collections.Generic.List<Class_PerKey.PerKey_KeySetting> List_KeySeting = Temp_Customize.List_PerKey_KeySetting;
                        // Groups already sent for Ripple or Comet. The first key met for a group
                        // sends the whole group, and later keys of that group do nothing in the
                        // first switch.
                        System.Collections.Generic.List<int> List_SelectKeyGroup = new System.Collections.Generic.List<int>();
                        for (int i = 0; i < List_KeySeting.Count; i++)
                        {
                            // list_Color and the block index restart for every key. PerKey_Effect,
                            // Slider_Period and the wave fields carry over from the previous key
                            // unless this key's case overwrites them.
                            int ColorBlockIndex = 0;
                            list_Color.Clear();
                            // First switch: effect number and motion values for the key's style.
                            // Ripple and Comet also build their gradient and send it here, once
                            // per group.
                            switch (List_KeySeting[i].LEDStyle)
                            {
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Off:
                                    {
                                        PerKey_Effect = 6;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Steady:
                                    {
                                        PerKey_Effect = 1;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Breath:
                                    {
                                        PerKey_Effect = 2;
                                        // The key's own speed is copied straight into
                                        // Slider_Period, without the 0-2 speed table used by the
                                        // whole-keyboard styles.
                                        Slider_Period = List_KeySeting[i].CurrentSpeed;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.ColorCycle:
                                    {
                                        PerKey_Effect = 3;
                                        Slider_Period = List_KeySeting[i].CurrentSpeed;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Wave:
                                    {
                                        // Wave is the only per-key style that takes center, wave
                                        // length, mode and direction from the key's own settings.
                                        PerKey_Effect = 4;
                                        Slider_Period = List_KeySeting[i].CurrentSpeed;
                                        PerKey_KeyCenter_X_Value = List_KeySeting[i].Center_X;
                                        PerKey_KeyCenter_Y_Value = List_KeySeting[i].Center_Y;
                                        PerKey_WaveLenth = List_KeySeting[i].WaveLenth;
                                        PerKey_WaveMode_Value = List_KeySeting[i].WaveMode;
                                        PerKey_WaveDirection_Value = List_KeySeting[i].WaveDirection;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco:
                                    {
                                        PerKey_Effect = 0;
                                        Slider_Period = List_KeySeting[i].CurrentSpeed;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive:
                                    {
                                        // Per-key Reactive uses effect 5 with direction 0, like
                                        // the whole-keyboard Reactive; its colors come from the
                                        // second switch.
                                        PerKey_Effect = 5;
                                        Slider_Period = List_KeySeting[i].CurrentSpeed;
                                        PerKey_WaveDirection_Value = 0;
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple:
                                    {
                                        // Runs only for the first key met in its group.
                                        if (!List_SelectKeyGroup.Contains(List_KeySeting[i].Group))
                                        {
                                            List_SelectKeyGroup.Add(List_KeySeting[i].Group);
                                            // Selected_Key is a bit mask of keys. It is cleared
                                            // here, then one bit is set for each key in this
                                            // group.
                                            System.Array.Clear(Multimedia.Device_PerKey.Selected_Key, 0, Multimedia.Device_PerKey.Selected_Key.Length);
                                            // Scanning from i onward is enough. A group seen for
                                            // the first time at i has no members earlier in the
                                            // list.
                                            for (int j = i; j < List_KeySeting.Count; j++)
                                            {
                                                if (List_KeySeting[j].Group == List_KeySeting[i].Group)
                                                {
                                                    int key_index = List_KeySeting[j].KeyIndex;
                                                    // Sets bit key_index % 8 of byte key_index / 8. For
                                                    // key 13 that is byte 1, mask 0x20.
                                                    Multimedia.Device_PerKey.Selected_Key[key_index >> 3] |= (byte)(1 << (key_index & 7));
                                                }
                                            }
                                            PerKey_Effect = 7;
                                            Slider_Period = List_KeySeting[i].CurrentSpeed;
                                            PerKey_WaveLenth = List_KeySeting[i].WaveLenth;
                                            PerKey_WaveDirection_Value = 0;
                                            // The ball count comes from the style template in
                                            // List_StyleItem, indexed by the style's enum value.
                                            // The key's own ColorBall_RGB is read up to that
                                            // count.
                                            int ColorBall_Count = Temp_Customize.List_StyleItem[(int)List_KeySeting[i].LEDStyle].ColorBall_RGB.Count;
                                            // num2 starts at 1 for the leading black block and
                                            // gains one per toggled ball. It sets both the spacing
                                            // and the stop point below.
                                            int num2 = 1;
                                            for (int k = 0; k < ColorBall_Count; k++)
                                            {
                                                bool Check = List_KeySeting[i].ColorBall_RGB[k].ToggleButton;
                                                if (Check)
                                                    num2++;
                                            }
                                            // The gradient is framed by black at 0 and 100, with
                                            // the toggled colors between. Example: two toggled
                                            // balls give num2 = 3 and blocks at 0 (black), 33, 66
                                            // and 100 (black), since 100 / 3 is 33 in integer
                                            // math.
                                            list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                            {
                                                Position = 0,
                                                R = 0,
                                                G = 0,
                                                B = 0
                                            });
                                            ColorBlockIndex++;
                                            for (int k = 0; k < ColorBall_Count; k++)
                                            {
                                                bool Check = List_KeySeting[i].ColorBall_RGB[k].ToggleButton;
                                                // ColorBlockIndex starts at 1 here, so the loop
                                                // stops after num2 - 1 colors, which is every
                                                // toggled ball.
                                                if (ColorBlockIndex >= num2)
                                                    break;
                                                if (Check)
                                                {
                                                    list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                                    {
                                                        Position = (byte)(100 / num2 * ColorBlockIndex),
                                                        R = (byte)List_KeySeting[i].ColorBall_RGB[k].ColorR,
                                                        G = (byte)List_KeySeting[i].ColorBall_RGB[k].ColorG,
                                                        B = (byte)List_KeySeting[i].ColorBall_RGB[k].ColorB
                                                    });
                                                    ColorBlockIndex++;
                                                }
                                            }
                                            list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                            {
                                                Position = 100,
                                                R = 0,
                                                G = 0,
                                                B = 0
                                            });
                                            ColorBlockIndex++;
                                            // The group mask is applied and the effect is sent
                                            // once for all keys of the group.
                                            Multimedia.Device_PerKey.Set_SelectedKey();
                                            Multimedia.Device_PerKey.Set_KeyEffect(PerKey_Effect, Slider_Period, PerKey_KeyCenter_X_Value, PerKey_KeyCenter_Y_Value, PerKey_WaveLenth, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color);
                                        }
                                        break;
                                    }
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet:
                                    {
                                        // Same group handling as Ripple, but with effect 8.
                                        if (!List_SelectKeyGroup.Contains(List_KeySeting[i].Group))
                                        {
                                            List_SelectKeyGroup.Add(List_KeySeting[i].Group);
                                            System.Array.Clear(Multimedia.Device_PerKey.Selected_Key, 0, Multimedia.Device_PerKey.Selected_Key.Length);
                                            for (int j = i; j < List_KeySeting.Count; j++)
                                            {
                                                if (List_KeySeting[j].Group == List_KeySeting[i].Group)
                                                {
                                                    int key_index = List_KeySeting[j].KeyIndex;
                                                    Multimedia.Device_PerKey.Selected_Key[key_index >> 3] |= (byte)(1 << (key_index & 7));
                                                }
                                            }
                                            PerKey_Effect = 8;
                                            Slider_Period = List_KeySeting[i].CurrentSpeed;
                                            PerKey_WaveLenth = List_KeySeting[i].WaveLenth;
                                            PerKey_WaveDirection_Value = 0;
                                            // Ball count and spacing follow the Ripple steps
                                            // above: black at 0, toggled balls at multiples of 100
                                            // / num2, black at 100.
                                            int ColorBall_Count = Temp_Customize.List_StyleItem[(int)List_KeySeting[i].LEDStyle].ColorBall_RGB.Count;
                                            int num2 = 1;
                                            for (int k = 0; k < ColorBall_Count; k++)
                                            {
                                                bool Check = List_KeySeting[i].ColorBall_RGB[k].ToggleButton;
                                                if (Check)
                                                    num2++;
                                            }
                                            list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                            {
                                                Position = 0,
                                                R = 0,
                                                G = 0,
                                                B = 0
                                            });
                                            ColorBlockIndex++;
                                            for (int k = 0; k < ColorBall_Count; k++)
                                            {
                                                bool Check = List_KeySeting[i].ColorBall_RGB[k].ToggleButton;
                                                if (ColorBlockIndex >= num2)
                                                    break;
                                                if (Check)
                                                {
                                                    list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                                    {
                                                        Position = (byte)(100 / num2 * ColorBlockIndex),
                                                        R = (byte)List_KeySeting[i].ColorBall_RGB[k].ColorR,
                                                        G = (byte)List_KeySeting[i].ColorBall_RGB[k].ColorG,
                                                        B = (byte)List_KeySeting[i].ColorBall_RGB[k].ColorB
                                                    });
                                                    ColorBlockIndex++;
                                                }
                                            }
                                            list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                            {
                                                Position = 100,
                                                R = 0,
                                                G = 0,
                                                B = 0
                                            });
                                            ColorBlockIndex++;
                                            Multimedia.Device_PerKey.Set_SelectedKey();
                                            Multimedia.Device_PerKey.Set_KeyEffect(PerKey_Effect, Slider_Period, PerKey_KeyCenter_X_Value, PerKey_KeyCenter_Y_Value, PerKey_WaveLenth, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color);
                                        }
                                        break;
                                    }
                            }
                            // Second switch: color gradient for the per-key styles not built
                            // above.
                            switch (List_KeySeting[i].LEDStyle)
                            {
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Reactive:
                                    {
                                        // Reactive puts ball 0 at the middle. Ball 1 sits at both
                                        // ends when toggled; otherwise the ends are black.
                                        bool Check = List_KeySeting[i].ColorBall_RGB[1].ToggleButton;
                                        list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                        {
                                            Position = 0,
                                            R = Check ? (byte)List_KeySeting[i].ColorBall_RGB[1].ColorR : (byte)0,
                                            G = Check ? (byte)List_KeySeting[i].ColorBall_RGB[1].ColorG : (byte)0,
                                            B = Check ? (byte)List_KeySeting[i].ColorBall_RGB[1].ColorB : (byte)0
                                        });
                                        ColorBlockIndex++;
                                        list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                        {
                                            Position = 50,
                                            R = (byte)List_KeySeting[i].ColorBall_RGB[0].ColorR,
                                            G = (byte)List_KeySeting[i].ColorBall_RGB[0].ColorG,
                                            B = (byte)List_KeySeting[i].ColorBall_RGB[0].ColorB
                                        });
                                        ColorBlockIndex++;
                                        list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                        {
                                            Position = 100,
                                            R = Check ? (byte)List_KeySeting[i].ColorBall_RGB[1].ColorR : (byte)0,
                                            G = Check ? (byte)List_KeySeting[i].ColorBall_RGB[1].ColorG : (byte)0,
                                            B = Check ? (byte)List_KeySeting[i].ColorBall_RGB[1].ColorB : (byte)0
                                        });
                                        break;
                                    }
                                // Off and Disco add no colors. Ripple and Comet built and sent
                                // theirs in the first switch.
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Off:
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Disco:
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple:
                                case Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet:
                                    break;
                                default:
                                    {
                                        // Other styles, such as Steady, Breath, ColorCycle and
                                        // Wave: toggled balls are spread from 0 in steps of 100 /
                                        // count, then ball 0's color closes at 100. Example: three
                                        // toggled balls give blocks at 0, 33, 66 and 100.
                                        int ColorBall_Count = Temp_Customize.List_StyleItem[(int)List_KeySeting[i].LEDStyle].ColorBall_RGB.Count;
                                        int count = 0;
                                        for (int j = 0; j < ColorBall_Count; j++)
                                        {
                                            bool Check = List_KeySeting[i].ColorBall_RGB[j].ToggleButton;
                                            if (Check)
                                                count++;
                                        }
                                        for (int j = 0; j < ColorBall_Count; j++)
                                        {
                                            bool Check = List_KeySeting[i].ColorBall_RGB[j].ToggleButton;
                                            // Stops once count colors are placed. With no toggled
                                            // ball the division is never reached, and only the
                                            // closing block is added.
                                            if (ColorBlockIndex >= count) break;
                                            if (Check)
                                            {
                                                list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                                {
                                                    Position = (byte)(100 / count * ColorBlockIndex),
                                                    R = (byte)List_KeySeting[i].ColorBall_RGB[j].ColorR,
                                                    G = (byte)List_KeySeting[i].ColorBall_RGB[j].ColorG,
                                                    B = (byte)List_KeySeting[i].ColorBall_RGB[j].ColorB
                                                });
                                                ColorBlockIndex++;
                                            }
                                        }
                                        // Ball 0's color closes the gradient whether or not ball 0
                                        // is toggled.
                                        list_Color.Insert(ColorBlockIndex, new Class_PerKey.ColorBlock()
                                        {
                                            Position = 100,
                                            R = (byte)List_KeySeting[i].ColorBall_RGB[0].ColorR,
                                            G = (byte)List_KeySeting[i].ColorBall_RGB[0].ColorG,
                                            B = (byte)List_KeySeting[i].ColorBall_RGB[0].ColorB
                                        });
                                        break;
                                    }
                            }
                            // Sends every key on its own, except Ripple and Comet keys (already
                            // sent with their group) and key index 44. The key is selected through
                            // PerKey_Set_SelectedKey, then the current fields and list_Color are
                            // pushed.
                            if (List_KeySeting[i].LEDStyle != Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple && List_KeySeting[i].LEDStyle != Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet && List_KeySeting[i].KeyIndex != 44)
                            {
                                PerKey_Set_SelectedKey(List_KeySeting[i].KeyIndex);
                                Multimedia.Device_PerKey.Set_SelectedKey();
                                Multimedia.Device_PerKey.Set_KeyEffect(PerKey_Effect, Slider_Period, PerKey_KeyCenter_X_Value, PerKey_KeyCenter_Y_Value, PerKey_WaveLenth, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color);
                            }
                        }
                        break;
                    }
                case UC_Mystic_Light.EnumStyle.Off:
                    {
                        // Off only sets effect 6; the final push sends it to all keys with
                        // whatever colors and speed remain.
                        PerKey_Effect = 6;
                        break;
                    }
            }
            // Final push for the whole-keyboard styles: select every key and send the shared
            // fields and list_Color. Customize and Music have already done their own sending.
            switch (Temp_DeviceSeting.StyleData[style_index].Style)
            {
                case UC_Mystic_Light.EnumStyle.Customize:
                case UC_Mystic_Light.EnumStyle.Music:
                    break;
                default:
                    {
                        Multimedia.Device_PerKey.Set_All_SelectedKey();
                        Multimedia.Device_PerKey.Set_KeyEffect(PerKey_Effect, Slider_Period, PerKey_KeyCenter_X_Value, PerKey_KeyCenter_Y_Value, PerKey_WaveLenth, PerKey_WaveMode_Value, PerKey_WaveDirection_Value, list_Color);
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills list_Color from the style's stored colors. Reactive, Ripple, StarLight, Laser,
        /// Comet and Firework get black at the ends and the first color at 50. Other styles spread
        /// all colors evenly and repeat the first at 100, so the gradient closes on itself.
        /// </summary>
        private void Set_ColorBall_Normal(int PerKey_PartIndex, int index_Style, UC_Mystic_Light.DeviceSetting Temp_DeviceSeting)
        {
            list_Color.Clear();
            byte colorR = 0, colorG = 0, colorB = 0;
            int count = 0;
            switch (Temp_DeviceSeting.StyleData[index_Style].Style)
            {
                case UC_Mystic_Light.EnumStyle.Reactive:
                case UC_Mystic_Light.EnumStyle.Ripple:
                case UC_Mystic_Light.EnumStyle.StarLight:
                case UC_Mystic_Light.EnumStyle.Laser:
                case UC_Mystic_Light.EnumStyle.Comet:
                case UC_Mystic_Light.EnumStyle.Firework:
                    // Only Color[0] is read for these styles; any further stored colors are
                    // ignored.
                    colorR = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[0].ColorR;
                    colorG = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[0].ColorG;
                    colorB = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[0].ColorB;
                    list_Color.Insert(0, new Class_PerKey.ColorBlock { Position = 0, R = 0, G = 0, B = 0 });
                    list_Color.Insert(1, new Class_PerKey.ColorBlock { Position = 50, R = colorR, G = colorG, B = colorB });
                    list_Color.Insert(2, new Class_PerKey.ColorBlock { Position = 100, R = 0, G = 0, B = 0 });
                    break;
                default:
                    for (int i = 0; i < Temp_DeviceSeting.StyleData[index_Style].Color.Count; i++)
                    {
                        colorR = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[i].ColorR;
                        colorG = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[i].ColorG;
                        colorB = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[i].ColorB;
                        // Spacing uses integer division. Three colors land at 0, 33 and 66, with
                        // the first color again at 100; four colors land at 0, 25, 50, 75 and 100.
                        list_Color.Insert(i, new Class_PerKey.ColorBlock { Position = (byte)((100 / Temp_DeviceSeting.StyleData[index_Style].Color.Count) * count), R = colorR, G = colorG, B = colorB });
                        count++;
                    }
                    colorR = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[0].ColorR;
                    colorG = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[0].ColorG;
                    colorB = (byte)Temp_DeviceSeting.StyleData[index_Style].Color[0].ColorB;
                    list_Color.Insert(count, new Class_PerKey.ColorBlock { Position = 100, R = colorR, G = colorG, B = colorB });
                    break;
            }
        }

        /// <summary>
        /// Loads a fixed rainbow into list_Color. It looks up the active style itself, reading the
        /// same profile entry as PerKey_SetEffect, and chooses the layout from that style.
        /// </summary>
        private void Set_ColorBall_Rainbow()
        {
            int DeviceIndex = UC_Mystic_Light.MainData.List_PartItem.FindIndex(x => x.MainDevice == UC_Mystic_Light.Animation_3rd.UC_Panel_PerKey.MainDeviceName);
            int style_index = Class_PerKey.List_Profile_PerKey.ProfileData[UC_Mystic_Light.MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleSelectIndex;
            UC_Mystic_Light.EnumStyle Temp_Style = Class_PerKey.List_Profile_PerKey.ProfileData[UC_Mystic_Light.MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceIndex].StyleData[style_index].Style;
            switch (Temp_Style)
            {
                case UC_Mystic_Light.EnumStyle.Reactive:
                case UC_Mystic_Light.EnumStyle.Ripple:
                case UC_Mystic_Light.EnumStyle.StarLight:
                case UC_Mystic_Light.EnumStyle.Laser:
                case UC_Mystic_Light.EnumStyle.Comet:
                case UC_Mystic_Light.EnumStyle.Firework:
                    {
                        // Reactive, Ripple, StarLight, Laser, Comet and Firework: six hues between
                        // black ends, at steps of 14.
                        list_Color.Clear();
                        list_Color.Insert(0, new Class_PerKey.ColorBlock { Position = 0, R = 0, G = 0, B = 0 });
                        list_Color.Insert(1, new Class_PerKey.ColorBlock { Position = 14, R = 255, G = 0, B = 0 });
                        list_Color.Insert(2, new Class_PerKey.ColorBlock { Position = 28, R = 255, G = 255, B = 0 });
                        list_Color.Insert(3, new Class_PerKey.ColorBlock { Position = 42, R = 0, G = 255, B = 0 });
                        list_Color.Insert(4, new Class_PerKey.ColorBlock { Position = 56, R = 0, G = 255, B = 255 });
                        list_Color.Insert(5, new Class_PerKey.ColorBlock { Position = 70, R = 0, G = 0, B = 255 });
                        list_Color.Insert(6, new Class_PerKey.ColorBlock { Position = 84, R = 255, G = 0, B = 255 });
                        list_Color.Insert(7, new Class_PerKey.ColorBlock { Position = 100, R = 0, G = 0, B = 0 });
                        break;
                    }
                default:
                    // Other styles: six hues at steps of 16, with red repeated at 100 so the cycle
                    // joins up.
                    list_Color.Clear();
                    list_Color.Insert(0, new Class_PerKey.ColorBlock { Position = 0, R = 255, G = 0, B = 0 });
                    list_Color.Insert(1, new Class_PerKey.ColorBlock { Position = 16, R = 255, G = 255, B = 0 });
                    list_Color.Insert(2, new Class_PerKey.ColorBlock { Position = 32, R = 0, G = 255, B = 0 });
                    list_Color.Insert(3, new Class_PerKey.ColorBlock { Position = 48, R = 0, G = 255, B = 255 });
                    list_Color.Insert(4, new Class_PerKey.ColorBlock { Position = 64, R = 0, G = 0, B = 255 });
                    list_Color.Insert(5, new Class_PerKey.ColorBlock { Position = 80, R = 255, G = 0, B = 255 });
                    list_Color.Insert(6, new Class_PerKey.ColorBlock { Position = 100, R = 255, G = 0, B = 0 });
                    break;
            }
        }

        /// <summary>
        /// Turns the stored speed level 0, 1 or 2 into Slider_Period, each step giving a shorter
        /// period. For StarLight, Firework and Laser the period is fixed and the level goes into
        /// PerKey_WaveMode_Value instead. Any other level leaves the fields as they were.
        /// </summary>
        private void Set_LightSpeed_Value(int PerKey_PartIndex, int index_Style, UC_Mystic_Light.DeviceSetting Temp_DeviceSeting)
        {
            switch (Temp_DeviceSeting.StyleData[index_Style].Style)
            {
                case UC_Mystic_Light.EnumStyle.Wave:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: Slider_Period = 8.0; break;
                        case 1: Slider_Period = 5.0; break;
                        case 2: Slider_Period = 3.0; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.Disco:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: Slider_Period = 3.0; break;
                        case 1: Slider_Period = 2.0; break;
                        case 2: Slider_Period = 1.0; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.StarLight:
                    Slider_Period = 3.0;
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: PerKey_WaveMode_Value = 5; break;
                        case 1: PerKey_WaveMode_Value = 3; break;
                        case 2: PerKey_WaveMode_Value = 1; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.Firework:
                    Slider_Period = 4.0;
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: PerKey_WaveMode_Value = 13; break;
                        case 1: PerKey_WaveMode_Value = 10; break;
                        case 2: PerKey_WaveMode_Value = 7; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.Laser:
                    Slider_Period = 1.3;
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: PerKey_WaveMode_Value = 6; break;
                        case 1: PerKey_WaveMode_Value = 4; break;
                        case 2: PerKey_WaveMode_Value = 2; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.Reactive:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: Slider_Period = 5.0; break;
                        case 1: Slider_Period = 3.0; break;
                        case 2: Slider_Period = 1.0; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.Ripple:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: Slider_Period = 4.0; break;
                        case 1: Slider_Period = 3.0; break;
                        case 2: Slider_Period = 2.0; break;
                    }
                    break;
                case UC_Mystic_Light.EnumStyle.Comet:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: Slider_Period = 2.3; break;
                        case 1: Slider_Period = 1.7; break;
                        case 2: Slider_Period = 0.8; break;
                    }
                    break;
                // Covers Breath and ColorCycle as called from PerKey_SetEffect: periods 12, 8 and
                // 4.
                default:
                    switch (Temp_DeviceSeting.StyleData[index_Style].Speed)
                    {
                        case 0: Slider_Period = 12.0; break;
                        case 1: Slider_Period = 8.0; break;
                        case 2: Slider_Period = 4.0; break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps stored direction 0-3 onto a key center in 0-100 coordinates. Directions 0 and 1
        /// center on the Y=0 and Y=100 edges at X=50, with wave mode 2. Directions 2 and 3 center
        /// on the X=0 and X=100 edges at Y=50, with wave mode 1. PerKey_WaveDirection_Value is 0 in
        /// all four, and any other value changes nothing.
        /// </summary>
        private void Set_Direction_Value(int PerKey_PartIndex, int index_Style, UC_Mystic_Light.DeviceSetting Temp_DeviceSeting)
        {
            switch (Temp_DeviceSeting.StyleData[index_Style].Direction)
            {
                case 0:
                    PerKey_KeyCenter_X_Value = 50.0;
                    PerKey_KeyCenter_Y_Value = 0.0;
                    PerKey_WaveDirection_Value = 0;
                    PerKey_WaveMode_Value = 2;
                    break;
                case 1:
                    PerKey_KeyCenter_X_Value = 50.0;
                    PerKey_KeyCenter_Y_Value = 100.0;
                    PerKey_WaveDirection_Value = 0;
                    PerKey_WaveMode_Value = 2;
                    break;
                case 2:
                    PerKey_KeyCenter_X_Value = 0.0;
                    PerKey_KeyCenter_Y_Value = 50.0;
                    PerKey_WaveDirection_Value = 0;
                    PerKey_WaveMode_Value = 1;
                    break;
                case 3:
                    PerKey_KeyCenter_X_Value = 100.0;
                    PerKey_KeyCenter_Y_Value = 50.0;
                    PerKey_WaveDirection_Value = 0;
                    PerKey_WaveMode_Value = 1;
                    break;
            }
        }
    }
}
