/*
 * Keeps lighting profiles in one JSON text file and moves settings between that file, an in-memory
 * ProfileClass and the shared part-item list in MainData. Init must run first. It creates the
 * folder, builds a default profile with three empty profile slots and writes that profile only
 * when no file exists yet. LoadProfile then replaces the in-memory profile with the file's
 * content. SaveProfile copies every qualifying part item into one slot and rewrites the whole
 * file, while LoadProfileData copies one stored style back into a part item and into static
 * direction, fade and zone fields. SaveProfile takes a 1-based slot number and LoadProfileData
 * takes a 0-based one.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UC_Dynamic
{
    /// <summary>
    /// Each instance keeps its own profile object, which all methods read and replace. Only the
    /// file on disk keeps the data between runs, so anything changed in memory is lost unless
    /// SaveProfile writes it.
    /// </summary>
    public class ProfileFunction
    {
        /// <summary>
        /// Takes the first three characters of the WINDIR variable as the drive root, so
        /// "C:\Windows" gives "C:\" and the profile folder becomes a fixed tree directly under that
        /// drive. The trailing backslash lets SaveName be appended by plain concatenation.
        /// </summary>
        private string SavePath = Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + @"PELRAVEL\PELRAVEL Center\Mystic Light\Profile\";
        /// <summary>
        /// Joined to SavePath for every read and write, so all profile slots share this single
        /// file.
        /// </summary>
        private string SaveName = "Profile_v2.txt";
        /// <summary>
        /// In-memory copy of the whole file. It is null until Init runs, and each LoadProfile call
        /// replaces it with a new object.
        /// </summary>
        public ProfileClass profile;
        /// <summary>
        /// Calling this again resets the in-memory profile to defaults but leaves an existing file
        /// untouched. Unsaved in-memory changes are lost, while saved ones survive in the file.
        /// </summary>
        public void Init()
        {
            // Directory.GetParent of the full file path gives SavePath without the trailing
            // separator. CreateDirectory also creates any missing parent folders, so the whole
            // tree exists afterwards.
            if (!Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
            {
                Directory.CreateDirectory(Directory.GetParent(SavePath + SaveName).FullName);
            }
            profile = new ProfileClass();
            profile.ProfileData = new List<ProfileSetting>();
            // Eight favorite-color slots, all starting at R 188, G 192, B 201.
            profile.FavoriteColor = new List<ColorSetting>()
                {
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    },
                    new ColorSetting
                    {
                        ColorR = (188),
                        ColorG = (192),
                        ColorB = (201)
                    }
                };
            // Three empty slots. SaveProfile addresses slot n as ProfileData[n - 1], so slot
            // numbers 1 to 3 are valid there. This list replaces the empty list assigned a few
            // lines above.
            profile.ProfileData = new List<ProfileSetting>()
                {
                    new ProfileSetting
                    {
                    },
                    new ProfileSetting
                    {
                    },
                    new ProfileSetting
                    {
                    }
                };
            // Writes the defaults only on a first run. An existing file is neither read nor
            // changed here, so LoadProfile must follow to bring saved data into memory.
            if (!File.Exists(SavePath + SaveName))
            {
                // The same JSON helper serializes in SaveProfile and deserializes in LoadProfile,
                // so the file written here can be read back by LoadProfile.
                string writedata = CS_CommonAPI.EX_JSON.JSONSerializer(profile);//序列化Json
                using (StreamWriter file = new StreamWriter(SavePath + SaveName, false))
                {
                    file.WriteLine(writedata);
                }
            }
        }
        /// <summary>
        /// Requires Init (or an earlier load) to have set profile and its ProfileData; otherwise
        /// the guards below make it return without reading anything. The whole file, with every
        /// slot, is loaded at once.
        /// </summary>
        public void LoadProfile(int current_profile_index = 1)
        {
            if (profile == null)
            {
                return;
            }
            if (profile.ProfileData == null)
            {
                return;
            }
            string readdata = string.Empty;
            // StreamReader throws if the file is missing at this point. The deserialized object
            // fully replaces the previous profile, so nothing from the old in-memory object is
            // merged into it.
            using (StreamReader file = new StreamReader(SavePath + SaveName))
            {
                readdata = file.ReadToEnd();
                //反序列化Json  
                profile = CS_CommonAPI.EX_JSON.JSONDeSerializer<ProfileClass>(readdata);
            }
        }
        /// <summary>
        /// current_profile_index is 1-based, so 1 writes ProfileData[0]. Once any item qualifies, 0
        /// or a number above the slot count makes the list indexer throw
        /// ArgumentOutOfRangeException, and then the file is not rewritten. Part items are matched
        /// to stored devices by a key, and a device keeps its settings separately for each style
        /// index it has been saved with.
        /// </summary>
        public void SaveProfile(int current_profile_index)
        {
            // Returns without touching the file when Init has not run or ProfileData is null.
            if (profile == null)
            {
                return;
            }
            if (profile.ProfileData == null)
            {
                return;
            }
            // Device key for the current item. It is built differently in each branch, so items of
            // the first kind get one entry per shown name even when they share a MainDevice.
            string main_section;
            // Walks every part item in list order. The position i is also compared with the main
            // window's selected part index below, so the order of MainData.List_PartItem matters.
            for (int i = (0); i < MainData.List_PartItem.Count; i++)
            {
                // Matches "M" anywhere in ItemType and is tested first, so an item type that
                // contains both "M" and "V0" still takes this branch.
                if (MainData.List_PartItem[i].ItemType.IndexOf("M") > -1)
                {
                    #region Style Data
                    // Example: MainDevice "A" and ShowName "B" give the key "A_B".
                    main_section = MainData.List_PartItem[i].MainDevice + "_" + MainData.List_PartItem[i].ShowName;
                    int device_index = -1;
                    int style_index = -1;

                    // A null device list is created empty and device_index stays -1, which sends
                    // the item down the new-device path. Otherwise an entry with the same key is
                    // looked up.
                    if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                    {
                        profile.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                    }
                    else
                    {
                        device_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));
                    }
                    // New device: one style is built from the item's current values. Speed and
                    // brightness come from element 1 of their arrays, and the color comes from
                    // RGBValue elements 0, 1 and 2. style_index is 0 because the new list holds
                    // only that style.
                    if (device_index.Equals(-1))
                    {
                        device_index = (0);
                        style_index = (0);
                        DeviceSetting deviceSetting = new DeviceSetting();
                        deviceSetting.DeviceName = main_section;
                        deviceSetting.StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                        deviceSetting.StyleData = new List<StyleSetting>()
                            {
                                new StyleSetting
                                {
                                    StyleIndex = (MainData.List_PartItem[i].StyleSelectIndex),
                                    LEDEffect = (MainData.List_PartItem[i].LEDEffect),
                                    RGBMode =(MainData.List_PartItem[i].RGBMode),
                                    Speed = (MainData.List_PartItem[i].Speed[1]),
                                    Brightness = (MainData.List_PartItem[i].Brightness[1]),
                                    Color = new List<ColorSetting>()
                                    {
                                        new ColorSetting
                                        {
                                             ColorR =(MainData.List_PartItem[i].RGBValue[0]),
                                            ColorG = (MainData.List_PartItem[i].RGBValue[1]),
                                            ColorB = (MainData.List_PartItem[i].RGBValue[2])
                                        }
                                    }
                                }
                            };
                        // Every processed item writes the same main-window tag here, so after the
                        // loop the slot simply holds that tag.
                        profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                        profile.ProfileData[current_profile_index - 1].DeviceData.Add(deviceSetting);
                        // Points device_index at the entry just appended, replacing the 0 set
                        // above, so the per-key code below edits this entry.
                        device_index = profile.ProfileData[current_profile_index - 1].DeviceData.Count - 1;
                    }
                    else
                    {
                        profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                        profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                        // Looks for a stored style whose StyleIndex equals the item's selected
                        // style. This code adds a style only when none matches, so switching
                        // styles and saving again keeps the settings of styles that were saved
                        // earlier.
                        style_index = profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                        if (style_index.Equals(-1))
                        {
                            style_index = (0);
                            StyleSetting styleSetting = new StyleSetting()
                            {
                                StyleIndex = (MainData.List_PartItem[i].StyleSelectIndex),
                                LEDEffect = (MainData.List_PartItem[i].LEDEffect),
                                RGBMode = (MainData.List_PartItem[i].RGBMode),
                                Speed = (MainData.List_PartItem[i].Speed[1]),
                                Brightness = (MainData.List_PartItem[i].Brightness[1]),
                                Color = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = (MainData.List_PartItem[i].RGBValue[0]),
                                        ColorG = (MainData.List_PartItem[i].RGBValue[1]),
                                        ColorB = (MainData.List_PartItem[i].RGBValue[2])
                                    }
                                },
                                Extension = null
                            };
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.Add(styleSetting);
                            // The list is kept sorted by StyleIndex and searched again because
                            // sorting moves the new entry. Example: stored styles 0 and 2, new
                            // style 1 is appended at position 2, after the sort it sits at
                            // position 1, and style_index becomes 1. The 0 assigned at the start
                            // of this block only holds the place until this search.
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.Sort((x, y) => x.StyleIndex.CompareTo(y.StyleIndex));
                            style_index = profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                        }
                        else
                        {
                            // An existing style is overwritten in place. Only the first color
                            // entry is updated, so extra colors stored earlier by the Flame or
                            // CPUTemp steps remain until those steps clear the list again. Color
                            // must hold at least one entry here.
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].StyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].LEDEffect = MainData.List_PartItem[i].LEDEffect;
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].RGBMode = MainData.List_PartItem[i].RGBMode;
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Speed = MainData.List_PartItem[i].Speed[1];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Brightness = MainData.List_PartItem[i].Brightness[1];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color[0].ColorR = MainData.List_PartItem[i].RGBValue[0];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color[0].ColorG = MainData.List_PartItem[i].RGBValue[1];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color[0].ColorB = MainData.List_PartItem[i].RGBValue[2];
                            // Nothing later in this branch sets Extension, so entries saved
                            // through this branch always carry a null Extension.
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = null;
                        }
                    }
                    #endregion
                    #region Per-Key R.G.B
                    // Runs only for the item the main window has selected. The window's tag must
                    // contain this item's MainDevice, and its selected part index must equal this
                    // loop position i.
                    if (MainData.main_window.CurrentPartTag.Contains(MainData.List_PartItem[i].MainDevice) && MainData.main_window.CurrentPart_DeviceIndex.Equals(i))
                    {
                        int select_index_main = -1;
                        // Selection records are keyed by MainDevice alone, not by the combined
                        // key, so there is one record per device. SelectPart stores the selected
                        // part index, which equals i here.
                        if (profile.ProfileData[current_profile_index - 1].DeviceSelectData == null)
                        {
                            profile.ProfileData[current_profile_index - 1].DeviceSelectData = new List<DeviceSelectPart>();
                        }
                        else
                        {
                            select_index_main = profile.ProfileData[current_profile_index - 1].DeviceSelectData.FindIndex(x => x.DeviceName.Equals(MainData.List_PartItem[i].MainDevice));
                        }
                        if (select_index_main.Equals(-1))
                        {
                            DeviceSelectPart deviceSelectPart = new DeviceSelectPart()
                            {
                                DeviceName = MainData.List_PartItem[i].MainDevice,
                                SelectPart = (MainData.main_window.CurrentPart_DeviceIndex)
                            };
                            profile.ProfileData[current_profile_index - 1].DeviceSelectData.Add(deviceSelectPart);
                        }
                        else
                        {
                            profile.ProfileData[current_profile_index - 1].DeviceSelectData[select_index_main].SelectPart = (MainData.main_window.CurrentPart_DeviceIndex);
                        }
                        // Multi-color styles replace the whole color list after the single-color
                        // update above. Flame stores two colors from rows 0 and 1 of
                        // Array_MultiColorValue, and CPUTemp stores three from rows 0 to 2 of
                        // Array_CPUTempMultiColorValue. Each row is read as R, G, B at elements 0,
                        // 1 and 2. Other styles keep whatever list the earlier steps left.
                        if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Flame)
                        {
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Clear();
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Add(new ColorSetting() { ColorR = (MainData.main_window.Array_MultiColorValue[0][0]), ColorG = (MainData.main_window.Array_MultiColorValue[0][1]), ColorB = (MainData.main_window.Array_MultiColorValue[0][2]) });
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Add(new ColorSetting() { ColorR = (MainData.main_window.Array_MultiColorValue[1][0]), ColorG = (MainData.main_window.Array_MultiColorValue[1][1]), ColorB = (MainData.main_window.Array_MultiColorValue[1][2]) });
                        }
                        else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.CPUTemp)
                        {
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Clear();
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Add(new ColorSetting() { ColorR = (MainData.main_window.Array_CPUTempMultiColorValue[0][0]), ColorG = (MainData.main_window.Array_CPUTempMultiColorValue[0][1]), ColorB = (MainData.main_window.Array_CPUTempMultiColorValue[0][2]) });
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Add(new ColorSetting() { ColorR = (MainData.main_window.Array_CPUTempMultiColorValue[1][0]), ColorG = (MainData.main_window.Array_CPUTempMultiColorValue[1][1]), ColorB = (MainData.main_window.Array_CPUTempMultiColorValue[1][2]) });
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color.Add(new ColorSetting() { ColorR = (MainData.main_window.Array_CPUTempMultiColorValue[2][0]), ColorG = (MainData.main_window.Array_CPUTempMultiColorValue[2][1]), ColorB = (MainData.main_window.Array_CPUTempMultiColorValue[2][2]) });
                        }
                    }
                    #endregion
                }
                else if (MainData.List_PartItem[i].ItemType.IndexOf("V0") <= -1 && MainData.List_PartItem[i].ItemType.IndexOf("S01") <= -1)
                {
                    // Here the key is MainDevice alone, so items that share a MainDevice also
                    // share one stored device entry. The lookup-or-create steps that follow mirror
                    // the first branch.
                    main_section = MainData.List_PartItem[i].MainDevice;
                    int device_index = -1;
                    int style_index = -1;

                    if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                    {
                        profile.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                    }
                    else
                    {
                        device_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(main_section));
                    }
                    if (device_index.Equals(-1))
                    {
                        device_index = (0);
                        style_index = (0);
                        DeviceSetting deviceSetting = new DeviceSetting();
                        deviceSetting.DeviceName = main_section;
                        deviceSetting.StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                        deviceSetting.StyleData = new List<StyleSetting>()
                            {
                                new StyleSetting
                                {
                                    StyleIndex = (MainData.List_PartItem[i].StyleSelectIndex),
                                    LEDEffect = (MainData.List_PartItem[i].LEDEffect),
                                    RGBMode =(MainData.List_PartItem[i].RGBMode),
                                    Speed = (MainData.List_PartItem[i].Speed[1]),
                                    Brightness = (MainData.List_PartItem[i].Brightness[1]),
                                    Color = new List<ColorSetting>()
                                    {
                                        new ColorSetting
                                        {
                                             ColorR =(MainData.List_PartItem[i].RGBValue[0]),
                                            ColorG = (MainData.List_PartItem[i].RGBValue[1]),
                                            ColorB = (MainData.List_PartItem[i].RGBValue[2])
                                        }
                                    }
                                }
                            };
                        profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                        profile.ProfileData[current_profile_index - 1].DeviceData.Add(deviceSetting);
                        // Points device_index at the appended entry so the device switch below
                        // writes its extras there.
                        device_index = profile.ProfileData[current_profile_index - 1].DeviceData.Count - 1;
                    }
                    else
                    {
                        profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                        profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleSelectIndex = MainData.List_PartItem[i].StyleSelectIndex;
                        style_index = profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                        if (style_index.Equals(-1))
                        {
                            style_index = (0);
                            StyleSetting styleSetting = new StyleSetting()
                            {
                                StyleIndex = (MainData.List_PartItem[i].StyleSelectIndex),
                                LEDEffect = (MainData.List_PartItem[i].LEDEffect),
                                RGBMode = (MainData.List_PartItem[i].RGBMode),
                                Speed = (MainData.List_PartItem[i].Speed[1]),
                                Brightness = (MainData.List_PartItem[i].Brightness[1]),
                                Color = new List<ColorSetting>()
                                {
                                    new ColorSetting
                                    {
                                        ColorR = (MainData.List_PartItem[i].RGBValue[0]),
                                        ColorG = (MainData.List_PartItem[i].RGBValue[1]),
                                        ColorB = (MainData.List_PartItem[i].RGBValue[2])
                                    }
                                },
                                Extension = null
                            };
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.Add(styleSetting);
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.Sort((x, y) => x.StyleIndex.CompareTo(y.StyleIndex));
                            // The search is repeated after sorting for the same reason as in the
                            // first branch.
                            style_index = profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(MainData.List_PartItem[i].StyleSelectIndex));
                        }
                        else
                        {
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].StyleIndex = MainData.List_PartItem[i].StyleSelectIndex;
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].LEDEffect = MainData.List_PartItem[i].LEDEffect;
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].RGBMode = MainData.List_PartItem[i].RGBMode;
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Speed = MainData.List_PartItem[i].Speed[1];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Brightness = MainData.List_PartItem[i].Brightness[1];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color[0].ColorR = MainData.List_PartItem[i].RGBValue[0];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color[0].ColorG = MainData.List_PartItem[i].RGBValue[1];
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Color[0].ColorB = MainData.List_PartItem[i].RGBValue[2];
                            // Cleared so that the switch below sets Extension only for a Customize
                            // style. Saving any other style leaves it null, even if a custom value
                            // was stored for that style before.
                            profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = null;
                        }
                    }
                    // Extras are chosen by the exact MainDevice string, and a key with no case
                    // adds nothing beyond the common fields. In the cases below that list more
                    // styles, Wave, Whirlpool and Reactive store only Direction, while Radar,
                    // Horizon and Ripple store Direction and FadeOut. Customize stores an
                    // Extension value obtained from Multimedia. All of these are read from static
                    // Multimedia fields or calls, so those must already hold the item's current
                    // settings.
                    switch (MainData.List_PartItem[i].MainDevice)
                    {
                        // For this key only the Customize style stores extra data. Direction and
                        // fade are not saved here.
                        case "VID_0DB0&PID_0B30":
                            #region GK30
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = Multimedia.GK30_SetCust();
                            }
                            #endregion
                            break;
                        case "VID_0DB0&PID_0B41":
                            #region GK41
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK41_Direction;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK41_Direction;
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].FadeOut = Multimedia.GK41_Fadeout;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = Multimedia.GK41_SetCust();
                            }
                            #endregion
                            break;
                        case "VID_0DB0&PID_0B5A":
                            #region GK50 LP
                            // Same three-way pattern as the previous case, but reading this
                            // device's own Multimedia fields and custom call.
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK50LP_Direction;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK50LP_Direction;
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].FadeOut = Multimedia.GK50LP_Fadeout;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = Multimedia.GK50LP_SetCust();
                            }
                            #endregion
                            break;
                        case "VID_0DB0&PID_0B5B":
                            #region GK50 Elite
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK50E_Direction;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK50E_Direction;
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].FadeOut = Multimedia.GK50E_Fadeout;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = Multimedia.GK50ELITE_SetCust();
                            }
                            #endregion
                            break;
                        case "VID_0DB0&PID_0B5C":
                            #region GK50 LP TKL
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Whirlpool || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Reactive)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK50LP_TKL_Direction;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Horizon || MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Ripple)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GK50LP_TKL_Direction;
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].FadeOut = Multimedia.GK50LP_TKL_Fadeout;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = Multimedia.GK50LP_TKL_SetCust();
                            }
                            #endregion
                            break;
                        case "VID_0DB0&PID_0D51":
                            #region GM51
                            // This key recognizes only Wave for direction, and Radar for direction
                            // plus fade, a shorter style list than the earlier cases.
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GM51_Direction;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GM51_Direction;
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].FadeOut = Multimedia.GM51_Fadeout;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                // Extension becomes comma-separated text in middle, left, right
                                // order. Example: middle 1, left 2 and right 3 give "1,2,3".
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension =Multimedia.Device_GM51.LED_Zone_Middle +","+ Multimedia.Device_GM51.LED_Zone_Left+ "," + Multimedia.Device_GM51.LED_Zone_Right;
                            }
                            #endregion
                            break;
                        case "VID_0DB0&PID_0D5B":
                            #region GM51W
                            if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Wave)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GM51W_Direction;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Radar)
                            {
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Direction = Multimedia.GM51W_Direction;
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].FadeOut = Multimedia.GM51W_Fadeout;
                            }
                            else if (MainData.List_PartItem[i].Style[MainData.List_PartItem[i].StyleSelectIndex] == EnumStyle.Customize)
                            {
                                // Builds the zone record with left, middle and right data taken
                                // from LED_Custom_Group elements 1, 0 and 2, keeps it in the
                                // static Class_GM51W.List_ZoneData, and stores its JSON text as
                                // Extension. LoadProfileData reverses this by deserializing
                                // Extension back into that same static field.
                                Class_GM51W.List_ZoneData =new Class_GM51W.ZoneData() { Zone_Left = Multimedia.Device_GM51W.LED_Zone_Left, Zone_Left_Data = Multimedia.Device_GM51W.LED_Custom_Group[1], Zone_Middle = Multimedia.Device_GM51W.LED_Zone_Middle, Zone_Middle_Data = Multimedia.Device_GM51W.LED_Custom_Group[0], Zone_Right = Multimedia.Device_GM51W.LED_Zone_Right, Zone_Right_Data = Multimedia.Device_GM51W.LED_Custom_Group[2] };
                                string writedata = CS_CommonAPI.EX_JSON.JSONSerializer(Class_GM51W.List_ZoneData);//序列化Json
                                profile.ProfileData[current_profile_index - 1].DeviceData[device_index].StyleData[style_index].Extension = writedata;
                            }
                            #endregion
                            break;
                    }
                }
            }
            // Serializes the whole profile, every slot included, and overwrites the file (append
            // false). This also runs when no item qualified, so the loaded or default data is
            // written back unchanged.
            string stringwrite = CS_CommonAPI.EX_JSON.JSONSerializer(profile);//序列化Json
            using (StreamWriter file = new StreamWriter(SavePath + SaveName, false))
            {
                file.WriteLine(stringwrite);
            }
        }
        /// <summary>
        /// Copies one stored style back into part item PartItem. Unlike SaveProfile,
        /// current_profile_index is 0-based here, and device_index and style_index are positions in
        /// the stored lists. Any exception, such as an index out of range or a null Extension, is
        /// caught and ignored. Fields copied before the failure keep their new values and the rest
        /// stay as they were.
        /// </summary>
        public void LoadProfileData(int PartItem, int current_profile_index, int device_index, int style_index)
        {
            try
            {
                // StyleSelectIndex is restored first because the switch below reads the style at
                // that index to decide which extras to restore.
                MainData.List_PartItem[PartItem].StyleSelectIndex = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].StyleIndex;
                MainData.List_PartItem[PartItem].LEDEffect = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].LEDEffect;
                MainData.List_PartItem[PartItem].RGBMode = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].RGBMode;
                MainData.List_PartItem[PartItem].Speed[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Speed;
                MainData.List_PartItem[PartItem].Brightness[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Brightness;
                // Colors are cast to byte. In C#'s default unchecked context a stored value above
                // 255 wraps, so 300 becomes 44. Only the first stored color is restored, so the
                // extra Flame or CPUTemp colors are not copied back here.
                MainData.List_PartItem[PartItem].RGBValue[0] = (byte)(profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorR);
                MainData.List_PartItem[PartItem].RGBValue[1] = (byte)(profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorG);
                MainData.List_PartItem[PartItem].RGBValue[2] = (byte)(profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorB);
                // Only two device keys restore extras. For every other key only the common fields
                // above are loaded, and the Multimedia direction, fade and custom values keep
                // whatever they held before.
                switch (MainData.List_PartItem[PartItem].MainDevice)
                {
                    case "VID_0DB0&PID_0D51":
                        // For this key a Customize style restores nothing extra, and other styles
                        // leave direction and fade untouched.
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {
                            Multimedia.GM51_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            Multimedia.GM51_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GM51_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        break;
                    case "VID_0DB0&PID_0D5B":
                        if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Wave)
                        {
                            Multimedia.GM51W_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Radar)
                        {
                            Multimedia.GM51W_Direction = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Direction;
                            Multimedia.GM51W_Fadeout = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].FadeOut;
                        }
                        else if (MainData.List_PartItem[PartItem].Style[MainData.List_PartItem[PartItem].StyleSelectIndex] == EnumStyle.Customize)
                        {
                            // Rebuilds the static zone record from the JSON text that SaveProfile
                            // stored. A null Extension makes ToString throw, and the catch below
                            // swallows it.
                            Class_GM51W.List_ZoneData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Class_GM51W.ZoneData>(profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString());
                        }
                        else
                        {
                            // For this key any style without a stored direction or fade resets
                            // both static values to 0, unlike the previous key, which leaves them
                            // as they were.
                            Multimedia.GM51W_Direction = 0;
                            Multimedia.GM51W_Fadeout = 0;
                        }
                        break;
                }
            }
            catch
            {
            }
        }
    }
}
