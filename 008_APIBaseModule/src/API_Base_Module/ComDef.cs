/*
 * Holds string constants used as keys, grouped as common function names plus two HDR switch keys.
 * The class has no methods and no state. Every value equals its identifier except Crosshairt,
 * whose value is "Crosshair".
 */
using System.Management;
using System.Security.Principal;

namespace API_Base_Module
{
    /// <summary>
    /// Static and internal, so the keys need no instance and can be reached only inside this
    /// assembly.
    /// </summary>
    internal static class ComDef
    {
        #region Common function
        internal const string Get = "Get";
        internal const string Set = "Set";
        internal const string IsSupport = "IsSupport";
        internal const string NotSupported = "NotSupported";
        internal const string Supported = "Supported";
        internal const string Obnenex = "Obnenex";
        internal const string WebCam = "WebCam";
        internal const string HDR = "HDR";
        internal const string QC3 = "QC3";
        internal const string QC3_s3s4 = "QC3_s3s4";
        internal const string WinKey = "WinKey";
        internal const string SwitchFnWin = "SwitchFnWin";
        internal const string OD = "OD";
        internal const string USB_LED = "USB_LED";
        internal const string Brightness_KB = "Brightness_KB";
        internal const string Brightness_PB = "Brightness_PB";
        internal const string GraphicsSwithc = "GraphicsSwithc";
        internal const string VGA_Type = "VGA_Type";
        internal const string VGA_BIOS_Status = "VGA_BIOS_Status";
        internal const string TouchPad = "TouchPad";
        internal const string Backlight = "Backlight";
        internal const string StreamingHDR = "StreamingHDR";
        internal const string AutoHDR = "AutoHDR";
        internal const string Taillight = "Taillight";
        internal const string DisplayPowerSaverInit = "DisplayPowerSaverInit";
        /// <summary>
        /// The identifier and its value differ by one trailing letter. Code comparing against this
        /// constant matches the text "Crosshair", so renaming the identifier leaves matches intact,
        /// while changing the value changes what matches.
        /// </summary>
        internal const string Crosshairt = "Crosshair";
        internal const string HSR_Panel = "HSR_Panel";
        internal const string PowerCfg = "PowerCfg";
        internal const string LidAction = "LidAction";
        internal const string FanCheck = "FanCheck";
        internal const string GpuFanStatus = "GpuFanStatus";
        internal const string CpuFanStatus = "CpuFanStatus";
        internal const string FanResoult = "FanResoult";
        internal const string BatteryBoost = "BatteryBoost";
        #endregion Common function
        /// <summary>
        /// These two keys sit outside the common-function region but are plain strings like the
        /// rest, with values equal to their names.
        /// </summary>
        internal const string HDRswitch = "HDRswitch";
        internal const string HDRswitch_CheckProcess = "HDRswitch_CheckProcess";
    }
}
