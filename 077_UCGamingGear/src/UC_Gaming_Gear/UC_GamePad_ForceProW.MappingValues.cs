/*
 * Turns the four M-slot combo box selections on the ForceProW gamepad page into numeric mapping
 * codes and shows each stored code as text in the INFO labels. The codes live in the active
 * profile of the shared Device_GamePad_ForceProWireless object, which is reached through
 * _MainWindow from the statically imported DataCenter. GetMappingUIValue does the conversion.
 * Button_Mapping_Default_Click sets the combo boxes to the A/B/X/Y defaults, runs that conversion,
 * passes the four codes to SetButtonsValue and saves. A worker thread, started by
 * Thread_Trigger_start and stopped by Thread_Trigger_Stop, runs GetTrigger, which asks the device
 * for its trigger status every five seconds.
 */
using static UC_Gaming_Gear.DataCenter;
using CommonAPI;
using System;
using System.Threading;

using System.Windows.Controls;
using System.Windows;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        /// <summary>
        /// Reads the combo boxes for slots M1 to M4 and writes the chosen code into the matching
        /// Mapping_M field of GamePad_Profile[(int)Profile]. Every slot follows the same steps. The
        /// type combo picks Button (index 0), Stick (index 1) or cancel (index 2), and for Button
        /// or Stick a second combo picks the exact target. A slot whose type combo, or whose needed
        /// second combo, has no selection keeps its stored code. The combo reads happen outside
        /// Dispatcher.Invoke, so this must run on the UI thread; otherwise WPF throws and the catch
        /// below logs the error.
        /// </summary>
        private void GetMappingUIValue(bool M1change = false, bool M2change = false, bool M3change = false, bool M4change = false, int MainSelect = 0, int SubSelected = 0)
        {
            // An exception here comes from reading a combo, indexing the profile array or updating
            // a label. It is caught and logged below. Fields assigned before the failure keep
            // their new codes, and the slots after it are not touched.
            try
            {
                // SelectedIndex is -1 when nothing is selected. In that case the whole M1 slot is
                // skipped and Mapping_M1 keeps its earlier code.
                if (ComboBox_M1.SelectedIndex != -1)       //先取得MAPPING的值
                {
                    // The type index decides which second combo is read. Any index above 2 falls
                    // to default and changes nothing.
                    switch (ComboBox_M1.SelectedIndex)
                    {
                        case 0:       //Button
                            // For button indexes 0 to 15 the stored code is the index plus one,
                            // which gives codes 1 to 16. An empty button combo leaves Mapping_M1
                            // as it was.
                            if (ComboBox_M1_ButtonMap.SelectedIndex != -1)
                            {
                                // The code depends on the item's position in
                                // ComboBox_M1_ButtonMap, not on its text, so reordering that
                                // combo's items changes what is stored.
                                switch (ComboBox_M1_ButtonMap.SelectedIndex)
                                {
                                    // Example: if ComboBox_M1_ButtonMap is at index 4, case 4 runs
                                    // and Mapping_M1 becomes 5.
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 1;//A
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 2;//B
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 3;//X
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 4;//Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 5;//LT
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 6;//RT
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 7;//LB
                                        break;
                                    case 7:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 8;//RB
                                        break;
                                    case 8:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 9;//Start
                                        break;
                                    case 9:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 10;//Back
                                        break;
                                    case 10:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 11;//Left3
                                        break;
                                    case 11:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 12;//Right3
                                        break;
                                    case 12:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 13;//Dpad_Up
                                        break;
                                    case 13:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 14;//Dpad_Down
                                        break;
                                    case 14:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 15;//Dpad_Left
                                        break;
                                    case 15:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 16;//Dpad_Right
                                        break;
                                    // A button index outside 0 to 15 writes nothing, and the
                                    // previous code stays in the profile.
                                    default:
                                        break;
                                }
                            }
                            // Leaving here means a Button selection never reads the stick combo,
                            // even if that combo still holds an index.
                            break;
                        case 1:       //Stick
                            // Stick targets use their own code range: 96 plus the stick combo
                            // index, for indexes 0 to 6, which gives 96 to 102. They cannot
                            // collide with the button codes 1 to 16.
                            if (ComboBox_M1_StickMap.SelectedIndex != -1)
                            {
                                // As with buttons, the item position in ComboBox_M1_StickMap
                                // decides the code.
                                switch (ComboBox_M1_StickMap.SelectedIndex)
                                {
                                    // Example: ComboBox_M1_StickMap at index 2 reaches case 2 and
                                    // stores 96 + 2 = 98.
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 96; //左搖桿 +X
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 97; //左搖桿 -X
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 98; //左搖桿 +Y
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 99; //左搖桿 -Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 100;//右搖桿 +X
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 101;//右搖桿 -X
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 102;//右搖桿 +Y
                                        break;
                                    // A stick index outside 0 to 6 writes nothing, so Mapping_M1
                                    // keeps its old code.
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 2:       //取消
                            // Cancel needs no second combo. The fixed code 17 follows the last
                            // button code, 16, and lies below the stick range.
                            _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1 = 17;
                            break;
                        default:
                            break;
                    }
                }

                // Slot M2 repeats the M1 logic with the M2 combo boxes and writes Mapping_M2. The
                // code tables are the same in all four slots, so a change to one table has to be
                // copied to the other three to keep the slots consistent.
                if (ComboBox_M2.SelectedIndex != -1)       //先取得MAPPING的值
                {
                    switch (ComboBox_M2.SelectedIndex)
                    {
                        case 0:       //Button
                            if (ComboBox_M2_ButtonMap.SelectedIndex != -1)
                            {
                                switch (ComboBox_M2_ButtonMap.SelectedIndex)
                                {
                                    // Example: with the M2 type at Button and
                                    // ComboBox_M2_ButtonMap at index 1, case 1 stores 2. This is
                                    // the path the default button takes for M2.
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 1;//A
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 2;//B
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 3;//X
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 4;//Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 5;//LT
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 6;//RT
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 7;//LB
                                        break;
                                    case 7:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 8;//RB
                                        break;
                                    case 8:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 9;//Start
                                        break;
                                    case 9:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 10;//Back
                                        break;
                                    case 10:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 11;//Left3
                                        break;
                                    case 11:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 12;//Right3
                                        break;
                                    case 12:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 13;//Dpad_Up
                                        break;
                                    case 13:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 14;//Dpad_Down
                                        break;
                                    case 14:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 15;//Dpad_Left
                                        break;
                                    case 15:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 16;//Dpad_Right
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 1:       //Stick
                            // M2 stick codes follow the same rule of 96 plus the index. For
                            // example, index 6 gives 102.
                            if (ComboBox_M2_StickMap.SelectedIndex != -1)
                            {
                                switch (ComboBox_M2_StickMap.SelectedIndex)
                                {
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 96; //左搖桿 +X
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 97; //左搖桿 -X
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 98; //左搖桿 +Y
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 99; //左搖桿 -Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 100;//右搖桿 +X
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 101;//右搖桿 -X
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 102;//右搖桿 +Y
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 2:       //取消
                            // The M2 cancel case also stores 17, whatever ComboBox_M2_ButtonMap or
                            // ComboBox_M2_StickMap currently hold.
                            _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2 = 17;
                            break;
                        default:
                            break;
                    }
                }

                // Slot M3 uses the same tables and writes Mapping_M3. The default handler sets
                // ComboBox_M3_ButtonMap to 2, which reaches case 2 here and stores 3.
                if (ComboBox_M3.SelectedIndex != -1)       //先取得MAPPING的值
                {
                    switch (ComboBox_M3.SelectedIndex)
                    {
                        case 0:       //Button
                            if (ComboBox_M3_ButtonMap.SelectedIndex != -1)
                            {
                                switch (ComboBox_M3_ButtonMap.SelectedIndex)
                                {
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 1;//A
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 2;//B
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 3;//X
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 4;//Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 5;//LT
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 6;//RT
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 7;//LB
                                        break;
                                    case 7:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 8;//RB
                                        break;
                                    case 8:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 9;//Start
                                        break;
                                    case 9:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 10;//Back
                                        break;
                                    case 10:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 11;//Left3
                                        break;
                                    case 11:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 12;//Right3
                                        break;
                                    case 12:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 13;//Dpad_Up
                                        break;
                                    case 13:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 14;//Dpad_Down
                                        break;
                                    case 14:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 15;//Dpad_Left
                                        break;
                                    case 15:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 16;//Dpad_Right
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 1:       //Stick
                            if (ComboBox_M3_StickMap.SelectedIndex != -1)
                            {
                                switch (ComboBox_M3_StickMap.SelectedIndex)
                                {
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 96; //左搖桿 +X
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 97; //左搖桿 -X
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 98; //左搖桿 +Y
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 99; //左搖桿 -Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 100;//右搖桿 +X
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 101;//右搖桿 -X
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 102;//右搖桿 +Y
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 2:       //取消
                            _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3 = 17;
                            break;
                        default:
                            break;
                    }
                }

                // Slot M4 uses the same tables again and writes Mapping_M4. The default button
                // index 3 reaches case 3 and stores 4.
                if (ComboBox_M4.SelectedIndex != -1)       //先取得MAPPING的值
                {
                    switch (ComboBox_M4.SelectedIndex)
                    {
                        case 0:       //Button
                            if (ComboBox_M4_ButtonMap.SelectedIndex != -1)
                            {
                                switch (ComboBox_M4_ButtonMap.SelectedIndex)
                                {
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 1;//A
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 2;//B
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 3;//X
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 4;//Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 5;//LT
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 6;//RT
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 7;//LB
                                        break;
                                    case 7:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 8;//RB
                                        break;
                                    case 8:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 9;//Start
                                        break;
                                    case 9:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 10;//Back
                                        break;
                                    case 10:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 11;//Left3
                                        break;
                                    case 11:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 12;//Right3
                                        break;
                                    case 12:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 13;//Dpad_Up
                                        break;
                                    case 13:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 14;//Dpad_Down
                                        break;
                                    case 14:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 15;//Dpad_Left
                                        break;
                                    case 15:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 16;//Dpad_Right
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 1:       //Stick
                            if (ComboBox_M4_StickMap.SelectedIndex != -1)
                            {
                                switch (ComboBox_M4_StickMap.SelectedIndex)
                                {
                                    case 0:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 96; //左搖桿 +X
                                        break;
                                    case 1:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 97; //左搖桿 -X
                                        break;
                                    case 2:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 98; //左搖桿 +Y
                                        break;
                                    case 3:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 99; //左搖桿 -Y
                                        break;
                                    case 4:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 100;//右搖桿 +X
                                        break;
                                    case 5:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 101;//右搖桿 -X
                                        break;
                                    case 6:
                                        _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 102;//右搖桿 +Y
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        case 2:       //取消
                            // Cancel for M4 stores 17 and ignores both M4 second combos.
                            _MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)_MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4 = 17;
                            break;
                        default:
                            break;
                    }
                }

                // The labels are refreshed only after all four slots are written.
                // Dispatcher.Invoke runs the delegate on the UI thread and waits for it to finish
                // before returning.
                Dispatcher.Invoke(() =>
                {
                    // Each label reads back the stored profile field rather than the combo, so a
                    // skipped slot shows its earlier code. GetMappingFunctionString turns that
                    // number into the displayed text.
                    INFO_Mapping_M1Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1);
                    INFO_Mapping_M2Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2);
                    INFO_Mapping_M3Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3);
                    INFO_Mapping_M4Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                });
            }
            catch(Exception ex)
            {
                // Logs the function name with the exception's inner exception, source and message
                // through the string overload of ErrorLogMessagePrint. The method then returns
                // normally without rethrowing, so callers cannot tell the conversion failed.
                _MainWindow.ErrorLogMessagePrint("Function : GetMappingUIValue" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Resets the four M slots to the button defaults and applies them. M1 to M4 get button
        /// indexes 0 to 3, GetMappingUIValue turns these into codes 1, 2, 3 and 4, and those codes
        /// are sent with SetButtonsValue, saved, and reported to the SDK under a fixed action name.
        /// </summary>
        private void Button_Mapping_Default_Click(object sender, RoutedEventArgs e)
        {
            // The catch below is empty. If any step throws, the later steps, including Save and
            // clearing GetReturn, are skipped and nothing is logged.
            try
            {
                // GetReturn is set to true before any combo changes and set back to false only
                // after Save, so it brackets every step of the reset.
                _MainWindow.Device_GamePad_ForceProWireless.GetReturn = true;
                // Type index 0 is chosen for every slot, so GetMappingUIValue takes the Button
                // branch and reads the ButtonMap index set on the next line.
                ComboBox_M1.SelectedIndex = 0;             //A
                ComboBox_M1_ButtonMap.SelectedIndex = 0;
                ComboBox_M2.SelectedIndex = 0;             //B
                ComboBox_M2_ButtonMap.SelectedIndex = 1;
                ComboBox_M3.SelectedIndex = 0;             //X
                ComboBox_M3_ButtonMap.SelectedIndex = 2;
                ComboBox_M4.SelectedIndex = 0;             //Y
                ComboBox_M4_ButtonMap.SelectedIndex = 3;
                // Converts the combos just set into profile codes, so Mapping_M1 to Mapping_M4
                // become 1 to 4. This must run before SetButtonsValue, which is given the profile
                // fields and not the combo indexes. GetMappingUIValue catches its own exceptions,
                // so a failure inside it does not stop the steps below; they then use whatever
                // codes were stored.
                GetMappingUIValue(false, false, false, false, 0, 0);
                // Passes the four stored codes in M1, M2, M3, M4 order, read from the same profile
                // entry GetMappingUIValue just wrote.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                // Save is called only after the codes are in the profile and have been passed to
                // SetButtonsValue.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
                // SendActionToSDK receives a fixed action string for the default mapping, passed
                // exactly as written.
                _MainWindow.SendActionToSDK("Gampad_FORCEPRO_Mapping_Default");
            }
            catch
            {

            }

        }

        /// <summary>
        /// Starts GetTrigger on a new thread and stores it in Thread_Read_TriggerState, replacing
        /// any thread already there. A thread created this way is a foreground thread by default.
        /// Because the GetTrigger loop never exits by itself, a running poller keeps the process
        /// alive until Thread_Trigger_Stop aborts it.
        /// </summary>
        public void Thread_Trigger_start()
        {
            try
            {
                // On the first call there is no thread yet, so one is created and started straight
                // away.
                if (Thread_Read_TriggerState == null)
                {
                    Thread_Read_TriggerState = new Thread(new ThreadStart(GetTrigger));
                    Thread_Read_TriggerState.Start();
                }
                else
                {
                    if (Thread_Read_TriggerState.IsAlive == true)
                    {
                        // Abort raises ThreadAbortException in the old thread and does not wait
                        // for it to end, so the old thread may still be finishing while the new
                        // one starts.
                        Thread_Read_TriggerState.Abort();
                    }
                    // The field is replaced in both cases, so a thread that had already ended is
                    // simply dropped and a fresh one is started.
                    Thread_Read_TriggerState = new Thread(new ThreadStart(GetTrigger));
                    Thread_Read_TriggerState.Start();
                }
            }
            catch (Exception ex)
            {
                // Logs any exception from creating, starting or aborting a thread, using the
                // overload that takes a name and an exception, and does not rethrow it. If Abort
                // throws in the else branch, no new thread is started and the field still refers
                // to the old one.
                _MainWindow.ErrorLogMessagePrint("Thread_Trigger_start", ex);
            }
        }

        /// <summary>
        /// Stops the polling thread if one exists and clears the field, so the next
        /// Thread_Trigger_start takes the first-call path. Calling this when no thread exists does
        /// nothing.
        /// </summary>
        public void Thread_Trigger_Stop()
        {
            try
            {
                if (Thread_Read_TriggerState != null)
                {
                    // A thread that has already finished is not aborted. The field is cleared
                    // either way.
                    if (Thread_Read_TriggerState.IsAlive == true)
                    {
                        Thread_Read_TriggerState.Abort();
                    }
                    Thread_Read_TriggerState = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception from Abort is logged, and because the clearing step is then
                // skipped, the field keeps its old reference.
                _MainWindow.ErrorLogMessagePrint("Thread_Trigger_Stop", ex);
            }
        }

        /// <summary>
        /// Polling loop for the worker thread. It asks the device for its trigger status, then
        /// sleeps 5000 ms, so reads happen about every five seconds plus the time each read takes.
        /// The loop has no exit condition and ends only when the thread is aborted.
        /// </summary>
        public void GetTrigger()
        {
            while (true)
            {
                try
                {
                    // The status read is called directly on the worker thread, not through the
                    // Dispatcher.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetTrigger_status_Value();
                    // The sleep comes after the read inside the try, so when the read throws, the
                    // sleep is skipped and the next read starts right after the error is logged.
                    Thread.Sleep(5000);
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop goes on. When the thread is aborted,
                    // ThreadAbortException is also caught and logged here, but the runtime raises
                    // it again at the end of the catch block, and that ends the loop.
                    _MainWindow.ErrorLogMessagePrint("GetTrigger", ex);
                }
            }
        }
    }
}
