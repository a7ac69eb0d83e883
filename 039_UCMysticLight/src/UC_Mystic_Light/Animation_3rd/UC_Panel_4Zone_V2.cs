using System;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// The 4-zone device's panel in the editor's newer flow, where the pages write the chosen
    /// settings into DataCenter's current profile and then ask for a preview: the 4-zone panel, with
    /// the preview sent through the service as the other newer panels send theirs (ML_DATA, then
    /// the command "PreviewEffect_" + the device).
    /// </summary>
    public class UC_Panel_4Zone_V2 : UC_Panel_4Zone
    {
        public void Set_Device_Light()
        {
            try
            {
                MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
                System.Threading.SpinWait.SpinUntil(() => false, 10);
                string strRegData = EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);
                MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_DATA", strRegData, RegistryValueKind.String);
                MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + DataCenter.CurrentMainDeviceName, RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                DataCenter.Log_Writer.WriteErrLog("UC_Panel_4Zone_V2 Set_Device_Light Error : " + ex.ToString());
            }
        }

        /// <summary>Shows the current style's settings on the panel.</summary>
        public void LoadUI_StyleSetting()
        {
            SyncSettingtoUI();
        }
    }
}
