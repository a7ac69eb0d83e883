/*
 * These ProfileFunction members look up and persist per-device LED style settings in the shared
 * profile object, and keep a separate list of voice-effect items. A lookup walks from a 1-based
 * profile index (0 means the default profile) to a DeviceSetting matched by DeviceName, then to a
 * StyleSetting matched by StyleIndex. The check methods pass the positions they find to
 * LoadProfileData. SaveProfile_Voicemod stores the selected voice item's style and palette color
 * in profile.VoicemodProfileData and writes the whole profile to SavePath + SaveName.
 * SaveProfile_VoicemodItems writes item names and icons to SavePath + voicemodSaveName, which
 * LoadProfile_VoicemodIcon reads back into voicemodProfile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using CS_CommonAPI;

namespace UC_Mystic_Light
{
    public partial class ProfileFunction
    {
        /// <summary>
        /// 取得設定檔目前拖曳區段設定的偵錯資訊
        /// </summary>
        /// <param name="current_profile_index"></param>
        /// <param name="main_device"></param>
        /// <returns></returns>
        public List<StyleSetting> LoadProfileSettingData(int current_profile_index,string main_device)
        {
            // Stays null when the device is not found or any step throws, for example an index of
            // 0 or one past the end of ProfileData, or a null DeviceData; callers must handle a
            // null result.
            List<StyleSetting> rtVal = null;
            try
            {
                int findDevIndex = -1;
                // The caller's index is 1-based, so profile 1 is ProfileData[0].
                findDevIndex = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_device));
                
                if (findDevIndex > -1)
                {
                    // Returns the profile's own StyleData list rather than a copy, so changes made
                    // by the caller change the loaded profile.
                    rtVal = profile.ProfileData[current_profile_index - 1].DeviceData[findDevIndex].StyleData;
                }
            }
            catch
            {

            }

            return rtVal;
        }


        /// <summary>
        /// 檢查目前設定檔是否有記錄此次狀態
        /// </summary>
        /// <returns></returns>
        public bool CheckProfile(string DeviceID, bool bProfileChange = false)
        {
            try
            {
                // Calls LoadProfile(1) before any lookup, unlike CheckProfile_noLoadProfile, which
                // works on whatever profile is already in memory.
                LoadProfile(1);

                int findStyleIndex = -1;
                int findDevIndex = -1;

                int current_profile_index= MainData.main_window.CurrentProfileIndex;
                
                if (current_profile_index == 0)
                {
                    return true; //* For Support Default Profile，設定 Index=0 時，維持目前執行中的LED狀態
                }

                // A profile with no DeviceData list is treated like one where the device is
                // missing.
                if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                {
                    findDevIndex = -1;
                }
                else
                {
                    findDevIndex = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID));
                }

                // When the device has no record, bRdbProfileLoadFlag decides the result: false
                // gives false; when it is set, a profile change gives false and any other call
                // gives true.
                if (findDevIndex.Equals(-1))
                {
                    if (MainData.main_window.bRdbProfileLoadFlag == false)
                    {
                        return false;
                    }
                    else
                    {
                        if (bProfileChange) return false;
                        else return true;
                    }
                }

                // The style is matched by its StyleIndex value, which is the main window's
                // CurrentStyleIndex, and not by its position in the list.
                findStyleIndex = profile.ProfileData[current_profile_index - 1].DeviceData[findDevIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.main_window.CurrentStyleIndex));

                if (findStyleIndex.Equals(-1))
                {
                    if (MainData.main_window.bRdbProfileLoadFlag == false)
                    {
                        return false;
                    }
                    else
                    {
                        if (bProfileChange) return false;
                        else return true;
                    }
                }

                // Parts whose ItemType is "M03" get true without any stored data being applied;
                // every other part loads the found device and style.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType != "M03")
                {
                    // The profile index is passed 0-based here, alongside the list positions just
                    // found.
                    LoadProfileData(MainData.main_window.CurrentPartIndex, current_profile_index - 1, findDevIndex, findStyleIndex);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, such as a current index past the end of ProfileData or a null
                // StyleData, is logged and reported as false.
                MainData.LogMessage.WriteErrLog("CheckProfile Fail:"+ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same lookup as CheckProfile without reloading the profile first and without the
        /// bRdbProfileLoadFlag rule: a missing device or style always gives false.
        /// </summary>
        public bool CheckProfile_noLoadProfile(string DeviceID)
        {
            try
            {
                int findStyleIndex = -1;
                int findDevIndex = -1;

                int current_profile_index = MainData.main_window.CurrentProfileIndex;

                if (current_profile_index == 0)
                {
                    return true; //* For Support Default Profile，設定 Index=0 時，維持目前執行中的LED狀態
                }

                if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                {
                    findDevIndex = -1;
                }
                else
                {
                    findDevIndex = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID));
                }

                // A null DeviceData list also ends here, because findDevIndex stays -1.
                if (findDevIndex.Equals(-1))
                {
                    return false;
                }
                
                findStyleIndex = profile.ProfileData[current_profile_index - 1].DeviceData[findDevIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.main_window.CurrentStyleIndex));

                if (findStyleIndex.Equals(-1))
                {
                    return false;
                }

                // As in CheckProfile, "M03" parts return true without loading stored data.
                if (MainData.List_PartItem[MainData.main_window.CurrentPartIndex].ItemType != "M03")
                {
                    LoadProfileData(MainData.main_window.CurrentPartIndex, current_profile_index - 1, findDevIndex, findStyleIndex);
                }

                return true;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("CheckProfile Fail:" + ex.ToString());
                return false;
            }
        }

        #region Voicemod Profile
        public void LoadProfile_VoicemodIcon()
        {
            // Does nothing until the main profile and its ProfileData are loaded.
            if (profile == null) return;

            if (profile.ProfileData == null) return;
            try
            {
                string jstr = string.Empty;

                // When the items file is missing, the current in-memory voicemodProfile is written
                // out to create it; otherwise the file replaces voicemodProfile. Any exception is
                // swallowed, which leaves voicemodProfile as it was.
                if (!File.Exists(SavePath + voicemodSaveName))
                {
                    jstr = EX_JSON.JSONSerializer(voicemodProfile);

                    using (StreamWriter sw = new StreamWriter(SavePath + voicemodSaveName, false))
                    {
                        sw.WriteLine(jstr);
                    }
                }
                else
                {
                    using (StreamReader sr = new StreamReader(SavePath + voicemodSaveName))
                    {
                        jstr = sr.ReadToEnd();
                        voicemodProfile = EX_JSON.JSONDeSerializer<VoicemodItemsProfileClass>(jstr);
                    }
                }
            }
            catch
            {

            }
        }

        public void SaveProfile_Voicemod()
        {
            if (profile == null) return;

            if (profile.ProfileData == null) return;

            // A new VoicemodProfileSetting starts with CurrentItem -1, meaning no item is selected
            // yet.
            if (profile.VoicemodProfileData == null)
            {
                profile.VoicemodProfileData = new VoicemodProfileSetting()
                {
                    DeviceData = new List<DeviceSetting>(),
                    CurrentItem = -1
                };
            }
            // Nothing is updated or saved while the voice item list is null or empty.
            if (MainData.Panel_VoiceMod.list_VoicemodImage != null && MainData.Panel_VoiceMod.list_VoicemodImage.Count > 0)
            {
                // Copies each favorite color swatch into profile.FavoriteColor at the same
                // position; a swatch whose Fill is not a SolidColorBrush, or a position past the
                // end of FavoriteColor, is skipped by the catch.
                for (int i = 0; i < MainData.main_window.listFavoriteColors.Count; i++)
                {
                    try
                    {
                        System.Windows.Media.Color c = ((System.Windows.Media.SolidColorBrush)MainData.main_window.listFavoriteColors[i].Fill).Color;
                        profile.FavoriteColor[i].ColorR = c.R;
                        profile.FavoriteColor[i].ColorG = c.G;
                        profile.FavoriteColor[i].ColorB = c.B;
                    }
                    catch
                    {

                    }
                }

                int findDataIndex = -1;
                int findStyleIndex = -1;

                findDataIndex = -1;
                findStyleIndex = -1;

                // A null DeviceData is replaced by an empty list, and findDataIndex stays -1, so
                // the new-entry branch below runs.
                if (profile.VoicemodProfileData.DeviceData == null)
                {
                    profile.VoicemodProfileData.DeviceData = new List<DeviceSetting>();
                }
                else
                {
                    // Voice items are keyed by the text of the selected item's label, which is
                    // stored as DeviceName.
                    findDataIndex = profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(MainData.Panel_VoiceMod.list_VoicemodImage[MainData.Panel_VoiceMod.CurrentVoicemod].lblName.Text));
                }
                
                if (findDataIndex.Equals(-1))
                {
                    findDataIndex = 0;
                    findStyleIndex = 0;

                    // The new entry holds one style for the current all-sync style index, with a
                    // single color taken from the palette's current RGB.
                    DeviceSetting _setting = new DeviceSetting()
                    {
                        DeviceName = MainData.Panel_VoiceMod.list_VoicemodImage[MainData.Panel_VoiceMod.CurrentVoicemod].lblName.Text,
                        StyleSelectIndex = MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex,
                        StyleData= new List<StyleSetting>()
                        {
                            new StyleSetting()
                            {
                                StyleIndex=MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex,
                                Color=new List<ColorSetting>()
                                {
                                    new ColorSetting() { ColorR=MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[0], ColorG = MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[1], ColorB=MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[2] }
                                }
                            }
                        }
                    };

                    profile.VoicemodProfileData.DeviceData.Add(_setting);

                    // Finds the appended entry by name. If an earlier entry already had the same
                    // name, this finds that earlier entry instead, and CurrentItem points to it.
                    findDataIndex = profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(_setting.DeviceName));

                    profile.VoicemodProfileData.CurrentItem = findDataIndex;
                }
                else
                {
                    profile.VoicemodProfileData.DeviceData[findDataIndex].StyleSelectIndex = MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex;
                    profile.VoicemodProfileData.CurrentItem = findDataIndex;

                    // The selected device entry always gets its StyleSelectIndex and CurrentItem
                    // updated; its stored styles are then checked for the current all-sync style.
                    findStyleIndex = profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex));

                    if (findStyleIndex.Equals(-1))
                    {
                        findStyleIndex = 0;
                        StyleSetting _setting = new StyleSetting()
                        {
                            StyleIndex = MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex,
                            Color = new List<ColorSetting>()
                            {
                                new ColorSetting() { ColorR=MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[0], ColorG = MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[1], ColorB=MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[2] }
                            }
                        };

                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData.Add(_setting);
                        // Keeps StyleData ordered by StyleIndex. Inserting style 2 into [0, 3]
                        // gives [0, 2, 3], so the search below must run again and finds position
                        // 1.
                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData.Sort((x, y) => x.StyleIndex.CompareTo(y.StyleIndex));

                        findStyleIndex = profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex));
                    }
                    else
                    {
                        // An existing style keeps one color: only Color[0] is overwritten, and
                        // Extension is cleared.
                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData[findStyleIndex].StyleIndex = MainData.Panel_VoiceMod.CurrentAllSyncStyleIndex;
                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData[findStyleIndex].Color[0].ColorR = MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[0];
                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData[findStyleIndex].Color[0].ColorG = MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[1];
                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData[findStyleIndex].Color[0].ColorB = MainData.Panel_VoiceMod.ColorPalette.GetCurrentRGB[2];
                        profile.VoicemodProfileData.DeviceData[findDataIndex].StyleData[findStyleIndex].Extension = null;
                    }
                }

                // Only the exact registry string "True" enables the effect; any other value,
                // including a missing one, stores false.
                profile.VoicemodProfileData.VoicemodEnable = MainData.GetRegKey("LED", "VoicemodEnable") == "True";

                // Writes the whole profile, not just the voice data, and overwrites SavePath +
                // SaveName.
                string jstr = EX_JSON.JSONSerializer(profile);

                using (StreamWriter sw = new StreamWriter(SavePath + SaveName, false))
                {
                    sw.WriteLine(jstr);
                }
            }
        }

        public System.Windows.Media.Color GetProfile_VoicemodColor(int deviceDataIndex, int styleSelectIndex)
        {
            System.Windows.Media.Color Color_RGB = new System.Windows.Media.Color();

            // Red (255, 0, 0) is returned whenever the stored color cannot be read.
            Color_RGB = System.Windows.Media.Color.FromRgb(255, 0, 0);

            // Returns red without a lookup when the profile or its ProfileData is not loaded.
            if (profile == null) return Color_RGB;

            if (profile.ProfileData == null) return Color_RGB;

            try
            {
                // styleSelectIndex is used as a list position in StyleData, not as a StyleIndex
                // value. A null VoicemodProfileData or an index out of range throws and falls back
                // to red.
                Color_RGB = System.Windows.Media.Color.FromRgb(
                        (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorR,
                        (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorG,
                        (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorB);

            }
            catch
            {

            }

            return Color_RGB;
        }

        public void SaveProfile_VoicemodItems()
        {
            // Unlike SaveProfile_Voicemod, this method does not check that profile itself is
            // loaded, and does not set CurrentItem on a new VoicemodProfileSetting.
            if (profile.VoicemodProfileData == null)
            {
                profile.VoicemodProfileData = new VoicemodProfileSetting()
                {
                    DeviceData = new List<DeviceSetting>()
                };
            }

            if (MainData.Panel_VoiceMod.list_VoicemodImage != null && MainData.Panel_VoiceMod.list_VoicemodImage.Count > 0)
            {
                // Creates the folder that will hold the items file, so the write below can create
                // the file.
                if (!Directory.Exists(Directory.GetParent(SavePath + voicemodSaveName).FullName))
                {
                    Directory.CreateDirectory(Directory.GetParent(SavePath + voicemodSaveName).FullName);
                }

                // The item list is rebuilt from scratch each time, so items no longer shown in the
                // panel are dropped from the file.
                voicemodProfile = new VoicemodItemsProfileClass();
                voicemodProfile.VoicemodItems = new List<VoicemodItemData>();

                for (int i = 0; i < MainData.Panel_VoiceMod.list_VoicemodImage.Count; i++)
                {
                    try
                    {
                        VoicemodItemData _itemSetting = new VoicemodItemData();

                        _itemSetting.Name = MainData.Panel_VoiceMod.list_VoicemodImage[i].lblName.Text;
                        // The icon comes from initialBitmap at the same position as the label; an
                        // item whose position has no bitmap throws and is left out of the list.
                        _itemSetting.Icon = MainData.Panel_VoiceMod.initialBitmap[i];

                        voicemodProfile.VoicemodItems.Add(_itemSetting);
                    }
                    catch
                    {

                    }
                }

                // Overwrites the items file that LoadProfile_VoicemodIcon reads back into
                // voicemodProfile.
                string jstr = EX_JSON.JSONSerializer(voicemodProfile);

                using (StreamWriter sw = new StreamWriter(SavePath + voicemodSaveName, false))
                {
                    sw.WriteLine(jstr);
                }
            }
        }

        #endregion
    }
}
