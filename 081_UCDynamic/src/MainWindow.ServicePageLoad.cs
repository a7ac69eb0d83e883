/*
 * Decides, each time the service control is shown, where its support lists come from: a cached
 * text file dated today, an older cached file, or a network query. It then queues the matching UI
 * state on the main window's dispatcher. UsLoaded first tells the host over the client channel
 * that the page was clicked and reads three stored language values through C_Registry.GetKeyValue.
 * It then branches on the selected tab: index 0 loads the Top4 list and then the Top6 list, and
 * index 1 loads the knowledge-base list. The shared bfirst flag makes this cache-or-network work
 * run once; later calls only reload when a stored language differs from DataCenter.lang. Loaded
 * lists live in static DataCenter fields that the placement and reload helpers read, and the
 * method never waits for the UI updates it queues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Service_Center.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        #region Original
        /// <summary>
        /// Runs the whole sequence on the caller's thread and hands only UI work to the dispatcher.
        /// Many branches end with an early return that skips everything after them, including the
        /// Support Article section and the closing cursor reset. Exceptions that escape the inner
        /// try blocks are logged by the outer catch. The method can be called repeatedly; the
        /// bfirst field decides whether a call does the full first load or only a language check.
        /// </summary>
        public void UsLoaded()
        {
            // Set before anything else, so even a call that fails early in the outer catch leaves
            // the shared display page value at zero.
            DataCenter.Display_Page = 0;
            // The outer try also covers the host notification and the registry reads, so a failure
            // in either ends the call with only a log entry and no tab handling.
            try //fist loading then inite index
            {                
                //Tell the host, UC is visual and loaded.
                byte[] Action = System.Text.Encoding.UTF8.GetBytes("Service_MainPage_Click");
                // Array.Resize keeps the first eight bytes already in CMD_ActionData and sizes the
                // buffer to fit the text after them. The UTF-8 name here is 22 bytes, so the
                // buffer becomes 30 bytes with the text at offsets 8 to 29. If the buffer held
                // fewer than eight bytes, the new leading slots are zero.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + Action.Length);
                // The copy has to follow the resize; copying into the old buffer would overrun it
                // whenever it is shorter than eight plus the text length.
                Array.Copy(Action, 0, DataCenter.CMD_ActionData, 8, Action.Length);
                // This message uses the fixed ID shown, not DataCenter.ComponentID, which the
                // later language messages use. It comes before any tab check, so it is sent on
                // every call, including repeat calls where nothing is reloaded.
                CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData); // Sending button have been clicked.

                //check local setting and register language
                string readout4 = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Service", "LanguageSelected4");
                // Each readout is later compared with DataCenter.lang using string equality, which
                // is ordinal and case-sensitive, so a stored value that differs only in letter
                // case counts as a different language. readout4 gates the Top4 list. readout6,
                // together with readout4, gates Top6. readout8 gates the knowledge base.
                string readout6 = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Service", "LanguageSelected6");
                string readout8 = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Service", "LanguageSelected8");
                // If any readout is null, the ToString calls here throw, and the outer catch ends
                // the call before either tab is handled.
                ixleRex.C_Log.Print("Register value: Top4=" + readout4.ToString() + " ,Top6=" + readout6.ToString() + " ,Top8=" + readout8.ToString());
                // Index 0 drives the Service Question and Support Article lists and index 1 drives
                // the knowledge base; any other index ends the call after the host message and the
                // log line.
                if (this.tabControlMenuSelectIndex == 0)
                {
                    // Service Question
                    // when click Main Page-> Service -> Service Question
                    // 1. when internet is connect and the language is different with real-time time api
                    // Read Lang control then judge if it need to reload
                    // 2. when internet is connect and the language is same with real-time time api
                    // Read Lang control then judge if it need to reload                    
                    // 3. when internet is disconnect. check if file is exist, if not show "please connect net".
                    // when first call UsLoaded, it is not loaded before. check if image folder is exist.
                    // if not exist, create folder.
                    // check if file name of the day is exist. if not, query info. 

                    if (bfirst == false)
                    {
                        // The flag is set before any loading, so an exception or early return
                        // below still counts as the first load, and the next call takes the
                        // language-check branch instead of retrying. The knowledge-base tab tests
                        // the same bfirst field, so whichever tab loads first uses up the
                        // full-load path for both.
                        bfirst = true;
                        // BeginInvoke returns at once, and this panel reset runs later on the
                        // dispatcher thread. Callbacks queued at the same priority run in queue
                        // order, so every result or warning view queued later in this call lands
                        // after the reset and is not overwritten by it.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            // Clearing the Service Question children drops items from an earlier
                            // load. The grid then stays hidden until a Top6 success path shows it
                            // again.
                            this.Grid_Service_Question.Children.Clear();
                            this.Grid_Troubleshooting_Base.Visibility = Visibility.Visible;
                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                            // The subtitles and the more button start visible, so a successful
                            // load needs no extra step; each failure view below hides them again.
                            this.AfterSalesSubTitle.Visibility = Visibility.Visible;
                            this.SupportArticleSubTitle.Visibility = Visibility.Visible;
                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Visible;
                            // The knowledge-base load shows Stack_KnowledgeBase,
                            // Grid_Knowledge_Base and its more button, so this tab hides them here
                            // in case that load ran before.
                            this.Grid_Service_NoInternet.Visibility = Visibility.Hidden;
                            this.Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                            this.Grid_Knowledge_Base.Visibility = Visibility.Hidden;
                            this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                            // The wait cursor is an application-wide override. Each exit path that
                            // ends in a warning or result view queues Cursors.Arrow, and when no
                            // early return happens the closing block of this path resets it.
                            Mouse.OverrideCursor = Cursors.Wait;
                        }));
                        // Logged on the calling thread right after queuing, so this line can
                        // appear in the log before the panel reset has actually run.
                        ixleRex.C_Log.Print("Loaded in Service Question");
                        try
                        {
                            // Creating the folder keeps GetFiles below from throwing on a missing
                            // directory. A new folder gives an empty list, which leads to the
                            // no-file branch.
                            if (!Directory.Exists(DataCenter.Top4_ImagePath))
                            {
                                Directory.CreateDirectory(DataCenter.Top4_ImagePath);
                            }
                            // The pattern matches text files whose names start with Top4 in this
                            // folder only, not in subfolders. The loop below tells today's file
                            // from older ones by the date text at the end of the name.
                            string[] allFiles = Directory.GetFiles(DataCenter.Top4_ImagePath, "Top4*.txt", SearchOption.TopDirectoryOnly);
                            // The two flags split the folder into three cases, tested in order: a
                            // file dated today, only older files, or no files at all.
                            bool hasSameDayFile = false;
                            bool hasNoSameDayFile = false;
                            // The empty strings mean no file was found; each path is read only
                            // when its matching flag is true.
                            string file_top4 = "";//same day
                            string fileNoSameDay_top4 = "";//no same day
                            // The scan stops at the first file ending with today's name, and once
                            // that file is found the older fallback is not used. With only older
                            // files present, fileNoSameDay_top4 ends up as whichever of them
                            // GetFiles lists last, and GetFiles does not promise any order.
                            foreach (String filePAth in allFiles)
                            {
                                // The date text is built from DateTime.Today in month-day-year
                                // form with .txt appended. Any name ending in exactly that text
                                // counts as today's file, and a file from any other day falls to
                                // the else branch.
                                string desDate = DateTime.Today.ToString("MM-dd-yyyy") + ".txt";//get today's date
                                if (filePAth.EndsWith(desDate))
                                {
                                    hasSameDayFile = true;
                                    file_top4 = filePAth;
                                    break;
                                }
                                else // this file is not today's file
                                {
                                    // Each older file overwrites the one before it, so at most one
                                    // older file is ever read back.
                                    fileNoSameDay_top4 = filePAth;
                                    hasNoSameDayFile = true;
                                }
                            }
                            // A file dated today is used only if the stored Top4 language equals
                            // the current one. Otherwise the list is fetched again through
                            // Top4_Internet_Reload, even though the file exists.
                            if (hasSameDayFile)//same day, read information from File
                            {
                                ixleRex.C_Log.Print("SameDay - UC load index = 0");
                                //if real-time time api is equal readout4
                                if (readout4 == DataCenter.lang)
                                {
                                    // A null result from JsonDeserialize is treated like an empty
                                    // file and leads to a reload. An exception from the read or
                                    // the parse goes to the catch below, which logs it and
                                    // continues into the Support Article section.
                                    DataCenter._stTop4 = JsonDeserialize<List<cs_Struct._stTop4>>(File.ReadAllText(file_top4));
                                    if (DataCenter._stTop4 != null)
                                    {
                                        // Placement is queued after the panel reset from the start
                                        // of the call, so the list is drawn into panels already
                                        // prepared for it.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            Top4_Placement();
                                        }));
                                    }
                                    else// this_file read out = empty
                                    {
                                        // A false result from the reload ends UsLoaded at once,
                                        // skipping the Support Article section and the closing
                                        // cursor reset. A true result falls through to the Support
                                        // Article section.
                                        if (!Top4_Internet_Reload())
                                        {
                                            return;
                                        }
                                    }
                                }
                                else // api language is different with new lang
                                {
                                    if (!Top4_Internet_Reload())
                                    {
                                        return;
                                    }
                                }
                            }
                            else if (hasNoSameDayFile)//no same day
                            {
                                ixleRex.C_Log.Print("Loaded Service Question(4)");
                                // The branch reads bCheckNet right after Check_Internet, so this
                                // order must stay: the field is expected to be up to date when the
                                // check returns.
                                Check_Internet(); // check net
                                if (bCheckNet)//net is ok
                                {
                                    // Query_TrobleShooting answers with a string. "true" leads to
                                    // placement, "false" leads to the cached-file fallback, and
                                    // any other text is treated as a message and shown to the user
                                    // unchanged.
                                    string NetQueryeResult = Query_TrobleShooting("Top4", DataCenter.lang);
                                    if (NetQueryeResult == "true")
                                    {
                                        // On a successful query no file is read in this method;
                                        // Top4_Placement is queued directly.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            this.Top4_Placement();
                                        }));
                                        byte[] Lang = new byte[0];
                                        Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        // The language message keeps the first three bytes of
                                        // CMD_SetTop4_RegLanguageType and places the UTF-8
                                        // language text after them. For a two-letter ASCII
                                        // language value the buffer becomes 5 bytes, with the text
                                        // at offsets 3 and 4.
                                        Array.Resize(ref DataCenter.CMD_SetTop4_RegLanguageType, 3 + Lang.Length);
                                        Array.Copy(Lang, 0, DataCenter.CMD_SetTop4_RegLanguageType, 3, Lang.Length);
                                        // The message is addressed to DataCenter.ComponentID,
                                        // unlike the page-click message at the start. It is sent
                                        // right after placement is queued, so it does not wait for
                                        // the list to be drawn.
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop4_RegLanguageType);
                                        // ToString on the byte array gives its type name, not its
                                        // contents, so the language shown in this log line comes
                                        // only from DataCenter.lang.
                                        ixleRex.C_Log.Print("1. Top4 = " + DataCenter.CMD_SetTop4_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    }
                                    else if (NetQueryeResult == "false")//"No Information"
                                    {
                                        // With no information online, the older cached file is
                                        // accepted only while its stored language still matches. A
                                        // mismatch shows the no-information view instead of a list
                                        // in another language.
                                        if (readout4 == DataCenter.lang)
                                        {
                                            // fileNoSameDay_top4 is filled here, because this
                                            // branch is reached only when the scan found at least
                                            // one older Top4 file.
                                            DataCenter._stTop4 = JsonDeserialize<List<cs_Struct._stTop4>>(File.ReadAllText(fileNoSameDay_top4));
                                            if (DataCenter._stTop4 == null)
                                            {
                                                // The no-information view hides the subtitles, the
                                                // service grid and the more button, and fills the
                                                // message from the T_CS_NoInformation resource. It
                                                // shows that message in place of the network
                                                // warning. TryFindResource yields null for a missing
                                                // key, which leaves the text empty rather than
                                                // throwing.
                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    //don't Visibility Knowledge Base Answer
                                                    this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                                    this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                                    this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                                    this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                                    Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                                    this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                                    Service_NoInformation_Text.Visibility = Visibility.Visible;
                                                    Service_Warning_Text.Visibility = Visibility.Hidden;
                                                    Mouse.OverrideCursor = Cursors.Arrow;
                                                }));
                                                ixleRex.C_Log.Print("Loaded Service Question(4-1)");
                                                // Clearing the flag and returning ends the call
                                                // before the Support Article section, so in this
                                                // case Top6 is not loaded at all.
                                                bServiceQuestion_internet = false;
                                                return;
                                            }
                                            else// _stTop4 >0
                                            {
                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    Top4_Placement();
                                                }));
                                            }
                                        }
                                        else // nonsame day, different API lang != To lang
                                        {
                                            // This is the same no-information view, used when no
                                            // fresh data came back and the stored language no
                                            // longer matches the older file.
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                //don't Visibility Knowledge Base Answer
                                                this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                                this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                                this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                                this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                                Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                                this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                                Service_NoInformation_Text.Visibility = Visibility.Visible;
                                                Service_Warning_Text.Visibility = Visibility.Hidden;
                                                Mouse.OverrideCursor = Cursors.Arrow;
                                            }));
                                            ixleRex.C_Log.Print("Loaded Service Question(4-2)");
                                            bServiceQuestion_internet = false;
                                            return;
                                        }
                                    }
                                    else //System Error: Splash...etc...
                                    {
                                        // Any answer other than "true" or "false" is written
                                        // straight into the message text, so the user sees
                                        // whatever text the query returned.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Service_NoInformation_Text.Text = NetQueryeResult;
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        // The log label here is reused by the no-file branch
                                        // below, so the label alone does not tell which branch
                                        // produced the line.
                                        ixleRex.C_Log.Print("Service Question(4-3)" + NetQueryeResult);
                                        bServiceQuestion_internet = false;
                                        return;
                                    }
                                }
                                else //no on line
                                {
                                    // Offline, the older file is the only source. It is shown only
                                    // if its stored language matches; otherwise the network
                                    // warning is shown instead.
                                    if (readout4 == DataCenter.lang)
                                    {
                                        DataCenter._stTop4 = JsonDeserialize<List<cs_Struct._stTop4>>(File.ReadAllText(fileNoSameDay_top4));
                                        if (DataCenter._stTop4 == null)
                                        {
                                            // The offline views show Service_Warning_Text and hide
                                            // Service_NoInformation_Text, the opposite of the
                                            // online no-information views above. Both texts sit
                                            // inside Grid_Service_NoInternet.
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                                this.Service_Warning_Text.Visibility = Visibility.Visible;
                                                this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                                this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                                //don't Visibility Knowledge Base Answer
                                                this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                                this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                                this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                                Mouse.OverrideCursor = Cursors.Arrow;
                                            }));
                                            ixleRex.C_Log.Print("Loaded Service Question(4-4)");
                                            // Returning here skips the Support Article section, so
                                            // an unreadable older Top4 file while offline also
                                            // leaves Top6 unloaded.
                                            bServiceQuestion_internet = false;
                                            return;
                                        }
                                        else
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                this.Top4_Placement();
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        // This is a language mismatch while offline: nothing can
                                        // be fetched, so the warning view is shown and the call
                                        // ends.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Service_Warning_Text.Visibility = Visibility.Visible;
                                            this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Loaded Service Question(4-6)");
                                        bServiceQuestion_internet = false;
                                        return;
                                    }
                                }
                            }
                            else //no file
                            {
                                // With no Top4 file at all, the network is the only source, and
                                // every outcome except a successful query ends the call.
                                ixleRex.C_Log.Print("Loaded Service Question(6)");
                                Check_Internet(); // check net
                                if (bCheckNet)//net is ok
                                {
                                    string NetQueryeResult = Query_TrobleShooting("Top4", DataCenter.lang);
                                    if (NetQueryeResult == "true")//shown in main window
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            this.Top4_Placement();
                                        }));
                                        // This builds the same language message as the older-file
                                        // branch: the first three bytes are kept and the language
                                        // text is appended at offset 3.
                                        byte[] Lang = new byte[0];
                                        Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        Array.Resize(ref DataCenter.CMD_SetTop4_RegLanguageType, 3 + Lang.Length);
                                        Array.Copy(Lang, 0, DataCenter.CMD_SetTop4_RegLanguageType, 3, Lang.Length);
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop4_RegLanguageType); // SendData Top4, which printed Lang
                                        ixleRex.C_Log.Print("2. Top4 = " + DataCenter.CMD_SetTop4_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    }
                                    else if (NetQueryeResult == "false")//"No Information"
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        // The flag is cleared on the calling thread while the
                                        // matching view is still only queued, so code reading the
                                        // flag may see it before the view appears.
                                        bServiceQuestion_internet = false;
                                        ixleRex.C_Log.Print("Loaded Service Question(6-1)");
                                        return;
                                    }
                                    else //System Error: Splash...etc...
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Service_NoInformation_Text.Text = NetQueryeResult;
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Service Question(4-3)" + NetQueryeResult);
                                        bServiceQuestion_internet = false;
                                        return;
                                    }
                                }
                                else //Net
                                {
                                    // This callback also clears bServiceQuestion_internet, which
                                    // is cleared again right after it is queued. The callback's
                                    // assignment runs later, on the dispatcher thread.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        //don't Visibility Knowledge Base Answer
                                        this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                        this.Service_Warning_Text.Visibility = Visibility.Visible;
                                        this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                        this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                        this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                        this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                        this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                        bServiceQuestion_internet = false;
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Loaded Service Question(6-2)");
                                    bServiceQuestion_internet = false;
                                    return;
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // Exceptions from the Top4 section are only logged. Execution then
                            // continues into the Support Article section, so a failed Top4 load
                            // still tries Top6.
                            ixleRex.C_Log.Print("Loaded Service Question(6-3) exception:" + e.ToString());
                        }
                        #region Support Article
                        // The Support Article section follows the Top4 pattern with Top6 files. It
                        // also chooses a device category for the query and rewrites each item's
                        // icon path before placement.
                        try
                        {
                            // 應該要使用目錄中有任何一個符合
                            if (!Directory.Exists(DataCenter.Top6_ImagePath))
                            {
                                Directory.CreateDirectory(DataCenter.Top6_ImagePath);
                                // This log label marks that the folder had to be created, which
                                // means the scan below finds nothing and the no-file branch runs.
                                ixleRex.C_Log.Print("Support Article(2)");
                            }
                            // The same today-or-older date rule applies here as to the Top4 files,
                            // using names that start with Top6.
                            string[] allFiles = Directory.GetFiles(DataCenter.Top6_ImagePath, "Top6*.txt", SearchOption.TopDirectoryOnly);
                            bool hasSameDayFile = false;
                            bool hasNoSameDayFile = false;
                            string file_top6 = "";//same day
                            string fileNoSameDay_top6 = "";//no same day
                            // As in the Top4 scan, the first file dated today wins, and otherwise
                            // the last older file that GetFiles lists is kept.
                            foreach (String filePAth in allFiles)
                            {
                                string desDate = DateTime.Today.ToString("MM-dd-yyyy") + ".txt";//get today's date
                                if (filePAth.EndsWith(desDate))
                                {
                                    hasSameDayFile = true;
                                    file_top6 = filePAth;
                                    ixleRex.C_Log.Print("Support Article(3)");
                                    break;
                                }
                                else // this file is not today's file
                                {
                                    fileNoSameDay_top6 = filePAth;
                                    hasNoSameDayFile = true;
                                }
                            }
                            if (hasSameDayFile)//same day, read information from File
                            {
                                ixleRex.C_Log.Print("Support Article(4)");
                                // Today's Top6 file is used only when the stored Top6 language
                                // equals the current one and also equals the stored Top4 language.
                                // Top4 and Top6 lists saved under different languages therefore
                                // force a Top6 reload, even when Top6 alone matches.
                                if (readout6 == DataCenter.lang && readout4 == readout6)
                                {
                                    ixleRex.C_Log.Print("Support Article(5)");
                                    // A null parse result falls back to the reload below. A read
                                    // or parse exception jumps to this section's catch and then to
                                    // the closing cursor reset.
                                    DataCenter._stTop6 = JsonDeserialize<List<cs_Struct._stTop6>>(File.ReadAllText(file_top6));
                                    if (DataCenter._stTop6 != null)
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            // Each item's ImagePath comes from its icon field: the
                                            // text after the slash of the first "/icon" is
                                            // appended to the packaged image folder URI. For an
                                            // icon value of a/b/icon/x.png, IndexOf gives 3 and
                                            // Substring(4) gives icon/x.png. If "/icon" is absent,
                                            // IndexOf returns -1 and Substring(0) keeps the whole
                                            // value. A null icon throws inside this dispatcher
                                            // callback, not inside this method's try block.
                                            foreach (cs_Struct._stTop6 xf in DataCenter._stTop6)
                                            {
                                                string longIconPath = xf.icon;
                                                int positionOfChar = longIconPath.IndexOf("/icon");
                                                string shortPath = longIconPath.Substring(positionOfChar + 1);
                                                xf.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + shortPath;
                                            }
                                            // Grid_Service_Question, hidden and emptied at the
                                            // start of the first load, is shown again only on Top6
                                            // success paths like this one, and only after the icon
                                            // paths are set.
                                            Grid_Service_Question.Visibility = Visibility.Visible;
                                            Top6_Placement();
                                        }));
                                    }
                                    else if (!Top6_Internet_Reload())
                                    {
                                        return;
                                    }
                                }
                                else if (!Top6_Internet_Reload())
                                {
                                    return;
                                }
                            }
                            else if (hasNoSameDayFile)//no same day
                            {
                                ixleRex.C_Log.Print("Support Article(9)");
                                // As in the Top4 section, bCheckNet must be read only after
                                // Check_Internet has returned.
                                Check_Internet(); // check net
                                if (bCheckNet)//net is ok
                                {
                                    string NetQueryeResult = String.Empty;
                                    // The query category follows the platform type: Phone maps to
                                    // mb, Tablet and Desktop share desktop, and Laptop maps to nb.
                                    // Any other type is decided from the attached graphics cards
                                    // and monitors.
                                    switch (DataCenter.PlatformInfo.PlatformType)
                                    {
                                        case CS_CommonAPI.Enum_Platform.Phone:
                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                            break;
                                        case CS_CommonAPI.Enum_Platform.Tablet:
                                        case CS_CommonAPI.Enum_Platform.Desktop:
                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "desktop");
                                            break;
                                        case CS_CommonAPI.Enum_Platform.Laptop:
                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "nb");
                                            break;
                                        default:
                                            {
                                                // For other platform types, each VGAInfo entry's
                                                // HardwareID is searched for the substring shown,
                                                // and any match selects the vga category.
                                                bool bVGAAvaliable = false;
                                                try
                                                {
                                                    // Count is read inside the try, so a null VGAInfo
                                                    // list or entry lands in the empty catch. The flag
                                                    // then stays false and the monitor check runs next.
                                                    int VGACount = DataCenter.PlatformInfo.VGAInfo.Count;
                                                    if (VGACount > 0)
                                                    {
                                                        for (int i = 0; i < VGACount; i++)
                                                        {
                                                            //VGA: VEN_1462 is to enable its information, other navigate to MB
                                                            if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("1462"))
                                                            {
                                                                // There is no break here, so every entry is checked;
                                                                // the outcome is the same as stopping early, because
                                                                // the flag only changes from false to true.
                                                                bVGAAvaliable = true;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch { }

                                                if (bVGAAvaliable)
                                                {
                                                    NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "vga");
                                                }
                                                else
                                                {
                                                    // Without a matching graphics card, the first
                                                    // monitor whose DeviceID contains the substring
                                                    // shown selects the monitor category. No match or an
                                                    // empty list falls back to mb, so each path through
                                                    // this case ends with one query call.
                                                    bool bMonAvaliable = false;
                                                    try
                                                    {
                                                        int MonCount = DataCenter.PlatformInfo.MonitorInfo.Count;
                                                        if (MonCount > 0)
                                                        {
                                                            for (int i = 0; i < MonCount; i++)
                                                            {
                                                                if (DataCenter.PlatformInfo.MonitorInfo[i].DeviceID.Contains("PELRAVEL"))
                                                                {
                                                                    bMonAvaliable = true;
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        if (bMonAvaliable)
                                                        {
                                                            // The monitor query sits inside the try, so an
                                                            // exception from this query is also caught and
                                                            // followed by a second query with mb.
                                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "monitor");
                                                        }
                                                        else
                                                        {
                                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        // Any exception in the monitor check, including one
                                                        // thrown by the query call itself, ends in a query
                                                        // with the mb category.
                                                        NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                    }
                                                }
                                                break;
                                            }
                                    }

                                    // Success shows the service grid, places the Top6 list and
                                    // sends the Top6 language message. No cursor reset is queued
                                    // on this path; the closing block after this section restores
                                    // the cursor.
                                    if (NetQueryeResult == "true")
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            Grid_Service_Question.Visibility = Visibility.Visible;
                                            Top6_Placement();

                                        }));
                                        byte[] Lang = new byte[0];
                                        Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        // This uses the same framing as the Top4 message: the
                                        // first three bytes of CMD_SetTop6_RegLanguageType are
                                        // kept and the language text goes at offset 3.
                                        Array.Resize(ref DataCenter.CMD_SetTop6_RegLanguageType, 3 + Lang.Length);
                                        Array.Copy(Lang, 0, DataCenter.CMD_SetTop6_RegLanguageType, 3, Lang.Length);
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop6_RegLanguageType);
                                        ixleRex.C_Log.Print("1. Top6 = " + DataCenter.CMD_SetTop6_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                        // The failure views in this section clear this flag before
                                        // returning. When no early return happens, the closing
                                        // block sets it true again on the dispatcher thread.
                                        bSupportArticle_internet = true;
                                    }
                                    else if (NetQueryeResult == "false")//"No Information"
                                    {
                                        //if API language equals UI Language
                                        if (readout6 == DataCenter.lang && readout4 == readout6)
                                        {
                                            // The older Top6 file is read only after the query
                                            // reported no information and both stored languages
                                            // match the current one.
                                            DataCenter._stTop6 = JsonDeserialize<List<cs_Struct._stTop6>>(File.ReadAllText(fileNoSameDay_top6));
                                            if (DataCenter._stTop6 == null)
                                            {
                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    //don't Visibility Knowledge Base Answer
                                                    this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                                    this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                                    this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                                    this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                                    Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                                    this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                                    Service_NoInformation_Text.Visibility = Visibility.Visible;
                                                    Service_Warning_Text.Visibility = Visibility.Hidden;
                                                    Mouse.OverrideCursor = Cursors.Arrow;
                                                }));
                                                // Returning here skips the closing block, so the
                                                // cursor reset queued in this view is the only one
                                                // for this path.
                                                ixleRex.C_Log.Print("Support Article(175)");
                                                bSupportArticle_internet = false;
                                                return;
                                            }
                                            else
                                            {
                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    // This is the same icon rewrite as for today's file.
                                                    // This path also queues the arrow cursor itself, and
                                                    // the closing block resets it again later.
                                                    foreach (cs_Struct._stTop6 xf in DataCenter._stTop6)
                                                    {
                                                        string longIconPath = xf.icon;
                                                        int positionOfChar = longIconPath.IndexOf("/icon");
                                                        string shortPath = longIconPath.Substring(positionOfChar + 1);
                                                        xf.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + shortPath;
                                                    }
                                                    Grid_Service_Question.Visibility = Visibility.Visible;
                                                    Top6_Placement();
                                                    Mouse.OverrideCursor = Cursors.Arrow;
                                                }));
                                                ixleRex.C_Log.Print("Support Article(180)");
                                            }
                                        }
                                        else// API language is other lang
                                        {
                                            // A mismatched stored language leaves nothing valid to
                                            // show, so the call ends with the no-information view.
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                //don't Visibility Knowledge Base Answer
                                                this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                                this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                                this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                                this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                                Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                                this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                                Service_NoInformation_Text.Visibility = Visibility.Visible;
                                                Service_Warning_Text.Visibility = Visibility.Hidden;
                                                Mouse.OverrideCursor = Cursors.Arrow;
                                            }));
                                            ixleRex.C_Log.Print("Support Article(174)");
                                            bSupportArticle_internet = false;
                                            return;
                                        }
                                    }
                                    else// System Error
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            // The query's own text becomes the message, as in the
                                            // Top4 error path.
                                            Service_NoInformation_Text.Text = (string)NetQueryeResult;
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Support Article(171)");
                                        bSupportArticle_internet = false;
                                        return;
                                    }
                                }
                                else //no net
                                {
                                    // Offline, the rule for today's file also applies to the older
                                    // file: both stored languages must match the current one.
                                    if (readout6 == DataCenter.lang && readout4 == readout6)
                                    {
                                        DataCenter._stTop6 = JsonDeserialize<List<cs_Struct._stTop6>>(File.ReadAllText(fileNoSameDay_top6));
                                        if (DataCenter._stTop6 == null)
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                // An older Top6 file that parses to null while
                                                // offline gives the network warning, not the
                                                // no-information text.
                                                this.Service_Warning_Text.Visibility = Visibility.Visible;
                                                this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                                this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                                this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                                this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                                this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                                this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                                Mouse.OverrideCursor = Cursors.Arrow;
                                            }));
                                            ixleRex.C_Log.Print("Support Article(173)");
                                            bSupportArticle_internet = false;
                                            return;
                                        }
                                        else
                                        {
                                            // A successful offline read gets the same icon rewrite
                                            // and placement as the online paths, but it does not
                                            // set bSupportArticle_internet; the closing block sets
                                            // it.
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                foreach (cs_Struct._stTop6 xf in DataCenter._stTop6)
                                                {
                                                    string longIconPath = xf.icon;
                                                    int positionOfChar = longIconPath.IndexOf("/icon");
                                                    string shortPath = longIconPath.Substring(positionOfChar + 1);
                                                    xf.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + shortPath;
                                                }
                                                Grid_Service_Question.Visibility = Visibility.Visible;
                                                Top6_Placement();
                                            }));
                                        }
                                    }
                                    else
                                    {
                                        // This is a language mismatch while offline. Its log label
                                        // is also used by the online mismatch path above, so the
                                        // label alone does not tell whether the network was
                                        // available.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.Service_Warning_Text.Visibility = Visibility.Visible;
                                            this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Support Article(174)");
                                        bSupportArticle_internet = false;
                                        return;
                                    }

                                }
                            }
                            else //no file
                            {
                                // With no Top6 file at all, only a successful query lets the call
                                // reach the closing block.
                                ixleRex.C_Log.Print("Support Article(12)");
                                Check_Internet(); // check net
                                if (bCheckNet)//net is ok
                                {
                                    string NetQueryeResult = String.Empty;
                                    // The category choice is the same as in the older-file branch,
                                    // written more compactly: the loops run zero times on empty
                                    // lists, and the conditional picks monitor or mb.
                                    switch (DataCenter.PlatformInfo.PlatformType)
                                    {
                                        case CS_CommonAPI.Enum_Platform.Phone:
                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                            break;
                                        case CS_CommonAPI.Enum_Platform.Tablet:
                                        case CS_CommonAPI.Enum_Platform.Desktop:
                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "desktop");
                                            break;
                                        case CS_CommonAPI.Enum_Platform.Laptop:
                                            NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "nb");
                                            break;
                                        default:
                                            {
                                                bool bVGAAvaliable = false;
                                                try
                                                {
                                                    // Count is read inside the try, so a null list ends
                                                    // in the empty catch with the flag still false.
                                                    int VGACount = DataCenter.PlatformInfo.VGAInfo.Count;
                                                    for (int i = 0; i < VGACount; i++)
                                                    {
                                                        if (DataCenter.PlatformInfo.VGAInfo[i].HardwareID.Contains("1462"))
                                                        {
                                                            bVGAAvaliable = true;
                                                        }
                                                    }
                                                }
                                                catch { }

                                                if (bVGAAvaliable)
                                                {
                                                    NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "vga");
                                                }
                                                else
                                                {
                                                    bool bMonAvaliable = false;
                                                    try
                                                    {
                                                        int MonCount = DataCenter.PlatformInfo.MonitorInfo.Count;
                                                        for (int i = 0; i < MonCount; i++)
                                                        {
                                                            if (DataCenter.PlatformInfo.MonitorInfo[i].DeviceID.Contains("PELRAVEL"))
                                                            {
                                                                bMonAvaliable = true;
                                                                break;
                                                            }
                                                        }
                                                        // The monitor query runs inside the try, so if it
                                                        // throws, the catch below queries again with mb.
                                                        NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, bMonAvaliable ? "monitor" : "mb");
                                                    }
                                                    catch
                                                    {
                                                        NetQueryeResult = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                    }
                                                }
                                                break;
                                            }
                                    }

                                    // Success takes the same steps as in the older-file branch:
                                    // show the grid, place the list, send the language message and
                                    // set the flag.
                                    if (NetQueryeResult == "true")
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            Grid_Service_Question.Visibility = Visibility.Visible;
                                            Top6_Placement();
                                        }));
                                        // The language message again keeps three leading bytes of
                                        // CMD_SetTop6_RegLanguageType and appends the UTF-8
                                        // language text.
                                        byte[] Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        Array.Resize(ref DataCenter.CMD_SetTop6_RegLanguageType, 3 + Lang.Length);
                                        Array.Copy(Lang, 0, DataCenter.CMD_SetTop6_RegLanguageType, 3, Lang.Length);
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop6_RegLanguageType);
                                        ixleRex.C_Log.Print("1. Top6 = " + DataCenter.CMD_SetTop6_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                        bSupportArticle_internet = true;
                                    }
                                    else if (NetQueryeResult == "false")//"No Information"
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            //don't Visibility Knowledge Base Answer
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        bSupportArticle_internet = false;
                                        ixleRex.C_Log.Print("Support Article(172)");
                                        return;
                                    }
                                    else// System Error
                                    {
                                        // The query's text is shown unchanged, with the warning
                                        // text hidden and the lists and titles hidden.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                        {
                                            Service_NoInformation_Text.Text = NetQueryeResult;
                                            Service_Warning_Text.Visibility = Visibility.Hidden;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                            this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                            this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                            this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Support Article(171)");
                                        bSupportArticle_internet = false;
                                        return;
                                    }
                                }
                                else //no net
                                {
                                    // With no network and no Top6 file, only the warning view can
                                    // be shown.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        this.Service_Warning_Text.Visibility = Visibility.Visible;
                                        this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                        this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                        this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                        this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                        this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                        this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Support Article(181)");
                                    bSupportArticle_internet = false;
                                    return;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Exceptions here, including a failed file read or parse, are logged,
                            // and execution continues to the closing cursor reset.
                            ixleRex.C_Log.Print("Support Article(15):" + e.ToString());
                        }
                        #endregion Support Article

                        //To make sure the cursor's recovery.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Mouse.OverrideCursor = Cursors.Arrow;
                            bSupportArticle_internet = true;//=> prevent sync fail of this UC
                        }));
                    }
                    else//ststTop has been initial.
                    {
                        // Later calls on this tab do no cache work. They reload only when the
                        // stored Top4 language no longer matches DataCenter.lang; with a matching
                        // language, the displayed lists stay as they are.
                        ixleRex.C_Log.Print("Loaded Service Question(8-0)");
                        if (readout4 != DataCenter.lang)
                        {
                            // Network state is checked only after a language change, since a
                            // matching language needs no fetch.
                            Check_Internet();
                            if (bCheckNet)
                            {
                                // A false result from Top4_Internet_Reload ends the call, so Top6
                                // is reloaded here only when the Top4 reload returned true.
                                if (!Top4_Internet_Reload())
                                {
                                    return;
                                }
                                // A true result from the Top6 reload ends the call before the log
                                // line below; only a false result reaches that line.
                                if (Top6_Internet_Reload())
                                {
                                    return;
                                }
                                ixleRex.C_Log.Print("Loaded Service Question(8-1)");
                            }
                            else
                            {
                                // With no network after a language change, the warning view
                                // replaces the lists, while bServiceQuestion_internet keeps its
                                // previous value.
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    //don't Visibility Knowledge Base Answer
                                    this.Service_Warning_Text.Visibility = Visibility.Visible;
                                    this.Service_NoInformation_Text.Visibility = Visibility.Hidden;
                                    this.Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                    this.Grid_Service_Question.Visibility = Visibility.Hidden;
                                    this.AfterSalesSubTitle.Visibility = Visibility.Hidden;
                                    this.SupportArticleSubTitle.Visibility = Visibility.Hidden;
                                    this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;
                                    Mouse.OverrideCursor = Cursors.Arrow;
                                }));
                                ixleRex.C_Log.Print("Loaded Service Question(8-2)");
                            }

                        }

                    }
                }
                else if (this.tabControlMenuSelectIndex == 1)
                {
                    // Knowledge Base
                    // Read Lang control then judge if it need to reload
                    ixleRex.C_Log.Print("Knowledge Base(uc0)");
                    // This tests the same bfirst field as the Service Question tab. A first visit
                    // here after that tab has loaded goes straight to the language-check branch
                    // below.
                    if (bfirst == false)
                    {
                        bfirst = true;

                        // This resets the view for the knowledge base: the troubleshooting panels
                        // are hidden, and the article list and page buttons are shown before any
                        // data is known. The warning paths below therefore hide them again.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            this.Grid_Troubleshooting_Base.Visibility = Visibility.Hidden;
                            this.Btn_Troubleshooting_Text_More.Visibility = Visibility.Hidden;

                            // The article list is shown again and its page buttons enabled.
                            this.Stack_KnowledgeBase.Visibility = Visibility.Visible;
                            Stack_KnowledgeBase_Page.IsEnabled = true;
                            // End
                            this.Grid_Knowledge_Base.Visibility = Visibility.Visible;
                            this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Visible;
                            this.Grid_Knowledge_NoInternet.Visibility = Visibility.Hidden;
                            // The wait cursor set here is reset by each warning view, by the
                            // paging callbacks of the older-file paths, or by the closing callback
                            // of this branch.
                            Mouse.OverrideCursor = Cursors.Wait;
                        }));
                        ixleRex.C_Log.Print("Loaded in Knowledge Base");
                        try //init after UsLoaded
                        {
                            //init button for the first time
                            ixleRex.C_Log.Print("Knowledge Base(uc1)");
                            // bFirst is a separate field from bfirst. It guards the one-time
                            // creation of the ten Define_KnowledgeBase objects used as button data
                            // contexts.
                            if (bFirst == false)
                            {
                                ixleRex.C_Log.Print("Knowledge Base(uc2)");
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    // The null checks keep existing data contexts if this callback
                                    // ever runs again, so objects already bound to the buttons are
                                    // not replaced.
                                    if (_knowledgeBase1 == null)
                                    {
                                        _knowledgeBase1 = new Define_KnowledgeBase();
                                        _button1.DataContext = _knowledgeBase1;
                                    }
                                    if (_knowledgeBase2 == null)
                                    {
                                        _knowledgeBase2 = new Define_KnowledgeBase();
                                        _button2.DataContext = _knowledgeBase2;
                                    }
                                    if (_knowledgeBase3 == null)
                                    {
                                        _knowledgeBase3 = new Define_KnowledgeBase();
                                        _button3.DataContext = _knowledgeBase3;
                                    }
                                    if (_knowledgeBase4 == null)
                                    {
                                        _knowledgeBase4 = new Define_KnowledgeBase();
                                        _button4.DataContext = _knowledgeBase4;
                                    }
                                    if (_knowledgeBase5 == null)
                                    {
                                        _knowledgeBase5 = new Define_KnowledgeBase();
                                        _button5.DataContext = _knowledgeBase5;
                                    }
                                    if (_knowledgeBase6 == null)
                                    {
                                        _knowledgeBase6 = new Define_KnowledgeBase();
                                        _button6.DataContext = _knowledgeBase6;
                                    }
                                    if (_knowledgeBase7 == null)
                                    {
                                        _knowledgeBase7 = new Define_KnowledgeBase();
                                        _button7.DataContext = _knowledgeBase7;
                                    }
                                    if (_knowledgeBase8 == null)
                                    {
                                        _knowledgeBase8 = new Define_KnowledgeBase();
                                        _button8.DataContext = _knowledgeBase8;
                                    }
                                    if (_knowledgeBase9 == null)
                                    {
                                        _knowledgeBase9 = new Define_KnowledgeBase();
                                        _button9.DataContext = _knowledgeBase9;
                                    }
                                    if (_knowledgeBase10 == null)
                                    {
                                        _knowledgeBase10 = new Define_KnowledgeBase();
                                        _button10.DataContext = _knowledgeBase10;
                                    }
                                }));
                                // The flag is set on the calling thread right after queuing,
                                // before the callback that creates the data contexts has run.
                                bFirst = true;
                            }
                            try
                            {
                                // 應該要使用目錄中有任何一個符合
                                if (!Directory.Exists(DataCenter.KnowledgeBase_Path))
                                {
                                    // Creating the folder keeps GetFiles from throwing on a
                                    // missing directory; an empty folder leads to the no-file
                                    // branch and a reload.
                                    Directory.CreateDirectory(DataCenter.KnowledgeBase_Path);
                                }
                                // Knowledge-base files use the NBFAQ prefix and the same
                                // today-or-older date rule as the Top4 and Top6 files.
                                string[] allFiles = Directory.GetFiles(DataCenter.KnowledgeBase_Path, "NBFAQ*.txt", SearchOption.TopDirectoryOnly);
                                bool hasSameDayFile = false;
                                bool hasNoSameDayFile = false;
                                string file_faq = "";//same day
                                string fileNoSameDay_faq = "";//no same day
                                // As in the other scans, the first file dated today wins, and
                                // otherwise the last older file listed is kept.
                                foreach (String filePAth in allFiles)
                                {
                                    string desDate = DateTime.Today.ToString("MM-dd-yyyy") + ".txt";//get today's date
                                    if (filePAth.EndsWith(desDate))
                                    {
                                        hasSameDayFile = true;
                                        file_faq = filePAth;
                                        ixleRex.C_Log.Print("Knowledge Base(uc3)");
                                        break;
                                    }
                                    else // this file is not today's file
                                    {
                                        fileNoSameDay_faq = filePAth;
                                        hasNoSameDayFile = true;
                                    }
                                }
                                if (hasSameDayFile)//same day, read information from File
                                {
                                    ixleRex.C_Log.Print("Knowledge Base(uc4)");
                                    // Today's file is used only when readout8 matches the current
                                    // language; otherwise Top8_Internet_Reload fetches the list
                                    // again.
                                    if (readout8 == DataCenter.lang)
                                    {
                                        // A null parse result leads to the reload below. A read or
                                        // parse exception goes to the inner catch, after which the
                                        // flag is still set true.
                                        DataCenter._stKnowledgeBase = JsonDeserialize<List<cs_Struct._stKnowledgeBase>>(File.ReadAllText(file_faq));
                                        if (DataCenter._stKnowledgeBase != null)
                                        {
                                            ixleRex.C_Log.Print("Knowledge Base(uc5)");
                                            // Entries with an empty or N/A title are removed in
                                            // place, and the index steps back after each removal
                                            // so the entry that moves into slot i is checked too.
                                            // With titles A, empty, N/A, B, index 1 is removed,
                                            // N/A moves to index 1 and is removed on the next
                                            // pass, leaving A and B. This runs on the calling
                                            // thread before the UI callback reads the list.
                                            for (int i = 0; i < DataCenter._stKnowledgeBase.Count; i++)
                                            {
                                                if (DataCenter._stKnowledgeBase[i].title == "" || DataCenter._stKnowledgeBase[i].title == "N/A")
                                                {
                                                    DataCenter._stKnowledgeBase.RemoveAt(i);
                                                    i--;
                                                }
                                            }

                                            // The callback resets the search box to its hint text
                                            // and brush, redraws the articles, and then sets the
                                            // paging buttons from Page and the filtered count.
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                                // The article list is shown again and its page buttons enabled.
                                                Stack_KnowledgeBase_Page.IsEnabled = true;
                                                // End
                                                knowledgeBase.Visibility = Visibility.Visible;
                                                this.Grid_Knowledge_NoInternet.Visibility = Visibility.Hidden;
                                                keyword = "";
                                                // FindResource throws for a missing key, unlike the
                                                // TryFindResource used for the no-information text.
                                                // Such an exception here is raised inside the
                                                // callback, outside this method's try blocks.
                                                Textbox_Keyword.Text = (string)FindResource("T_CS_Keyword"); /*"Type keyword";*/
                                                Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];// #98989c                                                
                                                Init_KnowledgeBase();
                                                // Page is not reset on this path, so the buttons
                                                // reflect whichever page was current before. On page
                                                // 1, Previous is off, and Next is on only for more
                                                // than ten articles: ten articles disable both
                                                // buttons, eleven enable Next.
                                                if (Page == 1)
                                                {
                                                    if (DataCenter._stKnowledgeBase.Count <= 10)
                                                    {
                                                        _buttonPre.IsEnabled = false;
                                                        _buttonNext.IsEnabled = false;
                                                    }
                                                    else
                                                    {
                                                        _buttonPre.IsEnabled = false;
                                                        _buttonNext.IsEnabled = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // On later pages, Next turns off when Page is past
                                                    // the number of full tens, or is exactly on the last
                                                    // full ten with nothing left over. With 25 articles
                                                    // on page 2, 25/10 is 2 and 25%10 is 5, so Next
                                                    // stays on for the five articles on page 3; on page
                                                    // 3, 3 > 2 turns it off. With 20 articles on page 2,
                                                    // Page equals 20/10 and the remainder is 0, so Next
                                                    // is off.
                                                    if (Page > DataCenter._stKnowledgeBase.Count / 10)
                                                        _buttonNext.IsEnabled = false;
                                                    else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                                                        _buttonNext.IsEnabled = false;
                                                    else
                                                        _buttonNext.IsEnabled = true;
                                                    _buttonPre.IsEnabled = true;
                                                }
                                            }));
                                        }
                                        else
                                        {
                                            ixleRex.C_Log.Print("Knowledge Base(uc6)");
                                            // A false reload result ends the call, skipping the
                                            // flag assignment and the closing cursor reset of this
                                            // branch.
                                            if (!Top8_Internet_Reload())
                                            {
                                                return;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ixleRex.C_Log.Print("Knowledge Base(uc7)");
                                        if (!Top8_Internet_Reload())
                                        {
                                            return;
                                        }
                                    }
                                }
                                else if (hasNoSameDayFile)//no same day
                                {
                                    // Lang is filled and used only in the success path below.
                                    byte[] Lang = new byte[0];
                                    ixleRex.C_Log.Print("Knowledge Base(uc11)");
                                    Check_Internet(); // check net
                                    if (bCheckNet)//net is ok
                                    {
                                        ixleRex.C_Log.Print("Knowledge Base(uc11-1)");
                                        // The query passes the common category, the current
                                        // language and the keyword field. keyword is cleared only
                                        // inside the UI callbacks queued later, so this query uses
                                        // whatever keyword was set before the call.
                                        string NetQueryeResult = Query_NBFAQ("common", DataCenter.lang, keyword);
                                        if (NetQueryeResult == "true")
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                // A fresh result restarts paging at page 1 and
                                                // updates the page label before Init_KnowledgeBase
                                                // runs, so the page-1 button rule below is the only
                                                // one needed.
                                                Page = 1;
                                                _Page.Text = Page.ToString();
                                                Init_KnowledgeBase();
                                                Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                                // The article list is shown again and its page buttons enabled.
                                                Stack_KnowledgeBase_Page.IsEnabled = true;
                                                // End
                                                knowledgeBase.Visibility = Visibility.Visible;
                                                this.Grid_Knowledge_NoInternet.Visibility = Visibility.Hidden;
                                                keyword = "";
                                                Textbox_Keyword.Text = (string)FindResource("T_CS_Keyword"); /*"Type keyword";*/
                                                Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];// #98989c
                                                if (DataCenter._stKnowledgeBase.Count <= 10)
                                                {
                                                    _buttonPre.IsEnabled = false;
                                                    _buttonNext.IsEnabled = false;
                                                }
                                                else
                                                {
                                                    _buttonPre.IsEnabled = false;
                                                    _buttonNext.IsEnabled = true;
                                                }
                                            }));
                                            ixleRex.C_Log.Print("Knowledge Base(uc11-2)");
                                            // The language message uses the same framing as the
                                            // Top4 and Top6 messages, with
                                            // CMD_SetTop8_RegLanguageType as the buffer whose
                                            // first three bytes are kept.
                                            Lang = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                            Array.Resize(ref DataCenter.CMD_SetTop8_RegLanguageType, 3 + Lang.Length);
                                            Array.Copy(Lang, 0, DataCenter.CMD_SetTop8_RegLanguageType, 3, Lang.Length);
                                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop8_RegLanguageType);
                                            // The flag is set on the calling thread, while the
                                            // list may not be drawn yet.
                                            bKnowledgeBase_internet = true;
                                            ixleRex.C_Log.Print("3. Top8 = " + DataCenter.CMD_SetTop8_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                        }
                                        else if (NetQueryeResult == "false")//"No Information"
                                        {
                                            // As with the other lists, the older file counts only
                                            // when readout8 matches. Both outcomes of this check,
                                            // the shown list or the no-information banner, end the
                                            // call with bKnowledgeBase_internet false.
                                            if (readout8 == DataCenter.lang)
                                            {
                                                DataCenter._stKnowledgeBase = JsonDeserialize<List<cs_Struct._stKnowledgeBase>>(File.ReadAllText(fileNoSameDay_faq));
                                                if (DataCenter._stKnowledgeBase != null)
                                                {
                                                    for (int i = 0; i < DataCenter._stKnowledgeBase.Count; i++)
                                                    {
                                                        if (DataCenter._stKnowledgeBase[i].title == "" || DataCenter._stKnowledgeBase[i].title == "N/A")
                                                        {
                                                            DataCenter._stKnowledgeBase.RemoveAt(i);
                                                            i--;
                                                        }
                                                    }

                                                    // Unlike the callback for today's file, this one
                                                    // leaves Stack_KnowledgeBase_Page.IsEnabled alone,
                                                    // so the page buttons keep the enabled state from
                                                    // the first-load reset.
                                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                    {
                                                        Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                                        knowledgeBase.Visibility = Visibility.Visible;
                                                        this.Grid_Knowledge_NoInternet.Visibility = Visibility.Hidden;
                                                        keyword = "";
                                                        Textbox_Keyword.Text = (string)FindResource("T_CS_Keyword"); /*"Type keyword";*/
                                                        Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];// #98989c
                                                        Init_KnowledgeBase();
                                                        if (Page == 1)
                                                        {
                                                            if (DataCenter._stKnowledgeBase.Count <= 10)
                                                            {
                                                                _buttonPre.IsEnabled = false;
                                                                _buttonNext.IsEnabled = false;
                                                            }
                                                            else
                                                            {
                                                                _buttonPre.IsEnabled = false;
                                                                _buttonNext.IsEnabled = true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (Page > DataCenter._stKnowledgeBase.Count / 10)
                                                                _buttonNext.IsEnabled = false;
                                                            else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                                                                _buttonNext.IsEnabled = false;
                                                            else
                                                                _buttonNext.IsEnabled = true;
                                                            _buttonPre.IsEnabled = true;
                                                        }
                                                        Mouse.OverrideCursor = Cursors.Arrow;
                                                    }));
                                                    ixleRex.C_Log.Print("Knowledge Base(uc11-3)");
                                                }
                                                else
                                                {
                                                    // When the parse yields null, the no-information
                                                    // banner replaces the list and the more button is
                                                    // hidden.
                                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                    {
                                                        // The warning banner replaces the article list.
                                                        this.Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                                        NBFAQ_Warning_Text.Visibility = Visibility.Hidden;
                                                        NBFAQ_NoInformation_Text.Visibility = Visibility.Visible;
                                                        NBFAQ_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/

                                                        // While the warning banner shows, the article list stays hidden.
                                                        Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                                                        knowledgeBase.Visibility = Visibility.Hidden;
                                                        this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                                                        Mouse.OverrideCursor = Cursors.Arrow;
                                                    }));
                                                    ixleRex.C_Log.Print("Knowledge Base(uc11-4)");
                                                }
                                                // Both outcomes above share this reset and return,
                                                // so even an older list that is shown leaves the
                                                // flag false and skips the true assignment after the
                                                // try.
                                                bKnowledgeBase_internet = false;
                                                return;
                                            }
                                            else
                                            {
                                                // With no information online and a mismatched stored
                                                // language, the no-information banner is shown
                                                // instead of the older file.
                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    // The warning banner replaces the article list.
                                                    this.Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                                    NBFAQ_Warning_Text.Visibility = Visibility.Hidden;
                                                    NBFAQ_NoInformation_Text.Visibility = Visibility.Visible;
                                                    NBFAQ_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation"); /*"No Information";*/
                                                    // While the warning banner shows, the article list stays hidden.
                                                    Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                                                    knowledgeBase.Visibility = Visibility.Hidden;
                                                    this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                                                    Mouse.OverrideCursor = Cursors.Arrow;
                                                }));
                                                ixleRex.C_Log.Print("Knowledge Base(uc11-5)");
                                                bKnowledgeBase_internet = false;
                                                return;
                                            }
                                        }
                                        else // system Error
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                // The warning banner replaces the article list.
                                                this.Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                                NBFAQ_Warning_Text.Visibility = Visibility.Hidden;
                                                NBFAQ_NoInformation_Text.Visibility = Visibility.Visible;
                                                // The query's text is shown unchanged, as on the
                                                // service tab.
                                                NBFAQ_NoInformation_Text.Text = (string)NetQueryeResult;
                                                // While the warning banner shows, the article list stays hidden.
                                                Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                                                knowledgeBase.Visibility = Visibility.Hidden;
                                                this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                                                Mouse.OverrideCursor = Cursors.Arrow;
                                            }));
                                            ixleRex.C_Log.Print("Knowledge Base(uc11-6)");
                                            bKnowledgeBase_internet = false;
                                            return;
                                        }
                                    }
                                    else //no on line
                                    {
                                        if (readout8 == DataCenter.lang)
                                        {
                                            // Offline, the older file is the only source, and it
                                            // is still gated by readout8.
                                            DataCenter._stKnowledgeBase = JsonDeserialize<List<cs_Struct._stKnowledgeBase>>(File.ReadAllText(fileNoSameDay_faq));
                                            if (DataCenter._stKnowledgeBase != null)
                                            {
                                                ixleRex.C_Log.Print("Knowledge Base(uc5-21)");
                                                for (int i = 0; i < DataCenter._stKnowledgeBase.Count; i++)
                                                {
                                                    if (DataCenter._stKnowledgeBase[i].title == "" || DataCenter._stKnowledgeBase[i].title == "N/A")
                                                    {
                                                        DataCenter._stKnowledgeBase.RemoveAt(i);
                                                        i--;
                                                    }

                                                }

                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                                    // The article list is shown again and its page buttons enabled.
                                                    Stack_KnowledgeBase_Page.IsEnabled = true;
                                                    knowledgeBase.Visibility = Visibility.Visible;
                                                    this.Grid_Knowledge_NoInternet.Visibility = Visibility.Hidden;
                                                    keyword = "";
                                                    Textbox_Keyword.Text = (string)FindResource("T_CS_Keyword"); /*"Type keyword";*/
                                                    Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];// #98989c
                                                    // The list is rebuilt only after the hint text is
                                                    // restored, and the paging rule then uses the count
                                                    // left after empty titles are removed.
                                                    Init_KnowledgeBase();
                                                    if (Page == 1)
                                                    {
                                                        if (DataCenter._stKnowledgeBase.Count <= 10)
                                                        {
                                                            _buttonPre.IsEnabled = false;
                                                            _buttonNext.IsEnabled = false;
                                                        }
                                                        else
                                                        {
                                                            _buttonPre.IsEnabled = false;
                                                            _buttonNext.IsEnabled = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Page > DataCenter._stKnowledgeBase.Count / 10)
                                                            _buttonNext.IsEnabled = false;
                                                        else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                                                            _buttonNext.IsEnabled = false;
                                                        else
                                                            _buttonNext.IsEnabled = true;
                                                        _buttonPre.IsEnabled = true;
                                                    }
                                                    Mouse.OverrideCursor = Cursors.Arrow;
                                                }));
                                            }
                                            else
                                            {
                                                // The offline banners show NBFAQ_Warning_Text and
                                                // hide the no-information text, matching the service
                                                // tab's offline views.
                                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                                {
                                                    // The warning banner replaces the article list.
                                                    this.Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                                    NBFAQ_Warning_Text.Visibility = Visibility.Visible;
                                                    NBFAQ_NoInformation_Text.Visibility = Visibility.Hidden;
                                                    // While the warning banner shows, the article list stays hidden.
                                                    Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                                                    knowledgeBase.Visibility = Visibility.Hidden;
                                                    this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                                                    Mouse.OverrideCursor = Cursors.Arrow;
                                                }));
                                                ixleRex.C_Log.Print("Knowledge Base(uc5-22)");
                                            }
                                            // A successful offline read still returns with the
                                            // flag false, which skips the true assignment and the
                                            // closing callback. The cursor reset queued in the
                                            // list callback covers that case.
                                            bKnowledgeBase_internet = false;
                                            return;
                                        }
                                        else
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                                            {
                                                // The warning banner replaces the article list.
                                                this.Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                                NBFAQ_Warning_Text.Visibility = Visibility.Visible;
                                                NBFAQ_NoInformation_Text.Visibility = Visibility.Hidden;
                                                // While the warning banner shows, the article list stays hidden.
                                                Stack_KnowledgeBase.Visibility = Visibility.Hidden;
                                                knowledgeBase.Visibility = Visibility.Hidden;
                                                this.Btn_KnowledgeBase_Text_More.Visibility = Visibility.Hidden;
                                                Mouse.OverrideCursor = Cursors.Arrow;
                                            }));
                                            ixleRex.C_Log.Print("Knowledge Base(uc5-23)");
                                            bKnowledgeBase_internet = false;
                                            return;
                                        }
                                    }
                                }
                                else //no file
                                {
                                    // With no NBFAQ file at all, the reload helper handles the
                                    // whole fetch. A false result ends the call before the flag
                                    // and cursor steps below.
                                    ixleRex.C_Log.Print("Knowledge Base(uc20)");
                                    if (!Top8_Internet_Reload())
                                    {
                                        return;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Failures in the file and query steps are logged here, and the
                                // flag below is still set true.
                                ixleRex.C_Log.Print("Knowledge Base(uc26):" + e.ToString());
                            }
                            // This is reached after the path for today's file, after a true reload
                            // result, or after an inner exception.
                            bKnowledgeBase_internet = true;
                        }
                        catch (Exception e)
                        {
                            // This catch covers the data-context setup queued above and everything
                            // else outside the inner try, so the closing cursor reset still runs.
                            ixleRex.C_Log.Print("Knowledge Base(uc27):" + e.ToString());
                        }
                        // Queued last, this reset runs after the list and paging callbacks of this
                        // call.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            Mouse.OverrideCursor = Cursors.Arrow;
                        }));
                    }
                    else
                    {
                        // Repeat visits react only to a language change. The result of
                        // Top8_Internet_Reload is ignored here, unlike on the first-load paths.
                        ixleRex.C_Log.Print("Knowledge Base(uc0_0)");
                        // keyword is cleared on this thread before the reload, so it is already
                        // empty when Top8_Internet_Reload runs, while the search box text is reset
                        // later on the dispatcher thread.
                        if (readout8 != DataCenter.lang)
                        {
                            // The keyword is cleared before the search box is reset to its hint text.
                            keyword = "";
                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                            {
                                // FindResource throws for a missing key, and that exception would
                                // be raised in this callback rather than in UsLoaded.
                                Textbox_Keyword.Text = (string)FindResource("T_CS_Keyword"); /*"Type keyword";*/
                                Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];// #98989c
                            }));
                            // End.
                            Top8_Internet_Reload();
                        }
                        // The search box text is then drawn in the key-in brush.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            // This callback is queued after the hint reset when the language
                            // changed, so the key-in brush replaces the hint brush while the hint
                            // text stays. Without a language change it is the only change this
                            // call makes to the search box.
                            Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_Keyin"];
                        }));
                        // End
                    }
                }
            }
            catch (Exception e)
            {
                // This catches anything thrown outside the inner try blocks, such as a failed host
                // send or registry read, and only logs it. A wait cursor already queued before the
                // failure stays until something else resets it.
                ixleRex.C_Log.Print("UsLoad(999)" + e.ToString());
            }
        }
        #endregion Original
    }
}
