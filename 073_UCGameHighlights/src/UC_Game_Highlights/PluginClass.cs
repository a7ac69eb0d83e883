/*
 * Implements the host's IPlugin_UI contract for one UI component and keeps all shared state in
 * static DataCenter fields. The host identifies the component with ComponentID and
 * Transfer_StructData, then calls MainEntry, which creates the single UC_Game_Summary_MainWindow
 * only when a registry flag says the service is running. The host then calls MapToContent to place
 * that window in a Grid. Transfer_StructData and Transfer_Command swap merged resource
 * dictionaries on the existing window to change the image theme, the language and the custom
 * strings. Text lookups go through a lazily loaded language ResourceDictionary, with "Game
 * Highlights" as the fallback whenever a lookup fails.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Game_Highlights
{
    /// <summary>
    /// Stateless bridge between the host and DataCenter: every method reads or writes static
    /// DataCenter members, so all instances of this class share the same window, language
    /// dictionary and platform info.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Stores the host-assigned identifier globally so the rest of the component can read it
        /// from DataCenter.
        /// </summary>
        public void ComponentID(Int32 ID)
        {
            DataCenter.ComponentID = ID;
        }

        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Returns the localized component name as a one-element array and caches it in
        /// DataCenter.DisplayName; Transfer_Command calls it again after a language change to
        /// refresh that cache.
        /// </summary>
        public string[] DisplayName()
        {
            //UI多语言
            Title_Content_MultiLang();

            // The English default is written back on every call, so a failed or missing lookup
            // below never leaves a name from a previous language in place.
            DataCenter.DisplayName = new string[] { "Game Highlights" };

            try
            {
                String Str_DisplayName = "Game Highlights";

                // Contains is checked before indexing, so a language file without this key keeps
                // the default; an empty string in the file is also rejected below.
                if (DataCenter.resGHLangDictionary.Contains("Str_GS_Title_Name"))
                {
                    Str_DisplayName = (string)DataCenter.resGHLangDictionary["Str_GS_Title_Name"];

                    if (!String.IsNullOrEmpty(Str_DisplayName))
                    {
                        DataCenter.DisplayName = new string[] { Str_DisplayName };
                    }
                }
            }
            catch (Exception e)
            {
            }

            return DataCenter.DisplayName;
        }

        /// <summary>
        /// 主窗口初始化
        /// </summary>
        public Int32 MainEntry()
        {
            // Returns 1 only when the service flag reads as a positive integer; in every other
            // case, including a missing key, a non-numeric value or any exception, the result
            // stays 0 and no window is created.
            Int32 Reval = 0;

            try
            {
                // Reads HKLM through the 32-bit registry view (RegistryReadValue's default) under
                // the platform root path, so PlatformInfo must already have been supplied by
                // Transfer_StructData; for example, a root of "SOFTWARE\X" gives
                // "SOFTWARE\X\Component\Game Highlights\Service".
                var S_IsRunning = RegistryReadValue(RegistryHive.LocalMachine, DataCenter.PlatformInfo.Path_Reg_Root + "\\Component\\Game Highlights\\Service", "IsRunning");
                // Convert.ToInt32 accepts a DWORD or a numeric string: "1" or 1 passes, while "0"
                // or -1 does not, and "abc" throws and is absorbed by the catch below.
                if (S_IsRunning != null && Convert.ToInt32(S_IsRunning) > 0)
                {
                    // The window is created at most once; repeated MainEntry calls reuse the same
                    // instance, so state kept in that window survives a re-entry.
                    if (DataCenter._Game_Summary == null)
                    {
                        DataCenter._Game_Summary = new UC_Game_Summary_MainWindow();
                    }

                    Reval = 1;
                }
            }
            catch (Exception e)
            {
            }

            return Reval;
        }

        /// <summary>
        /// 窗口UI重定位
        /// </summary>
        public void MapToContent(String DisplayName, Grid Grid_Content)
        {
            // Places the shared window inside the host's grid; the DisplayName argument is not
            // used. A WPF element can have only one logical parent, so the window is first removed
            // from whatever Panel currently holds it, which lets the host move it between grids on
            // repeated calls. MainEntry must have created the window, because Add is called even
            // when _Game_Summary is null.
            Panel aOldParent = DataCenter._Game_Summary?.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._Game_Summary);

            // Adding happens only after the detach above; adding a child that still belongs to
            // another panel would throw.
            Grid_Content.Children.Add(DataCenter._Game_Summary);
        }

        /// <summary>
        /// Forwards teardown to the window when one exists; the window instance itself stays in
        /// DataCenter, so a later MainEntry call reuses it rather than creating a new one.
        /// </summary>
        public void Release()
        {
            if (DataCenter._Game_Summary != null)
            {
                DataCenter._Game_Summary.Release();
            }
        }

        /// <summary>
        /// Stores the platform info first, because MainEntry's registry path, the language LCID and
        /// the theme switch below all read it from DataCenter.PlatformInfo.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            #region UI界面切换主题风格,修改界面图标
            try
            {
                // Each UI_Platform value selects one image dictionary file; several values share a
                // file (1, 6 and 21 use GamingImage; 2, 5 and 22 use PrestigeImage; 13 and 15 use
                // MLG_S_Light; 14 and 16 use MLG_S_Dark), and any value with no branch leaves the
                // current images unchanged.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6)
                {
                    // When the window does not exist yet, only PlatformInfo is stored and no theme
                    // is applied here.
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Finds the first merged dictionary whose Source contains this component's
                        // Resources/Img/ path; First throws when none matches, and the outer catch
                        // then leaves the resources as they were.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            // The replacement goes into the same index rather than being appended,
                            // so the image dictionary keeps its place in the merge order and the
                            // window's other dictionaries are untouched; for example, with a theme
                            // dictionary at index 2, index 2 is replaced and indexes 0, 1 and 3
                            // stay as they are.
                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Same lookup and in-place replacement as the first branch, here loading
                        // PrestigeImage.xaml for platforms 2 and 5.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 3 loads EVA_Dark.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 4 loads EVA_Light.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/EVA_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 7 loads HighContrast.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/HighContrast.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 8 loads NORDEVEX.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/NORDEVEX.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 9 loads MLG.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/MLG.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 10 loads MH.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/MH.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 11 loads STALKER2.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/STALKER2.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 12 loads ToyStory.xaml into the image slot.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/ToyStory.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/MLG_S_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/MLG_S_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 15 loads the same MLG_S_Light.xaml file as platform 13.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/MLG_S_Light.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 16 loads the same MLG_S_Dark.xaml file as platform 14.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/MLG_S_Dark.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 21)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 21 reuses GamingImage.xaml, the same file as platforms 1 and 6.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/GamingImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 22)
                {
                    if (DataCenter._Game_Summary != null)
                    {
                        int Index = -1;
                        // Platform 22 reuses PrestigeImage.xaml, the same file as platforms 2 and
                        // 5.
                        Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Img/", DataCenter.ComponentName))));

                        if (Index != -1)
                        {
                            ResourceDictionary resourceDict = new ResourceDictionary();
                            resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Img/PrestigeImage.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                            DataCenter._Game_Summary.Resources.MergedDictionaries[Index] = resourceDict;
                        }
                    }
                }
            }
            catch (Exception e)
            { }
            #endregion
        }

        /// <summary>
        /// Handles host commands passed as raw bytes and returns an empty array in every case. Only
        /// the language-change command is acted on, and a null input is ignored.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                // Bytes_RevealValue is not used afterwards; the reply is the separate empty array
                // returned at the end.
                byte[] Bytes_RevealValue = new byte[] { };

                // Compares the first eight bytes against the language-change command; the bytes
                // after that header carry the new display LCID.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Copies everything after the eight-byte header. At least four payload bytes
                    // are needed because ToUInt32 reads four of them. For example, payload bytes
                    // 04 08 00 00 decode on a little-endian machine to 0x0804 = 2052.
                    byte[] bytes_SN = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, bytes_SN, 0, bytes_SN.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(bytes_SN, 0);

                    //主程序多语言切换时通知组件进行更新
                    DataCenter.resGHLangDictionary = null;
                    // Clearing the cached dictionary first forces Title_Content_MultiLang to
                    // reload it from the new LCID; without the reset it would keep the old
                    // language, because it loads only when the field is null.
                    Title_Content_MultiLang();

                    //更新语言后，重新翻译组件名
                    DisplayName();

                    #region UI界面更换多语言
                    // The window's own merged dictionaries are switched only when the window
                    // exists. If it is created later, it does not get this switch from here.
                    if (DataCenter._Game_Summary != null)
                    {
                        int iDictionaries_Index = -1;

                        try
                        {
                            // Locates the language slot by its Resources/Langs path. If no slot
                            // matches, First throws and the catch below runs, but its fallback is
                            // skipped because the index is still -1.
                            iDictionaries_Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Langs", DataCenter.ComponentName))));

                            if (iDictionaries_Index != -1)
                            {
                                ResourceDictionary resourceDict = new ResourceDictionary();
                                // The file name is the decimal LCID, for example Langs/2052.xaml.
                                // A missing file makes the load throw, and the catch then tries
                                // 1033.xaml in the same slot.
                                resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);

                                DataCenter._Game_Summary.Resources.MergedDictionaries[iDictionaries_Index] = resourceDict;

                                // The window's language ID is updated only after the new
                                // dictionary is in place, so it matches the file that actually
                                // loaded; the fallback path sets it to 1033 instead.
                                DataCenter._Game_Summary.iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
                            }
                        }
                        catch
                        {
                            //加载多语言失败时采取默认语言
                            try
                            {
                                if (iDictionaries_Index != -1)
                                {
                                    ResourceDictionary resourceDict = new ResourceDictionary();
                                    resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                                    DataCenter._Game_Summary.Resources.MergedDictionaries[iDictionaries_Index] = resourceDict;

                                    DataCenter._Game_Summary.iSystemDefaultLangID = 1033;
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }

                        // Reset so the Custom lookup below cannot reuse the Langs slot index if
                        // its own lookup fails.
                        iDictionaries_Index = -1;

                        try
                        {
                            // Repeats the Langs procedure for the Resources/Custom dictionary,
                            // with the same LCID-named file and the same 1033 fallback. This path
                            // does not change the window's language ID.
                            iDictionaries_Index = DataCenter._Game_Summary.Resources.MergedDictionaries.IndexOf(DataCenter._Game_Summary.Resources.MergedDictionaries.First(X => X.Source.ToString().Contains(String.Format("pack://application:,,,/{0};Component/Resources/Custom", DataCenter.ComponentName))));

                            if (iDictionaries_Index != -1)
                            {
                                ResourceDictionary resourceDict = new ResourceDictionary();
                                resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Custom/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID.ToString()), UriKind.RelativeOrAbsolute);

                                DataCenter._Game_Summary.Resources.MergedDictionaries[iDictionaries_Index] = resourceDict;
                            }
                        }
                        catch
                        {
                            //加载多语言失败时采取默认语言
                            try
                            {
                                if (iDictionaries_Index != -1)
                                {
                                    ResourceDictionary resourceDict = new ResourceDictionary();
                                    resourceDict.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Custom/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);

                                    DataCenter._Game_Summary.Resources.MergedDictionaries[iDictionaries_Index] = resourceDict;
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }
                    #endregion
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 1)
                {

                }
            }

            // Every command, handled or not, gets an empty reply.
            return new byte[] { };
        }

        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Keeps the host's callback in DataCenter so other parts of the component can send
            // feedback to the host through it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// 多语言替换Title
        /// </summary>
        public string Transfer_MultiLang(String ResourceName)
        {
            // Returns the localized text for a host resource key. It loads the language dictionary
            // if needed, maps the host's title key onto the component's own key, and falls back to
            // "Game Highlights" for a null or empty key, a missing or empty entry, or any lookup
            // error.
            Title_Content_MultiLang();

            if (!String.IsNullOrEmpty(ResourceName))
            {
                if (DataCenter.resGHLangDictionary != null)
                {
                    // The host asks for the title under its own key name, while the language files
                    // store it as Str_GS_Title_Name; for example, "T_Game
                    // Highlights_Utility_Title" returns the Str_GS_Title_Name entry.
                    if (ResourceName == "T_Game Highlights_Utility_Title") ResourceName = "Str_GS_Title_Name";

                    try
                    {
                        String Content = "Game Highlights";

                        // A key that is missing from the language file, or an entry that is empty,
                        // falls through to the generic name even when a description key was
                        // requested.
                        if (DataCenter.resGHLangDictionary.Contains(ResourceName))
                        {
                            Content = (String)DataCenter.resGHLangDictionary[ResourceName];

                            if (!String.IsNullOrEmpty(Content))
                            {
                                return Content;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }

                    // Reached for a missing key, an empty value or a cast failure when the entry
                    // is not a string.
                    return "Game Highlights";
                }
                else
                {
                    // This branch runs only when the dictionary object could not be created at
                    // all. It serves fixed English text for the title and description keys and the
                    // name for anything else.
                    if (ResourceName == "T_Game Highlights_Utility_Title") return "Game Highlights";
                    if (ResourceName == "T_Game Highlights_Utility_Desc") return "Capture in-game highlight video for gamers to share or edit.";
                    return "Game Highlights";
                }
            }

            return "Game Highlights";
        }

        /// <summary>
        /// 创建多语言管理实例资源
        /// </summary>
        private void Title_Content_MultiLang()
        {
            // Loads the language dictionary only when the cached field is null, so callers can
            // invoke it freely; Transfer_Command sets the field to null to force a reload.
            if (DataCenter.resGHLangDictionary == null)
            {
                try
                {
                    // The dictionary object is assigned before its Source. If loading fails, the
                    // field therefore stays non-null and at worst empty, and later calls do not
                    // retry; lookups then miss and return the English defaults.
                    DataCenter.resGHLangDictionary = new ResourceDictionary();
                    // The file is chosen by the current DisplayLCID, so PlatformInfo must be set
                    // before the first call for the right language to load.
                    DataCenter.resGHLangDictionary.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Langs/{1}.xaml", DataCenter.ComponentName, DataCenter.PlatformInfo.DisplayLCID), UriKind.RelativeOrAbsolute);
                }
                catch (Exception e)
                {
                    try
                    {
                        // If the LCID-specific file cannot be loaded, the same dictionary object
                        // is pointed at 1033.xaml. A second failure is ignored and leaves the
                        // dictionary empty.
                        DataCenter.resGHLangDictionary.Source = new Uri(String.Format("pack://application:,,,/{0};Component/Resources/Langs/1033.xaml", DataCenter.ComponentName), UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception t)
                    {

                    }
                }
            }
        }

        #region 注册表 读取指定键值
        /// <summary>
        /// Returns the raw registry value, or null when the key or value is missing or any registry
        /// error occurs. The default view is the 32-bit one, so on 64-bit Windows the read goes to
        /// the 32-bit registry view unless a caller passes another view.
        /// </summary>
        private static object RegistryReadValue(RegistryHive hKey, String sRegPath, string sValueName, RegistryView hKeyView = RegistryView.Registry32)
        {
            try
            {
                RegistryKey rootKey;
                rootKey = RegistryKey.OpenBaseKey(hKey, hKeyView);

                // OpenSubKey opens the path read-only and returns null for a path that does not
                // exist; that case falls through to the null result.
                rootKey = rootKey.OpenSubKey(sRegPath);
                if (rootKey != null)
                {
                    // GetValue returns null when the named value is absent. A present value comes
                    // back in its stored type, such as int for a DWORD or string for a string
                    // value, which is why the caller converts it with Convert.ToInt32.
                    return rootKey.GetValue(sValueName);
                }
            }
            catch (Exception e) { }

            return null;
        }
        #endregion
    }
}
