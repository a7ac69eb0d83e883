/*
 * A panel for picking one of four directions with radio buttons, keeping the pick as pending until
 * Save commits it. Callers set CurrentDirection and call initial to check the matching button.
 * Save copies the pending value and sets bSave, Cancel clears bSave, and both ask a main window to
 * close the panel.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_DirectionSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_DirectionSetting : UserControl
    {
        /// <summary>
        /// Committed direction code: 0 right, 1 up, 2 left, 3 down, the same mapping used by
        /// initial and the Checked handlers.
        /// </summary>
        public int CurrentDirection = 0;
        public bool bSave = false;
        /// <summary>
        /// Written by the Checked handlers and copied to CurrentDirection only on Save, so Cancel
        /// leaves the committed value unchanged.
        /// </summary>
        private int TempDirection = 0;

        public UC_Panel_DirectionSetting()
        {
            InitializeComponent();
        }

        public void initial()
        {
            switch (CurrentDirection)
            {
                case 0: rdbDireRight.IsChecked = true; break;
                case 1: rdbDireUp.IsChecked = true; break;
                case 2: rdbDireLeft.IsChecked = true; break;
                case 3: rdbDireDown.IsChecked = true; break;
                // Codes outside 0–3 fall back to Right; for example, 7 checks rdbDireRight.
                default: rdbDireRight.IsChecked = true; break;
            }
        }
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            CurrentDirection = TempDirection;
            bSave = true;
            // main_window is closed if it is set, main_window_s only when main_window is null, and
            // nothing is closed when both are null.
            if (MainData.main_window != null)
            {
                MainData.main_window.Direction_Close();
            }
            else
            {
                if (MainData.main_window_s != null)
                {
                    MainData.main_window_s.Direction_Close();
                }
            }
         }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            bSave = false;

            if(MainData.main_window!=null)
            {
                MainData.main_window.Direction_Close();
            }
            else
            {
                if (MainData.main_window_s != null)
                {
                    MainData.main_window_s.Direction_Close();
                }
            }
        }

        private void RdbDireRight_Checked(object sender, RoutedEventArgs e)
        {
                TempDirection = 0;
        }

        private void RdbDireUp_Checked(object sender, RoutedEventArgs e)
        {
                TempDirection = 1;
        }

        private void RdbDireLeft_Checked(object sender, RoutedEventArgs e)
        {
                TempDirection = 2;
        }

        private void RdbDireDown_Checked(object sender, RoutedEventArgs e)
        {
            TempDirection = 3;
        }
    }
}
