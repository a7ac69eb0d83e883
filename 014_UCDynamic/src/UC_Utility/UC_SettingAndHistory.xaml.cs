/*
 * Shows and edits the utility's update settings and its feature-set history list. On load it
 * styles the panels for the current UI platform, shows the stored SDK and feature update choices
 * in the controls, then loads the history file and sorts it into the grid. Update and sort choices
 * live in the shared DataCenter.HistorySettings object. Feature and sort changes are serialized as
 * JSON to FeatureSetsSettings.dat, while SDK choices are sent to the main UI as commands.
 * HistoryData_Sort replaces DataCenter.ArrHistoryData with a new collection, so it rebinds the
 * grid's ItemsSource each time it runs.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;


namespace UC_Utility
{
    /// <summary>
    /// UC_SettingAndHistory.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SettingAndHistory : UserControl
    {
        public UC_SettingAndHistory()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Tells the main UI which menu entry is active before this page fills itself in.
            DataCenter._MainUI.UpdateMainMenu("SettingAndHistory");

            // Platforms 1, 2 and any unlisted value share the first branch and hide the title
            // image. Platforms 3 and 4 use the same panel colors but show it. Platform 11 uses a
            // darker, more opaque background and leaves the image's visibility as declared.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 2:
                default:
                    {
                        HistoryContent_BgColor_1.Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                        HistoryContent_BgColor_1.Background.Opacity = 0.1;
                        HistoryContent_BgColor_2.Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                        HistoryContent_BgColor_2.Background.Opacity = 0.1;

                        Image_EVA_Title.Visibility = Visibility.Hidden;
                    }
                    break;
                case 3:
                case 4:
                    {
                        HistoryContent_BgColor_1.Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                        HistoryContent_BgColor_1.Background.Opacity = 0.1;
                        HistoryContent_BgColor_2.Background = new SolidColorBrush(Color.FromRgb(72, 90, 135));
                        HistoryContent_BgColor_2.Background.Opacity = 0.1;

                        Image_EVA_Title.Visibility = Visibility.Visible;
                    }
                    break;
                case 11:
                    {
                        HistoryContent_BgColor_1.Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                        HistoryContent_BgColor_1.Background.Opacity = 0.5;
                        HistoryContent_BgColor_2.Background = new SolidColorBrush(Color.FromRgb(24, 21, 18));
                        HistoryContent_BgColor_2.Background.Opacity = 0.5;
                    }
                    break;
            }

            string str = "";

            // Clear Data
            str = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_ClearData");
            // The automation name is only replaced when a translation exists, so a missing key
            // keeps the name declared in markup.
            if (string.IsNullOrWhiteSpace(str) == false)
                Btn_ClearHistory.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, str);

            // SDK Update
            if (DataCenter.HistorySettings.CenterSDK_AutoUpdate == true)
                RadioBtn_CenterSDK_AutoUpdate.IsChecked = true;
            else
                RadioBtn_CenterSDK_Reminder.IsChecked = true;

            // Features Update
            switch (DataCenter.HistorySettings.FeatureSets_Update)
            {
                // 1 means auto update and 2 means reminder; 0 or any other value leaves both boxes
                // unchecked.
                case 1: Chk_Features_AutoUpdate.IsChecked = true; break;
                case 2: Chk_Features_Reminder.IsChecked = true; break;
            }
            
            // History
            LoadHistoryData();
            // LoadHistoryData must run first, because sorting by item compares the DisplayName
            // values it fills in.
            HistoryData_Sort();

            // Last Scan
            TxtBlock_LastScan.Text = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_LastScan") + " : " + DateTime.Now.ToString("yyyy/MM/dd");
            
            return;
        }

        /// <summary>
        /// Dispatches on the sender's Name, so renaming either radio button in markup makes clicks
        /// fall through without effect. Each branch unchecks the other button, stores the choice in
        /// HistorySettings and sends the matching command to the main UI.
        /// </summary>
        private void RadioBtn_CenterSDK_Update_Click(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "RadioBtn_CenterSDK_AutoUpdate":
                    RadioBtn_CenterSDK_Reminder.IsChecked = false;
                    DataCenter.HistorySettings.CenterSDK_AutoUpdate = true;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SDK_AutoUpdate);
                    break;
                case "RadioBtn_CenterSDK_Reminder":
                    RadioBtn_CenterSDK_AutoUpdate.IsChecked = false;
                    DataCenter.HistorySettings.CenterSDK_AutoUpdate = false;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SDK_Remind);
                    break;
            }
            
            return;
        }

        /// <summary>
        /// The two check boxes behave as an either-or choice that can also be fully off. Checking
        /// one unchecks the other and stores 1 (auto) or 2 (reminder). Unchecking the clicked box
        /// stores 0. Either way the whole HistorySettings object is written to
        /// FeatureSetsSettings.dat, so sort settings are saved along with it.
        /// </summary>
        private void Chk_Features_Update_Click(object sender, RoutedEventArgs e)
        {
            string strJsonSetsData = "";
            switch ((sender as CheckBox).Name)
            {
                case "Chk_Features_AutoUpdate":
                    if (Chk_Features_AutoUpdate.IsChecked == true)
                    {
                        Chk_Features_Reminder.IsChecked = false;
                        DataCenter.HistorySettings.FeatureSets_Update = 1;
                    }
                    else
                        DataCenter.HistorySettings.FeatureSets_Update = 0;

                    strJsonSetsData = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSetsSettings.dat", strJsonSetsData);
                    break;
                case "Chk_Features_Reminder":
                    if (Chk_Features_Reminder.IsChecked == true)
                    {
                        Chk_Features_AutoUpdate.IsChecked = false;
                        DataCenter.HistorySettings.FeatureSets_Update = 2;
                    }
                    else
                        DataCenter.HistorySettings.FeatureSets_Update = 0;

                    strJsonSetsData = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSetsSettings.dat", strJsonSetsData);
                    break;

            }

            return;
        }

        private void Btn_ClearHistory_Click(object sender, RoutedEventArgs e)
        {
            // Message: Clear history data.
            DataCenter.MsgType = "ClearHistoryData";
            DataCenter._MainUI.TxtBlock_Msg_DisplayStr.Text = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_ClearData_Desc");
            DataCenter._MainUI.Canvas_Utility_MsgMask.Visibility = Visibility.Visible;
            return;
        }

        /// <summary>
        /// Chooses the sort column from the header's SortMemberPath and flips the stored direction.
        /// Any value other than 1 becomes 1 (descending), and 1 becomes 0 (ascending). The flip
        /// does not reset when the column changes: if Date is descending and the user then clicks
        /// the item column, the item column starts ascending. The new state is saved at once, so it
        /// survives a restart.
        /// </summary>
        private void DataGridColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            string strJsonSetsData = "";

            switch ((sender as DataGridColumnHeader).Column.SortMemberPath)
            {
                case "Date":
                    {
                        DataCenter.HistorySettings._SortMode = (int)Enum_HistoryData_SortMode.ByDate;
                        DataCenter.HistorySettings._OrderByDESC = (DataCenter.HistorySettings._OrderByDESC == 1 ? 0 : 1);
                        strJsonSetsData = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                        C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSetsSettings.dat", strJsonSetsData);
                    }
                    break;
                case "DisplayName":
                    {
                        DataCenter.HistorySettings._SortMode = (int)Enum_HistoryData_SortMode.ByItem;
                        DataCenter.HistorySettings._OrderByDESC = (DataCenter.HistorySettings._OrderByDESC == 1 ? 0 : 1);
                        strJsonSetsData = CS_CommonAPI.EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                        C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\", "FeatureSetsSettings.dat", strJsonSetsData);
                    }
                    break;
            }

            return;
        }

        /// <summary>
        /// Headers are set by position, so the grid's columns must stay in the order date, item,
        /// version. The stored sort state then sets the arrow on the date or item column.
        /// </summary>
        private void DataGrid_Utility_HistoryContent_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_Utility_HistoryContent.Columns[0].Header = DataCenter._Main.ToMultiStr("T_Utility_Date");
            DataGrid_Utility_HistoryContent.Columns[1].Header = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_Item");
            DataGrid_Utility_HistoryContent.Columns[2].Header = DataCenter._Main.ToMultiStr("T_Utility_Version");

            switch ((Enum_HistoryData_SortMode)DataCenter.HistorySettings._SortMode)
            {
                case Enum_HistoryData_SortMode.ByDate:
                    if (DataCenter.HistorySettings._OrderByDESC == 1)
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    else
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    break;
                case Enum_HistoryData_SortMode.ByItem:
                    if (DataCenter.HistorySettings._OrderByDESC == 1)
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    else
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    break;
            }

            return;
        }

        private void DataGrid_Utility_HistoryContent_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // Marking the event handled stops the grid's own sort, so the row order comes only
            // from HistoryData_Sort.
            e.Handled = true;

            HistoryData_Sort();

            // Sets the sort arrow to match the stored mode and direction that the re-sort just
            // used.
            switch ((Enum_HistoryData_SortMode)DataCenter.HistorySettings._SortMode)
            {
                case Enum_HistoryData_SortMode.ByDate:
                    if (DataCenter.HistorySettings._OrderByDESC == 1)
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    else
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    break;
                case Enum_HistoryData_SortMode.ByItem:
                    if (DataCenter.HistorySettings._OrderByDESC == 1)
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    else
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    break;
            }

            return;
        }

        /// <summary>
        /// Reads the history file into DataCenter.ArrHistoryData and gives each entry a
        /// DisplayName. An empty or whitespace file, or JSON that deserializes to null, leaves an
        /// emptied list. Otherwise the deserialized collection replaces the old one.
        /// </summary>
        internal void LoadHistoryData()
        {
            C_Log.Print("Parsing history data - Start.");

            string strJsonData = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Utility\FeatureSets_History.dat");
            if (string.IsNullOrWhiteSpace(strJsonData) == true)
            {
                C_Log.Print("  History data is empty.");
                DataCenter.ArrHistoryData.Clear();
            }
            else
            {
                // The history file holds a JSON array of HistoryData entries.
                var tmpData = CS_CommonAPI.EX_JSON.JSONDeSerializer<ObservableCollection<HistoryData>>(strJsonData);
                if (tmpData == null)
                {
                    C_Log.Print("  History data parsing failed: Invalid format.");
                    DataCenter.ArrHistoryData.Clear();
                }
                else
                {
                    DataCenter.ArrHistoryData = tmpData;
                    C_Log.Print($"  History data counts: {DataCenter.ArrHistoryData.Count}.");

                    // Each entry's name is resolved on its own. The shared dictionary is tried
                    // first, then the component itself is asked for its name with the
                    // multi-language command. An empty answer or any exception falls back to the
                    // raw Component string, so one bad component does not stop the rest.
                    for (int i = 0; i < DataCenter.ArrHistoryData.Count; i++)
                    {
                        try
                        {
                            if (DataCenter.Dict_Component2DisplayName.TryGetValue(DataCenter.ArrHistoryData[i].Component, out string tmpName))
                                DataCenter.ArrHistoryData[i].DisplayName = tmpName;
                            else
                            {
                                // The reply is UTF-8 bytes, and NUL characters are stripped so a
                                // zero-padded buffer does not leave trailing NULs in the name.
                                DataCenter.ArrHistoryData[i].DisplayName = System.Text.Encoding.UTF8.GetString(DataCenter.Transfer_ToUI(DataCenter.ArrHistoryData[i].Component, DataCenter.CMD_MultiLang)).Replace("\0", "");
                                if (string.IsNullOrWhiteSpace(DataCenter.ArrHistoryData[i].DisplayName))
                                    DataCenter.ArrHistoryData[i].DisplayName = DataCenter.ArrHistoryData[i].Component;
                            }
                        }
                        catch
                        {
                            DataCenter.ArrHistoryData[i].DisplayName = DataCenter.ArrHistoryData[i].Component;
                        }
                    }
                }
            }

            C_Log.Print("Parsing history data - End.");
            return;
        }

        /// <summary>
        /// Orders the history list by the stored mode and direction, then rebinds the grid. Each
        /// branch copies the list, sorts the copy and wraps it in a new ObservableCollection. The
        /// grid therefore sees a fresh collection rather than change notifications. List.Sort is
        /// not stable, so entries with equal keys may change places between sorts.
        /// </summary>
        private void HistoryData_Sort()
        {
            C_Log.Print($"  History data sort mode: {DataCenter.HistorySettings._SortMode}.");

            switch ((Enum_HistoryData_SortMode)DataCenter.HistorySettings._SortMode)
            {
                case Enum_HistoryData_SortMode.ByDate:
                    // Any direction value other than 1 sorts ascending.
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        List<HistoryData> tmpUpdateData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        tmpUpdateData.Sort(delegate(HistoryData x, HistoryData y)
                        {
                            // Dates are compared through _ticks, so entries with smaller tick
                            // counts come first.
                            return x._ticks.CompareTo(y._ticks);
                        });
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(tmpUpdateData);
                    }
                    else
                    {
                        List<HistoryData> tmpUpdateData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        tmpUpdateData.Sort(delegate(HistoryData x, HistoryData y)
                        {
                            // Multiplying the comparison by -1 reverses it, giving newest first.
                            return (-1 * x._ticks.CompareTo(y._ticks));
                        });
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(tmpUpdateData);
                    }
                    break;
                case Enum_HistoryData_SortMode.ByItem:
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        List<HistoryData> tmpUpdateData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        tmpUpdateData.Sort(delegate(HistoryData x, HistoryData y)
                        {
                            // Item order uses string.CompareTo, which compares with the current
                            // culture's rules.
                            return (x.DisplayName.CompareTo(y.DisplayName));
                        });
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(tmpUpdateData);
                    }
                    else
                    {
                        List<HistoryData> tmpUpdateData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        tmpUpdateData.Sort(delegate(HistoryData x, HistoryData y)
                        {
                            return (-1 * x.DisplayName.CompareTo(y.DisplayName));
                        });
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(tmpUpdateData);
                    }
                    break;
            }

            // Entries missing from the dictionary keep the name that LoadHistoryData got from the
            // component, and fall back to Component only when that name is empty.
            for (int i = 0; i < DataCenter.ArrHistoryData.Count; i++)
            {
                // Names from the dictionary take priority and overwrite whatever name an entry
                // already has.
                if (DataCenter.Dict_Component2DisplayName.ContainsKey(DataCenter.ArrHistoryData[i].Component))
                    DataCenter.ArrHistoryData[i].DisplayName = DataCenter.Dict_Component2DisplayName[DataCenter.ArrHistoryData[i].Component];
                else if (string.IsNullOrWhiteSpace(DataCenter.ArrHistoryData[i].DisplayName))
                    DataCenter.ArrHistoryData[i].DisplayName = DataCenter.ArrHistoryData[i].Component;
            }

            // Rebinding is required because ArrHistoryData now points to a different collection
            // than the one the grid was bound to.
            DataGrid_Utility_HistoryContent.ItemsSource = DataCenter.ArrHistoryData;

            return;
        }

        /// <summary>
        /// Hands wheel scrolling to the enclosing ScrollViewer once the inner one is at its top or
        /// bottom. It does nothing when the sender is not a ScrollViewer. The event is not marked
        /// handled, so the inner viewer still gets the wheel too.
        /// </summary>
        private void DataGrid_Utility_HistoryContent_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (scrollViewer != null)
            {
                // 判斷是否已經滾到扭頭或是碰到DataGrid的最下方
                if (scrollViewer.VerticalOffset == 0 || scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)
                {
                    // 呼叫上一層的ScrollViewer
                    ScrollViewer sc = DataCenter._Main.FindParent<ScrollViewer>(scrollViewer);
                    // Subtracting Delta makes wheel-up scroll up. For example, with the outer
                    // offset at 300 and a Delta of 120, the outer view moves to 180.
                    if (sc != null)
                        sc.ScrollToVerticalOffset(sc.VerticalOffset - e.Delta);
                }
            }
        }
    }


    /// <summary>
    /// List sort mode.
    /// </summary>
    public enum Enum_HistoryData_SortMode
    {
        /// <summary>
        /// Sort by date
        /// </summary>
        ByDate = 0,
        /// <summary>
        /// Sort by item
        /// </summary>
        ByItem = 1,
    }
}
