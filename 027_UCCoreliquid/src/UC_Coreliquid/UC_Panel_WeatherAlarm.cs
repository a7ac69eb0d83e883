namespace UC_Coreliquid
{
    public class UC_Panel_WeatherAlarm : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.Button Button_Cancel;
        internal System.Windows.Controls.Button Button_Yes;
        public UC_Panel_WeatherAlarm()
        {
            InitializeComponent();
        }
        private bool _contentLoaded;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            var resourceLocater = new System.Uri("/UC_Coreliquid;component/uc_panel_weatheralarm.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.Button_Cancel = ((System.Windows.Controls.Button)(target));
                return;
            case 2:
                this.Button_Yes = ((System.Windows.Controls.Button)(target));
                return;
            }
            this._contentLoaded = true;
        }
    }
}
