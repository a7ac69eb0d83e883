/*
 * Reads a creator-mode configuration from a backend service as JSON and shows each listed
 * application as a tile: enabled tiles go in one list, and disabled or not-installed ones in
 * another. An application counts as installed when the icon path built from its registry entry
 * exists on disk. CreatorData is the shared state: MainEntry fills it, and tile clicks, the master
 * checkbox and the detail window change it. Each change calls SaveFile, which serializes
 * CreatorData on a background thread. MainEntry must run before the click handlers and
 * GameList_SP_Loaded, since they read CreatorData and GameCount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Resources;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using Microsoft.Win32;
using CS_CommonAPI;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_CreatorMode.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CreatorMode : System.Windows.Controls.UserControl
    {
        public int ObnenexValue { get => obnenexValue; set => obnenexValue = value; }
        Thread Thread_UI;
        Thread Thread_Report;
        /// <summary>
        /// Serializes SaveFile_Thread runs, so two saves never resize and fill the shared
        /// CMD_SetCreatorData buffer at the same time.
        /// </summary>
        readonly object SaveLock = new object();
        CreatorDataList CreatorData;
        /// <summary>
        /// Two-byte command headers. The Set and Report arrays are later resized and get JSON
        /// appended after these two bytes, so the header stays at the front on every call.
        /// </summary>
        byte[] CMD_GetGameData = { 0x00, 0x01 };
        byte[] CMD_SetGameData = { 0x00, 0x02 };
        byte[] CMD_GetCreatorData = { 0x00, 0x09 };
        byte[] CMD_SetCreatorData = { 0x00, 0x10 };
        byte[] CMD_ReportStatusISV = { 0x00, 0x11 };

        /// <summary>
        /// Sent to "MainUI" through DataCenter.Transfer_ToUI when the master checkbox is turned on
        /// or off by the user.
        /// </summary>
        byte[] ShowOuterLineFlash = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        byte[] CloseOuterLineFlash = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };

        /// <summary>
        /// Reused for every list entry and reset to null before each registry lookup, so a failed
        /// lookup never keeps the previous entry's key.
        /// </summary>
        RegistryKey Key;

        /// <summary>
        /// Entry count from the last MainEntry load; the tile-click loop and GameList_SP_Loaded use
        /// it as their loop bound into List_ISVData.
        /// </summary>
        int GameCount;
        Storyboard sbShow;
        /// <summary>
        /// Returned unchanged on both exits of MainEntry.
        /// </summary>
        int InitFeatures = 9999;
        int obnenexValue = 0;
        /// <summary>
        /// Created lazily for the first installed application and given the CreatorData reference;
        /// hiding it triggers a save.
        /// </summary>
        Creator_Detail_Win uxCreatorDeatilWin;
        public UC_CreatorMode()
        {
            InitializeComponent();
            sbShow = new Storyboard();
            C_ScreenView.TransferWindowSize(null, 1438, 1410); //Main_UI
        }

        private async void launchOnePELRAVEL()
        {
            // Fire-and-forget: the async void method returns to the caller before the launch
            // finishes.
            await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-cc:"));
        }

        public void CC_Launch()
        {
            // Marshals the launch onto the UI dispatcher, so CC_Launch can be called from any
            // thread; the dispatcher operation is discarded.
            _ = this.Dispatcher.BeginInvoke(new Action(() =>
              {
                  launchOnePELRAVEL();
              }));
        }

        public int MainEntry()
        {
            // Fetches the configuration from the service and rebuilds both tile lists. It then
            // reports the result back, resizes the lists and applies the master on/off state
            // without saving.
            byte[] Data = C_Client.SendData(DataCenter.ComponentID, CMD_GetCreatorData);

            // An empty reply keeps the previous CreatorData, so a reload through Button_Click with
            // no data shows the old configuration again.
            if (Data.Length != 0)
            {
                CreatorData = EX_JSON.JSONDeSerializer<CreatorDataList>(Encoding.ASCII.GetString(Data));
            }
            // An empty reply on the first load leaves CreatorData unset: nothing to show yet.
            if (CreatorData == null)
            {
                return InitFeatures;
            }

            #region 檢查是否開啟CreatorMode
            if (CreatorData.Enabled == (int)CreatorEable.On)
            {
                uxApplyCB.IsChecked = true;
            }
            else
            {
                uxApplyCB.IsChecked = false;
                // The close storyboard is kept in sbShow, so turning creator mode on later can
                // stop it.
                sbShow = (Storyboard)this.FindResource("Storyboard_CloseGamingMode");
                sbShow.Begin();
            }
            #endregion
            #region 載入ISV
            // Clearing both lists first lets MainEntry run again without duplicate tiles.
            GameList_SP.Items.Clear();
            unGameList_SP.Items.Clear();
            GameCount = CreatorData.List_ISVData.Count(); //整個清單中全部的數量
            String IconPath = "";
            for (int i = 0; i < GameCount; i++)
            {
                CreatorUI uxCreatorUI = new CreatorUI();
                uxCreatorUI.SetDetalFunction(CreatorData.List_ISVData[i].Enabled);

                @uxCreatorUI.Name_Game = CreatorData.List_ISVData[i].Display;
                uxCreatorUI.uxDetalBtn.Tag = CreatorData.List_ISVData[i].Display;
                String[] sArray = new string[3] { "", "", "" };
                // Icon is split on commas: the first part names a registry value and the second is
                // appended to it. For example "Path,\app.exe" gives the value of Path plus
                // "\app.exe". Parts after the second are ignored, and the initial three-element
                // array is replaced.
                sArray = CreatorData.List_ISVData[i].Icon.Split(',');
                #region 找來源路徑
                try
                {
                    Key = null;
                    IconPath = "";
                    // A blank RegRoot selects HKEY_LOCAL_MACHINE; any non-blank RegRoot selects
                    // HKEY_CURRENT_USER. Its text is not used otherwise.
                    if (string.IsNullOrWhiteSpace(CreatorData.List_ISVData[i].RegRoot))
                    {
                        Key = Registry.LocalMachine.OpenSubKey(CreatorData.List_ISVData[i].RegPath);
                    }
                    else
                    {
                        Key = Registry.CurrentUser.OpenSubKey(CreatorData.List_ISVData[i].RegPath);
                    }
                    if (Key != null)
                    {
                        if (sArray.Count() == 0)
                        {
                            IconPath = Key.GetValue(null, "").ToString();
                        }
                        else if (sArray.Count() == 1)
                        {
                            // A missing value yields "Nothing", which then fails File.Exists, so
                            // the entry is treated as not installed.
                            IconPath = Key.GetValue(sArray[0], "Nothing").ToString();
                        }
                        else
                        {
                            IconPath = Key.GetValue(sArray[0], "Nothing").ToString() + sArray[1];
                        }
                    }

                }
                catch
                {
                }
                #endregion
                #region 是否有安裝程式
                if (File.Exists(IconPath))
                {
                    if (uxCreatorDeatilWin == null)
                    {
                        uxCreatorDeatilWin = new Creator_Detail_Win(CreatorData);
                        uxCreatorDeatilWin.IsVisibleChanged += UxCreatorDeatilWin_IsVisibleChanged;
                    }

                    // Only installed tiles get click handlers; not-installed tiles hide their
                    // checkbox and show a warning instead.
                    uxCreatorUI.uxApplyCB.Click += UxApplyCB_Click1;
                    uxCreatorUI.uxDetalBtn.Click += UxDetalBtn_Click;

                    ImageBrush brush = new ImageBrush();
                    brush.ImageSource = ImageIcon(IconPath);
                    uxCreatorUI.Game_ICON.Fill = brush;
                    uxCreatorUI.uxFpsImg.Visibility = Visibility.Collapsed;

                    uxCreatorDeatilWin.AddIsveList(brush, CreatorData.List_ISVData[i].Display);

                    #region 建立兩個清單
                    // Install is written into CreatorData, so the later report and saves send the
                    // detected state to the service.
                    CreatorData.List_ISVData[i].Install = true;
                    if (CreatorData.List_ISVData[i].Enabled == true)
                    {
                        uxCreatorUI.IsApply = true;
                        GameList_SP.Items.Add(uxCreatorUI);
                    }
                    else
                    {
                        uxCreatorUI.IsApply = false;
                        // Installed but disabled tiles are inserted at the front, while
                        // not-installed tiles are appended. Loading A and B (installed, disabled),
                        // then C (not installed), gives B, A, C.
                        unGameList_SP.Items.Insert(0, uxCreatorUI);
                    }

                    #endregion
                }
                else
                {
                    CreatorData.List_ISVData[i].Install = false;
                    uxCreatorUI.uxApplyCB.Visibility = Visibility.Collapsed;
                    @uxCreatorUI.uxWarnSP.Visibility = Visibility.Visible;
                    unGameList_SP.Items.Add(uxCreatorUI);
                }


                #endregion
            }
            #endregion
            // The report is sent on its own thread. The null sender then makes UxApplyCB_Click
            // apply the loaded on/off state without flashing or saving.
            ReportFile();
            AutoChangeHigh();
            UxApplyCB_Click(null, null);

            return InitFeatures;
        }

        private void UxCreatorDeatilWin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // Closing the detail window by hiding it saves whatever it changed in the shared
            // CreatorData.
            if (uxCreatorDeatilWin.Visibility == Visibility.Hidden)
            {
                SaveFile();
            }

        }

        private void UxDetalBtn_Click(object sender, RoutedEventArgs e)
        {
            // Owner and position come from whichever application window is active at click time.
            uxCreatorDeatilWin.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            C_ScreenView.TransferWindowSize(uxCreatorDeatilWin, 3264, 1836);
            C_ScreenView.TransferWindowPostion(uxCreatorDeatilWin,
                Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Left,
                Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Top);
            Button b = sender as Button;
            // Tag holds the Display name set in MainEntry and selects the entry to show;
            // ShowDialog blocks until the window closes.
            uxCreatorDeatilWin.ShowISV(b.Tag.ToString());
            uxCreatorDeatilWin.ShowDialog();
        }

        private void UxApplyCB_Click1(object sender, RoutedEventArgs e)
        {
            // Relies on the tile layout CheckBox inside Grid inside CreatorUI to find the clicked
            // tile.
            CreatorUI uxCreatorUI = (((sender as CheckBox).Parent as Grid).Parent as CreatorUI);
            // Moves the tile to the front of the list that matches its current IsApply state.
            if (uxCreatorUI.IsApply)
            {
                unGameList_SP.Items.Remove(uxCreatorUI);
                GameList_SP.Items.Insert(0, uxCreatorUI);

            }
            else
            {
                GameList_SP.Items.Remove(uxCreatorUI);
                unGameList_SP.Items.Insert(0, uxCreatorUI);
            }

            // Matches entries by Display name, so every entry sharing that name gets the new
            // Enabled value.
            for (int i = 0; i < GameCount; i++)
            {
                if (CreatorData.List_ISVData[i].Display == uxCreatorUI.Name_Game)
                    CreatorData.List_ISVData[i].Enabled = uxCreatorUI.IsApply;
            }
            AutoChangeHigh();
            SaveFile();
        }


        /// <summary>
        /// 得到檔案圖示
        /// </summary>
        public ImageSource ImageIcon(string filePath)
        {
            string targetPath = filePath;
            bool founduwpICON = false;
            // Returns null when the path does not exist.
            if (!File.Exists(filePath))
                return null;
            ImageSource imageSource = null;
            System.Drawing.Icon indexIcon = null;
            System.Drawing.Icon splitIcons = null;
            var ext = System.IO.Path.GetExtension(filePath).ToLower();
            switch (ext)
            {
                case ".lnk":
                    {
                        //取得.lnk檔路徑
                        try
                        {
                            IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                            // Resolves a shortcut to its target through the WSH shortcut object;
                            // if that fails, the shortcut path itself is used.
                            targetPath = ((IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(filePath)).TargetPath;//C:/user/my/fileName.lnk
                        }
                        catch
                        {
                            targetPath = filePath;
                        }
                        if (File.Exists(targetPath))
                        {
                            ExtractIcon(targetPath, indexIcon, ref splitIcons);
                        }
                    }
                    break;
                case ".exe":
                    //取得exe Icon     
                    ExtractIcon(targetPath, indexIcon, ref splitIcons);
                    break;
                default:
                    Dragon_Center.Converters.FileToIconConverter converter = new Dragon_Center.Converters.FileToIconConverter();
                    imageSource = converter.addToDic(targetPath, Dragon_Center.Converters.FileToIconConverter.IconSize.jumbo);
                    // A large icon from the converter is kept as is; only a small one is replaced
                    // by the associated icon of the file.
                    if (converter.IssmallSize)
                    {
                        splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                    }
                    else
                    {
                        founduwpICON = true;
                    }
                    break;
            }
            if (founduwpICON == false)
                try
                {
                    // If no icon was extracted, for example a shortcut whose target is missing,
                    // splitIcons is null and this throws. The catch then takes the associated icon
                    // of the original file path instead.
                    imageSource = ChangeIconToImageSource(splitIcons);
                }
                catch
                {
                    splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                    imageSource = ChangeIconToImageSource(splitIcons);
                }

            return imageSource;
        }

        private void ExtractIcon(string filePath, System.Drawing.Icon indexIcon, ref System.Drawing.Icon splitIcons)
        {
            try
            {
                // The catch repeats the same call once; a second failure propagates to the caller.
                splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
            }
            catch
            {
                splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
            }
        }

        private ImageSource ChangeIconToImageSource(System.Drawing.Icon icon)
        {
            // Converts the whole icon, with no cropping or resizing, into a WPF BitmapSource.
            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #region Method
        /// <summary>
        /// 儲存設定檔
        /// </summary>
        private void SaveFile()
        {
            // Each save runs on a new thread so the service round trip does not block the UI;
            // saves made close together run one after another on the shared command buffer.
            Thread_UI = new Thread(SaveFile_Thread);
            Thread_UI.Start();
        }

        /// <summary>
        /// 儲存設定檔
        /// </summary>
        private void SaveFile_Thread()
        {
            lock (SaveLock)
            {
                // Serializes the current shared CreatorData at save time, so quick successive
                // saves each send the latest state.
                byte[] TMPSend = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer(CreatorData));

                // Array.Resize keeps existing leading bytes, so the header survives. A 100-byte
                // payload makes a 102-byte buffer, with the header at 0-1 and JSON at 2-101.
                Array.Resize(ref CMD_SetCreatorData, 2 + TMPSend.Length);

                Array.Copy(TMPSend, 0, CMD_SetCreatorData, 2, TMPSend.Length);

                _ = C_Client.SendData(DataCenter.ComponentID, CMD_SetCreatorData);
            }
            return;

        }

        /// <summary>
        /// 回傳清單
        /// </summary>
        private void ReportFile()
        {
            Thread_Report = new Thread(ReportFile_Thrad);
            Thread_Report.Start();
        }

        /// <summary>
        /// 回傳清單
        /// </summary>
        private void ReportFile_Thrad()
        {

            // Not guarded by SaveLock; it writes only to its own buffer, CMD_ReportStatusISV,
            // using the same header-plus-JSON layout.
            byte[] TMPSend = Encoding.ASCII.GetBytes(EX_JSON.JSONSerializer<CreatorDataList>(CreatorData));

            Array.Resize(ref CMD_ReportStatusISV, 2 + TMPSend.Length);

            Array.Copy(TMPSend, 0, CMD_ReportStatusISV, 2, TMPSend.Length);

            _ = C_Client.SendData(DataCenter.ComponentID, CMD_ReportStatusISV);

        }

        /// <summary>
        /// 自動判斷顯示長度
        /// </summary>
        private void AutoChangeHigh()
        {
            double i = GameList_SP.Items.Count;
            int Hwidth = 0;
            if (i > 0)
            {
                // Tiles sit three to a row at 360 units per row, so 7 tiles give ceil(7/3) = 3
                // rows, or 1080.
                Hwidth = (Convert.ToInt16(Math.Ceiling(i / 3))) * 360;
                GameList_SP.Height = Hwidth;
            }
            else
            {
                GameList_SP.Height = 0;
            }

            i = unGameList_SP.Items.Count;
            Hwidth = 0;
            if (i > 0)
            {
                Hwidth = (Convert.ToInt16(Math.Ceiling(i / 3))) * 360;
                unGameList_SP.Height = Hwidth;
            }
            else
            {
                unGameList_SP.Height = 0;
            }
        }


        #endregion
        #region Event
        byte[] ShowWindow = new byte[] { 0x03, 0x00, 0x01 };

        private void UxApplyCB_Click(object sender, RoutedEventArgs e)
        {
            // A null sender means the call came from MainEntry. The visuals and
            // CreatorData.Enabled are updated, but no flash message is sent and nothing is saved,
            // because the state came from the service.
            if (sender != null)
            {
                if (uxApplyCB.IsChecked == true)
                {
                    DataCenter.Transfer_ToUI("MainUI", ShowOuterLineFlash);
                    if (sbShow != null)
                    {
                        sbShow.Stop();
                    }
                    // In creator mode the overlay border on every tile is hidden; turning it off
                    // shows the border on all tiles again.
                    foreach (object x in GameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    foreach (object x in unGameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    CreatorData.Enabled = (int)CreatorEable.On;
                }
                else
                {
                    DataCenter.Transfer_ToUI("MainUI", CloseOuterLineFlash);
                    foreach (object x in GameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    foreach (object x in unGameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    CreatorData.Enabled = (int)CreatorEable.Off;
                }
                SaveFile();
            }
            else
            {

                if (uxApplyCB.IsChecked == true)
                {
                    if (sbShow != null)
                    {
                        sbShow.Stop();
                    }
                    foreach (object x in GameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    foreach (object x in unGameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    CreatorData.Enabled = (int)CreatorEable.On;
                }
                else
                {
                    foreach (object x in GameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    foreach (object x in unGameList_SP.Items)
                    {
                        (x as CreatorUI).uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    CreatorData.Enabled = (int)CreatorEable.Off;
                }

            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the whole configuration from the service and rebuilds the lists.
            MainEntry();
        }

        private void GameList_SP_Loaded(object sender, RoutedEventArgs e)
        {
            WrapPanel wp = sender as WrapPanel;
            // Fills the panel only once, because a second Loaded event finds children already
            // present.
            if (wp.Children.Count > 0)
                return;

            // Adds one item per loaded entry followed by two blank items; with GameCount zero,
            // only the two blanks appear.
            for (int i = 0; i < GameCount; i++)
            {
                InfoItem ii = new InfoItem();
                ii.Isv_Name = CreatorData.List_ISVData[i].Display;
                wp.Children.Add(ii);
            }
            InfoItem firstBlankItem = new InfoItem();
            firstBlankItem.Isv_Name = "";
            wp.Children.Add(firstBlankItem);
            InfoItem secondBlankItem = new InfoItem();
            secondBlankItem.Isv_Name = "";
            wp.Children.Add(secondBlankItem);
        }
        #endregion


    }
}
