/*
 * Manages the main view's profile list and the apply step of the partial MainUI control. It covers
 * inline editing of macro step values, deleting and copying profiles, sorting folders and the
 * custom caret of the new-folder dialog. Edits go to in-memory lists held on DataCenter, are
 * mirrored into the nested ListViews of FolderListItem rows, and are saved with
 * FolderFileData.SaveAllFolder. Applying a profile aborts Thread_ReadInput and then runs on a
 * worker thread. The worker writes the three button macros to the device given by
 * DataCenter.CurrentLiberatorNumber, moves the DeviceApply mark, saves device data, sends a
 * profile-change message through C_Client and restarts polling. UI elements it touches go through
 * Dispatcher.Invoke.
 */
#region

using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using ListView = System.Windows.Controls.ListView;
using System.Windows.Documents;

#endregion

// ReSharper disable once CheckNamespace
namespace UC_Liberator
{
    /// <summary>
    /// MainUI.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainUI : UserControl
    {
        #region 런처 영역

        private void DeviceSelect_Device_Button_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 부모 찾기
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child"></param>
        /// <returns></returns>
        public static T FindParent<T>(DependencyObject child)
            where T : DependencyObject
        {
            //Get Parent
            var parentObject = VisualTreeHelper.GetParent(child);

            //we’ve reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            // Walks up the visual tree one level per call, starting at the child's parent rather
            // than the child itself. For a TextBlock inside a WrapPanel inside a ListViewItem, a
            // search for ListViewItem first checks the WrapPanel, fails the cast and recurses. It
            // returns the ListViewItem on the second call. Null comes back only when the root is
            // reached without a match.
            if (parent != null)
            {
                return parent;
            }

            //use recursion to proceed with next level
            return FindParent<T>(parentObject);
        }
        #endregion

        #region UI
        /// <summary>
        /// Starts inline editing of one cell. It selects the macro row that owns the clicked
        /// TextBlock, then swaps the TextBlock for its TextBox sibling. The handler expects the
        /// TextBlock to sit in a WrapPanel whose child 0 is the display TextBlock and child 1 the
        /// editing TextBox. TextBox_LostFocus later reverses the swap and commits the value.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;

            ListViewItem listViewItem = FindParent<ListViewItem>(textBlock);
            if (listViewItem != null)
            {
                // Selecting by DataContext makes the row current even when the click lands on the
                // text rather than the row. TextBox_LostFocus relies on this, because it writes to
                // MacroItemTemp_List at the expert list's SelectedIndex.
                Macro_Data_expertmode.SelectedItem = listViewItem.DataContext;
                // Copying the index keeps the easy-mode list on the same row, so both views point
                // at the same position; this relies on both lists holding items in the same order.
                Macro_Data_easymode.SelectedIndex = Macro_Data_expertmode.SelectedIndex;
            }

            TextBox textBox = (textBlock.Parent as WrapPanel).Children[1] as TextBox;
            TextBlock textBlock1 = (textBlock.Parent as WrapPanel).Children[0] as TextBlock;

            textBlock1.Visibility = Visibility.Collapsed;
            textBox.Visibility = Visibility.Visible;

            // Focus is needed so that leaving the box raises LostFocus, the only place where the
            // edited text is committed and the TextBlock shown again.
            textBox.Focus();
        }

