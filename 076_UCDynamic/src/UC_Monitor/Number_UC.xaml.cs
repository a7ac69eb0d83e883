/*
 * Shows a number from 0 to 100 by toggling image visibility: one image per digit in a tens grid
 * and a units grid, plus a separate hundred image.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace UC_Monitor
{
    public partial class Number_UC : System.Windows.Controls.UserControl , INotifyPropertyChanged
    {
        private int _numberValue;
        protected virtual void OnPropertyChanged(string prop)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        public int NumberValue
        {
            get
            {
                return _numberValue;
            }
            set
            {
                _numberValue = value;

                // Updates are queued on the control's dispatcher, so the setter can be called from
                // any thread; the lambda uses the captured value rather than the field.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Collapse every digit image first so only the newly chosen one in each grid
                    // stays visible.
                    foreach (var item in this.uxTensGrid.Children)
                    {
                        (item as System.Windows.Controls.Image).Visibility = Visibility.Collapsed;

                    }

                    foreach (var item in this.uxDigitsGrid.Children)
                    {
                        (item as System.Windows.Controls.Image).Visibility = Visibility.Collapsed;

                    }
                    // For 100, the hundred image and a zero in both grids are shown.
                    if (value == 100)
                    {
                        this.uxHundredImg.Visibility = Visibility.Visible;
                        this.uxTensGrid.Visibility = Visibility.Visible;
                        changeDigitsValue(0);
                        changeTensValue(0);
                        return;
                    }
                    else
                    {
                        this.uxHundredImg.Visibility = Visibility.Collapsed;
                    }
                    // For 47, digits is 7 and tis is 4; for 5, tis is 0, so the tens grid is
                    // hidden rather than showing a leading zero.
                    var digits = value % 10;
                    changeDigitsValue(digits);

                    var tis = value / 10;
                    
                    if (tis == 0)
                    {
                        this.uxTensGrid.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.uxTensGrid.Visibility = Visibility.Visible;
                        changeTensValue(tis);
                    }
                }));

            }
        }
        /// <summary>
        /// Picks the child by position, so the grid must hold ten images ordered 0 to 9.
        /// </summary>
        private void changeDigitsValue(int index)
        {


            (this.uxDigitsGrid.Children[index] as System.Windows.Controls.Image).Visibility = Visibility.Visible;
        }
        private void changeTensValue(int index)
        {
            (this.uxTensGrid.Children[index] as System.Windows.Controls.Image).Visibility = Visibility.Visible;
        }
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public Number_UC()
        {
            InitializeComponent();
        }
    }
}
