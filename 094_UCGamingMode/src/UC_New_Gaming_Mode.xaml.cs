/*
 * Game-list page for gaming mode. On construction it loads its XAML, connects the native named
 * pipe and applies the current UI language. MainEntry always runs on the control's dispatcher; it
 * requests touch-pad and game data from component 1001, deserializes the UTF-8 JSON replies, sets
 * the apply checkbox from Enabled, and adds a radio button for each installed game before calling
 * LoadGameList. The remaining methods turn a file path taken from a Rectangle's Tag into an icon,
 * resolving shortcuts and falling back to the associated shell icon when extraction fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using UC_Base_Module;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using CS_CommonAPI;
using C_Localization = UC_Base_Module.C_Localization;
using NamedPipeClientLib;

namespace UC_Gaming_Mode
{
    /// <summary>
    /// UC_New_Gaming_Mode.xaml 的互動邏輯
    /// </summary>
    public partial class UC_New_Gaming_Mode : UserControl
    {
        #region Define
        GameDataList GameData;
        /// <summary>
        /// Stays null until MainEntry receives a non-empty game reply, and later steps skip their
        /// work while it is null.
        /// </summary>
        internal Online_GameData GameDataV2;
        internal TouchPad touchPadData;
        #endregion
        #region Methods

        /// <summary>
        /// Two-byte commands sent to component BaseComponentID through C_Client.SendData. MainEntry
        /// sends CMD_TouhPadData first, then CMD_GetGameData.
        /// </summary>
        byte[] CMD_GetGameData = new byte[] { 0x00, 0x01 };
        byte[] CMD_SetGameData = new byte[] { 0x00, 0x02 };

        byte[] CMD_TouhPadData = new byte[] { 0x00, 0x21 };
        byte[] CMD_SetTouchPadGameData = new byte[] { 0x00, 0x22 };
        byte[] SetUserData = new byte[] { 0x00, 0x23 };



        bool uc_isDark = true;
        #region IsDark
        bool isDark = true;
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }
        #endregion
        #region 共用
        /// <summary>
        /// Target component for every SendData call in this control.
        /// </summary>
        int BaseComponentID = 1001;
        #endregion
		//Constructor
        public UC_New_Gaming_Mode()
        {
            InitializeComponent();

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            
            // Runs after InitializeComponent so the freshly loaded elements get the current
            // language.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }


        public int MainEntry(bool MainThread = false)
        {
            // Called from worker threads (the Base Module's start, this plug-in's first show).
            if (!Dispatcher.CheckAccess())
            {
                // Invoke blocks the calling worker until the UI-thread call finishes, then hands
                // back its result, 1.
                return Dispatcher.Invoke(() => MainEntry(MainThread));
            }

            byte[] ByteTouchData = C_Client.SendData(BaseComponentID, CMD_TouhPadData);

            // An empty reply leaves touchPadData as it was, null on the first call.
            if (ByteTouchData.Length != 0)
            {
                touchPadData = EX_JSON.JSONDeSerializer<TouchPad>(Encoding.UTF8.GetString(ByteTouchData));
            }

            byte[] ByteGameData = C_Client.SendData(BaseComponentID, CMD_GetGameData);

            // An empty reply keeps the previous GameDataV2. The checkbox then reflects that
            // earlier data, or is unchecked if there is none.
            if (ByteGameData.Length != 0)
            {
                GameDataV2 = EX_JSON.JSONDeSerializer<Online_GameData>(Encoding.UTF8.GetString(ByteGameData));
            }

            //檢查enabled是否為true，為true則設定游標為checkbox
            if (GameDataV2 != null && GameDataV2.Enabled == true)
                uxApplyCB.IsChecked = true;
            else
                uxApplyCB.IsChecked = false;

            //檢查list中是否有被安裝的遊戲，表示app有被下載，顯示在初始畫面 
            for (int i = 0; GameDataV2 != null && i < GameDataV2.List_GameData.Count(); i++)
            {
                if (GameDataV2.List_GameData[i].Installed == true)
                {
                    RadioButton radiobutton = new RadioButton();
                    radiobutton.Height = 80;
                    radiobutton.GroupName = "APPList";
                    radiobutton.Content = GameDataV2.List_GameData[i].Display;
                    // Tag carries the game's icon path rather than an image.
                    radiobutton.Tag = GameDataV2.List_GameData[i].Icon;
                    // FindResource throws if RadioButtonStyle1 cannot be found in the resource
                    // lookup chain.
                    Style PickerStyle = this.FindResource("RadioButtonStyle1") as Style;
                    radiobutton.Style = PickerStyle;
                    uxPELRAVEL_Exclusive.Children.Add(radiobutton);
                }               
            }
            if (GameDataV2 != null)
                LoadGameList();

            return 1;

        }

        private void Image_Initialized(object sender, EventArgs e)
        {
            // The sender must be a Rectangle with a non-null Tag holding a file path. If the file
            // does not exist, Fill is left unchanged.
            System.Windows.Shapes.Rectangle tempimage = sender as System.Windows.Shapes.Rectangle;
            //圖片位置路徑
            string iconFileName = tempimage.Tag.ToString();
            //▼檢查該路徑或檔案是否存在
            if (File.Exists(iconFileName) == true)
            {
                //檢查是否為.ICO檔
                if (Path.GetExtension(iconFileName) == ".ico")
                {
                    tempimage.Fill = new ImageBrush()
                    {
                        ImageSource = new BitmapImage(new Uri(iconFileName, UriKind.Absolute)),
                    };
                }
                else
                {
                    ImageBrush imageBrush = new ImageBrush();
                    imageBrush.ImageSource = ImageIcon(iconFileName);
                    tempimage.Fill = imageBrush;
                }

            }
        }

        /// <summary>
        /// Returns null for a missing file. A .lnk is first resolved to its target; when the target
        /// does not exist, splitIcons stays null, the conversion throws, and the catch below falls
        /// back to the associated icon of the .lnk file itself. For other extensions, the
        /// converter's jumbo image is kept unless it reports a small size, in which case the
        /// associated icon replaces it.
        /// </summary>
        public ImageSource ImageIcon(string filePath)
        {
            if (File.Exists(filePath))
            {
                ImageSource img = null;
                Icon splitIcons = null;
                Icon indexIcon = null;
                bool isDefaultIcon = false;
                string sExt = Path.GetExtension(filePath).ToLower();
                string path = filePath;
                switch (sExt)
                {
                    //捷徑結尾
                    case ".lnk":
                        try
                        {
                            IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                            path = ((IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(filePath)).TargetPath;
                        }
                        catch
                        {
                            // If the shortcut cannot be read, the .lnk path itself is used, and
                            // the File.Exists check below then passes.
                            path = filePath;
                        }

                        if (File.Exists(path))
                        {
                            ExtractIcon(path, indexIcon, out splitIcons);
                        }
                        break;
                    //應用程式結尾
                    case ".exe":
                        try
                        {
                            splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                            img = ChangeIconToImageSource(splitIcons);
                            isDefaultIcon = false;
                        }
                        catch
                        {

                        }
                        break;
                    default:
                        PELRAVEL_Center.Converters.FileToIconConverter getfile = new PELRAVEL_Center.Converters.FileToIconConverter();
                        {
                            img = getfile.addToDic(path, PELRAVEL_Center.Converters.FileToIconConverter.IconSize.jumbo);

                            if (getfile.IssmallSize)
                            {
                                splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                            }
                            else
                            {
                                isDefaultIcon = true;
                            }
                        }
                        break;

                }
                // Any failure converting splitIcons falls back to the associated icon of filePath,
                // the original path, not a resolved shortcut target.
                if (isDefaultIcon == false)
                {
                    try
                    {
                        img = ChangeIconToImageSource(splitIcons);
                    }
                    catch
                    {
                        splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                        img = ChangeIconToImageSource(splitIcons);

                    }

                }
                return img;
            }
            else
            {
                return null;
            }
        }

        private void ExtractIcon(string filePath, Icon indexIcon, out Icon splitIcons)
        {
            try
            {
                // Takes the icon at index 0 and splits it. Any exception, including one from
                // opening the file, falls back to the associated icon. Both paths assign the out
                // parameter, as C# requires.
                using (IconExtractor _iconOpener = new IconExtractor(filePath))
                {
                    int length = _iconOpener.IconCount;
                    for (int i = 0; i < length; i++)
                    {
                        int currentSize = _iconOpener.GetIcon(i).Height * _iconOpener.GetIcon(i).Width;
                    }

                    indexIcon = _iconOpener.GetIcon(0);
                }


                splitIcons = IconExtractor.SplitIcon(indexIcon);

            }
            catch
            {
                splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
            }
        }

        private ImageSource ChangeIconToImageSource(Icon icon)
        {
            // Int32Rect.Empty converts the whole icon. A null icon throws here, and ImageIcon's
            // catch relies on that.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
        #endregion
    }
}
