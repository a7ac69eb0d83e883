/*
 * Shows the back side of the selected card part: SetFlipSide presets the flip check box from the
 * part's display name, and CheckBox_Flip_Checked fills Canvas_DevicePanel with the back-view panel
 * that matches the device. Both methods resolve the device identifier the same way. They look it
 * up in DataCenter.List_FileUI_Define, where a "template,device" pair swaps a device ID for its
 * template ID, and then branch on the result in a switch of known identifiers. The check box
 * handler reads the device from the second '|' field of CurrentPartTag. It does nothing until
 * bInited is set, and it also needs a non-negative CurrentPartIndex and a non-empty tempList.
 */
using CS_CommonAPI;
using CS_CommonAPI.DataCore;
using CS_CommonAPI.Delegate;
using CS_CommonAPI.Manager;
using CS_CommonAPI.UIElement;
using CS_CommonAPI.Util;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CS_CommonAPI.BaseClass;
using CS_CommonAPI.DeviceClass;
using System.Windows.Threading;
using UC_Dynamic.Animation_VGA;
using UC_Dynamic.Animation_3rd;

namespace UC_Dynamic
{
    //----------------------------------------------------------------------------
    public partial class MainWindow : UserControl
    {
        #region # 翻轉區 # 
        //------------------翻轉部分-------------------
        public void SetFlipSide(int index)
        {
            // Only parts whose ItemType contains "SV" get a preset; the match is case-sensitive.
            // Index must be a valid position in MainData.List_PartItem, and a part without "SV"
            // leaves CheckBox_Flip untouched.
            if (MainData.List_PartItem[index].ItemType.IndexOf("SV") > -1)
            {
                // The device is taken from the first entry of tempList rather than from the part
                // at index, so tempList must hold at least one item whenever an "SV" part is
                // passed in.
                string targetDevice = this.tempList[0].MainDevice;

                /// 特例修正，感應部分應該要直接使用該特定的样板
                foreach (string i in DataCenter.List_FileUI_Define)
                {
                    // Each define entry must split on commas into at least two fields: field 1 is
                    // compared with the device, and field 0 is the template ID that replaces it.
                    // For an entry "A,B" and device "B", targetDevice becomes "A".
                    string[] splitStr = i.Split(',');
                    if (splitStr[1] == targetDevice)
                    {
                        targetDevice = splitStr[0];
                        // Only the first matching entry is used; if no entry matches, the original
                        // device ID goes to the switch unchanged.
                        break;
                    }
                }

                // Every listed group applies the same kind of preset: the box is unchecked when
                // the part's ShowName holds the group's keyword and checked otherwise. Devices
                // with no case, including any template ID that is not listed, fall to default and
                // keep the box's current state.
                switch (targetDevice)
                {
                    case "10DE1B0636011462":
                    case "10DE1B0636021462":
                    case "10DE1B0636031462":
                    case "10DE1B8033621462":
                    case "10DE1B8033631462":
                    case "10DE1B8033651462":
                    case "10DE1B8133061462":
                    case "10DE1B8133021462":
                    case "10DE1B8133041462":
                    case "10DE1C0332801462":
                    case "10DE1C0332811462":
                    case "10DE1C0332821462":
                    case "10DE1C0232841462":
                    case "10DE1C0232851462":
                    case "10DE1C0232861462":
                    case "10DE1B8033611462":
                    case "10DE1B80336A1462":
                    case "10DE1B8133031462":
                    case "10DE1B8133051462":
                    case "10DE1B81330C1462":
                    case "10DE1B81330D1462":
                    case "10DE1B82C3011462":
                    case "10DE1B82C3021462":
                    case "10DE1B82C3031462":
                    case "10DE1B82330F1462":
                    case "10DE1B82C3001462":
                    case "10DE1B82C3051462":
                    case "10DE1B82C3061462":
                    case "10DE1C0632891462":
                    case "10DE1C06328A1462":
                    case "100267DF34171462MSV34113F0":
                    case "100267DF34171462MSV34113F1":
                    case "100267DF34171462MSV34113F2":
                    case "100267DF34161462MSV34113F3":
                    case "100267DF34161462MSV34113F4":
                    case "100267DF34161462MSV34113F5":
                    case "100267DF34191462MSV34130F0":
                    case "100267DF34191462MSV34130F1":
                    case "100267DF34191462MSV34130F2":
                    case "10DE1C8233501462":
                    case "10DE1C8233511462":
                    case "10DE1C8233521462":
                    case "10DE1C8133531462":
                    case "10DE1C8133541462":
                    case "10DE1C8133551462":
                    case "10DE1B0636041462":
                    case "10DE1B0636051462":

                    case "100267DF341C1462":
                    case "100267DF341D1462":

                        // The ternary yields false when ShowName contains "Front" and true
                        // otherwise, so a part named "Front LED" leaves the box unchecked while
                        // "Back Logo" checks it. In the checkbox handler this group is split
                        // between Panel_1080Ti_Gaming_Back and Panel_1080Ti_Gaming_Back2.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") > -1 ? false : true;
                        break;
                    case "10DE1C038C941462":
                    case "10DE1C028C951462":
                    case "10DE1C068C9A1462":
                    case "10DE1C028C9B1462":
                    case "10DE1C038C9B1462":
                    case "10DE1C068C9B1462":
                    case "10DE1B8033691462":
                    case "10DE1B06360A1462":
                    case "10DE1B8133091462":
                    case "10DE1B82C3041462":
                        // Same "Front" rule; in the checkbox handler these IDs all show
                        // Panel_Duke_Back.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") > -1 ? false : true;
                        break;
                    case "10DE1B0636601462":
                    case "10DE1B0636611462":
                    case "10DE1B0636621462":
                    case "10DE1B0636641462":
                    case "10DE1B06120F10DE":
                        // This group keys on "Side" instead of "Front", so a ShowName containing
                        // "Side" unchecks the box and any other name checks it. 10DE1B06120F10DE
                        // appears only in this switch; the handler has no case for it and leaves
                        // the canvas empty for it.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Side") > -1 ? false : true;
                        break;
                    case "10DE1B06360B1462":
                    case "10DE1B06360C1462":
                    case "10DE1B06360D1462":
                        // Same "Front" rule; in the handler these IDs show Panel_1080Ti_TRIO_Back.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") > -1 ? false : true;
                        break;
                    case "10DE1E07371E1462":
                    case "10DE1E0737151462":
                    case "10DE1E0737161462":
                    case "10DE1E8737261462":
                    case "10DE1E8737271462":
                    case "10DE1E82372E1462":
                    case "10DE1E81C7241462":
                    case "10DE1E81C7251462":
                    case "10DE1E84C7261462":
                    case "10DE1E84C7271462":
                    case "10DE1E8437B61462":
                    case "10DE1E8137B91462":
                    case "10DE1E8137BA1462":
                        // Same "Front" rule; in the handler these IDs show Panel_2080Ti_TRIO_Back.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") > -1 ? false : true;
                        break;
                    case "10DE1F0737321462":
                    case "10DE1F0737331462":
                    case "10DE1F0237331462":
                    case "10DE1F02C7501462":
                    case "10DE1F0837381462":
                    case "10DE1F0837391462":
                    case "10DE1E84373E1462":
                    case "10DE1E84373F1462":
                    case "10DE1E89373E1462":
                    case "10DE1E89373F1462":
                    case "10DE1F08373E1462":
                    case "10DE1F08373F1462":
                        // Same "Front" rule; in the handler these IDs show
                        // Panel_2080Ti_GAMING_Back.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") > -1 ? false : true;
                        break;
                    case "10DE220638821462":
                    case "10DE220638831462":
                    case "10DE220438861462":
                    case "10DE220438821462":
                    case "10DE220438831462":
                    case "10DE220638971462":
                    case "10DE220638941462":
                    case "10DE220638951462":
                    case "10DE221638971462":
                    case "10DE221638941462":
                    case "10DE221638951462":
                    case "10DE220350901462":
                    case "10DE248439011462":
                    case "10DE248439021462":
                    case "10DE2484390C1462":
                    case "10DE249439011462":
                    case "10DE249439021462":
                    case "10DE248250511462":
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":

                        // One preset here, but the handler splits these IDs over four panels:
                        // Panel_3080_TRIO_Back, Panel_3080_TRIO_Suprim_Back,
                        // Panel_3090_TRIO_Suprim16Pin_Back and Panel_3080_TRIO_Suprim_Back2.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") > -1 ? false : true;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region # CheckBox_Flip_Checked #
        /// <summary>
        /// Rebuilds Canvas_DevicePanel with the back-view panel of the current device. When the
        /// device has no case, the canvas is left empty.
        /// </summary>
        private void CheckBox_Flip_Checked(object sender, RoutedEventArgs e)
        {
            // While bInited is false the handler returns before clearing anything, so the canvas
            // keeps whatever it showed.
            if (!bInited) return;
            // With no selected part or an empty tempList the handler also returns early, before
            // the clear, leaving the current panel in place.
            if (this.CurrentPartIndex < 0 || this.tempList.Count <= 0) return;

            // CurrentPartTag must contain at least one '|', because field 1 is read as the device
            // ID. For a tag "P|D|X" the device is "D".
            string[] tagStr = this.CurrentPartTag.Split('|');

            // Clearing before the switch keeps at most one panel on the canvas. It also detaches
            // the previously shown panel, so the same panel object can be added again on a later
            // call.
            Canvas_DevicePanel.Children.Clear();
            bool NeedRotation = false;

            // Same template lookup as in SetFlipSide, but it starts from the tag's device rather
            // than tempList[0].MainDevice, so the two methods can resolve different IDs.
            string targetDevice = tagStr[1];
            /// 特例修正，感應部分應該要直接使用該特定的样板
            foreach (string i in DataCenter.List_FileUI_Define)
            {
                string[] splitStr = i.Split(',');
                if (splitStr[1] == targetDevice)
                {
                    targetDevice = splitStr[0];
                    break;
                }
            }

            // Each case adds one prebuilt back panel. The grouping differs from SetFlipSide, where
            // several of these groups share a single preset.
            switch (targetDevice)
                {
                    case "10DE1B0636011462":
                    case "10DE1B0636021462":
                    case "10DE1B0636031462":
                    case "10DE1B8033621462":
                    case "10DE1B8033631462":
                    case "10DE1B8033651462":
                    case "10DE1B8133061462":
                    case "10DE1B8133021462":
                    case "10DE1B8133041462":
                    case "10DE1C0332801462":
                    case "10DE1C0332811462":
                    case "10DE1C0332821462":
                    case "10DE1C0232841462":
                    case "10DE1C0232851462":
                    case "10DE1C0232861462":
                    case "10DE1B82C3011462":
                    case "10DE1B82C3021462":
                    case "10DE1B82C3031462":
                    case "10DE1B82330F1462":
                    case "10DE1B82C3001462":
                    case "10DE1B82C3051462":
                    case "10DE1B82C3061462":
                    case "10DE1C0632891462":
                    case "10DE1C06328A1462":
                    case "100267DF34171462MSV34113F0":
                    case "100267DF34171462MSV34113F1":
                    case "100267DF34171462MSV34113F2":
                    case "100267DF34161462MSV34113F3":
                    case "100267DF34161462MSV34113F4":
                    case "100267DF34161462MSV34113F5":
                    case "100267DF34191462MSV34130F0":
                    case "100267DF34191462MSV34130F1":
                    case "100267DF34191462MSV34130F2":
                    case "10DE1C8233501462":
                    case "10DE1C8233511462":
                    case "10DE1C8233521462":
                    case "10DE1C8133531462":
                    case "10DE1C8133541462":
                    case "10DE1C8133551462":
                    case "10DE1B0636051462":
                    case "100267DF341C1462":
                    case "100267DF341D1462":
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back);
                        break;
                    case "10DE1C038C941462":
                    case "10DE1C028C951462":
                    case "10DE1C068C9A1462":
                    case "10DE1C028C9B1462":
                    case "10DE1C038C9B1462":
                    case "10DE1C068C9B1462":
                    case "10DE1B8033691462":
                    case "10DE1B06360A1462":
                    case "10DE1B8133091462":
                    case "10DE1B82C3041462":
                        Canvas_DevicePanel.Children.Add(Panel_Duke_Back);
                        break;
                    case "10DE1B8033611462":
                    case "10DE1B80336A1462":
                    case "10DE1B8133031462":
                    case "10DE1B8133051462":
                    case "10DE1B81330C1462":
                    case "10DE1B81330D1462":
                    case "10DE1B0636041462":

                        // These IDs share SetFlipSide's first group with the IDs that get
                        // Panel_1080Ti_Gaming_Back, but here they get the second Gaming back
                        // panel.
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back2);
                        break;
                    case "10DE1B0636601462":
                    case "10DE1B0636611462":
                    case "10DE1B0636621462":
                    case "10DE1B0636641462":
                        // The -20 top offset is stored on the panel object itself, so it is set
                        // again on each call and stays on that panel afterwards.
                        Canvas.SetTop(Panel_1080Ti_Lightning_Back, -20);
                        Canvas_DevicePanel.Children.Add(Panel_1080Ti_Lightning_Back);
                        break;
                    case "10DE1B06360B1462":
                    case "10DE1B06360C1462":
                    case "10DE1B06360D1462":
                    Canvas_DevicePanel.Children.Add(Panel_1080Ti_TRIO_Back);
                        break;
                    case "10DE1E07371E1462":
                    case "10DE1E0737151462":
                    case "10DE1E0737161462":
                    case "10DE1E8737261462":
                    case "10DE1E8737271462":
                    case "10DE1E82372E1462":
                    case "10DE1E81C7241462":
                    case "10DE1E81C7251462":
                    case "10DE1E84C7261462":
                    case "10DE1E84C7271462":
                    case "10DE1E8437B61462":
                    case "10DE1E8137B91462":
                    case "10DE1E8137BA1462":

                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_TRIO_Back);
                        break;
                    case "10DE1F0737321462":
                    case "10DE1F0737331462":
                    case "10DE1F0237331462":
                    case "10DE1F02C7501462":
                    case "10DE1F0837381462":
                    case "10DE1F0837391462":
                    case "10DE1E84373E1462":
                    case "10DE1E84373F1462":
                    case "10DE1E89373E1462":
                    case "10DE1E89373F1462":
                    case "10DE1F08373E1462":
                    case "10DE1F08373F1462":
                        Canvas_DevicePanel.Children.Add(Panel_2080Ti_GAMING_Back);
                        break;
                    case "10DE220638821462":
                    case "10DE220638831462":
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Back);
                        break;
                    case "10DE220438861462":
                    case "10DE220438821462":
                    case "10DE220438831462":

                    case "10DE220638971462":
                    case "10DE220638941462":
                    case "10DE220638951462":

                    case "10DE221638971462":
                    case "10DE221638941462":
                    case "10DE221638951462":
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Back);
                        break;
                    case "10DE220350901462":
                        Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_Suprim16Pin_Back);
                        break;
                    case "10DE248439011462":
                    case "10DE248439021462":
                    case "10DE2484390C1462":
                    case "10DE249439011462":
                    case "10DE249439021462":
                    case "10DE248250511462":
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":
                        // These nine IDs and the three groups just above make up one preset group
                        // in SetFlipSide.
                        Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Back2);
                        break;

                    // The three VID/PID keys and 10DE268451051462 have no case in SetFlipSide, so
                    // their box state is never preset there. They are handled only here.
                    case "VID_1038&PID_1126":
                        //MPG27CQ
                        Canvas_DevicePanel.Children.Add(Panel_MPG27CQ_Back);
                        NeedRotation = false;
                        break;
                    case "VID_1038&PID_1128":
                        //MPG34
                        Canvas_DevicePanel.Children.Add(Panel_MPG34_Back);
                        NeedRotation = false;
                        break;
                    case "VID_1038&PID_1136":
                        //MEG38
                        Canvas_DevicePanel.Children.Add(Panel_MEG38_Back);
                        NeedRotation = false;
                        break;

                    case "10DE268451051462":
                        Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS41_Back);
                        break;

                    // An unknown device leaves the canvas empty, and the sizing step below is then
                    // skipped.
                    default:
                        break;
                }

                // Only Children[0] is sized; it is the sole child because at most one panel is
                // added after the clear. Every back panel is forced to 1360 by 800, whatever size
                // it had before.
                if (Canvas_DevicePanel.Children.Count > 0)
                {
                    (Canvas_DevicePanel.Children[0] as UserControl).Width = 1360;
                    (Canvas_DevicePanel.Children[0] as UserControl).Height = 800;
                }
                

                if (NeedRotation)
                {
                    SetAnimationOn();
                    Canvas_DevicePanel.Visibility = Visibility.Hidden;
                    Canvas_DevicePanel.Visibility = Visibility.Visible;
                }
            }
        #endregion
    }
}
