/*
 * Declares plain data classes with only auto-properties and no behaviour: SDK switches and
 * commands, network details for Hue and Nanoleaf devices, and lighting event descriptions. The
 * event classes nest: LightObjEx holds a LightKeeperOption and a string-keyed dictionary of
 * LightEventEx, and each of those holds a LightEventType and a VFXInfo with nested color lists.
 * Under Newtonsoft.Json's default settings each property name becomes the JSON key exactly as
 * written, so renaming any property changes the key it reads or writes.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    public partial class ProfileFunction
    {

    }

    #region RGB Information
    /// <summary>
    /// Holds one switch; a new instance starts with isenablesdk false until it is set or read in.
    /// </summary>
    public class SettingSDK
    {
        public bool isenablesdk { get; set; }
    }
    /// <summary>
    /// Collects motherboard and RGB device command values in one object. Numeric fields start at 0
    /// and flags at false, while imode_size and dicphilips_select_side stay null until assigned, so
    /// readers must check them before use.
    /// </summary>
    public class CommandSDK
    {
        public int ibrightness { get; set; } //MotherBoard
        public string smode_select { get; set; } //MotherBoard
        public List<int> imode_size { get; set; } //MotherBoard
        public int imode_music { get; set; } //MotherBoard

        public int isstart_discover { get; set; } //RGBDeviceSDK
        public int ihue_select { get; set; } //RGBDeviceSDK
        public int ihue_remove { get; set; } //RGBDeviceSDK
        public int inanoleaf_select { get; set; } //RGBDeviceSDK
        public int inanoleaf_remove { get; set; } //RGBDeviceSDK
        public bool isstart_philips_connect { get; set; } //RGBDeviceSDK
        public bool isstart_nanoleaf_connect { get; set; } //RGBDeviceSDK
        public int iphilips_connect_message { get; set; } //RGBDeviceSDK
        public int inanoleaf_connect_message { get; set; } //RGBDeviceSDK
        /// <summary>
        /// Maps a string key to an int; nothing here limits which keys or values are allowed.
        /// </summary>
        public Dictionary<string, int> dicphilips_select_side { get; set; } //RGBDeviceSDK
        public int iphilips_select_index { get; set; } //RGBDeviceSDK
        public int inanoleaf_rotation { get; set; } //RGBDeviceSDK

    }
    /// <summary>
    /// Describes one Hue device: its address, credentials and light count. The port is held as a
    /// string, so callers must parse it before using it as a number.
    /// </summary>
    public class HueInfo
    {
        public bool available { get; set; }
        public bool connection { get; set; }
        public string id { get; set; }
        public string host_name { get; set; }
        public string instance { get; set; }
        public string ipaddress_v4 { get; set; }
        public string ipaddress_v6 { get; set; }
        public string port { get; set; }
        public string client_key { get; set; }
        public string user_token { get; set; }
        public int num_lights { get; set; }
        /// <summary>
        /// Null until assigned; nothing here ties its length to num_lights.
        /// </summary>
        public List<int> left_right_side { get; set; }
        public bool save { get; set; }
    }
    /// <summary>
    /// Describes one Nanoleaf device with the same address and token fields as HueInfo, plus model,
    /// external address and layout values.
    /// </summary>
    public class NanoleafInfo
    {
        public bool available { get; set; }
        public bool connection { get; set; }
        public string id { get; set; }
        public string model { get; set; }
        public string host_name { get; set; }
        public string instance { get; set; }
        public bool fw_support { get; set; }
        public string ipaddress_v4 { get; set; }
        public string ipaddress_v6 { get; set; }
        public string port { get; set; }
        public string user_token { get; set; }
        public int num_lights { get; set; }
        public string ext_ipaddress_v4 { get; set; }
        public string ext_port { get; set; }
        public string ext_api_version { get; set; }
        public int x_offset { get; set; }
        public int y_offset { get; set; }
        /// <summary>
        /// Rotation is a double, while the two offsets above are whole numbers.
        /// </summary>
        public double degrees { get; set; }
        public bool save { get; set; }
    }
    #endregion

    #region LightKeeper Object to Json

    public class EventName
    {
        public string name { get; set; }
        public int percentage { get; set; }
    }

    public class DeviceEvent
    {
        public string mode { get; set; }
        public List<RGBKey> keycolors { get; set; }
        public List<StateBarInfo> statebarinfos { get; set; }
    }

    public class AllDeviceHotkey
    {
        public List<AllDeviceRGBKey> keycolors { get; set; }
    }
    public class StateBarInfo
    {
        public string name { get; set; }
        public string action { get; set; }
        public int percentage { get; set; }
        public RGBColor color { get; set; }
    }


    public class LightKeeperOption
    {
        public bool vfx_on { get; set; }
        public bool keyboard_mouse_input { get; set; }
        public int ibrightness { get; set; }
    }

    /// <summary>
    /// Groups lighting events under string keys; event_count is a separate field, and nothing here
    /// keeps it equal to the dictionary's size.
    /// </summary>
    public class LightObj
    {
        public string names { get; set; }
        public int event_count { get; set; }
        public Dictionary<string, LightEvent> events { get; set; }
    }

    public class LightEvent
    {
        public string name { get; set; }
        public string description { get; set; }
        public string eventname { get; set; }
        public LightEventType eventtype { get; set; }
    }

    /// <summary>
    /// Repeats LightObj's names, event_count and events fields and adds application identity and a
    /// LightKeeperOption.
    /// </summary>
    public class LightObjEx
    {
        public string application_name { get; set; }
        public string application_description { get; set; }
        public string application_token { get; set; }
        public int application_id { get; set; }
        public LightKeeperOption option { get; set; }

        public string names { get; set; }
        public int event_count { get; set; }
        public Dictionary<string, LightEventEx> events { get; set; }
    }

    /// <summary>
    /// Extends LightEvent's fields with a duration and one VFXInfo.
    /// </summary>
    public class LightEventEx
    {
        public string name { get; set; }
        public string description { get; set; }
        public string eventname { get; set; }
        public LightEventType eventtype { get; set; }
        public int duration { get; set; }

        public VFXInfo vfx_infos { get; set; }
    }

    /// <summary>
    /// Four independent flags; nothing here stops several from being true at once.
    /// </summary>
    public class LightEventType
    {
        public bool synchronize { get; set; }
        public bool startstop { get; set; }
        public bool trigger { get; set; }
        public bool device { get; set; }
    }

    public class VFXInfo
    {
        public uint type { get; set; }
        public uint vfx_id { get; set; }
        public string vfx_description { get; set; }
        public int percentage { get; set; }
        public int current_profile { get; set; }
        public int defatult_profile { get; set; }
        /// <summary>
        /// A list of color lists. Nothing here fixes how many inner lists there are or how long
        /// each one is, and colors_ambilight and colors_display follow the same shape.
        /// </summary>
        public List<List<RGBColor>> colors { get; set; }
        public List<List<RGBColor>> colors_ambilight { get; set; }
        public List<List<RGBColor>> colors_display { get; set; }
        public List<int> profiles { get; set; }
    }
    #endregion
}
