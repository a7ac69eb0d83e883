/*
 * Defines a user control whose left mouse press drags whichever application window is active. It
 * holds the display language ID and three resource dictionaries. Its load, unload, start, stop and
 * release hooks carry no work.
 */
namespace UC_Dynamic
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DataCenter;

    public partial class NorraNor_TestCreate : UserControl
    {
        /// <summary>
        /// Read once from PlatformInfo when the control is constructed, so later language changes
        /// are not reflected.
        /// </summary>
        public uint iSystemDefaultLangID = PlatformInfo.DisplayLCID;
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();
        public ResourceDictionary resCustomStyleDictionary = new ResourceDictionary();
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        public NorraNor_TestCreate()
        {
            this.InitializeComponent();
        }

        void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // SingleOrDefault gives null when no window is active, and the press is ignored. It
            // would throw if more than one were active.
            Window win = (from x in Application.Current.Windows.OfType<Window>() where x.IsActive select x).SingleOrDefault();
            if (win == null)
                return;
            // DragMove needs the left button held, which holds because this runs from the
            // left-button-down event.
            win.DragMove();
        }
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #region Start/Stop Content
        public void StartContent()
        {
        }
        public void StopContent()
        {
        }
        public void Release()
        {
        }
        #endregion
    }
}
