/*
 * Code-behind for a panel that only loads its XAML layout through InitializeComponent and adds no
 * fields, methods or lighting logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;

using ControlzEx;

using System.Windows.Resources;
using System.ServiceModel.Syndication;

using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Management;

using System.Web.Script.Serialization;
using MS.WindowsAPICodePack.Internal;
using DeviceLED;


namespace UC_Dynamic.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_SLI1.xaml
    /// </summary>
    public partial class UC_Panel_SLI1 : System.Windows.Controls.UserControl
    { 
        public UC_Panel_SLI1()
        {
            this.InitializeComponent();
        }
    }
}
