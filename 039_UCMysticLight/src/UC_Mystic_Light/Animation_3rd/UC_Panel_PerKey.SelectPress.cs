/*
 * Handles a left-button press on the per-key keyboard canvas in one of two tool modes, chosen by
 * the checked radio button in the main window's selection panel. Select mode hit-tests the click
 * point against each key outline of the active US or JP layout. It then selects, clears or toggles
 * keys depending on Ctrl, and writes each change both to the outline stroke and to the key's
 * isKeySelected flag. Magic-wand mode copies the lighting settings of the first key under the
 * click into the current style item and style combo box, then selects every key whose settings
 * match. Both modes reach their data through ProfileData[CurrentProfileIndex -
 * 1].DeviceData[device].StyleData[style].PerKey_Cust_Item.
 */
using CS_CommonAPI;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        #region ========【自訂功能與變數 — Event Trigger】========

        #region ==========【區塊RadioButton — Select Scope】==========
        /// <summary>
        /// This is the entry point for the press. It returns early unless one of the two supported
        /// tool buttons is checked. Each branch either returns or runs to the end of the method, so
        /// the select path and the magic-wand path never both run for one click.
        /// </summary>
        private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the active tool by scanning the RadioButton children of
            // WrapPanel_PerKey_Select for one whose IsChecked is true. FirstOrDefault yields null
            // when no button is checked; otherwise it yields the first checked one in child order.
            RadioButton RadioButton_Checked_Now = MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>().Where(i => i.IsChecked == true).FirstOrDefault(); //取得目前哪個RadioButton被勾起來
            // With no tool checked there is nothing to do, so the press is ignored before any
            // profile data or key outline is touched.
            if (RadioButton_Checked_Now == null) return;
            string RadioButton_Name_Checked_Now = RadioButton_Checked_Now.Name;
            // Position of the device in MainData.List_PartItem, reused as the index into each
            // profile's DeviceData. The lookups below only address the same device if both lists
            // are in the same order.
            int ListPartItemIndex = 0;
            // Index of the style the device currently has selected. It picks the StyleData entry
            // whose PerKey_Cust_Item holds the per-key settings edited by both tools.
            int ProfileStyleIndex = 0;
            // Filled only on the magic-wand path. The type is a class (it can start as null), so
            // writes made through this variable reach the same object that is stored in the
            // profile.
            PerKey_Customized_Item TempPerKey_Customized_Item = null;

            // Any other checked tool is not handled by this method, so the press is ignored. Only
            // the area-select and magic-wand buttons react here.
            if (RadioButton_Checked_Now.Name != "RadioButton_PerKey_Advanced_Select" && RadioButton_Checked_Now.Name != "RadioButton_PerKey_Advanced_MagicBar") return;
            //RadioButton_PerKey_Advanced_Select_MouseLeftButtonDown 復選(Ctrl 鍵)
            if (RadioButton_Checked_Now.Name == "RadioButton_PerKey_Advanced_Select")//全區塊單次套用按鈕 ====== =一次先整塊選起來不要一顆一顆選 
            {
                //左鍵按下去第一次進來就一定是 true，然後一直進到結尾時再將 true 改為 false
                bPerKey_LB_Pressed = true;
                // FindIndex matches the device by MainDeviceName and returns -1 when no part item
                // carries that name. The device must therefore already be registered in
                // List_PartItem before the user clicks in select mode.
                ListPartItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                // CurrentProfileIndex is 1-based, which is why one is subtracted: profile 1 reads
                // ProfileData[0] and profile 3 reads ProfileData[2].
                ProfileStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleSelectIndex;
                int scope = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex;
                // CurPerKeyCust refers to the same PerKey_Cust_Item object that the long index
                // chains below write to. A flag cleared through a chain is therefore already
                // cleared when it is read back through CurPerKeyCust.
                PerKey_Customized_Item CurPerKeyCust = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item;
                // Only the US and JP layouts are handled. For any other language value both cases
                // are skipped and the method returns without changing the selection.
                switch (Class_PerKey.Language)
                {
                    // US layout: hit-testing uses PerKey_LayoutRoot_US, PerKey_RadioButtonList_US
                    // and the US mask.
                    case Class_PerKey.EnumLanguage.US:
                        // Without Ctrl the click starts a fresh selection, so every key is cleared
                        // first. With either Ctrl key held, the existing selection is kept and the
                        // click adds to it or toggles it.
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            // Walks PerKey_RadioButtonList_US by index and uses the same index
                            // into List_PerKey_KeySetting. The outline list and the settings list
                            // must share their key order, and the settings list must be at least
                            // as long as the outline list.
                            for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                            {
                                // A white stroke of zero thickness is the unselected look. The
                                // selected look set further down is a black stroke three units
                                // thick.
                                Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0;
                                // The stored flag is cleared together with the stroke so that the
                                // visible selection and the saved selection stay in step.
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                            }
                        }
                        // Both points are taken relative to PerKey_LayoutRoot_US, the same space
                        // the key Margins are laid out in, so the click can be compared directly
                        // with the key rectangles.
                        Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                        // Start and end begin at the same point, so the selection rectangle starts
                        // with zero size.
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
                        // Shows the selection border at the click point straight away, before any
                        // key state changes.
                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        // A Rect built from two equal points has zero width and height. Here it
                        // acts as a single click point for hit-testing.
                        Rect border_path = new Rect(Point_Key_Start, Point_Key_End);
                        // Hides the overlay mask so the outline strokes set below can be seen.
                        RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;
                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                        {
                            // Each outline is a WPF Path. Its layout fields, not its geometry, are
                            // used for the hit-test.
                            Path myPath = Class_PerKey.PerKey_RadioButtonList_US[i];
                            // A key's bounds come from its Margin offset and its own Width and
                            // Height. Keys must therefore be placed by Margin inside the layout
                            // root; a key placed any other way would be tested at the wrong spot.
                            Rect myPath_path = new Rect(myPath.Margin.Left, myPath.Margin.Top, myPath.Width, myPath.Height);
                            // Rect.IntersectsWith compares edges inclusively, so a click exactly
                            // on a key's border still counts as a hit. Example: a key at Left 10,
                            // Top 20, sized 40 by 40, spans x 10 to 50, so a click at (50, 30)
                            // lies on its right edge and hits.
                            if (myPath_path.IntersectsWith(border_path))
                            {
                                // Reads the flag after the optional clear above. Without Ctrl
                                // every flag has just been set false, so a hit key always ends up
                                // selected. Only with Ctrl held can a click on an already selected
                                // key remove it.
                                if (CurPerKeyCust.List_PerKey_KeySetting[i].isKeySelected)
                                {
                                    Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                                    // Removing a key by clicking it lowers the pressed flag. Code
                                    // that later reads bPerKey_LB_Pressed can then tell that this
                                    // press took a key away rather than adding one.
                                    bPerKey_LB_Pressed = false;
                                }
                                else
                                {
                                    // A hit key that was not selected becomes selected: black
                                    // outline, thickness 3, and the stored flag set true.
                                    Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 3;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = true;
                                }
                            }
                            else
                            {
                                // Keys away from the click are cleared only in a fresh selection.
                                // With Ctrl held they keep whatever state they already had, which
                                // lets Ctrl-clicks build up a set of keys.
                                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                {
                                    Class_PerKey.PerKey_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_US[i].StrokeThickness = 0;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                                }
                            }
                        }
                        // The US pass is complete. The return after the switch stops the
                        // magic-wand code from running.
                        break;
                    // The JP case repeats the US steps against the JP layout root, key list and
                    // mask. Its only addition is the shape test for the non-rectangular JP Enter
                    // key.
                    case Class_PerKey.EnumLanguage.JP:
                        // Same fresh-selection clear as in the US case, indexing
                        // List_PerKey_KeySetting in JP key order.
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                            {
                                Class_PerKey.PerKey_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                            }
                        }
                        // Positions are taken relative to PerKey_LayoutRoot_JP so that they match
                        // the JP key Margins.
                        Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_JP);
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_JP);
                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        // border_path is declared in the US case. Switch sections share one scope
                        // in C#, so here it is only reassigned.
                        border_path = new Rect(Point_Key_Start, Point_Key_End);
                        // Hides the JP mask so the strokes set below can be seen.
                        RadioButton_JP_OverStyleMask.Visibility = Visibility.Hidden;
                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                        {
                            // Each key is tested the same way as for US: the outline's Margin
                            // gives its position and its Width and Height give its size.
                            Path myPath = Class_PerKey.PerKey_RadioButtonList_JP[i];
                            Rect myPath_path = new Rect(myPath.Margin.Left, myPath.Margin.Top, myPath.Width, myPath.Height);
                            // Inclusive hit-test against the zero-size click rectangle, as for US.
                            if (myPath_path.IntersectsWith(border_path))
                            {
                                //點選區間有無支援次按鍵 !!!!
                                if (Class_PerKey.PerKey_RadioButtonList_JP[i].Name == "RadioButton_JP_Enter")
                                {
                                    // The JP Enter key is L-shaped, so its bounding box would also
                                    // catch clicks in the empty corner. Border1 is the full-width
                                    // upper part, 75 units tall.
                                    Rect Border1 = new Rect(RadioButton_JP_Enter.Margin.Left, RadioButton_JP_Enter.Margin.Top, RadioButton_JP_Enter.Width, 75);
                                    // Border2 is the lower part, inset 20 units from the left and
                                    // starting 75 units down. Example: Enter at (600, 100), 60 by
                                    // 120 gives Border1 = (600, 100, 60, 75) and Border2 = (620,
                                    // 175, 40, 45). A click at (605, 190) is inside the bounding
                                    // box but in neither part, so it is skipped.
                                    Rect Border2 = new Rect(RadioButton_JP_Enter.Margin.Left + 20, RadioButton_JP_Enter.Margin.Top + 75, RadioButton_JP_Enter.Width - 20, RadioButton_JP_Enter.Height - 75);
                                    // continue leaves this key's stroke and flag as they are for a
                                    // click in the cut-out corner, instead of running the non-hit
                                    // clearing branch.
                                    if (!border_path.IntersectsWith(Border1) && !border_path.IntersectsWith(Border2)) continue;
                                }

                                // As in the US case, without Ctrl this flag has just been cleared,
                                // so the hit key ends up selected. With Ctrl it toggles.
                                if (CurPerKeyCust.List_PerKey_KeySetting[i].isKeySelected)
                                {
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                                    // As for US, removing a key lowers the pressed flag.
                                    bPerKey_LB_Pressed = false;
                                }
                                else
                                {
                                    // JP keys use the same selected look as US keys: black,
                                    // thickness 3.
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 3;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = true;
                                }
                            }
                            else
                            {
                                // JP keys away from the click are cleared only when neither Ctrl
                                // key is held.
                                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                                {
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_JP[i].StrokeThickness = 0;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[i].isKeySelected = false;
                                }
                            }
                        }
                        // The JP pass is complete.
                        break;
                }
                // The select path ends here, so the magic-wand code below never runs for the same
                // click.
                return;
            }

            #region 區塊RadioButton - 魔術棒
            // Magic-wand mode. The first key under the click becomes the template: its settings
            // are loaded into the editing controls, and then every key with matching settings is
            // selected.
            if (RadioButton_Checked_Now.Name == "RadioButton_PerKey_Advanced_MagicBar")//全區塊單次套用按鈕 ====== =一次先整塊選起來不要一顆一顆選 
            {
                // The flag is raised before the style combo box and style data change, and is
                // lowered only after the whole pass. Code on the main window can therefore tell
                // that these changes come from the magic wand.
                MainData.main_window.bMagicWandProcess = true;
                // Same device and style lookup as on the select path. The device must be present
                // in List_PartItem.
                ListPartItemIndex = MainData.List_PartItem.FindIndex(x => x.MainDevice == MainDeviceName);
                ProfileStyleIndex = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleSelectIndex;
                // TempPerKey_Customized_Item is the stored object itself, not a copy, because its
                // type is a class.
                TempPerKey_Customized_Item = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item;
                // tempList_PerKey_KeySetting is the same List object the profile holds. Reads
                // through it see every write made through the long index chains, including
                // isKeySelected changes made during the comparison loop.
                List<Class_PerKey.PerKey_KeySetting> tempList_PerKey_KeySetting = TempPerKey_Customized_Item.List_PerKey_KeySetting;

                // Only the US and JP layouts are handled. For any other value nothing is
                // hit-tested, and the flag is simply lowered at the end.
                switch (Class_PerKey.Language)
                {
                    case Class_PerKey.EnumLanguage.US:
                        #region US
                        // Click position in the US layout root's coordinates, matching the key
                        // Margins.
                        Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
                        // Draws the selection border at the click point. Both points are equal, so
                        // it starts with zero size.
                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        // Zero-size Rect used as the click point for hit-testing.
                        Rect border_path = new Rect(Point_Key_Start, Point_Key_End);
                        RadioButton_US_OverStyleMask.Visibility = Visibility.Hidden;

                        // Walks the keys in list order and stops at the first hit. Where key
                        // rectangles overlap, or a click falls on a shared border, the key earlier
                        // in PerKey_RadioButtonList_US wins.
                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_US.Count; i++)
                        {
                            // Outline of key i. Its index also selects the matching entry in
                            // tempList_PerKey_KeySetting.
                            Path myPath = Class_PerKey.PerKey_RadioButtonList_US[i];
                            Rect myPath_path = new Rect(myPath.Margin.Left, myPath.Margin.Top, myPath.Width, myPath.Height);
                            // Inclusive edge test against the click point, as in select mode.
                            if (myPath_path.IntersectsWith(border_path))
                            {
                                // The clicked key's LED style becomes the current style of the
                                // per-key item. Its byte value also serves as an index into
                                // List_StyleItem and as the combo box position.
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                    .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex
                                    = (byte)tempList_PerKey_KeySetting[i].LEDStyle;

                                // The combo box index is set straight from the LED style value.
                                // Its items must therefore be ordered by those values, with index
                                // 0 standing for no style.
                                MainData.main_window.ComboBox_Style.SelectedIndex = (byte)tempList_PerKey_KeySetting[i].LEDStyle;

                                // Reads the index back through TempPerKey_Customized_Item, the
                                // same object that was just written. ListStyleItemIndex therefore
                                // picks the List_StyleItem entry for the clicked key's style.
                                int ListStyleItemIndex = TempPerKey_Customized_Item.Cust_StyleSelectedIndex;

                                // Each style copies only the fields it uses from the clicked key
                                // into the matching style item. Style 0 copies nothing.
                                switch ((byte)tempList_PerKey_KeySetting[i].LEDStyle)
                                {
                                    // Colour ball copies colours only.
                                    case 1: //顏色球(Color ball)
                                        // The loop count comes from the style item's ColorBall_RGB
                                        // list, so the clicked key's ColorBall_RGB list must have
                                        // at least as many entries.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            // Each channel and the toggle are read into locals
                                            // first, then written through the full profile chain
                                            // into entry j of the style item.
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            // The full chain ends at the same style item that
                                            // TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex]
                                            // names. Red is written first, then green, blue and
                                            // the toggle.
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        break;
                                    // Breathing copies the colours and also the key's speed.
                                    case 2: //全彩呼吸(Breathing)
                                        // Same colour copy as the colour-ball case, bounded by the
                                        // style item's colour count.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // The key keeps its speed as CurrentSpeed, while the style
                                        // item names the same value LightSpeed.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Strobe copies the same fields as breathing: colours and
                                    // speed.
                                    case 3: //頻閃燈(Strobe_Light)
                                        // Colour copy bounded by the style item's colour count, as
                                        // above.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Strobe speed goes into LightSpeed, as for breathing.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Wave copies colours, speed, wavelength, mode, direction and
                                    // centre point, then moves the centre marker on screen to
                                    // match.
                                    case 4: //水波(Wave)
                                        // Colour copy for wave, bounded as above.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Speed first, then the wave-only settings follow.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        // WaveLenth is copied under the same field name on both
                                        // sides.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveLenth = tempList_PerKey_KeySetting[i].WaveLenth;
                                        // Wave mode and direction are copied so the editing
                                        // controls can show them for the clicked key.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveMode = tempList_PerKey_KeySetting[i].WaveMode;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveDirection = tempList_PerKey_KeySetting[i].WaveDirection;
                                        // Center_X and Center_Y are used as percentages of the
                                        // centre-selection area; the lines below turn them into
                                        // pixels.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].Center_X = tempList_PerKey_KeySetting[i].Center_X;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].Center_Y = tempList_PerKey_KeySetting[i].Center_Y;

                                        // Turns the stored percentage into a pixel offset inside
                                        // Border_PerKey_SelectCenter. Example: with a border width
                                        // of 200, Center_X 50 gives 100, Center_X 0 gives 0 and
                                        // Center_X 100 gives 200.
                                        MainData.main_window.Image_Center_X = (MainData.main_window.Border_PerKey_SelectCenter.Width * tempList_PerKey_KeySetting[i].Center_X) / 100;
                                        MainData.main_window.Image_Center_Y = (MainData.main_window.Border_PerKey_SelectCenter.Height * tempList_PerKey_KeySetting[i].Center_Y) / 100;
                                        // The marker is placed by its top-left corner, so its left
                                        // edge is the centre minus half the marker width, clamped
                                        // at 0 when that would be off the area. Example: marker
                                        // width 20 and centre 100 give 90; centre 0 gives 0.
                                        if (MainData.main_window.Image_Center_X - (MainData.main_window.Image_Center.Width / 2) <= 0)
                                        {
                                            MainData.main_window.Image_Center_X = 0;
                                        }
                                        else if (MainData.main_window.Image_Center_X + (MainData.main_window.Image_Center.Width / 2) >= MainData.main_window.Border_PerKey_SelectCenter.Width - 5)
                                        {
                                            // Near the right edge the marker is pinned 5 units
                                            // inside the area. Example: border 200, marker 20,
                                            // centre 200: 200 + 10 ≥ 195, so X = 200 − 20 − 5 =
                                            // 175.
                                            MainData.main_window.Image_Center_X = (MainData.main_window.Border_PerKey_SelectCenter.Width - MainData.main_window.Image_Center.Width - 5);
                                        }
                                        else
                                        {
                                            // Otherwise the marker's left edge sits half its width
                                            // to the left of the centre, so the marker is centred
                                            // on the point.
                                            MainData.main_window.Image_Center_X -= (MainData.main_window.Image_Center.Width / 2);
                                        }
                                        // Vertical position: clamped at 0 when the half-height
                                        // offset would put the marker above the area.
                                        if (MainData.main_window.Image_Center_Y - (MainData.main_window.Image_Center.Height / 2) <= 0)
                                        {
                                            MainData.main_window.Image_Center_Y = 0;
                                        }
                                        else if (MainData.main_window.Image_Center_Y + (MainData.main_window.Image_Center.Height / 2) >= MainData.main_window.Border_PerKey_SelectCenter.Height - 5)
                                        {
                                            // Near the bottom the marker's top is pinned its own
                                            // height plus 5 units above the bottom edge. Example:
                                            // area height 100 and marker height 20 give 100 − 20 −
                                            // 5 = 75.
                                            MainData.main_window.Image_Center_Y = (MainData.main_window.Border_PerKey_SelectCenter.Height - MainData.main_window.Image_Center.Height - 5);
                                        }
                                        else
                                        {
                                            MainData.main_window.Image_Center_Y -= (MainData.main_window.Image_Center.Width / 2);
                                        }
                                        // The computed X and Y become the marker's left and top
                                        // margin; right and bottom stay 0.
                                        MainData.main_window.Image_Center.Margin = new Thickness(MainData.main_window.Image_Center_X, MainData.main_window.Image_Center_Y, 0, 0); //中心點初始位置
                                        break;
                                    // Rain drop copies only the speed; no colours are taken from
                                    // the key.
                                    case 5: //雨滴(Rain_Drop)
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Ripple copies colours and speed.
                                    case 6: //波紋(Ripple)
                                        // Colour copy bounded by the style item's colour count.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Ripple speed into LightSpeed.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Comet copies colours, speed and wavelength.
                                    case 7: //彗星(Comet)
                                        // Colour copy bounded by the style item's colour count.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Comet speed, followed by its wavelength.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveLenth = tempList_PerKey_KeySetting[i].WaveLenth;
                                        break;
                                    // Twinkle copies the same fields as comet: colours, speed and
                                    // wavelength.
                                    case 8: //閃爍(Twinkle)
                                        // Colour copy bounded by the style item's colour count.
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                                .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Twinkle speed, followed by its wavelength.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                            .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveLenth = tempList_PerKey_KeySetting[i].WaveLenth;
                                        break;
                                    //未選擇中的 Styles 0
                                    case 0:
                                        // Style 0 means no style is chosen, so nothing is copied.
                                        // The comparison below still selects every other key that
                                        // has style 0.
                                        break;
                                }

                                // Runs only after the copy above is complete.
                                // TempPerKey_Customized_Item is then read again from the profile
                                // chain, so the comparison loop works on whatever item the profile
                                // holds after this call.
                                LoadPerKey_Advanced_Style_UI_Default();
                                // The colour counts used in the comparisons below come from this
                                // freshly read item's List_StyleItem entry.
                                TempPerKey_Customized_Item = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                     .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item;

                                // Compares every key k with the clicked key i and rewrites every
                                // key's selection, so the previous selection is discarded. The
                                // clicked key always matches itself and therefore always ends up
                                // selected.
                                for (int k = 0; k < tempList_PerKey_KeySetting.Count; k++)
                                {
                                    // Starts as a match; each check below can only turn it false.
                                    bool isSameStyle = true;
                                    // A key with a different LED style never matches.
                                    if (tempList_PerKey_KeySetting[k].LEDStyle != tempList_PerKey_KeySetting[i].LEDStyle)
                                    {
                                        isSameStyle = false;
                                        // A non-matching key gets the unselected look and its
                                        // stored flag is cleared.
                                        Class_PerKey.PerKey_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        Class_PerKey.PerKey_RadioButtonList_US[k].StrokeThickness = 0;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                    }
                                    else
                                    {
                                        // For Ripple and Comet, a key must also share the clicked
                                        // key's Group to match. Two ripple areas with identical
                                        // colours therefore stay separate selections.
                                        if (tempList_PerKey_KeySetting[k].LEDStyle == Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple ||
                                            tempList_PerKey_KeySetting[k].LEDStyle == Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet)
                                        {
                                            // Group is compared only for these two styles; for
                                            // every other style it is ignored.
                                            if (tempList_PerKey_KeySetting[k].Group != tempList_PerKey_KeySetting[i].Group)
                                            {
                                                isSameStyle = false;
                                                Class_PerKey.PerKey_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                Class_PerKey.PerKey_RadioButtonList_US[k].StrokeThickness = 0;
                                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                                // continue skips the per-style comparison and the
                                                // final selection step, because this key has already
                                                // been cleared.
                                                continue;
                                            }
                                        }

                                        // Compares the same fields the copy step took from the
                                        // clicked key. Styles 7 and 8 have no case here, so such
                                        // keys match on style alone, plus Group for Comet.
                                        switch ((byte)tempList_PerKey_KeySetting[k].LEDStyle)
                                        {
                                            // Colour ball: any difference in R, G, B or the toggle
                                            // of any colour entry breaks the match.
                                            case 1:
                                                // The count again comes from the style item, so
                                                // every key's ColorBall_RGB must be at least that
                                                // long.
                                                for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                {
                                                    // The first differing entry ends the loop, since one
                                                    // difference is enough.
                                                    if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                        tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                        tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                        tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                    {
                                                        isSameStyle = false;
                                                        break;
                                                    }
                                                }
                                                break;
                                            // Breathing: speed is checked first, and colours are
                                            // compared only when speeds are equal.
                                            case 2:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    // Colour comparison for breathing, bounded by the
                                                    // style item's colour count.
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            // Strobe follows the breathing rule: speed, then
                                            // colours.
                                            case 3:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            // Wave: speed, both centre coordinates, wavelength,
                                            // mode and direction must all be equal before colours
                                            // are compared.
                                            case 4:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed ||
                                                    tempList_PerKey_KeySetting[k].Center_X != tempList_PerKey_KeySetting[i].Center_X ||
                                                    tempList_PerKey_KeySetting[k].Center_Y != tempList_PerKey_KeySetting[i].Center_Y ||
                                                    tempList_PerKey_KeySetting[k].WaveLenth != tempList_PerKey_KeySetting[i].WaveLenth ||
                                                    tempList_PerKey_KeySetting[k].WaveMode != tempList_PerKey_KeySetting[i].WaveMode ||
                                                    tempList_PerKey_KeySetting[k].WaveDirection != tempList_PerKey_KeySetting[i].WaveDirection)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    // Colour comparison for wave, run only after all
                                                    // scalar wave fields have matched.
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            // Rain drop: speed is the only field compared, which
                                            // matches what the copy step takes.
                                            case 5:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                break;
                                            // Ripple: speed then colours. Group has already been
                                            // checked above.
                                            case 6:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    // Colour comparison for ripple.
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            //未選擇中的 Styles 0
                                            case 0:
                                                // Keys with style 0 match each other without any
                                                // further check.
                                                break;
                                        }

                                        // Matching keys get the selected look and flag, and every
                                        // other key is cleared. The result is exactly the set of
                                        // keys equal to the clicked one.
                                        if (isSameStyle)
                                        {
                                            Class_PerKey.PerKey_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                            Class_PerKey.PerKey_RadioButtonList_US[k].StrokeThickness = 3;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = true;
                                        }
                                        else
                                        {
                                            // Non-matching keys of the same style are cleared
                                            // here, in the same way as keys of another style
                                            // above.
                                            Class_PerKey.PerKey_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            Class_PerKey.PerKey_RadioButtonList_US[k].StrokeThickness = 0;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                        }
                                    }
                                }
                                // Only the first hit key is used. Leaving the key loop here also
                                // skips the clearing step below.
                                break;
                            }

                            // Reached on the last key only when no key has been hit, meaning the
                            // click landed between keys or outside the keyboard.
                            if (i == Class_PerKey.PerKey_RadioButtonList_US.Count - 1)
                            {
                                // A click on empty space clears the whole selection, both the
                                // outlines and the stored flags.
                                for (int k = 0; k < Class_PerKey.PerKey_RadioButtonList_US.Count; k++)
                                {
                                    Class_PerKey.PerKey_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_US[k].StrokeThickness = 0;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                }
                            }
                        }

                        // The US magic-wand pass ends here, whether a key was hit or not.
                        break;
                    #endregion
                    // The JP case repeats the US magic-wand steps against the JP layout, key list
                    // and mask, and adds the Enter shape test.
                    case Class_PerKey.EnumLanguage.JP:
                        #region JP
                        // Click position in the JP layout root's coordinates.
                        Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_JP);
                        Point_Key_End = e.GetPosition(PerKey_LayoutRoot_JP);
                        DrawSelectBorder(Point_Key_Start, Point_Key_End);

                        // border_path was declared in the US section. Switch sections share one
                        // scope, so it is only reassigned here.
                        border_path = new Rect(Point_Key_Start, Point_Key_End);

                        // Hides the JP mask so the strokes set below can be seen.
                        RadioButton_JP_OverStyleMask.Visibility = Visibility.Hidden;
                        // As for US, keys are walked in list order and the first hit is used.
                        for (int i = 0; i < Class_PerKey.PerKey_RadioButtonList_JP.Count; i++)
                        {
                            Path myPath = Class_PerKey.PerKey_RadioButtonList_JP[i];
                            // Margin-based key bounds, as in every other hit-test here.
                            Rect myPath_path = new Rect(myPath.Margin.Left, myPath.Margin.Top, myPath.Width, myPath.Height);
                            if (myPath_path.IntersectsWith(border_path))
                            {
                                // As for US, the clicked key's style becomes the item's current
                                // style.
                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                    .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.Cust_StyleSelectedIndex
                                    = (byte)tempList_PerKey_KeySetting[i].LEDStyle;

                                // The combo box follows the clicked key's style, as in the US
                                // case.
                                MainData.main_window.ComboBox_Style.SelectedIndex = (byte)tempList_PerKey_KeySetting[i].LEDStyle;

                                // Same read-back as in the US case, selecting the style item for
                                // the clicked key's style.
                                int ListStyleItemIndex = TempPerKey_Customized_Item.Cust_StyleSelectedIndex;

                                //點選區間有無支援次按鍵 !!!!
                                if (Class_PerKey.PerKey_RadioButtonList_JP[i].Name == "RadioButton_JP_Enter")
                                {
                                    // Upper part of the JP Enter key: full width, 75 units tall.
                                    Rect Border1 = new Rect(RadioButton_JP_Enter.Margin.Left, RadioButton_JP_Enter.Margin.Top, RadioButton_JP_Enter.Width, 75);
                                    // Lower part, inset 20 from the left and starting 75 units
                                    // down. A click inside the bounding box but outside both parts
                                    // is not treated as a hit on Enter.
                                    Rect Border2 = new Rect(RadioButton_JP_Enter.Margin.Left + 20, RadioButton_JP_Enter.Margin.Top + 75, RadioButton_JP_Enter.Width - 20, RadioButton_JP_Enter.Height - 75);
                                    // continue moves on to the next key, so a click in the cut-out
                                    // corner can still land on a key later in the list.
                                    if (!border_path.IntersectsWith(Border1) && !border_path.IntersectsWith(Border2)) continue;
                                }

                                // Same per-style copy as in the US case: each style takes only the
                                // fields it uses.
                                switch ((byte)tempList_PerKey_KeySetting[i].LEDStyle)
                                {
                                    // Colour ball copies colour entries only. The key's
                                    // ColorBall_RGB must be at least as long as the style item's
                                    // list.
                                    case 1: //顏色球(Color ball)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            // Each channel and the toggle are read into locals
                                            // before being written through the profile chain.
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        break;
                                    // Breathing: colours plus speed.
                                    case 2: //全彩呼吸(Breathing)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                               .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                               .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                               .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                               .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Breathing speed into LightSpeed.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                        .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Strobe: colours plus speed.
                                    case 3: //頻閃燈(Strobe_Light)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                              .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                              .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                              .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                              .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Strobe speed into LightSpeed.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                          .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Wave: colours, speed, wave settings and centre, then the
                                    // centre marker is repositioned.
                                    case 4: //水波(Wave)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        // Speed, then wavelength, mode, direction and both centre
                                        // percentages.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                           .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveLenth = tempList_PerKey_KeySetting[i].WaveLenth;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveMode = tempList_PerKey_KeySetting[i].WaveMode;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveDirection = tempList_PerKey_KeySetting[i].WaveDirection;
                                        // Centre percentages are stored first, then converted to
                                        // pixels below.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].Center_X = tempList_PerKey_KeySetting[i].Center_X;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].Center_Y = tempList_PerKey_KeySetting[i].Center_Y;

                                        // Same percentage-to-pixel conversion as for US. Example:
                                        // Center_X 25 on an area 200 wide gives 50.
                                        MainData.main_window.Image_Center_X = (MainData.main_window.Border_PerKey_SelectCenter.Width * tempList_PerKey_KeySetting[i].Center_X) / 100;
                                        MainData.main_window.Image_Center_Y = (MainData.main_window.Border_PerKey_SelectCenter.Height * tempList_PerKey_KeySetting[i].Center_Y) / 100;
                                        // Left edge clamped at 0, as in the US case.
                                        if (MainData.main_window.Image_Center_X - (MainData.main_window.Image_Center.Width / 2) <= 0)
                                        {
                                            MainData.main_window.Image_Center_X = 0;
                                        }
                                        else if (MainData.main_window.Image_Center_X + (MainData.main_window.Image_Center.Width / 2) >= MainData.main_window.Border_PerKey_SelectCenter.Width - 5)
                                        {
                                            // Pinned 5 units inside the right edge, as in the US
                                            // case.
                                            MainData.main_window.Image_Center_X = (MainData.main_window.Border_PerKey_SelectCenter.Width - MainData.main_window.Image_Center.Width - 5);
                                        }
                                        else
                                        {
                                            // Otherwise the marker's left edge sits half its width
                                            // left of the centre.
                                            MainData.main_window.Image_Center_X -= (MainData.main_window.Image_Center.Width / 2);
                                        }
                                        // Top edge clamped at 0.
                                        if (MainData.main_window.Image_Center_Y - (MainData.main_window.Image_Center.Height / 2) <= 0)
                                        {
                                            MainData.main_window.Image_Center_Y = 0;
                                        }
                                        else if (MainData.main_window.Image_Center_Y + (MainData.main_window.Image_Center.Height / 2) >= MainData.main_window.Border_PerKey_SelectCenter.Height - 5)
                                        {
                                            // Pinned at the marker's height plus 5 units above the
                                            // bottom edge.
                                            MainData.main_window.Image_Center_Y = (MainData.main_window.Border_PerKey_SelectCenter.Height - MainData.main_window.Image_Center.Height - 5);
                                        }
                                        else
                                        {
                                            MainData.main_window.Image_Center_Y -= (MainData.main_window.Image_Center.Width / 2);
                                        }
                                        // Applies the position as the marker's margin.
                                        MainData.main_window.Image_Center.Margin = new Thickness(MainData.main_window.Image_Center_X, MainData.main_window.Image_Center_Y, 0, 0); //中心點初始位置
                                        break;
                                    // Rain drop: speed only.
                                    case 5: //雨滴(Rain_Drop)
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                           .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Ripple: colours plus speed.
                                    case 6: //波紋(Ripple)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                           .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        break;
                                    // Comet: colours, speed and wavelength.
                                    case 7: //彗星(Comet)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                           .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                           .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveLenth = tempList_PerKey_KeySetting[i].WaveLenth;
                                        break;
                                    // Twinkle: colours, speed and wavelength.
                                    case 8: //閃爍(Twinkle)
                                        for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                        {
                                            byte tempClrR = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR;
                                            byte tempClrG = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG;
                                            byte tempClrB = (byte)tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB;
                                            bool tempClrT = tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorR = tempClrR;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorG = tempClrG;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ColorB = tempClrB;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                                .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB[j].ToggleButton = tempClrT;
                                        }
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                           .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].LightSpeed = tempList_PerKey_KeySetting[i].CurrentSpeed;
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex]
                                            .StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_StyleItem[ListStyleItemIndex].WaveLenth = tempList_PerKey_KeySetting[i].WaveLenth;
                                        break;
                                    //未選擇中的 Styles 0
                                    case 0:
                                        // No style: nothing is copied.
                                        break;
                                }


                                // As for US, this runs after the copy, and the item is then read
                                // again from the profile for the comparison.
                                LoadPerKey_Advanced_Style_UI_Default();
                                TempPerKey_Customized_Item = Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1]
                                     .DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item;

                                // Rebuilds the JP selection from scratch by comparing every key
                                // with the clicked one. The clicked key always ends up selected.
                                for (int k = 0; k < tempList_PerKey_KeySetting.Count; k++)
                                {
                                    bool isSameStyle = true;
                                    // A different style never matches.
                                    if (tempList_PerKey_KeySetting[k].LEDStyle != tempList_PerKey_KeySetting[i].LEDStyle)
                                    {
                                        isSameStyle = false;
                                        Class_PerKey.PerKey_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                        Class_PerKey.PerKey_RadioButtonList_JP[k].StrokeThickness = 0;
                                        // A mismatched key loses both its outline and its stored
                                        // flag.
                                        Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                    }
                                    else
                                    {
                                        // Ripple and Comet additionally require the same Group.
                                        if (tempList_PerKey_KeySetting[k].LEDStyle == Class_PerKey.Enum_ComboBox_LED_Style_V6.Ripple ||
                                            tempList_PerKey_KeySetting[k].LEDStyle == Class_PerKey.Enum_ComboBox_LED_Style_V6.Comet)
                                        {
                                            if (tempList_PerKey_KeySetting[k].Group != tempList_PerKey_KeySetting[i].Group)
                                            {
                                                isSameStyle = false;
                                                Class_PerKey.PerKey_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                                Class_PerKey.PerKey_RadioButtonList_JP[k].StrokeThickness = 0;
                                                Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                                // Skips the comparison for a key already cleared
                                                // because of its group.
                                                continue;
                                            }
                                        }

                                        // Same comparison rules as in the US case. Styles 7 and 8
                                        // match on style alone, plus Group for Comet.
                                        switch ((byte)tempList_PerKey_KeySetting[k].LEDStyle)
                                        {
                                            // Colour ball compares colour entries only.
                                            case 1:
                                                for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                {
                                                    if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                        tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                        tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                        tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                    {
                                                        isSameStyle = false;
                                                        break;
                                                    }
                                                }
                                                break;
                                            // Breathing: speed, then colours.
                                            case 2:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            // Strobe: speed, then colours.
                                            case 3:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            // Wave: all scalar wave fields must match before
                                            // colours are compared.
                                            case 4:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed || tempList_PerKey_KeySetting[k].Center_X != tempList_PerKey_KeySetting[i].Center_X
                                                    || tempList_PerKey_KeySetting[k].Center_Y != tempList_PerKey_KeySetting[i].Center_Y || tempList_PerKey_KeySetting[k].WaveLenth != tempList_PerKey_KeySetting[i].WaveLenth
                                                    || tempList_PerKey_KeySetting[k].WaveMode != tempList_PerKey_KeySetting[i].WaveMode || tempList_PerKey_KeySetting[k].WaveDirection != tempList_PerKey_KeySetting[i].WaveDirection)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            // Rain drop: speed only.
                                            case 5:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                break;
                                            // Ripple: speed, then colours.
                                            case 6:
                                                if (tempList_PerKey_KeySetting[k].CurrentSpeed != tempList_PerKey_KeySetting[i].CurrentSpeed)
                                                {
                                                    isSameStyle = false;
                                                }
                                                else
                                                {
                                                    for (int j = 0; j < TempPerKey_Customized_Item.List_StyleItem[ListStyleItemIndex].ColorBall_RGB.Count; j++)
                                                    {
                                                        if (tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorR != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorR ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorG != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorG ||
                                                            tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ColorB != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ColorB ||
                                                           tempList_PerKey_KeySetting[k].ColorBall_RGB[j].ToggleButton != tempList_PerKey_KeySetting[i].ColorBall_RGB[j].ToggleButton)
                                                        {
                                                            isSameStyle = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            //未選擇中的 Styles 0
                                            case 0:
                                                break;
                                        }

                                        // Applies the result: matching keys are selected, and all
                                        // others are cleared.
                                        if (isSameStyle)
                                        {
                                            Class_PerKey.PerKey_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                                            Class_PerKey.PerKey_RadioButtonList_JP[k].StrokeThickness = 3;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = true;
                                        }
                                        else
                                        {
                                            Class_PerKey.PerKey_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                            Class_PerKey.PerKey_RadioButtonList_JP[k].StrokeThickness = 0;
                                            Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                        }
                                    }
                                }
                                // Only the first hit key is used, which also skips the clearing
                                // step below.
                                break;
                            }

                            // No key was hit, so the whole JP selection is cleared.
                            if (i == Class_PerKey.PerKey_RadioButtonList_JP.Count - 1)
                            {
                                for (int k = 0; k < Class_PerKey.PerKey_RadioButtonList_JP.Count; k++)
                                {
                                    Class_PerKey.PerKey_RadioButtonList_JP[k].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                                    Class_PerKey.PerKey_RadioButtonList_JP[k].StrokeThickness = 0;
                                    Class_PerKey.List_Profile_PerKey.ProfileData[MainData.main_window.CurrentProfileIndex - 1].DeviceData[ListPartItemIndex].StyleData[ProfileStyleIndex].PerKey_Cust_Item.List_PerKey_KeySetting[k].isKeySelected = false;
                                }
                            }
                        }
                        #endregion
                        break;
                }
                // Lowered after either layout has been handled, including when the click hit
                // nothing or the language matched neither case.
                MainData.main_window.bMagicWandProcess = false;
            #endregion

            }
        }

            #endregion

            #endregion
        }
    }
