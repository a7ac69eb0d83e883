/*
 * Hosts the main panel of a cooling settings screen: five profile radio buttons, a name box, and
 * buttons for export, import, default, apply and rename, which all relay work to the modules
 * listed in DataCenter.PlatformInfo.CoolingWizard_Define through DataCenter.Transfer_ToModule.
 * LoadSettings prepares the shared DataCenter._Settings and default names, UserControl_Loaded
 * builds the buttons and lays out the content panels through GeneratorContent, and profile
 * switches go through VerifyChangeProfile. Unsaved edits are tracked in
 * DataCenter.Dict_AlertNotSave; when one is pending, the requested index waits in
 * DataCenter.iCurProfileTempIndex and the message overlay decides, with DataCenter.CurMsgType
 * telling the Yes/No handlers which question is open.
 */
using System;

namespace UC_Cooling_Wizard {
    
    public partial class MainUI : System.Windows.Controls.UserControl {

        public MainUI()
        {
            // The XAML must be loaded first so that resource lookup and the named elements exist.
            InitializeComponent();
            //*************Resources***********
            try
            {
                // TryFindResource returns null rather than throwing when the key is absent, and
                // the as-cast also yields null for a non-Storyboard value, so a missing resource
                // leaves the shared field null.
                DataCenter.Storyboard_LoadingTransform = this.TryFindResource("Storyboard_LoadingTransform") as System.Windows.Media.Animation.Storyboard;
            }
            catch
            {
                EX_Log.Print("Can't find LoadingTransform resources.");
            }
        }

