namespace UC_Coreliquid
{
    public class UC_Pop_MessageBox : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.Image img_icon;
        internal System.Windows.Controls.TextBlock tb_Message;
        internal System.Windows.Controls.Button bt_OK;
        public UC_Pop_MessageBox()
        {
            InitializeComponent();
        }
        private void Bt_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if(DataCenter.main_window != null)
            {
                DataCenter.main_window.PopMessage.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.PopMessage.Visibility = System.Windows.Visibility.Hidden;
            }
            this.Visibility =  System.Windows.Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            var resourceLocater = new System.Uri("/UC_Coreliquid;component/uc_pop_messagebox.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                this.img_icon = ((System.Windows.Controls.Image)(target));
                return;
            case 2:
                this.tb_Message = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 3:
                this.bt_OK = ((System.Windows.Controls.Button)(target));

#line 81 "..\..\UC_pop_MessageBox.xaml"
                this.bt_OK.Click += new System.Windows.RoutedEventHandler(this.Bt_OK_Click);

#line default
#line hidden
                return;
            }
            this._contentLoaded = true;
        }
    }
}
