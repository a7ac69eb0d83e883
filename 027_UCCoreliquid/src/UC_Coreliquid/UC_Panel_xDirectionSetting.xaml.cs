/*
 * Works as the same direction picker as the s variant: codes 0 down, 1 right, 2 up and 3 left are
 * held in TempDirection until Save copies them into CurrentDirection. It keeps the default button
 * styles. Save and Cancel change only CurrentDirection and bSave, leaving the panel's visibility
 * and any mask as they are.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    public partial class UC_Panel_xDirectionSetting : UserControl
    {
        public int CurrentDirection;
        public bool bSave = false; //--- 是否重新設定值
        private int TempDirection = 0;

        public UC_Panel_xDirectionSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any value other than 0, 2 or 3 checks the right button, so an unknown code is shown as
        /// right.
        /// </summary>
        public void initial()
        {
            switch (CurrentDirection)
            {
                case 2: rdbDireUp.IsChecked = true; break;
                case 3: rdbDireLeft.IsChecked = true; break;
                case 0: rdbDireDown.IsChecked = true; break;
                default: rdbDireRight.IsChecked = true; break;
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            CurrentDirection = TempDirection;
            bSave = true;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bSave = false;
        }

        private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 1;
        }

        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 2;
        }

        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 3;
        }

        private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 0;
        }
    }
}
