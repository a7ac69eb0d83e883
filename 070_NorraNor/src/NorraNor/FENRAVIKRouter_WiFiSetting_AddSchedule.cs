/*
 * Drives a popup for creating or editing a named WiFi schedule rule made of time-range rows.
 * Schedule_Add_Open or Schedule_Edit_Open runs first: each clears the row panel, fills it with
 * FENRAVIKRouter_Schedule_Child rows, shows the popup and the mask through DataCenter, and shows
 * one of the two save buttons, so the matching save handler is the one the user can reach. The
 * save handlers check the rule name against MainWindow.wifischedule_rule and check each row's
 * start and stop text, then hide the popup and hand off to MainWindow.API_Query_Loading. The
 * ActiveSchedule handler runs only the row checks and then forwards to MainWindow. Rows call back
 * through removeItem to remove themselves, and focus and selection events on their time boxes move
 * a custom caret border over the text caret.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using GalreLio;

namespace NorraNor
{
    ///<summary>
    ///FENRAVIKRouter_WiFiSetting_AddSchedule.xaml 的交互逻辑
    ///</summary>
    public partial class FENRAVIKRouter_WiFiSetting_AddSchedule : UserControl
    {
        /// <summary>
        /// Owning window. It supplies the validators (IsASCII, IsTime), the message popup, the rule
        /// list, the selected rule for editing and the follow-up handlers. It is assigned before
        /// InitializeComponent and is read by every handler below.
        /// </summary>
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// Name of the rule being edited. Schedule_Edit_Open sets it and the edit save uses it so a
        /// rule may keep its own name. It starts empty, and Schedule_Add_Open does not reset it.
        /// </summary>
        private string sScheduleEditName = "";

        /// <summary>
        /// Stores the owning window before building the XAML so that every later handler can reach
        /// it.
        /// </summary>
        public FENRAVIKRouter_WiFiSetting_AddSchedule(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Discards the popup. The rows are cleared, the popup grid is hidden and the main UI is
        /// told to hide the mask. Nothing is sent to MainWindow, so the rule list is left as it
        /// was.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Cancel != null)
            {
                // Clearing here is what lets the next open start from an empty panel. Both open
                // methods also clear the panel themselves.
                this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Clear();

                gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Hidden;
                //當AddSchedule UC彈跳視窗頁面關閉時，也呼叫僅關閉 Mask 彈跳視窗之指令映射，讓系統快速找到並執行指令
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        /// <summary>
        /// Save handler for edit mode. It is visible only after Schedule_Edit_Open. Each failed
        /// check shows a message and returns at once, leaving the popup open so the user can
        /// correct the value.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save_Click(object sender, RoutedEventArgs e)
        {
            if (bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save != null)
            {
                //套用規則至目前連線(編輯)
                try
                {
                    bool bApply = true;

                    // The name checks sit inside the slot loop, so they run once per row and stop
                    // at the first failure. The loop runs at least once, so they also run when no
                    // row remains.
                    for (int i = 0; i == 0 || i < gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                    {
                        //檢查是否有空值
                        if (string.IsNullOrEmpty(tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                        {
                            // An empty or null name is reported as Blank, with the name label's
                            // resource string as the field title.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"),
                                (int)MsgStatus.Blank);
                            bApply = false;
                            return;
                        }
                        else if (!MainWindow.IsASCII(tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                        {
                            // A name that MainWindow.IsASCII rejects is reported as Invalid under
                            // the same field title.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }
                        else if (tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text != this.sScheduleEditName &&
                            MainWindow.wifischedule_rule.FindIndex(x => x.name == tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text ) != -1)
                        {
                            // The duplicate test skips the rule's own name. Renaming "A" to "B"
                            // fails if some rule in wifischedule_rule is already named "B", while
                            // saving it still named "A" passes.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }
                        // On an empty panel Count is 0, so the first pass breaks here after the
                        // name checks. This stops the code before it reads Children[0], which does
                        // not exist.
                        if (i == gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count)
                            break;

                        // Receives the row's start and stop converted to minutes since midnight.
                        // It is used only for the range check further down.
                        schedule_item itemScheduleNew = new schedule_item();
                        // Every row in the content panel is created as a
                        // FENRAVIKRouter_Schedule_Child by the Add, open and edit methods, which
                        // this cast relies on.
                        FENRAVIKRouter_Schedule_Child child = (FENRAVIKRouter_Schedule_Child)this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];

                        //判斷開始結束時間字串是否正確
                        if (MainWindow.IsTime(child.tbx_PELRAVELRouter_Schedule_StartTime.Text) == false)
                        {
                            // The start text failed MainWindow.IsTime. It is reported before the
                            // stop text is looked at, so only the first bad field is named.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }
                        else if (MainWindow.IsTime(child.tbx_PELRAVELRouter_Schedule_StopTime.Text) == false)
                        {
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }

                        //判斷起迄時間字串
                        string[] asStartTime = child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                        string[] asStopTime = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                        // Each time is split on ':' with empty pieces dropped, and both pieces
                        // must be exactly two characters: "08:30" passes, "8:30" fails. A text
                        // with no second piece makes the [1] index throw, and the catch at the end
                        // only logs that exception.
                        if (asStartTime[0].Length != 2 || asStartTime[1].Length != 2)
                        {
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }
                        else if (asStopTime[0].Length != 2 || asStopTime[1].Length != 2)
                        {
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }

                        //轉換為int
                        int? parsedHSTime = Convert.ToInt32(asStartTime[0]);
                        // Convert.ToInt32 on this line and the one above throws on non-numeric
                        // text. No message is shown in that case, because the catch below logs the
                        // exception and the popup stays open.
                        int? parsedMSTime = Convert.ToInt32(asStartTime[1]);
                        int? parsedHETime = Convert.ToInt32(asStopTime[0]);
                        int? parsedMETime = Convert.ToInt32(asStopTime[1]);

                        //判斷時間格式與範圍
                        if (!(parsedHSTime >= 0 && parsedHSTime <= 23 && parsedMSTime >= 0 && parsedMSTime <= 59))
                        {
                            // Hours must be 0 through 23 and minutes 0 through 59. Start is
                            // checked before stop, so "24:00" as start is reported as
                            // StartingTime.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }
                        else if (!(parsedHETime >= 0 && parsedHETime <= 23 && parsedMETime >= 0 && parsedMETime <= 59))
                        {
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                                (int)MsgStatus.Invalid);
                            bApply = false;
                            return;
                        }
                        else
                        {
                            // Converts to minutes since midnight. For example "08:30" gives
                            // 8*60+30 = 510 and "17:45" gives 17*60+45 = 1065.
                            itemScheduleNew.start = parsedHSTime.Value * 60 + parsedMSTime.Value;
                            itemScheduleNew.stop = parsedHETime.Value * 60 + parsedMETime.Value;

                            // Stop must be at least one minute after start. 510 to 1065 passes.
                            // 09:00 to 09:00 gives 0 and fails. 22:00 to 01:00 gives 60-1320 =
                            // -1260 and fails, so a row cannot wrap past midnight. The "1"
                            // argument is the minimum shown with ValueMustOver.
                            if ((itemScheduleNew.stop - itemScheduleNew.start) < 1)
                            {
                                //Start time should not be less then Stop time.
                                MainWindow.InvalidMessageShow(
                                    (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title"),
                                    (int)MsgStatus.ValueMustOver,
                                    "1"
                                    );
                                bApply = false;
                                return;
                            }
                        }
                    }

                    // Reached only when every row passed, because each failure has already
                    // returned.
                    if (bApply == true)
                    {
                        // Unlike Cancel, this does not clear the rows, so they stay in the panel
                        // after the popup hides.
                        gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Hidden;
                        //當AddSchedule UC彈跳視窗頁面關閉時，也呼叫僅關閉 Mask 彈跳視窗之指令映射，讓系統快速找到並執行指令
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                        // Hands the save to MainWindow, passing this button's name as the string
                        // argument.
                        MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the checks above ends up here and is only written to the
                    // log, with no message to the user.
                    Log.LibLogWriter(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Runs the same per-row time checks as the save handlers but no name checks. If they pass,
        /// the click is forwarded with the same sender and arguments to MainWindow's handler of the
        /// same name. The popup is not hidden here.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ActiveSchedule_Click(object sender, RoutedEventArgs e)
        {
            //套用規則至排程
            try
            {
                bool bApply = true;

                // With no rows the loop body never runs, and the click is forwarded without any
                // check.
                for (int i = 0; i < gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    schedule_item itemScheduleNew = new schedule_item();
                    FENRAVIKRouter_Schedule_Child child = (FENRAVIKRouter_Schedule_Child)this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];

                    //判斷開始結束時間字串是否正確
                    if (MainWindow.IsTime(child.tbx_PELRAVELRouter_Schedule_StartTime.Text) == false)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                            (int)MsgStatus.Invalid);
                        bApply = false;
                        return;
                    }
                    else if (MainWindow.IsTime(child.tbx_PELRAVELRouter_Schedule_StopTime.Text) == false)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                            (int)MsgStatus.Invalid);
                        bApply = false;
                        return;
                    }

                    //判斷起迄時間字串
                    string[] asStartTime = child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] asStopTime = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    if (asStartTime[0].Length != 2 || asStartTime[1].Length != 2)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                            (int)MsgStatus.Invalid);
                        bApply = false;
                        return;
                    }
                    else if (asStopTime[0].Length != 2 || asStopTime[1].Length != 2)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                            (int)MsgStatus.Invalid);
                        bApply = false;
                        return;
                    }

                    //轉換為int
                    int? parsedHSTime = Convert.ToInt32(asStartTime[0]);
                    int? parsedMSTime = Convert.ToInt32(asStartTime[1]);
                    int? parsedHETime = Convert.ToInt32(asStopTime[0]);
                    int? parsedMETime = Convert.ToInt32(asStopTime[1]);

                    //判斷時間格式與範圍
                    if (!(parsedHSTime >= 0 && parsedHSTime <= 23 && parsedMSTime >= 0 && parsedMSTime <= 59))
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                            (int)MsgStatus.Invalid);
                        bApply = false;
                        return;
                    }
                    else if (!(parsedHETime >= 0 && parsedHETime <= 23 && parsedMETime >= 0 && parsedMETime <= 59))
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                            (int)MsgStatus.Invalid);
                        bApply = false;
                        return;
                    }
                    else
                    {
                        itemScheduleNew.start = parsedHSTime.Value * 60 + parsedMSTime.Value;
                        itemScheduleNew.stop = parsedHETime.Value * 60 + parsedMETime.Value;

                        if ((itemScheduleNew.stop - itemScheduleNew.start) < 1)
                        {
                            //Start time should not be less then Stop time.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title"),
                                (int)MsgStatus.ValueMustOver,
                                "1"
                                );
                            bApply = false;
                            return;
                        }
                    }
                }

                if (bApply == true)
                {
                    // Reached only when no row failed, since every failure returned earlier.
                    MainWindow.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ActiveSchedule_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing are logged here, and nothing is forwarded in that case.
                Log.LibLogWriter(ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends one empty row to the panel, or shows CountMax when the panel is full.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Add_Click(object sender, RoutedEventArgs e)
        {
            //開啟WiFi新增時間排程規則視窗
            if (this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count <= 15)
            {
                // The test above is "<= 15", so an add is allowed while there are 0 to 15 rows and
                // the panel can hold up to 16. At 16 rows the else branch shows CountMax.
                FENRAVIKRouter_Schedule_Child obj = new FENRAVIKRouter_Schedule_Child();
                // Lets the row remove itself through Schedule_Remove_Child, which also shrinks the
                // panel.
                obj.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(Schedule_Remove_Child);

                // Both time boxes get the same three caret handlers. Without them, the custom
                // caret border would not appear or move for this row.
                obj.tbx_PELRAVELRouter_Schedule_StartTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
                obj.tbx_PELRAVELRouter_Schedule_StartTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
                obj.tbx_PELRAVELRouter_Schedule_StartTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);

                obj.tbx_PELRAVELRouter_Schedule_StopTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
                obj.tbx_PELRAVELRouter_Schedule_StopTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
                obj.tbx_PELRAVELRouter_Schedule_StopTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);

                this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Add(obj);

                // The panel grows with the row count plus 60 for fixed space. For example, with a
                // row Height of 100 and 3 rows the height becomes 360. This uses the new row's
                // Height for every row.
                this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child.Height = ( obj.Height * this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count ) + 60;
            }
            else
            {
                // The full-panel case shows CountMax with the popup title as the field name.
                MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title"),
                            (int)MsgStatus.CountMax);
            }
        }

        /// <summary>
        /// Save handler for add mode. It is visible only after Schedule_Add_Open. The name checks
        /// run once before the row loop, then each row gets the same time checks as in edit mode.
        /// </summary>
        private void bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save_Click(object sender, RoutedEventArgs e)
        {
            //儲存WiFi新增排程規則，至列表上(AddSchedule)
            
            try
            {
                bool bCheck = true;
                
                //檢查是否有空值
                if (string.IsNullOrEmpty(tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                {
                    // An empty name is reported as Blank, as in edit mode.
                    MainWindow.InvalidMessageShow(
                        (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"),
                        (int)MsgStatus.Blank);
                    bCheck = false;
                    return;
                }
                else if (!MainWindow.IsASCII(tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text))
                {
                    MainWindow.InvalidMessageShow(
                        (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"),
                        (int)MsgStatus.Invalid);
                    bCheck = false;
                    return;
                }
                else if (MainWindow.wifischedule_rule.FindIndex(x => x.name == tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text) != -1)
                {
                    // Stricter than the edit check: any existing rule with the same name is
                    // rejected, because there is no own name to exempt.
                    MainWindow.InvalidMessageShow(
                        (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_ClientsName"),
                        (int)MsgStatus.Invalid);
                    bCheck = false;
                    return;
                }

                // Unlike the edit loop, this one runs zero times on an empty panel. The name has
                // already been checked above, so a rule with no rows can still be saved.
                for (int i = 0; i < gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count; i++)
                {
                    schedule_item itemScheduleNew = new schedule_item();
                    FENRAVIKRouter_Schedule_Child child = (FENRAVIKRouter_Schedule_Child)this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children[i];

                    //判斷開始結束時間字串是否正確
                    if (MainWindow.IsTime(child.tbx_PELRAVELRouter_Schedule_StartTime.Text) == false)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                            (int)MsgStatus.Invalid);
                        bCheck = false;
                        return;
                    }
                    else if (MainWindow.IsTime(child.tbx_PELRAVELRouter_Schedule_StopTime.Text) == false)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                            (int)MsgStatus.Invalid);
                        bCheck = false;
                        return;
                    }

                    //判斷起迄時間字串
                    string[] asStartTime = child.tbx_PELRAVELRouter_Schedule_StartTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] asStopTime = child.tbx_PELRAVELRouter_Schedule_StopTime.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    if (asStartTime[0].Length != 2 || asStartTime[1].Length != 2)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                            (int)MsgStatus.Invalid);
                        bCheck = false;
                        return;
                    }
                    else if (asStopTime[0].Length != 2 || asStopTime[1].Length != 2)
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                            (int)MsgStatus.Invalid);
                        bCheck = false;
                        return;
                    }

                    //轉換為int
                    int? parsedHSTime = Convert.ToInt32(asStartTime[0]);
                    int? parsedMSTime = Convert.ToInt32(asStartTime[1]);
                    int? parsedHETime = Convert.ToInt32(asStopTime[0]);
                    int? parsedMETime = Convert.ToInt32(asStopTime[1]);

                    //判斷時間格式與範圍
                    if (!(parsedHSTime >= 0 && parsedHSTime <= 23 && parsedMSTime >= 0 && parsedMSTime <= 59))
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StartingTime"),
                            (int)MsgStatus.Invalid);
                        bCheck = false;
                        return;
                    }
                    else if (!(parsedHETime >= 0 && parsedHETime <= 23 && parsedMETime >= 0 && parsedMETime <= 59))
                    {
                        MainWindow.InvalidMessageShow(
                            (string)this.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_AddSchedule_StopTime"),
                            (int)MsgStatus.Invalid);
                        bCheck = false;
                        return;
                    }
                    else
                    {
                        // Minutes since midnight, so 23:59 is the largest value, 23*60+59 = 1439.
                        itemScheduleNew.start = parsedHSTime.Value * 60 + parsedMSTime.Value;
                        itemScheduleNew.stop = parsedHETime.Value * 60 + parsedMETime.Value;

                        // Same strict ordering as edit mode. Equal or earlier stop times fail with
                        // ValueMustOver "1".
                        if ((itemScheduleNew.stop - itemScheduleNew.start) < 1)
                        {
                            //Start time should not be less then Stop time.
                            MainWindow.InvalidMessageShow(
                                (string)this.FindResource("STR_cr_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title"),
                                (int)MsgStatus.ValueMustOver,
                                "1"
                                );
                            bCheck = false;
                            return;
                        }
                    }
                }

                if (bCheck == true)
                {
                    // Hides the popup and the mask but keeps the rows in the panel.
                    gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Hidden;
                    //當AddSchedule UC彈跳視窗頁面關閉時，也呼叫僅關閉 Mask 彈跳視窗之指令映射，讓系統快速找到並執行指令
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

                    // Hands the save to MainWindow, passing this button's name as the string
                    // argument.
                    MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save");
                }
            }
            catch (Exception ex)
            {
                // Parsing exceptions are only logged, and the popup stays visible.
                Log.LibLogWriter(ex.StackTrace);
            }
        }

        /// <summary>
        /// Prepares the popup for a new rule. It shows the popup and the mask, resets the panel to
        /// one empty row and clears the name box.
        /// </summary>
        public void Schedule_Add_Open()
        {
            this.gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Visible;
            //當AddSchedule UC彈跳視窗頁面打開時，也呼叫打開 Mask 彈跳視窗之指令映射，讓系統快速找到並執行指令
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            // Moves keyboard focus to the title, so no time box holds focus and the custom caret
            // stays hidden until the user clicks into a field.
            this.tb_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title.Focus();

            // Removes rows left from an earlier open, for example after a save, which does not
            // clear them.
            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Clear();

            // Builds the first row the same way the Add button does, with the remove callback and
            // the three caret handlers on each time box.
            FENRAVIKRouter_Schedule_Child obj = new FENRAVIKRouter_Schedule_Child();
            obj.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(Schedule_Remove_Child);

            obj.tbx_PELRAVELRouter_Schedule_StartTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
            obj.tbx_PELRAVELRouter_Schedule_StartTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
            obj.tbx_PELRAVELRouter_Schedule_StartTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);

            obj.tbx_PELRAVELRouter_Schedule_StopTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
            obj.tbx_PELRAVELRouter_Schedule_StopTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
            obj.tbx_PELRAVELRouter_Schedule_StopTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);

            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Add(obj);

            // One row plus the 60 of fixed space, which matches the Add formula for a count of 1.
            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child.Height = obj.Height + 60;

            // The name box is emptied, but sScheduleEditName keeps any name from an earlier edit.
            // That name is read only by the edit save, which is hidden here.
            tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text = "";

            // Only the add save button is left visible, so the strict duplicate-name check applies
            // to this session.
            this.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save.Visibility = Visibility.Hidden;
            this.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Prepares the popup for editing MainWindow.wifischedule_seletItme. It builds one row per
        /// stored schedule entry with the days, times and enable state filled in, and leaves only
        /// the edit save button visible.
        /// </summary>
        public void Schedule_Edit_Open()
        {
            this.gr_PELRAVELRouter_WiFiSetting_AddSchedule.Visibility = Visibility.Visible;
            //當AddSchedule UC彈跳視窗頁面打開時，也呼叫打開 Mask 彈跳視窗之指令映射，讓系統快速找到並執行指令
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            this.tb_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Title.Focus();

            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Clear();


            // The name box starts with the rule's current name.
            tbx_PELRAVELRouter_WiFiSetting_AddSchedule_ClientsName.Text = MainWindow.wifischedule_seletItme.name;
            // Remembered so the edit save accepts this same name without counting it as a
            // duplicate.
            sScheduleEditName = MainWindow.wifischedule_seletItme.name;
            // Holds the Height of the last row built. If the rule has no entries it stays 0, and
            // the panel height becomes 0*0+60 = 60.
            double dChildHeight = 0;
            for (int i = 0; i < MainWindow.wifischedule_seletItme.schedule.Count; i++)
            {
                GalreLio.schedule_item item = MainWindow.wifischedule_seletItme.schedule[i];
                FENRAVIKRouter_Schedule_Child obj = new FENRAVIKRouter_Schedule_Child();

                // weekdays is indexed from Sunday at 0 through Saturday at 6.
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Sunday.IsChecked = item.weekdays[0];
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Monday.IsChecked = item.weekdays[1];
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Tuesday.IsChecked = item.weekdays[2];
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Wednesday.IsChecked = item.weekdays[3];
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Thursday.IsChecked = item.weekdays[4];
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Friday.IsChecked = item.weekdays[5];
                obj.ch_PELRAVELRouter_MainPage_Content_AddSchedule_Date_Saturday.IsChecked = item.weekdays[6];

                // Out-of-range start values are clamped: 0 or less shows "00:00", and anything
                // above 1438 shows "23:58". The start therefore always leaves at least one minute
                // before the largest stop of 23:59.
                if (item.start <= 0)
                {
                    obj.tbx_PELRAVELRouter_Schedule_StartTime.Text = "00:00";
                }
                else if (item.start > 1438)
                {
                    obj.tbx_PELRAVELRouter_Schedule_StartTime.Text = "23:58";
                }
                else
                {
                    // Minutes are split back into hour and minute. For example 510 gives 510/60 =
                    // 8 and 510%60 = 30.
                    int ihour = Convert.ToInt32(item.start / 60);
                    int imin = Convert.ToInt32(item.start % 60);
                    // The DateTime uses today's date only so that ToString("HH:mm") pads both
                    // parts to two digits, which the save checks require. 8 and 30 become "08:30".
                    DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ihour, imin, 0);
                    obj.tbx_PELRAVELRouter_Schedule_StartTime.Text = date.ToString("HH:mm");
                }
                // Stop values are clamped in the same way: below 1 shows "00:01", and 1439 or more
                // shows "23:59".
                if (item.stop < 1)
                {
                    obj.tbx_PELRAVELRouter_Schedule_StopTime.Text = "00:01";
                }
                else if (item.stop >= 1439)
                {
                    obj.tbx_PELRAVELRouter_Schedule_StopTime.Text = "23:59";
                }
                else
                {
                    // Same split for stop. For example 1065 gives 17 and 45, shown as "17:45".
                    int ihour = Convert.ToInt32(item.stop / 60);
                    int imin = Convert.ToInt32(item.stop % 60);
                    DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ihour, imin, 0);
                    obj.tbx_PELRAVELRouter_Schedule_StopTime.Text = date.ToString("HH:mm");
                }


                // The row's on/off toggle mirrors the stored enable flag.
                obj.bt_PELRAVELRouter_Schedule_ON.IsChecked = item.enable;

                // Lets an edited row remove itself and resize the panel, the same as rows added by
                // Add.
                obj.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(Schedule_Remove_Child);

                obj.removeItem = new FENRAVIKRouter_Schedule_Child.SetObj(Schedule_Remove_Child);

                // The same caret handlers as the other row builders, so edited rows also show the
                // custom caret.
                obj.tbx_PELRAVELRouter_Schedule_StartTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
                obj.tbx_PELRAVELRouter_Schedule_StartTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
                obj.tbx_PELRAVELRouter_Schedule_StartTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);

                obj.tbx_PELRAVELRouter_Schedule_StopTime.GotFocus += new RoutedEventHandler(this.TextBox_GotFocus);
                obj.tbx_PELRAVELRouter_Schedule_StopTime.LostFocus += new RoutedEventHandler(this.TextBox_LostFocus);
                obj.tbx_PELRAVELRouter_Schedule_StopTime.SelectionChanged += new RoutedEventHandler(this.TextBox_SelectionChanged);

                // Every row is taken to have this height when the panel is sized below.
                dChildHeight = obj.Height;

                this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Add(obj);
            }

            // For example, with 4 entries of row Height 100 the panel is 460 tall.
            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child.Height = (dChildHeight * this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count) + 60;

            // Only the edit save is left visible, so saving goes through the handler that exempts
            // sScheduleEditName.
            this.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_AddSchedule_Save.Visibility = Visibility.Hidden;
            this.bt_PELRAVELRouter_MainPage_Content_WiFiSetting_EditSchedule_Save.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called by a row through its removeItem delegate. It takes the row out of the panel and
        /// recomputes the height from the removed row's Height times the remaining count. For
        /// example, going from 3 rows of 100 to 2 gives 260, and removing the last row gives 60.
        /// </summary>
        private void Schedule_Remove_Child(FENRAVIKRouter_Schedule_Child obj)
        {
            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Remove(obj);

            this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child.Height = (obj.Height * this.gr_PELRAVELRouter_WiFiSetting_Connection_AddSchedule_Child_Content.Children.Count) + 60;
        }

        //-------------------------------------------------------------------------------
        //TextBox&PasswordBox GotFocus
        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            //讓鍵盤焦點切換到TextBox時，游標自動移至文字的最後面，並選取文字清空
            if (sender != null)
            {
                // Select(Text.Length, 0) puts the caret after the last character with nothing
                // selected. If sender is not a TextBox, the as-cast gives null and the empty catch
                // absorbs the exception.
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Same as the TextBox handler, but PasswordBox has no public Select, so the work goes
        /// through SetPbxSelect.
        /// </summary>
        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            //讓鍵盤焦點切換到PasswordBox時，游標自動移至文字的最後面，並選取文字清空
            if (sender != null)
            {
                try
                {
                    PasswordBox pbx = sender as PasswordBox;
                    // Places the caret after the last password character with a selection length
                    // of 0.
                    SetPbxSelect(pbx, pbx.Password.Length, 0);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Looks up a non-public instance method named Select on the runtime type by reflection and
        /// invokes it with the start and length. If no such method is found, GetMethod returns null
        /// and Invoke throws, which the caller's empty catch absorbs.
        /// </summary>
        private void SetPbxSelect(PasswordBox _pbx, int _startpos, int _length)
        {
            var t = _pbx.GetType().GetMethod("Select",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            t.Invoke(_pbx, new object[] { _startpos, _length });
        }

        //-------------------------------------------------------------------------------
        //GotFocus 光棒調整
        private Rect Rect_Caret = new Rect();
        /// <summary>
        /// Cached caret geometry. Rect_Caret is the caret rectangle inside the TextBox, and
        /// Point_Caret is the TextBox origin translated into the popup grid.
        /// </summary>
        private Point Point_Caret = new Point();
        /// <summary>
        /// True between a time box's GotFocus and LostFocus. ChangeCaretPos shows the border only
        /// while this is set.
        /// </summary>
        private bool GetTextBoxFocus = false;
        /// <summary>
        /// The border drawn as the caret. It stays null until the first TextBox_GotFocus picks the
        /// white or black border, so earlier selection changes return early.
        /// </summary>
        private System.Windows.Controls.Border Border_Caret;

        /// <summary>
        /// Moves the custom caret whenever the caret or selection in a time box changes.
        /// </summary>
        public void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Positions Border_Caret over the text caret of the given box, in coordinates of the popup
        /// grid.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            if (TextBoxBuffer == null || Border_Caret == null)
                return;

            try
            {
                // The caret rectangle can have infinite X or Y when it cannot be measured. Such
                // values are skipped, so the border keeps its last position.
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
                {
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                        Border_Caret.Visibility = Visibility.Visible;

                    // The margin is relative to gr_PELRAVELRouter_WiFiSetting_AddSchedule, so the
                    // box origin is translated into that grid first.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0.0, 0.0), gr_PELRAVELRouter_WiFiSetting_AddSchedule);
                    // The border is drawn 8 shorter than the caret rectangle and pushed down 4 on
                    // the next line, trimming 4 from each end. For example, a caret 24 tall at Y
                    // 10 becomes a border 16 tall at Y 14 plus the box offset.
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);

                    // Returns keyboard focus to the box whose caret was just placed.
                    TextBoxBuffer.Focus();
                }
            }
            catch (Exception ee)
            {
                // Layout or translation failures are only logged, and the border keeps its last
                // state.
                Log.LibLogWriter("WifiSchedule CaretPos:" + ee.StackTrace, false);
            }
        }

        /// <summary>
        /// Picks the caret border colour for the current UI platform, then positions the border
        /// over the focused box.
        /// </summary>
        public void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Set before positioning so that ChangeCaretPos makes the border visible on this first
            // call.
            GetTextBoxFocus = true;
            try
            {
                //依照UI調整
                if (DataCenter.PlatformInfo.UI_Platform == 1 ||
                    DataCenter.PlatformInfo.UI_Platform == 3 ||
                    DataCenter.PlatformInfo.UI_Platform == 6 ||
                    DataCenter.PlatformInfo.UI_Platform == 13 ||
                    DataCenter.PlatformInfo.UI_Platform == 15)
                {
                    // Platforms 1, 3, 6, 13 and 15 use the white border. 8 and 11 also use white,
                    // in their own branches below.
                    Border_Caret = Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 ||
                    DataCenter.PlatformInfo.UI_Platform == 4 ||
                    DataCenter.PlatformInfo.UI_Platform == 5 ||
                    DataCenter.PlatformInfo.UI_Platform == 14 ||
                    DataCenter.PlatformInfo.UI_Platform == 16)
                {
                    // Platforms 2, 4, 5, 14 and 16 use the black border, as do 7, 9 and 10 in the
                    // branches below.
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 8)
                {
                    Border_Caret = Border_Caret_white;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    Border_Caret = Border_Caret_black;
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    Border_Caret = Border_Caret_white;
                }
                else
                {
                    // Any platform value not listed falls back to the black border.
                    Border_Caret = Border_Caret_black;
                }

                // Sender is cast with as, so a sender that is not a TextBox gives null, and
                // ChangeCaretPos returns at once.
                ChangeCaretPos(sender as TextBox);
            }
            catch (Exception ee)
            {
                Log.LibLogWriter(ee.StackTrace, false);
            }
        }

        /// <summary>
        /// Hides the custom caret when a time box loses focus.
        /// </summary>
        public void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    // Cleared first, so that later selection changes do not show the border again.
                    GetTextBoxFocus = false;

                    // If no GotFocus has run yet, Border_Caret is null and this throws. The catch
                    // below then logs the exception.
                    Border_Caret.Visibility = Visibility.Hidden;
                }
                catch (Exception ee)
                {
                    Log.LibLogWriter(ee.StackTrace, false);
                }
            }
        }


        /// <summary>
        /// Passes wheel scrolling in the popup's scroll viewer on to the main window's scroll
        /// handler.
        /// </summary>
        private void sv_addschedule_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MainWindow.SV_Main_PreviewMouseWheel(sender, e);
        }

        /// <summary>
        /// Message kinds, cast to int for MainWindow.InvalidMessageShow. This control passes
        /// Invalid for bad format or a duplicate name, Blank for an empty name, ValueMustOver with
        /// the minimum "1" for a stop time not after the start, and CountMax for a full row panel.
        /// </summary>
        public enum MsgStatus : int
        {
            None = 0,
            Invalid = 1,
            Blank = 2,
            ValueMustOver = 3,
            CountMax = 4,
            TwoLine = 98,
            Other = 99,
        }
    }
}
