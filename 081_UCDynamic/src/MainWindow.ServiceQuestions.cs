/*
 * Fills the service-question panel with the top troubleshooting entries for the current language,
 * or switches it to a no-information message or a no-connection warning. The click handler first
 * tries a cached Top4*.txt file in DataCenter.Top4_ImagePath, preferring one whose name ends with
 * today's date, and falls back to Query_TrobleShooting. The reload method goes straight to that
 * query. A "true" result leads to Top4_Placement and to sending
 * DataCenter.CMD_SetTop4_RegLanguageType with the language appended, "false" shows the resource
 * text T_CS_NoInformation, and any other string is shown as the message itself. Each control
 * change is queued on the main window's dispatcher, and the shared state is DataCenter plus the
 * bServiceQuestion_internet, bCheckNet and NowPage fields.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Threading;
using static CS_CommonAPI.C_Client;
using static UC_Dynamic.cs_Struct;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Skips the cache files and asks the query directly, then returns
        /// bServiceQuestion_internet, which is true only when the query answered "true". Because
        /// every UI change here goes through BeginInvoke, the returned value can be read before the
        /// panel has actually changed.
        /// </summary>
        private bool Top4_Internet_Reload()
        {
            C_Log.Print("Loaded Service Question(r1)");
            // bCheckNet is read right after this call, so the branch follows whatever state
            // Check_Internet leaves; with no connection, no query is made at all.
            Check_Internet();
            if (bCheckNet)
            {
                // The result is a string, not a bool: "true" and "false" are matched exactly, and
                // any other text is treated as a message to show the user.
                string QueryResult = Query_TrobleShooting("Top4", DataCenter.lang, null);
                if (QueryResult == "true")
                {
                    // update request BE for REG Language parameters
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Top4_Placement runs later on the dispatcher and reads DataCenter._stTop4
                        // at that moment, so the language command below is sent before the rows
                        // are drawn.
                        Top4_Placement();
                    }));

                    byte[] res4 = new byte[0];
                    res4 = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                    // Array.Resize keeps the first three bytes of the command and sets the length
                    // to exactly 3 plus the UTF-8 byte count of the language, so a shorter
                    // language replacing a longer one leaves no stale tail. For a five-character
                    // ASCII code the array becomes 8 bytes, with the text at indexes 3 to 7.
                    Array.Resize(ref DataCenter.CMD_SetTop4_RegLanguageType, 3 + res4.Length);
                    Array.Copy(res4, 0, DataCenter.CMD_SetTop4_RegLanguageType, 3, res4.Length);
                    // The command goes out under this component's ID with the current language in
                    // it, and only after a successful query.
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop4_RegLanguageType);
                    C_Log.Print("3. Top4 = " + DataCenter.CMD_SetTop4_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                    // This is the only place in this method that sets the flag true; every other
                    // branch below sets it false.
                    bServiceQuestion_internet = true ;
                }
                else if (QueryResult == "false")
                {
                    // No data in BE
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // TryFindResource yields null when the key is missing, so the cast gives a
                        // null Text rather than throwing.
                        Service_NoInformation_Text.Text = (string)(this.TryFindResource("T_CS_NoInformation"));
                        Grid_Service_NoInternet.Visibility = Visibility.Visible;
                        Service_Warning_Text.Visibility = Visibility.Collapsed;
                        Service_NoInformation_Text.Visibility = Visibility.Visible;
                        Grid_Service_Question.Visibility = Visibility.Collapsed;
                        AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                        SupportArticleSubTitle.Visibility = Visibility.Collapsed;
                        Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                        // Clears any cursor override, such as the wait cursor the click handler
                        // sets, so the user isn't left with a busy pointer on the message view.
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                    }));

                    C_Log.Print("Loaded Service Question(r3)");
                    bServiceQuestion_internet = false;
                }
                else
                {
                    // Error msg
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Any answer other than "true" or "false" is shown as it stands in the
                        // same text block that otherwise holds the no-information text.
                        Service_NoInformation_Text.Text = QueryResult;
                        Grid_Service_NoInternet.Visibility = Visibility.Visible;
                        Service_Warning_Text.Visibility = Visibility.Collapsed;
                        Service_NoInformation_Text.Visibility = Visibility.Visible;
                        Grid_Service_Question.Visibility = Visibility.Collapsed;
                        AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                        SupportArticleSubTitle.Visibility = Visibility.Collapsed;
                        Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                    }));

                    C_Log.Print("Loaded Service Question(r3-1)");
                    bServiceQuestion_internet = false;
                }
            }
            else
            {
                // No Internet SP Text:Warning, null
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Removing the rows stops entries from an earlier load staying hidden in the
                    // grid behind the warning.
                    Grid_Service_Question.Children.Clear();
                    Grid_Service_Question.Visibility = Visibility.Collapsed;
                    Service_Warning_Text.Visibility = Visibility.Visible;
                    Service_NoInformation_Text.Visibility = Visibility.Collapsed;
                    Grid_Service_NoInternet.Visibility = Visibility.Visible;
                    AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                    SupportArticleSubTitle.Visibility = Visibility.Collapsed;
                    Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                }));

                C_Log.Print("Loaded Service Question(r4)");
                bServiceQuestion_internet = false;
            }
            // Callers in this file ignore this value; the flag field itself is what other code can
            // read afterwards.
            return bServiceQuestion_internet;
        }

        /// <summary>
        /// Rebuilds the rows from DataCenter._stTop4, one control per non-null entry, stacked
        /// top-down 100 units apart starting at y = 80. Four entries land at 80, 180, 280 and 380,
        /// so the last row ends at 480.
        /// </summary>
        private void Top4_Placement()
        { 
            #region Top4
            try
            {
                // Clearing first makes repeated calls replace the list instead of piling rows on
                // top of each other.
                Grid_Service_Question.Children.Clear();
                double x_point = 28, y_point = 80;
                for (int i = 0; i < DataCenter._stTop4.Count; i++)
                {
                    // ImagePath is derived once and stored on the entry, so later placements reuse
                    // it instead of recomputing it.
                    if(DataCenter._stTop4[i].ImagePath==null)
                    {
                        string subStr = DataCenter._stTop4[i].image;
                        int n = subStr.IndexOf('_');
                        // Keeps everything after the first underscore. For "a_b.png" the file name
                        // becomes "b.png". With no underscore, IndexOf gives -1, n + 1 is 0 and
                        // the whole string is kept; a null image throws and ends the loop in the
                        // catch.
                        subStr = subStr.Substring(n + 1, subStr.Length - n - 1);
                        DataCenter._stTop4[i].ImagePath = DataCenter.Top4_ImagePath + @"\" + subStr;
                    }

                    // The first row keeps y = 80; each later index adds 100, whether or not the
                    // entry at that index is null, so a null entry leaves a gap.
                    if (i != 0)
                    {
                        y_point = y_point + 100;
                    }

                    if (DataCenter._stTop4[i] != null)
                    {
                        var _tempTop4item = new UC_Top4_Component(DataCenter._stTop4[i]);
                        if (_tempTop4item != null)
                        {
                            _tempTop4item.Width = 1206;
                            _tempTop4item.Height = 100;
                            _tempTop4item.HorizontalAlignment = HorizontalAlignment.Left;
                            _tempTop4item.VerticalAlignment = VerticalAlignment.Top;
                            // Placement relies on left/top alignment plus margin, so the margin's
                            // left and top are absolute offsets inside the grid.
                            _tempTop4item.Margin = new System.Windows.Thickness(x_point, y_point, 0, 0);
                            Grid_Service_Question.Children.Add(_tempTop4item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, but rows already added stay in the grid; a null
                // list also ends up here through Count.
                C_Log.Print("Exception: Top4 ex = " + ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Appends rows for DataCenter._stTop6 to the same grid without clearing it, so it has to
        /// run after Top4_Placement, which clears the grid. Rows start at y = 560, below the 480
        /// where four Top4 rows end.
        /// </summary>
        private void Top6_Placement()
        {
            #region Top6
            try
            {
                double x_point = 28, y_point = 560;
                for (int i = 0; i < DataCenter._stTop6.Count; i++)
                {
                    if (i != 0)
                    {
                        // Rows go to 560, 660, 760 and so on, one per index, including null
                        // entries.
                        y_point = y_point + 100;
                    }

                    if (DataCenter._stTop6[i] != null)
                    {
                        var _tempTop6item = new UC_Top6_Component(DataCenter._stTop6[i]);
                        if (_tempTop6item != null)
                        {
                            _tempTop6item.Width = 1206;
                            _tempTop6item.Height = 100;
                            _tempTop6item.HorizontalAlignment = HorizontalAlignment.Left;
                            _tempTop6item.VerticalAlignment = VerticalAlignment.Top;
                            _tempTop6item.Margin = new System.Windows.Thickness(x_point, y_point, 0, 0);
                            Grid_Service_Question.Children.Add(_tempTop6item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in Top4_Placement, a failure midway leaves the rows already added in place.
                C_Log.Print("Exception: Top6 ex = " + ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// Entry point for the service-question page. It resets the page, then loads entries from a
        /// cached file, the backend query or the no-connection view, depending on the stored
        /// language and the files found. Re-clicking while the page is already shown does nothing.
        /// </summary>
        private void Btn_ServiceQuestion_Click()
        {
            // This registry value is compared with DataCenter.lang to decide whether cached files
            // can be used for the current language.
            string lang_check = C_Registry.GetKeyValue(@"Component\Service", "LanguageSelected4");
            // The NowPage guard makes a second click on the current page a no-op, so no duplicate
            // queries or cursor changes happen.
            if (NowPage != "ServiceQuestion")
            {
                NowPage = "ServiceQuestion";

                // Display_Page is set back to 0 each time the page is entered.
                DataCenter.Display_Page = 0;

                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => {
                    // This reset is queued before any Top4_Placement call below, and the
                    // dispatcher runs operations of the same priority in order, so the clear
                    // always happens before new rows are added.
                    Grid_Service_Question.Children.Clear();
                    Grid_Troubleshooting_Base.Visibility = Visibility.Visible;
                    AfterSalesSubTitle.Visibility = Visibility.Visible;
                    SupportArticleSubTitle.Visibility = Visibility.Visible;
                    Grid_Service_Question.Visibility = Visibility.Collapsed;
                    Btn_Troubleshooting_Text_More.Visibility = Visibility.Visible;
                    Grid_Service_NoInternet.Visibility = Visibility.Collapsed;
                    Grid_Knowledge_Base.Visibility = Visibility.Collapsed;
                    Stack_KnowledgeBase.Visibility = Visibility.Collapsed;
                    Btn_KnowledgeBase_Text_More.Visibility = Visibility.Collapsed;
                }));
                // Only when the stored language matches the current one are cached files tried;
                // otherwise the else branch at the end reloads straight from the query.
                if (lang_check == DataCenter.lang)
                {
                    C_Log.Print("Service Question(s1)");
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => {
                        // The wait cursor set here is reset on each early return below and at the
                        // end of the method.
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                    }));
                    try
                    {
                        // Creating the folder first keeps GetFiles from throwing when it does not
                        // exist yet, so a first run simply finds no files.
                        if (!System.IO.Directory.Exists(DataCenter.Top4_ImagePath))
                        {
                            System.IO.Directory.CreateDirectory(DataCenter.Top4_ImagePath);
                        }
                        // Only files directly in the folder that start with Top4 and end in .txt
                        // are considered.
                        string[] listFiles = System.IO.Directory.GetFiles(DataCenter.Top4_ImagePath, "Top4*.txt", SearchOption.TopDirectoryOnly);
                        bool bdata_file = false, bold_file = false;
                        string sdata_file = "", sold_file = "";

                        foreach (string fileName in listFiles)
                        {
                            // The expected suffix is today's date as two-digit month, two-digit
                            // day and four-digit year joined by dashes, then .txt, so a file
                            // counts as current only on the day its name carries.
                            string strExt7 = DateTime.Today.ToString("MM-dd-yyyy") + ".txt";
                            if (fileName.EndsWith(strExt7)) // Set file
                            {
                                bdata_file = true;
                                sdata_file = fileName;
                                C_Log.Print("Service Question(s2)");
                                // The first file for today wins and stops the scan; sold_file may
                                // still hold an earlier name, but the today branch takes priority.
                                break;
                            }
                            else
                            {
                                // Each non-matching file overwrites the previous one, so the older
                                // file used is the last one enumerated before a match or the end,
                                // which depends on directory order.
                                sold_file = fileName; //Set file
                                bold_file = true;
                            }
                        }

                        // Priority is today's file, then any other Top4 file, then the backend
                        // query alone.
                        if (bdata_file)
                        {
                            C_Log.Print("Service Question(s4)");
                            if (lang_check == DataCenter.lang)
                            {
                                // A read or parse exception drops to the catch at the end; a null
                                // result falls back to the query below.
                                DataCenter._stTop4 = JsonDeserialize<List<_stTop4>>(System.IO.File.ReadAllText(sdata_file));
                                if (DataCenter._stTop4 != null)
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Drawn from today's file only; this path sends no
                                        // language command.
                                        Top4_Placement();
                                    }));
                                }
                                else
                                {
                                    C_Log.Print("Service Question(s5)");
                                    // Ask Internet
                                    Check_Internet();
                                    // Fallback when today's file holds no list: the same query as
                                    // Top4_Internet_Reload, with the same result handling.
                                    string QueryResult = Query_TrobleShooting("Top4", DataCenter.lang, null);
                                    if (QueryResult == "true")
                                    {
                                        // update request BE for REG Language parameters
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Top4_Placement();
                                        }));

                                        byte[] res4 = new byte[0];
                                        res4 = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        // Same command build as in Top4_Internet_Reload: the first
                                        // three bytes are kept and the language bytes follow them.
                                        Array.Resize(ref DataCenter.CMD_SetTop4_RegLanguageType, 3 + res4.Length);
                                        Array.Copy(res4, 0, DataCenter.CMD_SetTop4_RegLanguageType, 3, res4.Length);
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop4_RegLanguageType);
                                        C_Log.Print("4. Top4 = " + DataCenter.CMD_SetTop4_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    }
                                    else
                                    {
                                        // check Internet
                                        if (bCheckNet)
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // With a connection, the message view shows either
                                                // the resource text for "false" or the query's own
                                                // text.
                                                Service_Warning_Text.Visibility = Visibility.Collapsed;
                                                Service_NoInformation_Text.Visibility = Visibility.Visible;
                                                if (QueryResult == "false")
                                                {
                                                    Service_NoInformation_Text.Text = (string)(this.TryFindResource("T_CS_NoInformation"));
                                                    C_Log.Print("Service Question(s6)");
                                                }
                                                else
                                                {
                                                    Service_NoInformation_Text.Text = QueryResult;
                                                    C_Log.Print("Service Question(s16)" + QueryResult);
                                                }
                                            }));
                                        }
                                        else
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // Without a connection, the warning text is shown
                                                // instead of the message.
                                                Service_Warning_Text.Visibility = Visibility.Visible;
                                                Service_NoInformation_Text.Visibility = Visibility.Collapsed;
                                                C_Log.Print("Service Question(s7)");
                                            }));
                                        }
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            // Runs for both cases above, after them in queue
                                            // order, and resets the cursor here because the return
                                            // below skips the reset at the end of the method.
                                            Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                                        }));
                                        bServiceQuestion_internet = false;
                                        // Returning here keeps the code after the catch from
                                        // setting the flag back to true.
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                C_Log.Print("Service Question(s5-1)");
                                // Ask Internet
                                Check_Internet();
                                if (bCheckNet)
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Service_Warning_Text.Visibility = Visibility.Collapsed;
                                        Service_NoInformation_Text.Visibility = Visibility.Visible;
                                    }));
                                    string QueryResult = Query_TrobleShooting("Top4", DataCenter.lang, null);
                                    if (QueryResult == "false")
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Service_NoInformation_Text.Text = (string)(this.TryFindResource("T_CS_NoInformation"));
                                        }));
                                        C_Log.Print("Service Question(s6-1)");
                                    }
                                    else
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Service_NoInformation_Text.Text = QueryResult;
                                        }));
                                        C_Log.Print("Service Question(s16-1)" + QueryResult);
                                    }

                                }
                                else
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                        Service_Warning_Text.Visibility = Visibility.Visible;
                                        Service_NoInformation_Text.Visibility = Visibility.Collapsed;
                                        Grid_Service_Question.Visibility = Visibility.Collapsed;
                                        AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                                        SupportArticleSubTitle.Visibility = Visibility.Collapsed;
                                        Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                                        AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                                    }));
                                    C_Log.Print("Service Question(s7-1)");
                                }
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                                }));
                                bServiceQuestion_internet = false;
                            }
                        }
                        else if (bold_file)
                        {
                            C_Log.Print("Service Question(s8)");
                            // The older-file branch queries first without checking the connection,
                            // and uses the file only when the query does not answer "true".
                            string QueryResult = Query_TrobleShooting("Top4", DataCenter.lang, null);
                            if (QueryResult != "true")
                            {
                                C_Log.Print("Service Question(s9)");
                                // When the query fails, the older file stands in for fresh data,
                                // so a parsed old list is still drawn below.
                                DataCenter._stTop4 = JsonDeserialize<List<_stTop4>>(System.IO.File.ReadAllText(sold_file));
                                if (DataCenter._stTop4 == null)
                                {
                                    //query error and ask internet
                                    if (Check_Internet())
                                    {
                                        // Here the return value of Check_Internet is used directly
                                        // instead of reading bCheckNet.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Service_Warning_Text.Visibility = Visibility.Collapsed;
                                            Service_NoInformation_Text.Visibility = Visibility.Visible;
                                        }));
                                        // "false" gets the resource text; any other failure text
                                        // is shown as returned.
                                        if (QueryResult == "false")
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                Service_NoInformation_Text.Text = (string)(this.TryFindResource("T_CS_NoInformation"));
                                            }));
                                            C_Log.Print("Service Question(s10)");
                                        }
                                        else
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                Service_NoInformation_Text.Text = QueryResult;
                                            }));
                                            C_Log.Print("Service Question(s17)" + QueryResult);
                                        }
                                    }
                                    else
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            Service_Warning_Text.Visibility = Visibility.Visible;
                                            Service_NoInformation_Text.Visibility = Visibility.Collapsed;
                                        }));
                                        C_Log.Print("Service Question(s11)");
                                    }
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // Shared ending for both messages: show the panel and
                                        // clear the wait cursor before returning early.
                                        Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    bServiceQuestion_internet = false;
                                    // The early return skips both the placement below and the
                                    // final flag update.
                                    return;
                                }
                            }
                            // Reached when the query answered "true" or the older file parsed; in
                            // both cases the rows come from whatever DataCenter._stTop4 holds when
                            // the dispatcher runs this. No language command is sent on this path.
                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Top4_Placement();
                            }));
                        }
                        else
                        {
                            // No Top4 file exists, so the list can only come from the query.
                            C_Log.Print("Service Question(s12)");
                            // Ask Internet
                            Check_Internet();
                            if (bCheckNet)
                            {
                                // The query runs only after a connection check, unlike the
                                // older-file branch.
                                string QueryResult = Query_TrobleShooting("Top4", DataCenter.lang, null);
                                if (QueryResult == "true")
                                {
                                    // update request BE for REG Language parameters
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Top4_Placement();
                                    }));
                                    byte[] res4 = new byte[0];
                                    res4 = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                    // Same command build as above: three kept bytes, then the
                                    // UTF-8 language bytes.
                                    Array.Resize(ref DataCenter.CMD_SetTop4_RegLanguageType, 3 + res4.Length);
                                    Array.Copy(res4, 0, DataCenter.CMD_SetTop4_RegLanguageType, 3, res4.Length);
                                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop4_RegLanguageType);
                                    C_Log.Print("5. Top4 = " + DataCenter.CMD_SetTop4_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                }
                                else
                                {
                                    // Here any answer other than "true", whether "false" or
                                    // another text, shows the resource text, not the returned
                                    // string.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        Service_NoInformation_Text.Text = (string)(this.TryFindResource("T_CS_NoInformation"));
                                        C_Log.Print("Service Question(s13)");
                                        Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                        Service_Warning_Text.Visibility = Visibility.Collapsed;
                                        Service_NoInformation_Text.Visibility = Visibility.Visible;
                                        Grid_Service_Question.Visibility = Visibility.Collapsed;
                                        AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                                        SupportArticleSubTitle.Visibility = Visibility.Collapsed;
                                        Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                                    }));
                                    bServiceQuestion_internet = false;
                                    // Returns early so the flag stays false.
                                    return;
                                }
                            }
                            else
                            {
                                // No connection and no cache: the warning view replaces the list,
                                // and the method carries on to the common ending below.
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Grid_Service_NoInternet.Visibility = Visibility.Visible;
                                    Service_Warning_Text.Visibility = Visibility.Visible;
                                    Service_NoInformation_Text.Visibility = Visibility.Collapsed;
                                    Grid_Service_Question.Visibility = Visibility.Collapsed;
                                    AfterSalesSubTitle.Visibility = Visibility.Collapsed;
                                    SupportArticleSubTitle.Visibility = Visibility.Collapsed;
                                    Btn_Troubleshooting_Text_More.Visibility = Visibility.Collapsed;
                                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                                }));
                                bServiceQuestion_internet = false;
                                C_Log.Print("Service Question(s14)");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the file steps or parsing is only logged; the method
                        // still continues to the cursor reset below.
                        C_Log.Print("Service Question(s15):" + ex.ToString());
                    }
                    // Reached by each path that did not return early, including the catch, so the
                    // wait cursor is always cleared and the flag ends true for those paths.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() => {
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                    }));
                    bServiceQuestion_internet = true;
                }
                else
                {
                    // A language mismatch skips the cache files and reloads from the query; this
                    // path never sets the wait cursor, and the returned flag is not used.
                    if (lang_check != DataCenter.lang)
                    {
                        Top4_Internet_Reload();
                    }
                }
            }
        }
    }
}
