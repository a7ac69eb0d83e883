/*
 * Hosts the weather alarm panel; the constructor only loads its XAML layout, and the class holds
 * no state or logic.
 */
using Newtonsoft.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_WeatherAlarm : UserControl
    {

        #region Member variables

        #endregion

        #region Constructor

        public UC_Panel_WeatherAlarm()
        {
            InitializeComponent();
        }




        #endregion

    }
}
