/*
 * Reports whether dynamic lighting is on for a device by choosing a registry value name from its
 * ID and reading it under the LED path.
 */
using System;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        public bool GetDynamicLightStatus(string deviceName)
        {
            try
            {
                string keyName;
                if (deviceName == "VID_1462&PID_3FA4")
                    keyName = "DL_Status_3FA4";
                else if (deviceName == "VID_0DB0&PID_0076")
                    keyName = "DL_Status_MB";
                else
                {
                    // Other devices go through the part list; no list or no match gives the other
                    // key.
                    var part = MainData.List_PartItem?.Find(x => x.MainDevice == deviceName);
                    if (part != null && part.ItemType.StartsWith("V0"))
                        keyName = "DL_Status_VGA";
                    else
                        keyName = "DL_Status_other";
                }

                // Only a stored 1 counts as on.
                return Class_Registry.GetKeyIntValue(DataCenter.Path_Reg_ML_LED, keyName) == 1;
            }
            catch (Exception ex)
            {
                // Failures are logged and read as off.
                MainData.LogMessage?.WriteErrLog("GetDynamicLightStatus Exception: " + ex.ToString());
                return false;
            }
        }
    }
}
