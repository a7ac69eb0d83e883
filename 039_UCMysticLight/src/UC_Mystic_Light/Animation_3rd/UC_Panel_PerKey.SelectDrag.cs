/*
 * Implements drag-to-select of keys on the per-key lighting panel, plus a hover highlight when no
 * drag is in progress. Mouse moves with the drag flag bPerKey_LB_Pressed set stretch a selection
 * border from Point_Key_Start and flag every key it touches in the current profile's key settings.
 * Without the flag, each move shows a hover mask over the key under the cursor. Releasing the
 * button or leaving the canvas removes the border, resyncs the UI and applies the effect if any
 * key is selected. PerKey_Set_SelectedKey turns one key index into a bitmask in
 * Multimedia.Device_PerKey.Selected_Key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;



namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {

        #region "Internal Member"

        /// <summary>
        /// Ends a drag. The border is removed even when the drag flag is clear, because hover moves
        /// also create a zero-size border through DrawSelectBorder.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Border_SelectedArea exists only after DrawSelectBorder has run. Nulling it makes the
            // next DrawSelectBorder call create and add a new border.
            if (null != Border_SelectedArea)
            {
                Canvas_PerKey_SelectScope.Children.Remove(Border_SelectedArea);
                Border_SelectedArea = null;


            }

            // Only a real drag goes on from here. Clearing the flag first sends later mouse moves
            // back to hover mode.
            if (bPerKey_LB_Pressed)
            {
                bPerKey_LB_Pressed = false;

                // CurrentProfileIndex is one-based, hence the "- 1". The device slot is found by
                // matching MainDeviceName against the part list.
                int DeviceDataIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                int StyleSelectedIndex =
                    Class_PerKey.List_Profile_PerKey
                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[DeviceDataIndex].StyleSelectIndex;

                PerKey_Customized_Item MyPerKey =
                    Class_PerKey.List_Profile_PerKey
                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex].PerKey_Cust_Item;



                // The UI is resynced before the scan, so it reflects the selection the drag just
                // made.
                SyncSettingtoUI();

                // The loop stops at the first selected key, so the UI lock and PerKey_SetEffect
                // run at most once per release. If the drag left no key selected, neither runs.
                for (int i = 0; i < MyPerKey.List_PerKey_KeySetting.Count; i++)
                {
                    if (MyPerKey.List_PerKey_KeySetting[i].isKeySelected)
                    {
                        MainData.main_window.PerKey_UI_Lock();

                        PerKey_SetEffect();

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Has two modes, chosen by the drag flag: resize the selection rectangle and update key
        /// selection, or track the hover highlight.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseMove(object sender, MouseEventArgs e)
        {
            int DeviceDataIndex;
            int StyleSelectedIndex;
            PerKey_Customized_Item MyPerKey;

            if (true == bPerKey_LB_Pressed)
            {

                DeviceDataIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                StyleSelectedIndex =
                    Class_PerKey.List_Profile_PerKey
                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[DeviceDataIndex].StyleSelectIndex;


                MyPerKey =
                    Class_PerKey.List_Profile_PerKey
                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex].PerKey_Cust_Item;


                // Each layout has its own root element and key list. Index i into the key list
                // also indexes List_PerKey_KeySetting, so both lists must have the same order and
                // at least the same length.
                switch (Class_PerKey.Language)
                {
                    case Class_PerKey.EnumLanguage.US:


                        // In hover mode every move resets Point_Key_Start to the cursor. A drag
                        // therefore starts at the last hover position, unless the start point is
                        // set again before this runs.
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);

                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        // Rect built from two points contains both of them, so dragging up or to
                        // the left still gives a positive-size area.
                        Rect SelectedArea = new Rect(Point_Key_Start, Point_Key_End);

                        // The hover mask is hidden during a drag so it cannot hide the black
                        // selection outlines.
                        RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                        {
                            bool IsContainedinArea;

                            Path KeySetting = Class_PerKey.PerKey_RadioButtonList_US[i];

                            // Key bounds come from Margin and Width/Height, so keys must be placed
                            // by margin in the layout root's coordinates. Example: Margin (100,50)
                            // with size 40x40 spans 100..140 by 50..90, and a drag from (120,70)
                            // to (130,80) intersects it.
                            Rect ElementArea = new Rect(KeySetting.Margin.Left, KeySetting.Margin.Top, KeySetting.Width, KeySetting.Height);
                            IsContainedinArea = ElementArea.IntersectsWith(SelectedArea);

                            if (true == IsContainedinArea)
                            {


                                Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 3;

                                Class_PerKey.List_Profile_PerKey
                                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                    .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex]
                                    .PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = true;
                            }
                            else
                            {
                                // With Ctrl held, keys outside the rectangle keep their state, so
                                // the new selection adds to the old one. Without Ctrl they are
                                // deselected on every move, which means shrinking the rectangle
                                // deselects keys again.
                                bool bCtrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);


                                if (false == bCtrlPressed)
                                {
                                    Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0;

                                    Class_PerKey.List_Profile_PerKey
                                        .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                        .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex]
                                        .PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;

                                }
                            }
                        }

                        break;

                    case Class_PerKey.EnumLanguage.JP:


                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_JP);

                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        Rect SelectedArea2 = new Rect(Point_Key_Start, Point_Key_End);

                        RadioButton_JP_OverStyleMask.Visibility = Visibility.Hidden;

                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                        {
                            bool IsContainedinArea;

                            Path KeySetting = Class_PerKey.PerKey_RadioButtonList_JP[i];

                            Rect ElementArea = new Rect(KeySetting.Margin.Left, KeySetting.Margin.Top, KeySetting.Width, KeySetting.Height);


                            IsContainedinArea = ElementArea.IntersectsWith(SelectedArea2);

                            if (true == IsContainedinArea)
                            {
                                // The JP Enter key is L-shaped, so overlapping its bounding box is
                                // not enough. The key is tested as an upper part (full width, 75
                                // high) and a lower part (inset 20 from the left, the rest of the
                                // height). Example: at margin (600,100) with size 70x150, the
                                // parts are 600..670 by 100..175 and 620..670 by 175..250. A
                                // selection from (605,200) to (615,210) touches the box but
                                // neither part.
                                if ("RadioButton_JP_Enter" == Class_PerKey.PerKey_RadioButtonList_JP[i].Name)
                                {
                                    Rect ElementArea1 = new Rect(RadioButton_JP_Enter.Margin.Left, RadioButton_JP_Enter.Margin.Top, RadioButton_JP_Enter.Width, 75);
                                    Rect ElementArea2 = new Rect(RadioButton_JP_Enter.Margin.Left + 20, RadioButton_JP_Enter.Margin.Top + 75, 
                                        RadioButton_JP_Enter.Width - 20, RadioButton_JP_Enter.Height - 75);
                                    
                                    if(false == SelectedArea2.IntersectsWith(ElementArea1) && false == SelectedArea2.IntersectsWith(ElementArea2))
                                    {
                                        Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;
                                        Class_PerKey.List_Profile_PerKey
                                   .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                   .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex]
                                   .PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                                        // Skips the selecting code below, so an Enter key touched
                                        // only in its empty corner stays unselected.
                                        continue;
                                    }
                                }
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 3;

                                Class_PerKey.List_Profile_PerKey
                                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                    .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex]
                                    .PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = true;
                            }
                            else
                            {
                                bool bCtrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);


                                if (false == bCtrlPressed)
                                {
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;

                                    Class_PerKey.List_Profile_PerKey
                                        .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                        .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex]
                                        .PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;

                                }
                            }
                        }


                        break;
                }

            }
            else
            {


                // Hover mode: no button is held, so the cursor is treated as a single point.
                DeviceDataIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                StyleSelectedIndex =
                    Class_PerKey.List_Profile_PerKey
                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[DeviceDataIndex].StyleSelectIndex;


                MyPerKey =
                    Class_PerKey.List_Profile_PerKey
                    .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                    .DeviceData[DeviceDataIndex].StyleData[StyleSelectedIndex].PerKey_Cust_Item;


                switch (Class_PerKey.Language)
                {
                    case Class_PerKey.EnumLanguage.US:
                        // Start and End are the same point, so DrawSelectBorder makes a zero-size
                        // border. The Rect below is a point hit test: IntersectsWith counts
                        // touching edges, so a cursor on a key's edge hits that key.
                        Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        Rect SelectedArea = new Rect(Point_Key_Start, Point_Key_End);

                        RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                        {
                            bool IsContainedinArea;

                            Path KeySetting = Class_PerKey.PerKey_RadioButtonList_US[i];
                            Rect ElementArea = new Rect(KeySetting.Margin.Left, KeySetting.Margin.Top, KeySetting.Width, KeySetting.Height);

                            // Only unselected keys get the hover highlight, so the black outline
                            // of a selected key is never overwritten here.
                            if (false == MyPerKey.List_PerKey_KeySetting[i].isKeySelected)
                            {
                                IsContainedinArea = ElementArea.IntersectsWith(SelectedArea);

                                // While DataCenter.bModified_PerKey_Close is true, no hover
                                // highlight is shown.
                                if (true == IsContainedinArea
                                    && false == DataCenter.bModified_PerKey_Close)
                                {
                                    // The overlay mask copies the hovered key's geometry, size and
                                    // margin so it sits exactly on top of it. The return ends the
                                    // pass at the first hit, so keys after it in the list are not
                                    // visited on this move.
                                    RadioButton_US_OverStyleMask.Visibility = Visibility.Visible;
                                    RadioButton_US_OverStyleMask.Data = KeySetting.Data;
                                    RadioButton_US_OverStyleMask.Width = KeySetting.Width;
                                    RadioButton_US_OverStyleMask.Height = KeySetting.Height;
                                    RadioButton_US_OverStyleMask.Margin = KeySetting.Margin;
                                    Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 3;

                                    return;
                                }
                                else
                                {
                                    // A zero thickness clears any hover outline left from an
                                    // earlier move.
                                    Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0;
                                }
                            }
                        }
                        break;

                    case Class_PerKey.EnumLanguage.JP:

                        Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_JP);
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_JP);
                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        Rect SelectedArea2 = new Rect(Point_Key_Start, Point_Key_End);

                        RadioButton_JP_OverStyleMask.Visibility = Visibility.Hidden;

                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                        {
                            bool IsContainedinArea;

                            Path KeySetting = Class_PerKey.PerKey_RadioButtonList_JP[i];
                            Rect ElementArea = new Rect(KeySetting.Margin.Left, KeySetting.Margin.Top, KeySetting.Width, KeySetting.Height);

                            if (false == MyPerKey.List_PerKey_KeySetting[i].isKeySelected)
                            {
                                IsContainedinArea = ElementArea.IntersectsWith(SelectedArea2);

                                if (true == IsContainedinArea
                                    && false == DataCenter.bModified_PerKey_Close)
                                {
                                    // The same two-part Enter test as in the drag branch. A point
                                    // in the empty corner of the L gets no hover mask, and the
                                    // scan goes on to the next key.
                                    if ("RadioButton_JP_Enter" == Class_PerKey.PerKey_RadioButtonList_JP[i].Name)
                                    {
                                        Rect ElementArea1 = new Rect(RadioButton_JP_Enter.Margin.Left, RadioButton_JP_Enter.Margin.Top, RadioButton_JP_Enter.Width, 75);
                                        Rect ElementArea2 = new Rect(RadioButton_JP_Enter.Margin.Left + 20, RadioButton_JP_Enter.Margin.Top + 75,
                                            RadioButton_JP_Enter.Width - 20, RadioButton_JP_Enter.Height - 75);

                                        if (false == SelectedArea2.IntersectsWith(ElementArea1) && false == SelectedArea2.IntersectsWith(ElementArea2))
                                        {
                                            Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;
                                            continue;
                                        }
                                    }
                                    RadioButton_JP_OverStyleMask.Visibility = Visibility.Visible;
                                    RadioButton_JP_OverStyleMask.Data = KeySetting.Data;
                                    RadioButton_JP_OverStyleMask.Width = KeySetting.Width;
                                    RadioButton_JP_OverStyleMask.Height = KeySetting.Height;
                                    RadioButton_JP_OverStyleMask.Margin = KeySetting.Margin;
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 3;

                                    return;
                                }
                                else
                                {
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;
                                }
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Leaving the canvas mid-drag sends a synthesized left-button release, so the drag ends
        /// the same way as a real release. Without it, the drag flag would stay set after the
        /// button is released outside the canvas.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bPerKey_LB_Pressed)
            {
                Canvas_PerKey_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
            }
        }


        #endregion

        #region "Private Function"


        /// <summary>
        /// Creates the selection border on first use, then sizes and places it. Width and height
        /// are absolute differences, and the top-left corner is the smaller coordinate on each
        /// axis. The StackPanel margin is added because the points are relative to the layout root
        /// while the border sits on the canvas. Example: Start (50,80), End (20,100) gives 30x20 at
        /// left margin+20, top margin+80.
        /// </summary>
        private void DrawSelectBorder(Point Start, Point End)
        {


            if (null == Border_SelectedArea)
            {

                // The new Border is replaced right away by the resource lookup, so the
                // "Style_Border_SelectedArea" resource must resolve to a Border. Otherwise null
                // reaches Children.Add.
                Border_SelectedArea = new Border();

                // Acquire the Style from Resources
                Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as Border;

                Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
            }

            Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
            Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);

            // Thickness is a struct, so a copy is edited and then assigned back. Editing the
            // property in place would not compile.
            Thickness Margin = Border_SelectedArea.Margin;
            Margin.Left = StackPanel_PerKey_LayoutRoot.Margin.Left + (((End.X - Start.X) >= 0) ? Start.X : End.X);
            Margin.Top = StackPanel_PerKey_LayoutRoot.Margin.Top + (((End.Y - Start.Y) >= 0) ? Start.Y : End.Y);
            Border_SelectedArea.Margin = Margin;
        }

        /// <summary>
        /// Writes the hardware key-selection bitmask. The device slot is found by a fixed device ID
        /// string, not by MainDeviceName.
        /// </summary>
        public void PerKey_Set_SelectedKey(int KeyIndex)
        {



            int DeviceDataIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == "VID_1462&PID_1565");
            int StyleSelectedIndex =
                Class_PerKey.List_Profile_PerKey
                .ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                .DeviceData[DeviceDataIndex].StyleSelectIndex;

            DeviceSetting MyDeviceSetting = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[DeviceDataIndex];


            // Clearing first leaves at most one bit set in Customize style, whatever an earlier
            // call left behind.
            Array.Clear(Multimedia.Device_PerKey.Selected_Key, 0, Multimedia.Device_PerKey.Selected_Key.Length);

            // Customize style marks only the given key. Any other style marks every key.
            if (EnumStyle.Customize == MyDeviceSetting.StyleData[StyleSelectedIndex].Style)
            {
                switch (Class_PerKey.Language)
                {
                    case Class_PerKey.EnumLanguage.US:
                        int Key_US = KeyIndex;
                        // Byte index is KeyIndex / 8 and the bit is KeyIndex mod 8. Example:
                        // KeyIndex 13 gives byte 1, bit 5, which ORs in 0x20. The JP case computes
                        // the same result.
                        Multimedia.Device_PerKey.Selected_Key[Key_US >> 3] |= (byte)(1 << (Key_US & 0x07));
                        break;

                    case Class_PerKey.EnumLanguage.JP:
                        int Key_JP = KeyIndex;
                        Multimedia.Device_PerKey.Selected_Key[Key_JP >> 3] |= (byte)(1 << (Key_JP & 0x07));
                        break;
                }
            }
            else
            {
                // Fills the first 32 bytes (256 key bits) with 0xff, so Selected_Key must hold at
                // least 32 bytes.
                for (int i = 0; i < 32; i++)
                {
                    Multimedia.Device_PerKey.Selected_Key[i] = 0xff;
                }
            }
        }
        #endregion
    }

}
