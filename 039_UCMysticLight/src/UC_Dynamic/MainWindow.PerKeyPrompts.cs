/*
 * Handles the buttons of the per-key page's pop-ups that ask whether to save before leaving and
 * whether to leave all-sync, and also locks the UI and drags the window. The DataCenter
 * bModified_PerKey_* flags record which navigation was interrupted. Cancel clears all of them and
 * restores the previous tab and profile. Discard reverts edits through PerKey_Button_Cancel_Click
 * and then resumes the interrupted navigation, which is queued with Dispatcher.BeginInvoke so it
 * runs after the current handler returns. PerKey_UI_Lock sets the modified state that these
 * pop-ups later resolve.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
public partial class MainWindow : UserControl
{
/// <summary>
/// Keeps the user on the page: every pending-navigation flag is cleared and the chosen tab and
/// profile are reset to the current ones, so no later handler resumes the navigation.
/// </summary>
private void Button_PerKey_PopMessage_IsSaveValue_Cancel_Click(object sender, RoutedEventArgs e)
{
DataCenter.bModified_PerKey_Exit = false;
DataCenter.bModified_PerKey_Close = false;
DataCenter.bModified_PerKey_OtherFeature = false;
DataCenter.bModified_PerKey_AllSync = false;
DataCenter.bModified_PerKey_Tbtn = false;
DataCenter.bModified_PerKey_Profile = false;
this.IsStackBtn = true;
this.AllSync.IsChecked = false;
this.IsStackBtn = false;
this.ChosenTbtn = this.CurrentTbtn;
this.PerKey_Profile_Chosen = this.CurrentProfileIndex;
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_LockUI_ML);
}
/// <summary>
/// Flags are tested in a fixed order: exit, close, other feature, profile, all-sync, then tab. Only
/// the first one that is set is acted on, and any later flags stay set.
/// </summary>
private void Button_PerKey_PopMessage_IsSaveValue_Discard_Click(object sender, RoutedEventArgs e)
{
if (DataCenter.bModified_PerKey_Exit)
{
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
// A worker thread waits 100 ms after the revert, then the UI thread clears the flag and sends the
// unlock commands. The exit branch also sends an exit-specific unlock.
Task.Factory.StartNew(delegate() {
try
{
Thread.Sleep(100);
Application.Current.Dispatcher.BeginInvoke((Action) delegate () {
DataCenter.bModified_PerKey_Exit = false;
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_Exit);
});
}
catch
{
}
});
}
else if (DataCenter.bModified_PerKey_Close)
{
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
Task.Factory.StartNew(delegate() {
try
{
Thread.Sleep(100);
Application.Current.Dispatcher.BeginInvoke((Action) delegate () {
DataCenter.bModified_PerKey_Close = false;
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_Close);
});
}
catch
{
}
});
}
else if (DataCenter.bModified_PerKey_OtherFeature)
{
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
Task.Factory.StartNew(delegate() {
try
{
Application.Current.Dispatcher.BeginInvoke((Action) delegate () {
DataCenter.bModified_PerKey_OtherFeature = false;
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI_ML);
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_UnLockUI);
});
}
catch
{
}
});
}
else if (DataCenter.bModified_PerKey_Profile)
{
// Looks for the profile radio button whose Uid equals the chosen profile index. If no button
// matches, nothing is reverted and the pop-up stays visible.
using (IEnumerator<RadioButton> enumerator = this.StackPanel_ProfileLine.Children.OfType<RadioButton>().GetEnumerator())
{
while (enumerator.MoveNext())
{
RadioButton radioButton = enumerator.Current;
if (radioButton.Uid == this.PerKey_Profile_Chosen.ToString())
{
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
Thread.Sleep(100);
try
{
Application.Current.Dispatcher.BeginInvoke((Action) delegate () {
// bModified_PerKey is cleared before the button is checked, so the switch to the chosen profile
// happens with the page no longer marked modified.
DataCenter.bModified_PerKey = false;
radioButton.IsChecked = true;
});
return;
}
catch
{
return;
}
}
}
}
}
else if (DataCenter.bModified_PerKey_AllSync)
{
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
// With one part item or none, both flags are dropped and the method returns without reverting or
// calling AllSync_Checked.
if (MainData.List_PartItem.Count <= 1)
{
DataCenter.bModified_PerKey_AllSync = false;
DataCenter.bModified_PerKey_Tbtn = false;
return;
}
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
Thread.Sleep(100);
try
{
Application.Current.Dispatcher.BeginInvoke((Action) delegate () {
DataCenter.bModified_PerKey_AllSync = false;
if (DataCenter.bModified_PerKey_Tbtn)
{
DataCenter.bModified_PerKey_Tbtn = false;
}
AllSync_Checked(this.AllSync, null);
});
}
catch
{
}
}
else
{
if (!DataCenter.bModified_PerKey_Tbtn)
{
return;
}
this.Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Hidden;
DataCenter.bModified_PerKey = false;
string mainDevice = MainData.List_PartItem[MainData.main_window.CurrentPartIndex].MainDevice;
// For these two MainDevice values the edits are reverted but no tab switch follows.
if (mainDevice == "VID_0DB0&PID_0D51" || mainDevice == "VID_0DB0&PID_0D5B")
{
DataCenter.bModified_PerKey_Tbtn = false;
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
Thread.Sleep(100);
}
else
{
// The chosen tab's Tag is split on '|' and its second field is matched against MainDevice. For
// example, the tag "x|ABC" looks for a part with MainDevice "ABC". If no part has it, only the tab
// flag is cleared.
if (MainData.List_PartItem.FindIndex((PartItem x) => x.MainDevice == this.ChosenTbtn.Tag.ToString().Split(new char[] { '|' })[1]) < 0)
{
DataCenter.bModified_PerKey_Tbtn = false;
return;
}
PerKey_Button_Cancel_Click(this.PerKey_Button_Cancel, null);
Thread.Sleep(100);
try
{
Application.Current.Dispatcher.BeginInvoke((Action) delegate () {
DataCenter.bModified_PerKey_Tbtn = false;
stack_button_Click(this.ChosenTbtn, null);
});
}
catch
{
}
}
}
}
private void Button_PerKey_PopMessage_IfLeaveAllSync_No_Click(object sender, RoutedEventArgs e) => this.Border_PopWindow_CheckifLeaveAllSync.Visibility = Visibility.Hidden;
/// <summary>
/// Shows the loading animation, writes "0" to PerKey_AllSync under LED in the registry and sets
/// bleaveallsync before switching to the chosen tab.
/// </summary>
private void Button_PerKey_PopMessage_IfLeaveAllSync_Yes_Click(object sender, RoutedEventArgs e)
{
this.Canvas_Loading.Visibility = Visibility.Visible;
this.story.Begin();
MainData.SetRegKey("LED", "PerKey_AllSync", "0", RegistryValueKind.String);
Thread.Sleep(100);
this.bleaveallsync = true;
this.Border_PopWindow_CheckifLeaveAllSync.Visibility = Visibility.Hidden;
stack_button_Click(this.ChosenTbtn, null);
}

/// <summary>
/// Marks the page modified, asks the main UI to lock, and enables Apply and Cancel so the edits can
/// be committed or reverted.
/// </summary>
public void PerKey_UI_Lock()
{
DataCenter.bModified_PerKey = true;
DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_MysticLight_LockUI);
this.Button_Apply.IsEnabled = true;
this.PerKey_Button_Cancel.IsEnabled = true;
}
private void ThumbTop_Move(object sender, MouseButtonEventArgs e) => Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
}
}
