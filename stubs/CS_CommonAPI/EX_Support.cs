// Stand-in for the host SDK's support check. A component name counts as supported when the host
// has registered it (a Version value under Component\<name>); a package's SupportContent rules are
// judged against the platform info held, the way the terminal server (017) judges them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CS_CommonAPI
{
    public class EX_Support
    {
        private Struct_PlatformInfo PlatformInfo;

        public EX_Support(Struct_PlatformInfo PlatformInfo)
        {
            this.PlatformInfo = PlatformInfo;
        }

        public EX_Support(Struct_PlatformInfo PlatformInfo, string ComponentName)
            : this(PlatformInfo)
        {
        }

        public bool ParseIsSupport(string ComponentName)
        {
            return C_Registry.GetKeyValue(@"Component\" + ComponentName, "Version") != "";
        }

        public bool ParseIsSupport(string ComponentName, bool IsPrintLog)
        {
            bool support = ParseIsSupport(ComponentName);
            if (IsPrintLog)
                C_Log.Print($"EX_Support: {ComponentName} {(support ? "supported" : "not supported")}.");
            return support;
        }

        /// <summary>
        /// True when the rules allow this machine (or there are none). On the vendor's boards
        /// (Manufacturer known): OnlyIntel and DenyNB exclude, DenyLangID excludes, then Platform
        /// ("1" MB, "2" AIO, "3" Barebone, "4" any graphics card, "5" a supported graphics card),
        /// AllowLangID or Allow (in MKT, Model or Model_PCB) admit and Deny (same) excludes again.
        /// Elsewhere only DenyLangID and Platform "4"/"5" apply. Then DeviceType/DeviceID may admit
        /// and DenyDeviceType/DenyDeviceID exclude an admitted machine.
        /// </summary>
        public bool ParseIsSupport(SupportContent Content)
        {
            if (Content == null)
                return true;
            bool support = false;
            bool hasCard = PlatformInfo.VGAInfo != null && PlatformInfo.VGAInfo.Count > 0;
            string platform = Content.Platform ?? "";
            if (HasLangID(Content.DenyLangID))
                return false;

            if (!string.IsNullOrWhiteSpace(PlatformInfo.Manufacturer))
            {
                if (Content.OnlyIntel == 1)
                {
                    if (!PlatformInfo.CPUInfo.IsIntel)
                        return false;
                    support = true;
                }
                if (Content.DenyNB == 1 && PlatformInfo.PlatformType == Enum_Platform.NB)
                    return false;

                Enum_Platform type = PlatformInfo.PlatformType;
                if ((platform.Contains("1") && type == Enum_Platform.MB) ||
                    (platform.Contains("2") && type == Enum_Platform.AIO) ||
                    (platform.Contains("3") && type == Enum_Platform.Barebone) ||
                    (platform.Contains("4") && hasCard) ||
                    (platform.Contains("5") && PlatformInfo.IsSupportGraphics))
                    support = true;

                if (!support && HasLangID(Content.AllowLangID))
                    support = true;
                if (!support && Content.Allow != null)
                    support = Content.Allow.Any(IsThisModel);
                if (support && Content.Deny != null && Content.Deny.Any(IsThisModel))
                    support = false;
            }
            else if ((platform.Contains("4") && hasCard) || (platform.Contains("5") && PlatformInfo.IsSupportGraphics))
            {
                support = true;
            }

            if (!support && Content.DeviceType != null && Content.DeviceID != null &&
                Content.DeviceType.Length == Content.DeviceID.Length)
                support = Enumerable.Range(0, Content.DeviceType.Length).Any(i => HasDevice(Content.DeviceType[i], Content.DeviceID[i]));

            if (support && Content.DenyDeviceType != null && Content.DenyDeviceID != null &&
                Content.DenyDeviceType.Length == Content.DenyDeviceID.Length &&
                Enumerable.Range(0, Content.DenyDeviceType.Length).Any(i => HasDevice(Content.DenyDeviceType[i], Content.DenyDeviceID[i])))
                return false;

            return support;
        }

        public bool ParseIsSupport(SupportContent Content, bool IsPrintLog)
        {
            bool support = ParseIsSupport(Content);
            if (IsPrintLog)
                C_Log.Print($"EX_Support: package rules {(support ? "allow" : "do not allow")} this platform.");
            return support;
        }

        private bool HasLangID(uint[] LangIDs)
        {
            return LangIDs != null && PlatformInfo.OS_LCID != 0 && LangIDs.Contains(PlatformInfo.OS_LCID);
        }

        /// <summary>True when the name is part of the board's MKT, Model or Model_PCB (first PCB character).</summary>
        private bool IsThisModel(string Name)
        {
            string pcb = PlatformInfo.PCB_Ver ?? "";
            string modelPCB = PlatformInfo.Model + "_" + (pcb.Length > 0 ? pcb.Substring(0, 1) : "");
            return Contains(PlatformInfo.MKT, Name) || Contains(PlatformInfo.Model, Name) || Contains(modelPCB, Name);
        }

        /// <summary>True when a device of the type ("Audio", "HID", "VGA", "Monitor", "Disk") has one of the IDs.</summary>
        private bool HasDevice(string Type, string[] IDs)
        {
            IEnumerable<string> found;
            switch (Type)
            {
                case "Audio":
                    found = PlatformInfo.AudioInfo?.Select(x => x.HardwareID);
                    break;
                case "HID":
                    found = PlatformInfo.HIDInfo?.Select(x => x.HardwareID);
                    break;
                case "VGA":
                    found = PlatformInfo.VGAInfo?.Select(x => x.HardwareID);
                    break;
                case "Monitor":
                    found = PlatformInfo.MonitorInfo?.Select(x => x.DeviceID);
                    break;
                case "Disk":
                    found = new[] { PlatformInfo.DISKModels };
                    break;
                default:
                    return false;
            }
            return found != null && IDs != null && IDs.Any(id => found.Any(x => Contains(x, id)));
        }

        private static bool Contains(string Text, string Part)
        {
            return Text != null && Part != null && Text.IndexOf(Part, StringComparison.OrdinalIgnoreCase) > -1;
        }

        public void RefreshData(Struct_PlatformInfo PlatformInfo)
        {
            this.PlatformInfo = PlatformInfo;
        }

        public void RefreshData(Struct_PlatformInfo PlatformInfo, string ComponentName)
        {
            RefreshData(PlatformInfo);
        }

        public void PrintCurPlatformInfo(bool IsPrintLog)
        {
            if (IsPrintLog && PlatformInfo != null)
                C_Log.Print($"EX_Support: platform {PlatformInfo.MKT}.");
        }
    }
}