        /// <summary>
        /// Commits an inline edit. The TextBox Tag names the field; the text is parsed, clamped to
        /// that field's range, echoed into both the TextBox and the display TextBlock, and stored
        /// in the MacroItemTemp_List row selected in the expert list. Blank text stores nothing and
        /// leaves the TextBlock with its old value. If Convert.ToInt32 cannot parse the text,
        /// including numbers beyond the int range, it throws, and the catch puts the TextBlock's
        /// old text back into the TextBox.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            TextBlock textBlock1 = (((sender as TextBox).Parent as WrapPanel).Children[0]) as TextBlock;
            // WrapPanel 에서 TextBox 를 숨겨야 한다
            if (textBox.Tag.Equals("Duration"))
            {
                try
                {
                    if (!string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        int text = Convert.ToInt32(textBox.Text);

                        // Duration is kept in 0..65535. Typing 70000 sets both controls to "65535"
                        // and stores 65535, while 250 is stored as typed.
                        if (text > 65535)
                            textBlock1.Text = textBox.Text = "65535";
                        else if (text < 0)
                            textBlock1.Text = textBox.Text = "0";
                        else
                            textBlock1.Text = textBox.Text;

                        // Parsing again from the TextBox picks up the clamped text, so the stored
                        // value matches what both controls now display.
                        MacroItemTemp_List[Macro_Data_expertmode.SelectedIndex].Duration = Convert.ToInt32(textBox.Text);
                    }
                }
                catch
                {
                    textBox.Text = textBlock1.Text;
                }
            }
            else if (textBox.Tag.Equals("Delay"))
            {
                try
                {
                    if (!string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        int text = Convert.ToInt32(textBox.Text);

                        // Delay uses 1..65535, so 0 becomes "1"; unlike Duration, zero is not
                        // accepted.
                        if (text > 65535)
                            textBlock1.Text = textBox.Text = "65535";
                        else if (text < 1)
                            textBlock1.Text = textBox.Text = "1";
                        else
                            textBlock1.Text = textBox.Text;

                        MacroItemTemp_List[Macro_Data_expertmode.SelectedIndex].Delay = Convert.ToInt32(textBox.Text);
                    }
                }
                catch
                {
                    textBox.Text = textBlock1.Text;
                }
            }
            else if (textBox.Tag.Equals("Step"))
            {
                try
                {
                    if (!string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        int text = Convert.ToInt32(textBox.Text);

                        // Step has a floor of 1, and its upper bound is read from
                        // DataCenter.class_Liberator.Macro_Max rather than being a literal.
                        if (text > DataCenter.class_Liberator.Macro_Max)
                            textBlock1.Text = textBox.Text = "15";
                        else if (text < 1)
                            textBlock1.Text = textBox.Text = "1";
                        else
                            textBlock1.Text = textBox.Text;

                        // Step is stored as a byte, so the value must fit 0..255; otherwise
                        // Convert.ToByte throws and the catch restores the previous text.
                        MacroItemTemp_List[Macro_Data_expertmode.SelectedIndex].Step = Convert.ToByte(Convert.ToInt32(textBox.Text));
                    }
                }
                catch
                {
                    textBox.Text = textBlock1.Text;
                }
            }
            else if (textBox.Tag.Equals("Execution"))
            {
                try
                {
                    if (!string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        int text = Convert.ToInt32(textBox.Text);

                        // Execution is clamped to 1..255, the range that fits the byte it is
                        // stored as.
                        if (text > 255)
                            textBlock1.Text = textBox.Text = "255";
                        else if (text < 1)
                            textBlock1.Text = textBox.Text = "1";
                        else
                            textBlock1.Text = textBox.Text;

                        MacroItemTemp_List[Macro_Data_expertmode.SelectedIndex].Execution = Convert.ToByte(Convert.ToInt32(textBox.Text));
                    }
                }
                catch
                {
                    textBox.Text = textBlock1.Text;
                }
            }

            // Runs after every branch, including a Tag that matches no field and a caught parse
            // failure, so the cell always returns to display mode.
            textBox.Visibility = Visibility.Collapsed;
            textBlock1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Blocks typed input that contains anything other than ASCII digits, so a minus sign,
        /// decimal point or letter never reaches the box. Pasted text is checked separately by
        /// NumberTextBox_Pasting.
        /// </summary>
        private void Textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var re = new Regex("[^0-9]+");
            if (re.IsMatch(e.Text))
            {
                // Marking the event handled stops WPF from inserting the typed text.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows a paste only when the data offers a string made purely of digits. Any other data
        /// format is cancelled outright, since its text cannot be checked.
        /// </summary>
        private void NumberTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string text = (string)e.DataObject.GetData(typeof(string));

                if (!IsTextAllowed(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }
        /// <summary>
        /// Returns true when the text contains no non-digit character: "123" and an empty string
        /// pass, while "12a" and "-5" fail.
        /// </summary>
        private bool IsTextAllowed(string text)
        {
            var re = new Regex("[^0-9]+");
            return !re.IsMatch(text);
        }
        #endregion

        #region ProfileList
        /// <summary>
        /// Folder 추가 버튼 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_Folder_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the new-folder dialog and clears the icon, link path and name left from
                // the previous use, so stale values do not carry into the next folder.
                AddNewFolder_Canvas.Visibility = Visibility.Visible;
                AddNewFolder_FolderName.Focus();
                AddNewFolder_AppIcon.Source = null;
                LinkPath_Textblock.Text = "";
                AddNewFolder_FolderName.Text = "";
            }
            catch (Exception ex)
            {
                EX_Log.Print(nameof(Add_Folder_Button_Click), ex);
            }

        }

