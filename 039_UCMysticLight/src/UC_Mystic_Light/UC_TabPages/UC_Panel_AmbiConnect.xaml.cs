using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CS_CommonAPI;

namespace UC_Mystic_Light.UC_TabPages
{
    /// <summary>
    /// The ambient-link tab's connection page: the state of the light bridges (Hue) and panels
    /// (Nanoleaf) that the ambient-link service keeps under "Ambi_HueInfos" and
    /// "Ambi_NanoleafInfos". The message lists are filled by the ambient window in the page's
    /// language, in this order: connected, discovering, found, press the bridge's button, connection
    /// failed, none found.
    /// </summary>
    public partial class UC_Panel_AmbiConnect : UserControl
    {
        public List<string> HueMessages = new List<string>();
        public List<string> NanoMessages = new List<string>();

        public UC_Panel_AmbiConnect()
        {
            InitializeComponent();
        }

        public void initial()
        {
            tbHue.Text = Message(HueMessages, State(MainData.GetRegKey("LED", "Ambi_HueInfos"), (HueInfo x) => x.available, (HueInfo x) => x.connection));
            tbNanoleaf.Text = Message(NanoMessages, State(MainData.GetRegKey("LED", "Ambi_NanoleafInfos"), (NanoleafInfo x) => x.available, (NanoleafInfo x) => x.connection));
        }

        /// <summary>
        /// The message index for the devices in Json (a dictionary of device infos): 0 when one is
        /// connected, 3 (press the button) when one is there but not connected, 5 when there is none.
        /// </summary>
        public static int State<T>(string Json, System.Func<T, bool> Available, System.Func<T, bool> Connected)
        {
            Dictionary<string, T> devices = null;
            if (!string.IsNullOrEmpty(Json) && Json != "{}")
            {
                try
                {
                    devices = EX_JSON.JSONDeSerializer<Dictionary<string, T>>(Json);
                }
                catch (System.Exception)
                {
                    devices = null;
                }
            }
            if (devices == null || devices.Count == 0)
                return 5;
            if (devices.Values.Any(Connected))
                return 0;
            return devices.Values.Any(Available) ? 3 : 5;
        }

        private static string Message(List<string> Messages, int Index)
        {
            return Index < Messages.Count ? Messages[Index] : "";
        }
    }
}
