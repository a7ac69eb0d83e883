using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using CS_CommonAPI;
using Microsoft.Win32;
using static System.StringComparison;

namespace PELRAVEL.TerminalServer;

internal class EX_VGAEngine
{
    private readonly List<string>
        List_Graphics_SupportData = new();

    private readonly List<string> List_Graphics_HWData = new();

    private string VGARegexStr =
        "VEN_1002&DEV_[a-zA-Z0-9]{4}&SUBSYS_[a-zA-Z0-9]{4}1462|VEN_10DE&DEV_[a-zA-Z0-9]{4}&SUBSYS_[a-zA-Z0-9]{4}1462"
        ;

    private void ParseCfgFile()
    {
        List_Graphics_SupportData.Clear();
        var File_Name = DataCenter.PlatformInfo.Path_Data + "VGADataV1.dat";
        if (File.Exists(File_Name))
        {
            var list = C_File.GetFileContent_List(File_Name, ";");
            if (list.Count > 0)
            {
                var index = list.FindIndex(Content => Content.Equals("[Graphics]"));
                if (index > -1)
                    for (var i = index + 1; i < list.Count; i++)
                    {
                        var elements = list[i].Split('|');
                        if (elements.Length > 4)
                            if ((elements[0].Equals("10DE") || elements[0].Equals("1002")) && elements[3].Equals("1462"))
                                List_Graphics_SupportData.Add(
                                    $"VEN_{elements[0]}&DEV_{elements[1]}&SUBSYS_{elements[2]}1462");
                    }
            }
        }
    }

    private void ParseRegData()
    {
        List_Graphics_HWData.Clear();
        var counts = C_Registry.GetKeyIntValue("HWInfo\\VGA", "Counts");
        if (counts > 0)
            for (var i = 0; i < counts; i++)
            {
                var content = C_Registry.GetKeyValue("HWInfo\\VGA", "HardwareID_" + i);
                Regex rDevID = new Regex(VGARegexStr, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                Match m = rDevID.Match(content);
                if (m.Success) List_Graphics_HWData.Add(m.Value);
            }
    }

    internal void UpdateData()
    {
        ParseCfgFile();
        ParseRegData();
    }

    internal bool HasPELRAVELCard()
    {
        if (List_Graphics_HWData.Count > 0)
        {
            C_Registry.SetKeyValue("Component\\SDK", "IsMSIVGA", 1, RegistryValueKind.DWord);
            return true;
        }
        else
        {
            C_Registry.SetKeyValue("Component\\SDK", "IsMSIVGA", 2, RegistryValueKind.DWord);
            return false;
        }
    }

    internal bool IsSupport()
    {
        foreach (var Item in List_Graphics_HWData)
            if (List_Graphics_SupportData.FindIndex(x => x.Equals(Item, OrdinalIgnoreCase)) > -1)
            {
                C_Registry.SetKeyValue("Component\\SDK", "IsSupport_VGACard", 1, RegistryValueKind.DWord);
                return true;
            }

        C_Registry.SetKeyValue("Component\\SDK", "IsSupport_VGACard", 2, RegistryValueKind.DWord);
        return false;
    }

    internal bool IsExistHW(string Compare_DeviceID)
    {
        return List_Graphics_HWData.FindIndex(x => x.IndexOf(Compare_DeviceID, OrdinalIgnoreCase) > -1) > -1;
    }
}
