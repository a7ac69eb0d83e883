/*
 * Loads the saved folder and profile data and the data of each connected device, then shows that
 * data on this control. LoadFolderData adds a default folder to the shared folder list and loads
 * the stored folders. It then gives any folder or profile with an empty ID a new one, clears every
 * profile's DeviceApply flag and saves everything back. LoadDeviceData stops any running polling
 * thread, reads each connected device in turn and starts a new thread on the polling method.
 * ChangeDeviceSelect_UI and ChangeDeviceData_UI push the device count and the current device's
 * data onto the controls through the Dispatcher. The left-button handlers recolour its polygon and
 * path on hover, check and uncheck.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Liberator
{
    /// <summary>
    /// MainUI.xaml 的互動邏輯
    /// </summary>
    public partial class MainUI : UserControl
    {
        #region Init
        /// <summary>
        /// 加載Folder文件資料
        /// </summary>
        private void LoadFolderData()
        {
            // Order matters here: the default folder is added to
            // DataCenter.Liberator_Folder_List_D1 before GetAllFolderData runs. The loop below
            // then walks whatever that list holds after the load.
            try
            {
                Liberator_Folder Liberator_Folder_Temp = FolderFileData.GetDefaultFolder();
                DataCenter.Liberator_Folder_List_D1.Add(Liberator_Folder_Temp);
                FolderFileData.GetAllFolderData();

                // Only IDs equal to Guid.Empty are replaced, so IDs already stored stay the same
                // from one run to the next. A folder or profile without an ID gets a new GUID
                // once, and the save below writes it.
                foreach (Liberator_Folder EachFolder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (EachFolder.FolderID == Guid.Empty)
                        EachFolder.FolderID = Guid.NewGuid();
                    foreach (Liberator_Profile EachProfile in EachFolder.ProfileList)
                    {
                        if (EachProfile.ProfileID == Guid.Empty)
                            EachProfile.ProfileID = Guid.NewGuid();
                        // Every profile has DeviceApply cleared on each load, whatever was saved
                        // before, so no profile starts out marked as applied.
                        EachProfile.DeviceApply = false;
                    }
                }

                // Saving right after the fix-up writes the new IDs and the cleared flags to
                // storage. Without it, an item with an empty ID would get a different GUID on
                // every start.
                FolderFileData.SaveAllFolder();
            }
            catch (Exception ex)
            {
                // Any exception in the steps above jumps here, so if the load or the ID loop
                // throws, the save is skipped and any IDs made in memory are not written.
                EX_Log.Print("LoadFolderData", ex);
            }
        }

        /// <summary>
        /// FolderListViewItem
        /// CreateNewFolderListViewItem
        /// </summary>
        /// <param name="liberator_Folder"></param>
        private FolderListItem CreateNewFolderListViewItem(Liberator_Folder liberator_Folder)
        {
            // Builds one list item for a folder: a new FolderListItem is filled from the folder
            // through LoadDate.
            try
            {
                FolderListItem folderListItem = new FolderListItem();

                folderListItem.LoadDate(liberator_Folder);

                return folderListItem;
            }
            catch (Exception ex)
            {
                EX_Log.Print("CreateNewFolderListViewItem", ex);
                // If construction or LoadDate throws, the error is logged and null is returned, so
                // a caller adding the result to a list must check for null.
                return null;
            }
        }

        /// <summary>
        /// UI Data Load (Read Data Flow)
        /// </summary>
        private void LoadDeviceData()
        {
            // Re-reads all connected devices. The running polling thread is stopped first and a
            // new one is started once the reads have finished.
            try
            {
                try
                {
                    // The field is set to null after Abort so that the check further down starts a
                    // fresh thread.
                    if (Thread_ReadInput != null)
                    {
                        Thread_ReadInput.Abort();
                        Thread_ReadInput = null;
                    }
                    // This half-second pause runs whether or not a thread was aborted, so the
                    // device reads below always start at least 500 ms later.
                    Thread.Sleep(500);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // NO NEED
                }
                catch (Exception ex)
                {
                    // Other errors from Abort are logged and the method carries on. If Abort threw
                    // before the field was nulled, Thread_ReadInput keeps its old value and the
                    // check below starts no new thread.
                    EX_Log.Print("Thread_ReadInput Abort" + ex);

                }

                // Loops over device numbers 1 to DeviceConnectNumber, and only device 1 is read
                // with true as the second argument. For example, a count of 3 gives
                // GetDeviceData(1, true), GetDeviceData(2, false) and GetDeviceData(3, false). A
                // count of zero or less skips the loop, and numbers above 4 match no case.
                for (int i = 1; i <= DataCenter.DeviceConnectNumber; i++)
                {
                    switch (i)
                    {
                        case 1:
                            DataCenter.class_Liberator.GetDeviceData(1, true);
                            break;
                        case 2:
                            DataCenter.class_Liberator.GetDeviceData(2, false);
                            break;
                        case 3:
                            DataCenter.class_Liberator.GetDeviceData(3, false);
                            break;
                        case 4:
                            DataCenter.class_Liberator.GetDeviceData(4, false);
                            break;
                    }
                }

                // After the abort step above, this is normally null, so each call to this method
                // ends with exactly one new polling thread.
                if (Thread_ReadInput == null)
                {
                    // The thread runs ConnectNumber_Polling on the shared
                    // DataCenter.class_Liberator instance, the same object used for the reads
                    // above.
                    Thread_ReadInput = new Thread(new ThreadStart(DataCenter.class_Liberator.ConnectNumber_Polling));
                    Thread_ReadInput.Start();
                    EX_Log.Print("ReadInput Thread Start");
                }

            }
            catch (Exception ex)
            {
                // Errors from the reads or from starting the thread are logged here, and no
                // polling thread is started if the failure comes first.
                EX_Log.Print("LoadDeviceData", ex);
            }
        }

        /// <summary>
        /// Load Internal Device Data For EditProfileUI
        /// </summary>
        private void LoadDeviceData(EnumLiberatorNumber enumLiberatorNumber)
        {
            // Reads a single device for the profile editor. The enum's numeric value is passed as
            // the device number, and false is always the second argument. Unlike the overload
            // above, this leaves the polling thread alone.
            DataCenter.class_Liberator.GetDeviceData((int)enumLiberatorNumber, false);
        }

        /// <summary>
        /// Global use
        /// Change UI Number
        /// </summary>
        public void ChangeDeviceSelect_UI()
        {
            // Device 01 固定顯示
            try
            {
                // Dispatcher.Invoke runs the change on the UI thread and waits for it, so this
                // public method can be called from the polling thread. Only buttons 2 to 4 change,
                // and device 1's button is never touched here. For example, a count of 3 shows
                // buttons 2 and 3 and collapses 4. Counts outside 1 to 4 leave every button as it
                // was.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    switch (DataCenter.DeviceConnectNumber)
                    {
                        case 1:
                            DeviceSelect_Device2_Button.Visibility = Visibility.Collapsed;
                            DeviceSelect_Device3_Button.Visibility = Visibility.Collapsed;
                            DeviceSelect_Device4_Button.Visibility = Visibility.Collapsed;
                            break;
                        case 2:
                            DeviceSelect_Device2_Button.Visibility = Visibility.Visible;
                            DeviceSelect_Device3_Button.Visibility = Visibility.Collapsed;
                            DeviceSelect_Device4_Button.Visibility = Visibility.Collapsed;
                            break;
                        case 3:
                            DeviceSelect_Device2_Button.Visibility = Visibility.Visible;
                            DeviceSelect_Device3_Button.Visibility = Visibility.Visible;
                            DeviceSelect_Device4_Button.Visibility = Visibility.Collapsed;
                            break;
                        case 4:
                            DeviceSelect_Device2_Button.Visibility = Visibility.Visible;
                            DeviceSelect_Device3_Button.Visibility = Visibility.Visible;
                            DeviceSelect_Device4_Button.Visibility = Visibility.Visible;
                            break;
                    }
                }));
            }
            catch (Exception ex)
            {
                // An exception thrown inside the invoked delegate is rethrown by Invoke and caught
                // here. It is then logged, again on the UI thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    EX_Log.Print("ChangeDeviceNumber_UI", ex);
                }));
            }
        }

        /// <summary>
        /// Shows the current device's build date, firmware version and three button names and
        /// icons. A branch is picked by DataCenter.CurrentLiberatorNumber. The four branches differ
        /// only in which DataCenter.Device_N they read, so a change to one must be repeated in the
        /// others. Any other value updates nothing.
        /// </summary>
        private void ChangeDeviceData_UI()
        {
            try
            {
                if (DataCenter.CurrentLiberatorNumber == EnumLiberatorNumber.D1)
                {
                    // All control writes happen inside one synchronous Invoke, so the UI thread
                    // shows this device's fields together once the call returns.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The build time is converted to local time before it is formatted as
                        // yyyy/MM/dd, so a UTC value close to midnight can show as the day before
                        // or after.
                        CreationTime_Textblock.Text = DataCenter.Device_1.profileData.buildtime.ToLocalTime().ToString("yyyy/MM/dd");
                        FWVersion_Textblock.Text = DataCenter.Device_1.FWVersion;

                        // Each button gets its name first, then an icon only if the icon object
                        // exists and its path is not null, empty or whitespace. When present, the
                        // first tag becomes the tooltip.
                        Left_Button.Content = DataCenter.Device_1.profileData.LeftButtonName;
                        if (DataCenter.Device_1.profileData.LeftButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_1.profileData.LeftButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_1.profileData.LeftButtonIcon.path))
                        {
                            // GetIconBitMap returns null when the path cannot be loaded. In that
                            // case the image is cleared while the tooltip below can still be set.
                            LeftButton_Icon.Source = GetIconBitMap(DataCenter.Device_1.profileData.LeftButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_1.profileData.LeftButtonIcon.tag != null && DataCenter.Device_1.profileData.LeftButtonIcon.tag.Count > 0)
                            {
                                // Only the first entry of the tag list is shown. A null or empty
                                // list removes any tooltip left from the previous device.
                                LeftButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_1.profileData.LeftButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                // These clears go through DataCenter._MainUI, not this, so they
                                // reach the same controls only when that field points to this
                                // instance.
                                DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            // The image and tooltip are both cleared when there is no usable icon,
                            // so an icon from the device shown before does not stay on screen.
                            DataCenter._MainUI.LeftButton_Icon.Source = null;
                            DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                        }

                        // The middle button follows the same name, icon and tooltip rules as the
                        // left button above.
                        Mid_Button.Content = DataCenter.Device_1.profileData.MiddleButtonName;
                        if (DataCenter.Device_1.profileData.MiddleButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_1.profileData.MiddleButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_1.profileData.MiddleButtonIcon.path))
                        {
                            MidButton_Icon.Source = GetIconBitMap(DataCenter.Device_1.profileData.MiddleButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_1.profileData.MiddleButtonIcon.tag != null && DataCenter.Device_1.profileData.MiddleButtonIcon.tag.Count > 0)
                            {
                                MidButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_1.profileData.MiddleButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.MidButton_Icon.Source = null;
                            DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                        }

                        // The right button follows the same rules, which completes the three
                        // buttons for device 1.
                        Right_Button.Content = DataCenter.Device_1.profileData.RightButtonName;
                        if (DataCenter.Device_1.profileData.RightButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_1.profileData.RightButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_1.profileData.RightButtonIcon.path))
                        {
                            RightButton_Icon.Source = GetIconBitMap(DataCenter.Device_1.profileData.RightButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_1.profileData.RightButtonIcon.tag != null && DataCenter.Device_1.profileData.RightButtonIcon.tag.Count > 0)
                            {
                                RightButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_1.profileData.RightButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.RightButton_Icon.Source = null;
                            DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                        }
                    }));
                }
                else if (DataCenter.CurrentLiberatorNumber == EnumLiberatorNumber.D2)
                {
                    // Same steps as the D1 branch, reading DataCenter.Device_2.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        CreationTime_Textblock.Text = DataCenter.Device_2.profileData.buildtime.ToLocalTime().ToString("yyyy/MM/dd");
                        FWVersion_Textblock.Text = DataCenter.Device_2.FWVersion;

                        Left_Button.Content = DataCenter.Device_2.profileData.LeftButtonName;
                        if (DataCenter.Device_2.profileData.LeftButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_2.profileData.LeftButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_2.profileData.LeftButtonIcon.path))
                        {
                            LeftButton_Icon.Source = GetIconBitMap(DataCenter.Device_2.profileData.LeftButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_2.profileData.LeftButtonIcon.tag != null && DataCenter.Device_2.profileData.LeftButtonIcon.tag.Count > 0)
                            {
                                LeftButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_2.profileData.LeftButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.LeftButton_Icon.Source = null;
                            DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                        }

                        Mid_Button.Content = DataCenter.Device_2.profileData.MiddleButtonName;
                        if (DataCenter.Device_2.profileData.MiddleButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_2.profileData.MiddleButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_2.profileData.MiddleButtonIcon.path))
                        {
                            MidButton_Icon.Source = GetIconBitMap(DataCenter.Device_2.profileData.MiddleButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_2.profileData.MiddleButtonIcon.tag != null && DataCenter.Device_2.profileData.MiddleButtonIcon.tag.Count > 0)
                            {
                                MidButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_2.profileData.MiddleButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.MidButton_Icon.Source = null;
                            DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                        }

                        Right_Button.Content = DataCenter.Device_2.profileData.RightButtonName;
                        if (DataCenter.Device_2.profileData.RightButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_2.profileData.RightButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_2.profileData.RightButtonIcon.path))
                        {
                            RightButton_Icon.Source = GetIconBitMap(DataCenter.Device_2.profileData.RightButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_2.profileData.RightButtonIcon.tag != null && DataCenter.Device_2.profileData.RightButtonIcon.tag.Count > 0)
                            {
                                RightButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_2.profileData.RightButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.RightButton_Icon.Source = null;
                            DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                        }
                    }));
                }
                else if (DataCenter.CurrentLiberatorNumber == EnumLiberatorNumber.D3)
                {
                    // Same steps as the D1 branch, reading DataCenter.Device_3.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        CreationTime_Textblock.Text = DataCenter.Device_3.profileData.buildtime.ToLocalTime().ToString("yyyy/MM/dd");
                        FWVersion_Textblock.Text = DataCenter.Device_3.FWVersion;

                        Left_Button.Content = DataCenter.Device_3.profileData.LeftButtonName;
                        if (DataCenter.Device_3.profileData.LeftButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_3.profileData.LeftButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_3.profileData.LeftButtonIcon.path))
                        {
                            LeftButton_Icon.Source = GetIconBitMap(DataCenter.Device_3.profileData.LeftButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_3.profileData.LeftButtonIcon.tag != null && DataCenter.Device_3.profileData.LeftButtonIcon.tag.Count > 0)
                            {
                                LeftButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_3.profileData.LeftButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.LeftButton_Icon.Source = null;
                            DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                        }

                        Mid_Button.Content = DataCenter.Device_3.profileData.MiddleButtonName;
                        if (DataCenter.Device_3.profileData.MiddleButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_3.profileData.MiddleButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_3.profileData.MiddleButtonIcon.path))
                        {
                            MidButton_Icon.Source = GetIconBitMap(DataCenter.Device_3.profileData.MiddleButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_3.profileData.MiddleButtonIcon.tag != null && DataCenter.Device_3.profileData.MiddleButtonIcon.tag.Count > 0)
                            {
                                MidButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_3.profileData.MiddleButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.MidButton_Icon.Source = null;
                            DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                        }

                        Right_Button.Content = DataCenter.Device_3.profileData.RightButtonName;
                        if (DataCenter.Device_3.profileData.RightButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_3.profileData.RightButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_3.profileData.RightButtonIcon.path))
                        {
                            RightButton_Icon.Source = GetIconBitMap(DataCenter.Device_3.profileData.RightButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_3.profileData.RightButtonIcon.tag != null && DataCenter.Device_3.profileData.RightButtonIcon.tag.Count > 0)
                            {
                                RightButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_3.profileData.RightButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.RightButton_Icon.Source = null;
                            DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                        }
                    }));
                }
                else if (DataCenter.CurrentLiberatorNumber == EnumLiberatorNumber.D4)
                {
                    // Same steps as the D1 branch, reading DataCenter.Device_4.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        CreationTime_Textblock.Text = DataCenter.Device_4.profileData.buildtime.ToLocalTime().ToString("yyyy/MM/dd");
                        FWVersion_Textblock.Text = DataCenter.Device_4.FWVersion;

                        Left_Button.Content = DataCenter.Device_4.profileData.LeftButtonName;
                        if (DataCenter.Device_4.profileData.LeftButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_4.profileData.LeftButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_4.profileData.LeftButtonIcon.path))
                        {
                            LeftButton_Icon.Source = GetIconBitMap(DataCenter.Device_4.profileData.LeftButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_4.profileData.LeftButtonIcon.tag != null && DataCenter.Device_4.profileData.LeftButtonIcon.tag.Count > 0)
                            {
                                LeftButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_4.profileData.LeftButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.LeftButton_Icon.Source = null;
                            DataCenter._MainUI.LeftButton_Icon.ToolTip = null;
                        }

                        Mid_Button.Content = DataCenter.Device_4.profileData.MiddleButtonName;
                        if (DataCenter.Device_4.profileData.MiddleButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_4.profileData.MiddleButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_4.profileData.MiddleButtonIcon.path))
                        {
                            MidButton_Icon.Source = GetIconBitMap(DataCenter.Device_4.profileData.MiddleButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_4.profileData.MiddleButtonIcon.tag != null && DataCenter.Device_4.profileData.MiddleButtonIcon.tag.Count > 0)
                            {
                                MidButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_4.profileData.MiddleButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.MidButton_Icon.Source = null;
                            DataCenter._MainUI.MidButton_Icon.ToolTip = null;
                        }

                        Right_Button.Content = DataCenter.Device_4.profileData.RightButtonName;
                        if (DataCenter.Device_4.profileData.RightButtonIcon != null && !string.IsNullOrEmpty(DataCenter.Device_4.profileData.RightButtonIcon.path) && !string.IsNullOrWhiteSpace(DataCenter.Device_4.profileData.RightButtonIcon.path))
                        {
                            RightButton_Icon.Source = GetIconBitMap(DataCenter.Device_4.profileData.RightButtonIcon.path);
                            //check tags
                            if (DataCenter.Device_4.profileData.RightButtonIcon.tag != null && DataCenter.Device_4.profileData.RightButtonIcon.tag.Count > 0)
                            {
                                RightButton_Icon.ToolTip = new ToolTip()
                                {
                                    Content = DataCenter.Device_4.profileData.RightButtonIcon.tag.First(),
                                };
                            }
                            else
                            {
                                DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.RightButton_Icon.Source = null;
                            DataCenter._MainUI.RightButton_Icon.ToolTip = null;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                // A failure in any branch, such as a null profileData or icon tag list, comes back
                // out of Invoke and is logged here. Controls set before the failure keep their new
                // values.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    EX_Log.Print("ChangeDeviceNumber_UI", ex);
                }));
            }
        }

        /// <summary>
        /// GetIconBitMap
        /// </summary>
        /// <param name="Imagepath"></param>
        /// <returns></returns>
        public BitmapImage GetIconBitMap(string Imagepath)
        {
            // new Uri needs an absolute path or URI. A relative string throws, and any throw in
            // this method returns null without logging.
            try
            {
                Uri imageUri = new Uri(Imagepath);
                BitmapImage bitmap = new BitmapImage();
                // UriSource and CacheOption can only be set between BeginInit and EndInit, so both
                // must stay inside this pair.
                bitmap.BeginInit();
                bitmap.UriSource = imageUri;
                // To save significant application memory, set the CacheOption 
                // property to OnLoad. This forces the application to decode 
                // the image and store it in memory at load-time.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // With OnLoad, EndInit reads and decodes the whole image now. A missing or
                // unreadable file therefore fails here and returns null, and the image does not
                // depend on the file after loading.
                bitmap.EndInit();

                return bitmap;
            }
            catch
            {
                // Callers treat null as no icon: ChangeDeviceData_UI assigns it straight to the
                // image source.
                return null;
            }
        }
        #endregion

        #region 自定義按鍵
        /// <summary>
        /// 滑鼠停留
        /// </summary>
        private void Left_Button_MouseEnter(object sender, MouseEventArgs e)
        {

            // Hover colour depends on DataCenter.PlatformInfo.UI_Platform: values 7, 10, 11 and 12
            // each have a colour, and any other value takes the default case. In every case, one
            // RGB triple is used three ways: the polygon fill at alpha 77 (about 30%), the stroke
            // at full alpha and the path fill fully opaque.
            try
            {
                switch (DataCenter.PlatformInfo.UI_Platform)
                {
                    case 7:
                        LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 171, 30, 00));
                        LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 171, 30, 00));
                        // Opacity is set back to 1 on every hover. The leave and uncheck handlers
                        // below do not change it.
                        LeftButton_Polygon.Opacity = 1;
                        LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(171, 30, 00));
                        break;
                    case 10:
                        LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                        LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 149, 59, 59));
                        LeftButton_Polygon.Opacity = 1;
                        LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                        break;
                    case 11:
                        LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                        LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 238, 153, 26));
                        LeftButton_Polygon.Opacity = 1;
                        LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                        break;
                    case 12:
                        LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                        LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 232, 81, 151));
                        LeftButton_Polygon.Opacity = 1;
                        LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                        break;

                    // Unlisted platform values, including ones added later, fall through to this
                    // colour.
                    default:
                        LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67));
                        LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67));
                        LeftButton_Polygon.Opacity = 1;
                        LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                        break;
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Left_Button_MouseEnter", ex);
            }
        }

        /// <summary>
        /// 滑鼠離開
        /// </summary>
        private void Left_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the grey default (85, 94, 107) only when the button is not checked, so a
            // checked button keeps its hover colour after the mouse leaves.
            try                               
            {
                // IsChecked is a nullable bool, so this is true only for false. An indeterminate
                // (null) state also keeps the hover colour.
                if (Left_Button.IsChecked == false)
                {
                    LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 85, 94, 107));//Default
                    LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 85, 94, 107));//Default
                    LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));//Default
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Left_Button_MouseLeave", ex);
            }
        }

        /// <summary>
        /// Check
        /// </summary>
        private void Left_Button_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the left button runs the same handler as its edit control, passing this
            // event's sender and arguments.
            try
            {
                try
                {
                    EX_Log.PrintUserAction("Middle Button Click !");
                    // The inner catch logs any exception from the edit handler, so the outer catch
                    // only sees errors the inner one cannot handle.
                    LeftButton_Edit_Click(sender, e);
                }
                catch (Exception ex)
                {
                    EX_Log.Print("Mid_Button_Checked", ex);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Left_Button_Checked", ex);
            }
        }

        /// <summary>
        /// UnCheck
        /// </summary>
        private void Left_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlike MouseLeave, this resets the colours with no condition and also collapses the
            // edit control, so unchecking always returns the button to its idle look.
            try
            {
                LeftButton_Polygon.Fill = new SolidColorBrush(Color.FromArgb(77, 85, 94, 107));//Default
                LeftButton_Polygon.Stroke = new SolidColorBrush(Color.FromArgb(255, 85, 94, 107));//Default
                LeftButton_Path.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));//Default

                LeftButton_Edit.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                EX_Log.Print("Left_Button_Unchecked", ex);
            }
        }
        #endregion
    }
}
