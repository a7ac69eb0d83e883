/*
 * Fetches the Top6 support-article list and the Top8 knowledge-base list for the control, and
 * switches each panel between showing content, a no-information message or a no-internet warning.
 * Each reload checks connectivity, calls a query that answers "true", "false" or a message to
 * display, and queues the matching visibility changes on the main window's dispatcher. On success
 * it sends a command carrying the current language to the component client. Query_TrobleShooting
 * posts a Top4 or Top6 request, stores the deserialized reply in shared DataCenter lists, caches
 * the raw JSON in a daily file and downloads item images. On web errors it reports an event name
 * to component 9999.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Newtonsoft.Json;


namespace UC_Dynamic
{
    public partial class MainWindow : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        //====== Top 6 ======//
        private bool Top6_Internet_Reload()
        {
            // Picks a product line from the platform type, queries the Top6 list with it, and sets
            // the service panel from the answer. The branch taken below reads bCheckNet right
            // after Check_Internet runs.
            Check_Internet();
            if (bCheckNet)
            {
                string bQuery = string.Empty;
                // NB maps to "nb", Desktop and AIO share "desktop", and MB maps to "mb". Every
                // other platform type falls into default, which decides from the attached
                // hardware.
                switch (DataCenter.PlatformInfo.PlatformType)
                {
                    case CS_CommonAPI.Enum_Platform.NB:
                        bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "nb");
                        break;
                    case CS_CommonAPI.Enum_Platform.Desktop:
                    case CS_CommonAPI.Enum_Platform.AIO:
                        bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "desktop");
                        break;
                    case CS_CommonAPI.Enum_Platform.MB:
                        bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                        break;
                    default:
                        // In default, "vga" wins when any graphics adapter matches. Monitors are
                        // scanned only otherwise, and "mb" is the final fallback.
                        bool vgaCheck = false;

                        try
                        {
                            // If reading VGAInfo throws, for instance when the list is null, the
                            // empty catch keeps vgaCheck as far as the scan got, and the monitor
                            // check runs next.
                            int VGAInfoCount = DataCenter.PlatformInfo.VGAInfo.Count;
                            if (VGAInfoCount > 0)
                            {
                                // The loop does not stop at the first match, but a later adapter
                                // cannot clear the flag, so one match anywhere is enough.
                                for (int vgaIndex = 0; vgaIndex < VGAInfoCount; vgaIndex++)
                                {
                                    if (DataCenter.PlatformInfo.VGAInfo[vgaIndex].HardwareID.Contains("1462"))
                                    {
                                        vgaCheck = true;
                                    }
                                }
                            }
                        }
                        catch { }
                        if (vgaCheck)
                        {
                            bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "vga");
                        }
                        else
                        {
                            bool isMonitor = false;
                            // This try also wraps the two query calls. Any exception that
                            // Query_TrobleShooting lets escape here leads to a second query with
                            // "mb".
                            try
                            {
                                int MonitorInfoCount = DataCenter.PlatformInfo.MonitorInfo.Count;
                                if (MonitorInfoCount > 0)
                                {
                                    for (int monitorIndex = 0; monitorIndex < MonitorInfoCount; monitorIndex++)
                                    {
                                        // The first monitor whose device ID contains "PELRAVEL"
                                        // selects "monitor". Otherwise the fallback is "mb".
                                        if (DataCenter.PlatformInfo.MonitorInfo[monitorIndex].DeviceID.Contains("PELRAVEL"))
                                        {
                                            isMonitor = true;
                                            break;
                                        }
                                    }
                                }

                                if (isMonitor)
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
                                // Reached when monitor data cannot be read or when the query above
                                // threw. The request is repeated with "mb".
                                bQuery = Query_TrobleShooting("Top6", DataCenter.lang, "mb");
                            }
                        }
                        break;

                }

                // Query_TrobleShooting answers "true" when a non-empty reply was read and "false"
                // when nothing usable came back. Otherwise it answers with a message text, such as
                // the server's time-error message, which the last branch shows as is.
                if (bQuery == "true")
                {
                    // BeginInvoke only queues this work on the main window's UI thread and
                    // returns, so the language command below may be sent before the grid is
                    // visible. Top6_Placement runs inside the same queued call, after the grid is
                    // made visible.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Grid_Service_Question.Visibility = System.Windows.Visibility.Visible;
                        Top6_Placement();
                    }), new object[] { });

                    // Array.Resize keeps the first three bytes of the shared command array, and
                    // the UTF-8 bytes of the language are copied in from index 3. For lang "en"
                    // the array becomes 5 bytes long, with 'e' and 'n' at indexes 3 and 4. Resize
                    // allocates a new array and stores it back into the DataCenter field.
                    byte[] d1 = new byte[0];
                    d1 = Encoding.UTF8.GetBytes(DataCenter.lang);
                    Array.Resize(ref DataCenter.CMD_SetTop6_RegLanguageType, 3 + d1.Length);
                    Array.Copy(d1, 0, DataCenter.CMD_SetTop6_RegLanguageType, 3, d1.Length);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop6_RegLanguageType);
                    ixleRex.C_Log.Print("4. Top6 = " + DataCenter.CMD_SetTop6_RegLanguageType.ToString() + "  ,APP selected Lang = " + DataCenter.lang.ToString());
                    // Only this branch records success, and the caller receives it through the
                    // return at the end.
                    bSupportArticle_internet = true;
                }
                else if (bQuery == "false")
                {
                    // Nothing usable came back, so the panel shows the localized no-information
                    // text and hides the warning. The question grid is emptied and hidden, both
                    // subtitles and the More button are collapsed, and the cursor override is set
                    // to the arrow.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                        Service_Warning_Text.Visibility = System.Windows.Visibility.Collapsed;
                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                        Service_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation");
                        Grid_Service_Question.Children.Clear();
                        Grid_Service_Question.Visibility = System.Windows.Visibility.Collapsed;
                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Collapsed;
                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Collapsed;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Collapsed;
                    }), new object[] { });

                    // Log codes 600, 601 and 602 tell apart the no-information, server-message and
                    // no-connection paths of this method.
                    ixleRex.C_Log.Print("Support Article(600)");
                    bSupportArticle_internet = false;
                }             
                else
                {
                    // Same layout as the "false" branch, except that the text shown is the string
                    // the query returned.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                        Service_Warning_Text.Visibility = System.Windows.Visibility.Collapsed;
                        Service_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                        Service_NoInformation_Text.Text = bQuery;
                        Grid_Service_Question.Children.Clear();
                        Grid_Service_Question.Visibility = System.Windows.Visibility.Collapsed;
                        AfterSalesSubTitle.Visibility = System.Windows.Visibility.Collapsed;
                        SupportArticleSubTitle.Visibility = System.Windows.Visibility.Collapsed;
                        Mouse.OverrideCursor = Cursors.Arrow;
                        Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Collapsed;
                    }), new object[] { });
                    ixleRex.C_Log.Print("Support Article(601)");
                    bSupportArticle_internet = false;
                }
                
            }
            else
            {
                // With no connection, the warning text is shown instead of the no-information
                // text. Nothing is queried and no language command is sent.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Grid_Service_NoInternet.Visibility = System.Windows.Visibility.Visible;
                    Service_Warning_Text.Visibility = System.Windows.Visibility.Visible;
                    Service_NoInformation_Text.Visibility = System.Windows.Visibility.Collapsed;
                    Grid_Service_Question.Children.Clear();
                    Grid_Service_Question.Visibility = System.Windows.Visibility.Collapsed;
                    AfterSalesSubTitle.Visibility = System.Windows.Visibility.Collapsed;
                    SupportArticleSubTitle.Visibility = System.Windows.Visibility.Collapsed;
                    Mouse.OverrideCursor = Cursors.Arrow;
                    Btn_Troubleshooting_Text_More.Visibility = System.Windows.Visibility.Collapsed;
                }), new object[] { });
                ixleRex.C_Log.Print("Support Article(602)");
                bSupportArticle_internet = false;
            }
            // Every branch assigns the field before this point, so it always holds the outcome of
            // this call.
            return bSupportArticle_internet;
        }

        //====== Top 8 ======//
        private bool Top8_Internet_Reload()
        {
            // Queries the common knowledge-base list using the current keyword and language. It
            // switches the knowledge-base panel the same three ways as the Top6 reload and keeps
            // the outcome in bKnowledgeBase_internet.
            Check_Internet();
            if (bCheckNet)
            {
                // keyword is read here, before the queued UI call below clears it. Query_NBFAQ's
                // answer is tested with the same "true", "false" or message convention.
                string bQuery = Query_NBFAQ("common", DataCenter.lang, keyword);
                if (bQuery == "true")
                {

                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Paging restarts at page 1, and Init_KnowledgeBase runs before the stack
                        // is shown. The search box is then reset to the localized hint text, drawn
                        // with the hint brush.
                        Page = 1;

                        _Page.Text = Page.ToString();

                        Init_KnowledgeBase();

                        Stack_KnowledgeBase.Visibility = System.Windows.Visibility.Visible;
                        Stack_KnowledgeBase_Page.IsEnabled = true;
                        knowledgeBase.Visibility = System.Windows.Visibility.Visible;
                        Grid_Knowledge_NoInternet.Visibility = System.Windows.Visibility.Collapsed;
                        keyword = "";
                        Textbox_Keyword.Text = (string)this.FindResource("T_CS_Keyword");
                        Textbox_Keyword.Foreground = (Brush)System.Windows.Application.Current.Resources["Style_CS_Textbox_HintStatus"];

                        // The paging buttons depend on the size of DataCenter._stKnowledgeBase.
                        // With 10 or fewer entries both stay disabled. With 11 or more, Next is
                        // enabled and Previous stays off because page 1 is shown. The else-if
                        // holds whenever the first test fails.
                        if (DataCenter._stKnowledgeBase.Count <= 10)
                        {
                            _buttonPre.IsEnabled = false;
                            _buttonNext.IsEnabled = false;
                        }
                        else if (DataCenter._stKnowledgeBase.Count > 10)
                        {
                            _buttonPre.IsEnabled = false;
                            _buttonNext.IsEnabled = true;
                        }

                        Mouse.OverrideCursor = Cursors.Arrow;
                    }), new object[] { });
                    // Same byte layout as the Top6 command: the three leading bytes are kept, the
                    // language bytes start at index 3, and the array is sent with this control's
                    // ComponentID.
                    byte[] d1 = new byte[0];
                    d1 = Encoding.UTF8.GetBytes(DataCenter.lang);
                    Array.Resize(ref DataCenter.CMD_SetTop8_RegLanguageType, 3 + d1.Length);
                    Array.Copy(d1, 0, DataCenter.CMD_SetTop8_RegLanguageType, 3, d1.Length);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetTop8_RegLanguageType);
                    bKnowledgeBase_internet = true;
                    ixleRex.C_Log.Print("1. Top8 = " + DataCenter.CMD_SetTop8_RegLanguageType.ToString() + "  ,APP selected Lang = "+ DataCenter.lang.ToString());
                }
                else if (bQuery == "false")
                {
                    // Nothing usable came back, so the no-result text is shown, the keyword and
                    // search box are cleared, and the list and its More button are hidden.
                    // NBFAQ_NoInformation_Text receives the localized text but stays collapsed.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Grid_Knowledge_NoInternet.Visibility = System.Windows.Visibility.Visible;
                        NBFAQ_Warning_Text.Visibility = System.Windows.Visibility.Collapsed;
                        NBFAQ_NoInformation_Text.Visibility = System.Windows.Visibility.Collapsed;
                        Grid_NoResult_Text.Visibility = System.Windows.Visibility.Visible;
                        keyword = "";
                        Textbox_Keyword.Text = "";
                        NBFAQ_NoInformation_Text.Text = (string)TryFindResource("T_CS_NoInformation");
                        Stack_KnowledgeBase.Visibility = System.Windows.Visibility.Collapsed;
                        knowledgeBase.Visibility = System.Windows.Visibility.Collapsed;
                        Btn_KnowledgeBase_Text_More.Visibility = System.Windows.Visibility.Collapsed;
                        Mouse.OverrideCursor = Cursors.Arrow;
                    }), new object[] { });
                    ixleRex.C_Log.Print("Knowledge Base(kb8_2)");
                    bKnowledgeBase_internet = false;
                }
                else
                {
                    // The returned message itself is shown in the no-information text, and the
                    // keyword is left unchanged.
                    DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Grid_Knowledge_NoInternet.Visibility = System.Windows.Visibility.Visible;
                        NBFAQ_Warning_Text.Visibility = System.Windows.Visibility.Collapsed;
                        NBFAQ_NoInformation_Text.Visibility = System.Windows.Visibility.Visible;
                        NBFAQ_NoInformation_Text.Text = bQuery;
                        Stack_KnowledgeBase.Visibility = System.Windows.Visibility.Collapsed;
                        knowledgeBase.Visibility = System.Windows.Visibility.Collapsed;
                        Btn_KnowledgeBase_Text_More.Visibility = System.Windows.Visibility.Collapsed;
                        Mouse.OverrideCursor = Cursors.Arrow;
                    }), new object[] { });
                    ixleRex.C_Log.Print("Knowledge Base(kb8_3)");
                    bKnowledgeBase_internet = false;
                }
            }
            else
            {
                // With no connection, only the warning text is shown. The keyword and search box
                // keep their contents.
                DataCenter._mainWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Grid_Knowledge_NoInternet.Visibility = System.Windows.Visibility.Visible;
                    NBFAQ_Warning_Text.Visibility = System.Windows.Visibility.Visible;
                    NBFAQ_NoInformation_Text.Visibility = System.Windows.Visibility.Collapsed;
                    Stack_KnowledgeBase.Visibility = System.Windows.Visibility.Collapsed;
                    knowledgeBase.Visibility = System.Windows.Visibility.Collapsed;
                    Btn_KnowledgeBase_Text_More.Visibility = System.Windows.Visibility.Collapsed;
                    Mouse.OverrideCursor = Cursors.Arrow;
                }), new object[] { });
                ixleRex.C_Log.Print("Knowledge Base(kb8_4)");
                bKnowledgeBase_internet = false;
            }
            // As with Top6, every branch sets the field before it is returned.
            return bKnowledgeBase_internet;
        }


        #region Query API
        /// <summary>
        /// Posts a Top4 or Top6 request and answers "true", "false" or a message to display. On
        /// success the deserialized list replaces DataCenter._stTop4 or DataCenter._stTop6, the raw
        /// JSON is saved to a daily file, and item images are fetched. product_line goes only into
        /// the Top6 body, but it is always passed to GetPostResponse.
        /// </summary>
        private string Query_TrobleShooting(string type, string lang, string product_line = null)
        {
            // Starts as "false", so every path that does not change it reports failure.
            string bResQuery = "false";
            string strResponse = "";

            // Only "Top4" and "Top6" set a JSON body. Any other type is posted with JsonData as
            // the constructor left it.
            ApiRequest_TrobleShooting request = new ApiRequest_TrobleShooting(null);
            if (type == "Top4")
            {
                // Json.NET uses the anonymous type's property names as keys, giving a body such as
                // {"jsonAPI":"Top4","jsonLang":"en"}.
                var data = new
                {
                    jsonAPI = type,
                    jsonLang = lang,
                };
                request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(data);
            }
            else if (type == "Top6")
            {
                // The Top6 body adds the product line, for example
                // {"jsonAPI":"Top6","jsonLang":"en","jsonProduct_line":"nb"}. A null product_line
                // is written as null.
                var data = new
                {
                    jsonAPI = type,
                    jsonLang = lang,
                    jsonProduct_line = product_line
                };
                request.AwsApiGatewayRequest.JsonData = JsonConvert.SerializeObject(data);
            }

            // This try handles only WebException. Any other exception not caught by an inner block
            // reaches the caller; for Top6 from the default platform branch, the caller then
            // retries with "mb".
            try
            {
                using (Stream stream = request.GetPostResponse(type, lang, product_line).GetResponseStream())
                {
                    // A null stream leaves strResponse empty, which the check after this block
                    // turns into "false".
                    if(stream != null)
                    {
                        using (StreamReader streamReader = new StreamReader(stream))
                        {
                            strResponse = streamReader.ReadToEnd();
                            if (type == "Top4")
                            {
                                // A null result means the reply did not become a list. The method
                                // then returns "false" at once and skips the cache file and the
                                // images.
                                DataCenter._stTop4 = JsonDeserialize<List<cs_Struct._stTop4>>(strResponse);
                                if (DataCenter._stTop4 != null)
                                {
                                    // sPath is only a local copy of the folder path, used to build
                                    // the image file names.
                                    string sPath = DataCenter.Top4_ImagePath;
                                    if (!Directory.Exists(DataCenter.Top4_ImagePath))
                                    {
                                        Directory.CreateDirectory(DataCenter.Top4_ImagePath);
                                    }

                                    //===WriteAllText exception retry ===
                                    try
                                    {
                                        // The raw reply is cached as Top4_ followed by today's
                                        // month-day-year joined with dashes, so repeated queries
                                        // on one day overwrite one file. If the write fails and
                                        // the file exists, the file is deleted, the thread waits
                                        // 100 ms and the write is tried once more. A second
                                        // failure is ignored.
                                        File.WriteAllText(DataCenter.Top4_ImagePath + "\\Top4_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt", strResponse);
                                    }
                                    catch (Exception)
                                    {
                                        ixleRex.C_Log.Print("WriteAllText exception file: " + DataCenter.Top4_ImagePath + "\\Top4_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt");
                                        if (File.Exists(DataCenter.Top4_ImagePath + "\\Top4_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt"))
                                        {
                                            try
                                            {
                                                File.Delete(DataCenter.Top4_ImagePath + "\\Top4_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt");
                                                Thread.Sleep(100);
                                                File.WriteAllText(DataCenter.Top4_ImagePath + "\\Top4_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt", strResponse);
                                                ixleRex.C_Log.Print("WriteAllText exception file rewrite successfully");
                                            }
                                            catch { }
                                        }
                                    }
                                    // Each image is downloaded synchronously with a new WebClient,
                                    // and one failed download does not stop the loop.
                                    foreach (var item in DataCenter._stTop4)
                                    {
                                        WebClient wc = new WebClient();
                                        string ImageName = item.image;
                                        try
                                        {
                                            // The saved name is the text after the first '_', cut
                                            // down by Path.GetFileName to its last path part. For
                                            // "ab_dir/pic.png", IndexOf gives 2 and Substring from
                                            // 3 yields "dir/pic.png", which becomes "pic.png".
                                            // With no '_', IndexOf is -1 and the whole name is
                                            // kept. Empty, "." and ".." names are rejected by
                                            // throwing into the empty catch.
                                            int NameIndex = ImageName.IndexOf('_');
                                            ImageName = ImageName.Substring(NameIndex + 1, ImageName.Length - NameIndex - 1);
                                            ImageName = Path.GetFileName(ImageName);
                                            if (string.IsNullOrEmpty(ImageName) || ImageName == "." || ImageName == "..")
                                            {
                                                throw new ArgumentException("Invalid image name.");
                                            }
                                            wc.DownloadFile(new Uri(item.thumbnail), sPath + "\\" + ImageName);
                                        }
                                        catch(Exception) { }
                                        // ImagePath is assigned outside the try, so it is set even
                                        // when the download failed or the name was rejected.
                                        item.ImagePath = sPath + "\\" + ImageName;
                                    }

                                    ixleRex.C_Log.Print("Query Trouble Shooting(1)");
                                }
                                else
                                {
                                    ixleRex.C_Log.Print("Query Trouble Shooting(2)");
                                    return bResQuery;
                                }
                            }
                            else if (type == "Top6")
                            {
                                // As for Top4, a null list returns "false" before any file or
                                // image work.
                                DataCenter._stTop6 = JsonDeserialize<List<cs_Struct._stTop6>>(strResponse);
                                if (DataCenter._stTop6 != null)
                                {
                                    // The folder is created when missing, before the cache file
                                    // and the icons are written into it.
                                    if (!Directory.Exists(DataCenter.Top6_ImagePath))
                                    {
                                        Directory.CreateDirectory(DataCenter.Top6_ImagePath);
                                    }

                                    //===WriteAllText exception retry ===
                                    try
                                    {
                                        // Uses the same daily cache and single retry as Top4,
                                        // under the Top6 image folder with a Top6_ prefix.
                                        File.WriteAllText(DataCenter.Top6_ImagePath + "\\Top6_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt", strResponse);
                                    }
                                    catch (Exception)
                                    {
                                        ixleRex.C_Log.Print("WriteAllText exception file: " + DataCenter.Top6_ImagePath + "\\Top6_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt");
                                        if (File.Exists(DataCenter.Top6_ImagePath + "\\Top6_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt"))
                                        {
                                            try
                                            {
                                                File.Delete(DataCenter.Top6_ImagePath + "\\Top6_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt");
                                                Thread.Sleep(100);
                                                File.WriteAllText(DataCenter.Top6_ImagePath + "\\Top6_" + DateTime.Today.ToString("MM-dd-yyyy") + ".txt", strResponse);
                                                ixleRex.C_Log.Print("WriteAllText exception file rewrite successfully");
                                            }
                                            catch { }
                                        }

                                    }

                                    foreach (var item in DataCenter._stTop6)
                                    {
                                        WebClient wc = new WebClient();
                                        try
                                        {
                                            // The icon is saved as Top6_ plus the item's UniqueId
                                            // with a .jpg extension, whatever its source format. A
                                            // failed download is ignored.
                                            wc.DownloadFile(new Uri(item.icon), DataCenter.Top6_ImagePath + "\\Top6_" + item.UniqueId.ToString() + ".jpg");
                                        }
                                        catch(Exception) { }
                                        // ImagePath does not point at the downloaded file. It is a
                                        // pack URI into the Images folder of UC_Service, built
                                        // from the icon URL from "icon" onward. For a URL ending
                                        // in "/x/icon/a.png", IndexOf finds the slash before
                                        // "icon", and the URI ends in Images/icon/a.png. If
                                        // "/icon" is absent, IndexOf is -1 and the whole URL is
                                        // appended.
                                        string url = item.icon;
                                        int dnn = url.IndexOf("/icon");
                                        string Folder_image = url.Substring(dnn + 1);
                                        item.ImagePath = "pack://application:,,,/UC_Service;Component/Images/" + Folder_image;
                                            
                                    }

                                    ixleRex.C_Log.Print("Query Trouble Shooting(3)");
                                }
                                else
                                {
                                    ixleRex.C_Log.Print("Query Trouble Shooting(4)");
                                    return bResQuery;
                                }
                               
                            }
                        }
                    }
                }

                // Reached after a Top4 or Top6 list was deserialized, or for any other type after
                // the reply was read. A non-empty reply other than the literal "false" counts as
                // success.
                if (!string.IsNullOrEmpty(strResponse) && strResponse != "false")
                {
                    ixleRex.C_Log.Print("Query Trouble Shooting(5)");
                    bResQuery = "true";
                    return bResQuery;
                }
                else
                {
                    ixleRex.C_Log.Print("Query Trouble Shooting(6)");
                    return bResQuery;
                }
                                    
            }
            catch (WebException WIKA)
            {
                // Only a message containing "403" leads to reading the error body. The body's text
                // then decides between a time error and a generic 403.
                string result = "";
                ixleRex.C_Log.Print("Query Trouble Shooting(7):" + WIKA.ToString());  //error "(403) Forbidden."
                if (WIKA.Message.Contains("403"))//WebException: The remote server returned an error: (403) Forbidden.
                {
                    // The error body is read from the response attached to the exception.
                    using (Stream stream = WIKA.Response.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(stream))
                        {
                            result = streamReader.ReadToEnd();
                            // A body mentioning "earlier than" or "later than" is handled as a
                            // request-time error. An ERRORTIME event is reported, then the
                            // server's message is returned, or a fixed text when the body does not
                            // deserialize. Top6_Internet_Reload displays this string in its
                            // message branch.
                            if (result.Contains("earlier than") || result.Contains("later than"))
                            {
                                cs_Struct.errorMesage newevt = JsonDeserialize<cs_Struct.errorMesage>(result);
                                if (type == "Top6")
                                {
                                    // Events are reported by writing the UTF-8 event name into the
                                    // shared DataCenter.CMD_ActionData after its first 8 bytes and
                                    // sending the array to component 9999. Every event branch
                                    // below follows this same pattern.
                                    string eventName = "Service_Troubleshooting_Support_Article_Web_Error_1_ERRORTIME";
                                    byte[] U = Encoding.UTF8.GetBytes(eventName);
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                                    Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                }
                                else if (type == "Top4")
                                {
                                    string eventName = "Service_Troubleshooting_After_Sales_Service_Web_Error_0_ERRORTIME";
                                    byte[] U = Encoding.UTF8.GetBytes(eventName);
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                                    Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                }

                                if (newevt != null)
                                {
                                    return newevt.message;
                                }
                                else
                                {
                                    // This fixed text also reaches the caller as a message rather
                                    // than "true" or "false".
                                    return "Signature expired: Top4/Top6 Timer 00.";
                                }
                            }
                            else
                            {
                                if (type == "Top6")
                                {
                                    // For any other 403 body,
                                    // "Service_Troubleshooting_Support_Article_Web_Error_900" is
                                    // 53 bytes, so CMD_ActionData is resized to 61. Unlike the
                                    // time error, this path ends with the default "false".
                                    string eventName = "Service_Troubleshooting_Support_Article_Web_Error_900";
                                    byte[] U = Encoding.UTF8.GetBytes(eventName);
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                                    Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                }
                                else if (type == "Top4")
                                {
                                    string eventName = "Service_Troubleshooting_After_Sales_Service_Web_Error_800";
                                    byte[] U = Encoding.UTF8.GetBytes(eventName);
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                                    Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                }
                            }
                        }
                    }
                }
                else //No internet,301 Moved Permanently, 404 Not Found, 500 error 
                {
                    // For every non-403 WebException, connectivity is checked again. The result
                    // chooses between a NOINTERNET event and a generic 901 or 801 event, and both
                    // end with "false".
                    if (!Check_Internet())
                    {
                        if (type == "Top6")
                        {
                            string eventName = "Service_Troubleshooting_Support_Article_Web_Error_1_NOINTERNET";
                            byte[] U = Encoding.UTF8.GetBytes(eventName);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                            Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        }
                        else if (type == "Top4")
                        {
                            string eventName = "Service_Troubleshooting_After_Sales_Service_Web_Error_0_NOINTERNET";
                            byte[] U = Encoding.UTF8.GetBytes(eventName);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                            Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                        }
                    }
                    else
                    {
                        if (type == "Top6")
                        {
                            string eventName = "Service_Troubleshooting_Support_Article_Web_Error_901";
                            byte[] U = Encoding.UTF8.GetBytes(eventName);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                            Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            // Only the generic-error events log the exception message.
                            ixleRex.C_Log.Print("901: " + WIKA.Message.ToString());
                        }
                        else if (type == "Top4")
                        {
                            string eventName = "Service_Troubleshooting_After_Sales_Service_Web_Error_801";
                            byte[] U = Encoding.UTF8.GetBytes(eventName);
                            Array.Resize(ref DataCenter.CMD_ActionData, 8 + U.Length);
                            Array.Copy(U, 0, DataCenter.CMD_ActionData, 8, U.Length);
                            CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                            ixleRex.C_Log.Print("801: " + WIKA.Message.ToString());
                        }
                    }
                }
            }
            // Reached after a 403 that is not a time error, or after any non-403 WebException, so
            // the answer is the initial "false".
            return bResQuery;
        }
        #endregion
    }
}
