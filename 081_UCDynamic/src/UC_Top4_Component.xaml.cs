/*
 * A button that opens one top-4 entry's link. The constructor keeps the _stTop4 record, shows its
 * title as the button content and stores a Uri built from its image path, relative or absolute, in
 * the button's Tag. A click first reports the action through the shared command buffer in
 * DataCenter and CS_CommonAPI.C_Client, then opens the record's url with the system handler.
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
    /// UC_Top4_Component.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Top4_Component : UserControl
    {
        public cs_Struct._stTop4 _top4;
        public UC_Top4_Component(cs_Struct._stTop4 data)
        {
            InitializeComponent();
            string _top4ImagePath = data.ImagePath;
            _top4 = data;
            _btnTop4.Tag = new System.Uri((_top4ImagePath), UriKind.RelativeOrAbsolute);
            _btnTop4.Content = data.title;
        }
        private void _btnTop4_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The action name is written after the first 8 bytes of the shared buffer, which
                // Array.Resize keeps. The page is opened even when sending throws.
                byte[] actionBytes = Encoding.UTF8.GetBytes("Service_Troubleshooting_After_Sales_Service_Click_Button_" + _top4.UniqueId);
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + actionBytes.Length);
                Array.Copy(actionBytes, 0, DataCenter.CMD_ActionData, 8, actionBytes.Length);
                try
                {
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
                catch
                {
                }

                // Any failure here, such as an empty url or one that cannot be opened, is
                // swallowed by the outer catch.
                System.Diagnostics.Process.Start((_top4.url));
            }
            catch
            {
            }
        }
    }
}
