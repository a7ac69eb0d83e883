/*
 * Shows one tile with a name and an icon, and reports changes to Isv_Name through
 * INotifyPropertyChanged. The name is copied into two text blocks and into automation names. The
 * constructor looks up two storyboards from resources, which ReStoryboard later restarts together.
 * IsCanControl switches between showing a left rectangle and showing the tooltip element.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Base_Module
{
    /// <summary>
    /// Creator_Center_Isv_UC_NewItem.xaml 的互動邏輯
    /// </summary>
    public partial class Creator_Center_Isv_UC_NewItem : UserControl,System.ComponentModel.INotifyPropertyChanged
    {

        bool uc_isDark = true;
        private bool isDark = true;
        protected virtual void OnPropertyChanged(string prop)
        {
            // PropertyChanged starts as an empty delegate, so this invoke works even with no
            // subscribers.
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                // The event is raised before the text blocks change, so a handler that reads the
                // UI still sees the old text. Only Isv_Name raises this event.
                OnPropertyChanged("Isv_Name");
                uxToolTipTB.Text = value;
                uxToolTB.Text = value;
                AutomationProperties.SetName(uxHDDToolTip, value);
                // Sets the automation name on the tile itself as well as on the tooltip element.
                AutomationProperties.SetName(this, value);
            }
        }
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }
        /// <summary>
        /// 度換UI顏色
        /// </summary>
        /// <param name="isDark"></param>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
        }
        public void ChengeUI_NORDEVEX_Color(bool isDark)
        {
            C_Localization.ChangeUI_NORDEVEX_Color(isDark, this);
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        public Creator_Center_Isv_UC_NewItem()
        {
            InitializeComponent();
            // Writes the field directly, so no PropertyChanged is raised and the text blocks keep
            // their XAML values until the setter runs.
            isv_Name = "undefined";
            // FindResource searches this control's resources and then up the tree, and throws when
            // the key is absent. The as cast gives null if the resource is not a Storyboard.
            sb1 = this.FindResource("Storyboard1") as Storyboard;
            sb2 = this.FindResource("Storyboard3") as Storyboard;
            ChengeUI_Color(DataCenter.IsDark);
        }
        public void ReStoryboard()
        {
            // Begin restarts each storyboard from its start, so calling this again replays both
            // animations together.
            sb1.Begin();
            sb2.Begin();
        }
        private ImageBrush iCON_Path;

        public ImageBrush ICON_Path
        {
            get { return iCON_Path; }
            set
            {
                iCON_Path = value;
                Game_ICON.Fill = value;

            }
        }
        public override string ToString()
        {
            return Isv_Name + " ";
        }
        private string isv_Name;
        private bool isCanControl;
        private Storyboard sb1, sb2;

        public bool IsCanControl
        {
            get { return isCanControl; }
            set
            {
                isCanControl = value;
                // After any set exactly one of the two elements is visible. The other is Hidden,
                // so the layout space stays reserved.
                if (isCanControl)
                {
                    uxLeftRect.Visibility = Visibility.Hidden;
                    uxHDDToolTip.Visibility = Visibility.Visible;
                }
                else
                {
                    uxLeftRect.Visibility = Visibility.Visible;
                    uxHDDToolTip.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
