/*
 * Loads the two lists on the service page: first a Top4 list for the troubleshooting grid, then a
 * Top6 list of support articles. Each list comes from a JSON text file whose name ends with
 * today's date when the registry language matches DataCenter.lang, and otherwise from the network
 * through Query_TrobleShooting or a *_Internet_Reload call. An older file is reused only when the
 * query answers "false" or there is no connection. Each phase reports its outcome in
 * bServiceQuestion_internet or bSupportArticle_internet. Every control change is queued on the
 * main window's dispatcher, and several phase-one failure paths return before phase two starts.
 */
namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Nothing is returned. Results leave through DataCenter._stTop4 and _stTop6, the two
        /// *_internet flags, NowPage, Display_Page and the queued UI delegates.
        /// </summary>
        private void Troubleshooting()
        {
            // This is read before the NowPage check so that phase two, which compares regKeyValue
            // with regKeyValue2, still has it when phase one is skipped.
            string regKeyValue = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Service", "LanguageSelected4");
            string regKeyValue2;
            // Phase one runs only when the Service Question page isn't already current, so a
            // repeated call goes straight to the Support Article phase.
            if (NowPage != "ServiceQuestion")
            {
                NowPage = "ServiceQuestion";
                // This is 0 for the Service Question phase; phase two sets 1.
                DataCenter.Display_Page = 0;
                // Queued first, so it runs before every later delegate this call queues at the
                // same priority. It removes the old question controls, shows the troubleshooting
                // panels, hides the knowledge-base and no-internet panels, and sets the Wait
                // cursor that the failure delegates below turn back to Arrow.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                {
                    Grid_Service_Question.Children.Clear();
                    Grid_Troubleshooting_Base.Visibility = System.Windows.Visibility.Visible;
                    AfterSalesSubTitle.Visibility = System.Windows.Visibility.Visible;
                    SupportArticleSubTitle.Visibility = System.Windows.Visibility.Visible;
                    Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                    Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Visible;
                    Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Hidden;
                    Grid_Knowledge_Base.Visibility = System.Windows.Visibility.Hidden;
                    Stack_KnowledgeBase.Visibility = System.Windows.Visibility.Hidden;
                    Btn_KnowledgeBase_Text_More.Visibility = System.Windows.Visibility.Hidden;
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                }));
                // A registry value equal to DataCenter.lang takes the local-file path; any other
                // value goes to Top4_Internet_Reload in the else branch.
                if (regKeyValue == DataCenter.lang)
                {
                    ixleRex.C_Log.Print("Service Question(T1)");
                    try
                    {
                        // Creating the folder first lets GetFiles return an empty array rather
                        // than throw DirectoryNotFoundException, so a first run reaches the T17
                        // reload branch.
                        if (!System.IO.Directory.Exists(DataCenter.Top4_ImagePath))
                        {
                            System.IO.Directory.CreateDirectory(DataCenter.Top4_ImagePath);
                        }

                        // Only files directly in the folder whose names start with Top4 and end in
                        // .txt are considered; subfolders are ignored.
                        string[] files = System.IO.Directory.GetFiles(DataCenter.Top4_ImagePath, "Top4*.txt", System.IO.SearchOption.TopDirectoryOnly);
                        bool flag = false;
                        bool flag2 = false;
                        string back = "";
                        string back2 = "";
                        string[] array = files;
                        // The loop walks files in the order GetFiles returns them. For stale files
                        // A and B followed by today's file C: A and B each set flag2 and back2,
                        // then C sets flag and back and breaks. If C came first, flag2 would stay
                        // false.
                        foreach (string text in array)
                        {
                            // Today's date is formatted as two-digit month, day, then four-digit
                            // year with dashes, plus ".txt". A file counts as today's only when
                            // its full path ends with exactly that text.
                            string b = System.DateTime.Today.ToString("MM-dd-yyyy") + ".txt";
                            if (text.EndsWith(b))
                            {
                                flag = true;
                                back = text;
                                break;
                            }

                            // Every non-matching file overwrites back2, so back2 ends as the last
                            // stale file seen before the loop finishes or reaches today's file.
                            back2 = text;
                            flag2 = true;
                        }

                        // Today's file wins over stale ones because flag is tested before flag2.
                        if (flag)
                        {
                            // A null result means today's file is treated as unusable, and the
                            // else branch goes to the network instead of a stale file.
                            DataCenter._stTop4 = JsonDeserialize<System.Collections.Generic.List<cs_Struct._stTop4>>(System.IO.File.ReadAllText(back));
                            if (DataCenter._stTop4 != null)
                            {
                                // Placement is queued, so it runs after this method has moved on.
                                // No Arrow reset is queued on this path.
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                {
                                    Top4_Placement();
                                }));
                                ixleRex.C_Log.Print("Service Question(T2)");
                            }
                            else
                            {
                                // Check_Internet is followed by a read of bCheckNet, which decides
                                // between querying and showing the no-connection warning.
                                Check_Internet();
                                if (bCheckNet)
                                {
                                    // The result is compared with the literal strings "true" and
                                    // "false"; any other text is shown as the notice. Top4 passes
                                    // null as the third argument, while phase two passes a device
                                    // category.
                                    string text2 = Query_TrobleShooting("Top4", DataCenter.lang, null);
                                    if (text2 == "true")
                                    {
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                        {
                                            Top4_Placement();
                                        }));
                                        // The empty array is replaced at once by the UTF-8 bytes
                                        // of the current language.
                                        byte[] bytes = new byte[0];
                                        bytes = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                        // Resize keeps the leading bytes of the shared command
                                        // array and sets its length to three plus the language
                                        // bytes. For example, a 5-character ASCII language gives 5
                                        // bytes and a length of 8, with the language in indexes 3
                                        // to 7. Resizing on each call means a shorter language
                                        // after a longer one leaves no trailing bytes.
                                        System.Array.Resize(ref DataCenter.CMD_SetTop4_RegLanguageType, 3 + bytes.Length);
                                        System.Array.Copy(bytes, 0, DataCenter.CMD_SetTop4_RegLanguageType, 3, bytes.Length);
                                        // This is sent only after a successful query, so the
                                        // receiver gets the language of the list that was just
                                        // fetched.
                                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop4_RegLanguageType);
                                        ixleRex.C_Log.Print("6. Top4 = " + DataCenter.CMD_SetTop4_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    }
                                    else if (text2 == "false")
                                    {
                                        ixleRex.C_Log.Print("Service Question(T4)");
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                        {
                                            Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                            Service_Warning_Text.Visibility = System.Windows.Visibility.Hidden;
                                            Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                                            Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation");
                                            Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                            AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                            SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                            Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                        }));
                                        // The flag is cleared before returning, and this return
                                        // also skips phase two.
                                        bServiceQuestion_internet = false;
                                        return;
                                    }
                                    else
                                    {
                                        // Any answer other than "true" or "false" is placed
                                        // verbatim in the notice text.
                                        ixleRex.C_Log.Print("Service Question(T4)");
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                        {
                                            Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                            Service_Warning_Text.Visibility = System.Windows.Visibility.Hidden;
                                            Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                                            Service_NoInformation_Text.Text = text2;
                                            Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                            AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                            SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                            Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                        }));
                                        bServiceQuestion_internet = false;
                                        return;
                                    }
                                }
                                else
                                {
                                    // Without a connection the warning text is shown instead of
                                    // the no-information text.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                        Service_Warning_Text.Visibility = System.Windows.Visibility.Visible;
                                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Hidden;
                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }));
                                    // This return also skips phase two, so no Support Article
                                    // loading happens while offline on this path.
                                    bServiceQuestion_internet = false;
                                    ixleRex.C_Log.Print("Service Question(T5)");
                                    return;
                                }
                            }
                        }
                        else if (flag2)
                        {
                            ixleRex.C_Log.Print("Service Question(T6)");
                            Check_Internet();
                            if (bCheckNet)
                            {
                                string text3 = Query_TrobleShooting("Top4", DataCenter.lang, null);
                                // The fresh list is placed, but unlike the path that found an
                                // unusable file for today, no language command is sent here.
                                if (text3 == "true")
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Top4_Placement();
                                    }));
                                    ixleRex.C_Log.Print("Service Question(T10)");
                                }
                                else if (text3 == "false")
                                {
                                    DataCenter._stTop4 = JsonDeserialize<System.Collections.Generic.List<cs_Struct._stTop4>>(System.IO.File.ReadAllText(back2));
                                    if (DataCenter._stTop4 == null)
                                    {
                                        // With no usable stale list either, the no-information
                                        // notice is shown and the call ends before phase two.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                        {
                                            AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                            SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                            Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                            Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation");
                                            Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                            Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                            Service_Warning_Text.Visibility = System.Windows.Visibility.Hidden;
                                            Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                        }));
                                        ixleRex.C_Log.Print("Service Question(T8)");
                                        bServiceQuestion_internet = false;
                                        return;
                                    }
                                    else
                                    {
                                        // The stale list is placed. Unlike the other failure paths
                                        // there is no return, so the code after the try block and
                                        // phase two still run.
                                        DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                        {
                                            Top4_Placement();
                                        }));
                                        ixleRex.C_Log.Print("Service Question(T9)");
                                        bServiceQuestion_internet = false;
                                    }
                                }
                                else
                                {
                                    // Any other query answer is shown as the notice text, and the
                                    // call ends before phase two.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                        Service_NoInformation_Text.Text = text3;
                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                                        Service_Warning_Text.Visibility = System.Windows.Visibility.Hidden;
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Service Question(T9-1)");
                                    bServiceQuestion_internet = false;
                                    return;
                                }
                            }
                            else
                            {
                                // Offline with a stale file present, that file is used directly,
                                // without asking the network.
                                ixleRex.C_Log.Print("Service Question(T11)");
                                DataCenter._stTop4 = JsonDeserialize<System.Collections.Generic.List<cs_Struct._stTop4>>(System.IO.File.ReadAllText(back2));
                                if (DataCenter._stTop4 == null)
                                {
                                    // Without a readable stale file the offline warning is shown,
                                    // and the call ends before phase two.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                        Service_Warning_Text.Visibility = System.Windows.Visibility.Visible;
                                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Hidden;
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Service Question(T12)");
                                    bServiceQuestion_internet = false;
                                    return;
                                }
                                else
                                {
                                    // The stale list is placed and control continues into phase
                                    // two.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Top4_Placement();
                                    }));
                                }
                            }
                        }
                        else
                        {
                            // No Top4 file exists at all, so the list must come from the network.
                            ixleRex.C_Log.Print("Service Question(T17)");
                            // A false result from Top4_Internet_Reload ends the whole call and
                            // skips phase two; true continues.
                            if (!Top4_Internet_Reload())
                            {
                                return;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions from the folder, file or deserialize steps are only logged.
                        // Control still reaches the flag below and phase two.
                        ixleRex.C_Log.Print("Service Question(T20):" + ex.ToString());
                    }

                    // Reached by every phase-one path that didn't return, including after a caught
                    // exception.
                    bServiceQuestion_internet = true;
                }
                else
                {
                    ixleRex.C_Log.Print("Top4 = " + regKeyValue.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                    // As with the T17 branch, a false reload ends the call before phase two.
                    if (!Top4_Internet_Reload())
                    {
                        return;
                    }
                }
            }

            // This is compared below both with DataCenter.lang and with regKeyValue, which gates
            // reuse of stale article files.
            regKeyValue2 = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Service", "LanguageSelected6");
            // The call stops here only if NowPage reads "SupportArticle" at this point; the
            // phase-one code shown never sets that value.
            if (!(NowPage != "SupportArticle"))
            {
                return;
            }

            NowPage = "SupportArticle";
            DataCenter.Display_Page = 1;
            // This is the same language test as phase one. A mismatch skips the file search and
            // goes to Top6_Internet_Reload at the end of the method.
            if (regKeyValue2 == DataCenter.lang)
            {
                ixleRex.C_Log.Print("Support Article(301)");
                // The Wait cursor is set again because phase one may have been skipped, leaving no
                // Wait cursor queued by this call.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                }));
                try
                {
                    // As in phase one, creating the folder keeps GetFiles from throwing and leads
                    // an empty folder to the reload branch.
                    if (!System.IO.Directory.Exists(DataCenter.Top6_ImagePath))
                    {
                        System.IO.Directory.CreateDirectory(DataCenter.Top6_ImagePath);
                        ixleRex.C_Log.Print("Support Article(302)");
                    }

                    string[] files2 = System.IO.Directory.GetFiles(DataCenter.Top6_ImagePath, "Top6*.txt", System.IO.SearchOption.TopDirectoryOnly);
                    bool flag3 = false;
                    bool flag4 = false;
                    string back3 = "";
                    string back4 = "";
                    string[] array = files2;
                    // Same selection as phase one: back3 gets today's file and stops the loop,
                    // while back4 keeps the last stale file seen before that.
                    foreach (string text4 in array)
                    {
                        string b2 = System.DateTime.Today.ToString("MM-dd-yyyy") + ".txt";
                        if (text4.EndsWith(b2))
                        {
                            flag3 = true;
                            back3 = text4;
                            ixleRex.C_Log.Print("Support Article(303)");
                            break;
                        }

                        back4 = text4;
                        flag4 = true;
                    }

                    // Today's file is tried first; stale files are considered only when none
                    // matches today's date.
                    if (flag3)
                    {
                        ixleRex.C_Log.Print("Support Article(304)");
                        DataCenter._stTop6 = JsonDeserialize<System.Collections.Generic.List<cs_Struct._stTop6>>(System.IO.File.ReadAllText(back3));
                        if (DataCenter._stTop6 != null)
                        {
                            // The delegate reads DataCenter._stTop6 when it runs, not when it is
                            // queued.
                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                            {
                                foreach (cs_Struct._stTop6 item in DataCenter._stTop6)
                                {
                                    string icon = item.icon;
                                    // IndexOf finds the "/icon" segment, and Substring(num + 1)
                                    // starts just after its slash. For "a/b/icon_faq.png", num is
                                    // 3 and fileName is "icon_faq.png". If the segment is absent,
                                    // num is -1 and the whole string is used.
                                    int num = icon.IndexOf("/icon");
                                    string fileName = icon.Substring(num + 1);
                                    // This builds a WPF pack URI to an image resource in the
                                    // UC_Service assembly, so the icon file name must match an
                                    // embedded resource there.
                                    item.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + fileName;
                                }

                                Grid_Service_Question.Visibility = System.Windows.Visibility.Visible;
                                Top6_Placement();
                            }));
                        }
                        else
                        {
                            // A null list for today hands over to Top6_Internet_Reload. Its result
                            // is ignored here, and control falls through to the final cursor reset
                            // and sets the flag true.
                            Top6_Internet_Reload();
                            ixleRex.C_Log.Print("Support Article(305)");
                        }
                    }
                    else
                    {
                        if (flag4)
                        {
                            // Stale files exist, so connectivity decides between a fresh query and
                            // reusing the stale file.
                            Check_Internet();
                            if (bCheckNet)
                            {
                                ixleRex.C_Log.Print("Support Article(306)");
                                // The third query argument is a device category picked from
                                // DataCenter.PlatformInfo.PlatformType.
                                string bQuery = string.Empty;
                                switch (DataCenter.PlatformInfo.PlatformType)
                                {
                                    // Each named platform type maps to one fixed category: mb,
                                    // desktop or nb.
                                    case CS_CommonAPI.Enum_Platform.DT_PELRAVEL:
                                        bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                        break;
                                    case CS_CommonAPI.Enum_Platform.CL_PELRAVEL:
                                    case CS_CommonAPI.Enum_Platform.WS_PELRAVEL:
                                        bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "desktop");
                                        break;
                                    case CS_CommonAPI.Enum_Platform.NB_PELRAVEL:
                                        bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "nb");
                                        break;
                                    default:
                                        {
                                            // For other platform types the category is picked from
                                            // the attached hardware: "vga" if any graphics
                                            // adapter's hardware ID contains that substring,
                                            // otherwise "monitor" if any monitor's device ID
                                            // contains "PELRAVEL", otherwise "mb".
                                            bool flag5 = false;
                                            // An exception while scanning graphics adapters is
                                            // swallowed, and flag5 keeps whatever the loop had set
                                            // so far. The loop does not stop at the first match.
                                            try
                                            {
                                                int count = DataCenter.PlatformInfo.VGAInfo.Count;
                                                if (count > 0)
                                                {
                                                    for (int j = 0; j < count; j++)
                                                    {
                                                        if (DataCenter.PlatformInfo.VGAInfo[j].HardwareID.Contains("1462"))
                                                        {
                                                            flag5 = true;
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            if (flag5)
                                            {
                                                bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "vga");
                                                // This break leaves the switch, so the monitor scan
                                                // runs only when no adapter matched.
                                                break;
                                            }

                                            bool flag6 = false;
                                            // Any exception while scanning monitors falls back to
                                            // the "mb" category in the catch below.
                                            try
                                            {
                                                int count = DataCenter.PlatformInfo.MonitorInfo.Count;
                                                if (count > 0)
                                                {
                                                    for (int k = 0; k < count; k++)
                                                    {
                                                        if (DataCenter.PlatformInfo.MonitorInfo[k].DeviceID.Contains("PELRAVEL"))
                                                        {
                                                            flag6 = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (flag6)
                                                {
                                                    bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "monitor");
                                                }
                                                else
                                                {
                                                    bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                                }
                                            }
                                            catch
                                            {
                                                bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                                            }

                                            break;
                                        }
                                }

                                // Only the literal "true" counts as success; the list is then
                                // placed and the language command is sent.
                                if (bQuery == "true")
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Visible;
                                        Top6_Placement();
                                    }));
                                    byte[] bytes = new byte[0];
                                    bytes = System.Text.Encoding.UTF8.GetBytes(DataCenter.lang);
                                    // This is the same layout as the Top4 command: the leading
                                    // bytes are kept and the UTF-8 language starts at index 3.
                                    System.Array.Resize(ref DataCenter.CMD_SetTop6_RegLanguageType, 3 + bytes.Length);
                                    System.Array.Copy(bytes, 0, DataCenter.CMD_SetTop6_RegLanguageType, 3, bytes.Length);
                                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop6_RegLanguageType);
                                    ixleRex.C_Log.Print("6. Top6 = " + DataCenter.CMD_SetTop6_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                                    bSupportArticle_internet = true;
                                }
                                else if (bQuery == "false")
                                {
                                    // Stale articles are reused only when both cached lists were
                                    // saved in the current language. Since regKeyValue2 already
                                    // equals DataCenter.lang in this branch, this requires the
                                    // Top4 registry language to match as well. If it does not
                                    // match, the no-information notice is queued instead.
                                    if (regKeyValue2 == DataCenter.lang && regKeyValue == regKeyValue2)
                                    {
                                        // back4 is the last stale file the loop saw.
                                        DataCenter._stTop6 = JsonDeserialize<System.Collections.Generic.List<cs_Struct._stTop6>>(System.IO.File.ReadAllText(back4));
                                        if (DataCenter._stTop6 != null)
                                        {
                                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                            {
                                                foreach (cs_Struct._stTop6 item in DataCenter._stTop6)
                                                {
                                                    string icon2 = item.icon;
                                                    int num2 = icon2.IndexOf("/icon");
                                                    string fileName2 = icon2.Substring(num2 + 1);
                                                    item.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + fileName2;
                                                }

                                                Grid_Service_Question.Visibility = System.Windows.Visibility.Visible;
                                                Top6_Placement();
                                                // This success delegate also restores the Arrow
                                                // cursor itself, because the return below skips the
                                                // final reset.
                                                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                            }));
                                            bSupportArticle_internet = false;
                                            ixleRex.C_Log.Print("Support Article(307)");
                                            return;
                                        }

                                        // A null stale list falls through to the no-information
                                        // notice below.
                                        ixleRex.C_Log.Print("Support Article(308)");
                                    }
                                    // The no-information variant also removes the question grid's
                                    // children, so no partly placed entries stay behind.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                        Service_Warning_Text.Visibility = System.Windows.Visibility.Hidden;
                                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                                        Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation");
                                        Grid_Service_Question.Children.Clear();
                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }));
                                    bSupportArticle_internet = false;
                                }
                                else
                                {
                                    // Any other query answer is shown verbatim as the notice text.
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                        Service_Warning_Text.Visibility = System.Windows.Visibility.Hidden;
                                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                                        Service_NoInformation_Text.Text = bQuery;
                                        Grid_Service_Question.Children.Clear();
                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }));
                                    ixleRex.C_Log.Print("Support Article(309)");
                                    bSupportArticle_internet = false;
                                }

                                // Every online outcome ends the call here, so the shared Arrow
                                // reset and flag at the end of the method are skipped. On the
                                // "true" path no delegate restores the cursor.
                                return;
                            }

                            // Offline, the stale file is reused under the same language condition
                            // as the "false" branch above.
                            if (regKeyValue2 == DataCenter.lang && regKeyValue == regKeyValue2)
                            {
                                DataCenter._stTop6 = JsonDeserialize<System.Collections.Generic.List<cs_Struct._stTop6>>(System.IO.File.ReadAllText(back4));
                                if (DataCenter._stTop6 != null)
                                {
                                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                    {
                                        foreach (cs_Struct._stTop6 item in DataCenter._stTop6)
                                        {
                                            string icon3 = item.icon;
                                            int num3 = icon3.IndexOf("/icon");
                                            string fileName3 = icon3.Substring(num3 + 1);
                                            item.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + fileName3;
                                        }

                                        Grid_Service_Question.Visibility = System.Windows.Visibility.Visible;
                                        Top6_Placement();
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                    }));
                                    bSupportArticle_internet = false;
                                    ixleRex.C_Log.Print("Support Article(310)");
                                    return;
                                }

                                // An offline stale file that yields null shows the connection
                                // warning, not the no-information text.
                                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                                {
                                    Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                    Service_Warning_Text.Visibility = System.Windows.Visibility.Visible;
                                    Service_NoInformation_Text.Visibility = System.Windows.Visibility.Hidden;
                                    Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                    AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                    SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                    Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                                }));
                                bSupportArticle_internet = false;
                                ixleRex.C_Log.Print("Support Article(311)");
                                return;
                            }

                            // When either language check fails, the stale file is not read and the
                            // connection warning is shown.
                            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                            {
                                Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                                Service_Warning_Text.Visibility = System.Windows.Visibility.Visible;
                                Service_NoInformation_Text.Visibility = System.Windows.Visibility.Hidden;
                                Grid_Service_Question.Visibility = System.Windows.Visibility.Hidden;
                                AfterSalesSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                SupportArticleSubTitle.Visibility = System.Windows.Visibility.Hidden;
                                Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Hidden;
                                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                            }));
                            bSupportArticle_internet = false;
                            ixleRex.C_Log.Print("Support Article(312)");
                            return;
                        }

                        // No Top6 file exists at all, so the list must come from the network.
                        ixleRex.C_Log.Print("Support Article(313)");
                        // A false reload ends the call without the final cursor reset; true
                        // continues to it.
                        if (!Top6_Internet_Reload())
                        {
                            return;
                        }
                    }
                }
                catch (System.Exception ex2)
                {
                    // Exceptions are only logged; control still reaches the cursor reset and sets
                    // the flag true.
                    ixleRex.C_Log.Print("Support Article(314):" + ex2.ToString());
                }

                // Reached by the today's-file paths, by a successful reload when no files exist,
                // and after a caught exception.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                }));
                bSupportArticle_internet = true;
                return;
            }

            // On a language mismatch the reload result is ignored and bSupportArticle_internet is
            // not changed here. Only the Arrow cursor is restored.
            ixleRex.C_Log.Print("Top6 = " + regKeyValue2.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
            Top6_Internet_Reload();
            DataCenter._mainWindow.Dispatcher.BeginInvoke(new System.Action(delegate
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            }));
        }
    }
}
