/*
 * Code-behind for a settings-and-history panel: on load it hides parts of the main window, copies
 * the shared update settings into its radio buttons and check boxes, and loads the history list
 * from a JSON file. Settings live in DataCenter.HistorySettings, which the check box and column
 * header handlers write back to FeatureSetsSettings.dat after each change. Sorting is done by
 * hand: a header click picks the mode and flips the direction, the grid's own Sorting is
 * cancelled, and HistoryData_Sort rebuilds DataCenter.ArrHistoryData in that order and rebinds the
 * grid.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Packaging;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_SettingAndHistory.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SettingAndHistory : UserControl
    {
        public UC_SettingAndHistory()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The steps run in order: HistoryData_Sort near the end needs the history collection
        /// already loaded, since it sorts that collection and binds it to the grid.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the main window's utility buttons and content area while this panel is shown.
            DataCenter._MainUI.Btn_FeatureVideo.Visibility = Visibility.Collapsed;
            DataCenter._MainUI.Btn_Utility_UsageScenarios.Visibility = Visibility.Collapsed;
            DataCenter._MainUI.Btn_Utility_SettingAndHistory.Visibility = Visibility.Collapsed;
            DataCenter._MainUI.Btn_Utility_Info.Visibility = Visibility.Collapsed;
            DataCenter._MainUI.ScrollViewer_Content.Visibility = Visibility.Collapsed;

            // Platform values 1 and 2 hide the title image, the two EVA platform values show it,
            // and any other value leaves it as it is.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 1:
                case 2:
                    Image_EVA_Title.Visibility = Visibility.Collapsed;
                    break;

                case (uint)Enum_UI_Platform.EVA:
                case (uint)Enum_UI_Platform.EVA_Flagship:
                    Image_EVA_Title.Visibility = Visibility.Visible;
                    break;
            }

            // The clear button gets a localized accessible name only when a non-blank translation
            // exists.
            string szContent_ClearData = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_ClearData");
            if (!string.IsNullOrWhiteSpace(szContent_ClearData))
            {
                Btn_ClearHistory.SetValue(AutomationProperties.NameProperty, szContent_ClearData);
            }

            // Exactly one of the two radio buttons is checked, chosen from the boolean setting.
            if (DataCenter.HistorySettings.CenterSDK_AutoUpdate == true)
            {
                RadioBtn_CenterSDK_AutoUpdate.IsChecked = true;
            }
            else
            {
                RadioBtn_CenterSDK_Reminder.IsChecked = true;
            }

            // A value of 1 checks auto update and 2 checks reminder; 0 or any other value touches
            // neither box.
            switch (DataCenter.HistorySettings.FeatureSets_Update)
            {
                case 1:
                    Chk_Features_AutoUpdate.IsChecked = true;
                    break;

                case 2:
                    Chk_Features_Reminder.IsChecked = true;
                    break;
            }

            string szHistory = "";
            szHistory = C_File.GetFileContent(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\FeatureSets_History.dat");
            // A missing or blank file and a failed deserialization both end with an empty history.
            if (string.IsNullOrWhiteSpace(szHistory))
            {
                DataCenter.ArrHistoryData.Clear();
            }
            else
            {
                ObservableCollection<HistoryData> arrHistoryData = EX_JSON.JSONDeSerializer<ObservableCollection<HistoryData>>(szHistory);
                if (arrHistoryData == null)
                {
                    DataCenter.ArrHistoryData.Clear();
                }
                else
                {
                    // A successful parse replaces the shared collection instance rather than
                    // filling the old one.
                    DataCenter.ArrHistoryData = arrHistoryData;
                }
            }

            HistoryData_Sort();

            // The last scan label shows the current date when the panel loads, formatted
            // yyyy/MM/dd, not a stored value.
            TxtBlock_LastScan.Text = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_LastScan") + " : " + DateTime.Now.ToString("yyyy/MM/dd");
        }

        /// <summary>
        /// The name of the clicked button selects the branch. Each branch unchecks the other
        /// button, stores the choice in HistorySettings and sends the matching command to MainUI;
        /// no settings file is written here.
        /// </summary>
        private void RadioBtn_CenterSDK_Update_Click(object sender, RoutedEventArgs e)
        {
            string szName = (sender as RadioButton).Name;
            switch (szName)
            {
                case "RadioBtn_CenterSDK_AutoUpdate":
                    {
                        RadioBtn_CenterSDK_Reminder.IsChecked = false;

                        DataCenter.HistorySettings.CenterSDK_AutoUpdate = true;

                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SDK_AutoUpdate);
                    }
                    break;

                case "RadioBtn_CenterSDK_Reminder":
                    {
                        RadioBtn_CenterSDK_AutoUpdate.IsChecked = false;

                        DataCenter.HistorySettings.CenterSDK_AutoUpdate = false;

                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_SDK_Remind);
                    }
                    break;
            }
        }

        /// <summary>
        /// The two boxes act as an either-or pair that may also both be off: checking one clears
        /// the other and sets FeatureSets_Update to 1 or 2, while unchecking the clicked box sets
        /// it to 0. Every click rewrites the whole HistorySettings object to
        /// FeatureSetsSettings.dat.
        /// </summary>
        private void Chk_Features_Update_Click(object sender, RoutedEventArgs e)
        {
            string szFileContent = "";
            string szName = (sender as CheckBox).Name;

            switch (szName)
            {
                case "Chk_Features_AutoUpdate":
                    {
                        if (Chk_Features_AutoUpdate.IsChecked.Value == true)
                        {
                            Chk_Features_Reminder.IsChecked = false;

                            DataCenter.HistorySettings.FeatureSets_Update = 1;
                        }
                        else
                        {
                            DataCenter.HistorySettings.FeatureSets_Update = 0;
                        }

                        szFileContent = EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                        C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\", "FeatureSetsSettings.dat", szFileContent);
                    }
                    break;

                case "Chk_Features_Reminder":
                    {
                        if (Chk_Features_Reminder.IsChecked.Value == true)
                        {
                            Chk_Features_AutoUpdate.IsChecked = false;

                            DataCenter.HistorySettings.FeatureSets_Update = 2;
                        }
                        else
                        {
                            DataCenter.HistorySettings.FeatureSets_Update = 0;
                        }

                        szFileContent = EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                        C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\", "FeatureSetsSettings.dat", szFileContent);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only records the pending action in DataCenter.MsgType and shows the main window's
        /// message mask with its localized text; no history is removed here.
        /// </summary>
        private void Btn_ClearHistory_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.MsgType = "ClearHistoryData";
            DataCenter._MainUI.TxtBlock_Msg_DisplayStr.Text = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_ClearData_Desc");
            DataCenter._MainUI.Canvas_Utility_MsgMask.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// SortMemberPath identifies the clicked column: Date selects ByDate, DisplayName selects
        /// ByItem, and any other column changes nothing.
        /// </summary>
        private void DataGridColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            string szFileContent = "";
            string szTag = (sender as DataGridColumnHeader).Column.SortMemberPath;

            switch (szTag)
            {
                case "Date":
                    DataCenter.HistorySettings._SortMode = (int)Enum_HistoryData_SortMode.ByDate;
                    // Flips the direction: 1 becomes 0, while 0 or any other value becomes 1. The
                    // flip also happens when switching from the other column, so a new column
                    // starts opposite to the previous direction.
                    DataCenter.HistorySettings._OrderByDESC = (DataCenter.HistorySettings._OrderByDESC == 1) ? 0 : 1;

                    szFileContent = EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\", "FeatureSetsSettings.dat", szFileContent);
                    break;

                case "DisplayName":
                    DataCenter.HistorySettings._SortMode = (int)Enum_HistoryData_SortMode.ByItem;
                    DataCenter.HistorySettings._OrderByDESC = (DataCenter.HistorySettings._OrderByDESC == 1) ? 0 : 1;

                    szFileContent = EX_JSON.JSONSerializer(DataCenter.HistorySettings);
                    C_File.WriteStrToFile(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Utility\\", "FeatureSetsSettings.dat", szFileContent);
                    break;
            }
        }

        /// <summary>
        /// Sets localized headers on columns 0 to 2, so the grid needs at least three columns, and
        /// shows the stored sort arrow; rows are not reordered here.
        /// </summary>
        private void DataGrid_Utility_HistoryContent_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_Utility_HistoryContent.Columns[0].Header = DataCenter._Main.ToMultiStr("T_Utility_Date");
            DataGrid_Utility_HistoryContent.Columns[1].Header = DataCenter._Main.ToMultiStr("T_Utility_SettingHistory_Item");
            DataGrid_Utility_HistoryContent.Columns[2].Header = DataCenter._Main.ToMultiStr("T_Utility_Version");

            switch (DataCenter.HistorySettings._SortMode)
            {
                case (int)Enum_HistoryData_SortMode.ByDate:
                    // Any _OrderByDESC other than 1 counts as ascending, as in HistoryData_Sort.
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }
                    break;

                case (int)Enum_HistoryData_SortMode.ByItem:
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }
                    break;
            }
        }

        /// <summary>
        /// Marking the event handled stops the DataGrid's built-in sort, so neither e.Column nor
        /// the grid's proposed direction is used. The order comes from the mode and direction
        /// stored by DataGridColumnHeader_Click.
        /// </summary>
        private void DataGrid_Utility_HistoryContent_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;

            HistoryData_Sort();
            // The arrow is set after HistoryData_Sort has rebound the items, and only on the
            // column that matches the stored mode.
            switch (DataCenter.HistorySettings._SortMode)
            {
                case (int)Enum_HistoryData_SortMode.ByDate:
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        DataGrid_Utility_HistoryContent.Columns[0].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }
                    break;

                case (int)Enum_HistoryData_SortMode.ByItem:
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        DataGrid_Utility_HistoryContent.Columns[1].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the collection into a List, sorts it, and wraps the result in a new
        /// ObservableCollection that replaces DataCenter.ArrHistoryData. Because the instance
        /// changes, the grid's ItemsSource is reassigned at the end. An unknown _SortMode keeps the
        /// current order but still fills DisplayName and rebinds.
        /// </summary>
        private void HistoryData_Sort()
        {
            switch (DataCenter.HistorySettings._SortMode)
            {
                case (int)Enum_HistoryData_SortMode.ByDate:
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        List<HistoryData> listHistoryData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        // Ascending by _ticks: values 300, 100, 200 come out as 100, 200, 300.
                        listHistoryData.Sort((x, y) => x._ticks.CompareTo(y._ticks));
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(listHistoryData);
                    }
                    else
                    {
                        List<HistoryData> listHistoryData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        // Negating the comparison reverses the order: 300, 100, 200 comes out as
                        // 300, 200, 100.
                        listHistoryData.Sort((x, y) => -x._ticks.CompareTo(y._ticks));
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(listHistoryData);
                    }
                    break;

                case (int)Enum_HistoryData_SortMode.ByItem:
                    if (DataCenter.HistorySettings._OrderByDESC != 1)
                    {
                        List<HistoryData> listHistoryData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        // List.Sort is not stable, so entries with the same Component may swap
                        // places between sorts.
                        listHistoryData.Sort((x, y) => x.Component.CompareTo(y.Component));
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(listHistoryData);
                    }
                    else
                    {
                        List<HistoryData> listHistoryData = new List<HistoryData>(DataCenter.ArrHistoryData);
                        listHistoryData.Sort((x, y) => -x.Component.CompareTo(y.Component));
                        DataCenter.ArrHistoryData = new ObservableCollection<HistoryData>(listHistoryData);
                    }
                    break;
            }

            // DisplayName is refilled on every sort, mapped through Dict_Component2DisplayName
            // when the component has an entry and otherwise set to the Component value itself.
            for (int i = 0; i < DataCenter.ArrHistoryData.Count; ++i)
            {
                if (DataCenter.Dict_Component2DisplayName.ContainsKey(DataCenter.ArrHistoryData[i].Component) == true)
                {
                    DataCenter.ArrHistoryData[i].DisplayName = DataCenter.Dict_Component2DisplayName[DataCenter.ArrHistoryData[i].Component];
                }
                else
                {
                    DataCenter.ArrHistoryData[i].DisplayName = DataCenter.ArrHistoryData[i].Component;
                }
            }

            DataGrid_Utility_HistoryContent.ItemsSource = DataCenter.ArrHistoryData;
        }
    }
}
