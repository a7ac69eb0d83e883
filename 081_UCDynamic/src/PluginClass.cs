/*
 * Acts as the plugin entry point that a host drives through the IPlugin_UI interface, with all
 * state held in the static DataCenter class. The host supplies an ID, platform info, byte commands
 * and a feedback callback, reads back component, feature and localized display names, and hands
 * over a Grid to host the single shared MainWindow. Platform info swaps the merged theme image
 * dictionary and adjusts tile images and page backgrounds. A language command swaps the merged
 * MultiLang dictionary and resizes controls for some locales. These tweaks only reach windows
 * already stored in DataCenter when the call arrives, and Release strips this component's
 * dictionaries again.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// Each interface method either forwards a value into DataCenter or reads one back, so every
    /// instance of this class shares the same state.
    /// </summary>
    public class PluginClass : IPlugin_UI
    {
        /// <summary>
        /// Keeps the host-assigned identifier in DataCenter; nothing here reads it back.
        /// </summary>
        public void ComponentID(int ID)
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
        /// Picks the tab caption from the display LCID stored by Transfer_StructData or
        /// Transfer_Command, so it reflects whichever of them ran last. The result is also written
        /// to DataCenter.DisplayName, and a single-element array is always returned.
        /// </summary>
        public string[] DisplayName()
        {

            // The cases are Windows locale IDs. For example, 0x0411 (ja-JP) gives the Japanese
            // caption, while 0x0407, 0x0409 and 0x040C all give the English one.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 0x0404:
                    DataCenter.DisplayName = new string[] { "服務" };
                    break;
                case 0x0407:
                    DataCenter.DisplayName = new string[] { "Service" };
                    break;
                case 0x0409:
                    DataCenter.DisplayName = new string[] { "Service" };
                    break;
                case 0x040C:
                    DataCenter.DisplayName = new string[] { "Service" };
                    break;
                case 0x0410:
                    DataCenter.DisplayName = new string[] { "Servizio" };
                    break;
                case 0x0411:
                    DataCenter.DisplayName = new string[] { "サービス" };
                    break;
                case 0x0412:
                    DataCenter.DisplayName = new string[] { "서비스" };
                    break;
                case 0x0415:
                    DataCenter.DisplayName = new string[] { "Obsługa" };
                    break;
                case 0x0419:
                    DataCenter.DisplayName = new string[] { "Сервис" };
                    break;
                case 0x041F:
                    DataCenter.DisplayName = new string[] { "Servis" };
                    break;
                case 0x0804:
                    DataCenter.DisplayName = new string[] { "服务" };
                    break;
                case 0x0816:
                    DataCenter.DisplayName = new string[] { "Serviço" };
                    break;
                case 0x0C0A:
                    DataCenter.DisplayName = new string[] { "Servicio" };
                    break;
                // Any LCID not listed, including a zero or unset value, falls back to the English
                // caption.
                default:
                    DataCenter.DisplayName = new string[] { "Service" };
                    break;
            }

            return DataCenter.DisplayName;
        }
        /// <summary>
        /// Resolves a string from the application-wide resources, but only for one resource key;
        /// any other key, null or empty input, a missing resource or a non-string value ends up as
        /// "Service".
        /// </summary>
        public string Transfer_MultiLang(string ResourceName)
        {
            string m_s_MultiLanguageString = "";
            try
            {
                // Only this exact key is looked up. A call such as Transfer_MultiLang("T_Other")
                // skips the lookup and returns "Service".
                if (!string.IsNullOrEmpty(ResourceName) && ResourceName == "T_Service_Utility_Title")
                {
                    m_s_MultiLanguageString = Application.Current.Resources[ResourceName] as string;
                }
            }
            catch { }

            // The "as string" cast yields null when the resource is missing or not a string, and
            // that null lands here too, so callers never get null or empty back.
            if (string.IsNullOrEmpty(m_s_MultiLanguageString))
            {
                m_s_MultiLanguageString = "Service";
            }

            return m_s_MultiLanguageString;
        }
        /// <summary>
        /// Sets up logging under the machine-wide application data folder and always reports 1 to
        /// the host.
        /// </summary>
        public int MainEntry()
        {
            int R_val = 1;

            // Initialize the log system.
            C_Log.Init(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\\PELRAVEL\\PELRAVEL Center\\Service", "Service");
            // End of the initialization for the Log System.

            return R_val;
        }
        /// <summary>
        /// Places the single shared MainWindow into the Grid the host supplies, creating it on
        /// first use and keeping it alive for later calls.
        /// </summary>
        public void MapToContent(string DisplayName, Grid Grid_Content)
        {
            // Lazy creation means the window exists only after the first MapToContent. Until then,
            // the tile tweaks in Transfer_StructData and the font change in Transfer_Command are
            // skipped.
            if (DataCenter._mainWindow == null)
            {
                DataCenter._mainWindow = new MainWindow();
            }
            // The single MainWindow instance is reused across calls. A WPF element can have only
            // one parent, so it is taken off the Grid it was last added to before it is mapped
            // again.
            Panel aOldParent = DataCenter._mainWindow.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._mainWindow);

            Grid_Content.Children.Add(DataCenter._mainWindow);
        }
        /// <summary>
        /// Removes every merged dictionary whose Source lies under this component's pack URI, which
        /// covers both the theme and the MultiLang dictionaries. Any exception, such as a null
        /// Application.Current, is swallowed.
        /// </summary>
        public void Release()
        {
            try
            {
                // Matches are gathered first and removed in a second pass, because changing
                // MergedDictionaries while a foreach walks it would throw.
                List<ResourceDictionary> temp = new List<ResourceDictionary>();
                foreach (ResourceDictionary dict in Application.Current.Resources.MergedDictionaries)
                {
                    // Dictionaries built in code without a Source are skipped, so only loaded
                    // resource files can match.
                    if (dict.Source != null && dict.Source.ToString().Contains("pack://application:,,,/UC_Service;Component/"))
                    {
                        temp.Add(dict);
                    }
                }
                // Each collected dictionary is removed by reference, so its position in the list
                // does not matter.
                for (int i = 0; i < temp.Count; i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(temp[i]);
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the host's platform info and applies the theme chosen by UI_Platform. It first
        /// swaps the merged theme image dictionary, then adjusts MainWindow tiles and the hotline
        /// and service-location page backgrounds. Each window is touched only if it has already
        /// been created.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            int _i = -1;
            // Stored before the switch so the catch path and the UI lambdas below read the same
            // PlatformInfo.
            DataCenter.PlatformInfo = PlatformInfo;

            // One dictionary instance is built here and either put in place of the current theme
            // dictionary or, on failure, appended by the catch block.
            ResourceDictionary _rd = new ResourceDictionary();

            try
            {
                // Several UI_Platform values share a theme file; for example, 2, 5, 9, 13, 15 and
                // 22 all load Create.xaml. Values not listed, such as 0 or 17, change no
                // dictionary and throw nothing, so the catch block is not reached for them.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:                 //1-Cobra UI
                    case 6:                 //6-Cobra II UI
                    case 8:                 //8-Karna II UI
                    case 14:                //14-Stealth GS76, GF76, GE76
                    case 16:                //16-Stealth GS56, GF66, GE66
                    case 21:                //21-Vector
                        // First throws when no merged dictionary comes from the Img folder.
                        // Control then jumps to the catch block, which appends the theme instead
                        // of replacing one.
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        // When First finds a match, IndexOf returns its position, so this test
                        // passes whenever the lookup succeeded.
                        if (_i != -1)
                        {
                            // Assigning by index replaces the old theme in the same slot, so
                            // dictionaries merged after it still take precedence as before.
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Gaming.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 2:                 //2-Summit UI
                    case 5:                 //5-Prestige UI
                    case 9:                 //9-Modern UI
                    case 13:                //13-Prestige B11 UI
                    case 15:                //15-Prestige Evo
                    case 22:                //22-Summit 16"
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Create.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 3:                 //3-EVA Dark
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/EVA_Dark.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 4:                 //4-EVA Light
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/EVA_Light.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 7:                 //7-High Contrast
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/High_Contrast.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 10:                //10-Monster Hunter
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Monster_Hunter.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 11:                //11-Stalker UI
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Stalker2.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                    case 12:                //12-2021 Thanksgiving Theme
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Service;Component/Resources/Img/")));
                        if (_i != -1)
                        {
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/ToyStory.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // Reached when no theme dictionary was merged yet, or when the replacement failed.
                // The same UI_Platform to file mapping as above is applied, and the result is
                // appended at the end.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 1:                 //1-Cobra UI
                    case 6:                 //6-Cobra II UI
                    case 8:                 //8-Karna II UI
                    case 14:                //14-Stealth GS76, GF76, GE76
                    case 16:                //16-Stealth GS56, GF66, GE66
                    case 21:                //21-Vector
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Gaming.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 2:                 //2-Summit UI
                    case 5:                 //5-Prestige UI
                    case 9:                 //9-Modern UI
                    case 13:                //13-Prestige B11 UI
                    case 15:                //15-Prestige Evo
                    case 22:                //22-Summit 16"
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Create.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 3:                 //3-EVA Dark
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/EVA_Dark.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 4:                 //4-EVA Light
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/EVA_Light.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 7:                 //7-High Contrast
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/High_Contrast.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 10:                //10-Monster Hunter
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Monster_Hunter.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 11:                //11-Stalker UI
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/Stalker2.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                    case 12:                //12-2021 Thanksgiving Theme
                        _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/Resources/Img/ToyStory.xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);
                        break;
                }
                // Appending puts the theme last, so its keys take priority over every dictionary
                // merged earlier.
                Application.Current.Resources.MergedDictionaries.Add(_rd);
            }

            // Tile visibility depends on the platform, and MainWindow exists only after
            // MapToContent has run at least once.
            if (DataCenter._mainWindow != null)
            {
                try
                {
                    // Dispatcher.Invoke runs the change on the window's UI thread and blocks until
                    // it finishes, because the host may call from another thread. Exceptions are
                    // swallowed by the surrounding catch.
                    DataCenter._mainWindow.Dispatcher.Invoke(() =>
                    {
                        // Platforms 3 and 4 share one tile image, while 9 and 10 use the other
                        // tile at different sizes.
                        if (DataCenter.PlatformInfo.UI_Platform == 0x3 || DataCenter.PlatformInfo.UI_Platform == 0x4)
                        {
                            DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Visible;
                            DataCenter._mainWindow.MLGTile_Image.Visibility = Visibility.Hidden;
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0x9)
                        {
                            // Platform 9 shows a 145 by 145 tile raised 52 units by the negative
                            // top margin.
                            DataCenter._mainWindow.MLGTile_Image.Width = 145;
                            DataCenter._mainWindow.MLGTile_Image.Height = 145;
                            DataCenter._mainWindow.MLGTile_Image.Margin = new Thickness(0, -52, 0, 0);
                            DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Hidden;
                            DataCenter._mainWindow.MLGTile_Image.Visibility = Visibility.Visible;
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 0xA)
                        {
                            // Platform 10 shows a larger 200 by 180 tile raised 62 units.
                            DataCenter._mainWindow.MLGTile_Image.Width = 200;
                            DataCenter._mainWindow.MLGTile_Image.Height = 180;
                            DataCenter._mainWindow.MLGTile_Image.Margin = new Thickness(0, -62, 0, 0);
                            DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Hidden;
                            DataCenter._mainWindow.MLGTile_Image.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Every other platform hides both tiles, which also undoes a tile
                            // shown by an earlier call.
                            DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Hidden;
                            DataCenter._mainWindow.MLGTile_Image.Visibility = Visibility.Hidden;
                        }
                    });
                }
                catch { }
            }
            // The hotline page background is set only for platforms 0x15 (21) and 0x16 (22). Any
            // other value leaves whatever background the page already has.
            if (DataCenter._Hotline != null)
            {

                try
                {
                    // As with MainWindow, the change is marshalled to the page's own UI thread.
                    DataCenter._Hotline.Dispatcher.Invoke(() =>
                    {
                        // BrushConverter parses the hex strings into brushes: #21242C is a dark
                        // grey and #E2E2E2 a light grey.
                        switch (DataCenter.PlatformInfo.UI_Platform)
                        {
                            case 0x15:      //21-Vector
                                DataCenter._Hotline.Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#21242C");
                                break;
                            case 0x16:      //22-Summit 16"
                                DataCenter._Hotline.Grid_HotlinePage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#E2E2E2");
                                break;
                        }
                    });
                }
                catch { }
            }

            // The service-location page gets the same two background colors for the same two
            // platform values as the hotline page.
            if (DataCenter._ServiceLocation != null)
            {

                try
                {
                    DataCenter._ServiceLocation.Dispatcher.Invoke(() =>
                    {
                        switch (DataCenter.PlatformInfo.UI_Platform)
                        {
                            case 0x15:      //21-Vector
                                DataCenter._ServiceLocation.Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#21242C");
                                break;
                            case 0x16:      //22-Summit 16"
                                DataCenter._ServiceLocation.Grid_ServiceLocationPage.Background = (SolidColorBrush)new BrushConverter().ConvertFromString("#E2E2E2");
                                break;
                        }
                    });
                }
                catch { }
            }
        }
        /// <summary>
        /// Handles byte commands from the host and always returns an empty array. The only command
        /// acted on switches the UI language, and null input is ignored.
        /// </summary>
        public byte[] Transfer_Command(byte[] SourceData)
        {
            if (SourceData != null)
            {
                C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8);

                // A zero result from CompareBytes against the language command is treated as a
                // match. The payload is then taken to start after an 8-byte header.
                if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    // Everything after the 8-byte header is copied out. For a 12-byte message,
                    // _bytes is 4 bytes long.
                    var _bytes = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData, 8, _bytes, 0, _bytes.Length);
                    // The LCID is read from the first four payload bytes in the machine's byte
                    // order. On little-endian hardware, bytes 09 04 00 00 give 0x0409, which is
                    // 1033. It is stored in PlatformInfo, so later DisplayName calls use it.
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(_bytes, 0);

                    // This block is wrapped in try because First throws when no MultiLang
                    // dictionary is merged. In that case the language swap and every layout change
                    // below are skipped silently.
                    try
                    {
                        var _i = -1;
                        // The current language dictionary is located by its MultiLang folder in
                        // the pack URI, whatever language it holds.
                        _i = Application.Current.Resources.MergedDictionaries.IndexOf(Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && X.Source.ToString().Contains("pack://application:,,,/UC_Service;Component/MultiLang/")));
                        if (_i != -1)
                        {
                            ResourceDictionary _rd = new ResourceDictionary();
                            // The LCID is concatenated in decimal, so 0x0409 loads
                            // MultiLang/1033.xaml. An LCID without a matching file makes the
                            // Source assignment throw, which the catch swallows, leaving the old
                            // language in place.
                            _rd.Source = new Uri(string.Format($"pack://application:,,,/UC_Service;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID + ".xaml", Array.Empty<object>()), UriKind.RelativeOrAbsolute);

                            // Replacing the dictionary in the same slot keeps its precedence
                            // relative to the theme dictionaries.
                            Application.Current.Resources.MergedDictionaries[_i] = _rd;


                            // DataCenter.lang takes one of three values: "tw" for 0x0404, "cn" for
                            // 0x0804, and "global" for every other LCID.
                            if (DataCenter.PlatformInfo.DisplayLCID == 0x0404)
                                DataCenter.lang = "tw";
                            else if (DataCenter.PlatformInfo.DisplayLCID == 0x0804)
                                DataCenter.lang = "cn";
                            else
                                DataCenter.lang = "global";
                            
                            // These control writes are made without Dispatcher.Invoke, so they run
                            // on whichever thread called Transfer_Command.
                            if (DataCenter._mainWindow != null)
                            {
                                // 0x0415 (1045) gets a smaller 34-point heading; all other
                                // languages get 40.
                                if (DataCenter.PlatformInfo.DisplayLCID == 0x0415)
                                    DataCenter._mainWindow.TB_AfterSales.FontSize = 34;
                                else
                                    DataCenter._mainWindow.TB_AfterSales.FontSize = 40;
                            }

                            // Label and combo-box widths are tuned per language. The switch
                            // compares decimal strings, so 1036 is 0x040C, 1045 is 0x0415, 2070 is
                            // 0x0816 and 1049 is 0x0419.
                            if (DataCenter._ServiceLocation != null)
                            {
                                switch (DataCenter.PlatformInfo.DisplayLCID.ToString())
                                {
                                    // These three LCIDs widen the labels to 220 and 195 and narrow
                                    // the combo boxes to 650, with the no-internet notice shifted
                                    // right to 220.
                                    case "1036":    //France
                                    case "1045":    //Poland
                                    case "2070":    //Portugal
                                        DataCenter._ServiceLocation.tb_product.Width = 220;
                                        DataCenter._ServiceLocation._CB_product.Width = 650;
                                        DataCenter._ServiceLocation._CB_product.Margin = new Thickness(0, 0, 0, 0);

                                        DataCenter._ServiceLocation.tb_state.Width = 195;
                                        DataCenter._ServiceLocation.tb_state.Margin = new Thickness(60, 0, 0, 0);
                                        DataCenter._ServiceLocation._CB_state.Width = 650;

                                        DataCenter._ServiceLocation.tb_country.Width = 220;
                                        DataCenter._ServiceLocation._CB_country.Width = 650;
                                        DataCenter._ServiceLocation._CB_country.Margin = new Thickness(0, 0, 0, 0);

                                        DataCenter._ServiceLocation.tb_city.Width = 195;
                                        DataCenter._ServiceLocation.tb_city.Margin = new Thickness(60, 0, 0, 0);
                                        DataCenter._ServiceLocation._CB_city.Width = 650;
                                        DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(220, 40, 0, 0);
                                        break;
                                    // Same widths as the group above, but the combo boxes get a
                                    // 25-unit left margin. The state and city labels get a 35-unit
                                    // margin instead of 60, and the notice is shifted to 245.
                                    case "1049":    //Russia
                                        DataCenter._ServiceLocation.tb_product.Width = 220;
                                        DataCenter._ServiceLocation._CB_product.Width = 650;
                                        DataCenter._ServiceLocation._CB_product.Margin = new Thickness(25, 0, 0, 0);

                                        DataCenter._ServiceLocation.tb_state.Width = 195;
                                        DataCenter._ServiceLocation.tb_state.Margin = new Thickness(35, 0, 0, 0);
                                        DataCenter._ServiceLocation._CB_state.Width = 650;

                                        DataCenter._ServiceLocation.tb_country.Width = 220;
                                        DataCenter._ServiceLocation._CB_country.Width = 650;
                                        DataCenter._ServiceLocation._CB_country.Margin = new Thickness(25, 0, 0, 0);

                                        DataCenter._ServiceLocation.tb_city.Width = 195;
                                        DataCenter._ServiceLocation.tb_city.Margin = new Thickness(35, 0, 0, 0);
                                        DataCenter._ServiceLocation._CB_city.Width = 650;
                                        DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(245, 40, 0, 0);
                                        break;
                                    // Every other LCID restores the narrower labels (144 and 170)
                                    // and 700-wide combo boxes. This lets a later language change
                                    // undo the widened layout.
                                    default:
                                        DataCenter._ServiceLocation.tb_product.Width = 144;
                                        DataCenter._ServiceLocation._CB_product.Width = 700;
                                        DataCenter._ServiceLocation._CB_product.Margin = new Thickness(0, 0, 0, 0);

                                        DataCenter._ServiceLocation.tb_state.Width = 170;
                                        DataCenter._ServiceLocation.tb_state.Margin = new Thickness(60, 0, 0, 0);
                                        DataCenter._ServiceLocation._CB_state.Width = 700;

                                        DataCenter._ServiceLocation.tb_country.Width = 144;
                                        DataCenter._ServiceLocation._CB_country.Width = 700;
                                        DataCenter._ServiceLocation._CB_country.Margin = new Thickness(0, 0, 0, 0);

                                        DataCenter._ServiceLocation.tb_city.Width = 170;
                                        DataCenter._ServiceLocation.tb_city.Margin = new Thickness(60, 0, 0, 0);
                                        DataCenter._ServiceLocation._CB_city.Width = 700;
                                        DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(146, 40, 0, 0);
                                        break;
                                }
                            }
                            // Only 1049 widens the quick-assist button, to 330; every other
                            // language resets it to 280.
                            if (DataCenter._Hotline != null)
                            {
                                if (DataCenter.PlatformInfo.DisplayLCID.ToString() == "1049") //Russia
                                    DataCenter._Hotline.btn_QuickAssist.Width = 330;
                                else
                                    DataCenter._Hotline.btn_QuickAssist.Width = 280;
                            }

                        }
                    }
                    catch
                    { }
                }
            }
            // Every command, matched or not, gets an empty reply.
            return new byte[] { };
        }
        /// <summary>
        /// Keeps the host's callback in DataCenter.Transfer_ToUI; nothing in this class invokes it.
        /// </summary>
        public void Transfer_ToUI(CS_CommonAPI.CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
    /// <summary>
    /// Holds settings for a POST to an AWS API Gateway endpoint ("execute-api" service in
    /// us-west-2) signed with AWS Signature Version 4. That signing scheme is named by the
    /// Algorithm value. Param1 to Param3 carry the names of the request parameters, not their
    /// values.
    /// </summary>
    class AwsApiGatewayRequestParameters_Trobleshooting
    {
        internal string Host { get; set; } = "webservice.example";
        internal string AccessKey { get; set; } = "YOUR_ACCESS_KEY";
        internal string SecretKey { get; set; } = "YOUR_SECRET_KEY";
        internal string Region { get; set; } = "us-west-2";
        internal string Service { get; set; } = "execute-api";
        internal string AbsolutePath { get; set; } = "/production/suppoert-article";
        internal string RequestUrl { get; set; } = "https://webservice.example/production/suppoert-article";
        internal string RequestMethod { get; set; } = "POST";
        internal string Param1 { get; set; } = "type";
        internal string Param2 { get; set; } = "lang";
        internal string Param3 { get; set; } = "product_line";
        internal string ApiKey { get; set; } = "";
        internal string xApiKey { get; set; } = "";
        internal string JsonData { get; set; } = "";
        internal string QueryString { get; set; } = "";
        /// <summary>
        /// The timeout is a nullable int, so a caller can clear it to null instead of using the
        /// 20000 default.
        /// </summary>
        internal int? RequestTimeout { get; set; } = 20000;
        internal string AdditionalHeaders { get; set; } = "";
        internal string SessionToken { get; set; } = "";
        /// <summary>
        /// AWS4-HMAC-SHA256 is the algorithm identifier that Signature Version 4 places in the
        /// Authorization header.
        /// </summary>
        internal string Algorithm { get; set; } = "AWS4-HMAC-SHA256";
    }
}
