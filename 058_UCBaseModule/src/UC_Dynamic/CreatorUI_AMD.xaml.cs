/*
 * Code-behind for a per-app tile that holds the settings flags for one app. Setting the name or an
 * icon writes straight into game_TB or Game_ICON, so those setters need InitializeComponent to
 * have run. The other properties are plain stored values with no change notification, so changing
 * them after binding does not refresh the view. The constructor loads the XAML and then applies
 * the current UI language to the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for CreatorUI_AMD.xaml
    /// </summary>
    public partial class CreatorUI_AMD : UserControl
    {
        private string name_Game;

        /// <summary>
        /// Only the exact, case-sensitive name "PELRAVEL App Player" turns light support on.
        /// Assigning another name later leaves the flag as it was.
        /// </summary>
        public string Name_Game
        {
            get { return name_Game; }
            set 
           
            {
                name_Game = value;
                if(value == "PELRAVEL App Player")
                {
                    IsSupport_Light = Visibility.Visible;
                }
                // The text block shows the assigned name whether or not it matched the special
                // name.
                game_TB.Text = value;


            }
        }

        private bool gameSense;

        private bool frameRateLimit_OnOff;

        public bool FrameRateLimit_OnOff
        {
            get { return frameRateLimit_OnOff; }
            set { frameRateLimit_OnOff = value; }
        }
        public Visibility IsSupport_FrameRateLimit
        {
            get { return isSupport_FrameRateLimit; }
            set { isSupport_FrameRateLimit = value; }
        }

        public Visibility IsSupport_Light
        {
            get { return isSupport_Light; }
            set { isSupport_Light = value; }
        }

        public bool Ligth_OnOff
        {
            get { return ligth_OnOff; }
            set { ligth_OnOff = value; }
        }



        public bool GameSense
        {
            get { return gameSense; }
            set { gameSense = value; }
        }

        private string imagePath;

        public string ICON_Path
        {
            get { return imagePath; }
            set
            {
                imagePath = value;

                // Requires an absolute URI. A relative or null path makes the Uri constructor
                // throw after imagePath has already been stored.
                BitmapImage bitmap_path = new BitmapImage(new Uri(imagePath, UriKind.Absolute));
                Game_ICON.Fill = new ImageBrush()
                {
                    ImageSource = bitmap_path
                };
            }
        }

        private ImageSource icon;

        /// <summary>
        /// Takes a ready image source instead of a path. It replaces the brush but leaves imagePath
        /// unchanged, so ICON_Path may still report an older path.
        /// </summary>
        public ImageSource Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                Game_ICON.Fill = new ImageBrush()
                {
                    ImageSource = value
                };
            }
        }

        private bool isApply;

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
        private bool obnenexMode;

        /// <summary>
        /// Both support flags start Collapsed, so the related options stay hidden until set.
        /// </summary>
        private Visibility isSupport_FrameRateLimit = Visibility.Collapsed;
        private Visibility isSupport_Light = Visibility.Collapsed;

        /// <summary>
        /// Defaults to on, unlike the other bool settings, which default to false.
        /// </summary>
        private bool ligth_OnOff = true;


        /*Store img path*/
        string GameICON_path = System.Windows.Forms.Application.StartupPath + @"\PELRAVEL APP";



        public bool ColorMode
        {
            get { return colorMode; }
            set { colorMode = value; }
        }
    public bool ObnenexMode
        {
            get { return obnenexMode; }
            set { obnenexMode = value; }
        }


        public CreatorUI_AMD()
        {
            InitializeComponent();
            // Applies the language chosen through C_Localization to this control once the XAML has
            // been loaded.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }


        /// <summary>
        /// Sets the same field as the IsApply setter.
        /// </summary>
        public void SetDetalFunction(bool apply)
        {
            isApply = apply;
        }


    }
}
