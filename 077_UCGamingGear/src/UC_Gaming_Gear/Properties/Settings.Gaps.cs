namespace UC_Gaming_Gear.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>Which DualShock 4 the gamepad page emulates; 0 until the user picks one.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Emulation_DS4_Type
        {
            get { return ((int)(this["Emulation_DS4_Type"])); }
            set { this["Emulation_DS4_Type"] = value; }
        }
    }
}
