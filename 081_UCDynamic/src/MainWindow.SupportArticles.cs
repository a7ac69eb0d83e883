/*
 * Opens the Support Article page and fills its list of six support articles, either from a cached
 * text file or from an online query. The click handler reads the language saved in the registry
 * under Component\Service and compares it with DataCenter.lang. When they match, it looks for a
 * Top6*.txt file whose name ends with today's date, falls back to an older file or a
 * platform-specific query, and sends the language to another component once a query succeeds. UI
 * changes are queued on DataCenter._mainWindow's dispatcher, while state is shared through
 * DataCenter._stTop6, NowPage and the bSupportArticle_internet flag.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Documents;
using Newtonsoft.Json;
using System.IO;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using static UC_Dynamic.cs_Struct;
using System.Net.Http;
using System.Text;
using System.Windows.Input;
using ixleRex;
using C_Log = ixleRex.C_Log;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Runs only on the first click after another page was shown. It queues the layout change,
        /// then takes one of four routes: today's cached file, a query with an older file as
        /// fallback, a query with no file at all, or Top6_Internet_Reload when the registry
        /// language differs. Each route except the early returns ends by restoring the arrow cursor
        /// and setting bSupportArticle_internet to true.
        /// </summary>
        private void Btn_SupportArticle_Click()
        {
            // 2025/7/28 - Check if selected language is different from registry, if so, switch to that language first
            string SelectedLanguage = C_Registry.GetKeyValue(@"Component\Service", "LanguageSelected6");
            // Repeated clicks while NowPage is already "SupportArticle" fall straight through, so
            // no reload or network query happens twice.
            if (NowPage != "SupportArticle")
            {
                NowPage = "SupportArticle";
                // Resets paging to the first page whenever the Support Article page is entered.
                DataCenter.Display_Page = 1;
                // 2025/7/28 - Show SupportArticle grid immediately
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => {
                    // The troubleshooting grid copies this control's own current Visibility
                    // instead of being forced visible. If the control is hidden or collapsed, the
                    // grid stays that way too.
                    Grid_Troubleshooting_Base.Visibility = this.Visibility;
                    AfterSalesSubTitle.Visibility = Visibility.Visible;
                    SupportArticleSubTitle.Visibility = Visibility.Visible;
                    Grid_Service_Question.Visibility = Visibility.Hidden;
                    Btn_Troubleshooting_Text_More.Visibility = Visibility.Visible;

                    // The knowledge base grid, its stack and its More button are hidden so that
                    // only one of the two article lists shows at a time.
                    Grid_Knowledge_Base.Visibility = Visibility.Hidden;
                    Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                    Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                }));
                // A mismatch between the registry language and DataCenter.lang skips this whole
                // block and is handled at the end of the method by Top6_Internet_Reload.
                bool needLanguageUpdate = (SelectedLanguage != DataCenter.lang);
                if(needLanguageUpdate == false)//No switch to different language
                {
                    C_Log.Print("Support Article(a1)");
                    // The wait cursor is set through the dispatcher. Every exit from this block,
                    // including early returns and exceptions, queues Cursors.Arrow again.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = Cursors.Wait));
                    try
                    {
                        // Creates the cache folder on first use. Directory.GetFiles below would
                        // throw if the folder did not exist, so it must be created first.
                        if (!Directory.Exists(DataCenter.Top6_ImagePath))
                        {
                            Directory.CreateDirectory(DataCenter.Top6_ImagePath);
                            C_Log.Print("Support Article(a2)");
                        }

                        // Only names that start with Top6 and end in .txt count as cached article
                        // lists. An empty folder gives an empty array, which sends control to the
                        // no-file branch further down.
                        string[] Files_TextPath = Directory.GetFiles(DataCenter.Top6_ImagePath, "Top6*.txt");

                        // Yes means a file from today was found and No means at least one older
                        // file exists. Both stay false when the array is empty.
                        bool Yes = false;
                        bool No = false;
                        string Yes_Files = "";
                        string No_Files = "";
                        foreach (string Files_Path in Files_TextPath)
                        {
                            // The expected suffix is today's local date in MM-dd-yyyy form plus
                            // ".txt", so a file named Top6 followed by today's month, day and
                            // four-digit year matches. The file name must put the date directly
                            // before the extension.
                            string File2 = DateTime.Today.ToString("MM-dd-yyyy") + ".txt";
                            if (Files_Path.EndsWith(File2))
                            {
                                Yes = true;
                                Yes_Files = Files_Path;
                                C_Log.Print("Support Article(a3)");
                                // The first file dated today wins, and the search stops there.
                                break;
                            }
                            else
                            {
                                // Holds the last non-matching path seen before a match or before
                                // the end of the array. The order therefore depends on what
                                // Directory.GetFiles returns, and this older file is later used as
                                // the offline fallback.
                                No_Files = Files_Path;
                                No = true;
                            }
                        }
                        // A file from today is reused as-is, with no network query.
                        if (Yes)//如果是同一天就完全不需要連接網路所以繼續使用原本文字內容
                        {
                            C_Log.Print("Support Article(a4)");
                            //使用原本的字典
                            if (SelectedLanguage == DataCenter.lang) //如果更改語言 需要重製資料
                            {
                                // The file is expected to hold a JSON array of _stTop6 entries. A
                                // null result, for example from an empty file, triggers a reload
                                // from the network instead.
                                DataCenter._stTop6 = JsonDeserialize<List<_stTop6>>(File.ReadAllText(Yes_Files));
                                if (DataCenter._stTop6 != null)
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        foreach (var item in DataCenter._stTop6)
                                        {
                                            string filename = item.icon;
                                            // Keeps everything after the slash that starts
                                            // "/icon". For "a/b/icon3.png", IndexOf gives 3 and
                                            // Substring(4) gives "icon3.png". If "/icon" is
                                            // absent, IndexOf returns -1 and Substring(0) keeps
                                            // the whole string.
                                            int finda = filename.IndexOf("/icon");
                                            string f = filename.Substring(finda + 1);
                                            // Points each item at an image bundled as a resource
                                            // in the UC_Service assembly, rather than at the
                                            // address stored in the file. This lets icons load
                                            // without a network connection.
                                            item.ImagePath = $"pack://application:,,,/UC_Service;Component/Images/{f}";
                                        }
                                        Grid_Service_Question.Visibility = Visibility.Visible;
                                        // Lays out the articles only after every ImagePath has
                                        // been set, since both steps run in the same dispatcher
                                        // call.
                                        Top6_Placement();
                                    }));
                                }
                                else
                                {
                                    // The cached file could not be parsed, so a fresh download is
                                    // tried. Control then continues to the common exit, which sets
                                    // bSupportArticle_internet to true.
                                    Top6_Internet_Reload();
                                }
                            }
                            else
                            {
                                Top6_Internet_Reload();
                            }
                        }
                        else
                        {
                            // Older cached files exist but none is from today, so a fresh query is
                            // tried first and the stale file serves as the fallback.
                            if (No)//不同一天
                            {
                                C_Log.Print("Support Article(a9)");
                                var Context_Reault = string.Empty;
                                // The platform type picks the category passed to
                                // Query_TrobleShooting. VanGogh uses "mb", Pegasus and Tower use
                                // "desktop", Sterling uses "nb", and every other platform is
                                // decided by the detected hardware below.
                                switch (DataCenter.PlatformInfo.PlatformType)
                                {
                                    case Enum_Platform.VanGogh:
                                        Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                        break;
                                    case Enum_Platform.Pegasus:
                                    case Enum_Platform.Tower:
                                        Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "desktop");
                                        break;
                                    case Enum_Platform.Sterling:
                                        Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "nb");
                                        break;
                                    // Hardware checks run in a fixed priority: a VGA HardwareID
                                    // containing "1462" gives "vga", otherwise a monitor DeviceID
                                    // containing "PELRAVEL" gives "monitor", and otherwise the
                                    // result is "mb".
                                    default:
                                        bool Nvidia = false;
                                        try
                                        {
                                            var VGA_Count = DataCenter.PlatformInfo.VGAInfo.Count;
                                            if (VGA_Count > 0)
                                            {
                                                for (int i = 0; i < VGA_Count; i++)
                                                {
                                                    // The loop keeps going after a match, but any single
                                                    // match is enough to set the flag.
                                                    if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("1462"))
                                                    {
                                                        Nvidia = true;
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                        if (Nvidia)
                                        {
                                            Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "vga");
                                        }
                                        else
                                        {
                                            bool Monitor = false;
                                            try
                                            {
                                                var Monitor_Count = DataCenter.PlatformInfo.MonitorInfo.Count;
                                                if (Monitor_Count > 0)
                                                {
                                                    for (int i = 0; i < Monitor_Count; i++)
                                                    {
                                                        // Unlike the VGA loop, this loop stops at the first
                                                        // matching monitor.
                                                        if (DataCenter.PlatformInfo.MonitorInfo[i].DeviceID.Contains("PELRAVEL"))
                                                        {
                                                            Monitor = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (Monitor)
                                                {                                                   
                                                    Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "monitor");
                                                }
                                                else
                                                {                                                    
                                                    Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                }
                                            }
                                            catch
                                            {                                                
                                                // Any exception while reading monitor data falls
                                                // back to the "mb" category, so a query is always
                                                // attempted.
                                                Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                            }
                                        }
                                        break;
                                }
                                // Only the exact string "true" counts as success. Any other return
                                // value, including "false" or an error text, falls back to the
                                // older cached file.
                                if (Context_Reault != "true")
                                {
                                    // Reads the stale file remembered in No_Files. This path is
                                    // reached only when No is true, so No_Files is never empty
                                    // here.
                                    DataCenter._stTop6 = JsonDeserialize<List<_stTop6>>(File.ReadAllText(No_Files));
                                    if (DataCenter._stTop6 == null)
                                    {
                                        // This check only chooses which log code is written. The
                                        // user sees no message on this path.
                                        if (Check_Internet() == true)
                                        {
                                            if (Context_Reault == "false")
                                            {
                                                C_Log.Print("Support Article(a17)");
                                            }
                                            else
                                            {
                                                C_Log.Print("Support Article(a10)" + Context_Reault);
                                            }
                                        }
                                        else//無網路
                                        {
                                            C_Log.Print("Support Article(a11)");
                                        }
                                        // Clears the flag and returns early, so the common exit
                                        // that would set bSupportArticle_internet to true is
                                        // skipped.
                                        bSupportArticle_internet = false;
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                                        return;
                                    }
                                    // The stale list is shown with its icons remapped to bundled
                                    // images, in the same way as for today's file.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        foreach (var item in DataCenter._stTop6)
                                        {
                                            string filename = item.icon;
                                            int finda = filename.IndexOf("/icon");
                                            string f = filename.Substring(finda + 1);
                                            item.ImagePath = $"pack://application:,,,/UC_Service;Component/Images/{f}";
                                        }
                                        Grid_Service_Question.Visibility = Visibility.Visible;
                                        Top6_Placement();
                                    }));
                                }
                                else//有網路，下載內容再解析
                                {
                                    // No file is read on this path. The grid is shown and
                                    // Top6_Placement is queued before the language command is sent
                                    // below.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Grid_Service_Question.Visibility = Visibility.Visible;
                                        Top6_Placement();
                                    }));
                                    // Encodes the language code as UTF-8, so each character may
                                    // take more than one byte.
                                    byte[] _Lang = new byte[0];
                                    _Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                    // Array.Resize keeps the first three bytes of the existing
                                    // command, which act as its fixed header, and then sizes the
                                    // array to fit the language. For "en", the array becomes 5
                                    // bytes long.
                                    System.Array.Resize(ref DataCenter.CMD_SetTop6_RegLanguageType, 3 + _Lang.Length);
                                    // Writes the language bytes starting at index 3, right after
                                    // the header. With "en", bytes 3 and 4 hold 'e' and 'n'.
                                    System.Array.Copy(_Lang, 0, DataCenter.CMD_SetTop6_RegLanguageType, 3, _Lang.Length);
                                    // Sends the updated command to the component identified by
                                    // DataCenter.ComponentID. The command array is shared through
                                    // DataCenter, so a later call resizes it again.
                                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop6_RegLanguageType);

                                    C_Log.Print("2. Top6 = " + DataCenter.CMD_SetTop6_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    // Marks that the article list came from a successful online
                                    // query.
                                    bSupportArticle_internet = true;
                                }
                            }
                            else
                            {
                                // No Top6 file exists at all, so there is nothing to fall back on
                                // and a network connection is required.
                                C_Log.Print("Support Article(a12)");
                                // The return value is ignored here. The branch below is decided by
                                // the bCheckNet field, which is read right after this call.
                                Check_Internet();
                                if(bCheckNet == true)
                                {
                                    // Uses the same platform and hardware rules for choosing the
                                    // category as the stale-file branch above.
                                    var Context_Reault = string.Empty;
                                    switch (DataCenter.PlatformInfo.PlatformType)
                                    {
                                        case Enum_Platform.VanGogh:
                                            Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                            break;
                                        case Enum_Platform.Pegasus:
                                        case Enum_Platform.Tower:
                                            Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "desktop");
                                            break;
                                        case Enum_Platform.Sterling:
                                            Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "nb");
                                            break;
                                        default:
                                            bool Nvidia = false;
                                            try
                                            {
                                                var VGA_Count = DataCenter.PlatformInfo.VGAInfo.Count;
                                                if (VGA_Count > 0)
                                                {
                                                    for (int i = 0; i < VGA_Count; i++)
                                                    {
                                                        if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("1462"))
                                                        {
                                                            Nvidia = true;
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                            if (Nvidia)
                                            {
                                                Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "vga");
                                            }
                                            else
                                            {
                                                bool Monitor = false;
                                                try
                                                {
                                                    var Monitor_Count = DataCenter.PlatformInfo.MonitorInfo.Count;
                                                    if (Monitor_Count > 0)
                                                    {
                                                        for (int i = 0; i < Monitor_Count; i++)
                                                        {
                                                            if (DataCenter.PlatformInfo.MonitorInfo[i].DeviceID.Contains("PELRAVEL"))
                                                            {
                                                                Monitor = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (Monitor)
                                                    {
                                                        Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "monitor");
                                                    }
                                                    else
                                                    {
                                                        Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                    }
                                                }
                                                catch
                                                {
                                                    Context_Reault = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                }
                                            }
                                            break;
                                    }
                                    // Success follows the same steps as in the stale-file branch:
                                    // show the list, then send the language command.
                                    if (Context_Reault == "true")
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Grid_Service_Question.Visibility = Visibility.Visible;
                                            Top6_Placement();
                                        }));
                                        byte[] _Lang = new byte[0];
                                        _Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        System.Array.Resize(ref DataCenter.CMD_SetTop6_RegLanguageType, 3 + _Lang.Length);
                                        System.Array.Copy(_Lang, 0, DataCenter.CMD_SetTop6_RegLanguageType, 3, _Lang.Length);
                                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop6_RegLanguageType);

                                        C_Log.Print("3. Top6 = " + DataCenter.CMD_SetTop6_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                        bSupportArticle_internet = true;
                                    }
                                    else
                                    {
                                        // The query failed and there is no file to fall back on.
                                        // The no-information text from the T_CS_NoInformation
                                        // resource replaces the article list and both subtitles.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation");
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;

                                            Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            Grid_Service_Question.Visibility = Visibility.Hidden;
                                            AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        C_Log.Print("Support Article(a13)");
                                        // Returns before the common exit, so
                                        // bSupportArticle_internet stays false.
                                        bSupportArticle_internet= false;
                                        return;
                                    }
                                }
                                else 
                                {
                                    // With no connection, the warning text is shown instead of the
                                    // no-information text, inside the same no-internet grid.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Service_Warning_Text.Visibility = Visibility.Visible;
                                        Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                        Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                        Grid_Service_Question.Visibility = Visibility.Hidden;
                                        AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                        SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                        Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    // This path clears bServiceQuestion_internet and logs a
                                    // Service Question code, and it leaves
                                    // bSupportArticle_internet unchanged.
                                    bServiceQuestion_internet = false;
                                    C_Log.Print("Service Question(s14-1)");
                                    return;
                                }                                 
                            }                            
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from file access, JSON parsing or the queries are only
                        // logged. Execution then continues to the common exit below.
                        C_Log.Print("Support Article(a15):" + ex.ToString());
                    }
                    // Both the normal paths and the exception path reach this point, so the cursor
                    // is always restored.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = Cursors.Arrow));
                    //如果正常或是異常都要跳到這裡。
                    bSupportArticle_internet = true;
                    // Returning here keeps the language-mismatch handling below from running for
                    // the same click.
                    return;
                }
                // Reached only when the registry language differs from DataCenter.lang. The cache
                // is skipped and the list is reloaded for the new language.
                if(SelectedLanguage != DataCenter.lang)
                {
                    Top6_Internet_Reload();
                    // Here the cursor is set directly on the calling thread, unlike the dispatcher
                    // calls used everywhere else in this method.
                    Mouse.OverrideCursor = Cursors.Arrow;
                }
            }            
        }
    }
}
