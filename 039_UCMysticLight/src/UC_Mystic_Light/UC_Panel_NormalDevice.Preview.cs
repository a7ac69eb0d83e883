using System.Threading;
using CS_CommonAPI;
using Microsoft.Win32;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_NormalDevice
    {
        /// <summary>
        /// Stores the customize zones (CustomFans) in the current profile's block-fan data, in the
        /// stored form that UpdateCustomizedLayout reads back.
        /// </summary>
        public void Update_Customized_Setting()
        {
            Custom_Fan_Setting_Profile[] setting = new Custom_Fan_Setting_Profile[MaxCustomFansNumber];
            for (int i = 0; i < MaxCustomFansNumber; i++)
            {
                setting[i].style = CustomFans[i].style;
                setting[i].speed = CustomFans[i].speed;
                setting[i].brightness = CustomFans[i].brightness;
                setting[i].direction = CustomFans[i].direction;
                setting[i].RGBMode = CustomFans[i].RGBMode;
                setting[i].r1 = CustomFans[i].r1;
                setting[i].g1 = CustomFans[i].g1;
                setting[i].b1 = CustomFans[i].b1;
                setting[i].r2 = CustomFans[i].r2;
                setting[i].g2 = CustomFans[i].g2;
                setting[i].b2 = CustomFans[i].b2;
                setting[i].r3 = CustomFans[i].r3;
                setting[i].g3 = CustomFans[i].g3;
                setting[i].b3 = CustomFans[i].b3;
                setting[i].r4 = CustomFans[i].r4;
                setting[i].g4 = CustomFans[i].g4;
                setting[i].b4 = CustomFans[i].b4;
            }
            MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData.Customize =
                EX_JSON.JSONSerializer<Custom_Fan_Setting_Profile[]>(setting);
        }

        /// <summary>
        /// Hands the current block-fan settings to the service as a preview, the way the other
        /// devices' previews go: ML_CMD cleared, the settings in ML_DATA, then the command
        /// "PreviewEffect_" + the device. Nothing is sent while bCanPreview is held false.
        /// </summary>
        public void PreviewEffect()
        {
            if (!bCanPreview)
                return;
            string device = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
            string data = EX_JSON.JSONSerializer<BlocksFanSetting>(MainData.main_window.profileFunction.profile.ProfileData[MainData.main_window.CurrentProfileIndex - 1].BlocksFanData);
            MainData.SetRegKey("LED", "ML_CMD", "", RegistryValueKind.String);
            Thread.Sleep(10);
            MainData.SetRegKey("LED", "ML_DATA", data, RegistryValueKind.String);
            MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + device, RegistryValueKind.String);
        }
    }
}
