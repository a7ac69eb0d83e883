/*
 * Implements the host's UI plugin contract for a contact panel, with DataCenter holding static
 * state shared by the plugin entry points and the panel controls. The host passes in platform
 * info, a feedback callback and raw byte commands. The plugin stores them in DataCenter and swaps
 * merged WPF resource dictionaries to change theme and language. It also resizes controls on
 * panels that already exist. MapToContent lazily creates one MainWindow and moves it into whatever
 * grid the host supplies, so Transfer_StructData can only toggle the tile image after that call.
 * Release removes the merged dictionaries whose source points into this plugin's assembly.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using Object = System.Object;

namespace UC_Dynamic
{
    /// <summary>
    /// Static state shared by PluginClass and the panel controls: host-supplied info, command byte
    /// patterns, lazily created controls and lookup lists for the service-location form.
    /// </summary>
    public static class DataCenter
    {
        internal static int ComponentID = 0;
        /// <summary>
        /// Replaced as a whole by Transfer_StructData. A language command later overwrites only its
        /// DisplayLCID, and DisplayName() and the theme code both read it.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo;

        //PopWindow Var
        internal static String ComponentName = "Contact Us";
        internal static String[] FeatureName = new String[]{"Contact Us"};
        /// <summary>
        /// This default is shown only until DisplayName() runs, because every call to DisplayName()
        /// replaces the array with one for the current LCID.
        /// </summary>
        internal static String[] DisplayName = new String[]{"Contact Us"};

        //Hotline Var
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// The three style commands share their first seven bytes and differ only in the eighth.
        /// Transfer_Command compares the first eight bytes of incoming data with the language one
        /// and reads the LCID from the bytes after it.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x07 };
        internal static byte[] CMD_Change_UIStyle_Dark = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x06 };
        internal static byte[] CMD_ActionData = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        /// <summary>
        /// Win32 message number for window-menu system commands, and the parameter value for a
        /// window menu opened from the keyboard, as defined by the Windows API.
        /// </summary>
        internal const int WM_SYSCOMMAND = 0x112;
        internal const int SC_KEYMENU = 0xF100;

        /// <summary>
        /// One MainWindow is created on the first MapToContent call and reused, so every host grid
        /// shows the same instance and its state.
        /// </summary>
        internal static MainWindow _mainWindow = null;
        /// <summary>
        /// Null until those panels are created. Transfer_Command checks each for null before
        /// adjusting widths, so a language switch before then changes only the resource dictionary.
        /// </summary>
        internal static UC_Hotline _Hotline = null;
        internal static UC_ServiceLocation _ServiceLocation = null;
        internal static Stack<UserControl> _PopWindow_Stack = null;
        internal static System.Collections.Generic.List<double> PreStack_Hotline_ListHeight = new System.Collections.Generic.List<double>();
        internal static int Hotline_List_Count = 0;
        internal static System.Collections.Generic.List<double> PreStack_ServiceLocation_ListHeight = new System.Collections.Generic.List<double>();
        internal static int ServiceLocation_List_Count = 0;
        //因為訪客、管理者文件需統一
        internal static string Hotline_Path = @"C:\ProgramData\PELRAVEL\PELRAVEL Center\Contact Us\HotlineRecord.txt";
        /// <summary>
        /// Built at run time from the common application-data folder, while Hotline_Path is a fixed
        /// drive path; both are machine-wide rather than per-user.
        /// </summary>
        internal static string ServiceLocation_Path = System.IO.Path.Combine(string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\MSI\PELRAVEL Center\Contact Us\Service Location.txt"));
        internal static byte[] CMD_QuickAssist_Init = new byte[] { 0x00, 0x01 };
        internal static byte[] CMD_QuickAssist_Exist = new byte[] { 0x00, 0x02 };
        internal static byte[] CMD_QuickAssist_Open = new byte[] { 0x00, 0x03 };
        internal static byte[] CMD_QuickAssist_Install = new byte[] { 0x00, 0x04 };
        internal static byte[] CMD_RecordData_QuickAssist = new byte[] { 0x00, 0x07 };
        internal static byte[] CMD_SendReocrdData_QuickAssist = new byte[] { 0x00, 0x08 };
        internal static string lang = "";
        // Support-article tiles: UC_Top6_Component takes each tile's image from here by UniqueId.
        internal static System.Collections.Generic.List<cs_Struct._stTop6> _stTop6 = new System.Collections.Generic.List<cs_Struct._stTop6>();

        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };//Get pelravel_center Version
        internal static byte[] CMD_RecordWeb = new byte[] { 0x01, 0x09 };
        internal static byte[] CMD_SendReocrdWeb = new byte[] { 0x01, 0x10 };

        /* multi-Language */
        internal static System.Collections.Generic.List<string> product = new System.Collections.Generic.List<string> { "--Product Category--", "Desktop", "Dragon Collection", "Gaming Gear", "Graphics Cards", "Laptops", "Monitor", "Motherboards", "PC Components" };
        /// <summary>
        /// Entry 0 is a prompt rather than a region, matching the prompt entry at the head of the
        /// product list.
        /// </summary>
        internal static System.Collections.Generic.List<string> State = new System.Collections.Generic.List<string> { "--Select--", "Asia", "Central / South America", "Europe", "North America", "Oceania" };
        /// <summary>
        /// Pairs each product display name with a short ID string; finding one from the other means
        /// scanning this list.
        /// </summary>
        internal static System.Collections.Generic.List<cs_Struct.ServiceLocation_Product> Product_List = new System.Collections.Generic.List<cs_Struct.ServiceLocation_Product>
        {
            new cs_Struct.ServiceLocation_Product(){Product="Motherboards",ID="mb"},
            new cs_Struct.ServiceLocation_Product(){Product="Consumer Electronics",ID="ce"},
            new cs_Struct.ServiceLocation_Product(){Product="Graphics Cards",ID="vga"},
            new cs_Struct.ServiceLocation_Product(){Product="Networking",ID="net"},
            new cs_Struct.ServiceLocation_Product(){Product="Gaming Gear",ID="gd"},
            new cs_Struct.ServiceLocation_Product(){Product="Server",ID="server"},
            new cs_Struct.ServiceLocation_Product(){Product="Barebone",ID="bb"},
            new cs_Struct.ServiceLocation_Product(){Product="Laptops",ID="nb"},
            new cs_Struct.ServiceLocation_Product(){Product="Optical Storage",ID="os"},
            new cs_Struct.ServiceLocation_Product(){Product="IPC",ID="ipc"},
            new cs_Struct.ServiceLocation_Product(){Product="All-in-One PC",ID="aio"},
            new cs_Struct.ServiceLocation_Product(){Product="Desktop",ID="desktop"},
            new cs_Struct.ServiceLocation_Product(){Product="GTablet",ID="windpad"},
            new cs_Struct.ServiceLocation_Product(){Product="Workstation",ID="workstation"},
            new cs_Struct.ServiceLocation_Product(){Product="Dragon Collection",ID="gear"},
            new cs_Struct.ServiceLocation_Product(){Product="Somethings",ID="somethings"},
            new cs_Struct.ServiceLocation_Product(){Product="Vortex",ID="vortex"},
            new cs_Struct.ServiceLocation_Product(){Product="VR Ready",ID="vr"},
            new cs_Struct.ServiceLocation_Product(){Product="VR Backpack PC",ID="backpack"},
            new cs_Struct.ServiceLocation_Product(){Product="Monitor",ID="monitor"},
            new cs_Struct.ServiceLocation_Product(){Product="CE",ID="ce"},
            new cs_Struct.ServiceLocation_Product(){Product="Industrial Tablet",ID="industrial-tablet"},
            new cs_Struct.ServiceLocation_Product(){Product="Content Creation",ID="content-creation"},
            new cs_Struct.ServiceLocation_Product(){Product="Laptop Accessories",ID="nbacc"},
            new cs_Struct.ServiceLocation_Product(){Product="PC Cases",ID="pcc"},
            new cs_Struct.ServiceLocation_Product(){Product="Accessories",ID="acc"},
            new cs_Struct.ServiceLocation_Product(){Product="Content Creation PCs",ID="content-creation-pcs"},
            new cs_Struct.ServiceLocation_Product(){Product="Mini PCs",ID="mini-pcs"},
            new cs_Struct.ServiceLocation_Product(){Product="Content Creation Monitors",ID="content-creation-monitors"},
            new cs_Struct.ServiceLocation_Product(){Product="Professional Monitors",ID="pro-monitors"},
            new cs_Struct.ServiceLocation_Product(){Product="PC Components",ID="pccs"},
            new cs_Struct.ServiceLocation_Product(){Product="Portable Monitor",ID="portable-monitor"},
            new cs_Struct.ServiceLocation_Product(){Product="xxx",ID="monitor-mounts"},
            new cs_Struct.ServiceLocation_Product(){Product="xxxx",ID="monitor-arms"},
            new cs_Struct.ServiceLocation_Product(){Product="Liquid Cooling",ID="liquid-cooling"},
            new cs_Struct.ServiceLocation_Product(){Product="Monitor Arms",ID="monitor-arms"},
            new cs_Struct.ServiceLocation_Product(){Product="Business & Productivity",ID="bnp"},
            new cs_Struct.ServiceLocation_Product(){Product="Power Supply",ID="power-supply"}
        };
        /// <summary>
        /// Parses JSON text into T with DataContractJsonSerializer. It returns default(T), which is
        /// null for reference types, when reading fails, so callers must check the result rather
        /// than catch an exception.
        /// </summary>
        public static T JsonDeserialize<T>(String jsonString)
        {
            DataContractJsonSerializer Json = new DataContractJsonSerializer(typeof(T));
            // Encoding.Unicode turns the text into UTF-16 little-endian bytes, which the
            // serializer reads back from this in-memory stream.
            MemoryStream memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(jsonString));
            try
            {
                // Malformed JSON or a shape that does not fit T throws inside ReadObject and falls
                // into the catch below.
                return (T)Json.ReadObject(memoryStream);
            }
            catch { return default(T); }
        }
    }
    /// <summary>
    /// Implements the host's IPlugin_UI contract. Its methods store what the host passes in
    /// DataCenter and rework the application-wide merged resource dictionaries.
    /// </summary>
    public class PluginClass:IPlugin_UI
    {
        public void ComponentID(int ID)
        {
            DataCenter.ComponentID = ID;
        }

        public String ComponentName()
        {
            return DataCenter.ComponentName;
        }

        public String[] FeatureName()
        {
            return DataCenter.FeatureName;
        }

        /// <summary>
        /// Chooses the display name from PlatformInfo.DisplayLCID, stores it in
        /// DataCenter.DisplayName and returns that array. For example, after a language command
        /// sets LCID 1031, this returns the single entry "Kontaktieren Sie uns".
        /// </summary>
        public String[] DisplayName()
        {
            switch(DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028:
                    DataCenter.DisplayName = new String[]{"聯絡我們"};
                    break;
                case 1031:
                    DataCenter.DisplayName = new String[]{"Kontaktieren Sie uns"};
                    break;
                case 1033:
                    DataCenter.DisplayName = new String[]{"Contact Us"};
                    break;
                case 1036:
                    DataCenter.DisplayName = new String[]{"Contact"};
                    break;
                case 1040:
                    DataCenter.DisplayName = new String[]{"Contattaci"};
                    break;
                case 1041:
                    DataCenter.DisplayName = new String[]{"Contact us"};
                    break;
                case 1042:
                    DataCenter.DisplayName = new String[]{"우리에게 연락하세요"};
                    break;
                case 1045:
                    DataCenter.DisplayName = new String[]{"Skontaktuj się z nami"};
                    break;
                case 1049:
                    DataCenter.DisplayName = new String[]{"Связаться с нами"};
                    break;
                case 1055:
                    DataCenter.DisplayName = new String[]{"İletişime Geçin"};
                    break;
                case 2052:
                    DataCenter.DisplayName = new String[]{"联系我们"};
                    break;
                case 2070:
                    DataCenter.DisplayName = new String[]{"Contacte-nos"};
                    break;
                case 3082:
                    DataCenter.DisplayName = new String[]{"Contacto con nosotros"};
                    break;
                // Any LCID without a case, including 0 when no platform info has arrived yet,
                // falls back to the English name.
                default:
                    DataCenter.DisplayName = new String[]{"Contact Us"};
                    break;
            }
            return DataCenter.DisplayName;
        }

        /// <summary>
        /// Looks up only the one title key in the application resources. Any other key, a missing
        /// resource or a non-string value gives the English fallback.
        /// </summary>
        public String Transfer_MultiLang(String ResourceName)
        {
            String NewString = "";
            try
            {
                if(!String.IsNullOrEmpty(ResourceName))
                {
                    if(ResourceName == "T_Contact Us_Utility_Title_")
                    {
                        // The as cast yields null for a missing key or a value of another type,
                        // and the check below turns that into the fallback.
                        NewString = Application.Current.Resources[ResourceName] as String;
                    }
                }
            } catch { }
            if(String.IsNullOrEmpty(NewString))
            {
                NewString = "Contact Us";
            }
            return NewString;
        }

        /// <summary>
        /// Sets up logging and returns 1 to the host on every call.
        /// </summary>
        public int MainEntry()
        {
            int nResult = 1;
            // Logs go to a component-named folder under the common application-data directory;
            // C_Log.Init creates that folder if it is absent.
            C_Log.Init(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),@"\\PELRAVEL\\PELRAVEL Center\\Contact Us","Contact Us");
            return nResult;
        }

        /// <summary>
        /// Places the single shared MainWindow in the host grid, creating it on first use; the
        /// DisplayName argument is not consulted.
        /// </summary>
        public void MapToContent(String DisplayName,Grid Grid_Content)
        {
            if(DataCenter._mainWindow == null)
            {
                DataCenter._mainWindow = new MainWindow();
            }
            // A WPF element can belong to only one panel at a time, and adding it while it still
            // has a parent throws, so it is first detached from any previous grid.
            Panel aOldParent = DataCenter._mainWindow.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter._mainWindow);

            Grid_Content.Children.Add(DataCenter._mainWindow);
        }

        /// <summary>
        /// Unloads this plugin's resources by removing each merged dictionary whose Source contains
        /// this assembly's pack URI prefix; any failure is ignored.
        /// </summary>
        public void Release()
        {
            try
            {
                // Matches are collected first and removed afterwards, because removing from
                // MergedDictionaries inside the foreach would invalidate its enumerator.
                System.Collections.Generic.List<ResourceDictionary> remove = new System.Collections.Generic.List<ResourceDictionary>();
                foreach(ResourceDictionary res in Application.Current.Resources.MergedDictionaries)
                {
                    if(res.Source != null && res.Source.ToString().Contains("pack://application:,,,/UC_Contact Us;Component/"))
                    {
                        remove.Add(res);
                    }
                }
                for(int i = 0;i < remove.Count;i++)
                {
                    Application.Current.Resources.MergedDictionaries.Remove(remove[i]);
                }
            } catch { }
        }

        /// <summary>
        /// Stores the host's platform info, then applies the theme for UI_Platform 1 to 4 by
        /// swapping the image dictionary and showing or hiding the tile image. Values outside 1 to
        /// 4 change neither.
        /// </summary>
        public void Transfer_StructData(Struct_PlatformInfo PlatformInfo)
        {
            DataCenter.PlatformInfo = PlatformInfo;

            ResourceDictionary myResourceDictionary = new ResourceDictionary();
            try
            {
                if(DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    int SearchIndex = -1;

                    // First finds the dictionary already loaded from the image folder, and IndexOf
                    // gives its position. If none is loaded, First throws and the catch below
                    // appends the theme dictionary instead.
                    SearchIndex = Application.Current.Resources.MergedDictionaries.IndexOf( Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Contact Us;Component/Resources/Img/")) );
                    if(SearchIndex != -1)
                    {
                        myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/Gaming.xaml"),UriKind.RelativeOrAbsolute);
                        // Replacing at the same index keeps the dictionary's place in the merge
                        // order, which decides which dictionary wins when keys repeat; later ones
                        // take precedence.
                        Application.Current.Resources.MergedDictionaries[SearchIndex] = myResourceDictionary;
                    }
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    int SearchIndex = -1;
                    SearchIndex = Application.Current.Resources.MergedDictionaries.IndexOf( Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Contact Us;Component/Resources/Img/")) );
                    if(SearchIndex != -1)
                    {
                        myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/Create.xaml"),UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[SearchIndex] = myResourceDictionary;
                    }
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int SearchIndex = -1;

                    SearchIndex = Application.Current.Resources.MergedDictionaries.IndexOf( Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Contact Us;Component/Resources/Img/")) );
                    if(SearchIndex != -1)
                    {
                        myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/EVA_Dark.xaml"),UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[SearchIndex] = myResourceDictionary;
                    }
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int SearchIndex = -1;

                    SearchIndex = Application.Current.Resources.MergedDictionaries.IndexOf( Application.Current.Resources.MergedDictionaries.First(X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Contact Us;Component/Resources/Img/")) );
                    if(SearchIndex != -1)
                    {
                        myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/EVA_Light.xaml"),UriKind.RelativeOrAbsolute);
                        Application.Current.Resources.MergedDictionaries[SearchIndex] = myResourceDictionary;
                    }
                }
            }
            catch(Exception)
            {
                // Reached, for instance, when no image dictionary was found. The dictionary for
                // the current UI_Platform is then appended at the end of MergedDictionaries.
                if(DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/Gaming.xaml"),UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/Create.xaml"),UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/EVA_Dark.xaml"),UriKind.RelativeOrAbsolute);
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/Resources/Img/EVA_Light.xaml"),UriKind.RelativeOrAbsolute);
                }
                Application.Current.Resources.MergedDictionaries.Add(myResourceDictionary);
            }
            // _mainWindow is null until MapToContent has run, and the resulting exception is
            // swallowed. The tile image therefore only changes if MapToContent was called first.
            try
            {
                if(DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    // Platforms 1 and 2 hide the tile image and 3 and 4 show it. Hidden keeps the
                    // image's layout space, unlike Collapsed.
                    DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Hidden;
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Hidden;
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Visible;
                }
                else if(DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    DataCenter._mainWindow.EVATile_Image.Visibility = Visibility.Visible;
                }
            } catch { }
        }

        /// <summary>
        /// Handles raw commands from the host. Only the language command has an effect, and every
        /// path returns an empty array.
        /// </summary>
        public Byte[] Transfer_Command(Byte[] SourceData)
        {
            if(SourceData != null)
            {
                int result = 0;
                result = C_API.CompareBytes(SourceData,DataCenter.CMD_SendUWP_Version,0,8);

                // A result of 0 is taken as a match on the first 8 bytes of SourceData.
                result = C_API.CompareBytes(SourceData,DataCenter.CMD_Change_UIStyle_Language,0,8);
                if(result == 0)
                {
                    // The payload is everything after the 8-byte header.
                    byte[] lcidByte = new byte[SourceData.Length - 8];
                    Array.Copy(SourceData,8,lcidByte,0,lcidByte.Length);
                    // BitConverter reads the first 4 payload bytes in machine byte order; for
                    // example, 07 04 00 00 gives 0x0407 = 1031 on little-endian hardware. Fewer
                    // than 4 payload bytes throw here, outside the try below.
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(lcidByte,0);

                    try
                    {
                        int SearchIndex = -1;
                        // The language dictionary is located by URI prefix and replaced at the
                        // same index, e.g. LCID 1031 loads MultiLang/1031.xaml. Dictionaries
                        // without a Source are skipped; no match throws and is swallowed by the catch.
                        SearchIndex = Application.Current.Resources.MergedDictionaries.IndexOf( Application.Current.Resources.MergedDictionaries.First( X => X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Contact Us;Component/MultiLang/") ) );
                        if(SearchIndex != -1)
                        {
                            ResourceDictionary myResourceDictionary = new ResourceDictionary();
                            // The LCID names the file directly, so every LCID the host may send
                            // needs a matching MultiLang xaml. Setting a Source that cannot be
                            // loaded throws and is swallowed, which leaves the old language in
                            // place and skips the resizing below.
                            myResourceDictionary.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/MultiLang/{0}.xaml",DataCenter.PlatformInfo.DisplayLCID),UriKind.RelativeOrAbsolute);
                            Application.Current.Resources.MergedDictionaries[SearchIndex] = myResourceDictionary;
                            /* transfer _mainWindow & _Location */
                            if(DataCenter._ServiceLocation != null)
                            {
                                // Labels and combo boxes are sized per language so longer label
                                // text fits. LCIDs 1036, 1045, 2070 and 1049 widen the product and
                                // country labels from 144 to 220, widen the state and city labels
                                // from 170 to 195, and narrow every combo from 700 to 650.
                                String CB_Language = DataCenter.PlatformInfo.DisplayLCID.ToString();
                                if(CB_Language == "1036" | CB_Language == "1045" | CB_Language == "2070")
                                {
                                    DataCenter._ServiceLocation.tb_product.Width = 220;
                                    DataCenter._ServiceLocation._CB_product.Width = 650;
                                    DataCenter._ServiceLocation._CB_product.Margin = new Thickness(0,0,0,0);
                                    DataCenter._ServiceLocation.tb_state.Width = 195;
                                    DataCenter._ServiceLocation.tb_state.Margin = new Thickness(60,0,0,0);
                                    DataCenter._ServiceLocation._CB_state.Width = 650;
                                    DataCenter._ServiceLocation.tb_country.Width = 220;
                                    DataCenter._ServiceLocation._CB_country.Width = 650;
                                    DataCenter._ServiceLocation._CB_country.Margin = new Thickness(0,0,0,0);
                                    DataCenter._ServiceLocation.tb_city.Width = 195;
                                    DataCenter._ServiceLocation.tb_city.Margin = new Thickness(60,0,0,0);
                                    DataCenter._ServiceLocation._CB_city.Width = 650;
                                    DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(220,40,0,0);
                                }
                                else if(CB_Language == "1049")
                                {
                                    // LCID 1049 uses the widths of the group above but shifts the
                                    // product and country combos right by 25 and cuts the state
                                    // and city label margins from 60 to 35. Its offline notice
                                    // moves to 245, which is 220 plus 25.
                                    DataCenter._ServiceLocation.tb_product.Width = 220;
                                    DataCenter._ServiceLocation._CB_product.Width = 650;
                                    DataCenter._ServiceLocation._CB_product.Margin = new Thickness(25,0,0,0);
                                    DataCenter._ServiceLocation.tb_state.Width = 195;
                                    DataCenter._ServiceLocation.tb_state.Margin = new Thickness(35,0,0,0);
                                    DataCenter._ServiceLocation._CB_state.Width = 650;
                                    DataCenter._ServiceLocation.tb_country.Width = 220;
                                    DataCenter._ServiceLocation._CB_country.Width = 650;
                                    DataCenter._ServiceLocation._CB_country.Margin = new Thickness(25,0,0,0);
                                    DataCenter._ServiceLocation.tb_city.Width = 195;
                                    DataCenter._ServiceLocation.tb_city.Margin = new Thickness(35,0,0,0);
                                    DataCenter._ServiceLocation._CB_city.Width = 650;
                                    DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(245,40,0,0);
                                }
                                else
                                {
                                    // Every other LCID restores the default layout, so switching
                                    // back from a wider language undoes the changes above.
                                    DataCenter._ServiceLocation.tb_product.Width = 144;
                                    DataCenter._ServiceLocation._CB_product.Width = 700;
                                    DataCenter._ServiceLocation._CB_product.Margin = new Thickness(0,0,0,0);
                                    DataCenter._ServiceLocation.tb_state.Width = 170;
                                    DataCenter._ServiceLocation.tb_state.Margin = new Thickness(60,0,0,0);
                                    DataCenter._ServiceLocation._CB_state.Width = 700;
                                    DataCenter._ServiceLocation.tb_country.Width = 144;
                                    DataCenter._ServiceLocation._CB_country.Width = 700;
                                    DataCenter._ServiceLocation._CB_country.Margin = new Thickness(0,0,0,0);
                                    DataCenter._ServiceLocation.tb_city.Width = 170;
                                    DataCenter._ServiceLocation.tb_city.Margin = new Thickness(60,0,0,0);
                                    DataCenter._ServiceLocation._CB_city.Width = 700;
                                    DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(146,40,0,0);
                                }
                            }
                            if(DataCenter._Hotline != null)
                            {
                                // The btn_QuickAssist button gets a width of 330 for LCID 1049 and
                                // 280 otherwise.
                                if(DataCenter.PlatformInfo.DisplayLCID.ToString() == "1049")
                                {
                                    DataCenter._Hotline.btn_QuickAssist.Width = 330;
                                }
                                else
                                {
                                    DataCenter._Hotline.btn_QuickAssist.Width = 280;
                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            return new Byte[0];
        }

        /// <summary>
        /// Keeps the host's feedback callback in DataCenter for the panels to use; calling this
        /// again replaces it.
        /// </summary>
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
    }
}
