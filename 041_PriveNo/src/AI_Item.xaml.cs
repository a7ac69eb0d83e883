/*
 * Shows the apps assigned to each of four profile categories as buttons in four panels, and lets
 * the user add an executable to the category of the clicked add button or remove an app. The
 * constructor asks the client for the stored profile, deserializes it into the shared
 * DataCenter._ProfileData and builds one button per app. Every later change edits that shared
 * object, serializes it to JSON, writes it after the first four bytes of DataCenter.CMD_SetAlData
 * and sends it. An app already listed somewhere is not added directly: its name and target
 * category wait in Notice_FileName and Notice_Mode while a confirmation grid is shown, and
 * UxDelBtn1_Click moves it. Deleting works the same way through btn and DelFile, set by
 * UxItemClose_Click and read by UxDelBtn_Click or UxCancelBtn_Click.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PriveNo
{
    /// <summary>
    /// Interaction logic for AI_Item.xaml
    /// </summary>
    public partial class AI_Item : UserControl
    {
        /// <summary>
        /// Relative path built from DataCenter.ComponentName and ending in a backslash; with the
        /// default name it reads Component\AI Engine\UserData\.
        /// </summary>
        string RegPath_UserData = $@"Component\{DataCenter.ComponentName}\UserData\";

        /// <summary>
        /// Category index of the add button that started a move of an already listed app; read by
        /// UxDelBtn1_Click after the user confirms.
        /// </summary>
        int Notice_Mode = 0;
        /// <summary>
        /// Extension-free name of the app waiting for that confirmation.
        /// </summary>
        string Notice_FileName = "";
        /// <summary>
        /// Set to true just before each profile update is sent from this control; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool bUserControl = false;
        /// <summary>
        /// Item button whose close part was clicked; it stays disabled while the delete prompt is
        /// open and is re-enabled on cancel.
        /// </summary>
        Button btn = null;
        /// <summary>
        /// Content text of that button, used as the app name to remove from every category.
        /// </summary>
        string DelFile = null;

        public AI_Item()
        {
            InitializeComponent();
            {
                // A reply longer than one byte is read as UTF-8 JSON; one byte or less means there
                // is no stored profile, and an empty one is created instead.
                Byte[] byteData = C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_GetAIData);
                if (byteData.Length > 1)
                {
                    DataCenter._ProfileData = EX_JSON.JSONDeSerializer<AI_ProfileData_V1>(Encoding.UTF8.GetString(byteData));
                    // Buttons are added category by category and, inside a category, in list
                    // order, so panel order follows the stored profile.
                    for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
                    {
                        for (int j = 0; j < DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                        {
                            AddItemToContent(DataCenter._ProfileData.ArrCategoryData[i].ArrApp[j], DataCenter._ProfileData.ArrCategoryData[i].TargetIndex);
                        }
                    }
                }
                else
                {
                    // Empty profile with an empty category list, so the later loops and Add calls
                    // have a list to work on.
                    DataCenter._ProfileData = new AI_ProfileData_V1();
                    DataCenter._ProfileData.ArrCategoryData = new List<AI_ProfileData_V1.CategoryData>();
                }
            }
        }

        #region EVENT
        /// <summary>
        /// Hides the Grid hosting this control; the cast gives null when the parent is not a Grid,
        /// and the call then throws.
        /// </summary>
        private void UxBackBtn_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Three steps in order: the main UI is told to hide its pop-up mask, this control's host
        /// grid is collapsed, then the shared ScenarioIntelligentDetal_1 view is closed as well.
        /// </summary>
        public void UxClose_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            UxBackBtn_Click(null, null);
            DataCenter.SID_UC.UxClose_Click(null, null);
        }

        /// <summary>
        /// Empties the four category panels without touching the profile data.
        /// </summary>
        public void ClearAIItem()
        {
            uxGamingSP.Children.Clear();
            uxWorkSP.Children.Clear();
            uxMettingSP.Children.Clear();
            uxEnterSP.Children.Clear();
        }

        /// <summary>
        /// Creates one styled 545 by 110 button showing FileName and puts it in the panel for Mode:
        /// 1 Gaming, 2 Work, 3 Meeting, 4 Entertainment. Each add also sends an action string; for
        /// example "game" with Mode 2 sends "AI Engine_AddFile_Work_game.exe" under the default
        /// component name. Any other Mode places no button and sends nothing.
        /// </summary>
        public void AddItemToContent(string FileName, int Mode)
        {
            Button button = new Button();
            button.SetResourceReference(Button.StyleProperty, @"ButtonStyle4");
            button.Width = 545;
            button.Height = 110;
            button.Content = FileName;

            switch (Mode)
            {
                case 1:
                    uxGamingSP.Children.Add(button);
                    DataCenter.SendActionData($"{DataCenter.ComponentName}_AddFile_Gaming_{FileName}.exe");
                    break;
                case 2:
                    uxWorkSP.Children.Add(button);
                    DataCenter.SendActionData($"{DataCenter.ComponentName}_AddFile_Work_{FileName}.exe");
                    break;
                case 3:
                    uxMettingSP.Children.Add(button);
                    DataCenter.SendActionData($"{DataCenter.ComponentName}_AddFile_Meeting_{FileName}.exe");
                    break;
                case 4:
                    uxEnterSP.Children.Add(button);
                    DataCenter.SendActionData($"{DataCenter.ComponentName}_AddFile_Entertainment_{FileName}.exe");
                    break;
            }
        }

        #region -- AI_Item --
        /// <summary>
        /// Handler for a category's add button, whose Tag holds the category index 1 to 4. Any
        /// exception in the dialog, the lookup or the send is swallowed, so changes made before it
        /// stay in place.
        /// </summary>
        private void UxDiscardBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Multiselect = false;
                // Shortcuts resolve to their target, so picking a shortcut to an exe yields the
                // exe's own file name.
                dialog.DereferenceLinks = true;
                dialog.Filter = "Executable Files (*.exe)|*.exe";
                if (dialog.ShowDialog() == true)
                {
                    string str_SafeFile = dialog.SafeFileName;
                    // Lower-case ".exe" is removed when present, otherwise ".EXE"; for example
                    // "Game.EXE" becomes "Game". Every occurrence is replaced, not only the
                    // trailing one.
                    string str_Name = str_SafeFile.Contains(".exe") ? str_SafeFile.Replace(".exe", "") : str_SafeFile.Replace(".EXE", "");
                    bool b_Found = false;
                    int i_Mode = 0;
                    // Scans every category; if the name appears in several, i_Mode ends as the
                    // TargetIndex of the last match.
                    for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
                    {
                        for (int j = 0; j < DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                        {
                            if (str_Name.Equals(DataCenter._ProfileData.ArrCategoryData[i].ArrApp[j]))
                            {
                                b_Found = true;
                                i_Mode = DataCenter._ProfileData.ArrCategoryData[i].TargetIndex;
                            }
                        }
                    }

                    // A missing Tag converts to 0; otherwise the Tag must hold a number.
                    int now_Mode = Convert.ToInt32((sender as Button).Tag);

                    // An app already listed anywhere, even in this same category, is not added
                    // again; the confirmation grid asks first.
                    if (b_Found)
                    {
                        uxCheckProccessGrid.Visibility = Visibility.Visible;
                        Notice_FileName = str_Name;
                        Notice_Mode = now_Mode;

                        // Placeholders in the resource text: *** becomes the app name, AAA the
                        // localized name of its current category and BBB that of the target
                        // category.
                        string n = Convert.ToString(TryFindResource("StringChangeProfile"));
                        n = n.Replace("***", str_Name);
                        n = n.Replace("AAA", getMode_Name(i_Mode, true));
                        n = n.Replace("BBB", getMode_Name(now_Mode, true));
                        this.uxMain1TB1.Text = n;
                    }
                    else
                    {
                        // New app: its button is shown first, then the profile is updated and
                        // sent.
                        AddItemToContent(str_Name, now_Mode);
                        bool bExit = false;
                        // Adds the name to every category whose TargetIndex matches; a list left
                        // null by deserialization is created here.
                        for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
                        {
                            if (now_Mode == DataCenter._ProfileData.ArrCategoryData[i].TargetIndex)
                            {
                                bExit = true;
                                if (DataCenter._ProfileData.ArrCategoryData[i].ArrApp != null)
                                {
                                    DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Add(str_Name);
                                }
                                else
                                {
                                    DataCenter._ProfileData.ArrCategoryData[i].ArrApp = new List<string> { str_Name };
                                }
                            }
                        }
                        // No category has this index yet, so one is created, named with the
                        // English text from getMode_Name.
                        if (!bExit)
                        {
                            AI_ProfileData_V1.CategoryData _NewItem = new AI_ProfileData_V1.CategoryData();
                            _NewItem.Name = getMode_Name(now_Mode);
                            _NewItem.TargetIndex = now_Mode;
                            _NewItem.ArrApp = new List<string> { str_Name };
                            DataCenter._ProfileData.ArrCategoryData.Add(_NewItem);
                        }

                        // The four header bytes of CMD_SetAlData stay and the array is resized to
                        // header plus JSON; for example 120 bytes of JSON give a 124-byte command.
                        // The shared array keeps that size until the next resize.
                        var _ProfileData = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter._ProfileData));
                        Array.Resize(ref DataCenter.CMD_SetAlData, 4 + _ProfileData.Length);
                        Array.Copy(_ProfileData, 0, DataCenter.CMD_SetAlData, 4, _ProfileData.Length);
                        bUserControl = true;
                        C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetAlData);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps a category index to its name: the English text used as CategoryData.Name when
        /// bResource is false, or the string resource found from this element when true. Indices
        /// outside 1 to 4 give an empty string, as does a missing resource.
        /// </summary>
        private string getMode_Name(int index,bool bResource = false)
        {
            string str_Name = "";
            switch (index)
            {
                case 1:
                    if (bResource)
                        str_Name = Convert.ToString(TryFindResource("StringGaming"));
                    else
                        str_Name = "Gaming";
                    break;
                case 2:
                    if (bResource)
                        str_Name = Convert.ToString(TryFindResource("StringWork"));
                    else
                        str_Name = "Work";
                    break;
                case 3:
                    if (bResource)
                        str_Name = Convert.ToString(TryFindResource("StringMetting"));
                    else
                        str_Name = "Meeting";
                    break;
                case 4:
                    if (bResource)
                        str_Name = Convert.ToString(TryFindResource("StringEntertainment"));
                    else
                        str_Name = "Entertainment";
                    break;
            }
            return str_Name;
        }
        #endregion

        /// <summary>
        /// Runs for the close part inside an item button's template; TemplatedParent is that item
        /// button, whose Content is the app name. The button is disabled until the delete prompt is
        /// answered.
        /// </summary>
        private void UxItemClose_Click(object sender, RoutedEventArgs e)
        {
            btn = (sender as Button).TemplatedParent as Button;
            btn.IsEnabled = false;
            DelFile = btn.Content.ToString();
            uxDelateGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes DelFile from every category list, sends the updated profile, then rebuilds all
        /// four panels from the profile so the screen matches the data. Every category must have a
        /// non-null ArrApp here.
        /// </summary>
        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
            {
                DataCenter._ProfileData.ArrCategoryData[i].ArrApp.RemoveAll(x => x.Equals(DelFile));
            }

            // Same layout as the add path: header bytes first, then the UTF-8 JSON.
            var _ProfileData = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter._ProfileData));
            Array.Resize(ref DataCenter.CMD_SetAlData, 4 + _ProfileData.Length);
            Array.Copy(_ProfileData, 0, DataCenter.CMD_SetAlData, 4, _ProfileData.Length);
            bUserControl = true;
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetAlData);

            uxGamingSP.Children.Clear();
            uxWorkSP.Children.Clear();
            uxMettingSP.Children.Clear();
            uxEnterSP.Children.Clear();

            // Rebuilding goes through AddItemToContent, so an add action string is sent again for
            // every remaining app.
            for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
            {
                for (int j = 0; j < DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                {
                    AddItemToContent(DataCenter._ProfileData.ArrCategoryData[i].ArrApp[j], DataCenter._ProfileData.ArrCategoryData[i].TargetIndex);
                }
            }

            uxDelateGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Dismisses the delete prompt; btn is null only if no close part has been clicked yet.
        /// </summary>
        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            if (btn != null)
            {
                btn.IsEnabled = true;
            }
            uxDelateGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Declining the move leaves the profile and panels unchanged.
        /// </summary>
        private void UxCancelBtn1_Click(object sender, RoutedEventArgs e)
        {
            uxCheckProccessGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Confirms moving an already listed app: removes Notice_FileName from every category, adds
        /// it to the category for Notice_Mode, sends the profile, then rebuilds the panels. Removal
        /// first means no old listing survives the move.
        /// </summary>
        private void UxDelBtn1_Click(object sender, RoutedEventArgs e)
        {
            uxCheckProccessGrid.Visibility = Visibility.Collapsed;
            for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
            {
                DataCenter._ProfileData.ArrCategoryData[i].ArrApp.RemoveAll(x => x.Equals(Notice_FileName));
            }

            // Panels are cleared before the profile changes and refilled only after the send.
            uxGamingSP.Children.Clear();
            uxWorkSP.Children.Clear();
            uxMettingSP.Children.Clear();
            uxEnterSP.Children.Clear();
            #region -- 塞入 --
            bool bExit = false;
            for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
            {
                if (Notice_Mode == DataCenter._ProfileData.ArrCategoryData[i].TargetIndex)
                {
                    bExit = true;
                    if (DataCenter._ProfileData.ArrCategoryData[i].ArrApp != null)
                    {
                        DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Add(Notice_FileName);
                    }
                    else
                    {
                        DataCenter._ProfileData.ArrCategoryData[i].ArrApp = new List<string> { Notice_FileName };
                    }
                }
            }
            if (!bExit)
            {
                AI_ProfileData_V1.CategoryData _NewItem = new AI_ProfileData_V1.CategoryData();
                _NewItem.Name = getMode_Name(Notice_Mode);
                _NewItem.TargetIndex = Notice_Mode;
                _NewItem.ArrApp = new List<string> { Notice_FileName };
                DataCenter._ProfileData.ArrCategoryData.Add(_NewItem);
            }

            var _ProfileData = Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer(DataCenter._ProfileData));
            Array.Resize(ref DataCenter.CMD_SetAlData, 4 + _ProfileData.Length);
            Array.Copy(_ProfileData, 0, DataCenter.CMD_SetAlData, 4, _ProfileData.Length);
            bUserControl = true;
            C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SetAlData);
            #endregion

            for (int i = 0; i < DataCenter._ProfileData.ArrCategoryData.Count; i++)
            {
                for (int j = 0; j < DataCenter._ProfileData.ArrCategoryData[i].ArrApp.Count; j++)
                {
                    AddItemToContent(DataCenter._ProfileData.ArrCategoryData[i].ArrApp[j], DataCenter._ProfileData.ArrCategoryData[i].TargetIndex);
                }
            }

        }

        /// <summary>
        /// Passes wheel scrolling to the nearest outer ScrollViewer when this one is at its top or
        /// bottom, so the page keeps moving. The outer offset moves by minus Delta; one notch up
        /// with Delta 120 moves it 120 units up. A viewer with nothing to scroll has offset 0 and
        /// so always forwards, and the event is not marked handled.
        /// </summary>
        private void scrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scroll = sender as ScrollViewer;
            if (scroll != null)
            {
                if (scroll.VerticalOffset == 0 || scroll.VerticalOffset == scroll.ScrollableHeight)
                {
                    var parentScroll = DataCenter.FindParent<ScrollViewer>(scroll);
                    if (parentScroll != null)
                    {
                        parentScroll.ScrollToVerticalOffset(parentScroll.VerticalOffset - e.Delta);
                    }
                }
            }
        }
        #endregion
    }
}
