/*
 * Sets up the shell control that hosts the application's entry screen. The constructor first
 * merges three resource dictionaries into this control's resources: language strings chosen by
 * display LCID, custom styles chosen by the same ID, and an image set chosen by
 * DataCenter.PlatformInfo.UI_Platform. It then creates one of two entry-interface controls,
 * depending on DataCenter.bCFOS, and adds it to cv_MainWindow. Loading and unloading the control
 * start and stop that hosted control's AppTimer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;


namespace UC_Dynamic
{
    /// <summary>
    /// AlroDexMainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class AlroDexMainWindow : UserControl
    {
        public UC_EntryInterface_cfos _UC_EntryInterface_cfos = null;
        public UC_EntryInterface _UC_EnterInterface = null;

        /// <summary>
        /// Starts as the display LCID and becomes 1033 when the language fallback is taken, so the
        /// custom-style lookup below follows whichever language file actually loaded.
        /// </summary>
        public uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        public static string sStyleKind = "Gaming";

        public AlroDexMainWindow()
        {
            InitializeComponent();

            try
            {
                // For example, an LCID of 1028 resolves to Resources/Langs/1028.xaml. If setting
                // Source throws, the code falls back to 1033.xaml.
                resLanguageDictionary.Source = new Uri(String.Format("pack://application:,,,/ALRODEX Manager;Component/Resources/Langs/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    resLanguageDictionary.Source = new Uri(String.Format("pack://application:,,,/ALRODEX Manager;Component/Resources/Langs/1033.xaml"), UriKind.RelativeOrAbsolute);
                    iSystemDefaultLangID = 1033;
                }
                catch (Exception)
                {

                }
            }

            // The dictionary is merged only when one of the attempts left a Source set, so a
            // failed load adds nothing.
            if (resLanguageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resLanguageDictionary);
            }

            try
            {
                // Uses iSystemDefaultLangID after the language fallback above, so a missing
                // language file also moves the style lookup to 1033.xaml.
                resCustomStyleDictionary.Source = new Uri(String.Format("pack://application:,,,/ALRODEX Manager;Component/Resources/Custom/{0}.xaml", iSystemDefaultLangID), UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
                try
                {
                    resCustomStyleDictionary.Source = new Uri(String.Format("pack://application:,,,/ALRODEX Manager;Component/Resources/Custom/1033.xaml"), UriKind.RelativeOrAbsolute);
                }
                catch (Exception)
                {
                    
                }
            }

            if (resCustomStyleDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resCustomStyleDictionary);
            }

            try
            {
                // UI_Platform values 1 to 4 each select an image set. Any other value leaves
                // Source null, so no image dictionary is merged.
                if (DataCenter.PlatformInfo.UI_Platform == 1)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/GamingImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/EVA_Dark.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    resImageDictionary.Source = new Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/EVA_Light.xaml", UriKind.RelativeOrAbsolute);
                }
            }
            catch (Exception)
            {
                // If loading the selected image set throws, the Prestige image set is loaded
                // instead.
                resImageDictionary.Source = new Uri("pack://application:,,,/ALRODEX Manager;Component/Resources/Img/PrestigeImage.xaml", UriKind.RelativeOrAbsolute);
            }

            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }

            // Runs after all dictionaries are merged, so they are already in this control's
            // resources when the child is constructed. Exactly one of the two fields ends up
            // non-null, and other controls test DataCenter.bCFOS to know which one to use.
            if (DataCenter.bCFOS)
            {
                _UC_EntryInterface_cfos = new UC_EntryInterface_cfos(this);
                cv_MainWindow.Children.Add(_UC_EntryInterface_cfos);
            }
            else
            {
                _UC_EnterInterface = new UC_EntryInterface(this);
                cv_MainWindow.Children.Add(_UC_EnterInterface);
            }
        }       

        
        /// <summary>
        /// Pressing the left button anywhere on the control drags the currently active window.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }

        /// <summary>
        /// Starts the timer of whichever entry interface the constructor created. The cfos variant
        /// is checked first.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_UC_EntryInterface_cfos != null)
            {
                _UC_EntryInterface_cfos.AppTimer.Enabled = true;
            }
            else
            {
                if (_UC_EnterInterface != null)
                {
                    _UC_EnterInterface.AppTimer.Enabled = true;   
                }
            }
        }

        /// <summary>
        /// Mirrors Loaded: it stops the hosted interface's timer, then calls StopContent on it.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_UC_EntryInterface_cfos != null)
            {
                _UC_EntryInterface_cfos.AppTimer.Enabled = false;
                _UC_EntryInterface_cfos.StopContent();
            }
            else
            {
                if (_UC_EnterInterface != null)
                {
                    _UC_EnterInterface.AppTimer.Enabled = false;
                    _UC_EnterInterface.StopContent();
                }
            }
                
        }

    }
}
