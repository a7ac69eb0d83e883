/*
 * Shows one game entry as a name text block and an icon shape, and carries a set of plain flag
 * properties for callers to set and read back. Name_Game, ICON_Path and Icon are the only setters
 * that write into XAML elements; every other property only stores its value. The constructor loads
 * the XAML and then applies the current UI language. Setting Name_Game to the one name it checks
 * makes IsSupport_Light Visible, and no setter here turns it back to Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Base_Module
{
    /// <summary>
    /// CreatorUI_AMD.xaml 的互動邏輯
    /// </summary>
    public partial class CreatorUI_AMD : UserControl
    {
        private string name_Game;

        public string Name_Game
        {
            get { return name_Game; }
            set 
            { 
                name_Game = value;

                // This is an exact, case-sensitive string comparison, so only that exact name
                // turns the light option on. Any other name leaves IsSupport_Light as it was, so
                // an earlier Visible stays.
                if (value == "PELRAVEL App Player")
                {
                    IsSupport_Light = Visibility.Visible;
                }
                game_TB.Text = value;
            }
        }
        /// <summary>
        /// Defaults to Collapsed, so the frame-rate option starts out unsupported until a caller
        /// sets it.
        /// </summary>
        private Visibility isSupport_FrameRateLimit=Visibility.Collapsed;

        public Visibility IsSupport_FrameRateLimit
        {
            get { return isSupport_FrameRateLimit; }
            set { isSupport_FrameRateLimit = value; }
        }

        private bool frameRateLimit_OnOff;

        public bool FrameRateLimit_OnOff
        {
            get { return frameRateLimit_OnOff; }
            set { frameRateLimit_OnOff = value; }
        }
        private Visibility isSupport_Light = Visibility.Collapsed;
        public Visibility IsSupport_Light
        {
            get { return isSupport_Light; }
            set { isSupport_Light = value; }
        }
        /// <summary>
        /// The light flag starts true, while the other bool flags here start false.
        /// </summary>
        private bool ligth_OnOff = true;
        public bool Ligth_OnOff
        {
            get { return ligth_OnOff; }
            set { ligth_OnOff = value; }
        }
        private bool gameSense;

        public bool GameSense
        {
            get { return gameSense; }
            set { gameSense = value; }
        }

        String GameICON_path = System.Windows.Forms.Application.StartupPath + @"\MSI APP";
        private string imagePath;

        public string ICON_Path
        {
            get { return imagePath; }
            set
            {
                // The field is assigned before the image is built. If the Uri constructor throws,
                // for example on a relative path with UriKind.Absolute or on null, imagePath still
                // holds the new value but the fill keeps the old image.
                imagePath = value;
                Game_ICON.Fill = new ImageBrush() { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath, UriKind.Absolute)) };
            }
        }
        private System.Windows.Media.ImageSource icon;

        public System.Windows.Media.ImageSource Icon
        {
            get { return icon; }
            set 
            { 
                // Icon and ICON_Path both write Game_ICON.Fill, so the last one set decides the
                // picture. Each getter returns only its own field, not the current fill.
                icon = value;
                Game_ICON.Fill = new ImageBrush() { ImageSource = value };
            }
        }

        /// <summary>
        /// Written both by the IsApply setter and by SetDetalFunction, so the two paths are
        /// interchangeable.
        /// </summary>
        private bool isApply=false;

        public bool IsApply
        {
            get { return isApply; }
            set { isApply = value; }
        }
        private bool system_Opt;

        public bool System_Opt
        {
            get { return system_Opt; }
            set { system_Opt = value; }
        }
        private bool shift;

        public bool Shift
        {
            get { return shift; }
            set { shift = value; }
        }
        private bool colorMode;

        public bool ColorMode
        {
            get { return colorMode; }
            set { colorMode = value; }
        }
        private bool obnenexMode;

        public bool ObnenexMode
        {
            get { return obnenexMode; }
            set { obnenexMode = value; }
        }

        public CreatorUI_AMD()
        {
            // Runs first so the named elements exist before localization walks this control's
            // content.
            InitializeComponent();

            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }

        /// <summary>
        /// Has the same effect as setting IsApply to apply.
        /// </summary>
        public void SetDetalFunction(bool apply)
        {
            isApply= apply;
        }
    }
}
