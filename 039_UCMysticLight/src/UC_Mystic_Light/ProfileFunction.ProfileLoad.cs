/*
 * Copies one saved style entry into the part item at MainData.List_PartItem[PartItem], so the part
 * item takes the profile's style index, effect, mode, speed, brightness and first colour. The
 * entry is found in profile.ProfileData by profile, device and style index. It then switches on
 * that part item's MainDevice string and writes device-specific settings into static fields. These
 * are direction and fade-out values on Multimedia and, for the Customize style, per-key tables,
 * per-zone lists or picked colours on the device classes. The style tests in the switch read
 * Style[StyleSelectIndex] after StyleSelectIndex has just been taken from the profile, so they
 * follow the loaded style rather than the earlier selection. Any exception is logged and
 * swallowed, and values written before the failing step stay in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Markup;


using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Media;

using System.Management;
using System.Timers;


namespace UC_Mystic_Light
{
    public partial class ProfileFunction
    {
        /// <summary>
        /// 呼叫json裡指定的style和設定檔資料到主應用程式裡
        /// </summary>
        /// <param name="PartItem"></param>
        /// <param name="current_profile_index"></param>
        /// <param name="device_index"></param>
        /// <param name="style_index"></param>
        public void LoadProfileData(int PartItem, int current_profile_index, int device_index, int style_index)
        {
            // No index is range-checked. An index past the end of List_PartItem, ProfileData,
            // DeviceData, StyleData or Style throws and lands in the catch at the end, and nothing
            // is returned to signal the failure.
            try
            {
                /* 共用設定 */
                MainData.List_PartItem[PartItem].StyleSelectIndex = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].StyleIndex;

                // LEDEffect and RGBMode are copied for every device, including device strings the
                // switch does not list.
                MainData.List_PartItem[PartItem].LEDEffect = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].LEDEffect;
                MainData.List_PartItem[PartItem].RGBMode = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].RGBMode;

                // Only slot 1 of Speed and of Brightness is written; the other slots keep their
                // previous values. For the device case that tests Trailing styles, Speed[1] is
                // overwritten again further down.
                MainData.List_PartItem[PartItem].Speed[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Speed;
                MainData.List_PartItem[PartItem].Brightness[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Brightness;

                // A null Color list skips the colour copy and keeps the part item's previous RGB
                // bytes. A non-null but empty list still throws on Color[0]; the outer catch logs
                // that, and the settings above stay applied.
                if (profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color != null)
                {
                    // Only the first colour entry is used here. Its red, green and blue go to
                    // bytes 0 to 2 of RGBValue, which must already hold at least three bytes, and
                    // the explicit byte cast narrows each channel.
                    MainData.List_PartItem[PartItem].RGBValue[0] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorR;
                    MainData.List_PartItem[PartItem].RGBValue[1] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorG;
                    MainData.List_PartItem[PartItem].RGBValue[2] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorB;
                }//if


                // The match is an exact, case-sensitive string comparison. A device string not
                // listed falls out of the switch with only the shared settings above applied.
                switch (MainData.List_PartItem[PartItem].MainDevice)
                {
                    // In this case Customize is the only style that leaves
                    // Multimedia.GK41_Direction and GK41_Fadeout untouched. Every other style
                    // outside the two groups below clears both to 0.
                    case "VID_0DB0&PID_0B41":

                        // These three styles take their direction from the profile, while the GK41
                        // fade-out keeps whatever value it had before.
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            // The direction is copied straight from the saved style entry with no
                            // range check.
                            Multimedia.GK41_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            // For this second group both the direction and the fade-out come from
                            // the saved style entry.
                            Multimedia.GK41_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK41_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] != EnumStyle.Customize)
                        {/* 方向鍵關閉 */
                            Multimedia.GK41_Direction = 0;
                            Multimedia.GK41_Fadeout = 0;
                        }//if

                        // This runs for every style, after the direction handling. String.Contains
                        // is an ordinal, case-sensitive search, so only a ShowName holding "Side"
                        // with that exact casing picks up Color2Index as the current side colour,
                        // narrowed to a byte.
                        if (MainData.List_PartItem[PartItem].ShowName.Contains("Side"))
                        {
                            Multimedia.Device_GK41.CurrentSideColor = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color2Index;
                        }

                        break;
                    // Two device strings share this branch and the same GK41Lite statics.
                    case "VID_0DB0&PID_0B4A":
                    case "VID_0DB0&PID_3C16":
                        // The style grouping matches the previous case, but here Customize loads a
                        // per-key colour table. Customize does not clear GK41Lite_Direction or
                        // GK41Lite_Fadeout.
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GK41Lite_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GK41Lite_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK41Lite_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            // Extension is turned to text and split on commas into a flat list
                            // with four fields per key. A null Extension throws here and goes to
                            // the outer catch, not the inner one below.
                            string[] temp = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString().Split(',');
                            // The empty catch makes the table load best-effort. A missing field or
                            // a field that is not a valid unsigned number stops the loop: keys
                            // already written keep their new values, the rest keep their old ones,
                            // and no log entry is made.
                            try
                            {
                                // The table is chosen by the static Class_GK41Lite.Language, and
                                // US and KR share one table. A language other than US, KR, EU or
                                // JP loads nothing.
                                if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.US || Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.KR)
                                {
                                    // 104 keys at four fields each need at least 416 values in
                                    // Extension; any extra values are ignored.
                                    for (uint i = 0; i < 104; i++)
                                    {
                                        // Key i reads fields i*4 to i*4+3 into columns 1 to 4, so
                                        // for i = 2 that is temp[8] to temp[11]. Column 0 of each
                                        // row is never written here.
                                        Class_GK41Lite.GK41LP_US[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK41Lite.GK41LP_US[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK41Lite.GK41LP_US[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK41Lite.GK41LP_US[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);
                                    }//for
                                }
                                else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.EU)
                                {
                                    // 105 keys at four fields each need at least 420 values.
                                    for (uint i = 0; i < 105; i++)
                                    {
                                        Class_GK41Lite.GK41LP_EU[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK41Lite.GK41LP_EU[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK41Lite.GK41LP_EU[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK41Lite.GK41LP_EU[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);
                                    }//for
                                }
                                else if (Class_GK41Lite.Language == Class_GK41Lite.EnumLanguage.JP)
                                {
                                    // 109 keys at four fields each need at least 436 values.
                                    for (uint i = 0; i < 109; i++)
                                    {
                                        Class_GK41Lite.GK41LP_JP[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK41Lite.GK41LP_JP[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK41Lite.GK41LP_JP[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK41Lite.GK41LP_JP[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);

                                    }//for
                                }//if
                            }
                            catch { }

                        }
                        else
                        {/* 方向鍵關閉 */
                            // Any style outside both groups and Customize clears the GK41Lite
                            // direction and fade-out.
                            Multimedia.GK41Lite_Direction = 0;
                            Multimedia.GK41Lite_Fadeout = 0;
                        }//if
                        break;
                    // This case has the same two style groups. Its Customize branch assigns
                    // nothing, so direction and fade-out keep their previous values, and any other
                    // style resets both GK50LP statics to 0.
                    case "VID_0DB0&PID_0B5A":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                             MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                        MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GK50LP_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                        MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                        MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GK50LP_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK50LP_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GK50LP_Direction = 0;
                            Multimedia.GK50LP_Fadeout = 0;
                        }//if
                        break;
                    // This case uses the same grouping and Customize handling as the case above,
                    // applied to the GK50E statics.
                    case "VID_0DB0&PID_0B5B":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                               MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                              MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GK50E_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                        MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                        MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GK50E_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK50E_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GK50E_Direction = 0;
                            Multimedia.GK50E_Fadeout = 0;
                        }//if
                        break;
                    // This case uses the same grouping and Customize handling, applied to the
                    // GK50LP_TKL statics.
                    case "VID_0DB0&PID_0B5C":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GK50LP_TKL_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GK50LP_TKL_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK50LP_TKL_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GK50LP_TKL_Direction = 0;
                            Multimedia.GK50LP_TKL_Fadeout = 0;
                        }//if
                        break;
                    // This case uses the same grouping for the GK50E_TKL statics. Customize loads
                    // a per-key table from Extension in the same comma-separated,
                    // four-fields-per-key layout as the GK41Lite case.
                    case "VID_0DB0&PID_0B5D":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GK50E_TKL_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GK50E_TKL_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK50E_TKL_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            string[] temp = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString().Split(',');
                            // As in the GK41Lite case, a short or non-numeric field list stops the
                            // load part way through, with no log entry.
                            try
                            {
                                // Unlike the GK41Lite case, a language other than US, KR, EU or JP
                                // does not skip the load: the final else falls back to the US
                                // table.
                                if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.US || Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.KR)
                                {
                                    // 87 keys at four fields each need at least 348 values.
                                    for (uint i = 0; i < 87; i++)
                                    {
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);
                                    }//for
                                }
                                else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.EU)
                                {
                                    // 88 keys need at least 352 values, written into
                                    // Class_GK50ELITE_TKL.GK50LP_EU.
                                    for (uint i = 0; i < 88; i++)
                                    {
                                        Class_GK50ELITE_TKL.GK50LP_EU[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK50ELITE_TKL.GK50LP_EU[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK50ELITE_TKL.GK50LP_EU[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK50ELITE_TKL.GK50LP_EU[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);
                                    }//for
                                }
                                else if (Class_GK50ELITE_TKL.Language == Class_GK50ELITE_TKL.EnumLanguage.JP)
                                {
                                    // 91 keys need at least 364 values, written into
                                    // Class_GK50ELITE_TKL.GK50LP_JP.
                                    for (uint i = 0; i < 91; i++)
                                    {
                                        Class_GK50ELITE_TKL.GK50LP_JP[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK50ELITE_TKL.GK50LP_JP[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK50ELITE_TKL.GK50LP_JP[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK50ELITE_TKL.GK50LP_JP[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);

                                    }//for
                                }
                                else
                                {
                                    // This is the same loop as the US/KR branch, so any other
                                    // language reads the first 348 values into the US table.
                                    for (uint i = 0; i < 87; i++)
                                    {
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 1] = Convert.ToUInt32(temp[i * 4]);
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 2] = Convert.ToUInt32(temp[i * 4 + 1]);
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 3] = Convert.ToUInt32(temp[i * 4 + 2]);
                                        Class_GK50ELITE_TKL.GK50ELITE_TKL_US[i, 4] = Convert.ToUInt32(temp[i * 4 + 3]);
                                    }//for
                                }
                            }
                            catch { }

                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GK50E_TKL_Direction = 0;
                            Multimedia.GK50E_TKL_Fadeout = 0;
                        }//if
                        break;
                    // This case uses the same grouping and Customize handling as the earlier
                    // keyboard cases, for the GK71 statics.
                    case "VID_0DB0&PID_0B7A":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GK71_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GK71_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GK71_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GK71_Direction = 0;
                            Multimedia.GK71_Fadeout = 0;
                        }//if
                        break;
                    // This case uses the same grouping and Customize handling, for the STRIKE600
                    // statics.
                    case "VID_0DB0&PID_CBB6":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Reactive)
                        {/* 方向鍵有效的項目 */
                            Multimedia.STRIKE600_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.STRIKE600_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.STRIKE600_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.STRIKE600_Direction = 0;
                            Multimedia.STRIKE600_Fadeout = 0;
                        }//if
                        break;
                    // This device groups styles differently. Ripple joins Wave and Whirlpool in
                    // the direction-only group, Reactive is not tested, and only Radar and Horizon
                    // carry a fade-out, so a Reactive style falls through to the reset branch.
                    case "VID_0DB0&PID_0D30":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Whirlpool ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GM30_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                                MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Horizon)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GM30_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GM30_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            // Extension text is split on commas with no fixed count, and the
                            // colour array gets one byte per field, so its length follows the
                            // stored data.
                            string[] temp = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString().Split(',');
                            byte[] Color = new byte[temp.Length];
                            for (int i = 0; i < temp.Length; i++)
                            {
                                try
                                {
                                    // Each field converts on its own. A field that is not a number
                                    // or lies outside 0 to 255 becomes 0 while the others still
                                    // load; for example, "10,x,300,40" gives the bytes 10, 0, 0,
                                    // 40.
                                    Color[i] = Convert.ToByte(temp[i]);
                                }
                                catch
                                {
                                    Color[i] = 0;
                                }

                            }//for

                            // The GM30 panel on the main window is created here when none exists
                            // yet, so SetPickColor has an instance to receive the colours. An
                            // existing panel is reused.
                            if (MainData.main_window.Panel_GM30 == null)
                                MainData.main_window.Panel_GM30 = new UC_Mystic_Light.Animation_3rd.UC_Panel_GM30();
                            MainData.main_window.Panel_GM30.SetPickColor(Color);
                        }
                        else
                        {/* 方向鍵關閉 */
                            // This is the reset branch, also reached by Reactive on this device.
                            Multimedia.GM30_Direction = 0;
                            Multimedia.GM30_Fadeout = 0;
                        }//if
                        break;
                    // Here only Wave takes a direction alone, while Radar, JCORSAIR_Clock, Meteor
                    // and Ripple take both direction and fade-out. There is no Customize branch,
                    // so Customize, like every other unlisted style, clears the GM50 direction and
                    // fade-out.
                    case "VID_0DB0&PID_0D50":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GM50_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.JCORSAIR_Clock ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Meteor ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Ripple)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GM50_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GM50_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GM50_Direction = 0;
                            Multimedia.GM50_Fadeout = 0;
                        }//if
                        break;
                    // On this device only Wave and Radar carry a direction. Customize replaces
                    // Class_GM51.List_ZoneData with what JSONDeSerializer builds from the
                    // Extension text, and every other style clears direction and fade-out.
                    case "VID_0DB0&PID_0D51":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GM51_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GM51_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GM51_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            // This branch replaces the zone data as a whole and leaves
                            // GM51_Direction and GM51_Fadeout untouched. A null Extension throws
                            // and goes to the outer catch.
                            Class_GM51.List_ZoneData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Class_GM51.ZoneData>((profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension).ToString());
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GM51_Direction = 0;
                            Multimedia.GM51_Fadeout = 0;
                        }//if
                        break;
                    // This case follows the same pattern as the one above, with the GM51W statics
                    // and Class_GM51W zone data.
                    case "VID_0DB0&PID_0D5B":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {/* 方向鍵有效的項目 */
                            Multimedia.GM51W_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.GM51W_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GM51W_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            Class_GM51W.List_ZoneData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Class_GM51W.ZoneData>((profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension).ToString());
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.GM51W_Direction = 0;
                            Multimedia.GM51W_Fadeout = 0;
                        }//if
                        break;
                    // This case follows the same pattern, for the VERSA300Elite statics and
                    // Class_VERSA300Elite zone data.
                    case "VID_0DB0&PID_87CF":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {/* 方向鍵有效的項目 */
                            Multimedia.VERSA300Elite_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.VERSA300Elite_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.VERSA300Elite_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            Class_VERSA300Elite.List_ZoneData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Class_VERSA300Elite.ZoneData>((profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension).ToString());
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.VERSA300Elite_Direction = 0;
                            Multimedia.VERSA300Elite_Fadeout = 0;
                        }//if
                        break;
                    // This case follows the same pattern, for the VERSA_WIRELESS_MLG_EDITION
                    // statics and zone data.
                    case "VID_0DB0&PID_BB4B":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {/* 方向鍵有效的項目 */
                            Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar)
                        {/* 方向鍵和Fadeout有效的項目 */
                            Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            Class_VERSA_WIRELESS_MLG_EDITION.List_ZoneData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Class_VERSA_WIRELESS_MLG_EDITION.ZoneData>((profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension).ToString());
                        }
                        else
                        {/* 方向鍵關閉 */
                            Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction = 0;
                            Multimedia.VERSA_WIRELESS_MLG_EDITION_Fadeout = 0;
                        }//if
                        break;
                    case "VID_04D9&PID_A31C":
                        // This runs for every style, before any style test, so the custom colour
                        // text in Extension reaches Device_M99Pro even when the saved style is not
                        // the custom one. No direction or fade-out is set for this device, and a
                        // null Extension throws into the outer catch.
                        Multimedia.Device_M99Pro.SetCustColor(profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString());
                        // For the two trailing styles, the Speed[1] value copied at the top is
                        // overwritten with FadeOut minus 1; a stored FadeOut of 3 gives Speed[1] =
                        // 2. Every other style keeps the Speed value from the profile.
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Trailing ||
                            MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.CyclicTrailing
                            )
                        {
                            MainData.List_PartItem[PartItem].Speed[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut - 1;
                        }
                        break;
                    // Three device strings share this branch and Multimedia.Device_Liberator.
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                    case "VID_0DB0&PID_EA38":
                        // RGBValue is replaced with a new six-byte array, so the three bytes
                        // copied at the top are rewritten from Color[0], and Color[1] fills bytes
                        // 3 to 5. This branch does not test Color for null and needs at least two
                        // entries; otherwise the exception reaches the outer catch with RGBValue
                        // left as the zero-filled array.
                        MainData.List_PartItem[PartItem].RGBValue = new byte[6];
                        MainData.List_PartItem[PartItem].RGBValue[0] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorR;
                        MainData.List_PartItem[PartItem].RGBValue[1] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorG;
                        MainData.List_PartItem[PartItem].RGBValue[2] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorB;
                        MainData.List_PartItem[PartItem].RGBValue[3] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[1].ColorR;
                        MainData.List_PartItem[PartItem].RGBValue[4] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[1].ColorG;
                        MainData.List_PartItem[PartItem].RGBValue[5] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[1].ColorB;

                        // The direction goes into ledSetting for every style, not only for the
                        // directional ones.
                        Multimedia.Device_Liberator.ledSetting.direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;

                        // Customize loads per-zone settings for the current profile slot, and
                        // other styles leave the zone lists unchanged.
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            string listString = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString();
                            // Extension holds a JSON list of zone items, stored at the current
                            // profile index of List_Profile_Zone, which must already reach that
                            // index.
                            Class_Liberator.List_Profile_Zone[current_profile_index] = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Class_Liberator.ZoneItem>>(listString);
                            // Device_Num picks which list receives the zones: a value of 1 goes to
                            // List_Profile1 and any other value to List_Profile2. The slot then
                            // refers to the same list object as List_Profile_Zone, so a later
                            // change through one is seen through the other.
                            if (Multimedia.Device_Liberator.Device_Num == 1)
                            {
                                Class_Liberator.List_Profile1[current_profile_index] = Class_Liberator.List_Profile_Zone[current_profile_index];
                            }
                            else
                            {
                                Class_Liberator.List_Profile2[current_profile_index] = Class_Liberator.List_Profile_Zone[current_profile_index];
                            }
                            // The zone 1 and zone 2 styles come from the first and second zone
                            // items, so the JSON list needs at least two items. Each
                            // StyleSelectedIndex is narrowed to a byte.
                            Multimedia.Device_Liberator.LED_Zone1_Style = (byte)Class_Liberator.List_Profile_Zone[current_profile_index][0].StyleSelectedIndex;
                            Multimedia.Device_Liberator.LED_Zone2_Style = (byte)Class_Liberator.List_Profile_Zone[current_profile_index][1].StyleSelectedIndex;
                        }


                        break;
                    case "VID_0DB0&PID_DDD1":
                        // As in the previous case, RGBValue becomes a new six-byte array filled
                        // from Color[0] and Color[1], so Color needs at least two entries.
                        MainData.List_PartItem[PartItem].RGBValue = new byte[6];
                        MainData.List_PartItem[PartItem].RGBValue[0] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorR;
                        MainData.List_PartItem[PartItem].RGBValue[1] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorG;
                        MainData.List_PartItem[PartItem].RGBValue[2] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorB;
                        MainData.List_PartItem[PartItem].RGBValue[3] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[1].ColorR;
                        MainData.List_PartItem[PartItem].RGBValue[4] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[1].ColorG;
                        MainData.List_PartItem[PartItem].RGBValue[5] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[1].ColorB;

                        // The gamepad's direction goes into its own ledSetting, for every
                        // style.
                        Multimedia.Device_Gamepad.ledSetting.direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;

                        // Customize stores the zone list for the current profile index. Unlike the
                        // previous case there is no device-number choice: List_Profile1 always
                        // receives it and shares the same list object.
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {/* 客制化 */
                            string listString = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString();
                            Class_Gamepad.List_Profile_Zone[current_profile_index] = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Class_Gamepad.ZoneItem>>(listString);
                            Class_Gamepad.List_Profile1[current_profile_index] = Class_Gamepad.List_Profile_Zone[current_profile_index];
                            // The first two zone items set the zone 1 and zone 2 styles, so the
                            // JSON list needs at least two items.
                            Multimedia.Device_Gamepad.LED_Zone1_Style = (byte)Class_Gamepad.List_Profile_Zone[current_profile_index][0].StyleSelectedIndex;
                            Multimedia.Device_Gamepad.LED_Zone2_Style = (byte)Class_Gamepad.List_Profile_Zone[current_profile_index][1].StyleSelectedIndex;
                        }
                        break;
                }//switch
            }
            catch (Exception ex)
            {
                // This logs the full exception text, stack trace included, and returns normally.
                // The caller gets no sign of failure, and everything assigned before the failing
                // statement stays applied.
                MainData.LogMessage.WriteErrLog("LoadProfileData Fail:" + ex.ToString());
            }
        }//LoadProfileData
    }
}//namespace
