using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace UC_Mystic_Light
{
    public partial class ProfileFunction
    {
        public ProfileClass profile;
        public VoicemodItemsProfileClass voicemodProfile;

        public void Init()
        {
            // The parent folder of the save file must exist before any StreamWriter opens it.
            if (!Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
            {
                Directory.CreateDirectory(Directory.GetParent(SavePath + SaveName).FullName);
            }

            profile = new ProfileClass();
            profile.ProfileData = new List<ProfileSetting>();
            profile.FavoriteColor = new List<ColorSetting>()
            {
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
            };

            // Three empty profile slots, so indexes 0 to 2 are valid.
            profile.ProfileData = new List<ProfileSetting>()
            {
                new ProfileSetting(),
                new ProfileSetting(),
                new ProfileSetting(),
            };

            profile.VoicemodProfileData = new VoicemodProfileSetting()
            {
                DeviceData = new List<DeviceSetting>(),
                CurrentItem = -1
            };
        }
        public void LoadProfile(int current_profile_index = 1)
        {
            try
            {
                // A missing or partial profile means the file on disk is not trusted; it is
                // deleted so the freshly built defaults get written out below.
                if (profile == null || profile.ProfileData == null)
                {
                    if (Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
                    {
                        File.Delete(SavePath + SaveName);
                    }

                    Init();
                    MainData.LogMessage.WriteErrLog("LoadProfile profile Null");
                }
                string data = string.Empty;

                if (!File.Exists(SavePath + SaveName))
                {
                    // First run, or after the delete above: the defaults are written out and kept
                    // in memory instead of being read back.
                    data = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(profile);
                    using (StreamWriter outputFile = new StreamWriter(SavePath + SaveName, false))
                    {
                        outputFile.WriteLine(data);
                    }
                }
                else
                {
                    using (StreamReader JSONFile = new StreamReader(SavePath + SaveName))
                    {
                        data = JSONFile.ReadToEnd();
                        // The deserialized object replaces the in-memory profile entirely,
                        // including any defaults built by Init.
                        profile = CS_CommonAPI.EX_JSON.JSONDeSerializer<ProfileClass>(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so profile may stay as it was before the call.
                MainData.LogMessage.WriteErrLog("LoadProfile Fail:" + ex);
            }
        }
        // Another version of SaveProfile; the one in ProfileFunction.ProfileSave.cs (every part's state) is built.
#if OTHER_VERSION
        public void SaveProfile(int current_profile_index, bool HotkeySave = false)
        {
            // Queued rather than run, so the caller returns before the file is written; a later
            // read may still see the old contents.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Indexing throws if current_profile_index is not below ProfileData.Count; with
                // Init's defaults only 0 to 2 are valid.
                if (profile.ProfileData[current_profile_index] == null)
                {
                    profile.ProfileData[current_profile_index] = new ProfileSetting();
                }
                if (profile.FavoriteColor == null)
                {
                    profile.FavoriteColor = new List<ColorSetting>()
                    {
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                                new ColorSetting(){ ColorR = 188, ColorG = 192, ColorB = 201 },
                    };
                }

                ProfileClass.RGBProfile?.UpdateProfileData(current_profile_index);
                profile.ProfileData[current_profile_index].ProductName = MainData.mSensi.productName;

                // Replaces the list kept in the profile with the one held by mSensi, so the
                // defaults filled in above are overwritten whenever that value is set.
                profile.FavoriteColor = MainData.mSensi.favoriteColor;

                string data = string.Empty;

                data = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(profile);
                // false overwrites the whole file rather than appending.
                using (StreamWriter outputFile = new StreamWriter(SavePath + SaveName, false))
                {
                    outputFile.WriteLine(data);
                }
            }));
        }
#endif
    }
}
