/*
 * Builds a button for one top-four entry. On click, it writes the entry's id into a shared command
 * buffer, sends that buffer, then opens the entry's url. The click handler reads _top4, which the
 * constructor sets.
 */
using static UC_Dynamic.cs_Struct;
using System;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Top4_Component.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Top4_Component : UserControl
    {
        public _stTop4 _top4;
        public UC_Top4_Component(_stTop4 data)
        {
            InitializeComponent();

            string path = data.ImagePath;
            _top4 = data;
            // The image location is stored in Tag as a Uri, which accepts a relative or absolute
            // form.
            _btnTop4.Tag = new Uri(path, UriKind.RelativeOrAbsolute);
            _btnTop4.Content = data.title;
        }

        private void _btnTop4_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string action = "Troubleshooting_After_Sales_Service_Click_Button_" + _top4.UniqueId;
                byte[] cmd_str_CMD = System.Text.Encoding.UTF8.GetBytes(action);
                // Array.Resize keeps the buffer's first 8 bytes and the action text is copied
                // after them. For UniqueId 3 the ASCII text is 50 bytes, so the buffer grows to
                // 58.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + cmd_str_CMD.Length);
                Array.Copy(cmd_str_CMD, 0, DataCenter.CMD_ActionData, 8, cmd_str_CMD.Length);
                try
                {
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
                catch
                {
                }
                // This runs even when SendData throws, and any exception from
                // Process.Start is swallowed, so a click can fail silently.
                Process.Start(_top4.url);
            }
            catch
            {
            }
        }
    }
}