        /// <summary>
        /// Deletes DataCenter.CurrentProfile from the matching folder in both the data model and
        /// the nested UI lists, then saves every folder. If the deleted profile carried the
        /// DeviceApply mark, the mark moves to the first profile of the first folder. A folder left
        /// with no profiles loses its JSON file, its entry in Liberator_Folder_List_D1 and its UI
        /// row, and the first folder row's list selects index 0.
        /// </summary>
        private void Main_DeleteProfile_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (Liberator_Folder LiberatorFolder in DataCenter.Liberator_Folder_List_D1)
                {
                    // Folders are matched by FolderID rather than by reference, and profiles below
                    // by ProfileID.
                    if (LiberatorFolder.FolderID == DataCenter.CurrentFolder.FolderID)
                    {
                        for (int ProfileIndex = 0; ProfileIndex < LiberatorFolder.ProfileList.Count(); ProfileIndex++)
                        {
                            if (LiberatorFolder.ProfileList[ProfileIndex].ProfileID == DataCenter.CurrentProfile.ProfileID)
                            {
                                // ! 참고. Default Profile에는 무조건 1개 이상의 Profile이 존재해야 한다.
                                bool WasDeviceApply = LiberatorFolder.ProfileList[ProfileIndex].DeviceApply;

                                // Profile 삭제
                                LiberatorFolder.ProfileList.RemoveAt(ProfileIndex);
                                // The flag is read before RemoveAt because the entry is gone
                                // afterwards. Index [0][0] is whatever sits first after the
                                // removal: deleting a marked first profile A from a folder holding
                                // A and B puts the mark on B.
                                if (WasDeviceApply)
                                {
                                    DataCenter.Liberator_Folder_List_D1[0].ProfileList[0].DeviceApply = true;
                                }
                                // The scan stops at the first profile with the matching ID.
                                break;
                            }
                        }

                        // 해당 폴더 내에 프로필이 1개도 없으면 해당 폴더 삭제
                        if (LiberatorFolder.ProfileList.Count == 0)
                        {
                            // The folder's file is named by its FolderID followed by ".json"
                            // inside DataCenter.FolderListFilePath. File.Delete does not throw
                            // when the file is already missing.
                            File.Delete(DataCenter.FolderListFilePath + "\\" + LiberatorFolder.FolderID.ToString() + ".json");

                            for (int FolderIndex = 0; FolderIndex < DataCenter.Liberator_Folder_List_D1.Count; FolderIndex++)
                            {
                                if (DataCenter.Liberator_Folder_List_D1[FolderIndex].FolderID == LiberatorFolder.FolderID)
                                {
                                    // The outer foreach walks this same list, and the break at the
                                    // end of the folder branch stops it right after this removal,
                                    // before the enumeration advances.
                                    DataCenter.Liberator_Folder_List_D1.RemoveAt(FolderIndex);
                                    break;
                                }
                            }

                            //Delete Folder
                            for (int i = 0; i < DataCenter._MainUI.Profile_ListView.Items.Count; i++)
                            {
                                // Each top-level row is a FolderListItem carrying a FolderID,
                                // which ties the UI row to the data folder just removed.
                                if (((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).FolderID == LiberatorFolder.FolderID)
                                {
                                    DataCenter._MainUI.Profile_ListView.Items.RemoveAt(i);
                                    break;
                                }
                            }
                            ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[0]).Profile_ListView.SelectedIndex = 0;
                        }

                        // Default Folder는 폴더 내에 프로필이 하나라도 존재한다는 전제가 있으므로 추가적인 조건문이 필요 없다.
                        else
                        {
                            // Finds the folder's row, removes the deleted profile from its nested
                            // list by ProfileID, resizes the row if it is expanded, and selects
                            // the first remaining profile.
                            for (int i = 0; i < DataCenter._MainUI.Profile_ListView.Items.Count; i++)
                            {
                                if (((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).FolderID == LiberatorFolder.FolderID)
                                {
                                    for (int j = 0; j < ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Profile_ListView.Items.Count; j++)
                                    {
                                        if (((Liberator_Profile)((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Profile_ListView.Items[j]).ProfileID == DataCenter.CurrentProfile.ProfileID)
                                        {
                                            ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Profile_ListView.Items.RemoveAt(j);

                                            // Only an expanded row is resized. Its height is 95
                                            // per profile plus 100, so two remaining profiles give
                                            // 290 for both the item and its MainBorder.
                                            if (((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Folder_OpenList_Button.IsChecked == true)
                                            {
                                                ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Height = ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Profile_ListView.Items.Count * 95 + 100;
                                                ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).MainBorder.Height = ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Profile_ListView.Items.Count * 95 + 100;
                                                // UpdateLayout makes the outer list measure again at
                                                // the new row height right away.
                                                DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                            }
                                            break;
                                        }
                                    }
                                    ((FolderListItem)DataCenter._MainUI.Profile_ListView.Items[i]).Profile_ListView.SelectedIndex = 0;
                                    break;
                                }
                            }
                        }
                        // Only the current folder is handled, and this break ends the outer loop
                        // once it is done.
                        break;
                    }
                }

                // Saving runs even when no folder or profile matched, in which case the unchanged
                // data is written.
                FolderFileData.SaveAllFolder();
            }
            catch (Exception ex)
            {
                EX_Log.Print("MenuItem_Click_Delete", ex);
            }
        }

        #region 커스텀 캐럿
        /// <summary>
        /// The custom caret border is shown only while the folder-name box has focus and is
        /// collapsed again on LostFocus.
        /// </summary>
        private void AddNewFolder_FolderName_GotFocus(object sender, RoutedEventArgs e)
        {
            AddNewFolder_Caret.Visibility = Visibility.Visible;
        }

        private void AddNewFolder_FolderName_LostFocus(object sender, RoutedEventArgs e)
        {
            AddNewFolder_Caret.Visibility = Visibility.Collapsed;
        }

        private void AddNewFolder_FolderName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        /// <summary>
        /// Places a Border used as a caret at the TextBox's caret position, plus an offset, inside
        /// the enclosing Canvas. GetRectFromCharacterIndex can yield a rectangle with infinite
        /// coordinates, as Rect.Empty has, so each axis is set only when its value is finite. With
        /// the caret at (12, 4) and offsets 90 and 260, the border goes to Left 102, Top 264.
        /// </summary>
        private void MoveCustomCaret(Border Caret, TextBox textBlock, double XMove = 0, double Ymove = 0)
        {
            try
            {
                Point CaretPoint = textBlock.GetRectFromCharacterIndex(textBlock.CaretIndex).Location;
                if (Double.IsInfinity(CaretPoint.X + XMove) == false)
                {
                    Canvas.SetLeft(Caret, CaretPoint.X + XMove);
                }
                if (Double.IsInfinity(CaretPoint.Y + Ymove) == false)
                {
                    Canvas.SetTop(Caret, CaretPoint.Y + Ymove);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print(nameof(MoveCustomCaret), ex);
            }

        }

        private void AddNewFolder_FolderName_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Runs on every selection change, which includes caret moves from typing and arrow
            // keys, so the border follows the caret. The values 90 and 260 are added to X and Y.
            MoveCustomCaret(AddNewFolder_Caret, AddNewFolder_FolderName, 90, 260);
        }
        #endregion

        /// <summary>
        /// Duplicates the current profile into the current folder under a free "(n)" name and a new
        /// ProfileID. The copy is added to the data model and to that folder's UI row, and then all
        /// folders are saved.
        /// </summary>
        private void Main_CopyProfile_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Liberator_Profile profile = new Liberator_Profile();
                // Content is assigned directly, and only when non-null; otherwise the new profile
                // keeps whatever its constructor set.
                if (DataCenter.CurrentProfile.Content != null)
                    profile.Content = DataCenter.CurrentProfile.Content;

                int count = 1;
                // Counts up from 1 until the name is unused in the folder. Copying "Game" when
                // "Game(1)" exists yields "Game(2)", and copying "Game(1)" yields "Game(1)(1)".
                while (DataCenter.CurrentFolder.ProfileList.Where(w => w.ProfileName == DataCenter.CurrentProfile.ProfileName + "(" + count + ")").Count() >= 1)
                {
                    count++;
                }

                string ProfileName = DataCenter.CurrentProfile.ProfileName + "(" + count + ")";
                profile.ProfileName = ProfileName;
                // A fresh Guid keeps the copy distinct from its source, since deletion, apply and
                // selection all find profiles by ProfileID.
                profile.ProfileID = Guid.NewGuid();

                // Macro, name and icon values for the three buttons are assigned from the source;
                // DeviceApply is not assigned here.
                profile.LeftButtonMacro = DataCenter.CurrentProfile.LeftButtonMacro;
                profile.LeftButtonName = DataCenter.CurrentProfile.LeftButtonName;
                profile.LeftButtonIcon = DataCenter.CurrentProfile.LeftButtonIcon;

                profile.MiddleButtonMacro = DataCenter.CurrentProfile.MiddleButtonMacro;
                profile.MiddleButtonName = DataCenter.CurrentProfile.MiddleButtonName;
                profile.MiddleButtonIcon = DataCenter.CurrentProfile.MiddleButtonIcon;

                profile.RightButtonMacro = DataCenter.CurrentProfile.RightButtonMacro;
                profile.RightButtonName = DataCenter.CurrentProfile.RightButtonName;
                profile.RightButtonIcon = DataCenter.CurrentProfile.RightButtonIcon;

                DataCenter.CurrentFolder.ProfileList.Add(profile);
                foreach (Liberator_Folder LiberatorFolder in DataCenter.Liberator_Folder_List_D1)
                {
                    if (DataCenter.CurrentFolder.FolderID == LiberatorFolder.FolderID)
                    {
                        // CurrentFolder may be the same object as the matching folder in
                        // Liberator_Folder_List_D1, in which case the profile is already there;
                        // the ProfileID check prevents adding it twice.
                        if (!LiberatorFolder.ProfileList.Where(w => w.ProfileID == profile.ProfileID).Any())
                            LiberatorFolder.ProfileList.Add(profile);
                        break;
                    }
                }
                foreach (FolderListItem item in Profile_ListView.Items)
                {
                    if (item.FolderID == DataCenter.CurrentFolder.FolderID)
                    {
                        item.Profile_ListView.Items.Add(profile);
                        // Expanded rows are resized with the same 95 per profile plus 100 rule
                        // used on delete, so four profiles give 480.
                        if (item.Folder_OpenList_Button.IsChecked == true)
                        {
                            item.Height = item.Profile_ListView.Items.Count * 95 + 100;
                            item.MainBorder.Height = item.Profile_ListView.Items.Count * 95 + 100;
                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                        }
                        break;
                    }
                }

                FolderFileData.SaveAllFolder();
            }
            catch (Exception ex)
            {
                EX_Log.Print("MenuItem_Click_Copy", ex);
            }
        }

