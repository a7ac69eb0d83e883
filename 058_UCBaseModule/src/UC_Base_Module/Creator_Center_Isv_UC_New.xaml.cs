/*
 * Shows one list row with a name, an icon and two overlay grids that are shown or hidden through
 * the IsUserPrioirty and IsDelPrioirty flags. The name setter also feeds the UI Automation names
 * of the detail and delete controls. The constructor colours the row from the shared
 * DataCenter.IsDark value, and later theme changes need an explicit ChengeUI_Color or
 * ChengeUI_NORDEVEX_Color call.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Base_Module
{
    /// <summary>
    /// Creator_Center_Isv_UC_New.xaml 的互動邏輯
    /// </summary>
    public partial class Creator_Center_Isv_UC_New : UserControl
    {
        public bool DefaultISV = true;
        bool uc_isDark = true;
        private bool isDark = true;
        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                uxisv_NameTB.Text = isv_Name;
                // UI Automation
                AutomationProperties.SetName(uxDetailBtn, value);
                // The prefix is joined to the name with no separator, so the delete control gets
                // an automation name distinct from the detail button.
                AutomationProperties.SetName(uxDelRadio, "Delate" + value);
            }
        }
        public override string ToString()
        {
            // The trailing space is always appended, so a null name gives just " ".
            return Isv_Name + " ";
        }
        public bool IsUserPrioirty
        {
            get { return isUserPrioirty; }
            set
            {
                // true shows the user overlay and dims the name and icon to 30% opacity. false
                // hides it with Hidden, which keeps its layout space so the row does not change
                // size, and restores full opacity.
                if (value)
                {
                    uxUserGrid.Visibility = Visibility.Visible;
                    uxisv_NameTB.Opacity = 0.3;
                    Game_ICON.Opacity = 0.3;
                }
                else
                {
                    uxUserGrid.Visibility = Visibility.Hidden;
                    uxisv_NameTB.Opacity = 1;
                    Game_ICON.Opacity = 1;
                }
                isUserPrioirty = value;
            }
        }
        public bool IsDelPrioirty
        {
            get { return isDelPrioirty; }
            set
            {
                if (value)
                {
                    uxDelGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    uxDelGrid.Visibility = Visibility.Hidden;
                }
                isDelPrioirty = value;
            }
        }
        /// <summary>
        /// Only stores the flag; it does not recolour anything.
        /// </summary>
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
            // The parameter shadows the isDark field, and this call leaves IsDark unchanged.
            C_Localization.ChangeUI_Color(isDark, this);
        }
        public void ChengeUI_NORDEVEX_Color(bool isDark)
        {
            C_Localization.ChangeUI_NORDEVEX_Color(isDark, this);
        }
        public Creator_Center_Isv_UC_New()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the elements to recolour already exist.
            ChengeUI_Color(DataCenter.IsDark);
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
        private string isv_Name;
        private bool isUserPrioirty;
        private bool isDelPrioirty;
        public bool IsDefaultISV;
    }
}
