/*
 * Represents one game or app entry as a user control: it stores toggle and visibility flags for
 * that entry and draws the entry's name and icon. Most properties only put a value in a backing
 * field. Name_Game, ICON_Path and Icon also write to the child elements game_TB and Game_ICON.
 * Those child elements exist only once InitializeComponent has run in the constructor.
 */
using System;
using System.Windows.Forms;
using System.Windows.Media;

namespace UC_Base_Module
{
    /// <summary>
    /// CreatorUI.xaml 的互動邏輯
    /// </summary>
    public partial class CreatorUI : System.Windows.Controls.UserControl
    {
        private string name_Game;
        private System.Windows.Visibility isSupport_FrameRateLimit = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility isSupport_Light = System.Windows.Visibility.Collapsed;
        private bool gameSense;
        private bool frameRateLimit_OnOff;
        /// <summary>
        /// Starts true, while the other bool flags start false.
        /// </summary>
        private bool ligth_OnOff = true;
        private string imagePath;
        /// <summary>
        /// Application resolves to System.Windows.Forms.Application through the using directive, so
        /// StartupPath is the folder of the running executable.
        /// </summary>
        private string GameICON_path = Application.StartupPath + "\\PELRAVEL APP";
        private ImageSource icon;
        private bool isApply;
        private bool system_Opt = false;
        private bool shift;
        private bool colorMode = false;
        private bool obnenexMode;

        /// <summary>
        /// Only the exact name "PELRAVEL App Player" turns the light option visible. Other names
        /// never set it back to collapsed.
        /// </summary>
        public string Name_Game
        {
            get { return name_Game; }
            set
            {
                name_Game = value;
                if (value == "PELRAVEL App Player")
                    IsSupport_Light = System.Windows.Visibility.Visible;
                game_TB.Text = value;
            }
        }

        /// <summary>
        /// This and the other flag properties below only hold a value; their setters change no
        /// element and raise no change notification.
        /// </summary>
        public bool FrameRateLimit_OnOff
        {
            get { return frameRateLimit_OnOff; }
            set
            {
                frameRateLimit_OnOff = value;

            }

        }

        public System.Windows.Visibility IsSupport_FrameRateLimit
        {
            get { return isSupport_FrameRateLimit; }
            set
            {
                isSupport_FrameRateLimit = value;
            }
        }

        public System.Windows.Visibility IsSupport_Light
        {
            get { return isSupport_Light; }
            set { isSupport_Light = value; }
        }

        public bool Ligth_OnOff
        {
            get { return ligth_OnOff; }
            set
            {
                ligth_OnOff = value;
            }
        }

        public bool GameSense
        {
            get { return gameSense; }
            set
            {
                gameSense = value;

            }
        }

        public string ICON_Path
        {
            get { return imagePath; }
            set
            {
                // The path is stored before the image loads, so a failing load still leaves the
                // new path in imagePath while the old Fill stays.
                imagePath = value;
                ImageBrush isvIB = new ImageBrush();
                // UriKind.Absolute makes a relative path throw UriFormatException, and the brush
                // is assigned only after the BitmapImage is created.
                isvIB.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath, UriKind.Absolute));
                Game_ICON.Fill = isvIB;
            }
        }

        /// <summary>
        /// The icon drawn here is the value passed in.
        /// </summary>
        public System.Windows.Media.ImageSource Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                ImageBrush isvIB = new ImageBrush();
                // A null value gives a brush with no image, so the icon shape draws nothing.
                isvIB.ImageSource = value;
                Game_ICON.Fill = isvIB;
            }
        }

        public bool IsApply
        {
            get { return isApply; }
            set { isApply = value; }
        }

        public bool System_Opt
        {
            get => system_Opt;
            set => system_Opt = value;
        }

        public bool Shift
        {
            get => shift;
            set => shift = value;
        }
        public bool ColorMode { get => colorMode; set => colorMode = value; }
        public bool ObnenexMode { get => obnenexMode; set => obnenexMode = value; }

        public CreatorUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the same field as the IsApply setter and changes nothing else on the control.
        /// </summary>
        public void SetDetalFunction(bool apply)
        {
            isApply = apply; ;
        }
    }
}
