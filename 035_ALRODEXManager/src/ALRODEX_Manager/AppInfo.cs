/*
 * Plain data holder for one application entry: name, path, two CalSpeed values, a DSCP number, the
 * bSpeed and bAutoSet flags and a throttle rate, with no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace ALRODEX_Manager
{
    public class AppInfo
    {
        public string AppName { get; set; }

        public string AppPath { get; set; }

        public double CalSpeed_tx { get; set; }
        public double CalSpeed_rx { get; set; }

        public int AppDSCP { get; set; }


        public bool bSpeed { get; set; }

        public ulong throttleRateActionBitsPerSecond { get; set; }

        public bool bAutoSet { get; set; }
    }
}
