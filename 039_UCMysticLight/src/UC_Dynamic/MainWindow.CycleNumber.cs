/*
 * Writes the cycle number held in Apply_CycleNumber to registry values under "LED" for the part at
 * CurrentPartIndex. For MB_JRAINBOW parts the connector-specific value is set to the number or
 * blanked depending on which settings view is visible. Every call ends by writing the general
 * CycleNumber value.
 */
using CS_CommonAPI.Class;
using CS_CommonAPI.Manager;
using Microsoft.Win32;
using System;
using System.Windows;

namespace UC_Dynamic
{
    public partial class MainWindow
    {
        private void SetCycleNum()
        {
            int iCycleNum = Apply_CycleNumber;

            // Only DeviceName[0] decides the branch; any other device type writes nothing here
            // except the final CycleNumber value.
            if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_JRAINBOW)
            {
                // The JARGB_V2 tests come before the JRAINBOW ones, so a JARGB_V2_n part whose
                // Gen2 basic grid or advanced page is visible gets its value blanked instead of
                // reaching the numbered branches. With neither view showing, the same part falls
                // through to the later branch that also matches JARGB_V2_n and receives the
                // number.
                if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_1") > -1 &&
                    ((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible) && JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible)) || JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible)))
                {
                    MainData.SetRegKey("LED", "JRAINBOW1_CycleNumber", "", RegistryValueKind.String);
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_2") > -1 &&
                    ((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible) && JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible)) || JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible)))
                {
                    MainData.SetRegKey("LED", "JRAINBOW2_CycleNumber", "", RegistryValueKind.String);
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_3") > -1 &&
                    ((JargbV2_SettingPage_Basic.Visibility.Equals(Visibility.Visible) && JargbV2_Basic_Gen2_Grid.Visibility.Equals(Visibility.Visible)) || JargbV2_SettingPage_Advanced.Visibility.Equals(Visibility.Visible)))
                {
                    MainData.SetRegKey("LED", "JRAINBOW3_CycleNumber", "", RegistryValueKind.String);
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JRAINBOW1") > -1 || MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_1") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW1_CycleNumber", iCycleNum.ToString(), RegistryValueKind.String);
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JRAINBOW2") > -1 || MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_2") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW2_CycleNumber", iCycleNum.ToString(), RegistryValueKind.String);
                }
                else if (MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JRAINBOW3") > -1 || MainData.List_PartItem[CurrentPartIndex].ShowName.IndexOf("JARGB_V2_3") > -1)
                {
                    MainData.SetRegKey("LED", "JRAINBOW3_CycleNumber", iCycleNum.ToString(), RegistryValueKind.String);
                }
            }
            else if (MainData.List_PartItem[CurrentPartIndex].DeviceName[0] == EnumDeviceName.MB_JCORSAIR_STRIP)
            {
                MainData.SetRegKey("LED", "JCORSAIR_CycleNumber", iCycleNum.ToString(), RegistryValueKind.String);
            }

            // Written for every part, including one whose value above was blanked;
            // Apply_CycleNumber 3 gives "*3".
            MainData.SetRegKey("LED", "CycleNumber", "*" + iCycleNum.ToString(), RegistryValueKind.String);
        }
    }
}