        internal void SetLoadingTransform(System.Windows.Visibility _Visibility)
        {
            // Only Visible maps to the show command; Hidden and Collapsed both send the hide
            // command.
            if (_Visibility == System.Windows.Visibility.Visible)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
            }
            else
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
            }
        }

        //********Radio Button************
        System.Windows.Controls.RadioButton[] ArrRadioButton = new System.Windows.Controls.RadioButton[5];

        /// <summary>
        /// Localized default names "&lt;Profile&gt; 1" to "&lt;Profile&gt; 5", filled by
        /// LoadSettings; the Yes handler reads them back when a rename is left blank.
        /// </summary>
        private string[] ArrDefaultProfile = new string[5];

        /// <summary>
        /// Guards the one-time creation of the radio buttons so repeated Loaded events do not add
        /// duplicates to Canvas_Main.
        /// </summary>
        internal bool Is_UI_Defined = false;

        //********Load UI content************
        //***************************************
        internal void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opening the page discards any pending unsaved-change flags, so no alert is raised
            // for edits made before the reload.
            DataCenter.Dict_AlertNotSave.Clear();

            //***UI・Background_Mask***************************************
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            EX_Log.Print("# Load UI content.");

            //**Set info************************
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                // Each platform value sets its own header icon size and offset, and moves the
                // title to the icon's right; any platform not listed hides the icon and puts the
                // title at x=90.
                case (UInt32)EnumUIPlatform.Katana:
                    Image_Title_Icon.Width = 200;
                    Image_Title_Icon.Height = 180;
                    Image_Title_Icon.Margin = new System.Windows.Thickness(90, 43, 0, 0);
                    Image_Title_Icon.Visibility = System.Windows.Visibility.Visible;
                    TxtBlock_Title.Margin = new System.Windows.Thickness(300, 104, 0, 0);
                    Border_Line.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case (UInt32)EnumUIPlatform.Dragon:
                    Image_Title_Icon.Width = 145;
                    Image_Title_Icon.Height = 145;
                    Image_Title_Icon.Margin = new System.Windows.Thickness(90, 53, 0, 0);
                    Image_Title_Icon.Visibility = System.Windows.Visibility.Visible;
                    TxtBlock_Title.Margin = new System.Windows.Thickness(245, 104, 0, 0);
                    Border_Line.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (UInt32)EnumUIPlatform.Raider:
                case (UInt32)EnumUIPlatform.Raider_V2:
                    Image_Title_Icon.Width = 50;
                    Image_Title_Icon.Height = 50;
                    Image_Title_Icon.Margin = new System.Windows.Thickness(90, 115, 0, 0);
                    Image_Title_Icon.Visibility = System.Windows.Visibility.Visible;
                    TxtBlock_Title.Margin = new System.Windows.Thickness(150, 104, 0, 0);
                    Border_Line.Visibility = System.Windows.Visibility.Visible;
                    break;
                case (UInt32)EnumUIPlatform.Stealth:
                case (UInt32)EnumUIPlatform.Trident3:
                    Image_Title_Icon.Width = 200;
                    Image_Title_Icon.Height = 200;
                    Image_Title_Icon.Margin = new System.Windows.Thickness(40, 5, 0, 0);
                    Image_Title_Icon.Visibility = System.Windows.Visibility.Visible;
                    TxtBlock_Title.Margin = new System.Windows.Thickness(249, 104, 0, 0);
                    Border_Line.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                default:
                    Image_Title_Icon.Visibility = System.Windows.Visibility.Collapsed;
                    TxtBlock_Title.Margin = new System.Windows.Thickness(90, 104, 0, 0);
                    break;
            }

            string StrBuffer = "";

            // On later loads the existing buttons only get their text, style and accessible name
            // refreshed, because names can change between loads.
            if (Is_UI_Defined == true)
            {
                for (int i = 0; i < ArrRadioButton.Length; i++)
                {
                    ArrRadioButton[i].Content = DataCenter._Settings.ArrProfileName[i];
                    ArrRadioButton[i].SetResourceReference(System.Windows.Controls.RadioButton.StyleProperty, "CoolingWizard_Style_RadioButton");
                    ArrRadioButton[i].SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (DataCenter._Settings.ArrProfileName[i] ?? ""));
                }
            }
            else
            {
                for (int i = 0; i < ArrRadioButton.Length; i++)
                {
                    ArrRadioButton[i] = new System.Windows.Controls.RadioButton();
                    // Buttons are spaced 525 px apart on one row at y=259, so index 0 sits at x=88
                    // and index 4 at x=88+2100=2188.
                    ArrRadioButton[i].Margin = new System.Windows.Thickness(88 + 525 * i, 259, 0, 0);
                    // The Tag holds the profile index that RadioBtn_Profile_Click reads back.
                    ArrRadioButton[i].Tag = i;
                    ArrRadioButton[i].Content = DataCenter._Settings.ArrProfileName[i];
                    ArrRadioButton[i].SetResourceReference(System.Windows.Controls.RadioButton.StyleProperty, "CoolingWizard_Style_RadioButton");
                    // A ZIndex of -1 draws the buttons beneath Canvas_Main children that keep the
                    // default of 0.
                    System.Windows.Controls.Panel.SetZIndex(ArrRadioButton[i], -1);
                    ArrRadioButton[i].Click += RadioBtn_Profile_Click;
                    ArrRadioButton[i].SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (DataCenter._Settings.ArrProfileName[i] ?? ""));
                    Canvas_Main.Children.Add(ArrRadioButton[i]);
                }

                Is_UI_Defined = true;
            }

            // The stored index is read from a registry key built from the current user's SID, so
            // each user keeps their own selection.
            int iCurIndex = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Cooling Wizard\\" + DataCenter.PlatformInfo.CurUserSID, "CurIndex");
            if (iCurIndex > -1)
            {
                // The profile held in settings is checked first; if the registry index differs,
                // the settings file is written and modules are told about the settings profile
                // before iCurProfile is replaced by the registry value.
                ArrRadioButton[DataCenter._Settings.iCurProfile].IsChecked = true;
                if (DataCenter._Settings.iCurProfile != iCurIndex)
                {
                    TxtBox_CurProfile.Text = DataCenter._Settings.ArrProfileName[DataCenter._Settings.iCurProfile];
                    if (DataCenter.Transfer_ToModule != null)
                    {
                        CS_CommonAPI.C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Cooling Wizard\", "Settings.dat", CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter._Settings));

                        for (int j = 0; j < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; j++)
                        {
                            object objRet = DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[j], "ChangeProfile", DataCenter._Settings.iCurProfile);
                            if (objRet != null)
                            {
                                System.Diagnostics.Trace.WriteLine(Convert.ToString(objRet));
                            }
                        }
                    }
                }
                DataCenter._Settings.iCurProfile = iCurIndex;
            }

            // Shows the name of whichever index ended up current.
            TxtBox_CurProfile.Text = DataCenter._Settings.ArrProfileName[DataCenter._Settings.iCurProfile];

            //***Bind MulLanguage TextBlock
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Edit Profile");
            // A blank translation leaves the accessible name set in XAML in place; the same check
            // repeats for each button below.
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_ProfileEdit.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Save");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_ProfileSave.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Export Settings");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_ExportProfile.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Import Settings");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_ImportProfile.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Default");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_DefaultProfile.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Apply");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_Apply.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Yes");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_Msg_Yes.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }
            StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Cancel");
            if (!string.IsNullOrWhiteSpace(StrBuffer))
            {
                Btn_Msg_Cancel.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, StrBuffer);
            }

            // Copies each content panel's own support flag into the platform definition;
            // ArrCacheIndex maps the child's position in Canvas_Content to its slot in the
            // definition arrays.
            for (int i = 0; i < Canvas_Content.Children.Count; i++)
            {
                object objTag = (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Tag;
                if (objTag is CS_CommonAPI.CoolingWizard_PanelInfo)
                {
                    CS_CommonAPI.CoolingWizard_PanelInfo StrSettings = (CS_CommonAPI.CoolingWizard_PanelInfo)objTag;
                    DataCenter.PlatformInfo.CoolingWizard_Define.IsSupport[DataCenter.ArrCacheIndex[i]] = StrSettings.IsSupport;
                }
            }

            //***Active module******
            if (DataCenter.Transfer_ToModule != null)
            {
                // Every module receives the whole definition, including the IsSupport flags just
                // synced.
                for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                {
                    DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ActiveModule", DataCenter.PlatformInfo.CoolingWizard_Define);
                }
            }

            // Layout runs after the support flags are synced, because it shows only supported
            // panels.
            GeneratorContent();

            //************************************

            if (sender != null)
            {
                // A null sender means the method was called directly rather than by the Loaded
                // event, and then the profile is not pushed to the modules again.
                ArrRadioButton[DataCenter._Settings.iCurProfile].IsChecked = true;

                if (DataCenter.Transfer_ToModule != null)
                {
                    for (int j = 0; j < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; j++)
                    {
                        object objRet = DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[j], "ChangeProfile", DataCenter._Settings.iCurProfile);
                        if (objRet != null)
                        {
                            System.Diagnostics.Trace.WriteLine(Convert.ToString(objRet));
                        }
                    }
                }
            }

            // Closes the mask opened at the start of this method.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Places the content panels in two passes. Sort 1 panels take the full width and stack
        /// downward, resetting the column offset to 0; sort 2 panels stack in the left column and
        /// set the right column's x to their width. The second pass stacks sort 3 panels at that x,
        /// starting from the height reached by sort 1 panels only. Example: A sort 1 height 100, B
        /// sort 2 width 800 height 300, C sort 3 height 150 puts A at y=0, B at y=100, C at
        /// (800,100), and the canvas height becomes max(400,250)+50=450, raised to the 1055
        /// minimum.
        /// </summary>
        internal void GeneratorContent()
        {
            double DblWidth = 0;
            double DblHeight = 0;
            double DblHalfHeight = 0;
            object objTag;

            for (int i = 0; i < Canvas_Content.Children.Count; i++)
            {
                objTag = (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Tag;
                if (objTag is CS_CommonAPI.CoolingWizard_PanelInfo)
                {
                    CS_CommonAPI.CoolingWizard_PanelInfo PanelInfo = (CS_CommonAPI.CoolingWizard_PanelInfo)objTag;
                    // A supported panel with a Sort value other than 1, 2 or 3 matches no case in
                    // either pass and keeps its current visibility and margin.
                    if (PanelInfo.IsSupport == true)
                    {
                        switch (DataCenter.PlatformInfo.CoolingWizard_Define.Sort[DataCenter.ArrCacheIndex[i]])
                        {
                            case 1:
                                (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Margin = new System.Windows.Thickness(0, DblHeight, 0, 0);
                                DblWidth = 0;
                                DblHeight += PanelInfo.dblHeight;
                                DblHalfHeight += PanelInfo.dblHeight;
                                Canvas_Content.Children[i].Visibility = System.Windows.Visibility.Visible;
                                break;

                            case 2:
                                (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Margin = new System.Windows.Thickness(0, DblHeight, 0, 0);
                                DblWidth = PanelInfo.dblWidth;
                                DblHeight += PanelInfo.dblHeight;
                                Canvas_Content.Children[i].Visibility = System.Windows.Visibility.Visible;
                                break;
                        }

                        EX_Log.Print($"  {PanelInfo.Component} is support [{DataCenter.PlatformInfo.CoolingWizard_Define.Sort[DataCenter.ArrCacheIndex[i]]}].");
                        // Skips the collapse below; unsupported panels, or children whose Tag
                        // holds no panel info, fall through and are hidden.
                        continue;
                    }
                }

                objTag = (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Tag;
                if (objTag is CS_CommonAPI.CoolingWizard_PanelInfo)
                {
                    CS_CommonAPI.CoolingWizard_PanelInfo defaultSettings = (CS_CommonAPI.CoolingWizard_PanelInfo)objTag;
                    EX_Log.Print($"  {defaultSettings.Component} is not support.");
                }
                Canvas_Content.Children[i].Visibility = System.Windows.Visibility.Collapsed;
            }

            // The right column waits for the first pass because its x comes from the last sort 2
            // panel's width.
            for (int i = 0; i < Canvas_Content.Children.Count; i++)
            {
                objTag = (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Tag;
                if (objTag is CS_CommonAPI.CoolingWizard_PanelInfo)
                {
                    CS_CommonAPI.CoolingWizard_PanelInfo PanelInfo = (CS_CommonAPI.CoolingWizard_PanelInfo)objTag;
                    if (PanelInfo.IsSupport == true)
                    {
                        if (DataCenter.PlatformInfo.CoolingWizard_Define.Sort[DataCenter.ArrCacheIndex[i]] == 3)
                        {
                            (Canvas_Content.Children[i] as System.Windows.Controls.UserControl).Margin = new System.Windows.Thickness(DblWidth, DblHalfHeight, 0, 0);
                            DblHalfHeight += PanelInfo.dblHeight;
                            Canvas_Content.Children[i].Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
            }

            // The extra 50 pads the bottom, and the 1055 floor keeps short layouts at a fixed
            // minimum height.
            Canvas_Content.Height = Math.Max(DblHeight, DblHalfHeight) + 50;
            if (Canvas_Content.Height <= 1055)
            {
                Canvas_Content.Height = 1055;
            }
            // Other code reads the final height from the shared DataCenter field.
            DataCenter.RealContentH = Canvas_Content.Height;
        }

        //********Global methods************
        //******************************************
        private void ChangeProfile()
        {
            // A negative index means no profile is selected, and the whole switch is skipped.
            if (DataCenter._Settings.iCurProfile > -1)
            {
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

                // Switching profiles drops any pending unsaved-change flags.
                DataCenter.Dict_AlertNotSave.Clear();

                ArrRadioButton[DataCenter._Settings.iCurProfile].IsChecked = true;

                TxtBox_CurProfile.Text = DataCenter._Settings.ArrProfileName[DataCenter._Settings.iCurProfile];

                if (DataCenter.Transfer_ToModule != null)
                {
                    // Persists the settings as JSON before the profile change is broadcast.
                    CS_CommonAPI.C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Cooling Wizard\", "Settings.dat", CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter._Settings));

                    // The command buffer is kept at 9 bytes, the profile index goes in byte 8, and
                    // the message is sent with 9999 as its second argument.
                    Array.Resize(ref DataCenter.CMD_CoolingWizard_ChangeProfile, 9);
                    DataCenter.CMD_CoolingWizard_ChangeProfile[8] = Convert.ToByte(DataCenter._Settings.iCurProfile);
                    CS_CommonAPI.C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_CoolingWizard_ChangeProfile);

                    // Each module then gets the new index directly; any value it returns is
                    // written to the trace output only.
                    for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                    {
                        object objRet = DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ChangeProfile", DataCenter._Settings.iCurProfile);
                        if (objRet != null)
                        {
                            System.Diagnostics.Trace.WriteLine(Convert.ToString(objRet));
                        }
                    }
                }

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Re-sends the current index without touching the UI, so after a refused external change
        /// the other side is told which profile is still in use.
        /// </summary>
        private void RestoreProfile()
        {
            Array.Resize(ref DataCenter.CMD_CoolingWizard_ChangeProfile, 9);
            DataCenter.CMD_CoolingWizard_ChangeProfile[8] = Convert.ToByte(DataCenter._Settings.iCurProfile);
            CS_CommonAPI.C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_CoolingWizard_ChangeProfile);
        }

        internal void VerifyChangeProfile(string StrType, int iIndex)
        {
            // A value of 1 anywhere in the dictionary marks an unsaved edit; the switch is then
            // deferred and confirmed through the message overlay.
            if (DataCenter.Dict_AlertNotSave.ContainsValue(1))
            {
                DataCenter.iCurProfileTempIndex = iIndex;

                // The click has already checked the new button, so the old one is checked again
                // until the user confirms.
                ArrRadioButton[DataCenter._Settings.iCurProfile].IsChecked = true;

                ShowAlertNotSave(StrType);
            }
            else
            {
                DataCenter._Settings.iCurProfile = iIndex;
                ChangeProfile();
            }
        }

        //**Mode1**************************************************
        private void RadioBtn_Profile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Tag set when the buttons were created supplies the profile index.
            VerifyChangeProfile("ChangeProfileAlert", Convert.ToInt32((sender as System.Windows.Controls.RadioButton).Tag));
        }

        //*********R2U Features******************************
        private void Btn_ExportProfile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.Transfer_ToModule != null)
            {
                System.Text.StringBuilder StrSetting = new System.Text.StringBuilder();

                // Each module's section starts with a "[module]" header line, followed by the text
                // the module returns, so Btn_ImportProfile_Click can split the file by the same
                // headers.
                for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                {
                    StrSetting.AppendLine("[" + DataCenter.PlatformInfo.CoolingWizard_Define.Module[i] + "]");

                    object objRet = DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ExportProfile", "");
                    if (objRet != null)
                    {
                        StrSetting.AppendLine(Convert.ToString(objRet));
                    }
                }

                // The length is above zero whenever at least one module exists, because the header
                // is always appended.
                if (StrSetting.Length > 0)
                {
                    var openFileDialog = new System.Windows.Forms.SaveFileDialog();
                    openFileDialog.Title = DataCenter._Main.ToMultiStr("T_CoolingWizard_ExportSettings");
                    openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    openFileDialog.FileName = "ProfileData.dat";
                    openFileDialog.Filter = "Profile files (*.dat)|*.dat";
                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The chosen path is split into folder plus trailing backslash and file
                        // name for WriteStrToFile.
                        CS_CommonAPI.C_File.WriteStrToFile(System.IO.Path.GetDirectoryName(openFileDialog.FileName) + @"\", System.IO.Path.GetFileName(openFileDialog.FileName), StrSetting.ToString());
                    }
                }
            }
        }

        private void Btn_ImportProfile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.Transfer_ToModule != null)
            {
                var openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Title = DataCenter._Main.ToMultiStr("T_CoolingWizard_ImportSettings");
                openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                openFileDialog.FileName = "ProfileData.dat";
                openFileDialog.Filter = "Profile files (*.dat)|*.dat";
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Each module's section runs from its "[module]" line to the next line
                    // starting with "[" or to the end of the file. Example: lines "[A]", "x", "y",
                    // "[B]", "z" send "x\ny\n" to A and "z\n" to B.
                    System.Collections.Generic.List<string> StrSettings = CS_CommonAPI.C_File.GetFileContent_List(openFileDialog.FileName);
                    if (StrSettings != null && StrSettings.Count > 0)
                    {
                        for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                        {
                            for (int j = 0; j < StrSettings.Count; j++)
                            {
                                if (StrSettings[j].Equals("[" + DataCenter.PlatformInfo.CoolingWizard_Define.Module[i] + "]"))
                                {
                                    System.Text.StringBuilder StrBuffer = new System.Text.StringBuilder();

                                    // A header on the file's last line starts no inner loop, so
                                    // that module gets no call.
                                    for (int k = j + 1; k < StrSettings.Count; k++)
                                    {
                                        if (StrSettings[k].StartsWith("["))
                                        {
                                            // Moving j to the next header makes the outer scan
                                            // continue after the section just read.
                                            j = k;
                                            DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ImportProfile", StrBuffer.ToString());
                                            break;
                                        }
                                        else if (k == (StrSettings.Count - 1))
                                        {
                                            StrBuffer.AppendLine(StrSettings[k]);
                                            DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ImportProfile", StrBuffer.ToString());
                                            break;
                                        }
                                        else
                                        {
                                            StrBuffer.AppendLine(StrSettings[k]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Btn_DefaultProfile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter.Transfer_ToModule != null)
            {
                for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                {
                    DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "DefaultProfile", "");
                }
            }
        }

        private async void Btn_Apply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Applying counts as saving, so the unsaved-change flags are cleared first.
            DataCenter.Dict_AlertNotSave.Clear();

            if (DataCenter.Transfer_ToModule != null)
            {
                // The module calls run on a worker thread so the UI stays responsive; the await
                // resumes on the UI thread once all modules have been called.
                await System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    for (int i = 0; i < DataCenter.PlatformInfo.CoolingWizard_Define.Module.Count; i++)
                    {
                        DataCenter.Transfer_ToModule(DataCenter.PlatformInfo.CoolingWizard_Define.Module[i], "ApplyProfile", "");
                    }
                });
            }
        }

        private void Btn_ProfileEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            // Edit mode swaps the Edit button for Save and unlocks the name box, while the rest of
            // Canvas_Main is disabled and dimmed under Border_MaskFeatures.
            Btn_ProfileEdit.Visibility = System.Windows.Visibility.Collapsed;
            Btn_ProfileSave.Visibility = System.Windows.Visibility.Visible;
            TxtBox_CurProfile.IsReadOnly = false;

            Border_MaskFeatures.Visibility = System.Windows.Visibility.Visible;
            Canvas_Main.IsEnabled = false;
            // The Creator platform uses stronger dimming, 0.3 opacity, than the others at 0.7.
            if (DataCenter.PlatformInfo.UI_Platform != (UInt32)EnumUIPlatform.Creator)
            {
                Canvas_Main.Opacity = 0.7;
            }
            else
            {
                Canvas_Main.Opacity = 0.3;
            }

            // Keeps the name shown before editing so Btn_Msg_No_Click can restore it.
            _ProfileNameTemp = TxtBox_CurProfile.Text;
        }

        /// <summary>
        /// Leaves edit mode and opens the confirmation overlay; the name is committed only in
        /// Btn_Msg_Yes_Click under the "ProfileChangeAsk" message type.
        /// </summary>
        private void Btn_ProfileSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            Btn_ProfileEdit.Visibility = System.Windows.Visibility.Visible;
            Btn_ProfileSave.Visibility = System.Windows.Visibility.Collapsed;
            TxtBox_CurProfile.IsReadOnly = true;

            Canvas_Main.IsEnabled = true;
            Canvas_Main.Opacity = 1;

            DataCenter.CurMsgType = "ProfileChangeAsk";
            Btn_Msg_Yes.Content = this.TryFindResource("T_CoolingWizard_Yes") as string;
            TxtBlock_Msg_DisplayStr.Text = this.TryFindResource("T_CoolingWizard_ProfileChangeAsk") as string;
            Canvas_Mask_Msg.Visibility = System.Windows.Visibility.Visible;
            Border_MaskFeatures.Visibility = System.Windows.Visibility.Collapsed;

            // Focus is taken off the main and edit canvases while the overlay is open; both Yes
            // and No handlers restore it.
            Canvas_Main.Focusable = false;
            Canvas_EditProfile.Focusable = false;
        }

        private void Btn_Msg_No_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Canvas_Mask_Msg.Visibility = System.Windows.Visibility.Collapsed;
            Border_MaskFeatures.Visibility = System.Windows.Visibility.Collapsed;

            Canvas_Main.Focusable = true;
            Canvas_EditProfile.Focusable = true;

            // Declining a rename restores the saved name; declining one of the three lock
            // questions sends the in-page lock command; declining an external profile change
            // re-sends the current index.
            switch (DataCenter.CurMsgType)
            {
                case "ProfileChangeAsk":
                    TxtBox_CurProfile.Text = _ProfileNameTemp;
                    _ProfileNameTemp = "";
                    break;

                case "CMD_MysticLight_LockUI":
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LockUI_in_CW);
                    break;
                case "CMD_MysticLight_UnLockUI_Close":
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LockUI_in_CW);
                    break;
                case "CMD_MysticLight_UnLockUI_Exit":
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_LockUI_in_CW);
                    break;

                case "ExternalChangeProfileAlert":
                    RestoreProfile();
                    break;
            }

            // Cleared so a later click cannot act on a question that is no longer open.
            DataCenter.CurMsgType = "";

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Btn_Msg_Yes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Canvas_Mask_Msg.Visibility = System.Windows.Visibility.Collapsed;
            Border_MaskFeatures.Visibility = System.Windows.Visibility.Collapsed;

            Canvas_Main.Focusable = true;
            Canvas_EditProfile.Focusable = true;

            switch (DataCenter.CurMsgType)
            {
                case "ProfileChangeAsk":
                    // A non-blank name is marked custom with 1; a blank one is marked 0 and
                    // replaced by the default name, which LoadSettings will keep localized.
                    if (!string.IsNullOrWhiteSpace(TxtBox_CurProfile.Text))
                    {
                        DataCenter._Settings.ArrProfileChange[DataCenter._Settings.iCurProfile] = 1;
                    }
                    else
                    {
                        DataCenter._Settings.ArrProfileChange[DataCenter._Settings.iCurProfile] = 0;
                        TxtBox_CurProfile.Text = ArrDefaultProfile[DataCenter._Settings.iCurProfile];
                    }

                    DataCenter._Settings.ArrProfileName[DataCenter._Settings.iCurProfile] = TxtBox_CurProfile.Text;
                    ArrRadioButton[DataCenter._Settings.iCurProfile].Content = DataCenter._Settings.ArrProfileName[DataCenter._Settings.iCurProfile];

                    CS_CommonAPI.C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Cooling Wizard\", "Settings.dat", CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter._Settings));

                    {
                        string StrBuffer = DataCenter._Main.ToMultiStr("T_CoolingWizard_Profile");
                        if (!string.IsNullOrWhiteSpace(StrBuffer))
                        {
                            // The accessible name gets the translated "Profile" prefix only when
                            // that translation is non-blank; otherwise the value set at load time
                            // stays.
                            ArrRadioButton[DataCenter._Settings.iCurProfile].SetValue(System.Windows.Automation.AutomationProperties.NameProperty, (StrBuffer + DataCenter._Settings.ArrProfileName[DataCenter._Settings.iCurProfile]));
                        }
                    }

                    {
                        // Names are sent as double-quoted strings separated by newlines, e.g.
                        // "\"Profile 1\"\n\"Profile 2\"..." for all five, UTF-8 encoded after an
                        // 8-byte header that Array.Resize keeps while growing or shrinking the
                        // buffer.
                        string StrSettings = "\"" + string.Join("\"\n\"", DataCenter._Settings.ArrProfileName) + "\"";
                        byte[] byNames = System.Text.Encoding.UTF8.GetBytes(StrSettings);
                        Array.Resize(ref DataCenter.CMD_CoolingWizard_ChangeNames, (8 + byNames.Length));
                        Array.Copy(byNames, 0, DataCenter.CMD_CoolingWizard_ChangeNames, 8, byNames.Length);
                        CS_CommonAPI.C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_CoolingWizard_ChangeNames);
                    }
                    break;

                case "CMD_MysticLight_LockUI":
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI);
                    break;
                case "CMD_MysticLight_UnLockUI_Close":
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_Close);
                    break;
                case "CMD_MysticLight_UnLockUI_Exit":
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_Exit);
                    break;

                case "ChangeProfileAlert":
                case "ExternalChangeProfileAlert":
                    // Applies the index that VerifyChangeProfile deferred.
                    DataCenter._Settings.iCurProfile = DataCenter.iCurProfileTempIndex;
                    ChangeProfile();
                    break;
            }

            DataCenter.CurMsgType = "";

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Must run before the profile UI is used, since it fills ArrDefaultProfile and repairs
        /// DataCenter._Settings. Example: with no translation the defaults become "Profile 1" to
        /// "Profile 5".
        /// </summary>
        internal void LoadSettings()
        {
            for (int i = 0; i < 5; i++)
            {
                string StrDefaultName = DataCenter._Main.ToMultiStr("T_CoolingWizard_Profile");
                if (string.IsNullOrWhiteSpace(StrDefaultName))
                {
                    StrDefaultName = "Profile";
                }
                ArrDefaultProfile[i] = StrDefaultName + string.Format(" {0}", i + 1);
            }

            // Missing settings, or arrays whose length is not exactly 5, are replaced with fresh
            // settings: profile 0 and all default names.
            if (DataCenter._Settings == null || DataCenter._Settings.ArrProfileName == null || DataCenter._Settings.ArrProfileName.Length != 5 || DataCenter._Settings.ArrProfileChange == null || DataCenter._Settings.ArrProfileChange.Length != 5)
            {
                DataCenter._Settings = new Class_CoolingWizard_Settings();
                DataCenter._Settings.iCurProfile = 0;
                DataCenter._Settings.ArrProfileName = new string[5];
                DataCenter._Settings.ArrProfileChange = new int[5];
                ArrDefaultProfile.CopyTo(DataCenter._Settings.ArrProfileName, 0);
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    // Only names marked 1 (renamed by the user) are kept; the rest take the
                    // current localized default, so they follow a language change.
                    if (DataCenter._Settings.ArrProfileChange[i] != 1)
                    {
                        DataCenter._Settings.ArrProfileName[i] = ArrDefaultProfile[i];
                    }
                }
            }

            string _StrSettings = "\"" + string.Join("\"\n\"", DataCenter._Settings.ArrProfileName) + "\"";
            byte[] _byNames = System.Text.Encoding.UTF8.GetBytes(_StrSettings);
            Array.Resize(ref DataCenter.CMD_CoolingWizard_ChangeNames, (8 + _byNames.Length));
            Array.Copy(_byNames, 0, DataCenter.CMD_CoolingWizard_ChangeNames, 8, _byNames.Length);
            // The repaired name list is sent in the same quoted, newline-separated format the Yes
            // handler uses.
            CS_CommonAPI.C_Client.SendData(DataCenter.SourceID, 9999, DataCenter.CMD_CoolingWizard_ChangeNames);

            // Starts the deferred index equal to the current one.
            DataCenter.iCurProfileTempIndex = DataCenter._Settings.iCurProfile;
        }

        /// <summary>
        /// Opens the overlay with the discard warning; StrMsgType is saved so the Yes or No handler
        /// knows whether to switch profiles or restore the current one.
        /// </summary>
        internal void ShowAlertNotSave(string StrMsgType)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            DataCenter.CurMsgType = StrMsgType;

            TxtBlock_Msg_DisplayStr.Text = this.TryFindResource("T_CoolingWizard_AlertNotSave") as string;
            Btn_Msg_Yes.Content = this.TryFindResource("T_CoolingWizard_Discard") as string;
            Canvas_Mask_Msg.Visibility = System.Windows.Visibility.Visible;
            Border_MaskFeatures.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Caret geometry is kept between selection events; GetTextBoxFocus controls whether the
        /// custom caret border may be shown.
        /// </summary>
        System.Windows.Rect Rect_Caret;
        System.Windows.Point Point_Caret;
        bool GetTextBoxFocus = false;

        /// <summary>
        /// Draws Border_Caret in place of the text box caret. The character rect is relative to the
        /// text box, so the box's origin in Canvas_FullContent is added, and x is clamped to
        /// LimitLX..LimitRX. Example: box at x=130 with caret at x=5 gives 135, raised to 140.
        /// </summary>
        private void ChangeCaretPos(System.Windows.Controls.TextBox TextBoxBuffer, double LimitLX, double LimitRX)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // GetRectFromCharacterIndex can give infinite coordinates before layout has run, and
            // then the caret is left unchanged.
            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                if (GetTextBoxFocus == true)
                {
                    if (Border_Caret.Visibility != System.Windows.Visibility.Visible)
                    {
                        Border_Caret.Visibility = System.Windows.Visibility.Visible;
                    }
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new System.Windows.Point(0, 0), DataCenter._MainUI.Canvas_FullContent);

                // Subtracting 8 and adding 4 to y shortens the caret by 4 px at both the top and
                // the bottom.
                Border_Caret.Height = (Rect_Caret.Height - 8);

                {
                    double _newLeft = (Point_Caret.X + Rect_Caret.X);
                    if (_newLeft < LimitLX)
                    {
                        _newLeft = LimitLX;
                    }
                    else if (_newLeft > LimitRX)
                    {
                        _newLeft = LimitRX;
                    }

                    Border_Caret.Margin = new System.Windows.Thickness(_newLeft, (Point_Caret.Y + Rect_Caret.Y + 4), 0, 0);
                }
            }
        }

        private void TxtBox_CurProfile_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // The limits 140 and 916 keep the caret within the name box's horizontal extent on
            // Canvas_FullContent.
            ChangeCaretPos(sender as System.Windows.Controls.TextBox, 140, 916);
        }

        private void TxtBox_CurProfile_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        private string _ProfileNameTemp = "";

        private void TxtBox_CurProfile_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden keeps the caret border's layout space, unlike Collapsed.
            Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }

        private void ScrollViewer_Content_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var _MainUIScrollViewer = (sender as System.Windows.Controls.ScrollViewer);
            // Wheel input is passed to the outer page only when the inner viewer is already at its
            // top or bottom, so scrolling continues past the end of the content.
            if (_MainUIScrollViewer != null && (_MainUIScrollViewer.VerticalOffset == 0 || _MainUIScrollViewer.VerticalOffset == _MainUIScrollViewer.ScrollableHeight))
            {
                System.Windows.Controls.ScrollViewer _PageScrollViewer = DataCenter._Main.FindParent<System.Windows.Controls.ScrollViewer>(_MainUIScrollViewer);
                if (_PageScrollViewer != null)
                {
                    // Delta is positive when the wheel turns up, so subtracting it scrolls the
                    // page up; a typical notch of 120 moves the offset 120 units.
                    _PageScrollViewer.ScrollToVerticalOffset(_PageScrollViewer.VerticalOffset - e.Delta);
                }
            }
        }
    }
}
