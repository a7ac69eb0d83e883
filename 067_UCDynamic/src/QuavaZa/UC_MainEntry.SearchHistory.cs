/*
 * Shows up to three saved search words as rows in the auto-complete list when the search box is
 * clicked while empty, and lets each row's delete button remove its word. The words live in the
 * application settings Search_1, Search_2 and Search_3. The mouse-down handler builds one
 * DockPanel row for each non-empty word, in that slot order, and opens the suggestion box if any
 * row was added. Each delete button carries its word in DataContext. The click handler matches
 * that word against the settings, shifts later words forward, blanks Search_3, removes the row at
 * that slot's index, and then resizes or hides the list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Markup;


namespace QuavaZa
{
    /// <summary>
    /// UC_MainEntry.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_MainEntry : UserControl {
        //자동완성 버튼 클릭시
        private void UIautoTextBox_MouseDown(object sender, MouseButtonEventArgs e) {
            //자동완성단어 string 변수 저장
            string thirdWord = Properties.Settings.Default.Search_3;
            // The words are read before the text check, so every row built below uses the values
            // stored at the moment of the click.
            string secondWord = Properties.Settings.Default.Search_2;
            string firstWord = Properties.Settings.Default.Search_1;

            // History rows are offered only while the box is empty; any typed text sends control
            // to the else branch instead.
            if (UIautoTextBox.Text == null || UIautoTextBox.Text == "") {
                //자동완성창 clear
                UIautoList_New.Items.Clear();

                //3개의 history 단어 박스로 그리며 창 출력
                if (firstWord != null && firstWord != "") {
                    //단어별 DockPanel setting
                    DockPanel basePanel1 = new DockPanel();
                    // A transparent brush, unlike a null background, lets the whole row width take
                    // mouse hits.
                    basePanel1.Background = new SolidColorBrush(Colors.Transparent);
                    // Fixed width so the right-docked delete button sits at the far edge and the
                    // word fills the space between it and the icon.
                    basePanel1.Width = 1842;

                    //단어 앞 시계 image                 
                    Image icon_Image1 = new Image();
                    // FindResource throws if the key is missing, and the cast fails if the
                    // resource is not a BitmapImage.
                    icon_Image1.Source = (BitmapImage)FindResource("PNG_SIF_history");
                    icon_Image1.Height = 40;
                    icon_Image1.Width = 40;
                    icon_Image1.Margin = new Thickness(0, 0, 20, 0);
                    icon_Image1.VerticalAlignment = VerticalAlignment.Center;

                    //image 추가
                    basePanel1.Children.Add(icon_Image1);

                    //image dock 설정
                    DockPanel.SetDock(icon_Image1, Dock.Left);

                    //삭제 button 글자(Segoe MDL2 Assets) 설정
                    TextBlock text2 = new TextBlock();
                    FontFamily fontFamily2 = new FontFamily("Segoe MDL2 Assets");
                    text2.FontFamily = fontFamily2;
                    // Glyph from the Segoe MDL2 Assets font, set above, which serves as the delete
                    // button's label.
                    text2.Text = "\uE711";
                    text2.FontSize = 20;
                    // Resolved once here, so a later change to this resource does not repaint rows
                    // that already exist.
                    text2.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    text2.VerticalAlignment = VerticalAlignment.Center;

                    //삭제 button
                    Button deletebutton1 = new Button();
                    deletebutton1.Background = new SolidColorBrush(Colors.Transparent);
                    deletebutton1.BorderThickness = new Thickness(0);
                    // Background and BorderThickness are set as local values above, and in WPF
                    // these override any setters in this style.
                    deletebutton1.Style = (System.Windows.Style)this.FindResource("Style_SIF_Button_Delete");
                    deletebutton1.Content = text2;
                    deletebutton1.Click += new RoutedEventHandler(DeleteHistoryButton_Click);
                    // The word travels with the button so DeleteHistoryButton_Click knows which
                    // slot to clear. The TextBlock content inherits the same DataContext, so
                    // either element as the event source yields the word.
                    deletebutton1.DataContext = firstWord;
                    // The first row's button gets a left margin of 50, while rows two and three
                    // use 20.
                    deletebutton1.Margin = new Thickness(50, 0, 0, 0);

                    //button 추가
                    basePanel1.Children.Add(deletebutton1);

                    //button dock 설정
                    DockPanel.SetDock(deletebutton1, Dock.Right);

                    //검색어를 표시할 TextBlock 생성
                    TextBlock text1 = new TextBlock();

                    //글자 설정
                    text1.Text = firstWord;
                    // DockPanel's last child fills the remaining space, so this TextBlock must be
                    // added after the icon and the button.
                    text1.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    text1.Background = new SolidColorBrush(Colors.Transparent);
                    text1.VerticalAlignment = VerticalAlignment.Center;
                    text1.HorizontalAlignment = HorizontalAlignment.Left;

                    //TextBlock 추가
                    basePanel1.Children.Add(text1);

                    //전체 틀과 여백 조정
                    basePanel1.Margin = new Thickness(-6, 0, 0, 0);

                    //자동완성 창에 1페이지 추가
                    UIautoList_New.Items.Add(basePanel1);
                }

                // Each slot is tested on its own. If Search_1 is empty, this row becomes item 0 of
                // the list.
                if (secondWord != null && secondWord != "") {
                    //단어별 DockPanel setting
                    DockPanel basePanel2 = new DockPanel();
                    basePanel2.Background = new SolidColorBrush(Colors.Transparent);
                    basePanel2.Width = 1842;

                    //단어 앞 시계 image                 
                    Image icon_Image2 = new Image();
                    icon_Image2.Source = (BitmapImage)FindResource("PNG_SIF_history");
                    icon_Image2.Height = 40;
                    icon_Image2.Width = 40;
                    icon_Image2.Margin = new Thickness(0, 0, 20, 0);
                    icon_Image2.VerticalAlignment = VerticalAlignment.Center;

                    //image 추가
                    basePanel2.Children.Add(icon_Image2);

                    //image dock 설정
                    DockPanel.SetDock(icon_Image2, Dock.Left);

                    //삭제 button 글자(Segoe MDL2 Assets) 설정
                    TextBlock text2 = new TextBlock();
                    FontFamily fontFamily2 = new FontFamily("Segoe MDL2 Assets");
                    text2.FontFamily = fontFamily2;
                    text2.Text = "\uE711";
                    text2.FontSize = 20;
                    text2.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    text2.VerticalAlignment = VerticalAlignment.Center;

                    //삭제 button
                    Button deletebutton2 = new Button();
                    deletebutton2.Background = new SolidColorBrush(Colors.Transparent);
                    deletebutton2.BorderThickness = new Thickness(0);
                    deletebutton2.Style = (System.Windows.Style)this.FindResource("Style_SIF_Button_Delete");
                    deletebutton2.Content = text2;
                    deletebutton2.Click += new RoutedEventHandler(DeleteHistoryButton_Click);
                    deletebutton2.DataContext = secondWord;
                    deletebutton2.Margin = new Thickness(20, 0, 0, 0);

                    //button 추가
                    basePanel2.Children.Add(deletebutton2);

                    //button dock 설정
                    DockPanel.SetDock(deletebutton2, Dock.Right);

                    //검색어를 표시할 TextBlock 생성
                    TextBlock text1 = new TextBlock();

                    //글자 설정
                    text1.Text = secondWord;
                    text1.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    text1.Background = new SolidColorBrush(Colors.Transparent);
                    text1.VerticalAlignment = VerticalAlignment.Center;
                    text1.HorizontalAlignment = HorizontalAlignment.Left;

                    //TextBlock 추가
                    basePanel2.Children.Add(text1);

                    //전체 틀과 여백 조정
                    basePanel2.Margin = new Thickness(-6, 0, 0, 0);

                    //자동완성 창에 1페이지 추가
                    UIautoList_New.Items.Add(basePanel2);
                }

                // Same row construction as above, for the third and oldest slot.
                if (thirdWord != null && thirdWord != "") {
                    //단어별 DockPanel setting
                    DockPanel basePanel3 = new DockPanel();
                    basePanel3.Background = new SolidColorBrush(Colors.Transparent);
                    basePanel3.Width = 1842;

                    //단어 앞 시계 image                 
                    Image icon_Image3 = new Image();
                    icon_Image3.Source = (BitmapImage)FindResource("PNG_SIF_history");
                    icon_Image3.Height = 40;
                    icon_Image3.Width = 40;
                    icon_Image3.Margin = new Thickness(0, 0, 20, 0);
                    icon_Image3.VerticalAlignment = VerticalAlignment.Center;

                    //image 추가
                    basePanel3.Children.Add(icon_Image3);

                    //image dock 설정
                    DockPanel.SetDock(icon_Image3, Dock.Left);

                    //삭제 button 글자(Segoe MDL2 Assets) 설정
                    TextBlock text2 = new TextBlock();
                    FontFamily fontFamily2 = new FontFamily("Segoe MDL2 Assets");
                    text2.FontFamily = fontFamily2;
                    text2.Text = "\uE711";
                    text2.FontSize = 20;
                    text2.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    text2.VerticalAlignment = VerticalAlignment.Center;

                    //삭제 button
                    Button deletebutton3 = new Button();
                    deletebutton3.Background = new SolidColorBrush(Colors.Transparent);
                    deletebutton3.BorderThickness = new Thickness(0);
                    deletebutton3.Style = (System.Windows.Style)this.FindResource("Style_SIF_Button_Delete");
                    deletebutton3.Content = text2;
                    deletebutton3.Click += new RoutedEventHandler(DeleteHistoryButton_Click);
                    deletebutton3.DataContext = thirdWord;
                    deletebutton3.Margin = new Thickness(20, 0, 0, 0);

                    //button 추가
                    basePanel3.Children.Add(deletebutton3);

                    //button dock 설정
                    DockPanel.SetDock(deletebutton3, Dock.Right);

                    //검색어를 표시할 TextBlock 생성
                    TextBlock text1 = new TextBlock();

                    //글자 설정
                    text1.Text = thirdWord;
                    text1.Foreground = (SolidColorBrush)FindResource("Popup_FG_Color_1");
                    text1.Background = new SolidColorBrush(Colors.Transparent);
                    text1.VerticalAlignment = VerticalAlignment.Center;
                    text1.HorizontalAlignment = HorizontalAlignment.Left;

                    //TextBlock 추가
                    basePanel3.Children.Add(text1);

                    //전체 틀과 여백 조정
                    basePanel3.Margin = new Thickness(-6, 0, 0, 0);

                    //자동완성 창에 1페이지 추가
                    UIautoList_New.Items.Add(basePanel3);
                }

                // The box is opened only when at least one row exists. With all three slots empty,
                // it stays as it was.
                if (UIautoList_New.Items.Count != 0)
                    OpenAutoSuggestionBox();
            } else {
                // Typing hides the history suggestions.
                CloseAutoSuggestionBox();
            }
        }

        /// <summary>
        /// Removes the clicked word from the settings and its row from the list. The RemoveAt index
        /// equals the slot number, which holds only while rows were built from Search_1, Search_2,
        /// Search_3 in order with no empty slot before a filled one.
        /// </summary>
        private void DeleteHistoryButton_Click(object sender, RoutedEventArgs e) {
            try {
                //단어 header string 변수 저장
                string word = (e.OriginalSource as FrameworkElement)?.DataContext as string;
                string thirdWord = Properties.Settings.Default.Search_3;
                string secondWord = Properties.Settings.Default.Search_2;
                string firstWord = Properties.Settings.Default.Search_1;

                //첫번째 단어를 지울 때
                if (word == firstWord) {
                    // Every later word moves up one slot and the last slot is blanked, so the
                    // words that remain stay at the front.
                    Properties.Settings.Default.Search_1 = Properties.Settings.Default.Search_2;
                    Properties.Settings.Default.Search_2 = Properties.Settings.Default.Search_3;
                    Properties.Settings.Default.Search_3 = "";

                    // Row 0 is removed to match the slot that was cleared.
                    UIautoList_New.Items.RemoveAt(0);
                }

                //두번째 단어를 지울 때
                else if (word == secondWord) {
                    Properties.Settings.Default.Search_2 = Properties.Settings.Default.Search_3;
                    Properties.Settings.Default.Search_3 = "";

                    // Removes the second row, matching Search_2.
                    UIautoList_New.Items.RemoveAt(1);
                }

                //세번째 단어를 지울 때
                else if (word == thirdWord) {
                    // Nothing follows the third slot, so it is only cleared.
                    Properties.Settings.Default.Search_3 = "";

                    // Throws if fewer than three rows exist. The exception is caught below, after
                    // the setting has already been cleared.
                    UIautoList_New.Items.RemoveAt(2);
                }

                // The list height is 70 per remaining row, for example 2 rows → 140. With no rows
                // the list is collapsed, and counts above 5 leave the height unchanged.
                switch (UIautoList_New.Items.Count) {
                    case 0:
                        UIAutoSuggestList_New.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        UIAutoSuggestList_New.Height = 70;
                        break;
                    case 2:
                        UIAutoSuggestList_New.Height = 140;
                        break;
                    case 3:
                        UIAutoSuggestList_New.Height = 210;
                        break;
                    case 4:
                        UIAutoSuggestList_New.Height = 280;
                        break;
                    case 5:
                        UIAutoSuggestList_New.Height = 350;
                        break;
                }

            } catch (Exception ex) {
                // Errors are logged and not rethrown, so any settings changes made before the
                // failure are kept.
                WriteLog("\n\n\t[ ERROR ]" +
                "\n\tFunction : DeleteHistoryButton_Click" +
                "\n\tInnerException : " + ex.InnerException +
                "\n\tSource : " + ex.Source +
                "\n\tMessage : " + ex.Message + "\n");
            }
        }
    }    
}
