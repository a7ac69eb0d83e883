/*
 * Builds one card for the game entry at position Index in
 * DataCenter.Gaming_Mode_V2.GameData.List_GameData, which is a list shared with the rest of the
 * gaming-mode screen. The constructor sets which controls show from the entry's Installed and Type
 * values. It then copies the entry's Option flags into a BS_Option object, which becomes the
 * MultiSelectCombo's DataContext, and shows each option row only when SupportOption lists it and
 * the matching DataCenter support flag allows it. Checkbox clicks write back into that same list
 * entry and then save and refresh through Gaming_Mode_V2. The delete and voice-command buttons
 * only set state on Gaming_Mode_V2 and make its grids visible.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CS_CommonAPI;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GamingMode_Card_New.xaml 的互動邏輯
    /// </summary>
    /// 

    public partial class UC_GamingMode_Card_New : UserControl
    {
        /// <summary>
        /// Position of this card's entry in List_GameData. The constructor, Ch_Click and
        /// Btn_DeleteGame_Click all index with it, so it must match the entry this card shows.
        /// </summary>
        public int Index = 0;

        /// <summary>
        /// Any exception in the body is caught and printed with a "Card_new =" prefix, so a failure
        /// partway keeps whatever visibility changes were already made.
        /// </summary>
        public UC_GamingMode_Card_New(int Index)
        {
            InitializeComponent();
            this.Index = Index;

            try
            {
                // With an empty list the card returns early and keeps the visibility set in its
                // XAML for every control.
                if (DataCenter.Gaming_Mode_V2.GameData.List_GameData.Count == 0)
                {
                    return;
                }
                // An entry that is not installed hides the enable checkbox and the option combo,
                // and leaves btn_DeleteGame as the XAML has it.
                if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Installed == false)
                {
                    App_Enabled.Visibility = Visibility.Collapsed;
                    MultiSelectCombo.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Only a Type above 100 shows the delete button; Type 7 and every other value
                    // up to 100 hide it. For example, Type 101 shows it, while Type 7 or Type 50
                    // hides it.
                    if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Type == 7)
                    {
                        btn_DeleteGame.Visibility = Visibility.Collapsed;
                    }
                    else if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Type > 100)
                    {
                        btn_DeleteGame.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btn_DeleteGame.Visibility = Visibility.Collapsed;
                    }
                }



                if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Installed == true)
                {
                    // The CH_n values start as a copy of the entry's Option flags; Ch_Click later
                    // writes changes to the list entry, not to this object.
                    BS_Option opt = new BS_Option();

                    // The first three Option elements are read without a length check, while
                    // elements four to six are read only if present. For example, with four
                    // elements CH_4 is set and CH_5 and CH_6 stay false.
                    opt.CH_1 = DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[0];
                    opt.CH_2 = DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[1];
                    opt.CH_3 = DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[2];
                    if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option.Count() > 3)
                    {
                        opt.CH_4 = DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[3];
                    }
                    if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option.Count() > 4)
                    {
                        opt.CH_5 = DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[4];
                    }
                    if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option.Count() > 5)
                    {
                        opt.CH_6 = DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[5];
                    }

                    // The option-row visibilities below are set on this same object after it
                    // becomes the DataContext.
                    MultiSelectCombo.DataContext = opt;
                    // When SupportOption is null, no row visibility is set and the combo keeps the
                    // visibility it already had.
                    if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].SupportOption != null)
                    {
                        // Records whether at least one option row ended up visible; the combo is
                        // shown only in that case. For example, SupportOption {2, 3} with only
                        // bSupport_MysticLight true leaves row 4 visible, so bHave becomes true.
                        bool bHave = false;
                        foreach (int iOption in DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].SupportOption)
                        {
                            // Codes 0 to 5 map to Option_1 to Option_6; any other code matches no
                            // case and changes nothing, so that row stays Collapsed.
                            switch (iOption)
                            {
                                case 0:
                                    // Rows 1 and 2 also need the "ID" name under the given key, as
                                    // checked by C_Registry.IsKeyNameExist. Without it the row is
                                    // collapsed whatever the support flag says.
                                    if (C_Registry.IsKeyNameExist("Component\\User Scenario", "ID"))
                                    {
                                        opt.Option_1_Visibility = DataCenter.bSupport_Performance ? Visibility.Visible : Visibility.Collapsed;
                                    }
                                    else
                                    {
                                        opt.Option_1_Visibility = Visibility.Collapsed;
                                    }

                                    if (opt.Option_1_Visibility == Visibility.Visible)
                                    {
                                        bHave = true;
                                    }
                                    break;
                                case 1:
                                    if (C_Registry.IsKeyNameExist("Component\\True Color", "ID"))
                                    {
                                        opt.Option_2_Visibility = DataCenter.bSupport_TrueColor ? Visibility.Visible : Visibility.Collapsed;
                                    }
                                    else
                                    {
                                        opt.Option_2_Visibility = Visibility.Collapsed;
                                    }

                                    if (opt.Option_2_Visibility == Visibility.Visible)
                                    {
                                        bHave = true;
                                    }
                                    break;
                                case 2:
                                    opt.Option_3_Visibility = DataCenter.bSupport_Obnenex ? Visibility.Visible : Visibility.Collapsed;
                                    if (opt.Option_3_Visibility == Visibility.Visible)
                                    {
                                        bHave = true;
                                    }
                                    break;
                                case 3:
                                    opt.Option_4_Visibility = DataCenter.bSupport_MysticLight ? Visibility.Visible : Visibility.Collapsed;
                                    if (opt.Option_4_Visibility == Visibility.Visible)
                                    {
                                        bHave = true;
                                    }
                                    break;
                                case 4:
                                    opt.Option_5_Visibility = DataCenter.bSupport_GameHighlight ? Visibility.Visible : Visibility.Collapsed;
                                    if (opt.Option_5_Visibility == Visibility.Visible)
                                    {
                                        bHave = true;
                                    }
                                    break;
                                case 5:
                                    opt.Option_6_Visibility = DataCenter.bSupport_VoiceCommand ? Visibility.Visible : Visibility.Collapsed;
                                    if (opt.Option_6_Visibility == Visibility.Visible)
                                    {
                                        bHave = true;
                                    }
                                    break;
                            }
                        }
                        MultiSelectCombo.Visibility = bHave == true ? Visibility.Visible : Visibility.Collapsed;

                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure instead of throwing it, so a bad entry still produces a card.
                DataCenter.Print("Card_new = " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Takes the icon path from the DataContext's Icon. If that file is missing, it falls back
        /// to a per-Type image under PlatformInfo.Path_Root; for example, Type 7 gives Path_Root +
        /// "Data\Icon_Game\7.png". The chosen path goes to C_Icon.ImageIcon.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            string fileName = (this.DataContext as Online_GameDataV2.GameData).Icon;
            if (File.Exists(fileName) == false)
            {
                fileName = DataCenter.PlatformInfo.Path_Root + string.Format("Data\\Icon_Game\\{0}.png", (this.DataContext as Online_GameDataV2.GameData).Type);
            }

            Image_Icon.Source = C_Icon.ImageIcon(fileName);
        }

        /// <summary>
        /// Binding source for MultiSelectCombo. CH_1 to CH_6 hold the checked state taken from
        /// Option[0] to Option[5], and Option_n_Visibility controls whether each row is shown.
        /// </summary>
        public class BS_Option
        {
            /// <summary>
            /// Private auto-properties that back the public CH_n properties. The public ones only
            /// pass values through.
            /// </summary>
            private bool _CH_1 { get; set; }
            private bool _CH_2 { get; set; }
            private bool _CH_3 { get; set; }
            private bool _CH_4 { get; set; }
            private bool _CH_5 { get; set; }
            private bool _CH_6 { get; set; }
            public bool CH_1
            {
                get
                {
                    return this._CH_1;
                }
                set
                {
                    this._CH_1 = value;
                }
            }
            public bool CH_2
            {
                get
                {
                    return this._CH_2;
                }
                set
                {
                    this._CH_2 = value;
                }
            }
            public bool CH_3
            {
                get
                {
                    return this._CH_3;
                }
                set
                {
                    this._CH_3 = value;
                }
            }
            public bool CH_4
            {
                get
                {
                    return this._CH_4;
                }
                set
                {
                    this._CH_4 = value;
                }
            }
            public bool CH_5
            {
                get
                {
                    return this._CH_5;
                }
                set
                {
                    this._CH_5 = value;
                }
            }
            public bool CH_6
            {
                get
                {
                    return this._CH_6;
                }
                set
                {
                    this._CH_6 = value;
                }
            }

            /// <summary>
            /// Every row starts Collapsed, so a row not listed in SupportOption stays hidden.
            /// </summary>
            private Visibility _Option_1_Visibility { get; set; } = Visibility.Collapsed;
            private Visibility _Option_2_Visibility { get; set; } = Visibility.Collapsed;
            private Visibility _Option_3_Visibility { get; set; } = Visibility.Collapsed;
            private Visibility _Option_4_Visibility { get; set; } = Visibility.Collapsed;
            private Visibility _Option_5_Visibility { get; set; } = Visibility.Collapsed;
            private Visibility _Option_6_Visibility { get; set; } = Visibility.Collapsed;

            public Visibility Option_1_Visibility { get { return this._Option_1_Visibility; } set { this._Option_1_Visibility = value; } }
            public Visibility Option_2_Visibility { get { return this._Option_2_Visibility; } set { this._Option_2_Visibility = value; } }
            public Visibility Option_3_Visibility { get { return this._Option_3_Visibility; } set { this._Option_3_Visibility = value; } }
            public Visibility Option_4_Visibility { get { return this._Option_4_Visibility; } set { this._Option_4_Visibility = value; } }
            public Visibility Option_5_Visibility { get { return this._Option_5_Visibility; } set { this._Option_5_Visibility = value; } }
            public Visibility Option_6_Visibility { get { return this._Option_6_Visibility; } set { this._Option_6_Visibility = value; } }
        }

        /// <summary>
        /// Setting true disables the card and dims it to 0.5 opacity, while false re-enables it at
        /// full opacity. This runs only in the CLR setter; WPF bindings and styles set the value
        /// through SetValue and skip it.
        /// </summary>
        public bool EditorEnabled
        {
            get { return (bool)GetValue(EditorEnabledDependencyProperty); }
            set
            {
                if (value)
                {
                    this.IsEnabled = false;
                    this.Opacity = 0.5;
                }
                else
                {
                    this.IsEnabled = true;
                    this.Opacity = 1;
                }

                SetValue(EditorEnabledDependencyProperty, value);
            }
        }

        /// <summary>
        /// The metadata default is true, but a default never runs the setter above, so a new card
        /// is neither disabled nor dimmed.
        /// </summary>
        public static readonly DependencyProperty EditorEnabledDependencyProperty =
        DependencyProperty.Register("EditorEnabled", typeof(Boolean), typeof(UC_GamingMode_Card_New), new PropertyMetadata(true));

        /// <summary>
        /// One handler for every checkbox, which picks the field to change by the sender's Name.
        /// Nothing happens while DataCenter.bApp_Enabled_IsCheck is true, when GameData is null, or
        /// when Index is past the end of the list.
        /// </summary>
        private void Ch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DataCenter.bApp_Enabled_IsCheck && DataCenter.Gaming_Mode_V2.GameData != null && DataCenter.Gaming_Mode_V2.GameData.List_GameData.Count > Index)
                {
                    switch ((sender as CheckBox).Name)
                    {
                        // The enable checkbox maps to the entry's Enabled, and ch_n maps to
                        // Option[n-1], the same mapping the constructor used when filling
                        // BS_Option.
                        case "App_Enabled":
                            DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Enabled = (sender as CheckBox).IsChecked.Value;
                            break;

                        case "ch_1":
                            DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[0] = (sender as CheckBox).IsChecked.Value;
                            break;

                        case "ch_2":
                            DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[1] = (sender as CheckBox).IsChecked.Value;
                            break;

                        case "ch_3":
                            DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[2] = (sender as CheckBox).IsChecked.Value;
                            break;

                        // Options four to six are written only if the entry's Option array is long
                        // enough, matching the checks in the constructor.
                        case "ch_4":
                            if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option.Count() > 3)
                            {
                                DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[3] = (sender as CheckBox).IsChecked.Value;

                            }
                            break;

                        case "ch_5":
                            if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option.Count() > 4)
                            {
                                DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[4] = (sender as CheckBox).IsChecked.Value;

                            }
                            break;

                        case "ch_6":
                            if (DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option.Count() > 5)
                            {
                                DataCenter.Gaming_Mode_V2.GameData.List_GameData[Index].Option[5] = (sender as CheckBox).IsChecked.Value;

                            }
                            break;
                    }

                    // The entry is first stored through SetGameData and then the screen is
                    // refreshed with RefreshData(false, true). This also runs for a sender name
                    // that matched no case.
                    DataCenter.Gaming_Mode_V2.SetGameData();
                    DataCenter.Gaming_Mode_V2.RefreshData(false, true);
                }

            }
            catch (Exception)
            {
            }
        }

        private void Btn_OverWolf_Click(object sender, RoutedEventArgs e)
        { 
        }

        /// <summary>
        /// Does not remove anything itself: it opens the shared delete grid and stores this card's
        /// Index in iCurrent_Card_Delete for whatever code acts on that grid.
        /// </summary>
        private void Btn_DeleteGame_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Gaming_Mode_V2.Grid_DeleteGame.Visibility = Visibility.Visible;
            DataCenter.Gaming_Mode_V2.iCurrent_Card_Delete = Index;
        }

        private void ShowVoiceCommand_Click(object sender, RoutedEventArgs e)
        {
            // Closes the option dropdown before the voice-command grid is shown.
            MultiSelectCombo.IsDropDownOpen = false;
            try
            {
                // Loads the voice-command data chosen by the text in Game_Name.
                DataCenter.Gaming_Mode_V2.Voice_Command_ReLoaded(DataCenter.Gaming_Mode_V2.VoiceCommandData.GetCurrent_VC_Data(Game_Name.Text));

                // For one game title, the first Run in the shared HeyLucky text that holds the
                // default wake phrase gets that title's phrase. Every other title changes it back,
                // so the phrase set for a previous card does not carry over.
                if (Game_Name.Text.Equals("Assassin's Creed Valhalla"))
                {
                    foreach (Run item in DataCenter.Gaming_Mode_V2.HeyLucky.Inlines)
                    {
                        string temp = item.Text;
                        if (temp.Contains("Hey Lucky"))
                        {
                            item.Text = temp.Replace("Hey Lucky", "Hey Eivor");
                            break;
                        }
                    }
                }
                else
                {
                    foreach (Run item in DataCenter.Gaming_Mode_V2.HeyLucky.Inlines)
                    {
                        string temp = item.Text;
                        if (item.Text.Contains("Hey Eivor"))
                        {
                            item.Text = temp.Replace("Hey Eivor", "Hey Lucky");
                            break;
                        }
                    }
                }
                // The grid is shown only after loading and text replacement both succeed; any
                // exception hides it instead.
                DataCenter.Gaming_Mode_V2.Grid_VoiceCommand.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                DataCenter.Print(ex.Message);
                DataCenter.Gaming_Mode_V2.Grid_VoiceCommand.Visibility = Visibility.Collapsed;
            }
        }
    }
}
