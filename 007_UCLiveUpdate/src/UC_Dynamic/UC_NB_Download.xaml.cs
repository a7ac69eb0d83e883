/*
 * Code-behind for a download user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using NB_Support;
using static Define_States;



namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_NB_Download.xaml
    /// </summary>
    public partial class UC_NB_Download : UserControl
    {
        public UC_NB_Download()
        {
            InitializeComponent();            
        }
    }
}
