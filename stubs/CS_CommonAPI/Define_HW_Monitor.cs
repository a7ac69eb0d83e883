// Stand-in for the host SDK's Define_HW_Monitor: the hardware-monitor settings (on/off, select all,
// and one on/off status per monitored item).
using System.Collections.Generic;

namespace CS_CommonAPI
{
    public class Define_HW_Monitor
    {
        public bool IsEnabled;
        public bool SelectAll;
        public List<HW_MonitorItem> List_HW_MonitorItem = new List<HW_MonitorItem>();

        public class HW_MonitorItem
        {
            public string ItemName;
            public bool Status;
        }
    }
}
