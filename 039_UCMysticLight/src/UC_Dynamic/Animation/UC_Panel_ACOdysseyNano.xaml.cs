/*
 * Builds a WPF panel that is tied to one light object, found in the shared MainData list by
 * matching its application token when the panel is constructed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic.Animation
{
    /// <summary>
    /// UC_Panel_ACOdysseyNano.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ACOdysseyNano : UserControl
    {
        private Style StyleResource;

        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private Int32 SleepTime = 10;

        private string token = "";
        private int lightobj_index;

        public UC_Panel_ACOdysseyNano(string _token)
        {
            this.InitializeComponent();
            token = _token;
            // FindIndex gives -1 when no entry has this token, so any use of the index must handle
            // that case.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }
    }
}
