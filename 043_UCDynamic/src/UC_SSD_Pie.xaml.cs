/*
 * A pie gauge that shows either a percentage or a temperature. Each update scales the input to a 0
 * to 360 value for _progress, copies this control's Tag onto _progress, and writes the raw number
 * to _text_value. UI_CTemp and UI_FTemp set the unit and hide Used, and Update_Value makes Used
 * visible again.
 */
using System.Windows;
using System.Windows.Controls;
using ixleRex;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_SSD_Pie.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SSD_Pie : UserControl
    {
        public UC_SSD_Pie()
        {
            InitializeComponent();
        }
        public void Update_Value(int i)
        {
            Used.Visibility = Visibility.Visible;
            // Integer math truncates the result, so 45 gives 45*360/100 = 162.
            int temp =  i * 360 / 100;
            _progress.Value = temp;
            _progress.Tag = this.Tag;
            _text_value.Text =i.ToString();
        }
        public void Update_CTempValue(int i)
        {
            // -1000 marks a missing reading: the text shows "N/A", the arc is emptied and Tag is
            // left as it was.
            if( i== -1000)
            {
                _text_value.Text = "N/A";
                _progress.Value = 0;
                return;

            }

            int temp = i * 360 / 100;
            _progress.Value = temp;
            _progress.Tag = this.Tag;
            _text_value.Text = i.ToString();
        }
        public void Update_FTempValue(int i)
        {
            if (i == -1000)
            {
                _progress.Value = 0;
                _text_value.Text = "N/A";
                return;
            }
            // The value is turned into Celsius before scaling, so the arc matches the Celsius
            // gauge: 122°F gives 90*5/9 = 50, then 180. The text still shows the Fahrenheit
            // number.
            int temp = ((i - 32) * 5 / 9 )*360 / 100;
            _progress.Value = temp;
            _progress.Tag = this.Tag;
            _text_value.Text = i.ToString();
        }
        public void UI_CTemp()
        {
            Unit.Text = "°" + "C";
            Used.Visibility = Visibility.Hidden ;

        }
        public void UI_FTemp()
        {
            Unit.Text = "°" + "F";
            Used.Visibility = Visibility.Hidden ;
        }
    }
}
