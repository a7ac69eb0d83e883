/*
 * Reapplies localized text to this control's labels from its resources, then asks the ambient
 * window and the mix-effect panel, when each exists, to refresh theirs.
 */
using System.CommonUI;
using System.IO.Ports;
using System.Windows.Controls;
using UC_SkinStyle;
using System.Management;

namespace UC_Dynamic
{
    public partial class MainWindow
        : UserControl
    {
        /// <summary>
        /// Every label uses TryFindResource with an "as string" cast, so a missing key or a
        /// non-string resource sets the text to null instead of throwing.
        /// </summary>
        private void LanguageRefresh()
        {
            Slider_Speed.LabelTitle.Text = (this.TryFindResource("StringLabelLIGHTSPEED") as string);
            Slider_Brightness.LabelTitle.Text = (this.TryFindResource("StringLabelBRIGHTNESS") as string);
            Slider_FadeOut.LabelTitle.Text = (this.TryFindResource("StringLabelFADEOUT") as string);
            // One title resource feeds three separate title blocks.
            _MysticLight_Title.Text = (this.TryFindResource("StringLabelMysticLight") as string);
            SettingZone.tbx_Title.Text = (this.TryFindResource("StringLabelMysticLight") as string);
            tbx_Title.Text = (this.TryFindResource("StringLabelMysticLight") as string);

            tbLED.Text = (this.TryFindResource("StringLabelLED") as string);
            tbxLEDStyle.Text = (this.TryFindResource("StringLabelLEDStyle") as string);
            tbxColor.Text = (this.TryFindResource("StringLabelCOLOR") as string);

            tbxLightOfLogo.Text = (this.TryFindResource("StringLabelLightofLogo") as string);
            tbxLightOfLogoOn.Text = (this.TryFindResource("StringLabelMLOn") as string);
            tbxLightOfLogoOff.Text = (this.TryFindResource("StringLabelMLOff") as string);
            lblCycle.Content = (this.TryFindResource("StringLabelCycle") as string);

            tbx_GameSync.Text = (this.TryFindResource("StringLabelGameSync") as string);

            TextBlock_OLED.Text = (this.TryFindResource("StringLabelDynamicDashboard") as string);
            TextBlock_OLED2.Text = (this.TryFindResource("StringLabelDynamicDashboardII") as string);
            TextBlock_OLED3.Text = (this.TryFindResource("StringLabelDynamicDashboardIII") as string);
            TextBlock_VGA_OLED.Text = (this.TryFindResource("StringLabelDynamicDashboard") as string);
            TextBlock_VGA_Persistence.Text = (this.TryFindResource("StringLabelPhantom") as string);
            TextBlock_SmartRGB.Text = (this.TryFindResource("StringLabelSmartRGB") as string);

            // The second pair of sliders reuses the speed and brightness keys of the first pair.
            JargbV2_Slider_Speed.LabelTitle.Text = (this.TryFindResource("StringLabelLIGHTSPEED") as string);
            JargbV2_Slider_Brightness.LabelTitle.Text = (this.TryFindResource("StringLabelBRIGHTNESS") as string);

            // Each child window is refreshed only when its MainData reference is non-null.
            if (MainData.ambi_window != null)
            {
                MainData.ambi_window.LanguageRefresh();
            }

            if (MainData.Panel_MixEffect != null)
            {
                // The combo box language is reinitialised before the panel's own LanguageRefresh
                // runs.
                MainData.Panel_MixEffect.ReInitialComboboxLang();
                MainData.Panel_MixEffect.LanguageRefresh();
            }
        }
    }
}
