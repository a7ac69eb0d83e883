/*
 * Handles the icon list's sort toggle and the apply and cancel buttons of three edit popups: icon
 * tags, folder name and link, and profile name. The sort handlers rebuild IconList_Listview from a
 * sorted copy of its own items and pin the four built-in categories at the top in a fixed order.
 * Each apply handler finds its target through IDs held in shared fields (TargetIconFolderID,
 * TargetIconID, targetID, targetProfile), so those fields must be set before Apply is pressed. It
 * then updates the matching DataCenter record, usually also the displayed item, saves through
 * FolderFileData and hides the popup. The apply handlers log any exception through EX_Log and
 * still hide their popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Liberator
{
    public partial class MainUI : UserControl
    {
        /// <summary>
        /// Checked state means ascending order. The list is rebuilt in two stages: first up to four
        /// built-in categories (General, Gaming, Video, Creativetools, matched against localized
        /// resource strings), then every user item in sorted order. Built-ins therefore keep the
        /// same fixed order whether the toggle is on or off.
        /// </summary>
        private void Icon_Sort_Button_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button text shows the order now applied, so it is set before the list is
                // rebuilt.
                Icon_Sort_Button.Content = "A-Z";

                // ListView의 현재 항목을 리스트로 가져옴
                var itemsList = new List<IconListItem>(IconList_Listview.Items.Cast<IconListItem>());

                // 자연 순서로 정렬하는 비교자 인스턴스 생성
                var comparer = new NaturalStringComparer();

                // 오름차순 정렬
                var sortedList = itemsList.OrderBy(item => item.IconFolderName, comparer).ToList();

                // 정렬된 결과를 ListView에 반영
                IconList_Listview.Items.Clear();

                // Each of the four loops adds only the first built-in item whose name equals that
                // resource string and then stops, so a category is added at most once.
                // TryFindResource returns null for a missing key, and that loop then adds nothing.
                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_General"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_Gaming"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_Video"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_Creativetools"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                // Non-built-in items keep the order OrderBy produced with NaturalStringComparer.
                // Built-in status comes from IsBuildIn, not from the name, so a user folder that
                // happens to share a category's name still lands here.
                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn == false)
                        IconList_Listview.Items.Add(sortedList[i]);
                }
            }
            catch (Exception ex)
            {
                // The handler name is concatenated with the exception text into one message.
                EX_Log.Print("Icon_Sort_Button_Checked" + ex.ToString());
            }
        }

        /// <summary>
        /// Mirror of the Checked handler using OrderByDescending. Only the user items change order,
        /// because the four built-in loops pick their items by name and add them in the same fixed
        /// sequence.
        /// </summary>
        private void Icon_Sort_Button_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                Icon_Sort_Button.Content = "Z-A";

                // ListView의 현재 항목을 리스트로 가져옴
                var itemsList = new List<IconListItem>(IconList_Listview.Items.Cast<IconListItem>());

                // 자연 순서로 정렬하는 비교자 인스턴스 생성
                var comparer = new NaturalStringComparer();

                // 내림차순 정렬
                var sortedList = itemsList.OrderByDescending(item => item.IconFolderName, comparer).ToList();

                // 정렬된 결과를 ListView에 반영
                IconList_Listview.Items.Clear();

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_General"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_Gaming"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_Video"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn)
                    {
                        if (sortedList[i].IconFolderName == (string)TryFindResource("T_Liberator_Creativetools"))
                        {
                            IconList_Listview.Items.Add(sortedList[i]);
                            break;
                        }
                    }
                }

                for (int i = 0; i < sortedList.Count; i++)
                {
                    if (sortedList[i].IsBuildIn == false)
                        IconList_Listview.Items.Add(sortedList[i]);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Icon_Sort_Button_Unchecked" + ex.ToString());
            }
        }

        /// <summary>
        /// Clearing EditItem_Panel removes the editor control that EditTag_ApplyButton_Click reads
        /// as Children[0], so the next edit needs a new one placed there.
        /// </summary>
        private void EditTag_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EditTag_Popup.Visibility = Visibility.Hidden;
                // If clearing throws, the catch still hides the popup so the user is not left with
                // it open.
                EditItem_Panel.Children.Clear();
            }
            catch (Exception ex)
            {
                EX_Log.Print("EditTag_CancelButton_Click", ex);
                EditTag_Popup.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Walks DataCenter.Liberator_IconFolder_List to the folder with TargetIconFolderID and
        /// then to the icon with TargetIconID. It replaces that icon's tags with the text from the
        /// editor, then saves every icon folder and hides the popup. Saving and hiding run even
        /// when no folder or icon matched.
        /// </summary>
        private void EditTag_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var iconFolder in DataCenter.Liberator_IconFolder_List)
                {
                    if (iconFolder.ID == TargetIconFolderID)
                    {
                        foreach (var icon in iconFolder.Icons)
                        {
                            if (icon.ID == TargetIconID)
                            {
                                // Requires the first child of EditItem_Panel to be a
                                // NewIconListItem. Any other child type makes the cast throw,
                                // which the catch logs before hiding the popup.
                                var newIcon = (NewIconListItem)DataCenter._MainUI.EditItem_Panel.Children[0];
                                string newTag = newIcon.NewIconTag_TextBox.Text;

                                if (string.IsNullOrEmpty(newTag) == false && string.IsNullOrWhiteSpace(newTag) == false)
                                {
                                    // '#' separates tags. Empty and whitespace-only pieces are
                                    // dropped below, but pieces are not trimmed. Example: "#cat#
                                    // #big dog" splits into "", "cat", " ", "big dog" and stores
                                    // cat and "big dog". "#a #b" stores "a " with its trailing
                                    // space, then "b".
                                    string[] tags = newTag.Split('#');

                                    if (icon.tag is null)
                                        icon.tag = new List<string>();

                                    // Tags are replaced, not merged. A null list is created first
                                    // so Clear and Add are never called on null.
                                    icon.tag.Clear();

                                    foreach (var tagText in tags)
                                    {
                                        if (string.IsNullOrWhiteSpace(tagText) == false && string.IsNullOrEmpty(tagText) == false)
                                            icon.tag.Add(tagText);
                                    }

                                    // The same tag list is rebuilt on the Icon shown inside the
                                    // matching IconListItem, so the view reflects the new tags
                                    // without reloading. Both loops stop at the first folder and
                                    // icon that match.
                                    foreach (IconListItem listItem in IconList_Listview.Items)
                                    {
                                        if (listItem.TargetFolderID == TargetIconFolderID)
                                        {
                                            foreach (Icon iconItem in listItem.IconListView.Items)
                                            {
                                                if (iconItem.ID == TargetIconID)
                                                {
                                                    if (iconItem.tag is null)
                                                        iconItem.tag = new List<string>();

                                                    iconItem.tag.Clear();

                                                    foreach (var tagText in tags)
                                                    {
                                                        if (string.IsNullOrWhiteSpace(tagText) == false && string.IsNullOrEmpty(tagText) == false)
                                                            iconItem.tag.Add(tagText);
                                                    }

                                                    break;
                                                }
                                            }

                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Blank text clears the stored icon's tags. Only the
                                    // DataCenter icon is changed on this path.
                                    if (icon.tag is null)
                                        icon.tag = new List<string>();

                                    icon.tag.Clear();
                                }

                                break;
                            }
                        }

                        break;
                    }
                }

                // Persists every icon folder, not just the edited one.
                FolderFileData.SaveAllIconFolder();
                EditTag_Popup.Visibility = Visibility.Hidden;//팝업 숨기기
            }
            catch (Exception ex)
            {
                EX_Log.Print("EditTag_ApplyButton_Click", ex);
                EditTag_Popup.Visibility = Visibility.Hidden;//팝업 숨기기
            }
        }

        /// <summary>
        /// A non-blank name applies both the name and the link to the folder with targetID: first
        /// in DataCenter.Liberator_Folder_List_D1, then on its FolderListItem in Profile_ListView,
        /// then saved. A blank name skips all changes and only closes the popup and resets the form
        /// fields.
        /// </summary>
        private void EditFolder_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The link path is not checked here; an empty link is stored as is.
                if (string.IsNullOrEmpty(EditFolder_FolderName.Text) == false && string.IsNullOrWhiteSpace(EditFolder_FolderName.Text) == false)
                {
                    foreach (var folder in DataCenter.Liberator_Folder_List_D1)
                    {
                        if (folder.FolderID == targetID)
                        {
                            folder.SetFolder_FolderName(EditFolder_FolderName.Text);
                            folder.SetFolder_Link(EditFolder_LinkPath_Textblock.Text);
                            break;
                        }
                    }

                    foreach (FolderListItem folderItem in Profile_ListView.Items)
                    {
                        if (folderItem.FolderID == targetID)
                        {
                            folderItem.FolderName = EditFolder_FolderName.Text;
                            folderItem.LinkPath = EditFolder_LinkPath_Textblock.Text;
                            break;
                        }
                    }

                    FolderFileData.SaveAllFolder();

                    // When the edited folder is the one currently open, the header title, the
                    // current folder's link and the link image are refreshed too. The image is
                    // only refreshed on this path.
                    if (DataCenter.CurrentFolder.FolderID == targetID)//지금 폴더와 같으면 최신화
                    {
                        Main_FolderTitle.Text = EditFolder_FolderName.Text;//최신화
                        DataCenter.CurrentFolder.FolderLink = EditFolder_LinkPath_Textblock.Text;
                        // Any failure to get an image falls back to the default game icon
                        // resource. That covers a blank link, an icon that cannot be extracted, or
                        // one that cannot be converted to an image source. If that resource is
                        // missing, the cast yields null and the image is left empty.
                        if (string.IsNullOrEmpty(DataCenter.CurrentFolder.FolderLink) == false && string.IsNullOrWhiteSpace(DataCenter.CurrentFolder.FolderLink) == false)
                        {
                            var VarGetIcon = IconExtractor.GetIconFromFilePath(DataCenter.CurrentFolder.FolderLink);
                            if (VarGetIcon != null)
                            {
                                var VarGetBitmap = IconExtractor.ConvertIconToImageSource(VarGetIcon);
                                if (VarGetBitmap is not null)
                                {
                                    DataCenter._MainUI.FolderLink_Image.Source = VarGetBitmap;//앱 아이콘 그리기
                                }
                                else
                                {
                                    DataCenter._MainUI.FolderLink_Image.Source = (System.Windows.Media.Imaging.BitmapImage)TryFindResource("Liberator_PNG_GameIconDefault");//기본 앱 아이콘 그리기
                                }
                            }
                            else
                            {
                                DataCenter._MainUI.FolderLink_Image.Source = (System.Windows.Media.Imaging.BitmapImage)TryFindResource("Liberator_PNG_GameIconDefault");//기본 앱 아이콘 그리기
                            }
                        }
                        else
                        {
                            DataCenter._MainUI.FolderLink_Image.Source = (System.Windows.Media.Imaging.BitmapImage)TryFindResource("Liberator_PNG_GameIconDefault");//기본 앱 아이콘 그리기
                        }
                    }

                    // Runs after all reads of EditFolder_LinkPath_Textblock above, since it clears
                    // that text. The add, import and edit forms share this reset, so every folder
                    // form starts blank next time.
                    EditFolder_Canvas.Visibility = Visibility.Hidden;

                    AddNewFolder_AppIcon.Source = null;
                    ImportFolder_AppIcon.Source = null;
                    EditFolder_AppIcon.Source = null;

                    LinkPath_Textblock.Text = "";
                    ImportFolder_LinkPath_Textblock.Text = "";
                    EditFolder_LinkPath_Textblock.Text = "";
                }
                else
                {
                    // A blank name closes the popup and resets the same fields as a cancel.
                    // Nothing is saved.
                    EditFolder_Canvas.Visibility = Visibility.Hidden;

                    AddNewFolder_AppIcon.Source = null;
                    ImportFolder_AppIcon.Source = null;
                    EditFolder_AppIcon.Source = null;

                    LinkPath_Textblock.Text = "";
                    ImportFolder_LinkPath_Textblock.Text = "";
                    EditFolder_LinkPath_Textblock.Text = "";
                }
            }
            catch (Exception ex)
            {
                // The catch hides the canvas but skips the field reset, so icons and link texts
                // can remain filled.
                EX_Log.Print("EditFolder_ApplyButton_Click" + ex.ToString());
                EditFolder_Canvas.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same reset as a successful apply, without touching any folder data.
        /// </summary>
        private void EditFolder_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            EditFolder_Canvas.Visibility = Visibility.Hidden;

            AddNewFolder_AppIcon.Source = null;
            ImportFolder_AppIcon.Source = null;
            EditFolder_AppIcon.Source = null;

            LinkPath_Textblock.Text = "";
            ImportFolder_LinkPath_Textblock.Text = "";
            EditFolder_LinkPath_Textblock.Text = "";
        }

        /// <summary>
        /// Only hides the canvas. targetID and targetProfile keep their values, unlike the apply
        /// path.
        /// </summary>
        private void EditProfile_CancelButton_Click(object sender, RoutedEventArgs e)
        {
            EditProfile_Canvas.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Renames the profile named targetProfile inside the folder with targetID, then replaces
        /// its row in that folder's nested Profile_ListView. It then clears both target fields and
        /// saves all folders. With targetID empty it skips the rename but still resets and saves.
        /// </summary>
        private void EditProfile_ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (targetID != Guid.Empty)
                {
                    foreach (var folder in DataCenter.Liberator_Folder_List_D1)
                    {
                        if (folder.FolderID == targetID)
                        {
                            foreach (var profile in folder.ProfileList)
                            {
                                // Profiles are matched by name, not by ID, so only the first
                                // profile with that name is renamed.
                                if (profile.ProfileName == targetProfile)
                                {
                                    profile.SetProfile_ProfileName(EditProfile_ProfileName.Text);

                                    foreach (FolderListItem folderItem in Profile_ListView.Items)
                                    {
                                        if (folderItem.FolderID == targetID)
                                        {
                                            for (int i = 0; i < folderItem.Profile_ListView.Items.Count; i++)
                                            {
                                                // The row is found by the new name, because the
                                                // rename above has already been applied.
                                                if ((folderItem.Profile_ListView.Items[i] as Liberator_Profile).ProfileName == EditProfile_ProfileName.Text)
                                                {
                                                    // Removing and inserting at the same index puts the
                                                    // renamed profile back in its place and makes the
                                                    // ListView build that row again.
                                                    folderItem.Profile_ListView.Items.RemoveAt(i);
                                                    folderItem.Profile_ListView.Items.Insert(i, profile);
                                                    // Removing the selected row drops the selection, so
                                                    // it is restored when this row holds the current
                                                    // profile.
                                                    if (profile.ProfileID == DataCenter.CurrentProfile.ProfileID)
                                                    {
                                                        folderItem.Profile_ListView.SelectedIndex = i;
                                                    }
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }

                EditProfile_Canvas.Visibility = Visibility.Hidden;

                // Resetting targetID to Guid.Empty makes a later Apply skip the rename until a new
                // target is set.
                targetID = Guid.Empty;
                targetProfile = "";
                // Persists all folders, including their profile lists, whether or not a profile
                // was renamed.
                FolderFileData.SaveAllFolder();
            }
            catch (Exception ex)
            {
                EX_Log.Print("EditProfile_ApplyButton_Click" + ex.ToString());
                EditProfile_Canvas.Visibility = Visibility.Hidden;
            }
        }
    }
}
