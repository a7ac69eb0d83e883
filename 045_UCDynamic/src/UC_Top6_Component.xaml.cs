/*
 * Builds a button for one top-six entry. On click, it writes the entry's id into the shared
 * command buffer, sends it, then opens the entry's url.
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
    /// UC_Top6_Component.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Top6_Component : UserControl
    {
        public _stTop6 _top6;
        public UC_Top6_Component(_stTop6 data)
        {
            InitializeComponent();

            _top6 = data;
            // The image path is read from DataCenter._stTop6 by the 1-based UniqueId, not from
            // data: id 1 reads element 0, and an id of 0 or past the end throws here.
            string path = DataCenter._stTop6[data.UniqueId - 1].ImagePath;
            btn_Top6.Tag = new Uri(path, UriKind.RelativeOrAbsolute);
            btn_Top6.Content = data.title;
        }

        private void Btn_Top6_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string action = "Troubleshooting_Support_Article_Click_Button_" + _top6.UniqueId;
                byte[] cmd_str_CMD = System.Text.Encoding.UTF8.GetBytes(action);
                // The layout matches the top-four button: the existing 8-byte prefix is kept and
                // the text follows it.
                Array.Resize(ref DataCenter.CMD_ActionData, 8 + cmd_str_CMD.Length);
                Array.Copy(cmd_str_CMD, 0, DataCenter.CMD_ActionData, 8, cmd_str_CMD.Length);
                try
                {
                    CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
                catch (Exception ex)
                {
                    // A failed send is only written to debug output, and the url is still opened.
                    Debug.WriteLine(ex);
                }
                Process.Start(_top6.url);
            }
            catch
            {
            }
        }
    }
}
