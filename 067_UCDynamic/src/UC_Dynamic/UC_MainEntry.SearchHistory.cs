/*
 * Shows up to three saved search-history entries as a drop-down when the empty search box is
 * clicked, and lets each entry be deleted. UIautoTextBox_MouseDown reads the Search_1, Search_2
 * and Search_3 application settings and builds one DockPanel row for each non-empty value, in slot
 * order. It tags each row's delete button with its search text through DataContext.
 * DeleteHistoryButton_Click reads that tag back, shifts the later settings up one slot so the
 * filled slots stay at the front, removes a list row, and resizes or hides the list to fit what is
 * left. Both methods share the UIautoList_New items and the three settings.
 */
using System;

using CS_CommonAPI;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_MainEntry : UserControl
    {
        #region AutoSuggestionBox_Mouse_Down_Event_Function

        /// <summary>
        /// Rebuilds the history list from scratch on each mouse-down on the search box, but only
        /// while the box is empty; otherwise it closes the suggestion box.
        /// </summary>
        private void UIautoTextBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The settings are read once into locals, so the row texts and the DataContext tags
            // below all come from the same snapshot.
            string Search_3 = UC_Dynamic.Properties.Settings.Default.Search_3;
            string Search_2 = UC_Dynamic.Properties.Settings.Default.Search_2;
            string Search_1 = UC_Dynamic.Properties.Settings.Default.Search_1;

            // Null and empty text are treated alike. Any typed text sends control to the else
            // branch, which closes the box instead of showing history.
            if (UIautoTextBox.Text == null || UIautoTextBox.Text == "")
            {
                // Clearing first stops rows from an earlier click from piling up; without it,
                // every click would append the rows again.
                UIautoList_New.Items.Clear();
                // Null or empty slots are skipped. For example, with Search_1 set, Search_2 empty
                // and Search_3 set, the list gets two rows, for slots 1 and 3 in that order.
                if (Search_1 != null && Search_1 != "")
                {
                    //--- Using Image Start
                    DockPanel D_Panel1 = new DockPanel();
                    D_Panel1.Background = new SolidColorBrush(Colors.Transparent);
                    D_Panel1.Width = 1862;
                    Image UIphotoViewerIcon_Historyimage = new Image();
                    // FindResource throws when the key is not found in the resource lookup. This
                    // method has no try/catch, so a missing resource stops the list from being
                    // built.
                    UIphotoViewerIcon_Historyimage.Source = (BitmapImage)FindResource("PNG_SIF_history");
                    UIphotoViewerIcon_Historyimage.Height = 40;
                    UIphotoViewerIcon_Historyimage.Width = 40;
                    UIphotoViewerIcon_Historyimage.Margin = new Thickness(0, 0, 20, 0);
                    UIphotoViewerIcon_Historyimage.VerticalAlignment = VerticalAlignment.Center;
                    D_Panel1.Children.Add(UIphotoViewerIcon_Historyimage);
                    // The image is docked left and the button, below, is docked right. That leaves
                    // the text block, added last, to fill the space between them, because a
                    // DockPanel's last child takes the remaining space by default.
                    DockPanel.SetDock(UIphotoViewerIcon_Historyimage, Dock.Left);
                    //--- Using Image End

                    //--- Using Text Icon Start
                    TextBlock V_Text_Block = new TextBlock();
                    FontFamily iconFont = new FontFamily("Segoe MDL2 Assets");
                    V_Text_Block.FontFamily = iconFont;
                    V_Text_Block.Text = "\uE711";
                    V_Text_Block.FontSize = 20;
                    V_Text_Block.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    V_Text_Block.VerticalAlignment = VerticalAlignment.Center;

                    Button close_button = new Button();
                    close_button.Background = new SolidColorBrush(Colors.Transparent);
                    close_button.BorderThickness = new Thickness(0);
                    close_button.Style = (Style)FindResource("Style_SIF_Button_Delete");
                    close_button.Content = V_Text_Block;
                    // All three delete buttons share this one handler, so the handler tells them
                    // apart by DataContext rather than by which button raised the event.
                    close_button.Click += DeleteHistoryButton_Click;
                    // This search string is the only link between the button and its history slot.
                    // DeleteHistoryButton_Click compares it against the three settings to decide
                    // which slot to clear.
                    close_button.DataContext = Search_1;
                    close_button.Margin = new Thickness(50, 0, 0, 0);
                    D_Panel1.Children.Add(close_button);
                    DockPanel.SetDock(close_button, Dock.Right);
                    //--- Using Text Icon End

                    TextBlock textblock = new TextBlock();
                    textblock.Text = Search_1;
                    textblock.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    textblock.Background = new SolidColorBrush(Colors.Transparent);
                    textblock.VerticalAlignment = VerticalAlignment.Center;
                    textblock.HorizontalAlignment = HorizontalAlignment.Left;
                    D_Panel1.Children.Add(textblock);
                    D_Panel1.Margin = new Thickness(-6, 0, 0, 0);
                    UIautoList_New.Items.Add(D_Panel1);
                }
                // Builds the same row layout as for Search_1; only the delete button's left margin
                // is smaller.
                if (Search_2 != null && Search_2 != "")
                {
                    //--- Using Image Start
                    DockPanel D_Panel2 = new DockPanel();
                    D_Panel2.Background = new SolidColorBrush(Colors.Transparent);
                    D_Panel2.Width = 1862;
                    Image UIphotoViewerIcon_Historyimage2 = new Image();
                    UIphotoViewerIcon_Historyimage2.Source = (BitmapImage)FindResource("PNG_SIF_history");
                    UIphotoViewerIcon_Historyimage2.Height = 40;
                    UIphotoViewerIcon_Historyimage2.Width = 40;
                    UIphotoViewerIcon_Historyimage2.Margin = new Thickness(0, 0, 20, 0);
                    UIphotoViewerIcon_Historyimage2.VerticalAlignment = VerticalAlignment.Center;
                    D_Panel2.Children.Add(UIphotoViewerIcon_Historyimage2);
                    DockPanel.SetDock(UIphotoViewerIcon_Historyimage2, Dock.Left);
                    //--- Using Image End

                    //--- Using Text Icon Start
                    TextBlock V_Text_Block_2 = new TextBlock();
                    FontFamily V_iconFont_2 = new FontFamily("Segoe MDL2 Assets");
                    V_Text_Block_2.FontFamily = V_iconFont_2;
                    V_Text_Block_2.Text = "\uE711";
                    V_Text_Block_2.FontSize = 20;
                    V_Text_Block_2.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    V_Text_Block_2.VerticalAlignment = VerticalAlignment.Center;

                    Button close_button2 = new Button();
                    close_button2.Background = new SolidColorBrush(Colors.Transparent);
                    close_button2.BorderThickness = new Thickness(0);
                    close_button2.Style = (Style)FindResource("Style_SIF_Button_Delete");
                    close_button2.Content = V_Text_Block_2;
                    close_button2.Click += DeleteHistoryButton_Click;
                    close_button2.DataContext = Search_2;
                    close_button2.Margin = new Thickness(20, 0, 0, 0);
                    D_Panel2.Children.Add(close_button2);
                    DockPanel.SetDock(close_button2, Dock.Right);
                    //--- Using Text Icon End

                    TextBlock textblock = new TextBlock();
                    textblock.Text = Search_2;
                    textblock.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    textblock.Background = new SolidColorBrush(Colors.Transparent);
                    textblock.VerticalAlignment = VerticalAlignment.Center;
                    textblock.HorizontalAlignment = HorizontalAlignment.Left;
                    D_Panel2.Children.Add(textblock);
                    D_Panel2.Margin = new Thickness(-6, 0, 0, 0);
                    UIautoList_New.Items.Add(D_Panel2);
                }
                // Builds the third and last possible row, with the same layout as the second.
                if (Search_3 != null && Search_3 != "")
                {
                    //--- Using Image Start
                    DockPanel D_Panel3 = new DockPanel();
                    D_Panel3.Background = new SolidColorBrush(Colors.Transparent);
                    D_Panel3.Width = 1862;
                    Image UIphotoViewerIcon_Historyimage3 = new Image();
                    UIphotoViewerIcon_Historyimage3.Source = (BitmapImage)FindResource("PNG_SIF_history");
                    UIphotoViewerIcon_Historyimage3.Height = 40;
                    UIphotoViewerIcon_Historyimage3.Width = 40;
                    UIphotoViewerIcon_Historyimage3.Margin = new Thickness(0, 0, 20, 0);
                    UIphotoViewerIcon_Historyimage3.VerticalAlignment = VerticalAlignment.Center;
                    D_Panel3.Children.Add(UIphotoViewerIcon_Historyimage3);
                    DockPanel.SetDock(UIphotoViewerIcon_Historyimage3, Dock.Left);
                    //--- Using Image End

                    //--- Using Text Icon Start
                    TextBlock V_Text_Block_3 = new TextBlock();
                    FontFamily V_iconFont_3 = new FontFamily("Segoe MDL2 Assets");
                    V_Text_Block_3.FontFamily = V_iconFont_3;
                    V_Text_Block_3.Text = "\uE711";
                    V_Text_Block_3.FontSize = 20;
                    V_Text_Block_3.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    V_Text_Block_3.VerticalAlignment = VerticalAlignment.Center;

                    Button close_button3 = new Button();
                    close_button3.Background = new SolidColorBrush(Colors.Transparent);
                    close_button3.BorderThickness = new Thickness(0);
                    close_button3.Style = (Style)FindResource("Style_SIF_Button_Delete");
                    close_button3.Content = V_Text_Block_3;
                    close_button3.Click += DeleteHistoryButton_Click;
                    close_button3.DataContext = Search_3;
                    close_button3.Margin = new Thickness(20, 0, 0, 0);
                    D_Panel3.Children.Add(close_button3);
                    DockPanel.SetDock(close_button3, Dock.Right);
                    //--- Using Text Icon End

                    TextBlock textblock = new TextBlock();
                    textblock.Text = Search_3;
                    textblock.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    textblock.Background = new SolidColorBrush(Colors.Transparent);
                    textblock.VerticalAlignment = VerticalAlignment.Center;
                    textblock.HorizontalAlignment = HorizontalAlignment.Left;
                    D_Panel3.Children.Add(textblock);
                    D_Panel3.Margin = new Thickness(-6, 0, 0, 0);
                    UIautoList_New.Items.Add(D_Panel3);
                }
                // When all three slots are empty, nothing is opened, so clicking an empty box with
                // no history shows no drop-down.
                if (UIautoList_New.Items.Count != 0)
                    OpenAutoSuggestionBox();
            }
            else
            {
                CloseAutoSuggestionBox();
            }
        }

        /// <summary>
        /// Deletes the history entry whose delete button was clicked. It shifts the settings, drops
        /// a row from the list, and fits the list height to the rows that remain.
        /// </summary>
        private void DeleteHistoryButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The click may come from the glyph TextBlock inside the button rather than from
                // the button itself. Either works, because the TextBlock inherits the button's
                // DataContext. A source that is not a FrameworkElement gives null, which can only
                // match a slot whose setting is null.
                string Value = (e.OriginalSource as FrameworkElement)?.DataContext as string;
                string Search_3 = UC_Dynamic.Properties.Settings.Default.Search_3;
                string Search_2 = UC_Dynamic.Properties.Settings.Default.Search_2;
                string Search_1 = UC_Dynamic.Properties.Settings.Default.Search_1;
                // The else-if chain clears only the first slot that matches. For example, if
                // Search_1 and Search_2 both hold "cat", slot 1 is cleared and the second "cat"
                // moves up into it.
                if (Value == Search_1)
                {
                    // Shifting the later slots up keeps the filled slots at the front. For
                    // example, "a","b","c" with "a" deleted becomes "b","c","".
                    UC_Dynamic.Properties.Settings.Default.Search_1 = UC_Dynamic.Properties.Settings.Default.Search_2;
                    UC_Dynamic.Properties.Settings.Default.Search_2 = UC_Dynamic.Properties.Settings.Default.Search_3;
                    UC_Dynamic.Properties.Settings.Default.Search_3 = "";
                    UIautoList_New.Items.RemoveAt(0);
                }
                else if (Value == Search_2)
                {
                    // Only the slots after the matched one move; Search_1 is left as it was.
                    UC_Dynamic.Properties.Settings.Default.Search_2 = UC_Dynamic.Properties.Settings.Default.Search_3;
                    UC_Dynamic.Properties.Settings.Default.Search_3 = "";

                    UIautoList_New.Items.RemoveAt(1);
                }
                else if (Value == Search_3)
                {
                    UC_Dynamic.Properties.Settings.Default.Search_3 = "";

                    UIautoList_New.Items.RemoveAt(2);
                }

                // Sets the list height at 70 units per remaining row. For example, after one of
                // three rows is deleted, Count is 2 and the height becomes 140. Zero rows
                // collapses the list, and a count above 5 matches no case and leaves the height
                // unchanged.
                switch (UIautoList_New.Items.Count)
                {
                    case 0:
                        {
                            UIAutoSuggestList_New.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case 1:
                        {
                            UIAutoSuggestList_New.Height = 70;
                        }
                        break;
                    case 2:
                        {
                            UIAutoSuggestList_New.Height = 140;
                        }
                        break;
                    case 3:
                        {
                            UIAutoSuggestList_New.Height = 210;
                        }
                        break;
                    case 4:
                        {
                            UIAutoSuggestList_New.Height = 280;
                        }
                        break;
                    case 5:
                        {
                            UIAutoSuggestList_New.Height = 350;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the delete is logged with its inner exception, source and
                // message and is not rethrown. Settings already changed before the failing step
                // keep their new values.
                WriteLog("\n\n\t[ ERROR ]" +
                          "\n\tFunction : DeleteHistoryButton_Click" +
                          "\n\tInnerException : " + ex.InnerException +
                          "\n\tSource : " + ex.Source +
                          "\n\tMessage : " + ex.Message + "\n");
            }
        }

        #endregion

    }
}
