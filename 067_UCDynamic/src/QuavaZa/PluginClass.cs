/*
 * Implements the IPlugin_UI contract through which the host drives this component, and keeps all
 * shared state in the static DataCenter so the host's separate calls see the same values.
 * Transfer_StructData stores the platform info and swaps in a theme dictionary. MainEntry uses the
 * stored DisplayLCID to merge a language dictionary and reports the component as active only when
 * a registry Version value exists. MapToContent places one reused main view into the host's Grid,
 * Transfer_Command and Transfer_MultiLang serve language changes and menu strings from a cached
 * dictionary, and Release removes every merged dictionary loaded from this assembly. The language
 * and theme paths share one pattern: replace an existing merged dictionary at its index, or append
 * a new one when the lookup throws.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace QuavaZa
{
    /// <summary>
    /// Declares no instance fields; every member reads or writes DataCenter statics, so two
    /// instances of this class would share one state.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// The fisrt executed function in UnCompess 
        /// The component OP is for developer to know what component inside of system 
        /// If the component do not be added. The Component ID value will be zero
        /// </summary>
        /// <param name="ID"></param>
        public void ComponentID( int ID)
        {
            // The ID is kept in DataCenter for other code in the component; this class does not
            // read it back.
            DataCenter.ComponentID = ID;
        }

        /// <summary>
        /// Give your component a name and its able to be referenced by other developer
        /// </summary>
        /// <returns></returns>
        public string ComponentName()
        {
            // Returns whatever DataCenter holds; this class never assigns the name itself.
            return DataCenter.ComponentName;
        }

        /// <summary>
        /// Give your total added feature as a Array string
        /// </summary>
        /// <returns></returns>
        public string[] FeatureName()
        {
            // Returns the array stored in DataCenter, so the caller gets that same array reference
            // rather than a new one.
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Return your display name to UCMR according to its Language ID.
        /// </summary>
        /// <returns></returns>
        public string[] DisplayName()
        {
            // Picks one localized name by the numeric display LCID, stores it in
            // DataCenter.DisplayName and returns that same one-element array; an LCID with no
            // case, such as 1033, takes the default English name. For example, 1031 selects the
            // German string.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 2052: //Display name language ID is ZH-CN
                    DataCenter.DisplayName = new string[1] { "智能图像搜索器" };
                    break;

                case 1028: //Your UC's display display name language id is ZH-TW
                    DataCenter.DisplayName = new string[1] { "智慧圖片管理" };
                    break;

                case 1031: //Your UC's display display name language id is DE
                    DataCenter.DisplayName = new string[1] { "Intelligenter Bildfinder" };
                    break;

                case 1040: //Your UC's display display name language id is IT
                    DataCenter.DisplayName = new string[1] { "Ricerca immagine intelligente" };
                    break;

                case 1042: //Your UC's display display name language id is KR
                    DataCenter.DisplayName = new string[1] { "스마트 이미지 검색" };
                    break;

                case 1045: //Your UC's display display name language id is PL
                    DataCenter.DisplayName = new string[1] { "Inteligentna wyszukiwarka obrazów" };
                    break;

                case 1055: //Your UC's display display name language id is TR
                    DataCenter.DisplayName = new string[1] { "Akıllı Görsel Arama" };
                    break;

                default:
                    DataCenter.DisplayName = new string[1] { "Smart Image Finder" };
                    break;
            }
            // The array is rebuilt on every call, so calling this again after the LCID changes, as
            // Transfer_Command does, refreshes DataCenter.DisplayName.
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Return with an Integer after mainentry run. If false, it will be unloaded from the system
        /// </summary>
        /// <returns></returns>
        public int MainEntry()
        {
            // 0 : Inactive, 1 : active
            int ReturnValue = 0;

            // Any exception that escapes the inner handlers, such as a failing registry read or a
            // missing 1033 pack, is swallowed by the outer catch and leaves the result at 0, so
            // the host treats the component as inactive.
            try
            {
                ResourceDictionary res = null;
                ResourceDictionary res1 = null;

                // res is only used on the append path in the catch below; the replace path builds
                // its own res1.
                res = new ResourceDictionary();

                // The LCID becomes the pack's file name, e.g. 1042 turns into MultiLang/1042.xaml.
                string displayLCID = DataCenter.PlatformInfo.DisplayLCID.ToString();
                try
                {
                    int WhichisLanguagePack_Index = -1;
                    // First throws InvalidOperationException when no merged dictionary's Source
                    // contains this assembly's MultiLang path, which moves control to the catch
                    // that appends a dictionary. When one exists, its index is taken so the new
                    // pack can be put in the same slot.
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        res1 = new ResourceDictionary();
                        // Setting Source loads the pack at once and throws when the assembly has
                        // no file for this LCID, which also sends control to the catch below.
                        res1.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/{displayLCID}.xaml", UriKind.RelativeOrAbsolute);
                        // Assigning through the indexer replaces the old pack in its slot, so on
                        // this path only one language pack stays merged and it keeps its place in
                        // the merge order.
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = res1;
                    }
                }
                catch (Exception)
                {
                    // Any failure in the replace block, not only a missing entry, arrives here,
                    // and this path appends a dictionary instead of replacing one.
                    try
                    {
                        // The pack for the current LCID is tried first; if its file is missing the
                        // Source setter throws and the next handler builds a fresh dictionary for
                        // the fallback pack.
                        res.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/{displayLCID}.xaml", UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception)
                    {
                        // An LCID without its own file falls back to the 1033 pack.
                        res = new ResourceDictionary();
                        res.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                    }
                    // Appended at the end of MergedDictionaries, so its keys take precedence over
                    // same-named keys in earlier merged dictionaries.
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(res);
                }

                // Activation depends only on whether this registry key has a non-empty Version
                // value; the language pack merged above stays merged even when 0 is returned.
                string _vercheck = C_Registry.GetKeyValue(@"Component\Smart Image Finder", "Version");
                if (string.IsNullOrEmpty(_vercheck))
                {
                    ReturnValue = 0;
                }
                else
                {
                    ReturnValue = 1;
                }
            }
            catch
            { }

            // The result is 1 only when every step succeeded and the Version value was non-empty,
            // and 0 in every other case.
            return ReturnValue;
        }

        /// <summary>
        /// Add Object to the integrate UI container 
        /// </summary>
        /// <param name="DisplayName"> The selected display name </param>
        /// <param name="Grid_Content"> Main container panel </param>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // One view instance is created lazily and reused across calls. A WPF element can have
            // only one parent, so it is taken off a previous Grid before being mapped again.
            if (DataCenter.SIF_MainEntry == null)
            {
                DataCenter.SIF_MainEntry = new UC_MainEntry();
            }
            // Parent is null the first time the view is created, so the removal is skipped.
            Panel aOldParent = DataCenter.SIF_MainEntry.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter.SIF_MainEntry);

            // If the host passes the same Grid again, the view was just removed from it, so the
            // Grid ends up holding it once rather than twice.
            Grid_Content.Children.Add(DataCenter.SIF_MainEntry);
        }

        /// <summary>
        /// The component will be unloaded from memory when unchecked from UCMR
        /// </summary>
        public void Release()
        {
            // The ReleaseObject() method of the Dll plugin needs to release various objects introduced into UnCompess and the resources in Application.Current.Resources.MergedDictionaries.
            List<ResourceDictionary> ResList = new List<ResourceDictionary>();
            foreach (ResourceDictionary item in Application.Current.Resources.MergedDictionaries)
            {
                // The Component/ prefix matches both the MultiLang language pack and the
                // Resources/Img theme dictionary merged by the other methods, so both are removed.
                if (item.Source != null && item.Source.ToString().Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/"))
                {
                    ResList.Add(item);
                }
            }
            // Removal runs in a second loop because changing MergedDictionaries inside the foreach
            // would break its enumeration.
            for (int i = 0; i < ResList.Count; i++)
            {
                //Has been tested, it can be released normally
                Application.Current.Resources.MergedDictionaries.Remove(ResList[i]);
            }
        }

        /// <summary>
        /// Get UnCompess Application Info
        /// </summary>
        /// <param name="PlatformInfo"></param>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            // Stored before the theme work, since every branch below and later calls to MainEntry,
            // DisplayName and Title_Content_MultiLang read UI_Platform or DisplayLCID from
            // DataCenter.PlatformInfo.
            DataCenter.PlatformInfo = PlatformInfo;

            //UC Theme Set
            ResourceDictionary ThemeSource = new ResourceDictionary();
            try
            {
                if (DataCenter.SIF_MainEntry != null)
                {
                    // BeginInvoke queues the log write on the view's dispatcher without waiting,
                    // so the entry may be written after the theme change below.
                    DataCenter.SIF_MainEntry.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The entry carries the numeric value just received, e.g.
                        // "Transfer_StructData : 3" for value 3.
                        DataCenter.SIF_MainEntry.WriteLog("Transfer_StructData : " + DataCenter.PlatformInfo.UI_Platform);
                    }));
                }

                //Theme Dark or Blue
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21) //Darkmode
                {                
                    // UI_Platform values 1, 6 and 21 all load Darkmode.xaml. Each branch finds the
                    // merged Resources/Img dictionary and replaces it at its index; when none is
                    // merged yet, First throws and the catch takes over.
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        // Replacing at the same index keeps the theme's position in the merge
                        // order, so its keys keep their precedence over other merged dictionaries.
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22) //Lightmode
                {
                    // Values 2, 5 and 22 load Lightmode.xaml, the same file that value 9 loads
                    // further down.
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme DarkEVA or LightEVA
                else if (DataCenter.PlatformInfo.UI_Platform == 3) //DarkEVA
                {
                    // This and every remaining branch repeat the same lookup-and-replace steps and
                    // differ only in the file named in the URI; a UI_Platform value with no branch
                    // changes no dictionary on this path.
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/EVADarkmode.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4) //LightEVA
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/EVALightmode.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme HighContrast
                else if (DataCenter.PlatformInfo.UI_Platform == 7) //HighContrast
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme DarkNORDEVEX
                else if (DataCenter.PlatformInfo.UI_Platform == 8) //DarkNORDEVEX
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme MonsterHunter
                else if (DataCenter.PlatformInfo.UI_Platform == 9) //Lightmode
                {
                    // Value 9 reuses Lightmode.xaml rather than a file of its own.
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                else if (DataCenter.PlatformInfo.UI_Platform == 10) //Lightmode_MH
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode_MH.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme SRSTALKER 2
                else if (DataCenter.PlatformInfo.UI_Platform == 11) //DarkStalker2
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode_STALKER2.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme Toy Story
                else if (DataCenter.PlatformInfo.UI_Platform == 12) //ToyStory
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme - MLG_S
                else if (DataCenter.PlatformInfo.UI_Platform == 13) //Lightmode
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode_MLGS.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                else if (DataCenter.PlatformInfo.UI_Platform == 14) //Darkmode_MLGS
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode_MLGS.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                //Theme - MLG_S (Special Edition)
                else if (DataCenter.PlatformInfo.UI_Platform == 15) //Smiley
                {
                    // Values 15 and 16 map to MLG_S_Light.xaml and MLG_S_Dark.xaml, not to the
                    // Lightmode_MLGS and Darkmode_MLGS files used by 13 and 14.
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16) //Smiley_Halloween
                {
                    int WhichisLanguagePack_Index = -1;
                    WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                        .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/")));

                    if (WhichisLanguagePack_Index != -1)
                    {
                        ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                        System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = ThemeSource;
                    }
                }

                // Queued only after the try path finishes, so the view rebuilds its folder
                // checkboxes with the theme now merged; when the catch runs instead, this call is
                // skipped.
                if (DataCenter.SIF_MainEntry != null)
                {
                    DataCenter.SIF_MainEntry.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DataCenter.SIF_MainEntry.FoldercheckboxAdd();
                    }));
                }
            }
            catch (Exception)
            {
                //Darkmode
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 21) //Darkmode
                {
                    // Reached on first use, when no theme dictionary is merged yet and First
                    // throws, or when a step above fails. The same value-to-file mapping is
                    // applied, and the dictionary is appended instead of put in an existing slot.
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 22) //Lightmode
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3) //DarkEVA
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/EVADarkmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4) //LightEVA
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/EVALightmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7) //HighContrast
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/HighContrast.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8) //DarkNORDEVEX
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode_NORDEVEX.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9) //MH_Lightmode
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10) //MH_Lightmode_MH
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode_MH.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11) //DarkStalker2
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode_STALKER2.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12) //ToyStory
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/ToyStory.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 13) //MLG_S Lightmode
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Lightmode_MLGS.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 14) //MLG_S Darkmode_MLGS
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/Darkmode_MLGS.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 15) //MLG_S Smiley
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/MLG_S_Light.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 16) //MLG_S Smiley_Halloween
                {
                    ThemeSource.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/Resources/Img/MLG_S_Dark.xaml", UriKind.RelativeOrAbsolute);
                }

                // Appended even when UI_Platform matched no branch; ThemeSource then has no Source
                // and contributes no resources.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(ThemeSource);
            }
        }

        /// <summary>
        /// Provide a byte array allow componennt and UnCompess communicate with each other
        /// </summary>
        /// <param name="SourceData"> UnCompess provide byte data to component Transfer_Command </param>
        /// <returns> Component provide byte data to UnCompess Transfer_Command </returns>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // No branch assigns a reply, so the host always receives a zero-length array.
            byte[] ReturnValue = new byte[] { };
            if (SourceData != null)
            {
                // The language branch runs when CompareBytes returns 0 for the first 8 bytes of
                // SourceData against CMD_Change_UIStyle_Language.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // The bytes after the 8-byte header are copied out and ToUInt32 reads the
                    // first 4 of them in machine byte order. For example, a 12-byte message ending
                    // 04 08 00 00 sets the LCID to 2052 on a little-endian machine. The message
                    // needs at least 4 bytes after the header for the conversion to succeed.
                    byte[] lcidValue = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, lcidValue, 0, lcidValue.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(lcidValue, 0);

                    //Change the language
                    DisplayName();
                    // Clearing the cache makes Title_Content_MultiLang on the next line load the
                    // pack for the new LCID instead of keeping the old one.
                    DataCenter.resSIFLangDictionary = null;
                    Title_Content_MultiLang();
                    try
                    {
                        int WhichisLanguagePack_Index = -1;
                        // Same replace-in-place lookup as MainEntry, but here a missing entry only
                        // reaches the empty catch, so this path never appends a new language
                        // dictionary.
                        WhichisLanguagePack_Index = System.Windows.Application.Current.Resources.MergedDictionaries
                            .IndexOf(System.Windows.Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/")));

                        if (WhichisLanguagePack_Index != -1)
                        {
                            ResourceDictionary res1 = new ResourceDictionary();
                            res1.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/{DataCenter.PlatformInfo.DisplayLCID}.xaml", UriKind.RelativeOrAbsolute);
                            System.Windows.Application.Current.Resources.MergedDictionaries[WhichisLanguagePack_Index] = res1;

                            // FoldercheckboxAdd and ReserSearchBarBackground are called only after
                            // the new pack is merged, so they run against the new resources.
                            if (DataCenter.SIF_MainEntry != null)
                            {
                                DataCenter.SIF_MainEntry.FoldercheckboxAdd();
                            }

                            if (DataCenter.SIF_MainEntry != null)
                            {
                                DataCenter.SIF_MainEntry.ReserSearchBarBackground();
                            }

                            // Only LCID 1031 gives the average-colour text block a width of 350;
                            // every other LCID sets 260. Dispatcher.Invoke waits for the UI
                            // thread, so the width is set before this method returns.
                            switch (DataCenter.PlatformInfo.DisplayLCID)
                            {
                                case 1031:
                                    if (DataCenter.SIF_MainEntry != null)
                                    {
                                        DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() =>
                                        {
                                            DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 350;
                                        }));
                                    }
                                    break;

                                default:
                                    if (DataCenter.SIF_MainEntry != null)
                                    {
                                        DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Dispatcher.Invoke(new Action(() =>
                                        {
                                            DataCenter.SIF_MainEntry.SIF_UI_AverageColour_Textblock.Width = 260;
                                        }));
                                    }
                                    break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);
            }

            // The result does not depend on which command matched or whether any did.
            return ReturnValue;
        }

        /// <summary>
        /// Pass CommandHandler to Component class
        /// </summary>
        /// <param name="FeedBackHandler"></param>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Kept in DataCenter so other code in the component can reach the host's handler; this
            // class never invokes it.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }

        /// <summary>
        /// Transfer multi-language to component and UnCompess can update menu
        /// </summary>
        /// <param name="ResourceName"></param>
        /// <returns></returns>
        public string Transfer_MultiLang(string ResourceName)
        {
            // Makes sure the cached language dictionary exists before the lookup; it is loaded
            // once and reused until Transfer_Command clears it.
            Title_Content_MultiLang();

            string Get_MutiLangString = "";
            try
            {
                // A key missing from the dictionary yields null, and a lookup that throws, for
                // example when the value is not a string and the cast fails, is swallowed, so
                // Get_MutiLangString is null or empty and the defaults below apply.
                Get_MutiLangString = (string)DataCenter.resSIFLangDictionary[ResourceName];
            }
            catch { }

            // A null name returns the English title regardless of what the dictionary holds.
            if (ResourceName is null)
            {
                return "Smart Image Finder";
            }
            else
            {
                //Title
                if (ResourceName == "T_Smart Image Finder_Utility_Title")
                {
                    // For the title key, an empty or missing translation falls back to the English
                    // title.
                    if (!string.IsNullOrEmpty(Get_MutiLangString))
                    {
                        return Get_MutiLangString;
                    }
                    else
                    {
                        return "Smart Image Finder";
                    }
                }
                else if (ResourceName == "T_Smart Image Finder_Utility_Desc")
                {
                    if (!string.IsNullOrEmpty(Get_MutiLangString))
                    {
                        return Get_MutiLangString;
                    }
                    else
                    {
                        // Used when the pack for the current LCID has no text for the description
                        // key.
                        return "Use AI engine to easily tag, sort and search the images you want.";
                    }
                }
                else
                {
                    // Any other key also gets the title, so this method never returns null or an
                    // empty string.
                    return "Smart Image Finder";
                }
            }
        }

        /// <summary>
        /// Loads the pack for DataCenter.PlatformInfo.DisplayLCID into
        /// DataCenter.resSIFLangDictionary only when that cache is null, so an LCID change takes
        /// effect here only after the cache is reset.
        /// </summary>
        private void Title_Content_MultiLang()
        {
            if (DataCenter.resSIFLangDictionary == null)
            {
                // Load your settings and push the language
                try
                {
                    // The dictionary is assigned to the cache before its Source, so even if both
                    // loads fail the cache is non-null but empty, and later calls do not retry
                    // until it is cleared.
                    DataCenter.resSIFLangDictionary = new ResourceDictionary();
                    DataCenter.resSIFLangDictionary.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/{DataCenter.PlatformInfo.DisplayLCID}.xaml", UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                    try
                    {
                        // A missing pack for the LCID makes the Source setter throw; the 1033 pack
                        // is then tried on the same dictionary object, and if that also fails the
                        // empty dictionary is kept.
                        DataCenter.resSIFLangDictionary.Source = new Uri($"pack://application:,,,/{DataCenter.Register_DLL_ComponentFolderAssemblyName};Component/MultiLang/1033.xaml", UriKind.RelativeOrAbsolute);
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
