/*
 * Holds the Service component's shared state as static fields, kept for the whole process: its
 * identity names, fixed byte command codes, cached data lists, data and log file paths, pop-up
 * controls, and the current page and language choices. Every member is static, so all code in the
 * assembly reads and writes the same copies. Fields such as Transfer_ToUI, _mainWindow, _Hotline
 * and _PopWindow_Stack stay null until other code assigns them. The only method, JsonDeserialize,
 * turns JSON text into a typed object and reports any parse failure as default(T) rather than an
 * exception.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// Static field initializers run once, in the order they appear, the first time the class is
    /// touched, so every path and date-based value below is computed at that moment and then kept.
    /// </summary>
    public static class DataCenter
    {
        // -===================================================================================-
        // *                                                                                   *
        // *                                       Define                                      *
        // *                                                                                   *
        // -===================================================================================-
        internal static int ComponentID = 0;
        internal static string ComponentName = "Service";
        internal static string[] FeatureName = { "Service" };
        internal static string[] DisplayName = { "Service" };
        internal static Struct_PlatformInfo PlatformInfo;
        /// <summary>
        /// Starts null; invoking it before some other code assigns a handler throws
        /// NullReferenceException.
        /// </summary>
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// The three UI style commands share their first seven bytes and differ only in the last
        /// one.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x07 };
        internal static byte[] CMD_Change_UIStyle_Dark = { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x05 };
        internal static byte[] CMD_Change_UIStyle_Light = { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x06 };
        internal static byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };
        internal static MainWindow _mainWindow = null;

        /// <summary>
        /// Starts as "global"; the Hotline and ServiceLocation file paths below each come in a
        /// global and a cn variant.
        /// </summary>
        internal static string lang = "global";
        internal static int Display_Page = 0;

        /// <summary>
        /// These lists are created empty at startup and are never null here, so they can be
        /// enumerated before any data is loaded.
        /// </summary>
        internal static List<cs_Struct._stTop4> _stTop4 = new List<cs_Struct._stTop4>();
        internal static List<cs_Struct._stTop6> _stTop6 = new List<cs_Struct._stTop6>();
        internal static List<cs_Struct._stKnowledgeBase> _stKnowledgeBase = new List<cs_Struct._stKnowledgeBase>();


        /// <summary>
        /// The string is concatenated before Path.Combine sees it, so Combine gets a single
        /// argument and returns it unchanged; the backslashes inside the literals do the joining.
        /// CommonApplicationData is the machine-wide folder shared by all users, not a per-user
        /// one.
        /// </summary>
        internal static string CustomerService_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service");
        internal static string Top4_ImagePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service Question");
        internal static string Top6_ImagePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Support Article");
        internal static string KnowledgeBase_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Knowledge Base");
        /// <summary>
        /// The date is formatted as MM-dd-yyyy once, during static initialization, so a process
        /// that runs past midnight keeps writing under the name from its first access.
        /// </summary>
        internal static string LogFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Log-" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt");

        internal static byte[] CMD_SendUWP_Version = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        //==========Record Link Count
        internal static byte[] CMD_RecordLink = { 0x01, 0x03 };
        /// <summary>
        /// Each Record command is paired with a Send command whose second byte is one higher:
        /// 0x03/0x04 for Link, 0x05/0x06 for Search and 0x07/0x08 for Web.
        /// </summary>
        internal static byte[] CMD_SendReocrdLink = { 0x01, 0x04 };
        internal static byte[] CMD_RecordSearch = { 0x01, 0x05 };
        internal static byte[] CMD_SendReocrdSearch = { 0x01, 0x06 };
        internal static byte[] CMD_RecordWeb = { 0x01, 0x07 };
        internal static byte[] CMD_SendReocrdWeb = { 0x01, 0x08 };


        //==========DeviceControl Send////////
        internal static byte[] CMD_SetTop4_RegLanguageType = { 0x70, 0x01, 0x01 };
        /// <summary>
        /// The four DeviceControl commands share the first two bytes and differ only in the third,
        /// which runs from 0x01 to 0x04.
        /// </summary>
        internal static byte[] CMD_SetTop6_RegLanguageType = { 0x70, 0x01, 0x02 };
        internal static byte[] CMD_SetTop8_RegLanguageType = { 0x70, 0x01, 0x03 };
        internal static byte[] CMD_Selected_Hotline_Location = { 0x70, 0x01, 0x04 };
        //==========DeviceControl Send////////


        //==========UIFramework Send

        internal static byte[] CMD_UPDATE_UI_SHOW = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        /// <summary>
        /// Show and hide differ only in the last byte, 0x01 against 0x02; the pop-window mask pair
        /// below follows the same pattern.
        /// </summary>
        internal static byte[] CMD_UPDATE_UI_HIDE = { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        internal static byte[] CMD_Show_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_Hide_PopWindow_Mask = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
        //============================

        internal static UC_Hotline _Hotline = null;
        internal static UC_ServiceLocation _ServiceLocation = null;
        /// <summary>
        /// Null until assigned. As a Stack it is last-in first-out, so Pop returns the most
        /// recently pushed control.
        /// </summary>
        internal static Stack<UserControl> _PopWindow_Stack = null;


        internal static List<double> PreStack_Hotline_ListHeight = new List<double>();   //偵測是否為垂直展開TreeView
        internal static int Hotline_List_Count = 0;                                        //偵測TreeView資料數目            
        internal static List<double> PreStack_ServiceLocation_ListHeight = new List<double>();    //偵測是否為垂直展開TreeView
        internal static int ServiceLocation_List_Count = 0;                                        //偵測TreeView資料數目
        /// <summary>
        /// These values match the Win32 SC_KEYMENU system command and the WM_SYSCOMMAND message id.
        /// </summary>
        internal const int SC_KEYMENU = 0xF100;
        internal const Int32 WM_SYSCOMMAND = 0x0112;



        /// <summary>
        /// All four Hotline text files sit in the same Service folder as CustomerService_Path and
        /// differ only in file name.
        /// </summary>
        internal static string Hotline_country_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service_HotlineCountry.txt");
        internal static string Hotline_global_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service_HotlineRecord.txt");
        internal static string Hotline_cn_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service_HotlineRecord_cn.txt");
        internal static string Hotline_productline_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service_Hotline_Productline.txt");
        /// <summary>
        /// Unlike the Hotline names, two of the ServiceLocation file names contain a space, and
        /// that space must be kept when the paths are used.
        /// </summary>
        internal static string ServiceLocation_global_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service Location.txt");
        internal static string ServiceLocation_cn_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\Service Location_cn.txt");
        internal static string ServiceLocation_productline_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Service\ServiceLocation_Productline.txt");

        #region ======== QuickAssist send ========
        /// <summary>
        /// The QuickAssist commands differ only in their second byte, which runs from 0x01 to 0x04;
        /// the record pair below continues with 0x07 and 0x08.
        /// </summary>
        internal static byte[] CMD_QuickAssist_Init = { 0x00, 0x01 };
        internal static byte[] CMD_QuickAssist_Exist = { 0x00, 0x02 };
        internal static byte[] CMD_QuickAssist_Open = { 0x00, 0x03 };
        internal static byte[] CMD_QuickAssist_Install = { 0x00, 0x04 };
        #endregion

        #region ==========Record Link Count send===========
        internal static byte[] CMD_RecordData_QuickAssist = { 0x00, 0x07 };
        internal static byte[] CMD_SendReocrdData_QuickAssist = { 0x00, 0x08 };
        #endregion

        #region ========== ServiceLocation ==========
        /// <summary>
        /// Empty until assigned.
        /// </summary>
        internal static string homeGeographicRegion = string.Empty;
        /// <summary>
        /// Index 0 of this list and of State is a heading entry, not a real choice; real product
        /// and location choices start at index 1.
        /// </summary>
        internal static List<string> product = new List<string> { "--Product Category--", "Desktop", "Gaming Gear", "Graphics Cards", "Laptops", "Monitor", "Motherboards", "PC Components" };
        internal static List<string> State = new List<string> { "--Location--", "Asia", "Central / South America", "Europe", "North America", "Oceania" };
        /// <summary>
        /// Maps display names to short IDs. IDs are not unique: "ce" and "monitor-arms" each appear
        /// under two Product names. A search by ID can therefore match more than one entry, while a
        /// search by name finds one.
        /// </summary>
        internal static List<cs_Struct.ServiceLocation_Product> Product_List = new List<cs_Struct.ServiceLocation_Product>
        {
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Motherboards",
                ID = "mb"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Consumer Electronics",
                ID = "ce"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Graphics Cards",
                ID = "vga"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Networking",
                ID = "net"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Gaming Gear",
                ID = "gd"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Server",
                ID = "server"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Barebone",
                ID = "bb"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Laptops",
                ID = "nb"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Optical Storage",
                ID = "os"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "IPC",
                ID = "ipc"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "All-in-One PC",
                ID = "aio"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Desktop",
                ID = "desktop"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "GTablet",
                ID = "windpad"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Workstation",
                ID = "workstation"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Dragon Collection",
                ID = "gear"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Somethings",
                ID = "somethings"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Vortex",
                ID = "vortex"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "VR Ready",
                ID = "vr"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "VR Backpack PC",
                ID = "backpack"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Monitor",
                ID = "monitor"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "CE",
                ID = "ce"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Industrial Tablet",
                ID = "industrial-tablet"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Content Creation",
                ID = "content-creation"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Laptop Accessories",
                ID = "nbacc"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "PC Cases",
                ID = "pcc"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Accessories",
                ID = "acc"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Content Creation PCs",
                ID = "content-creation-pcs"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Mini PCs",
                ID = "mini-pcs"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Content Creation Monitors",
                ID = "content-creation-monitors"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Professional Monitors",
                ID = "pro-monitors"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "PC Components",
                ID = "pccs"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Portable Monitor",
                ID = "portable-monitor"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "xxx",
                ID = "monitor-mounts"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "xxxx",
                ID = "monitor-arms"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Liquid Cooling",
                ID = "liquid-cooling"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Monitor Arms",
                ID = "monitor-arms"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Business & Productivity",
                ID = "bnp"
            },
            new cs_Struct.ServiceLocation_Product
            {
                Product = "Power Supply",
                ID = "power-supply"
            }
        };
        #endregion
        // -===================================================================================-
        // *                                                                                   *
        // * Developer Code                                                                *
        // *                                                                                   *
        // -===================================================================================-
        public static T JsonDeserialize<T>(string jsonString)
        {
            // The serializer is built for typeof(T), so the JSON members are bound to T's data
            // contract and any extra JSON members are ignored.
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
            // A null jsonString makes GetBytes throw ArgumentNullException here, outside the try,
            // so that exception reaches the caller. The text is encoded as UTF-16, a format the
            // serializer's reader detects and accepts.
            System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Text.Encoding.Unicode.GetBytes(jsonString));
            try
            {
                // The cast cannot fail for matching input, since the serializer was built for
                // typeof(T).
                return (T)ser.ReadObject(ms);
            }
            catch
            {
                // Any failure, including empty text, malformed JSON or a member type mismatch,
                // returns null for reference types or a zero-filled value for structs. A caller
                // therefore cannot tell a failed parse from JSON that really held null or
                // defaults.
                return default(T);
            }
        }
    }
}
