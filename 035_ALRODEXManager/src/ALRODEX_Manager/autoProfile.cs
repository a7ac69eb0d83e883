namespace ALRODEX_Manager.Profile
{
    /// <summary>
    /// The built-in auto-set table the application page falls back to when LanManager_Profile.dat
    /// cannot be read: '@'-separated fields that line up by position (Name[i] with DSCP[i],
    /// TxLimit[i] and bSpeed[i]). It names no application, so the fallback table is empty.
    /// </summary>
    public class autoProfile
    {
        public string Name { get; set; } = "";
        public string DSCP { get; set; } = "";
        public string TxLimit { get; set; } = "";
        public string bSpeed { get; set; } = "";
    }
}
