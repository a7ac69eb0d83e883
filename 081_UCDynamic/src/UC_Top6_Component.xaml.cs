/*
 * A button that opens one top-6 support-article link and is built like the top-4 button. The
 * constructor shows the record's title and puts in the button's Tag a Uri for an image path looked
 * up in DataCenter._stTop6, not the path on the record itself. A click reports the action through
 * the shared command buffer, then opens the record's url.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Runtime.Serialization.Json;
using System.Diagnostics;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Top6_Component.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Top6_Component : UserControl
    {
        public cs_Struct._stTop6 _top6;

        public UC_Top6_Component(cs_Struct._stTop6 data)
        {
            InitializeComponent();
            
            _top6 = data;
            // UniqueId is used as a 1-based position, so a value of 3 reads element 2. A value
            // outside the array's range throws from the constructor.
            string _top6ImagePath = DataCenter._stTop6[data.UniqueId - 1].ImagePath;
             btn_Top6.Tag = new System.Uri((_top6ImagePath), UriKind.RelativeOrAbsolute);
            btn_Top6.Content = data.title;

        }
        private void Btn_Top6_Click(object sender, RoutedEventArgs e)
        {
            //先執行動作後再進相應介面
            try
            {
                // Same report as the top-4 buttons with a different prefix. The link opens even if
                // sending the report throws.
                byte[] actionBytes = Encoding.UTF8.GetBytes("Service_Troubleshooting_Support_Article_Click_Button_" + _top6.UniqueId);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + actionBytes.Length);
                Array.Copy(actionBytes, 0, DataCenter.CMD_ActionData, 8, actionBytes.Length);
                try
                {
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
                catch
                {
                }

                System.Diagnostics.Process.Start((_top6.url));
            }
            catch
            {
            }
        }
    }
}
