/*
 * Page code-behind that creates a MotionViewModel and makes it the data context for the page's
 * bindings.
 */
using UC_Gaming_Gear.PELRAVELGamePadModels;

namespace TELBELIO.PELRAVEL.NextGeneration.Demo.Views.Settings
{
    public partial class Motion : System.Windows.Controls.Page
    {
        private MotionViewModel ViewModel { get; set; }

        public Motion()
        {
            InitializeComponent();
            ViewModel = new MotionViewModel();
            DataContext = ViewModel;
        }
    }
}
