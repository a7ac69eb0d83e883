/*
 * Backs a WPF user control that shows one game entry, with its icon, its name and a set of
 * per-game feature switches. Most switch setters store the value and then raise
 * OnPropertiesEvenChange with the game name and this control, so one listener can react to any
 * change. The support flags, plus Summory and Voice, also raise PropertyChanged for bindings.
 * SetDetalFunction and SetDetalValue load many switches at once by writing the fields directly, so
 * no event fires for them. Text and colours are applied through ChangeToSelectedLanguage and
 * ChangeUI_Color.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using static UC_Base_Module.C_Localization;
namespace UC_Base_Module
{
    /// <summary>
    /// UC_NewGamingItem.xaml 的互動邏輯
    /// </summary>
    public partial class UC_NewGamingItem : UserControl, INotifyPropertyChanged
    {
        #region UIVariables
        /// <summary>
        /// Signature for OnPropertiesEvenChange: the first argument is the game name, and the
        /// second is the item that changed, or null when raised from Button_Click.
        /// </summary>
        public delegate void PropertiesEvenChange(string sender, UC_NewGamingItem GameInfoUI);
        private string name_Game;
        private bool gameSense;
        /// <summary>
        /// Both optional rows start Collapsed; Name_Game turns the light row Visible for one
        /// particular game name.
        /// </summary>
        Visibility isSupport_FrameRateLimit = Visibility.Collapsed;
        Visibility isSupport_Light = Visibility.Collapsed;
        private bool frameRateLimit_OnOff;
        /// <summary>
        /// ligth_OnOff, isApply and isDefalutGame start true, and the other switches start false
        /// until set.
        /// </summary>
        private bool ligth_OnOff = true;
        private string imagePath;
        private bool isApply = true;
        private ImageSource icon;
        private bool system_Opt;
        private bool shift;
        private bool colorMode;
        private bool obnenexMode;
        private bool touchPad;
        private bool mistyLight;
        private bool summory;
        private bool voice;
        private bool isDefalutGame = true;
        private string GameICON_path = System.Windows.Forms.Application.StartupPath + "\\PELRAVEL APP";
        bool uc_isDark = true;

        private bool isSupportObnenex;
        private bool isSupportTrueColor;
        private bool isSupportTouchPad;

        /// <summary>
        /// Public fields behind IsSupportLight, IsSupportGameSummary and IsSupportVoiceCommand;
        /// writing them directly skips PropertyChanged.
        /// </summary>
        public bool isSupportLight;
        public bool isSupportGameSummary;
        public bool isSupportVoiceCommand;

        public string FilePath;

        #endregion
        #region GetterSetterVariables

        public event PropertiesEvenChange OnPropertiesEvenChange;
        /// <summary>
        /// Raises PropertyChanged for bindings; the event starts with an empty handler, so the call
        /// needs no null check.
        /// </summary>
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public string Name_Game
        {
            get { return name_Game; }
            set
            {
                name_Game = value;

                // Only one exact, case-sensitive name shows the light option; other names leave
                // IsSupport_Light as it was, so it is never collapsed again here.
                if (value== "PELRAVEL App Player")
                {
                    IsSupport_Light = Visibility.Visible;
                }
                    // The name is written straight into game_TB, and no PropertyChanged is raised
                    // for Name_Game.
                    game_TB.Text = value;


            }
        }

        public bool FrameRateLimit_OnOff
        {
            get { return frameRateLimit_OnOff; }
            set
            {
                frameRateLimit_OnOff = value;

                // OnPropertiesEvenChange is invoked without a null check, so a handler must be
                // attached before this or any other switch setter runs.
                OnPropertiesEvenChange(name_Game, this);
            }

        }

        public Visibility IsSupport_FrameRateLimit

        {
            get { return isSupport_FrameRateLimit; }
            set
            {
                // Raises no PropertyChanged, so a binding on this value does not refresh after a
                // later change.
                isSupport_FrameRateLimit = value;

            }
        }

        public Visibility IsSupport_Light

        {
            get { return isSupport_Light; }
            set
            {
                isSupport_Light = value;

            }
        }


        public bool Ligth_OnOff
        {
            get { return ligth_OnOff; }
            set
            {
                ligth_OnOff = value;
                OnPropertiesEvenChange(name_Game, this);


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
                imagePath = value;



                // With UriKind.Absolute, a relative path makes the Uri constructor throw;
                // otherwise the bitmap is built at once and painted into Game_ICON as its fill.
                Game_ICON.Fill = new ImageBrush() { ImageSource = new BitmapImage(new Uri(imagePath, UriKind.Absolute)) };



            }
        }

        public string ImagePath
        {
            get { return imagePath; }

            set
            {

            }
        }

        public ImageSource Icon
        {
            get { return icon; }

            set
            {
                icon = value;


                // Paints an image that is already built; unlike ICON_Path, it leaves imagePath
                // unchanged.
                Game_ICON.Fill = new ImageBrush() { ImageSource = icon };


            }
        }


        public bool IsApply
        {
            get { return isApply; }

            set
            {
                isApply = value;


            }
        }


        public bool System_Opt
        {
            get { return system_Opt; }

            set
            {
                system_Opt = value;
                OnPropertiesEvenChange(name_Game, this);

            }
        }


        public bool Shift
        {
            get { return shift; }

            set
            {
                shift = value;
                OnPropertiesEvenChange(name_Game, this);

            }
        }

        public bool ColorMode
        {
            get { return colorMode; }

            set
            {
                colorMode = value;
                OnPropertiesEvenChange(name_Game, this);


            }
        }

        public bool ObnenexMode
        {
            get { return obnenexMode; }

            set
            {
                obnenexMode = value;
                OnPropertiesEvenChange(name_Game, this);


            }
        }

        public bool TouchPad

        {
            get { return touchPad; }
            set
            {
                touchPad = value;
                OnPropertiesEvenChange(name_Game, this);


            }

        }

        public bool MistyLight
        {
            get { return mistyLight; }

            set
            {
                mistyLight = value;
                OnPropertiesEvenChange(name_Game, this);


            }
        }

        public bool Summory
        {

            get
            {
                return summory;
            }

            set
            {
                summory = value;
                // Summory and Voice notify bindings first and then the game listener, while the
                // other switches notify only the listener.
                OnPropertyChanged("Summory");
                OnPropertiesEvenChange(name_Game, this);


            }

        }

        public bool Voice
        {

            get
            {
                return voice;
            }

            set
            {
                voice = value;
                OnPropertyChanged("Voice");

                OnPropertiesEvenChange(name_Game, this);

            }

        }

        public bool IsDefalutGame
        {
            get { return isDefalutGame; }

            set
            {
                isDefalutGame = value;

            }
        }

        public bool IsSupportObnenex
        {

            get { return isSupportObnenex; }

            set
            {
                isSupportObnenex = value;
                // Support flags notify bindings only and never raise OnPropertiesEvenChange.
                OnPropertyChanged("IsSupportObnenex");

            }
        }
        public bool IsSupportTrueColor
        {

            get { return isSupportTrueColor; }

            set
            {
                isSupportTrueColor = value;
                OnPropertyChanged("IsSupportTrueColor");
            }
        }
        public bool IsSupportTouchPad
        {

            get { return isSupportTouchPad; }

            set
            {
                isSupportTouchPad = value;
                OnPropertyChanged("IsSupportTouchPad");
            }
        }

        public bool IsSupportLight
        {

            get { return isSupportLight; }

            set
            {
                isSupportLight = value;
                OnPropertyChanged("IsSupportLight");
            }
        }
        public bool IsSupportGameSummary
        {

            get { return isSupportGameSummary; }

            set
            {
                isSupportGameSummary = value;
                OnPropertyChanged("IsSupportGameSummary");
            }
        }
        public bool IsSupportVoiceCommand
        {

            get { return isSupportVoiceCommand; }

            set
            {
                isSupportVoiceCommand = value;
                OnPropertyChanged("IsSupportVoiceCommand");
            }
        }

        public bool IsDark
        {
            // Reads the isDark field declared further down, which starts true; ChengeUI_Color does
            // not change it.
            get { return isDark; }

            set
            {
                isDark = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion
        public UC_NewGamingItem()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the XAML elements exist when the current UI
            // language is applied to this control.
            ChangeToSelectedLanguage(GetCurrentUILanguageResourceName(), this);
            uxApplyCB.Click += UxApplyCB_Click;





        }

        private void UxApplyCB_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 設定能用的功能
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="shiftMode"></param>
        /// <param name="colorRGB"></param>
        /// <param name="nahMode"></param>
        /// <param name="frameRateLimit"></param>
        /// <param name="apply"></param>
        /// <param name="light"></param>
        public void SetDetalFunction(Boolean sys, Boolean shiftMode, Boolean colorRGB, Boolean nahMode, Boolean frameRateLimit, Boolean apply, Boolean light)
        {
            // Writes fields directly, so neither OnPropertiesEvenChange nor PropertyChanged fires
            // while stored state is loaded. Touch pad, misty light, summary and voice are left
            // unchanged.
            system_Opt = sys;
            shift = shiftMode;
            colorMode = colorRGB;
            obnenexMode = nahMode;
            frameRateLimit_OnOff = frameRateLimit;
            isApply = apply;
            ligth_OnOff = light;
        }

        /// <summary>
        /// UC內部數值
        /// </summary>
        /// <param name="sys"></param>
        /// <param name="trueColor"></param>
        /// <param name="nahMode"></param>
        /// <param name="touch_Pad"></param>
        /// <param name="Mystic"></param>
        /// <param name="Highlight"></param>
        /// <param name="VoiceCommand"></param>
        /// <param name="apply"></param>
        public void SetDetalValue(Boolean sys, Boolean trueColor, Boolean nahMode, Boolean touch_Pad, Boolean Mystic, Boolean Highlight, Boolean VoiceCommand, Boolean apply)
        {
            // Like SetDetalFunction, this skips the setters and their events, but it fills a
            // different set: shift, frame rate limit and light stay unchanged, while touch pad,
            // misty light, summary and voice are set. Example: a call whose first two arguments
            // are true and false sets system_Opt to true and colorMode to false with no event
            // raised.
            system_Opt = sys;
            colorMode = trueColor;
            obnenexMode = nahMode;
            touchPad = touch_Pad;
            mistyLight = Mystic;
            summory = Highlight;
            voice = VoiceCommand;
            isApply = apply;

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes null as the item, so handlers must check the second argument before using it.
            OnPropertiesEvenChange(name_Game, null);


        }


        bool isDark = true;
        /// <summary>
        /// 更新字體顏色
        /// </summary>
        /// <param name="isDark"></param>
        public void ChengeUI_Color(bool isDark)
        {
            // The parameter hides the isDark field, so the field and IsDark keep their old value;
            // only the flag and this control are passed to ChangeUI_Color.
            ChangeUI_Color(isDark, this);


        }
    }
}
