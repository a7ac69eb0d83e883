/*
 * Code-behind for the LCD settings control that handles the weather switch, the Apply button,
 * looping video preview, macro key slots and reading shortcut targets. The weather handlers and
 * Apply share the bEditCheck and bUpdateWeather flags, and both handlers do nothing until bInitial
 * is set. Apply saves the chosen LCD page's settings to the registry under MEG_HMI_Path. It then
 * runs a handshake on the "Apply" value and keeps the button disabled and the loading animation
 * running until that value leaves 1. Two static helpers turn a .lnk file into its target path: one
 * parses the file's bytes and the other asks the Windows shell.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        private void ToggleButton_Weather_Checked(object sender, RoutedEventArgs e)
        {
            // Events raised while bInitial is false, such as when saved state is restored into the
            // toggle, are ignored so that no prompt appears.
            if (!bInitial)
            {
                return;
            }

            //Toggle once
            if (bToggle)
            {
                {
                    bEditCheck = true;
                    TextBlock_Weather_Location.Text = "";
                    bUpdateWeather = true;

                    // The animated preview is stopped and cleared first so that the popup is not
                    // shown over a running GIF.
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    LCD_previewV.Source = null;

                    Canvas_POPWindow_WeatherAlarm.Visibility = Visibility.Visible;
                    {
                        // With a network, the popup offers Yes and the privacy text; without one,
                        // it offers the reconnect button and the network message instead.
                        bGetNetworkStatus = GetNetworkStatus();
                        if (bGetNetworkStatus)
                        {
                            Button_Yes.Visibility = Visibility.Visible;
                            Weather_Privacy.Visibility = Visibility.Visible;
                            Weather_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                            Button_Weather_Reconnect.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Button_Yes.Visibility = Visibility.Collapsed;
                            Weather_Privacy.Visibility = Visibility.Collapsed;
                            Weather_ConfirmTheNetwork.Visibility = Visibility.Visible;
                            Button_Weather_Reconnect.Visibility = Visibility.Visible;
                        }
                    }
                }

                bToggle = false;
            }
        }

        private void ToggleButton_Weather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
            {
                return;
            }

            if (!bToggle)
            {
                bToggle = true;
            }

            {
                bEditCheck = true;
                TextBlock_Weather_Location.Text = "";
                // Unlike the Checked path, this marks the weather as not needing an update, so
                // Apply will not show "Getting infomations".
                bUpdateWeather = false;

                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                LCD_previewV.Source = null;

                Image_Weather_Location.Visibility = Visibility.Collapsed;
                Grid_WeatherOn.Visibility = Visibility.Collapsed;
                Grid_WeatherOff.Visibility = Visibility.Visible;

                // The disabled icon is loaded after a 100 ms delay on a worker and then set on the
                // UI thread through the dispatcher, because WPF controls may only be touched
                // there.
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FileStream picture = null;
                        BitmapImage bi = new BitmapImage();
                        picture = new FileStream(ImagePath + "\\Live Weather\\weather_s_disable.png", FileMode.Open, FileAccess.Read);
                        bi = new BitmapImage();
                        bi.BeginInit();
                        // OnLoad decodes the whole image during EndInit, so the stream can be
                        // closed afterwards and the image still displays.
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.StreamSource = picture;
                        bi.EndInit();

                        LCD_previewV.Source = bi;
                        picture.Close();
                        LCD_previewV.Visibility = Visibility.Visible;
                    }), null);
                });
            }
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled until the background wait below sees the handshake finish,
            // which stops a second Apply from overlapping the first.
            Button_Apply.IsEnabled = false;
            
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();

            // The page and temperature unit are saved for every page; the switch then adds only
            // the settings of the current page.
            SetRegString(MEG_HMI_Path, nameof(CurrentLCDPage), CurrentLCDPage.ToString());

            SetRegInt(MEG_HMI_Path, "Temperature", DataCenter.PlatformInfo.Degree_Temperature);

            switch (CurrentLCDPage)
            {
                case LCDPage.HW_Monitor:
                    CheckHMlist();
                    // CheckHMlist builds temp_check_list, which must be copied into check_list
                    // before it is saved.
                    check_list = temp_check_list;

                    SetRegString(MEG_HMI_Path, "HM_list", check_list);
                    SetRegInt(MEG_HMI_Path, "CurrentHWDesignIndex", CurrentHWDesignIndex);

                    if (ToggleButton_Multi_info.IsChecked == true)
                    {
                        SetRegString(MEG_HMI_Path, "HM_Multi", "True");
                    }
                    else
                    {
                        SetRegString(MEG_HMI_Path, "HM_Multi", "False");
                    }

                    break;

                case LCDPage.GifImg:
                    string imgPath = "";

                    //Add image index for update img animation.
                    SetRegInt(MEG_HMI_Path, "CurrentGifIndex", CurrentGifIndex);

                    // Indexes 0 to 6 need only the saved index; the other indexes are user images
                    // looked up in WrapPanelImgV by the same index.
                    switch(CurrentGifIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6: {
                            //Do nothing
                        }break;
                        default:{
                            //For Built-in image
                            imgPath = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                            if(imgPath != "" && imgPath.Substring(imgPath.Length - 3).ToLowerInvariant() == "gif")
                            {
                                // For a .gif, the last 18 characters are taken as a 15-character
                                // name stem plus "gif". For example, "C:\Img\ABCDEFGHIJKLMN.gif"
                                // gives gifType "C:\Img\" and indexStr "ABCDEFGHIJKLMN.", so the
                                // matching video is looked for at
                                // "C:\Img\Video\ABCDEFGHIJKLMN.avi".
                                string gifType = imgPath.Substring(0, (imgPath.Length - 18));
                                string indexStr = imgPath.Substring((imgPath.Length - 18), 15);

                                if (File.Exists(gifType + "Video\\" + indexStr + "avi"))
                                {
                                    imgPath = gifType + "Video\\" + indexStr + "avi";
                                }
                            }
                        }break;
                    }
                    break;

                case LCDPage.Clock:
                    SetRegInt(MEG_HMI_Path, "ClockType", CurrentClockType);
                    break;

                case LCDPage.Weather:
                    SetRegString(MEG_HMI_Path, "WeatherSwitch", ToggleButton_Weather.IsChecked.ToString());
                    // The location is saved as empty whenever the weather page is applied.
                    SetRegString(MEG_HMI_Path, "Location", "");
                    if (bUpdateWeather)
                    {
                        LCD_Weather_LastUpdateTime.Text = "";
                        TextBlock_Weather_Location.Text = "Getting infomations";
                    }
                    break;
            }

            // Writing 0 and then 1 makes the value change even if a previous Apply left it at 1.
            // The wait below depends on some other party setting it away from 1.
            SetRegInt(MEG_HMI_Path, "Apply", 0);
            SetRegInt(MEG_HMI_Path, "Apply", 1);
            Task.Factory.StartNew(() =>
            {
                // Polls the registry every 50 ms on a worker thread so the UI stays responsive.
                // The loop continues for as long as the value stays 1.
                while (GetRegInt(MEG_HMI_Path, "Apply") == 1)
                {
                    System.Threading.Thread.Sleep(50);
                }                

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Sets the value back to 0 on the UI thread, hides the loading animation and
                    // re-enables Apply.
                    SetRegInt(MEG_HMI_Path, "Apply", 0);
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Collapsed;
                    Button_Apply.IsEnabled = true;
                }), null);
            });
            // Cleared right away, before the handshake finishes, because the wait runs on another
            // thread.
            bEditCheck = false;
        }

        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinding to zero and playing again makes the preview video loop each time it ends.
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }
        /// <summary>
        /// Fills List_MacroKey with eleven slots in order, so list index i holds the image, text
        /// block and select button whose names end in i+1. The list is cleared first so that
        /// calling this again does not add duplicates.
        /// </summary>
        private void MacroKey_Init()
        {
            List_MacroKey.Clear();
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile1, MacroKey_TextBlock = TextBlock_FilePath1, MacroKey_SelectButton = Button_SelectFile1});
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile2, MacroKey_TextBlock = TextBlock_FilePath2, MacroKey_SelectButton = Button_SelectFile2});
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile3, MacroKey_TextBlock = TextBlock_FilePath3, MacroKey_SelectButton = Button_SelectFile3 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile4, MacroKey_TextBlock = TextBlock_FilePath4, MacroKey_SelectButton = Button_SelectFile4 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile5, MacroKey_TextBlock = TextBlock_FilePath5, MacroKey_SelectButton = Button_SelectFile5 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile6, MacroKey_TextBlock = TextBlock_FilePath6, MacroKey_SelectButton = Button_SelectFile6 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile7, MacroKey_TextBlock = TextBlock_FilePath7, MacroKey_SelectButton = Button_SelectFile7 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile8, MacroKey_TextBlock = TextBlock_FilePath8, MacroKey_SelectButton = Button_SelectFile8 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile9, MacroKey_TextBlock = TextBlock_FilePath9, MacroKey_SelectButton = Button_SelectFile9 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile10, MacroKey_TextBlock = TextBlock_FilePath10, MacroKey_SelectButton = Button_SelectFile10 });
            List_MacroKey.Add(new MacroKey { MacroKey_Image = Image_Icon_SelectFile11, MacroKey_TextBlock = TextBlock_FilePath11, MacroKey_SelectButton = Button_SelectFile11 });
        }


        public static string GetShortcutTarget(string file)
        {
            try
            {
                // Any file that is not .lnk, and any read or parse error, ends in the catch below
                // and returns an empty string.
                if (Path.GetExtension(file).ToLower() != ".lnk")
                {
                    throw new Exception("Supplied file must be a .LNK file");
                }

                FileStream fileStream = System.IO.File.Open(file, FileMode.Open, FileAccess.Read);
                using (System.IO.BinaryReader fileReader = new BinaryReader(fileStream))
                {
                    fileStream.Seek(0x14, SeekOrigin.Begin);     // Seek to flags
                    uint flags = fileReader.ReadUInt32();        // Read flags
                    // Only the lowest bit of the flags is tested; when it is set, a
                    // length-prefixed block follows the 0x4C-byte header and has to be skipped to
                    // reach the location data.
                    if ((flags & 1) == 1)
                    {                      // Bit 1 set means we have to
                                           // skip the shell item ID list
                        fileStream.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                        uint offset = fileReader.ReadUInt16();   // Read the length of the Shell item ID list
                        fileStream.Seek(offset, SeekOrigin.Current); // Seek past it (to the file locator info)
                    }

                    long fileInfoStartsAt = fileStream.Position; // Store the offset where the file info
                                                                 // structure begins
                    uint totalStructLength = fileReader.ReadUInt32(); // read the length of the whole struct
                    // Four bytes of the structure length have already been read, so skipping 0xC
                    // more reaches the field at offset 0x10 of that structure, which holds the
                    // path offset.
                    fileStream.Seek(0xc, SeekOrigin.Current); // seek to offset to base pathname
                    uint fileOffset = fileReader.ReadUInt32(); // read offset to base pathname
                                                               // the offset is from the beginning of the file info struct (fileInfoStartsAt)
                    fileStream.Seek((fileInfoStartsAt + fileOffset), SeekOrigin.Begin); // Seek to beginning of
                                                                                        // base pathname (target)
                    long pathLength = (totalStructLength + fileInfoStartsAt) - fileStream.Position - 2; // read
                                                                                                        // the base pathname. I don't need the 2 terminating nulls.
                    UTF8Encoding encoding = new UTF8Encoding();
                    // The bytes are decoded as UTF-8; disposing the reader also closes the file
                    // stream.
                    string target = encoding.GetString(fileReader.ReadBytes((int)pathLength)); // should be unicode safe

                    DataCenter._MainWindow.WriteLog("-shorthcut lnk location1:" + target);

                    return target;
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Resolves the shortcut through the Shell32 COM objects rather than by parsing bytes. It
        /// looks up the file by name in its folder and returns the link's Path, or an empty string
        /// when the folder has no item with that name.
        /// </summary>
        public static string GetShortcutTargetFile(string shortcutFilename)
        {
            string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
            string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

            //Using Windows call to avoid virus issue
            Shell32.Shell shell = new Shell32.Shell();
            Shell32.Folder folder = shell.NameSpace(pathOnly);
            Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);
            if (folderItem != null)
            {
                Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
                DataCenter._MainWindow.WriteLog("-shorthcut lnk location1:" + link.Path);
                return link.Path;
            }

            return string.Empty;

        }
    }
}
