/*
 * Shows one game's settings entry as a WPF user control and reports each option change to a host
 * through OnPropertiesEvenChange, passing the game name and the control so the handler can read
 * all current values. Support flags such as IsSupportTrueColor raise PropertyChanged instead, for
 * XAML bindings that decide which options are offered. The BIOS SystemFamily value is read once
 * for the type and tested in the constructor. IsSupportTrueColor then refuses to turn on for
 * families that fail that test. SetDetalFunction and SetDetalValue fill fields silently, while the
 * setters and the apply checkbox click notify the host.
 */
using CS_CommonAPI;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Base_Module
{
    /// <summary>
    /// GameUI_New.xaml 的互動邏輯
    /// </summary>
    public partial class GameUI_New : UserControl, INotifyPropertyChanged
    {
        private string name_Game;

        private bool gameSense;
        private bool frameRateLimit_OnOff;

        private Visibility isSupport_FrameRateLimit = Visibility.Collapsed;

        private Visibility isSupport_Light = Visibility.Collapsed;

        private bool ligth_OnOff = true;

        private string imagePath;
        private ImageSource icon;

        private bool system_Opt;

        private bool shift;

        private bool colorMode;

        private bool obnenexMode;

        private bool isApply = true;
        /// <summary>
        /// Options that exist only in this control; they are set through their properties or loaded
        /// together by SetDetalValue.
        /// </summary>
        private bool touchPad;
        private bool mistyLight;
        private bool summory;
        private bool voice;

        /// <summary>
        /// The empty starting handler lets OnPropertyChanged fire while no binding has subscribed
        /// yet.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (b, e) => { };

        protected virtual void OnPropertyChanged(string prop)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Static, so the registry is read once for the type and every instance tests the same
        /// string in its constructor.
        /// </summary>
        static string SystemFamily = C_Registry.GetExternKeyValue("HARDWARE\\DESCRIPTION\\System\\BIOS", "SystemFamily");
        public delegate void PropertiesEvenChange(string sender, GameUI_New GameInfoUI);

        /// <summary>
        /// This event starts with no handler, so a subscriber must be attached before any option
        /// setter, the apply click or Button_Click runs; otherwise invoking it throws
        /// NullReferenceException.
        /// </summary>
        public event PropertiesEvenChange OnPropertiesEvenChange;

        public string Name_Game
        {
            get { return this.name_Game; }
            set
            {

                name_Game = value;
                if (value == "PELRAVEL App Player")
                    IsSupport_Light = Visibility.Visible;
                game_TB.Text = value;
                // The delete button carries the game name in Tag, and its text block gets the name
                // with "Delate" appended, so "Racer" gives "RacerDelate".
                this.uxDelBtn.Tag = value;
                this.uxDelNameTB.Text = value + "Delate";
            }
        }

        public bool FrameRateLimit_OnOff
        {
            get { return this.frameRateLimit_OnOff; }
            set
            {
                this.frameRateLimit_OnOff = value;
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
                // A bad, relative or null path is swallowed here. The previous brush stays in
                // place while imagePath already holds the new string.
                try
                {
                    Game_ICON.Fill = new ImageBrush() { ImageSource = new BitmapImage(new Uri(imagePath, UriKind.Absolute)) };
                }
                catch { }
            }

        }

        public string ImagePath
        {
            get { return this.imagePath; }
            // The setter discards its value, so ImagePath reads back whatever ICON_Path last
            // stored.
            set
            {

            }
        }

        public ImageSource Icon
        {
            get { return this.icon; }
            set
            {
                this.icon = value;
                try
                {
                    Game_ICON.Fill = new ImageBrush() { ImageSource = value };
                }
                catch { }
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
        public bool TouchPad
        {
            get { return this.touchPad; }
            set
            {
                this.touchPad = value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }
        public bool MistyLight
        {
            get { return this.mistyLight; }
            set
            {
                this.mistyLight= value;
                OnPropertiesEvenChange(name_Game, this);
            }
        }
        public bool Summory
        {
            get { return this.summory; }
            set
            {
                this.summory = value;
                // Summory and Voice raise PropertyChanged before the host event so bindings update
                // as well; the other option setters raise only the host event.
                this.OnPropertyChanged("Summory");
                OnPropertiesEvenChange(name_Game, this);
            }
        }
        public bool Voice
        {
            get { return this.voice; }
            set
            {
                this.voice = value;
                this.OnPropertyChanged("Voice");
                OnPropertiesEvenChange(name_Game, this);
            }
        }

        /// <summary>
        /// Starts true. Setting it false shows the delete button and hides the hotkey text, and
        /// setting it true again does not undo that.
        /// </summary>
        private bool isDefalutGame = true;
        public bool IsDefalutGame
        {

            get { return this.isDefalutGame; }
            set
            {
                this.isDefalutGame = value;
                if (value == false)
                {
                    uxDelBtn.Visibility = Visibility.Visible;
                    uxHotkeyTB.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Starts true, but the constructor always overwrites it from SystemFamily.
        /// </summary>
        private bool IsGaming_SystemFamily = true;   
        public GameUI_New()
        {

            InitializeComponent();
            // The test is case-sensitive and passes when the family starts with A, B, G or D, or
            // failing that with "St". For example, "Gx" and "Stx" pass, while "Xy" fails and later
            // blocks IsSupportTrueColor from turning on.
            IsGaming_SystemFamily = Regex.IsMatch(SystemFamily, @"^[ABGD]");
            if (!IsGaming_SystemFamily)
            {
                IsGaming_SystemFamily = Regex.IsMatch(SystemFamily, @"^St");
            }
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            // uxApplyCB exists only after InitializeComponent, so this hookup must come after it.
            uxApplyCB.Click += UxApplyCB_Click;
        }

        private void UxApplyCB_Click(object sender, RoutedEventArgs e)
        {
            // Notifies the host on every click of the apply checkbox, whether or not IsApply's
            // setter also ran.
            OnPropertiesEvenChange(name_Game, this);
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
                // A true request is kept only when the family passed the constructor test;
                // otherwise false is stored. PropertyChanged is raised in every branch. Example:
                // with family "Dxx", setting true stores true; with "Xyz", setting true stores
                // false.
                if (value)
                {
                    if (IsGaming_SystemFamily)
                    {
                        this.isSupportTrueColor = value;
                        this.OnPropertyChanged("IsSupportTrueColor");
                    }
                    else
                    {
                        this.isSupportTrueColor = false;
                        this.OnPropertyChanged("IsSupportTrueColor");
                    }
                }
                else
                {
                    this.isSupportTrueColor = value;
                    this.OnPropertyChanged("IsSupportTrueColor");
                }

            }

        }
        private bool isSupportTouchPad;
        public bool IsSupportTouchPad
        {
            get { return this.isSupportTouchPad; }
            set
            {
                this.isSupportTouchPad = value;
                this.OnPropertyChanged("IsSupportTouchPad");
            }

        }
        private bool uc_isDark = true;
        private bool isDark = true;
        /// <summary>
        /// Public fields backing the properties below; writing them directly skips PropertyChanged,
        /// so bound elements are not told of the change.
        /// </summary>
        public bool isSupportLight;
        public bool isSupportGameSummary;
        public bool isSupportVoiceCommand;
        /// <summary>
        /// Only stores the flag; colours change through the two colour methods below, which take
        /// their own argument rather than reading this.
        /// </summary>
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }

        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
        }
        public void ChengeUI_NORDEVEX_Color(bool isDark)
        {
            C_Localization.ChangeUI_NORDEVEX_Color(isDark, this);
        }
        public bool IsSupportLight
        {
            get { return this.isSupportLight; }
            set
            {
                this.isSupportLight = value;
                this.OnPropertyChanged("IsSupportLight");
            }

        }
        public bool IsSupportGameSummary
        {
            get { return this.isSupportGameSummary; }
            set
            {
                this.isSupportGameSummary = value;
                this.OnPropertyChanged("IsSupportGameSummary");
            }

        }
        public bool IsSupportVoiceCommand
        {
            get { return this.isSupportVoiceCommand; }
            set
            {
                this.isSupportVoiceCommand = value;
                this.OnPropertyChanged("IsSupportVoiceCommand");
            }

        }
        public string FilePath;

        /// <summary>
        /// Loads the older option set by writing fields directly, so neither OnPropertiesEvenChange
        /// nor PropertyChanged fires.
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
        /// <summary>
        /// Loads the newer option set silently. Shift, FrameRateLimit_OnOff and Ligth_OnOff are
        /// left untouched, and nothing is raised here, including PropertyChanged for Summory and
        /// Voice.
        /// </summary>
        public void SetDetalValue(bool sys, bool trueColor, bool nahMode, bool touch_Pad,bool Mystic,bool Highlight,bool VoiceCommand, bool apply)
        {

            this.system_Opt = sys;
            this.colorMode = trueColor;
            this.obnenexMode = nahMode;
            this.touchPad = touch_Pad;
            this.mistyLight = Mystic;
            this.summory = Highlight;
            this.voice = VoiceCommand;
            this.isApply = apply;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes null as the control, so OnPropertiesEvenChange handlers must accept a null
            // GameInfoUI and rely on the name alone for this raise.
            OnPropertiesEvenChange(name_Game, null);
        }

        private void UxPopup_Closed(object sender, EventArgs e)
        {
            // Collapses the uxInfo expander whenever the popup closes, so it starts collapsed the
            // next time the popup opens.
            this.uxInfo.IsExpanded = false;
        }

        private void ComboBoxItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-reads the stored True Color entry on every visibility change, whether the item is
            // shown or hidden. A null, empty or whitespace value turns support off, and any other
            // text requests it on, which the IsSupportTrueColor setter still gates by system
            // family.
            if (string.IsNullOrWhiteSpace(C_Registry.GetKeyValue("SyncData\\", "Data_True Color")))
            {
                IsSupportTrueColor = false;
            }
            else
            {
                IsSupportTrueColor = true;
            }
        }
    }
}
