/*
 * Holds one game's settings row as a WPF user control. Each boolean option setter stores its value
 * and then raises OnPropertiesEvenChange with the game name and the control itself, so a host can
 * read every current setting from the object it receives. Name_Game, ICON_Path, Icon and ImagePath
 * write straight into named XAML elements, so InitializeComponent in the constructor must have run
 * before any of them is set. SetDetalFunction loads seven option fields at once and raises
 * nothing, which suits filling the control from stored settings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Base_Module
{
    /// <summary>
    /// GameUI.xaml 的互動邏輯
    /// </summary>
    public partial class GameUI : UserControl
    {
        /// <summary>
        /// Backing field for Name_Game, and also the sender string passed with every
        /// OnPropertiesEvenChange raise, so those raises carry null until a name is assigned.
        /// </summary>
        private string name_Game;

        private bool gameSense;
        private bool frameRateLimit_OnOff;

        /// <summary>
        /// Starts collapsed and changes only through its property; nothing else in this class
        /// writes it.
        /// </summary>
        private Visibility isSupport_FrameRateLimit = Visibility.Collapsed;

        /// <summary>
        /// Starts collapsed and becomes Visible only when Name_Game receives the one name it
        /// compares against; nothing here collapses it again.
        /// </summary>
        private Visibility isSupport_Light = Visibility.Collapsed;

        /// <summary>
        /// Light starts on and isApply starts true, while the other option flags start false.
        /// </summary>
        private bool ligth_OnOff = true;

        /// <summary>
        /// Read by both the ICON_Path and ImagePath getters, but only ICON_Path writes it.
        /// </summary>
        private string imagePath;
        private ImageSource icon;

        private bool system_Opt;

        private bool shift;

        private bool colorMode;

        private bool obnenexMode;

        private bool isApply = true;

        /// <summary>
        /// The empty starting handler lets OnPropertyChanged invoke the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (b, e) => { };

        protected virtual void OnPropertyChanged(string prop)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Handlers get the game name plus the whole control, and read whichever setting they need
        /// from it.
        /// </summary>
        public delegate void PropertiesEvenChange(string sender, GameUI GameInfoUI);

        /// <summary>
        /// The empty starting handler lets the setters raise it before the host subscribes.
        /// </summary>
        public event PropertiesEvenChange OnPropertiesEvenChange = (s, g) => { };

        public string Name_Game
        {
            get { return this.name_Game; }
            set
            {

                name_Game = value;
                // Exact, case-sensitive comparison; any other name leaves IsSupport_Light as it
                // was, so a light row shown once stays shown.
                if (value == "PELRAVEL App Player")
                    IsSupport_Light = Visibility.Visible;
                game_TB.Text = value;
            }
        }

        public bool FrameRateLimit_OnOff
        {
            get { return this.frameRateLimit_OnOff; }
            set
            {
                this.frameRateLimit_OnOff = value;
                // Raised after the field is written, so a handler reading the control already sees
                // the new value.
                OnPropertiesEvenChange(name_Game, this);

            }
        }

        public Visibility IsSupport_FrameRateLimit
        {
            get { return this.isSupport_FrameRateLimit; }
            set { this.isSupport_FrameRateLimit = value; }
        }

        public Visibility IsSupport_Light
        {
            get { return this.isSupport_Light; }
            set { this.isSupport_Light = value; }
        }

        public bool Ligth_OnOff
        {
            get { return this.ligth_OnOff; }
            set
            {
                this.ligth_OnOff = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }

        public bool GameSense
        {
            get { return this.gameSense; }
            set { this.gameSense = value; }
        }

        private string GameICON_path = System.Windows.Forms.Application.StartupPath + "\\PELRAVEL APP";
        public string ICON_Path
        {
            get { return this.imagePath; }
            set
            {
                this.imagePath = value;
                // UriKind.Absolute makes a relative or malformed path throw UriFormatException,
                // and a null path throws as well; imagePath is already stored by then, so the
                // getter returns the new path even though the brush was not replaced.
                Game_ICON.Fill = new ImageBrush() { ImageSource = new BitmapImage(new Uri(imagePath, UriKind.Absolute)) };
            }

        }

        public string ImagePath
        {
            get { return this.imagePath; }
            set
            {
                // Maps a category code to one overlay image: for example, "2" shows uxRacingImg,
                // and "0" and "7" show the same image. Unknown codes change nothing. Images are
                // only made visible here and never hidden, and the value itself is not stored.
                switch (value)
                {
                    case "0":
                        uxPELRAVELImg.Visibility = Visibility.Visible;
                        break;
                    case "1":
                        uxFpsImg.Visibility = Visibility.Visible;
                        break;
                    case "2":
                        uxRacingImg.Visibility = Visibility.Visible;
                        break;
                    case "3":
                        uxRpgImg.Visibility = Visibility.Visible;
                        break;
                    case "4":
                        uxRtsImg.Visibility = Visibility.Visible;
                        break;
                    case "5":
                        uxMobaImg.Visibility = Visibility.Visible;
                        break;
                    case "6":
                        uxBatterImg.Visibility = Visibility.Visible;
                        break;
                    case "7":
                        uxPELRAVELImg.Visibility = Visibility.Visible;
                        break;

                }
            }
        }

        public ImageSource Icon
        {
            get { return this.icon; }
            set
            {
                this.icon = value;
                // Builds a new brush on each set; a null value gives a brush with no image, so the
                // icon area renders empty.
                Game_ICON.Fill = new ImageBrush() { ImageSource = value };
            }

        }

        public bool IsApply
        {
            get { return this.isApply; }
            set
            {
                this.isApply = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }
        public bool System_Opt
        {
            get { return this.system_Opt; }
            set
            {
                this.system_Opt = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }
        public bool Shift
        {
            get { return this.shift; }
            set
            {
                this.shift = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }

        public bool ColorMode
        {
            get { return this.colorMode; }
            set
            {
                this.colorMode = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }

        public bool ObnenexMode
        {
            get { return this.obnenexMode; }
            set
            {
                this.obnenexMode = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }


        public GameUI()
        {
            InitializeComponent();
        }

        private bool isSupportObnenex;
        public bool IsSupportObnenex
        {
            get { return this.isSupportObnenex; }
            set
            {
                this.isSupportObnenex = value;
                this.OnPropertyChanged("IsSupportObnenex");
            }

        }
        private bool isSupportTrueColor;
        public bool IsSupportTrueColor
        {
            get { return this.isSupportTrueColor; }
            set
            {
                this.isSupportTrueColor = value;
                this.OnPropertyChanged("IsSupportTrueColor");
            }

        }

        /// <summary>
        /// Writes the backing fields directly, so loading stored values raises no
        /// OnPropertiesEvenChange for each option. Callers that need the host notified must go
        /// through the properties. The name, icon and GameSense are left as they are.
        /// </summary>
        public void SetDetalFunction(bool sys, bool shiftMode, bool colorRGB, bool nahMode, bool frameRateLimit, bool apply, bool light)
        {
            this.system_Opt = sys;
            this.shift = shiftMode;
            this.colorMode = colorRGB;
            this.obnenexMode = nahMode;
            this.frameRateLimit_OnOff = frameRateLimit;
            this.isApply = apply;
            this.ligth_OnOff = light;
        }
    }
}