        /// <summary>
        /// 설정 적용 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is raised on the UI thread before the worker starts; the worker sets it
            // again and clears it once polling is restarted.
            DataCenter.class_Liberator.IsWritting = true;
            // UI 살리기 위해 thread 로 실행
            // 동작 시작
            try
            {
                // The input thread is aborted and its field set to null, so the worker's check at
                // the end sees null and starts a new polling thread.
                if (Thread_ReadInput != null)
                {
                    Thread_ReadInput.Abort();
                    Thread_ReadInput = null;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                EX_Log.Print($"Thread_ReadInput Abort" + ex);
            }

            // The loading popup stays visible until the worker hides it through the dispatcher, on
            // either its normal or its failure path.
            UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // A separate thread keeps the UI responsive during the device writes and the 100 ms
            // wait below.
            Thread ApplyButton_Thread = new Thread(ApplyButton_Function);
            ApplyButton_Thread.Start();
        }
        // 실제로 수행하는 함수
        private void ApplyButton_Function()
        {
            // Steps run in a fixed order: write the macros, move the DeviceApply mark and save
            // device data, send the notification, then restart polling. A failed macro write skips
            // the profile steps, but polling is still restarted and the popup hidden.
            try
            {
                DataCenter.class_Liberator.IsWritting = true;

                #region 런처 매크로 쓰기
                // 매크로 쓰기
                bool MacroWritten = false;
                try
                {
                    // Slots 1, 2 and 3 take the left, middle and right button macros of the
                    // current profile. Save runs only after all three SetMacro calls return, and
                    // MacroWritten becomes true only if none of the four calls threw.
                    DataCenter.class_Liberator.SetMacro(DataCenter.CurrentLiberatorNumber, 1, DataCenter.CurrentProfile.LeftButtonMacro);
                    DataCenter.class_Liberator.SetMacro(DataCenter.CurrentLiberatorNumber, 2, DataCenter.CurrentProfile.MiddleButtonMacro);
                    DataCenter.class_Liberator.SetMacro(DataCenter.CurrentLiberatorNumber, 3, DataCenter.CurrentProfile.RightButtonMacro);
                    DataCenter.class_Liberator.Save(DataCenter.CurrentLiberatorNumber);
                    MacroWritten = true;
                }
                catch (Exception ex)
                {
                    EX_Log.Print("SetMacro", ex);
                }
                #endregion

                #region 장치에 Profile 적용
                // Without a successful write, the DeviceApply mark, device records and
                // notification are all left untouched.
                if (MacroWritten)
                try
                {
                    Guid DeviceProfileID = Guid.Empty;
                    // The ListView items belong to the UI thread, so the scan for the profile
                    // currently marked DeviceApply runs through Dispatcher.Invoke, which blocks
                    // until it finishes. The inner loop stops at the first marked profile, and the
                    // outer loop stops once one was found.
                    this.Dispatcher.Invoke(() =>
                    {
                        foreach (FolderListItem item in Profile_ListView.Items)
                        {
                            for (int ProfileIndex = 0; ProfileIndex < item.Profile_ListView.Items.Count; ProfileIndex++)
                            {
                                Liberator_Profile profile = ((Liberator_Profile)item.Profile_ListView.Items[ProfileIndex]);
                                if (profile.DeviceApply)
                                {
                                    DeviceProfileID = profile.ProfileID;
                                    break;
                                }
                            }

                            if (DeviceProfileID != Guid.Empty)
                            {
                                break;
                            }
                        }
                    });

                    // When the current profile already holds the mark, no flags change; otherwise
                    // the mark moves to it.
                    if (DeviceProfileID != DataCenter.CurrentProfile.ProfileID)
                    {
                        foreach (Liberator_Folder LiberatorFolder in DataCenter.Liberator_Folder_List_D1)
                        {
                            if (LiberatorFolder.FolderID == DataCenter.CurrentFolder.FolderID)
                            {
                                foreach (Liberator_Profile liberator_Profile in LiberatorFolder.ProfileList)
                                {
                                    if (liberator_Profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                    {
                                        // Every profile in every folder is visited. Any other
                                        // marked profile loses the mark and the current one gains
                                        // it, so after this pass only the current profile is
                                        // marked in the data model.
                                        foreach (Liberator_Folder liberator_DeviceFolder in DataCenter.Liberator_Folder_List_D1)
                                        {
                                            foreach (Liberator_Profile liberator_DeviceProfile in liberator_DeviceFolder.ProfileList)
                                            {
                                                if (liberator_DeviceProfile.DeviceApply && liberator_DeviceProfile.ProfileID != liberator_Profile.ProfileID)
                                                {
                                                    liberator_DeviceProfile.DeviceApply = false;
                                                }
                                                else if (liberator_DeviceProfile.DeviceApply == false && liberator_DeviceProfile.ProfileID == liberator_Profile.ProfileID)
                                                {
                                                    liberator_DeviceProfile.DeviceApply = true;
                                                }
                                            }
                                        }
                                        // Flags on the UI items are set on the UI thread. Each
                                        // changed item is removed and reinserted at the same index
                                        // so its row is rebuilt with the new flag, and the current
                                        // profile becomes the selection.
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            foreach (FolderListItem item in Profile_ListView.Items)
                                            {
                                                for (int ProfileIndex = 0; ProfileIndex < item.Profile_ListView.Items.Count; ProfileIndex++)
                                                {
                                                    Liberator_Profile profile = ((Liberator_Profile)item.Profile_ListView.Items[ProfileIndex]);
                                                    if (profile.ProfileID == DeviceProfileID)
                                                    {
                                                        profile.DeviceApply = false;
                                                        item.Profile_ListView.Items.RemoveAt(ProfileIndex);
                                                        item.Profile_ListView.Items.Insert(ProfileIndex, profile);
                                                    }
                                                    else if (profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                                    {
                                                        profile.DeviceApply = true;
                                                        item.Profile_ListView.Items.RemoveAt(ProfileIndex);
                                                        item.Profile_ListView.Items.Insert(ProfileIndex, profile);
                                                        item.Profile_ListView.SelectedIndex = ProfileIndex;
                                                    }
                                                }
                                            }
                                            DataCenter._MainUI.Profile_ListView.UpdateLayout();
                                        });
                                        break;
                                    }
                                }
                                // Ends the folder loop once the current folder was processed,
                                // whether or not the profile was found in it.
                                break;
                            }
                        }
                    }

                    // 장치 프로필 선택 및 데이터 저장
                    switch (DataCenter.CurrentLiberatorNumber)
                    {
                        // Each device number has its own record: D1 to D4 map to Device_1 to
                        // Device_4 and to SaveDevice(1) to SaveDevice(4). Each record gets the
                        // folder ID and the result of FolderFileData.DeepCopy on the current
                        // profile; any other enum value stores nothing.
                        case EnumLiberatorNumber.D1:
                            DataCenter.Device_1.FolderUsedID = DataCenter.CurrentFolder.FolderID;
                            DataCenter.Device_1.profileData = FolderFileData.DeepCopy(DataCenter.CurrentProfile);
                            FolderFileData.SaveDevice(1);
                            break;

                        case EnumLiberatorNumber.D2:
                            DataCenter.Device_2.FolderUsedID = DataCenter.CurrentFolder.FolderID;
                            DataCenter.Device_2.profileData = FolderFileData.DeepCopy(DataCenter.CurrentProfile);
                            FolderFileData.SaveDevice(2);
                            break;

                        case EnumLiberatorNumber.D3:
                            DataCenter.Device_3.FolderUsedID = DataCenter.CurrentFolder.FolderID;
                            DataCenter.Device_3.profileData = FolderFileData.DeepCopy(DataCenter.CurrentProfile);
                            FolderFileData.SaveDevice(3);
                            break;

                        case EnumLiberatorNumber.D4:
                            DataCenter.Device_4.FolderUsedID = DataCenter.CurrentFolder.FolderID;
                            DataCenter.Device_4.profileData = FolderFileData.DeepCopy(DataCenter.CurrentProfile);
                            FolderFileData.SaveDevice(4);
                            break;

                    }

                    #region LiberatorStudio 에 SyncData로 Device와 연결 알림
                    // The flag stays true through the send and the 100 ms wait below, and is then
                    // cleared.
                    DataCenter.SyncDataChangeByLiberator = true;

                    // The payload joins the device number's enum name, the folder ID and the
                    // profile ID with underscores, encoded as UTF-8. For example, it is "D2_"
                    // followed by the folder GUID, "_" and the profile GUID.
                    byte[] FolderUsedIDByte = Encoding.UTF8.GetBytes(DataCenter.CurrentLiberatorNumber.ToString() + "_" + DataCenter.CurrentFolder.FolderID.ToString() + '_' + DataCenter.CurrentProfile.ProfileID.ToString());
                    byte[] combinedInit = new byte[DataCenter.CMD_Liberator_CurrentProfileChange.Length + FolderUsedIDByte.Length];
                    // Copies the command prefix and then the payload into one array. With a 3-byte
                    // prefix and a 10-byte payload, the array is 13 bytes: indexes 0 to 2 come
                    // from the prefix, and 3 to 12 from payload[i - 3].
                    for (int i = 0; i < combinedInit.Length; i++)
                    {
                        combinedInit[i] = i < DataCenter.CMD_Liberator_CurrentProfileChange.Length ? DataCenter.CMD_Liberator_CurrentProfileChange[i] : FolderUsedIDByte[i - DataCenter.CMD_Liberator_CurrentProfileChange.Length];
                    }

                    // The send runs as a thread-pool task that is not awaited, so the worker
                    // continues without waiting for C_Client.SendData.
                    Task.Run(() =>
                    {
                        C_Client.SendData(DataCenter.ComponentID, combinedInit);
                    });

                    // USB연결 타이밍에 이벤트 중복 수신될 우려가 있어서 Sleep 걸었는데 장치 선택과 연결, 메인 유틸 변경 로직이 변경되면 Sleep 삭제해도 문제 없을 수 있음.
                    Thread.Sleep(100);
                    DataCenter.SyncDataChangeByLiberator = false;
                    #endregion
                }
                catch (Exception ex)
                {
                    EX_Log.Print("MacroEdit_ApplyButton_Click", ex);
                }
                #endregion

                #region 런처 Read 동작 시작
                try
                {
                    // Polling restarts only when no thread is held, which is the case after the
                    // abort in ApplyButton_Click. A failed start is logged, and the rest of the
                    // method still runs.
                    if (Thread_ReadInput == null)
                    {
                        Thread_ReadInput = new Thread(DataCenter.class_Liberator.ConnectNumber_Polling);
                        Thread_ReadInput.Start();
                        EX_Log.Print("ReadInput Thread Start");
                    }
                }
                catch (Exception ex)
                {
                    EX_Log.Print("Thread_ReadInput Strat" + ex);
                }
                #endregion

                // Cleared after polling has been started again and before the popup is hidden.
                DataCenter.class_Liberator.IsWritting = false;

                this.Dispatcher.Invoke(() =>
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception ex)
            {
                // The popup is hidden here too, so a failure anywhere in the worker does not leave
                // the loading overlay on screen.
                this.Dispatcher.Invoke(() =>
                {
                    UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
                EX_Log.Print(nameof(ApplyButton_Function) + ex);
            }
        }
        #endregion

  /// <summary>
  /// Sorts folders by name in ascending order with NaturalStringComparer and puts IsDefault folders
  /// ahead of the rest. It then sorts each folder's profiles by name the same way and reselects the
  /// current profile. Items are copied to a list first because the ListView is cleared before it is
  /// refilled.
  /// </summary>
  private void Folder_Sort_Button_Checked(object sender, RoutedEventArgs e)
  {
   try
         {
       Folder_Sort_Button.Content = "A-Z";

       // 리스트 복사
       List<FolderListItem> items = new List<FolderListItem>(Profile_ListView.Items.Cast<FolderListItem>());

       // NaturalStringComparer 인스턴스 생성
       NaturalStringComparer comparer = new NaturalStringComparer();

       // 자연스러운 순서로 정렬
       var sortedItems = items.OrderBy(item => item.FolderName, comparer).ToList();

       // 리스트뷰 비우기
       Profile_ListView.Items.Clear();

       // 정렬된 아이템 다시 추가
       for (int i = 0; i < sortedItems.Count; i++)
       {
        // Two passes over the sorted list add default folders first and the rest second. OrderBy
        // is stable, so the name order holds within each group: names B (default), A and C end as
        // B, A, C.
        if(sortedItems[i].IsDefault)
     Profile_ListView.Items.Add(sortedItems[i]);
       }
       for (int i = 0; i < sortedItems.Count; i++)
       {
        if (!sortedItems[i].IsDefault)
     Profile_ListView.Items.Add(sortedItems[i]);
       }

       foreach (FolderListItem item in Profile_ListView.Items)
       {

        // 리스트 복사
        List<Liberator_Profile> Profileitems = new List<Liberator_Profile>(item.Profile_ListView.Items.Cast<Liberator_Profile>());

        var Profilesortedsortedsortedsortg = Profileitems.OrderBy(profile => profile.ProfileName, comparer).ToList();

        item.Profile_ListView.Items.Clear();

        for (int i = 0; i < Profilesortedsortedsortedsortg.Count; i++)
        {
         item.Profile_ListView.Items.Add(Profilesortedsortedsortedsortg[i]);
         // Clear drops the selection, so the index is set again on the row holding the current
         // profile, found by ProfileID; other folders' lists stay without a selection.
         if (Profilesortedsortedsortedsortg[i].ProfileID == DataCenter.CurrentProfile.ProfileID)
         {
          item.Profile_ListView.SelectedIndex = i;
         }
        }

       }


      }
   catch (Exception ex)
   {
    EX_Log.Print("Folder_Sort_Button_Checked" + ex);
   }
  }
  /// <summary>
  /// Works like Folder_Sort_Button_Checked but in descending order with the label "Z-A"; default
  /// folders still come first.
  /// </summary>
  private void Folder_Sort_Button_Unchecked(object sender, RoutedEventArgs e)
  {
   try
      {

       Folder_Sort_Button.Content = "Z-A";

       // 리스트 복사
       List<FolderListItem> items = new List<FolderListItem>(Profile_ListView.Items.Cast<FolderListItem>());

       // NaturalStringComparer 인스턴스 생성
       NaturalStringComparer comparer = new NaturalStringComparer();

       // 자연스러운 순서로 정렬
       var sortedItems = items.OrderByDescending(item => item.FolderName, comparer).ToList();

       // 리스트뷰 비우기
       Profile_ListView.Items.Clear();

       // Default folders lead even in descending order, so B (default), A and C become B, C, A.
       for (int i = 0; i < sortedItems.Count; i++)
       {
        if (sortedItems[i].IsDefault)
         Profile_ListView.Items.Add(sortedItems[i]);
       }
       for (int i = 0; i < sortedItems.Count; i++)
       {
        if (!sortedItems[i].IsDefault)
         Profile_ListView.Items.Add(sortedItems[i]);
       }

       foreach (FolderListItem item in Profile_ListView.Items)
       {

        // 리스트 복사
        List<Liberator_Profile> Profileitems = new List<Liberator_Profile>(item.Profile_ListView.Items.Cast<Liberator_Profile>());

        var sortedItems1 = Profileitems.OrderByDescending(profile => profile.ProfileName, comparer).ToList();

        item.Profile_ListView.Items.Clear();

        for (int i = 0; i < sortedItems1.Count; i++)
        {
         item.Profile_ListView.Items.Add(sortedItems1[i]);
         // The current profile is reselected by ProfileID after the refill, because Clear removed
         // the previous selection.
         if (sortedItems1[i].ProfileID == DataCenter.CurrentProfile.ProfileID)
         {
          item.Profile_ListView.SelectedIndex = i;
         }
        }

       }


      }
   catch (Exception ex)
   {
    EX_Log.Print("Folder_Sort_Button_Unchecked" + ex);
   }
  }

  /// <summary>
  /// Closes the export dialog and resets its state. The children of ExportProfile_List are removed,
  /// and the target path and folder ID are cleared so the next export starts empty.
  /// </summary>
  private void ExportFolder_CancelButton_Click(object sender, RoutedEventArgs e)
  {
   ExportFolder_Canvas.Visibility = Visibility.Hidden;

   ExportProfile_List.Children.Clear();
   TargetFolderPath = "";
   TargetFolderID = Guid.Empty;
  }
 }
}
