/*
 * Code-behind for an ISV list entry that shows a name and icon and switches between normal,
 * user-priority and delete states by toggling named grids. Setting Isv_Name updates the text and
 * the accessible names of the detail button and delete radio button. ToString returns the name so
 * the control reads as text wherever it is converted to a string. The constructor applies the
 * theme from DataCenter.IsDark once; later theme changes need an explicit ChengeUI_Color call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for Creator_Center_Isv_UC_New.xaml
    /// </summary>
    public partial class Creator_Center_Isv_UC_New : UserControl
    {


        public string Isv_Name
        {
            get { return isv_Name; }
            set
            {
                isv_Name = value;
                uxisv_NameTB.Text = isv_Name;

                System.Windows.Automation.AutomationProperties.SetName(uxDetailBtn, value);
                // The delete radio's accessible name is the name with the fixed prefix "Delate"
                // and no space, so the name Photos gives "DelatePhotos".
                System.Windows.Automation.AutomationProperties.SetName(uxDelRadio, "Delate" + value);


            }
        }

        public override string ToString()
        {
            // A null name yields just the single space, since string concatenation treats null as
            // empty.
            return Isv_Name + " ";
        }

        private ImageBrush iCON_Path;
        private string isv_Name;
        /// <summary>
        /// Plain flags with no effect inside this class; DefaultISV starts true and IsDefaultISV
        /// false.
        /// </summary>
        public bool IsDefaultISV;
        public bool DefaultISV = true;

       public Creator_Center_Isv_UC_New()
        {
            InitializeComponent();

            ChengeUI_Color(DataCenter.IsDark);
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

        public bool IsUserPrioirty
        {
            get { return isUserPrioirty; }
            set
            {
                    // The user-priority state shows uxUserGrid and dims the name and icon to 30%
                    // opacity; clearing it restores full opacity.
                    if (value)
                    {
                        uxUserGrid.Visibility = Visibility.Visible;
                        uxisv_NameTB.Opacity = 0.3;
                        Game_ICON.Opacity = 0.3;
                    }
                    else
                    {
                        uxUserGrid.Visibility = Visibility.Collapsed;
                        uxisv_NameTB.Opacity = 1;
                        Game_ICON.Opacity = 1;
                    }

                isUserPrioirty = value;
              
            }
        }

        /// <summary>
        /// Only shows or hides uxDelGrid; the name and icon keep their current opacity.
        /// </summary>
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
                    uxDelGrid.Visibility = Visibility.Collapsed;                    
                }

                isDelPrioirty = value;
            }
        }

        private bool isUserPrioirty;
        private bool isDelPrioirty;


        #region 修改主題


        private bool uc_isDark = true;/*false: Light, true: Dark */
        private bool isDark = true;/*false: Light, true: Dark */
        /// <summary>
        /// Only stores the value and does not repaint; ChengeUI_Color does the repainting.
        /// </summary>
        public bool IsDark
        {
            get { return isDark; }
            set { isDark = value; }
        }

        /// <summary>
        /// The parameter hides the isDark field, which this method leaves unchanged.
        /// </summary>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);

        }
        #endregion

    }
}
