// Stand-in for the host SDK's EX_GraphicsEngine: matches the machine's graphics cards with the
// supported-card list of VGADataV1.dat and lists the matches in Struct_PlatformInfo.
// The list is the file's [Graphics] section (';' starts a comment), one card a line:
// VID|DID|SSID|SVID|marketing name|... A card matches the first line whose first four fields are
// its PCI vendor, device and subsystem IDs (in any case).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace CS_CommonAPI
{
    public static class EX_GraphicsEngine
    {
        private static readonly Regex PciID = new Regex(@"VEN_([0-9A-F]{4})&DEV_([0-9A-F]{4})&SUBSYS_([0-9A-F]{4})([0-9A-F]{4})", RegexOptions.IgnoreCase);

        /// <summary>
        /// Rebuilds PlatformInfo.Graphics_CardSettings with one entry per card of PlatformInfo.VGAInfo
        /// found in the list: HWID (vendor, device and subsystem IDs, 16 hex digits upper-case),
        /// HWIndex (the card's index in VGAInfo), MKT (the line's name) and Manufacturer (from the
        /// vendor ID). The other settings keep their defaults. True when any card matched.
        /// </summary>
        public static bool ParseSupportData(Struct_PlatformInfo PlatformInfo)
        {
            if (PlatformInfo == null)
                return false;
            PlatformInfo.Graphics_CardSettings = new List<Struct_PlatformInfo.Struct_GraphicsCardSettings>();
            if (PlatformInfo.VGAInfo == null || PlatformInfo.VGAInfo.Count == 0)
                return false;

            string filePath = PlatformInfo.Path_Data + "VGADataV1.dat";
            if (!File.Exists(filePath))
            {
                C_Log.Print("EX_GraphicsEngine: VGADataV1.dat not found.");
                return false;
            }
            List<string> content = C_File.GetFileContent_List(filePath, ";");
            int section = content.FindIndex(x => x.Equals("[Graphics]"));
            if (section < 0)
                return false;

            for (int i = 0; i < PlatformInfo.VGAInfo.Count; i++)
            {
                Match id = PciID.Match(PlatformInfo.VGAInfo[i].HardwareID ?? "");
                if (!id.Success)
                    continue;
                string key = $"{id.Groups[1].Value}|{id.Groups[2].Value}|{id.Groups[3].Value}|{id.Groups[4].Value}|";
                for (int j = section + 1; j < content.Count; j++)
                {
                    if (!content[j].StartsWith(key, StringComparison.OrdinalIgnoreCase))
                        continue;
                    string[] fields = content[j].Split('|');
                    PlatformInfo.Graphics_CardSettings.Add(new Struct_PlatformInfo.Struct_GraphicsCardSettings
                    {
                        HWID = (id.Groups[1].Value + id.Groups[2].Value + id.Groups[3].Value + id.Groups[4].Value).ToUpperInvariant(),
                        HWIndex = i,
                        MKT = fields[4],
                        Manufacturer = ToManufacturer(id.Groups[1].Value)
                    });
                    break;
                }
            }
            C_Log.Print($"EX_GraphicsEngine: {PlatformInfo.Graphics_CardSettings.Count} supported card(s).");
            return PlatformInfo.Graphics_CardSettings.Count > 0;
        }

        private static Enum_Manufacturer ToManufacturer(string VendorID)
        {
            switch (VendorID.ToUpperInvariant())
            {
                case "10DE":
                    return Enum_Manufacturer.NVIDIA;
                case "1002":
                    return Enum_Manufacturer.AMD;
                case "8086":
                    return Enum_Manufacturer.Intel;
                default:
                    return Enum_Manufacturer.None;
            }
        }
    }
}
