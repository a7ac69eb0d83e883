/*
 * Holds a static set of string constants. Each value is the exact text of its name, except
 * Crosshairt, whose value is "Crosshair". Code that uses a constant gets its value and never its
 * name, so the spellings below are what reaches that code.
 */
namespace UC_Base_Module
{
    //static class ComDef for com vlaues path
    static class ComDef
    {
        #region Application
        /// <summary>
        /// These are const, so the compiler copies each value into any code that uses it, and
        /// internal keeps them inside this assembly.
        /// </summary>
        internal const string Get = "Get";
        internal const string Set = "Set";
        internal const string IsSupport = "IsSupport";
        internal const string NotSupported = "NotSupported";
        internal const string Supported = "Supported";
        internal const string Obnenex = "Obnenex";
        internal const string WebCam = "WebCam";
        internal const string HDR = "HDR";
        internal const string QC3 = "QC3";
    	/// <summary>
    	/// QC3_s3s4 is a separate literal and is not built from QC3, so changing QC3 leaves it as
    	/// it is.
    	/// </summary>
    	internal const string QC3_s3s4 = "QC3_s3s4";
    	internal const string WinKey = "WinKey";
        internal const string SwitchFnWin = "SwitchFnWin";
        internal const string OD = "OD";
        internal const string USB_LED = "USB_LED";
    	internal const string Brightness_KB = "Brightness_KB";
    	internal const string Brightness_PB = "Brightness_PB";
    	/// <summary>
    	/// The value keeps the same spelling as the name, GraphicsSwithc, so renaming the member
    	/// does not change the string.
    	/// </summary>
    	internal const string GraphicsSwithc = "GraphicsSwithc";
        internal const string VGA_Type = "VGA_Type";
        internal const string VGA_BIOS_Status = "VGA_BIOS_Status";
        internal const string TouchPad = "TouchPad";
        internal const string StreamingHDR = "StreamingHDR";
        internal const string AutoHDR = "AutoHDR";
        internal const string Taillight = "Taillight";
        internal const string DisplayPowerSaverInit = "DisplayPowerSaverInit";
        /// <summary>
        /// The member is named Crosshairt but its value is "Crosshair", so code that uses it gets
        /// the shorter text.
        /// </summary>
        internal const string Crosshairt = "Crosshair";
        internal const string Backlight = "Backlight";
        internal const string HSR_Panel = "HSR_Panel";
        internal const string PowerCfg = "PowerCfg";
        internal const string LidAction = "LidAction";
        internal const string FanCheck = "FanCheck";
        internal const string GpuFanStatus = "GpuFanStatus";
        internal const string CpuFanStatus = "CpuFanStatus";
        /// <summary>
        /// FanResoult holds the text exactly as spelled.
        /// </summary>
        internal const string FanResoult = "FanResoult";
        internal const string BatteryBoost = "BatteryBoost";
        internal const string HDRswitch = "HDRswitch";
        internal const string HDRswitch_CheckProcess = "HDRswitch_CheckProcess";

        #endregion
    }
}
