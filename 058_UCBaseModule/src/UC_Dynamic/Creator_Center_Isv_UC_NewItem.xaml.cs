/*
 * Code-behind for a compact ISV item that shows its name in a text block and a tooltip and can
 * replay two storyboards. It raises PropertyChanged only for Isv_Name; the other setters change
 * the visuals directly. The constructor loads the XAML, looks up both storyboards from resources
 * and applies the DataCenter theme.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media.Animation;
namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for Creator_Center_Isv_UC_NewItem.xaml
    /// </summary>
    public partial class Creator_Center_Isv_UC_NewItem : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never meets a null delegate.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                // The notification fires before the text and accessible names change, so a handler
                // that reads those elements still sees the old name.
                OnPropertyChanged("Isv_Name");
                uxToolTipTB.Text = value;
                uxToolTB.Text = value;

                System.Windows.Automation.AutomationProperties.SetName(uxHDDToolTip, value);
                System.Windows.Automation.AutomationProperties.SetName(this, value);
            }
        }

        private bool isCanControl;
        private ImageBrush iCON_Path;
        private string isv_Name;
        private Storyboard sb1;
        private Storyboard sb2;

        public Creator_Center_Isv_UC_NewItem()
        {
            InitializeComponent();
            // Assigned to the field, not the property, so no notification fires and the text
            // blocks keep their XAML content until Isv_Name is set.
            isv_Name = "undefined";

            // FindResource throws if a key is missing, and the as cast leaves a field null if the
            // resource is not a Storyboard. ReStoryboard needs both lookups to have succeeded.
            sb1 = this.FindResource("Storyboard1") as Storyboard;
            sb2 = this.FindResource("Storyboard3") as Storyboard;

            ChengeUI_Color(DataCenter.IsDark);
        }

        public void ReStoryboard()
        {
            // Starts Storyboard1 and Storyboard3 together on this control.
            sb1.Begin();
            sb2.Begin();
        }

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

        public bool IsCanControl
        {
            get { return isCanControl; }
            set
            {
                isCanControl = value;
                // A controllable item hides uxLeftRect and shows the tooltip element; any other
                // item does the opposite.
                if (isCanControl)
                {
                    uxLeftRect.Visibility = Visibility.Collapsed;
                    uxHDDToolTip.Visibility = Visibility.Visible;
                }
                else
                {
                    uxLeftRect.Visibility = Visibility.Visible;
                    uxHDDToolTip.Visibility = Visibility.Collapsed;
                }
            }
        }


        #region 修改主題


        private bool uc_isDark = true;/*false: Light, true: Dark */
        private bool isDark = true;/*false: Light, true: Dark */
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }

        /// <summary>
        /// The parameter hides the isDark field, which stays unchanged here.
        /// </summary>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
        }
        #endregion

    }
}
