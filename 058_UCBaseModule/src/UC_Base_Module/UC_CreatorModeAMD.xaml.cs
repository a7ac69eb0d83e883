/*
 * Loads a list of creator application entries from a background service, works out which of them
 * are installed by reading the registry, and shows each entry as a tile in either an enabled list
 * or a disabled list, with its icon. MainEntry drives a load: it requests the data, builds the
 * tiles and one shared detail window, sends a status report, sizes both lists and applies the
 * master checkbox, which also saves. After that, clicks on a tile's checkbox or the master
 * checkbox, and the detail window becoming hidden, each change CreatorData and save it.
 * CreatorData is shared state: the UI thread changes it, while SaveFile and ReportFile serialize
 * it to JSON on new threads.
 */
using CS_CommonAPI;
using Dragon_Center.Libraries;
using PELRAVEL_Center.Converters;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Base_Module
{
    /// <summary>
    /// UC_CreatorModeAMD.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CreatorModeAMD : UserControl
    {
        private Thread Thread_UI;
        private Thread Thread_Report;
        private readonly object saveLock = new object();
        /// <summary>
        /// Each command starts as a two-byte header. SaveFile_Thread and ReportFile_Thrad resize
        /// their arrays in place and write a JSON payload after these two bytes.
        /// </summary>
        private byte[] CMD_GetGameData = new byte[2] { 0x00, 0x01 };
        private byte[] CMD_SetGameData = new byte[2] { 0x00, 0x02 };
        private byte[] CMD_GetCreatorData = new byte[2] { 0x00, 0x09 };
        private byte[] CMD_SetCreatorData = new byte[2] { 0x00, 0x10 };
        private byte[] CMD_ReportStatusISV = new byte[2] { 0x00, 0x11 };
        /// <summary>
        /// Set only by MainEntry from the service reply. Tile handlers change it, and the save and
        /// report threads read it.
        /// </summary>
        private CreatorDataList CreatorData;
        /// <summary>
        /// Reused for every entry in MainEntry and reset to null before each registry lookup.
        /// </summary>
        private Microsoft.Win32.RegistryKey Key;
        /// <summary>
        /// Entry count from the last successful load. It bounds the loops in UxApplyCB_Click1 and
        /// GameList_SP_Loaded.
        /// </summary>
        private int GameCount;
        private Storyboard sbShow;
        private byte[] ShowOuterLineFlash = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        private byte[] CloseOuterLineFlash = new byte[8] { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };
        private int InitFeatures = 9999;
        private int obnenexValue = 0;
        public int ObnenexValue
        {
            get { return obnenexValue; }
            set { obnenexValue = value; }
        }

        private Creator_Detail_Win_AMD uxCreatorDeatilWin;

        public UC_CreatorModeAMD()
        {
            InitializeComponent();
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            sbShow = new Storyboard();
            C_ScreenView.TransferWindowSize(null, 1438, 1410);
        }

        /// <summary>
        /// Returns InitFeatures on every path. Each call rebuilds both tile lists from scratch, so
        /// calling it again through Button_Click reloads everything.
        /// </summary>
        public int MainEntry()
        {
            byte[] receive = C_Client.SendData(DataCenter.ComponentID, CMD_GetCreatorData);
            if (receive.Length != 0)
            {
                this.CreatorData = CS_CommonAPI.EX_JSON.JSONDeSerializer<CreatorDataList>(System.Text.Encoding.ASCII.GetString(receive));
            }
            // CreatorData stays unset if the service returns an empty reply. In that case there is
            // nothing to show yet.
            if (null == CreatorData)
            {
                return InitFeatures;
            }
            // A detail window built for an earlier load is dropped so a new one is built from the
            // current data.
            if (null != uxCreatorDeatilWin)
            {
                uxCreatorDeatilWin.IsVisibleChanged -= UxCreatorDeatilWin_IsVisibleChanged;
                uxCreatorDeatilWin.Close();
                uxCreatorDeatilWin = null;
            }
            if (CreatorData.Enabled == 1)
            {
                this.uxApplyCB.IsChecked = true;
            }
            else
            {
                this.uxApplyCB.IsChecked = false;
                sbShow = this.FindResource("Storyboard_CloseGamingMode") as Storyboard;
                sbShow.Begin();
            }
            // The lists are cleared before rebuilding, so a reload does not append duplicate
            // tiles.
            this.GameList_SP.Items.Clear();
            this.unGameList_SP.Items.Clear();

            this.GameCount = this.CreatorData.List_ISVData.Count();
            string filePath = "";
            for (int i = 0; i < this.GameCount; i++)
            {
                CreatorUI_AMD _UI = new CreatorUI_AMD();
                _UI.SetDetalFunction(CreatorData.List_ISVData[i].Enabled);
                _UI.Name_Game = this.CreatorData.List_ISVData[i].Display;
                _UI.uxDetalBtn.Tag = this.CreatorData.List_ISVData[i].Display;
                // Icon holds a registry value name, optionally followed after a comma by a suffix
                // appended to that value. For example, "Dir,\app.exe" reads the value Dir and
                // appends "\app.exe" to form the path that is checked.
                string[] Path_exe = new string[] { "", "", "" };
                Path_exe = this.CreatorData.List_ISVData[i].Icon.Split(',');

                try
                {
                    // Resetting the path per entry means a failed lookup leaves an empty string.
                    // File.Exists then returns false for it, so the entry is treated as not
                    // installed.
                    Key = null;
                    filePath = "";
                    // A blank RegRoot selects HKEY_LOCAL_MACHINE. Any other value selects
                    // HKEY_CURRENT_USER.
                    if (string.IsNullOrWhiteSpace(this.CreatorData.List_ISVData[i].RegRoot))
                    {
                        Key = Registry.LocalMachine.OpenSubKey(this.CreatorData.List_ISVData[i].RegPath);
                    }
                    else
                    {
                        Key = Registry.CurrentUser.OpenSubKey(this.CreatorData.List_ISVData[i].RegPath);
                    }
                    
                    if (Key != null)
                    {
                        if (Path_exe.Count() == 0)
                        {
                            filePath = this.Key.GetValue(null, "").ToString();
                        }
                        else if (Path_exe.Count() == 1)
                        {
                            filePath = this.Key.GetValue(Path_exe[0], "Nothing").ToString();
                        }
                        else
                        {
                            filePath = this.Key.GetValue(Path_exe[0], "Nothing").ToString() + Path_exe[1];
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (File.Exists(filePath))
                {
                    // The detail window is created only when at least one entry is installed. The
                    // detail button is wired only for installed tiles, so every click finds the
                    // window already built.
                    if (null == uxCreatorDeatilWin)
                    {
                        uxCreatorDeatilWin = new Creator_Detail_Win_AMD(this.CreatorData);
                        uxCreatorDeatilWin.IsVisibleChanged += UxCreatorDeatilWin_IsVisibleChanged;
                    }
                    _UI.uxApplyCB.Click += new System.Windows.RoutedEventHandler(this.UxApplyCB_Click1);
                    _UI.uxDetalBtn.Click += new System.Windows.RoutedEventHandler(this.UxDetalBtn_Click);

                    var iconBrush = new ImageBrush();
                    iconBrush.ImageSource = ImageIcon(filePath);
                    _UI.Game_ICON.Fill = iconBrush;
                    _UI.uxFpsImg.Visibility = Visibility.Collapsed;

                    uxCreatorDeatilWin.AddIsveList(iconBrush, this.CreatorData.List_ISVData[i].Display);
                    this.CreatorData.List_ISVData[i].Install = true;
                    // Enabled installed tiles are appended to GameList_SP. Disabled installed
                    // tiles are inserted at the front of unGameList_SP, so they end up in reverse
                    // order and ahead of uninstalled ones.
                    if (this.CreatorData.List_ISVData[i].Enabled == true)
                    {
                        _UI.IsApply = true;
                        this.GameList_SP.Items.Add(_UI);
                    }
                    else
                    {
                        _UI.IsApply = false;
                        this.unGameList_SP.Items.Insert(0, _UI);
                    }
                }
                else
                {
                    // Uninstalled entries lose their checkbox, show a warning and are appended to
                    // the end of the disabled list.
                    this.CreatorData.List_ISVData[i].Install = false;
                    _UI.uxApplyCB.Visibility = Visibility.Collapsed;
                    _UI.uxWarnSP.Visibility = Visibility.Visible;
                    this.unGameList_SP.Items.Add(_UI);
                }
            }
            // The report thread serializes CreatorData after every entry's Install flag has been
            // set above.
            ReportFile();
            AutoChangeHigh();
            // A null sender applies the master checkbox state to every tile and saves, the same as
            // a user click.
            UxApplyCB_Click(null,null);
            return InitFeatures;
        }

        private void UxCreatorDeatilWin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding the detail window counts as closing it, and triggers a save of any changes
            // made there.
            if (uxCreatorDeatilWin.Visibility == Visibility.Hidden)
            {
                SaveFile();
            }
        }

        private void UxDetalBtn_Click(object sender, RoutedEventArgs e)
        {
            // Owner, size and position all come from the single active application window. The
            // window opens at that window's top-left corner.
            uxCreatorDeatilWin.Owner = System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive);
            C_ScreenView.TransferWindowSize(uxCreatorDeatilWin, 3264, 1836);
            C_ScreenView.TransferWindowPostion(uxCreatorDeatilWin,
                                               System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive).Left,
                                               System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive).Top);
            Button _tBtn = sender as Button;
            // The button's Tag holds the entry's Display name, set in MainEntry, and picks which
            // entry the modal window shows.
            this.uxCreatorDeatilWin.ShowISV(_tBtn.Tag.ToString());
            this.uxCreatorDeatilWin.ShowDialog();
        }

        private void UxApplyCB_Click1(object sender, System.Windows.RoutedEventArgs e)
        {
            // Walks up from the checkbox through its Grid to the owning tile. IsApply is then read
            // as the tile's current state.
            CreatorUI_AMD FathUI = ((((sender as System.Windows.Controls.CheckBox).Parent as System.Windows.Controls.Grid).Parent) as CreatorUI_AMD);
            if (FathUI.IsApply == true)
            {
                this.unGameList_SP.Items.Remove(FathUI);
                this.GameList_SP.Items.Insert(0, FathUI);
            }
            else
            {
                this.GameList_SP.Items.Remove(FathUI);
                this.unGameList_SP.Items.Insert(0, FathUI);
            }

            // Every entry whose Display matches the tile's name is updated, so duplicate names
            // change together.
            for (int i = 0; i < this.GameCount; i++)
            {
                if (this.CreatorData.List_ISVData[i].Display == FathUI.Name_Game)
                {
                    this.CreatorData.List_ISVData[i].Enabled = FathUI.IsApply;
                }
            }

            AutoChangeHigh();
            SaveFile();
        }

        /// <summary>
        /// Returns null for a missing file. Otherwise it returns the best icon it can get for
        /// shortcuts, executables or any other file type.
        /// </summary>
        public ImageSource ImageIcon(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            ImageSource imgs = null;
            System.Drawing.Icon indexIcon = null;
            System.Drawing.Icon splitIcons = null;
            bool flag_issmallsize = false;
            string ext = System.IO.Path.GetExtension(filePath).ToLower();
            string path = filePath;

            switch (ext)
            {
                case ".lnk":
                    try
                    {
                        IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                        // Resolves a shortcut to its target. If that fails, the shortcut path
                        // itself is used.
                        path = ((IWshRuntimeLibrary.IWshShortcut)(shell.CreateShortcut(filePath))).TargetPath;
                    }
                    catch
                    {
                        path = filePath;
                    }
                    // If the target does not exist, splitIcons stays null. The conversion below
                    // then fails on the null icon, and the catch falls back to the shortcut's
                    // associated icon.
                    if (File.Exists(path))
                    {
                        ExtractIcon(path, indexIcon, ref splitIcons);
                    }
                    break;
                case ".exe":
                    ExtractIcon(path, indexIcon, ref splitIcons);
                    break;
                default:
                    // For other file types, the large shell image is kept unless the converter
                    // reports it as small. In that case the associated icon replaces it.
                    FileToIconConverter converter = new FileToIconConverter();
                    imgs = converter.addToDic(path, FileToIconConverter.IconSize.jumbo);
                    if (converter.IssmallSize)
                    {
                        splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                    }
                    else
                    {
                        // Setting this flag skips the conversion below, so the large image from
                        // addToDic is returned as is.
                        flag_issmallsize = true;
                    }
                    break;
            }

            if (!flag_issmallsize)
            {
                try
                {
                    imgs = ChangeIconToImageSource(splitIcons);
                }
                catch
                {
                    // Fallback for any conversion failure, including a null icon. It uses the icon
                    // Windows associates with the original file path.
                    splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                    imgs = ChangeIconToImageSource(splitIcons);
                }
            }

            return imgs;
        }

        /// <summary>
        /// indexIcon is passed by value and only serves as a temporary here. The result comes back
        /// only through splitIcons: the first icon in the file split by SplitIcon, or the
        /// associated icon if anything throws.
        /// </summary>
        private void ExtractIcon(string filePath, System.Drawing.Icon indexIcon, ref System.Drawing.Icon splitIcons)
        {
            try
            {
                using (IconExtractor ice = new IconExtractor(filePath))
                {
                    indexIcon = ice.GetIcon(0);
                }
                splitIcons = IconExtractor.SplitIcon(indexIcon);
            }
            catch
            {
                splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
            }
        }
        private ImageSource ChangeIconToImageSource(System.Drawing.Icon icon)
        {
            // An empty rectangle converts the whole icon.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Each call starts a new thread, so several saves can be in flight at once. The lock in
        /// SaveFile_Thread runs them one at a time.
        /// </summary>
        private void SaveFile()
        {
            Thread_UI = new Thread(SaveFile_Thread);
            Thread_UI.Start();
        }


        private void SaveFile_Thread()
        {
            // The lock keeps concurrent saves from resizing and filling the shared
            // CMD_SetCreatorData buffer at the same time.
            lock (saveLock)
            {
                byte[] Data = System.Text.Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<CreatorDataList>(CreatorData));
                // Array.Resize keeps the first two bytes, so the header survives. For example, a
                // 120-byte JSON payload gives a 122-byte message, and a shorter payload later
                // shrinks the buffer to match.
                Array.Resize(ref CMD_SetCreatorData, 2 + Data.Length);
                Array.Copy(Data, 0, CMD_SetCreatorData, 2, Data.Length);
                byte[] recevice = C_Client.SendData(DataCenter.ComponentID, CMD_SetCreatorData);
            }
        }

        private void ReportFile()
        {
            Thread_Report = new Thread(ReportFile_Thrad);
            Thread_Report.Start();
        }

        private void ReportFile_Thrad()
        {
            // Same layout as the save: two-byte header followed by the ASCII JSON of CreatorData.
            // It runs once per MainEntry call.
            byte[] Data = System.Text.Encoding.ASCII.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<CreatorDataList>(CreatorData));
            Array.Resize(ref CMD_ReportStatusISV, 2 + Data.Length);
            Array.Copy(Data, 0, CMD_ReportStatusISV, 2, Data.Length);
            byte[] recevice = C_Client.SendData(DataCenter.ComponentID, CMD_ReportStatusISV);
        }

        /// <summary>
        /// Each list is sized to hold three tiles per row at 360 units per row. For example, 7
        /// tiles need ceil(7 / 3) = 3 rows, giving 1080. An empty list collapses to 0.
        /// </summary>
        private void AutoChangeHigh()
        {
            double tempOneLayer = this.GameList_SP.Items.Count;
            int nowLayer = 0;
            if (tempOneLayer > 0)
            {
                nowLayer = ((Convert.ToInt16(Math.Ceiling(tempOneLayer / 3d))) * 360);
                this.GameList_SP.Height = nowLayer;
            }
            else
            {
                this.GameList_SP.Height = 0;
            }
            tempOneLayer = this.unGameList_SP.Items.Count;
            nowLayer = 0;
            if (tempOneLayer > 0)
            {
                nowLayer = ((Convert.ToInt16(Math.Ceiling(tempOneLayer / 3d))) * 360);
                this.unGameList_SP.Height = nowLayer;
            }
            else
            {
                this.unGameList_SP.Height = 0;
            }
        }

        /// <summary>
        /// Checked stores 1 in CreatorData.Enabled, stops the storyboard and hides every tile's
        /// overlay border. Unchecked stores 2 and shows the borders. Both branches on sender behave
        /// the same and always save.
        /// </summary>
        private void UxApplyCB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender != null)
            {
                if (uxApplyCB.IsChecked == true)
                {
                    sbShow?.Stop();
                    foreach (CreatorUI_AMD item in this.GameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    foreach (CreatorUI_AMD item in this.unGameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    CreatorData.Enabled = 1;
                }
                else
                {
                    foreach (CreatorUI_AMD item in this.GameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    foreach (CreatorUI_AMD item in this.unGameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    CreatorData.Enabled = 2;
                }
                SaveFile();
            }
            else
            {
                if (uxApplyCB.IsChecked == true)
                {
                    sbShow?.Stop();
                    foreach (CreatorUI_AMD item in this.GameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    foreach (CreatorUI_AMD item in this.unGameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Hidden;
                    }
                    CreatorData.Enabled = 1;
                }
                else
                {
                    foreach (CreatorUI_AMD item in this.GameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    foreach (CreatorUI_AMD item in this.unGameList_SP.Items)
                    {
                        item.uxGameingEnableBorder.Visibility = Visibility.Visible;
                    }
                    CreatorData.Enabled = 2;
                }
                SaveFile();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MainEntry();
        }

        /// <summary>
        /// Returns early once the panel has children, so later Loaded events do not add duplicates.
        /// The panel is filled with one info item per entry from the last load, plus two items with
        /// empty names. If this runs before MainEntry, GameCount is 0 and only the two empty items
        /// are added.
        /// </summary>
        private void GameList_SP_Loaded(object sender, RoutedEventArgs e)
        {
            WrapPanel wPanel = sender as WrapPanel;
            if (wPanel.Children.Count > 0)
            {
                return;
            }

            for (int i = 0; i < GameCount; i++)
            {
                InfoItem_AMD iitem = new InfoItem_AMD();
                iitem.Isv_Name = this.CreatorData.List_ISVData[i].Display;
                wPanel.Children.Add(iitem);
            }

            InfoItem_AMD iitem2 = new InfoItem_AMD();
            iitem2.Isv_Name = "";
            wPanel.Children.Add(iitem2);

            InfoItem_AMD iitem3 = new InfoItem_AMD();
            iitem3.Isv_Name = "";
            wPanel.Children.Add(iitem3);
        }
    }
}
