/*
 * Loads and pages a knowledge-base list for a WPF user control. When the page is opened, the list
 * comes from one of three places: a cached "NBFAQ*.txt" JSON file dated today in
 * DataCenter.KnowledgeBase_Path, an older cached file, or a network query. Entries whose title is
 * empty or "N/A" are dropped, and the list is shown ten entries per page. Control changes are
 * queued to the main window's dispatcher, while file, network and log work runs on the calling
 * thread. The shared state is DataCenter._stKnowledgeBase, Page, keyword and
 * bKnowledgeBase_internet, and Init_KnowledgeBase is called after each change of list or page.
 * Search_Click runs a keyword query on a background task, and the previous and next buttons move
 * Page and enable themselves by the same rule used on first load.
 */
using CS_CommonAPI;
using static UC_Dynamic.cs_Struct;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Windows.ApplicationModel.Activation;
using Windows.Data.Json;
using Windows.UI.Popups;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Opens the knowledge-base page. Loading only happens when NowPage is not already
        /// "KnowledgeBase". On a repeat call while the page is shown, the only action is
        /// Top8_Internet_Reload, and only if the registry language no longer matches
        /// DataCenter.lang. No UI block is waited on, so everything queued here runs later, in the
        /// order it was queued.
        /// </summary>
        private void Btn_KnowledgeBase_Click()
        {
            // The stored language is read from the "LanguageSelected8" value under
            // Component\Service. Comparing it with DataCenter.lang at the next branch decides
            // between using the local cache and calling Top8_Internet_Reload.
            string ssSelectedLanguage = C_Registry.GetKeyValue(@"Component\Service", "LanguageSelected8");
            
            // NowPage is set before any loading starts, so a second call made while this one is
            // still working takes the else branch instead of loading again.
            if (NowPage != "KnowledgeBase")
            {
                NowPage = "KnowledgeBase";


                // Queued without waiting: sets the wait cursor, hides the troubleshooting and
                // no-internet panels and shows the knowledge-base panels. The cursor goes back to
                // Arrow only in a later queued block, either one of the early-return branches
                // below or the final block at the end of the method.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    DataCenter.Display_Page = 2;
                    Grid_Service_NoInternet.Visibility = Visibility.Collapsed;
                    Grid_Troubleshooting_Base.Visibility = Visibility.Collapsed;
                    Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                    Grid_Knowledge_Base.Visibility = Visibility.Visible;
                    Stack_KnowledgeBase.Visibility = Visibility.Visible;
                    Stack_KnowledgeBase_Page.IsEnabled = true;
                    Btn_KnowledgeBase_Text_More.Visibility = Visibility.Visible;
                    knowledgeBase.Visibility = Visibility.Visible;
                    Grid_Knowledge_NoInternet.Visibility = Visibility.Collapsed;
                }));
                ixleRex.C_Log.Print("Top8 register value: " + ssSelectedLanguage.ToString());
                // The ten Define_KnowledgeBase objects are created once and bound as DataContext
                // of _button1 to _button10. bFirst is set inside the queued block, so it turns
                // true only when the dispatcher runs that block, not when this line is reached.
                if(bFirst == false)
                {
                    ixleRex.C_Log.Print("Knowledge Base(2)");
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _knowledgeBase1 = new Define_KnowledgeBase();
                        _button1.DataContext = _knowledgeBase1;
                        _knowledgeBase2 = new Define_KnowledgeBase();
                        _button2.DataContext = _knowledgeBase2;
                        _knowledgeBase3 = new Define_KnowledgeBase();
                        _button3.DataContext = _knowledgeBase3;
                        _knowledgeBase4 = new Define_KnowledgeBase();
                        _button4.DataContext = _knowledgeBase4;
                        _knowledgeBase5 = new Define_KnowledgeBase();
                        _button5.DataContext = _knowledgeBase5;
                        _knowledgeBase6 = new Define_KnowledgeBase();
                        _button6.DataContext = _knowledgeBase6;
                        _knowledgeBase7 = new Define_KnowledgeBase();
                        _button7.DataContext = _knowledgeBase7;
                        _knowledgeBase8 = new Define_KnowledgeBase();
                        _button8.DataContext = _knowledgeBase8;
                        _knowledgeBase9 = new Define_KnowledgeBase();
                        _button9.DataContext = _knowledgeBase9;
                        _knowledgeBase10 = new Define_KnowledgeBase();
                        _button10.DataContext = _knowledgeBase10;
                        bFirst = true;
                    }));

                }
                // The file cache is used only when the registry language equals the app language.
                // Otherwise the data is reloaded through Top8_Internet_Reload, because cached
                // files carry no language in their name.
                if (ssSelectedLanguage == DataCenter.lang)
                {
                    #region "Internet reload"
                    try
                    {
                        // The folder is created first so that Directory.GetFiles on the next line
                        // does not throw for a missing directory.
                        if (!Directory.Exists(DataCenter.KnowledgeBase_Path))
                        {
                            Directory.CreateDirectory(DataCenter.KnowledgeBase_Path);
                        }
                        // Only files directly in the folder whose names start with "NBFAQ" and end
                        // in ".txt" are considered.
                        string[] files = Directory.GetFiles(DataCenter.KnowledgeBase_Path, "NBFAQ*.txt", SearchOption.TopDirectoryOnly);
                        bool getFiles = false;
                        bool oldFiles = false;
                        string sNowFile = "";
                        string sOldFile = "";
                        // A file is current when its name ends with today's date written as
                        // month-day-year with dashes plus ".txt". The scan stops at the first
                        // current file. Each non-matching file seen before that point overwrites
                        // sOldFile, so which old file is used depends on the order GetFiles
                        // returns.
                        foreach (var file in files)
                        {
                            string fileName = DateTime.Today.ToString("MM-dd-yyyy") + ".txt";
                            if (file.EndsWith(fileName))
                            {
                                getFiles = true;
                                sNowFile = file;
                                break;
                            }
                            else
                            {
                                sOldFile = file;
                                oldFiles = true;
                            }
                        }
                        // Branch order: today's file is read directly; with only older files the
                        // network is tried first; with no NBFAQ file at all, Top8_Internet_Reload
                        // is called.
                        if (getFiles)
                        {
                            ixleRex.C_Log.Print("Knowledge Base(3)");
                            // A null result from JsonDeserialize sends control to
                            // Top8_Internet_Reload in the else branch below, instead of showing an
                            // empty list.
                            DataCenter._stKnowledgeBase = JsonDeserialize<List<_stKnowledgeBase>>(File.ReadAllText(sNowFile));
                            if (DataCenter._stKnowledgeBase != null)
                            {
                                ixleRex.C_Log.Print("Knowledge Base(5)");
                                // After RemoveAt, i is decremented so the entry that slid into
                                // index i is checked too. Example: titles "", "N/A", "A". At i=0
                                // "" is removed and i becomes 0 again; "N/A" is then removed; "A"
                                // stays, leaving one entry.
                                for (int i = 0; i < DataCenter._stKnowledgeBase.Count; i++)
                                {
                                    if (DataCenter._stKnowledgeBase[i].title == "" || DataCenter._stKnowledgeBase[i].title == "N/A")
                                    {
                                        DataCenter._stKnowledgeBase.RemoveAt(i);
                                        i--;
                                    }
                                }
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Init_KnowledgeBase();
                                    Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                    Stack_KnowledgeBase_Page.IsEnabled = true;
                                    knowledgeBase.Visibility = Visibility.Visible;
                                    Grid_Knowledge_NoInternet.Visibility = Visibility.Collapsed;
                                    keyword = "";
                                    Textbox_Keyword.Text = (string)this.FindResource("T_CS_Keyword");
                                    Textbox_Keyword.Foreground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];
                                    // Pager rule for ten entries per page, with Page kept from an
                                    // earlier visit. On page 1, Next is enabled only when there
                                    // are more than 10 entries. On later pages, Page is compared
                                    // with Count/10 using integer division. Example: Count 25
                                    // gives 2, so Page 3 is the last page and Next is off. Count
                                    // 20 with Page 2 is also last, because 20%10 is 0. Count 25
                                    // with Page 2 enables both buttons.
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
                                    else if (Page > DataCenter._stKnowledgeBase.Count / 10)
                                    {
                                        _buttonNext.IsEnabled = false;
                                        _buttonPre.IsEnabled = true;
                                    }
                                    else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                                    {
                                        _buttonNext.IsEnabled = false;
                                        _buttonPre.IsEnabled = true;
                                    }
                                    else
                                    {
                                        _buttonNext.IsEnabled = true;
                                        _buttonPre.IsEnabled = true;
                                    }
                                }));
                            }
                            else
                            {
                                ixleRex.C_Log.Print("Knowledge Base(6)");
                                // Top8_Internet_Reload returns a bool. False ends the method here,
                                // before bKnowledgeBase_internet is set and before the closing
                                // cursor-reset block is queued.
                                if(!Top8_Internet_Reload())
                                    return;
                            }

                        }
                        else if (oldFiles)
                        {
                            // Check_Internet sets bCheckNet, which is read on the next line.
                            Check_Internet();
                            if (bCheckNet)
                            {
                                // Query_NBFAQ reports its outcome as a string. "true" leads to the
                                // UI block below, which reads DataCenter._stKnowledgeBase. "false"
                                // falls back to the older file. Any other value is shown to the
                                // user as message text. keyword holds whatever value it had before
                                // this call.
                                string temp = Query_NBFAQ("common", DataCenter.lang, keyword);
                                if (temp == "true")
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // A freshly queried list always starts at page 1, so
                                        // Previous is disabled and Next depends only on whether
                                        // there are more than 10 entries.
                                        Page = 1;
                                        _Page.Text = Page.ToString();
                                        Init_KnowledgeBase();
                                        Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                        Stack_KnowledgeBase_Page.IsEnabled = true;
                                        knowledgeBase.Visibility = Visibility.Visible;
                                        Grid_Knowledge_NoInternet.Visibility = Visibility.Collapsed;
                                        keyword = "";
                                        Textbox_Keyword.Text = (string)this.FindResource("T_CS_Keyword");
                                        Textbox_Keyword.Foreground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];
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
                                    // The language command is rebuilt each time.
                                    // CMD_SetTop8_RegLanguageType is resized to 3 plus the UTF-8
                                    // byte length of DataCenter.lang, and Array.Resize keeps the
                                    // first three bytes. The language bytes are then copied from
                                    // offset 3. Example: "en" is 2 bytes, so the array becomes 5
                                    // bytes long, with the text at indexes 3 and 4.
                                    byte[] rev = new byte[] { };
                                    rev = Encoding.UTF8.GetBytes(DataCenter.lang);
                                    Array.Resize(ref DataCenter.CMD_SetTop8_RegLanguageType, 3 + rev.Length);
                                    Array.Copy(rev, 0, DataCenter.CMD_SetTop8_RegLanguageType, 3, rev.Length);
                                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop8_RegLanguageType);
                                    ixleRex.C_Log.Print("2. Top8 = " + DataCenter.CMD_SetTop8_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    // This path does not return, so control continues past the try
                                    // block, where the flag is set true again and the cursor reset
                                    // is queued.
                                    bKnowledgeBase_internet = true;
                                }
                                else if (temp == "false")
                                {
                                    // "false" means the query gave nothing new, so the older
                                    // cached file is shown instead. This branch returns early, so
                                    // every UI block queued in it resets the cursor itself.
                                    DataCenter._stKnowledgeBase = JsonDeserialize<List<_stKnowledgeBase>>(File.ReadAllText(sOldFile));
                                    if (DataCenter._stKnowledgeBase != null)
                                    {
                                        // The same in-place removal of empty and "N/A" titles as
                                        // for today's file, with i stepped back after each
                                        // removal.
                                        ixleRex.C_Log.Print("Knowledge Base(51)");
                                        #region "delete N/A"
                                        for (int i = 0; i < DataCenter._stKnowledgeBase.Count; i++)
                                        {
                                            if (DataCenter._stKnowledgeBase[i].title == "" || DataCenter._stKnowledgeBase[i].title == "N/A")
                                            {
                                                DataCenter._stKnowledgeBase.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                        #endregion
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                            Stack_KnowledgeBase_Page.IsEnabled = true;
                                            knowledgeBase.Visibility = Visibility.Visible;
                                            Grid_Knowledge_NoInternet.Visibility = Visibility.Collapsed;
                                            keyword = "";
                                            Textbox_Keyword.Text = (string)this.FindResource("T_CS_Keyword");
                                            Textbox_Keyword.Foreground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];
                                            Init_KnowledgeBase();
                                            // Same pager rule as for today's file. Page is not
                                            // reset, so the page number from the previous visit is
                                            // kept and checked against the new Count.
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
                                                {
                                                    _buttonNext.IsEnabled = false;
                                                    _buttonPre.IsEnabled = true;
                                                }
                                                else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                                                {
                                                    _buttonNext.IsEnabled = false;
                                                    _buttonPre.IsEnabled = true;
                                                }
                                                else
                                                {
                                                    _buttonNext.IsEnabled = true;
                                                    _buttonPre.IsEnabled = true;
                                                }
                                            }
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Knowledge Base(7)");
                                    }
                                    else
                                    {
                                        // The old file could not be parsed, so the no-information
                                        // text from resource T_CS_NoInformation replaces the list.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                            NBFAQ_Warning_Text.Visibility = Visibility.Collapsed;
                                            NBFAQ_NoInformation_Text.Visibility = Visibility.Visible;
                                            NBFAQ_NoInformation_Text.Text = (string)this.TryFindResource("T_CS_NoInformation");
                                            Stack_KnowledgeBase.Visibility = Visibility.Collapsed;
                                            knowledgeBase.Visibility = Visibility.Collapsed;
                                            Btn_KnowledgeBase_Text_More.Visibility = Visibility.Collapsed;
                                            Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Knowledge Base(8)");
                                    }
                                    // Set false and the method returns, so the closing code after
                                    // the try block is skipped for both outcomes of the old-file
                                    // fallback.
                                    bKnowledgeBase_internet = false;
                                    return;
                                }
                                else
                                {
                                    // Any result other than "true" or "false" is shown as the
                                    // message text as-is, and the list panels are hidden.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                        NBFAQ_Warning_Text.Visibility = Visibility.Collapsed;
                                        NBFAQ_NoInformation_Text.Visibility = Visibility.Visible;
                                        NBFAQ_NoInformation_Text.Text = temp;
                                        Stack_KnowledgeBase.Visibility = Visibility.Collapsed;
                                        knowledgeBase.Visibility = Visibility.Collapsed;
                                        Btn_KnowledgeBase_Text_More.Visibility = Visibility.Collapsed;
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Knowledge Base(9)");
                                    bKnowledgeBase_internet = false;
                                    return;
                                }
                            }
                            else
                            {
                                // Without a connection, the older cached file is used directly and
                                // no network query is made.
                                DataCenter._stKnowledgeBase = JsonDeserialize<List<_stKnowledgeBase>>(File.ReadAllText(sOldFile));
                                if (DataCenter._stKnowledgeBase != null)
                                {

                                    #region "delete N/A"
                                    for (int i = 0; i < DataCenter._stKnowledgeBase.Count; i++)
                                    {
                                        if (DataCenter._stKnowledgeBase[i].title == "" || DataCenter._stKnowledgeBase[i].title == "N/A")
                                        {
                                            DataCenter._stKnowledgeBase.RemoveAt(i);
                                            i--;
                                        }
                                    }
                                    #endregion
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Init_KnowledgeBase();
                                        Stack_KnowledgeBase.Visibility = Visibility.Visible;
                                        Stack_KnowledgeBase_Page.IsEnabled = true;
                                        knowledgeBase.Visibility = Visibility.Visible;
                                        Grid_Knowledge_NoInternet.Visibility = Visibility.Collapsed;
                                        keyword = "";
                                        Textbox_Keyword.Text = (string)this.FindResource("T_CS_Keyword");
                                        Textbox_Keyword.Foreground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];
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
                                        else if (Page > DataCenter._stKnowledgeBase.Count / 10)
                                        {
                                            _buttonNext.IsEnabled = false;
                                            _buttonPre.IsEnabled = true;
                                        }
                                        else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                                        {
                                            _buttonNext.IsEnabled = false;
                                            _buttonPre.IsEnabled = true;
                                        }
                                        else
                                        {
                                            _buttonNext.IsEnabled = true;
                                            _buttonPre.IsEnabled = true;
                                        }
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    // Marks that the list shown came from the local file, not from
                                    // the network.
                                    bKnowledgeBase_internet = false;
                                    ixleRex.C_Log.Print("Knowledge Base(11)");
                                }
                                else
                                {
                                    // With no connection and an unreadable old file, the warning
                                    // text is shown rather than the no-information text.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                                        NBFAQ_Warning_Text.Visibility = Visibility.Visible;
                                        NBFAQ_NoInformation_Text.Visibility = Visibility.Collapsed;
                                        Stack_KnowledgeBase.Visibility = Visibility.Collapsed;
                                        knowledgeBase.Visibility = Visibility.Collapsed;
                                        Btn_KnowledgeBase_Text_More.Visibility = Visibility.Collapsed;
                                        Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Knowledge Base(12)");
                                    bKnowledgeBase_internet = false;
                                }
                                // Returns for both outcomes of the offline path. Each branch has
                                // already queued its own cursor reset, so the closing block is not
                                // needed.
                                return;
                            }


                        }
                        else
                        {
                            // No NBFAQ file exists at all, so the list has to come from
                            // Top8_Internet_Reload.
                            ixleRex.C_Log.Print("Knowledge Base(14)");
                            if (!Top8_Internet_Reload())
                                return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from file access, JSON parsing or the network are only
                        // logged. Execution then continues, so the flag below is still set true
                        // and the cursor is still reset.
                        ixleRex.C_Log.Print("Knowledge Base(18):" + ex.ToString());
                    }
                    // Reached after today's file was loaded, after a successful query, after
                    // Top8_Internet_Reload returned true, or after a logged exception.
                    bKnowledgeBase_internet = true;
                    #endregion
                    
                }
                else
                {
                    // On a language mismatch both values are logged before the reload. A false
                    // result from the reload ends the method without resetting the cursor here.
                    ixleRex.C_Log.Print("Top8 = " + ssSelectedLanguage.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                    if(!Top8_Internet_Reload())
                        return;
                }


                // The closing cursor reset, queued after every earlier UI block, so it runs last
                // among them.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Arrow;
                }));
            }
            else
            {
                // The page is already open: nothing is reloaded unless the registry language has
                // changed since it was opened. The bool result is not checked here.
                if (ssSelectedLanguage != DataCenter.lang)
                {
                    ixleRex.C_Log.Print("Knowledge Base(15)");
                    Top8_Internet_Reload();
                }
            }
        }

        /// <summary>
        /// The action record is sent before the search starts. CMD_UPDATE_UI_SHOW and
        /// CMD_UPDATE_UI_HIDE are sent to "MainUI" around the search, which runs on a task. Because
        /// KnowledgeBase_Search queues its result display with BeginInvoke, the HIDE message can go
        /// out before that display has run.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            // Record event logs
            byte[] rev = Encoding.UTF8.GetBytes("Service_Knowledge_Base_Search_Click");
            // Action record layout: CMD_ActionData grows to 8 plus the text length, Array.Resize
            // keeps the first 8 bytes, and the UTF-8 event name is copied from offset 8. The
            // record goes to ID 9999 rather than DataCenter.ComponentID.
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + rev.Length);
            Array.Copy(rev, 0, DataCenter.CMD_ActionData, 8, rev.Length);
            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
            // End of record event logs
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            Task.Factory.StartNew(() =>
            {
                KnowledgeBase_Search();
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
            });
        }

        /// <summary>
        /// Runs on a background task from Search_Click. All work is skipped when bSearchFlag is
        /// true. Records are sent first, then the keyword is read from the UI, then the network
        /// query is made and its result shown.
        /// </summary>
        void KnowledgeBase_Search()
        {
            if (bSearchFlag == false)
            {
                // Three records are sent in order. The third is CMD_RecordLink rebuilt with
                // "KB_SEARCH" copied from offset 2, keeping its first two bytes.
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdSearch);
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdLink);
                string sLink = "KB_SEARCH";
                byte[] rev = Encoding.UTF8.GetBytes(sLink);
                Array.Resize(ref DataCenter.CMD_RecordLink, 2 + rev.Length);
                Array.Copy(rev, 0, DataCenter.CMD_RecordLink, 2, rev.Length);
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_RecordLink);
                ixleRex.C_Log.Print("Search(1)");
                bSearch = true;
                // Invoke waits for the UI thread, so keyword is read from the textbox before this
                // thread uses it. An empty box, or one still holding the T_CS_Keyword hint text,
                // counts as no keyword. The return only leaves this delegate, so the query below
                // still runs, with an empty keyword.
                DataCenter._mainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (Textbox_Keyword.Text == "" || Textbox_Keyword.Text == (string)this.TryFindResource("T_CS_Keyword"))
                    {
                        keyword = "";
                        ixleRex.C_Log.Print("Search(2)");
                        return;
                    }
                    else
                    {
                        ixleRex.C_Log.Print("Search(3)");
                        keyword = Textbox_Keyword.Text;
                    }

                }));
                // CMD_RecordSearch is rebuilt the same way as CMD_RecordLink, with the keyword's
                // UTF-8 bytes starting at offset 2.
                rev = Encoding.UTF8.GetBytes(keyword);
                Array.Resize(ref DataCenter.CMD_RecordSearch, 2 + rev.Length);
                Array.Copy(rev, 0, DataCenter.CMD_RecordSearch, 2, rev.Length);
                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_RecordSearch);
                #region "Set Internet"
                Check_Internet();
                if (bCheckNet)
                {
                    // _Query_NBFAQ follows the same result convention as Query_NBFAQ: "true" shows
                    // the new list, "false" means no results, and any other string is shown as a
                    // message.
                    string temp = _Query_NBFAQ("common", DataCenter.lang, keyword);
                    if (temp == "true")
                    {
                        // A successful search always starts at page 1 with Previous disabled. Next
                        // is enabled only when more than 10 results came back.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Page = 1;
                            _Page.Text = "1";
                            _buttonPre.IsEnabled = false;
                            bSearch = true;
                            Init_KnowledgeBase();
                            Stack_KnowledgeBase.Visibility = Visibility.Visible;
                            Stack_KnowledgeBase_Page.IsEnabled = true;
                            knowledgeBase.Visibility = Visibility.Visible;
                            Grid_Knowledge_NoInternet.Visibility = Visibility.Collapsed;
                            ixleRex.C_Log.Print("Search(4):" + DataCenter._stKnowledgeBase.Count.ToString());
                            if (DataCenter._stKnowledgeBase.Count <= 10)
                            {
                                _buttonNext.IsEnabled = false;
                            }
                            else
                            {
                                _buttonNext.IsEnabled = true;
                            }
                            Mouse.OverrideCursor = Cursors.Arrow;
                        }));
                    }
                    else
                    {
                        // On failure, keyword and the textbox are cleared. "false" shows the
                        // T_CS_NoResults text, and any other string is shown as-is. The list stack
                        // stays visible but its pager is disabled and reset to page 1.
                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            NBFAQ_Warning_Text.Visibility = Visibility.Collapsed;
                            NBFAQ_NoInformation_Text.Visibility = Visibility.Collapsed;
                            Grid_NoResult_Text.Visibility = Visibility.Visible;
                            keyword = "";
                            Textbox_Keyword.Text = "";
                            if (temp == "false")
                            {
                                Grid_NoResult_Text.Text = (string)this.TryFindResource("T_CS_NoResults");
                                ixleRex.C_Log.Print("Knowledge Base Search(uc8)");
                            }
                            else
                            {
                                Grid_NoResult_Text.Text = temp;
                                ixleRex.C_Log.Print("Knowledge Base Search(uc9)");
                            }
                            Stack_KnowledgeBase.Visibility = Visibility.Visible;
                            _Page.Text = "1";
                            Stack_KnowledgeBase_Page.IsEnabled = false;
                            knowledgeBase.Visibility = Visibility.Collapsed;
                            Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                            Btn_KnowledgeBase_Text_More.Visibility = Visibility.Collapsed;
                            _buttonNext.IsEnabled = false;
                            Mouse.OverrideCursor = Cursors.Arrow;
                        }));
                        bKnowledgeBase_internet = false;
                        bSearch = false;
                    }
                }
                else
                {
                    // Without a connection, the warning text replaces the list and Next is
                    // disabled. The flag is set inside the queued block, so it changes only when
                    // the dispatcher runs it.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Grid_Knowledge_NoInternet.Visibility = Visibility.Visible;
                        NBFAQ_Warning_Text.Visibility = Visibility.Visible;
                        NBFAQ_NoInformation_Text.Visibility = Visibility.Collapsed;
                        ixleRex.C_Log.Print("Knowledge Base(17)");
                        Grid_Knowledge_Base.Visibility = Visibility.Visible;
                        Stack_KnowledgeBase.Visibility = Visibility.Collapsed;
                        knowledgeBase.Visibility = Visibility.Collapsed;
                        Btn_KnowledgeBase_Text_More.Visibility = Visibility.Collapsed;
                        _buttonNext.IsEnabled = false;
                        bKnowledgeBase_internet = false;
                        Mouse.OverrideCursor = Cursors.Arrow;
                    }));
                }
                #endregion
            }
        }

        /// <summary>
        /// Clears the keyword and switches the textbox to its typing brush with focus. The hint
        /// text is not restored, so the empty box counts as no keyword at the next search.
        /// </summary>
        private void Clean_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                keyword = "";
                Textbox_Keyword.Text = "";
                Textbox_Keyword.Foreground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["Style_CS_Textbox_Keyin"];
                Textbox_Keyword.Focus();
            }));
            ixleRex.C_Log.Print("Clean(1)");
        }




        /// <summary>
        /// Page is decremented with no lower bound here. Disabling the button when Page reaches 1
        /// is what keeps it from going below 1. Next is always re-enabled, since moving back leaves
        /// at least one page ahead.
        /// </summary>
        private void _buttonPre_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("Go to back");
            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                Page--;
                if (Page == 1)
                {
                    _buttonPre.IsEnabled = false;
                    _buttonNext.IsEnabled = true;
                }
                else
                {
                    _buttonPre.IsEnabled = true;
                    _buttonNext.IsEnabled = true;
                }
                _Page.Text = Page.ToString();
                Init_KnowledgeBase();
            }));


        }

        /// <summary>
        /// Next uses the same last-page rule as loading. Example: with 31 entries, Count/10 is 3.
        /// Page 3 equals 3 but 31%10 is 1, so Next stays on; Page 4 is greater than 3, so Next
        /// turns off. With 30 entries, Page 3 equals 3 and 30%10 is 0, so Next turns off at page 3.
        /// In the last branch Next is left as it was, which is enabled because it was just clicked.
        /// </summary>
        private void _buttonNext_Click(object sender, RoutedEventArgs e)
        {

            ixleRex.C_Log.Print("Go to forward");
            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                Page++;
                if (Page > DataCenter._stKnowledgeBase.Count / 10)
                {
                    _buttonNext.IsEnabled = false;
                    _buttonPre.IsEnabled = true;
                }
                else if (Page == DataCenter._stKnowledgeBase.Count / 10 && DataCenter._stKnowledgeBase.Count % 10 == 0)
                {
                    _buttonNext.IsEnabled = false;
                    _buttonPre.IsEnabled = true;
                }
                else
                {
                    _buttonPre.IsEnabled = true;
                }
                _Page.Text = Page.ToString();
                Init_KnowledgeBase();
            }));

        }



    }
}
