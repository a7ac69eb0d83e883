/*
 * Handles clicks and focus changes on the support page. Most click handlers first report an action
 * name: they write it as UTF-8 after the first 8 bytes of the shared DataCenter.CMD_ActionData
 * buffer and send it to id 9999 through C_Client. They then open a browser address chosen from the
 * display LCID, the home region, the platform type or the attached VGA and monitor IDs. The forum
 * and web-ticket handlers read and decrypt a stored registry token and ask getUserTokenQuickLogin
 * for a signed-in redirect, which runs through API_Request and JavaScriptDeserialize; they fall
 * back to the plain address when that returns empty or throws. The tab handler shows a busy
 * overlay, runs the tab's loader on a background task and hides the overlay afterwards, while the
 * remaining members place a custom caret, toggle the keyword box's hint text, strip markup from
 * strings and swap the hotline and service-location views into MainPage.
 */
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;
using ALRODEX_Manager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Opens the tenth knowledge-base entry of the current page. Entries are paged ten at a
        /// time, so the index is (Page - 1) * 10 + 9: Page 1 gives entry 9 and Page 3 gives entry
        /// 29. Everything shares one try, so a failed Process.Start or an index past the end of
        /// _stKnowledgeBase skips the click report and only logs the exception.
        /// </summary>
        private void _button10_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                C_Log.Print("Click Url:" + DataCenter._stKnowledgeBase[(Page - 1) * 10 + 9].url);
                System.Diagnostics.Process.Start(DataCenter._stKnowledgeBase[(Page - 1) * 10 + 9].url);
                // The report packet is the shared CMD_ActionData buffer. Array.Resize keeps its
                // existing first 8 bytes, zero-filling any that did not exist yet, and the UTF-8
                // action name is copied in from offset 8. The length therefore always equals 8
                // plus the name's byte count, e.g. a 38-byte name gives a 46-byte packet.
                var bytes = Encoding.UTF8.GetBytes("Service_Knowledge_Base_Click_Button_10");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                // Sent only after the browser launch succeeded; the handlers further down wrap
                // this send in its own try instead.
                C_Client.SendData(9999, DataCenter.CMD_ActionData);
            }
            catch (Exception ex)
            {
                C_Log.Print("Go Url Failed:" + ex.ToString());
            }
        }

        /// <summary>
        /// Builds a DataContractJsonSerializer for T and reads the string from a stream of its
        /// UTF-16 bytes (Encoding.Unicode).
        /// </summary>
        public static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(jsonString));
            try
            {
                return (T)ser.ReadObject(stream);
            }
            catch
            {
                // Any failure while reading, such as malformed JSON or a shape that does not fit
                // T, is swallowed here. Callers get null for reference types and cannot tell a
                // parse error from a JSON null.
                return default(T);
            }
        }

        /// <summary>
        /// Records the link click with CMD_SendReocrdLink, reports the action, then opens the
        /// after-sales support page for the display language.
        /// </summary>
        private void Btn_AfterSales_Text_More_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("AfterSales More Button");
            // Sent outside the try, so an exception from this send is not covered by the handler's
            // catch and nothing is logged or opened.
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdLink);
            try
            {
                string tempLogStr = "Service_Troubleshooting_After_Sales_Service_More_Click";
                var bytes = Encoding.UTF8.GetBytes(tempLogStr);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                // The report has its own try, so a failed send only logs a line and the browser
                // page still opens.
                try { C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { C_Log.Print("After sales click report exception!"); }
                string lcid = DataCenter.PlatformInfo.DisplayLCID.ToString();
                if (lcid == "1028")
                {
                    System.Diagnostics.Process.Start("https://tw.vendor.example/support");
                }
                else if (lcid == "2052")
                {
                    System.Diagnostics.Process.Start("https://cn.vendor.example/support");
                }
                else
                {
                    System.Diagnostics.Process.Start("https://www.vendor.example/support");
                }
                C_Log.Print("More Button(5)");
                return;
            }
            catch (Exception ex)
            {
                // Covers a failure in the LCID read or in Process.Start; no page opens in that
                // case.
                C_Log.Print("More Button(6):" + ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same prelude as the after-sales handler. The article page is picked first by
        /// platform type, then by the display LCID, with each branch using the same tw/cn/www split
        /// on 1028 and 2052.
        /// </summary>
        private void Btn_SupportArticle_Text_More_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("SupportArticle More Button");
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdLink);
            try
            {
                string tempLogStr = "Service_Troubleshooting_Support_Article_More_Click";
                var bytes = Encoding.UTF8.GetBytes(tempLogStr);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                try { C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { C_Log.Print("Support article click report exception!"); }
                string lcid = DataCenter.PlatformInfo.DisplayLCID.ToString();
                // NetTop and DeskTop share the desktop page. Any other platform type goes to the
                // default branch, which probes attached hardware: a VGA match wins over a monitor
                // match, and with neither the mb page is used, the same as for MainBoard.
                switch (DataCenter.PlatformInfo.PlatformType)
                {
                    case CS_CommonAPI.Enum_Platform.MainBoard:
                        if (lcid == "1028")
                        {
                            System.Diagnostics.Process.Start("https://tw.vendor.example/support/technical/mb");
                        }
                        else if (lcid == "2052")
                        {
                            System.Diagnostics.Process.Start("https://cn.vendor.example/support/technical/mb");
                        }
                        else
                        {
                            System.Diagnostics.Process.Start("https://www.vendor.example/support/technical/mb");
                        }
                        break;
                    case CS_CommonAPI.Enum_Platform.NetTop:
                    case CS_CommonAPI.Enum_Platform.DeskTop:
                        if (lcid == "1028")
                        {
                            System.Diagnostics.Process.Start("https://tw.vendor.example/support/technical/desktop");
                        }
                        else if (lcid == "2052")
                        {
                            System.Diagnostics.Process.Start("https://cn.vendor.example/support/technical/desktop");
                        }
                        else
                        {
                            System.Diagnostics.Process.Start("https://www.vendor.example/support/technical/desktop");
                        }
                        break;
                    case CS_CommonAPI.Enum_Platform.Notebook:
                        if (lcid == "1028")
                        {
                            System.Diagnostics.Process.Start("https://tw.vendor.example/support/technical/nb");
                        }
                        else if (lcid == "2052")
                        {
                            System.Diagnostics.Process.Start("https://cn.vendor.example/support/technical/nb");
                        }
                        else
                        {
                            System.Diagnostics.Process.Start("https://www.vendor.example/support/technical/nb");
                        }
                        break;
                    default:
                        // Scans every VGA entry for a HardwareID containing "1462". The loop does
                        // not break on a match, but the flag can only turn true. If VGAInfo or an
                        // entry's HardwareID is null, the empty catch ends the scan and keeps
                        // whatever the flag held so far.
                        bool tempVGA_Flag = false;
                        try
                        {
                            int tempVGA_Count = DataCenter.PlatformInfo.VGAInfo.Count;
                            if (tempVGA_Count > 0)
                            {
                                for (int l = 0; l < tempVGA_Count; l++)
                                {
                                    if (DataCenter.PlatformInfo.VGAInfo[l].HardwareID.Contains("1462"))
                                    {
                                        tempVGA_Flag = true;
                                    }
                                }
                            }
                        }
                        catch { }
                        if (tempVGA_Flag == true)
                        {
                            if (lcid == "1028")
                            {
                                System.Diagnostics.Process.Start("https://tw.vendor.example/support/technical/vga");
                            }
                            else if (lcid == "2052")
                            {
                                System.Diagnostics.Process.Start("https://cn.vendor.example/support/technical/vga");
                            }
                            else
                            {
                                System.Diagnostics.Process.Start("https://www.vendor.example/support/technical/vga");
                            }
                        }
                        else
                        {
                            // Checked only when no VGA entry matched. It stops at the first
                            // monitor whose DeviceID contains "PELRAVEL", and a null list or null
                            // ID ends the scan silently, as in the VGA probe.
                            bool tempMonitor_Flag = false;
                            try
                            {
                                int tempMonitor_Count = DataCenter.PlatformInfo.MonitorInfo.Count;
                                if (tempMonitor_Count > 0)
                                {
                                    for (int l = 0; l < tempMonitor_Count; l++)
                                    {
                                        if (DataCenter.PlatformInfo.MonitorInfo[l].DeviceID.Contains("PELRAVEL"))
                                        {
                                            tempMonitor_Flag = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            catch { }
                            if (tempMonitor_Flag == true)
                            {
                                if (lcid == "1028")
                                {
                                    System.Diagnostics.Process.Start("https://tw.vendor.example/support/technical/monitor");
                                }
                                else if (lcid == "2052")
                                {
                                    System.Diagnostics.Process.Start("https://cn.vendor.example/support/technical/monitor");
                                }
                                else
                                {
                                    System.Diagnostics.Process.Start("https://www.vendor.example/support/technical/monitor");
                                }
                            }
                            else
                            {
                                // Fallback when neither probe matched or both lists were missing:
                                // the mb page, as in the MainBoard case.
                                if (lcid == "1028")
                                {
                                    System.Diagnostics.Process.Start("https://tw.vendor.example/support/technical/mb");
                                }
                                else if (lcid == "2052")
                                {
                                    System.Diagnostics.Process.Start("https://cn.vendor.example/support/technical/mb");
                                }
                                else
                                {
                                    System.Diagnostics.Process.Start("https://www.vendor.example/support/technical/mb");
                                }
                            }
                        }
                        break;
                }
                // Logged on every path that reaches the end of the switch without throwing.
                C_Log.Print("More Button(10)");
            }
            catch (Exception ex)
            {
                C_Log.Print("More Button(11):" + ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same prelude as the other More handlers and opens the FAQ site for 1028 or
        /// 2052, otherwise the www FAQ site.
        /// </summary>
        private void Btn_KnowledgeBase_Text_More_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("KnowledgeBase More Button");
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SendReocrdLink);
            try
            {
                string tempLogStr = "Service_Knowledge_Base_More_Click";
                var bytes = Encoding.UTF8.GetBytes(tempLogStr);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                try { C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { C_Log.Print("Knowledge base click report exception!"); }
                string lcid = DataCenter.PlatformInfo.DisplayLCID.ToString();
                if (lcid == "1028")
                {
                    System.Diagnostics.Process.Start("https://tw.vendor.example/faq");
                }
                else if (lcid == "2052")
                {
                    System.Diagnostics.Process.Start("https://cn.vendor.example/faq");
                }
                else
                {
                    System.Diagnostics.Process.Start("https://www.vendor.example/faq");
                }
                C_Log.Print("More Button(15)");
                return;
            }
            catch (Exception ex)
            {
                C_Log.Print("More Button(16):" + ex.ToString());
            }
        }

        /// <summary>
        /// Reports the tab click and reloads the chosen tab's content off the UI thread. Index 0
        /// runs Troubleshooting and index 1 runs Btn_KnowledgeBase_Click; any other index does
        /// nothing.
        /// </summary>
        private void TabControlMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Read through an `as` cast before the null check below, so the check only guards the
            // switch, not this line.
            int selectedIndex = (sender as TabControl).SelectedIndex;
            TabControl tabControlMenu = sender as TabControl;
            // buserLoadBusy suppresses exactly one selection change: it is cleared and the event
            // is ignored. Code that sets it can change the tab without causing a report or a
            // reload.
            if (buserLoadBusy)
            {
                buserLoadBusy = false;
                return;
            }
            if (tabControlMenu != null)
            {
                switch (selectedIndex)
                {
                    case 0:
                        byte[] DataBytes_Service_TS = Encoding.UTF8.GetBytes("Service_Troubleshooting_Tab_Click");
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + DataBytes_Service_TS.Length);
                        Array.Copy(DataBytes_Service_TS, 0, DataCenter.CMD_ActionData, 8, DataBytes_Service_TS.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);

                        tabControlMenuSelectIndex = 0;
                        // The show command goes out before the task starts, and the hide command
                        // only after Troubleshooting returns on the worker thread, so the overlay
                        // spans the whole load. If Troubleshooting throws, the hide is not sent.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                        
                        Task.Factory.StartNew(() => { 
                            Troubleshooting();
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                        });
                        break;
                    case 1:
                        byte[] DataBytes_Service_KB = Encoding.UTF8.GetBytes("Service_Knowledge_Base_Tab_Click");
                        Array.Resize(ref DataCenter.CMD_ActionData, 8 + DataBytes_Service_KB.Length);
                        Array.Copy(DataBytes_Service_KB, 0, DataCenter.CMD_ActionData, 8, DataBytes_Service_KB.Length);
                        C_Client.SendData(9999, DataCenter.CMD_ActionData);

                        tabControlMenuSelectIndex = 1;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                        // Same show, background load, hide sequence as tab 0, with the
                        // knowledge-base loader.
                        Task.Factory.StartNew(() => {
                            Btn_KnowledgeBase_Click();
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
                        });
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Implements the hint text. While the box holds the localized T_CS_Keyword string it
        /// counts as empty, so focusing it clears the text and switches to the typing brush; the
        /// custom Caret border is positioned and shown first.
        /// </summary>
        private void Keyword_Got_Focus(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            if (Textbox_Keyword.Text == (string)FindResource("T_CS_Keyword"))
            {
                Textbox_Keyword.Text = "";
                Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_Keyin"];
            }

        }
        /// <summary>
        /// Reverse of Keyword_Got_Focus: hides the custom caret and, when the box was left empty,
        /// puts the hint string back with the hint brush. A typed text equal to the hint is later
        /// treated as the hint.
        /// </summary>
        private void Keyword_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (Textbox_Keyword.Text == "")
            {
                Textbox_Keyword.Text = (string)FindResource("T_CS_Keyword");
                Textbox_Keyword.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];
            }

        }

        /// <summary>
        /// Keeps the custom caret on the text caret whenever the selection or caret index moves,
        /// and shows the clear button only while bSearch is set.
        /// </summary>
        private void Keyword_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(sender as TextBox, Caret);
            if (bSearch == true)
            {
                ButtonClean.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Maps the TextBox caret index to Canvas coordinates for the separate Caret border, adding
        /// fixed offsets of 1728 on X and 175 on Y on top of the TextBox margin. X is clamped to a
        /// right limit of Width - Padding.Right - 106. With Width 600 and right padding 10 the
        /// limit is 484, so a caret at X 500 is drawn at 484 + Margin.Left + 1728, while an X below
        /// 10 snaps to Margin.Left + 1728.
        /// </summary>
        public static void MoveCustomCaret(TextBox textbox, Border Caret)
        {
            double widthright = textbox.Padding.Right;
            Point position = textbox.GetRectFromCharacterIndex(textbox.CaretIndex).Location;
            var Margin = textbox.Margin;
            var canvasleft = Canvas.GetLeft(textbox);
            // GetRectFromCharacterIndex yields Rect.Empty, whose coordinates are infinite, when no
            // layout is available. Each axis is therefore moved only when its value is finite;
            // otherwise the caret stays where it was.
            if (!Double.IsInfinity(position.X))
            {
                if (position.X < 10)//不够长的话 因为左边是文字
                    Canvas.SetLeft(Caret, Margin.Left + 0 + 0 + 1728);
                else if (position.X > textbox.Width - widthright - (42 + 64))//如果到空白处了就不滑动了
                    Canvas.SetLeft(Caret, textbox.Width - widthright - (42 + 64) + Margin.Left + 1728);
                else
                    Canvas.SetLeft(Caret, position.X + Margin.Left + 1728);
            }
            if (!Double.IsInfinity(position.Y))
                Canvas.SetTop(Caret, position.Y + Margin.Top + 175);
        }

        /// <summary>
        /// Strips markup from text. It first removes the literal &lt;br /&gt;, &lt;div&gt;,
        /// &lt;/div&gt; and \r\n\t sequences, then repeatedly cuts the span from the first '&lt;'
        /// to the next '&gt;'; a null input throws.
        /// </summary>
        public string RemoveHttp(string strString)
        {
            strString = strString.Replace("<br />", "");
            strString = strString.Replace("<div>", "");
            strString = strString.Replace("</div>", "");
            strString = strString.Replace("\r\n\t", "");
            // Replace removes every copy of the found tag at once: "<p>A</p><p>B</p>" loses both
            // "<p>" in one pass, then both "</p>", leaving "AB". The loop ends when no '<' remains
            // or the first '<' has no later '>', and then that '<' and the text after it stay as
            // they are.
            int startHttp = strString.IndexOf("<");
            int endHttp = strString.IndexOf(">", startHttp + 1);
            while (startHttp != -1 && endHttp != -1)
            {
                string str = strString.Substring(startHttp, endHttp - startHttp + 1);
                strString = strString.Replace(str, "");
                startHttp = strString.IndexOf("<");
                endHttp = strString.IndexOf(">", startHttp + 1);
            }
            return strString;
        }
        
        /// <summary>
        /// Reports the click, then opens the forum site for the display LCID, signed in when
        /// possible. With a stored token it asks getUserTokenQuickLogin for a redirect and uses it
        /// when non-empty, otherwise it opens the plain forum address; unlisted LCIDs use the
        /// forum-en site.
        /// </summary>
        private void Forum_Click(object sender, RoutedEventArgs e)
        {
            // Initialized to empty so the fallback switch in the inner catch still works when the
            // LCID read itself throws. lcid is then empty and the forum-en default opens.
            String lcid = string.Empty, token = string.Empty;
            try
            {
                var bytes = Encoding.UTF8.GetBytes("Service_Forum Forum_Click");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                try { C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { C_Log.Print("Forum click report exception!"); }
                try
                {
                    lcid = DataCenter.PlatformInfo.DisplayLCID.ToString();
                    token = C_Registry.GetKeyValue("Component\\My Device", "token");//取出保存的token
                    // An empty registry value means no saved login, so the plain address opens
                    // without calling the quick-login API.
                    if (token != "")
                    {
                        var tokenStr = StringEncryptDecrypt.Decrypt(token, "");
                        string url = "";
                        switch (lcid)
                        {
                            case "1028"://繁體中文
                                // getUserTokenQuickLogin blocks for up to 30000 ms and returns an
                                // empty string on failure, which selects the plain forum address
                                // in the else branch.
                                url = this.getUserTokenQuickLogin("https://forum-tc.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-tc.vendor.example/index.php");
                                break;
                            case "1031": // Deutsch - German
                                url = this.getUserTokenQuickLogin("https://forum-de.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-de.vendor.example/index.php");
                                break;
                            case "1040": // italian
                                url = this.getUserTokenQuickLogin("https://forum-it.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-it.vendor.example/index.php");
                                break;
                            case "1045": // - Polish
                                url = this.getUserTokenQuickLogin("https://forum-pl.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-pl.vendor.example/index.php");
                                break;
                            case "1049": // Russian
                                url = this.getUserTokenQuickLogin("https://forum-rus.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-rus.vendor.example/index.php");
                                break;
                            case "2052": // Simplified Chinese
                                url = this.getUserTokenQuickLogin("https://forum-sc.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-sc.vendor.example/index.php");
                                break;
                            case "3082": // Spain
                                url = this.getUserTokenQuickLogin("https://forum-es.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-es.vendor.example/index.php");
                                break;
                            default:
                                url = this.getUserTokenQuickLogin("https://forum-en.vendor.example/index.php", tokenStr, "Service_Forum");
                                if (url != "")
                                    System.Diagnostics.Process.Start(url);
                                else
                                    System.Diagnostics.Process.Start("https://forum-en.vendor.example/index.php");
                                break;
                        }
                    }
                    else
                    {
                        // No saved token: the plain address per LCID, with the same mapping as the
                        // token branch.
                        switch (lcid)
                        {
                            case "1028"://繁體中文
                                System.Diagnostics.Process.Start("https://forum-tc.vendor.example/index.php");
                                break;
                            case "1031": // Deutsch - German
                                System.Diagnostics.Process.Start("https://forum-de.vendor.example/index.php");
                                break;
                            case "1040": // italian
                                System.Diagnostics.Process.Start("https://forum-it.vendor.example/index.php");
                                break;
                            case "1045": // - Polish
                                System.Diagnostics.Process.Start("https://forum-pl.vendor.example/index.php");
                                break;
                            case "1049": // Russian
                                System.Diagnostics.Process.Start("https://forum-rus.vendor.example/index.php");
                                break;
                            case "2052": // Simplified Chinese
                                System.Diagnostics.Process.Start("https://forum-sc.vendor.example/index.php");
                                break;
                            case "3082": // Spain
                                System.Diagnostics.Process.Start("https://forum-es.vendor.example/index.php");
                                break;
                            default:
                                System.Diagnostics.Process.Start("https://forum-en.vendor.example/index.php");
                                break;
                        }
                    }
                }
                catch
                {
                    // Reached when the registry read, decryption, quick login or a launch above
                    // throws. It opens the plain address for the same LCID, so a failed signed-in
                    // launch is tried once more with the plain URL.
                    switch (lcid)
                    {
                        case "1028"://繁體中文
                            System.Diagnostics.Process.Start("https://forum-tc.vendor.example/index.php");
                            break;
                        case "1031": // Deutsch - German
                            System.Diagnostics.Process.Start("https://forum-de.vendor.example/index.php");
                            break;
                        case "1040": // italian
                            System.Diagnostics.Process.Start("https://forum-it.vendor.example/index.php");
                            break;
                        case "1045": // - Polish
                            System.Diagnostics.Process.Start("https://forum-pl.vendor.example/index.php");
                            break;
                        case "1049": // Russian
                            System.Diagnostics.Process.Start("https://forum-rus.vendor.example/index.php");
                            break;
                        case "2052": // Simplified Chinese
                            System.Diagnostics.Process.Start("https://forum-sc.vendor.example/index.php");
                            break;
                        case "3082": // Spain
                            System.Diagnostics.Process.Start("https://forum-es.vendor.example/index.php");
                            break;
                        default:
                            System.Diagnostics.Process.Start("https://forum-en.vendor.example/index.php");
                            break;
                    }
                }
            }
            catch
            {
                // Hit only when the report setup or the fallback launch in the inner catch throws.
                C_Log.Print("Service Forum click exception!");
            }
        }

        /// <summary>
        /// Reports the click, then opens a video channel. For home region CN the bilibili space is
        /// chosen by platform type; for any other region, including an unset one, the single
        /// YouTube channel opens.
        /// </summary>
        private void Channel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var bytes = Encoding.UTF8.GetBytes("Service_Forum Channel_Click");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                try { C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { C_Log.Print("Channel click report exception!"); }
                // Exact, case-sensitive comparison, so "cn" takes the YouTube branch.
                if (DataCenter.homeGeographicRegion == "CN")
                {
                    try
                    {
                        switch (DataCenter.PlatformInfo.PlatformType)
                        {
                            case CS_CommonAPI.Enum_Platform.Notebook:
                                System.Diagnostics.Process.Start("https://space.bilibili.com/100000001");
                                break;
                            case CS_CommonAPI.Enum_Platform.DeskTop:
                            case CS_CommonAPI.Enum_Platform.MainBoard:
                            case CS_CommonAPI.Enum_Platform.NetTop:
                                System.Diagnostics.Process.Start("https://space.bilibili.com/100000002");
                                break;
                            case CS_CommonAPI.Enum_Platform.TabletPC:
                                System.Diagnostics.Process.Start("https://space.bilibili.com/100000003");
                                break;
                            default:
                                // Unlisted platform types fall back to a monitor probe: a DeviceID
                                // containing "PELRAVEL" selects the same space as desktops,
                                // otherwise the TabletPC space is used. The launch sits inside the
                                // probe's try, so a null MonitorInfo only logs and opens nothing.
                                bool MonitorFlag = false;
                                try
                                {
                                    int tempMonitor_Count = DataCenter.PlatformInfo.MonitorInfo.Count;
                                    if (tempMonitor_Count > 0)
                                    {
                                        for (int l = 0; l < tempMonitor_Count; l++)
                                        {
                                            if (DataCenter.PlatformInfo.MonitorInfo[l].DeviceID.Contains("PELRAVEL"))
                                            {
                                                MonitorFlag = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (MonitorFlag == true)
                                    {
                                        System.Diagnostics.Process.Start("https://space.bilibili.com/100000002");
                                    }
                                    else
                                    {
                                        System.Diagnostics.Process.Start("https://space.bilibili.com/100000003");
                                    }
                                }
                                catch
                                {
                                    C_Log.Print("Service Forum cn click exception!");
                                }
                                break;
                        }
                    }
                    catch
                    {
                        C_Log.Print("Service CN - Forum Channel click exception!");
                    }
                }
                else
                {
                    try
                    {
                        System.Diagnostics.Process.Start("https://www.youtube.com/user/examplehowtochannel");
                    }
                    catch
                    {
                        C_Log.Print("Service Non CN - Forum Channel click exception!");
                    }
                }
            }
            catch
            {
                C_Log.Print("Service Forum Channel click exception!");
            }
        }

        /// <summary>
        /// Reports the click and opens the web-ticket page. Home regions CN, HK and MO use the
        /// account-cn host and every other region uses account; with a stored token the quick-login
        /// redirect is tried first, as in Forum_Click.
        /// </summary>
        private void WebTicket_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                C_Log.Print("Service WebTicket Click");
                var bytes = Encoding.UTF8.GetBytes("Service_WebTicket_Click");
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
                Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
                try { C_Client.SendData(9999, DataCenter.CMD_ActionData); }
                catch { C_Log.Print("WebTicket click report exception!"); }
                try
                {
                    string token = C_Registry.GetKeyValue("Component\\My Device", "token");//取出保存的token

                    if (token != "")
                    {
                        var tokenStr = StringEncryptDecrypt.Decrypt(token, "");
                        // The region test is repeated in all three branches, so any change to the
                        // region list must be made in each of them.
                        if (DataCenter.homeGeographicRegion == "CN" || DataCenter.homeGeographicRegion == "HK" || DataCenter.homeGeographicRegion == "MO")
                        {
                            var url = this.getUserTokenQuickLogin("https://account-cn.vendor.example/services/tickets", tokenStr, "Service_WebTicket");
                            if (url != "")
                                System.Diagnostics.Process.Start(url);
                            else
                                System.Diagnostics.Process.Start("https://account-cn.vendor.example/services/tickets");
                        }
                        else
                        {
                            var url = this.getUserTokenQuickLogin("https://account.vendor.example/services/tickets", tokenStr, "Service_WebTicket");
                            if (url != "")
                                System.Diagnostics.Process.Start(url);
                            else
                                System.Diagnostics.Process.Start("https://account.vendor.example/services/tickets");
                        }
                    }
                    else
                    {
                        if (DataCenter.homeGeographicRegion == "CN" || DataCenter.homeGeographicRegion == "HK" || DataCenter.homeGeographicRegion == "MO")
                        {
                            System.Diagnostics.Process.Start("https://account-cn.vendor.example/services/tickets");
                        }
                        else
                        {
                            System.Diagnostics.Process.Start("https://account.vendor.example/services/tickets");
                        }
                    }
                }
                catch
                {
                    // Any failure in the token path, including a launch that throws, reopens the
                    // plain ticket page for the same region grouping.
                    if (DataCenter.homeGeographicRegion == "CN" || DataCenter.homeGeographicRegion == "HK" || DataCenter.homeGeographicRegion == "MO")
                    {
                        System.Diagnostics.Process.Start("https://account-cn.vendor.example/services/tickets");
                    }
                    else
                    {
                        System.Diagnostics.Process.Start("https://account.vendor.example/services/tickets");
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reports the click, then swaps in the hotline view. The UC_Hotline instance is created on
        /// first use and kept in DataCenter, Main_First is hidden and the view is added to
        /// MainPage.
        /// </summary>
        private void Hotline_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            C_Log.Print("Service Hotline Click");
            var bytes = Encoding.UTF8.GetBytes("Service_Hotline_Click");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
            Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
            if (DataCenter._Hotline == null)
            {
                DataCenter._Hotline = new UC_Hotline();
            }
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Hidden;
            // A WPF element can have only one parent, so the shared instance must already have
            // been removed from MainPage before this handler runs again.
            DataCenter._mainWindow.MainPage.Children.Add(DataCenter._Hotline);
        }

        /// <summary>
        /// Same flow as Hotline_Click, with a shared UC_ServiceLocation view.
        /// </summary>
        private void ServiceLocation_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Service Service Location Click");
            var bytes = Encoding.UTF8.GetBytes("Service_Service_Location_Click");
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + bytes.Length);
            Array.Copy(bytes, 0, DataCenter.CMD_ActionData, 8, bytes.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
            // Label and combo-box widths and margins are set only when the instance is first
            // created, based on the LCID at that moment. A later change of display language does
            // not re-lay out an existing view.
            if (DataCenter._ServiceLocation == null)
            {
                DataCenter._ServiceLocation = new UC_ServiceLocation();
                string lcid = DataCenter.PlatformInfo.DisplayLCID.ToString();
                // The two layouts differ only in left margins. For 1036, 1045 and 2070 the product
                // and country combos get 0 and the state and city labels get 60; for 1049 they get
                // 25 and 35, and the no-internet notice moves from 220 to 245.
                if (lcid == "1036" || lcid == "1045" || lcid == "2070")
                {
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
                }
                else if (lcid == "1049")
                {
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
                }
            }
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Hidden;
            DataCenter._mainWindow.MainPage.Children.Add(DataCenter._ServiceLocation);
        }
        /// <summary>
        /// Uses JavaScriptSerializer, which maps JSON members to public members by name. Unlike
        /// JsonDeserialize it lets parse errors throw, and getUserTokenQuickLogin catches them.
        /// </summary>
        private static T JavaScriptDeserialize<T>(string jsonString)
        {
            JavaScriptSerializer _javaScript = new JavaScriptSerializer();
            return _javaScript.Deserialize<T>(jsonString);
        }
        /// <summary>
        /// Asks the account API for a signed-in link by POSTing redirect_url and cta (webName) with
        /// the token as a Bearer header. The timeout is 3000 * 10 = 30000 ms.
        /// </summary>
        public string getUserTokenQuickLogin(string url, string user_token, string webName)
        {
            String result = null;
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("redirect_url", url);
            args.Add("cta", webName);
            result = API_Request("POST", user_token, "https://account.vendor.example/api/API_PATH_KEY/ask-quick-login", args, 3000 * 10);
            if (!String.IsNullOrEmpty(result))
            {
                pelravel_quickLogin quickLogin;
                try
                {
                    quickLogin = JavaScriptDeserialize<pelravel_quickLogin>(result);
                    // Only a parsed response whose return_code equals "00", ignoring case, yields
                    // a link. An empty response, any other code or a parse error give an empty
                    // string, and a missing data object throws inside this try and gives one too;
                    // callers treat the empty string as "open the plain URL".
                    if (quickLogin != null && quickLogin.return_code != null && quickLogin.return_code.Equals("00", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return quickLogin.data.redirect_url;
                    }
                }
                catch (Exception) { }
            }
            return "";
        }
        /// <summary>
        /// Sends one request with a fresh HttpClient and returns the response body as a string. If
        /// anything throws, such as a bad URL, a timeout or a network error, it logs the exception
        /// and returns an empty string.
        /// </summary>
        private string API_Request(string method, string token = null, string url = null, Dictionary<string, string> bodies = null, int Milliseconds = 30000)
        {
            string responseString = "";
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMilliseconds(Milliseconds);
                    using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                    {
                        request.Headers.TryAddWithoutValidation("Accept", "application/json");
                        request.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                        // No Authorization header is added when token is null; an empty token
                        // still produces the bare "Bearer " value.
                        if (token != null)
                        {
                            request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                        }
                        // Bodies are sent as multipart/form-data, one named string part per
                        // dictionary entry; with no bodies the request has no content.
                        if (bodies != null && bodies.Count > 0)
                        {
                            var content = new MultipartFormDataContent();
                            foreach (KeyValuePair<string, string> body in bodies)
                            {
                                content.Add(new StringContent(body.Value), body.Key);
                            }
                            request.Content = content;
                        }
                        // Blocks the calling thread, which is the UI thread for the click
                        // handlers, until the body is read or the client timeout expires.
                        // Non-success status codes do not throw here, so an error page's body is
                        // returned like any other.
                        responseString = client.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
                    }
                }
            }
            catch (Exception ex)
            {
                ixleRex.C_Log.Print("Exception API_Reques : " + ex.ToString());
            }
            return responseString;
        }
    }
}
