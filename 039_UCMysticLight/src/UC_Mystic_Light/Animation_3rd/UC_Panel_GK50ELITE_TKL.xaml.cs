using System.Windows;
using System.Windows.Controls;
using UC_Mystic_Light;
using System.Windows.Media.Animation;
using System.Web.Script.Serialization;
using System.Management;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// Interaction logic for UC_Panel_GK50ELITE_TKL.xaml
    /// </summary>
    public partial class UC_Panel_GK50ELITE_TKL : UserControl
    {
        /// <summary>
        /// Not set in the constructor, so this starts null and bCustSel starts false.
        /// </summary>
        private Style StyleResource;
        bool bCustSel;


        // Another version of the constructor; the one in UC_Panel_GK50ELITE_TKL.StyleEffect.cs (which loads the pictures) is built.
#if OTHER_VERSION
        public UC_Panel_GK50ELITE_TKL()
        {
            // InitializeComponent loads the XAML and creates the named elements, so any code using
            // those elements must come after this call.
            this.InitializeComponent();
        }
#endif
    }
}
