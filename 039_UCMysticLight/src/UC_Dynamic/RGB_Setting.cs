/*
 * Two property-only classes: one holds a single enable flag and the other holds a set of lighting
 * command values. They contain no logic, so the code that reads or writes them decides what each
 * field means.
 */
using System.Collections.Generic;

namespace UC_Dynamic
{
    public class SettingSDK
    {
        public bool isenablesdk { get; set; }
    }

    public class CommandSDK
    {
        public int ibrightness { get; set; }
        public string smode_select { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until something assigns a list.
        /// </summary>
        public List<int> imode_size { get; set; }
        public int imode_music { get; set; }
        public int isstart_discover { get; set; }
        public int ihue_select { get; set; }
        public int ihue_remove { get; set; }
        public int inanoleaf_select { get; set; }
        public int inanoleaf_remove { get; set; }
        public bool isstart_philips_connect { get; set; }
        public bool isstart_nanoleaf_connect { get; set; }
        public int iphilips_connect_message { get; set; }
        public int inanoleaf_connect_message { get; set; }
        public Dictionary<string, int> dicphilips_select_side { get; set; }
        public int iphilips_select_index { get; set; }
        public int inanoleaf_rotation { get; set; }
    }
}
