/*
 * Chooses which face of a graphics card or other device is drawn in the device panel, and keeps
 * the flip checkbox in step with the selected part. SetFlipSide looks at the part at a given index
 * and maps its device string through DataCenter.List_FileUI_Define to a device code. It then ticks
 * CheckBox_Flip when the part's display name does not mark it as the front, or, for one group, the
 * side. CheckBox_Flip_Checked resolves the device code the same way, but from the second '|' field
 * of CurrentPartTag. It then replaces whatever is in Canvas_DevicePanel with the matching
 * back-side panel and sizes it to 1360 by 800.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using CS_CommonAPI;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Mystic_Light.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Updates only the check state of CheckBox_Flip for the part at index and draws nothing
        /// itself. index must be a valid position in MainData.List_PartItem. Parts whose ItemType
        /// lacks "SV", and devices whose code matches no case, leave the checkbox as it was.
        /// Setting IsChecked to true raises the checkbox's Checked event in WPF, so any handler
        /// attached to that event runs inside this call.
        /// </summary>
        public void SetFlipSide(int index)
        {
            // IndexOf returns -1 when "SV" is absent, so this is a substring test anywhere in
            // ItemType, compared case-sensitively under the current culture.
            if (MainData.List_PartItem[index].ItemType.IndexOf("SV") > -1)
            {
                //獲取裝置名称
                string STR_Device = tempList[0].MainDevice;
                // The device string comes from the first entry of tempList whatever index is, so
                // tempList must hold at least one item. Each define entry is split on commas;
                // field 1 is compared with the device string and, on the first hit, field 0
                // replaces it. For example, an entry "X,Y" with device "Y" turns STR_Device into
                // "X". With no hit, the raw device string goes into the switch. Every entry needs
                // at least two fields, or reading field 1 throws.
                for (int i = 0; i < DataCenter.List_FileUI_Define.Count; i++)
                {
                    string[] split_Str_UI = DataCenter.List_FileUI_Define[i].Split(',');
                    if (split_Str_UI[1] == STR_Device)
                    {
                        STR_Device = split_Str_UI[0];
                        // Stopping here keeps the first matching entry when several entries share
                        // the same field 1.
                        break;
                    }
                }

                // Each case group lists the codes of one card family and matches a group in
                // CheckBox_Flip_Checked, so the checkbox state and the panel shown line up.
                switch (STR_Device)
                {
                    //1080Ti Gaming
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
                        // IndexOf(...) <= -1 is true only when "Front" is missing from ShowName. A
                        // name containing "Front" unchecks the box; any other name checks it.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //Duke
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
                        // Every group except the Lightning one uses this same "Front" test, so a
                        // change in how part names mark the front has to be made in each case.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //1080Ti Gaming 2
                    case "10DE1B8033611462":
                    case "10DE1B80336A1462":
                    case "10DE1B8133031462":
                    case "10DE1B8133051462":
                    case "10DE1B81330C1462":
                    case "10DE1B81330D1462":
                    case "10DE1B0636041462":
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //1080Ti Lightning
                    case "10DE1B0636601462":
                    case "10DE1B0636611462":
                    case "10DE1B0636621462":
                    case "10DE1B0636641462":
                    // This code has no case in CheckBox_Flip_Checked, so checking the box for it
                    // leaves the device panel empty.
                    case "10DE1B06120F10DE":
                        // Unlike the other groups, the word tested here is "Side" rather than
                        // "Front"; a ShowName containing "Side" unchecks the box.
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Side") <= -1;
                        break;

                    //1080Ti TRIO
                    case "10DE1B06360B1462":
                    case "10DE1B06360C1462":
                    case "10DE1B06360D1462":
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //2080Ti TRIO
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
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //2080Ti GAMING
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
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //3080 TRIO
                    case "10DE220638821462":
                    case "10DE220638831462":
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //3080 TRIO Suprim
                    case "10DE220438861462":
                    case "10DE220438821462":
                    case "10DE220438831462":
                    case "10DE220638971462":
                    case "10DE220638941462":
                    case "10DE220638951462":
                    case "10DE221638971462":
                    case "10DE221638941462":
                    case "10DE221638951462":
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //3090 TRIO Suprim 16Pin
                    case "10DE220350901462":
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;

                    //3080 TRIO Suprim-2
                    case "10DE248439011462":
                    case "10DE248439021462":
                    case "10DE2484390C1462":
                    case "10DE249439011462":
                    case "10DE249439021462":
                    case "10DE248250511462":
                    case "10DE220538881462":
                    case "10DE220538891462":
                    case "10DE220838971462":
                        CheckBox_Flip.IsChecked = MainData.List_PartItem[index].ShowName.IndexOf("Front") <= -1;
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the back-side panel for the current part's device. It returns without change until
        /// bInited is set, when no part is selected (CurrentPartIndex below zero), or when tempList
        /// is empty. The canvas is rebuilt from scratch on every call, so running it twice for the
        /// same device still leaves one panel.
        /// </summary>
        private void CheckBox_Flip_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInited)
                return;

            // CurrentPartIndex and tempList are only tested here, not read further; the device
            // comes from CurrentPartTag instead of tempList as in SetFlipSide.
            if (CurrentPartIndex < 0 || tempList.Count <= 0)
                return;

            // CurrentPartTag must hold '|'-separated fields with the device string in field 1; a
            // tag without a '|' makes strInfo[1] throw.
            string[] strInfo = CurrentPartTag.Split('|');
            // Clearing first detaches the panel shown before, keeping the canvas to one child. A
            // WPF element can have only one logical parent, so adding a panel that is still
            // attached would throw.
            Canvas_DevicePanel.Children.Clear();
            bool b3rdLogo = false;

            //獲取裝置名称
            string STR_Device = strInfo[1];

            // Same lookup as in SetFlipSide: the first define entry whose field 1 equals the
            // device string supplies field 0 as the code, and an unmatched string passes through
            // unchanged.
            for (int i = 0; i < DataCenter.List_FileUI_Define.Count; i++)
            {
                string[] split_Str_UI = DataCenter.List_FileUI_Define[i].Split(',');
                if (split_Str_UI[1] == STR_Device)
                {
                    STR_Device = split_Str_UI[0];
                    break;
                }
            }

            // A code with no case adds nothing, so the canvas stays empty after the Clear above.
            switch (STR_Device)
            {
                //1080Ti Gaming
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
                    // The panels are existing fields reused on every call rather than new
                    // instances, which is why the Clear above is needed when the same device is
                    // flipped again.
                    Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back);
                    break;

                //Duke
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

                //1080Ti Gaming 2
                case "10DE1B8033611462":
                case "10DE1B80336A1462":
                case "10DE1B8133031462":
                case "10DE1B8133051462":
                case "10DE1B81330C1462":
                case "10DE1B81330D1462":
                case "10DE1B0636041462":
                    Canvas_DevicePanel.Children.Add(Panel_1080Ti_Gaming_Back2);
                    break;

                //1080Ti Lightning
                case "10DE1B0636601462":
                case "10DE1B0636611462":
                case "10DE1B0636621462":
                case "10DE1B0636641462":
                    // Only this group repositions its panel, setting the attached Canvas.Top to
                    // -20 before adding it. The value stays on the panel for later calls.
                    Panel_1080Ti_Lightning_Back.SetValue(Canvas.TopProperty, -20.00);
                    Canvas_DevicePanel.Children.Add(Panel_1080Ti_Lightning_Back);
                    break;

                //1080Ti TRIO
                case "10DE1B06360B1462":
                case "10DE1B06360C1462":
                case "10DE1B06360D1462":
                    Canvas_DevicePanel.Children.Add(Panel_1080Ti_TRIO_Back);
                    break;

                //2080Ti TRIO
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

                //2080Ti GAMING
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

                //3080 TRIO
                case "10DE220638821462":
                case "10DE220638831462":
                    Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Back);
                    break;

                //3080 TRIO Suprim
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

                //3090 TRIO Suprim 16Pin
                case "10DE220350901462":
                    Canvas_DevicePanel.Children.Add(Panel_3090_TRIO_Suprim16Pin_Back);
                    break;

                //3080 TRIO Suprim-2
                case "10DE248439011462":
                case "10DE248439021462":
                case "10DE2484390C1462":
                case "10DE249439011462":
                case "10DE249439021462":
                case "10DE248250511462":
                case "10DE220538881462":
                case "10DE220538891462":
                case "10DE220838971462":
                    Canvas_DevicePanel.Children.Add(Panel_3080_TRIO_Suprim_Back2);
                    break;

                //Gaming Back
                case "VID_1038&PID_1126":
                    // These three VID/PID-style codes have no case in SetFlipSide, which therefore
                    // never changes the checkbox for them.
                    Canvas_DevicePanel.Children.Add(Panel_MPG27CQ_Back);
                    b3rdLogo = false;
                    break;
                //MPG34
                case "VID_1038&PID_1128":
                    Canvas_DevicePanel.Children.Add(Panel_MPG34_Back);
                    b3rdLogo = false;
                    break;
                //MEG38
                case "VID_1038&PID_1136":
                    Canvas_DevicePanel.Children.Add(Panel_MEG38_Back);
                    b3rdLogo = false;
                    break;

                //4080 TRIO Suprim-2
                case "10DE268451051462":
                    // This code is also handled only here; SetFlipSide leaves the checkbox alone
                    // for it.
                    Canvas_DevicePanel.Children.Add(Panel_4000_AD103_TRIO_MS41_Back);
                    break;
            }

            // After the Clear and at most one Add, Children[0] is the panel just chosen. It gets a
            // fixed size of 1360 by 800, overriding any earlier size. The cast with as expects
            // every panel to be a UserControl.
            if (Canvas_DevicePanel.Children.Count > 0)
            {
                (Canvas_DevicePanel.Children[0] as UserControl).Width = 1360;
                (Canvas_DevicePanel.Children[0] as UserControl).Height = 800;
            }

            if (b3rdLogo)
            {
                SetAnimationOn();
                this.Canvas_DevicePanel.Visibility = Visibility.Hidden;
                this.Canvas_DevicePanel.Visibility = Visibility.Visible;
            }
        }
    }
};
