namespace UC_Coreliquid
{
    public partial class UC_Panel_WeatherAlarm : System.Windows.Controls.UserControl
    {
        public UC_Panel_WeatherAlarm()
        {
            InitializeComponent();
        }
    }
}
