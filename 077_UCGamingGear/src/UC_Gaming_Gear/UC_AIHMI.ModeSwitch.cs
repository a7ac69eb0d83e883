/*
 * Handles a click on a mode button. With unsaved changes it only shows a prompt. Otherwise it
 * marks the clicked button selected, switches the header between the fixed-title layout of the
 * four preset modes and the editable-name layout of the six custom modes, and loads that mode's
 * profile. A localized caption is mapped to a fixed key that names a JSON file in the UserProfile
 * folder. If the file exists it fills user_Profile and its Show_Module list becomes feature
 * widgets in ListBoxItems; otherwise a default profile is built. The profile then goes to
 * Add_EZ_Mode_Module and its name to Set_Reg_String.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static UC_Gaming_Gear.DataCenter;

using CS_CommonAPI;

namespace UC_Gaming_Gear
{
    public partial class UC_AIHMI : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Runs in a fixed order: unsaved-change gate, selection tags, header layout,
        /// Default_Features_UI_Setup, duplicate-name handling, key mapping, then file load or
        /// default profile, then Add_EZ_Mode_Module and the registry write. Any exception stops the
        /// handler at that point and is only logged, so steps already taken stay applied. For
        /// example, the selection tags and header layout may already show the new mode while
        /// user_Profile still holds the previous one.
        /// </summary>
        private void Button_Mode_Click(object sender, RoutedEventArgs e)
        {
            // Counts how many favorite widgets the loaded profile creates, which decides whether
            // the add-favorite button stays available. It is first assigned inside the file-load
            // branch and only read there. The anonymous delegate below captures it, so increments
            // made inside the delegate are seen after the ForEach returns.
            int i_FavCount;
            // Everything below, including the widget building inside the ForEach delegates, runs
            // inside this try, so a failure anywhere ends the switch early and reaches the logging
            // catch at the bottom.
            try
			{
                // A sender that is not a Button gives null here, and the first member access on it
                // throws into the catch. Nothing is changed in that case.
                Button SenderButton = sender as Button;
				// While b_Saved is false, switching modes is refused: the current selection,
				// header and user_Profile are left exactly as they were.
				if (!b_Saved)
				{
                    // Shows the unsaved-changes overlay instead of switching.
                    Grid_NoSaved_PopView.Visibility = Visibility.Visible;
                    // Records the Name of the clicked button before returning, so the pending
                    // choice is not lost. No tag, layout or profile change happens on this path.
                    str_LastSelectItem = SenderButton.Name;
                    return;
				}
				// Only Button children of the mode panel are visited; other element types in the
				// panel keep whatever Tag they have.
				foreach (var item in StackPanel_Button_Mode.Children.OfType<Button>())
				{
					// Reference comparison. If the sender is not a child of this panel, every
					// button here ends up UnChecked.
					if (item == SenderButton)
					{
                        // Selection state is carried as a Tag string, not as a ToggleButton state,
                        // so exactly one button in the panel holds "Checked" after this loop when
                        // the sender is one of them.
                        item.Tag = "Checked";
					}
					else
					{
                        item.Tag = "UnChecked";
					}
				}
				// Chooses the header layout from the button's XAML Name. A Name matching none of
				// the ten cases leaves the header untouched and goes straight on to loading the
				// profile.
				switch (SenderButton.Name)
				{
					// Preset modes show a read-only title and a Reset button, and hide the
					// editable name box and Delete. The same four assignments repeat for the
					// Working, Meeting and Entertainment buttons below.
					case "Button_Mode_Gaming":
						TextBlock_ModeTitle.Visibility = Visibility.Visible;
						TBox_ModeName.Visibility = Visibility.Hidden;
						Button_Reset.Visibility = Visibility.Visible;
						Button_Delete.Visibility = Visibility.Hidden;
						// The title is the button's current caption, which for presets is the
						// localized string that is matched against resources further down.
						TextBlock_ModeTitle.Text = SenderButton.Content.ToString();
						break;
					// Same layout as the Gaming case.
					case "Button_Mode_Working":
						TextBlock_ModeTitle.Visibility = Visibility.Visible;
						TBox_ModeName.Visibility = Visibility.Hidden;
						Button_Reset.Visibility = Visibility.Visible;
						Button_Delete.Visibility = Visibility.Hidden;
						TextBlock_ModeTitle.Text = SenderButton.Content.ToString();
						break;
					// Same layout as the Gaming case.
					case "Button_Mode_Meeting":
						TextBlock_ModeTitle.Visibility = Visibility.Visible;
						TBox_ModeName.Visibility = Visibility.Hidden;
						Button_Reset.Visibility = Visibility.Visible;
						Button_Delete.Visibility = Visibility.Hidden;
						TextBlock_ModeTitle.Text = SenderButton.Content.ToString();
						break;
					// Same layout as the Gaming case.
					case "Button_Mode_Entertainment":
						TextBlock_ModeTitle.Visibility = Visibility.Visible;
						TBox_ModeName.Visibility = Visibility.Hidden;
						Button_Reset.Visibility = Visibility.Visible;
						Button_Delete.Visibility = Visibility.Hidden;
						TextBlock_ModeTitle.Text = SenderButton.Content.ToString();
						break;
					// Custom modes swap the layout: the name becomes editable in TBox_ModeName,
					// Delete replaces Reset, and the fixed title is hidden.
					case "Button_Mode_Customize_1":
						TextBlock_ModeTitle.Visibility = Visibility.Hidden;
						TBox_ModeName.Visibility = Visibility.Visible;
						Button_Reset.Visibility = Visibility.Hidden;
						Button_Delete.Visibility = Visibility.Visible;
						// Checks the six custom buttons in order. Whenever one of them is
						// Collapsed, it writes the clicked button's own Content into
						// TBox_ModeName. Several collapsed slots just write the same text again,
						// and none collapsed leaves the box text as it was. For example, with
						// slots 5 and 6 collapsed, both i=4 and i=5 assign the sender's caption.
						// Near the end of the handler the visible box is overwritten with
						// user_Profile.ProfileName anyway.
						for (int i = 0; i < 6; i++)
						{
							switch (i)
							{
								case 0:
									// The break inside the if leaves only the inner switch, not
									// the for loop, so every index from 0 to 5 is always examined.
									if (Button_Mode_Customize_1.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 1:
									if (Button_Mode_Customize_2.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 2:
									if (Button_Mode_Customize_3.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 3:
									if (Button_Mode_Customize_4.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 4:
									if (Button_Mode_Customize_5.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 5:
									if (Button_Mode_Customize_6.Visibility == Visibility.Collapsed)
									{
										// The last slot has no inner break; the switch's own break
										// below ends it the same way.
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
									}
									break;
							}
						}
						// Leaves the outer switch on the button Name.
						break;
					// Identical to the Customize_1 case: same layout changes and the same six-slot
					// check, which writes the sender's caption rather than anything tied to slot
					// 2.
					case "Button_Mode_Customize_2":
						TextBlock_ModeTitle.Visibility = Visibility.Hidden;
						TBox_ModeName.Visibility = Visibility.Visible;
						Button_Reset.Visibility = Visibility.Hidden;
						Button_Delete.Visibility = Visibility.Visible;
						// Same six-slot scan as above; only whether any slot is Collapsed matters,
						// not which one.
						for (int i = 0; i < 6; i++)
						{
							switch (i)
							{
								case 0:
									if (Button_Mode_Customize_1.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 1:
									if (Button_Mode_Customize_2.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 2:
									if (Button_Mode_Customize_3.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 3:
									if (Button_Mode_Customize_4.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 4:
									if (Button_Mode_Customize_5.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 5:
									if (Button_Mode_Customize_6.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
									}
									break;
							}
						}
						break;
					// Same layout and slot scan as the other custom cases.
					case "Button_Mode_Customize_3":
						TextBlock_ModeTitle.Visibility = Visibility.Hidden;
						TBox_ModeName.Visibility = Visibility.Visible;
						Button_Reset.Visibility = Visibility.Hidden;
						Button_Delete.Visibility = Visibility.Visible;
						// Same six-slot scan; the written text is always this sender's Content.
						for (int i = 0; i < 6; i++)
						{
							switch (i)
							{
								case 0:
									if (Button_Mode_Customize_1.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 1:
									if (Button_Mode_Customize_2.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 2:
									if (Button_Mode_Customize_3.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 3:
									if (Button_Mode_Customize_4.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 4:
									if (Button_Mode_Customize_5.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 5:
									if (Button_Mode_Customize_6.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
									}
									break;
							}
						}
						break;
					// Same layout and slot scan as the other custom cases.
					case "Button_Mode_Customize_4":
						TextBlock_ModeTitle.Visibility = Visibility.Hidden;
						TBox_ModeName.Visibility = Visibility.Visible;
						Button_Reset.Visibility = Visibility.Hidden;
						Button_Delete.Visibility = Visibility.Visible;
						for (int i = 0; i < 6; i++)
						{
							switch (i)
							{
								case 0:
									if (Button_Mode_Customize_1.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 1:
									if (Button_Mode_Customize_2.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 2:
									if (Button_Mode_Customize_3.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 3:
									if (Button_Mode_Customize_4.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 4:
									if (Button_Mode_Customize_5.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 5:
									if (Button_Mode_Customize_6.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
									}
									break;
							}
						}
						break;
					// Same layout and slot scan as the other custom cases.
					case "Button_Mode_Customize_5":
						TextBlock_ModeTitle.Visibility = Visibility.Hidden;
						TBox_ModeName.Visibility = Visibility.Visible;
						Button_Reset.Visibility = Visibility.Hidden;
						Button_Delete.Visibility = Visibility.Visible;
						for (int i = 0; i < 6; i++)
						{
							switch (i)
							{
								case 0:
									if (Button_Mode_Customize_1.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 1:
									if (Button_Mode_Customize_2.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 2:
									if (Button_Mode_Customize_3.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 3:
									if (Button_Mode_Customize_4.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 4:
									if (Button_Mode_Customize_5.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 5:
									if (Button_Mode_Customize_6.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
									}
									break;
							}
						}
						break;
					// Same layout and slot scan as the other custom cases.
					case "Button_Mode_Customize_6":
						TextBlock_ModeTitle.Visibility = Visibility.Hidden;
						TBox_ModeName.Visibility = Visibility.Visible;
						Button_Reset.Visibility = Visibility.Hidden;
						Button_Delete.Visibility = Visibility.Visible;
						// Same six-slot scan as the other custom cases.
						for (int i = 0; i < 6; i++)
						{
							switch (i)
							{
								case 0:
									if (Button_Mode_Customize_1.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 1:
									if (Button_Mode_Customize_2.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 2:
									if (Button_Mode_Customize_3.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 3:
									if (Button_Mode_Customize_4.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 4:
									if (Button_Mode_Customize_5.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
										break;
									}
									break;
								case 5:
									if (Button_Mode_Customize_6.Visibility == Visibility.Collapsed)
									{
										this.TBox_ModeName.Text = SenderButton.Content.ToString();
									}
									break;
							}
						}
						break;
				}

				// Called on every successful switch, after the header is set and before any
				// profile data is read, so whatever it prepares is in place before widgets are
				// added from the profile below.
				Default_Features_UI_Setup();
				// When is_Duplicate is set, the clicked button is renamed to the name held by the
				// profile that is still loaded, that is, the one from before this click. The file
				// key below is then derived from that name. The flag is cleared so this happens
				// only once.
				if (is_Duplicate)
				{
					SenderButton.Content = user_Profile.ProfileName;
					is_Duplicate = false;
				}

				// profileType is the file key. Preset modes use fixed English keys so their files
				// do not depend on the UI language; custom modes use their caption directly.
				string profileType = string.Empty;
				// Compares the caption with the localized resource string. TryFindResource returns
				// null for a missing key, and Equals(null) is false, so a missing resource simply
				// falls through to the next test. For example, a caption equal to the current
				// value of T_String_AI_HMI_Gaming maps to the key "Gaming" in every language.
				if (SenderButton.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_Gaming") as string))
				{
					profileType = "Gaming";
				}
				else if(SenderButton.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_Work") as string))
				{
                    // Key for the Work resource string; the file is named Working.txt, not
                    // Work.txt.
                    profileType = "Working";
				}
				else if(SenderButton.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_Meeting") as string))
				{
                    profileType = "Meeting";
				}
				else if (SenderButton.Content.ToString().Equals(this.TryFindResource("T_String_AI_HMI_Entertaiment") as string))
				{
                    // The resource key is spelled T_String_AI_HMI_Entertaiment, while the file key
                    // is "Entertainment".
                    profileType = "Entertainment";
				}
				else
				{
                    // Any other caption, such as a user-named custom mode, is used verbatim as the
                    // file name. For example, a caption "Mode A" is looked up as "Mode A.txt".
                    profileType = SenderButton.Content.ToString();
				}


				// The profile file is <PlatformInfo.Path_Root> plus a fixed relative folder ending
				// in UserProfile, then the key and ".txt". The existence of this file alone
				// decides between loading and building a default profile.
				if (File.Exists(PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + profileType + ".txt"))
				{
					// Despite its name, profilePath holds the file's full JSON text, not a path.
					string profilePath = C_File.GetFileContent(PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\UserProfile\" + profileType + ".txt");
					// An empty file skips deserialization, so user_Profile keeps the profile that
					// was loaded before this click, and the widgets below are built from it.
					if (profilePath != "")
					{
						// Replaces the shared user_Profile with the deserialized profile; every
						// later step of this handler and Add_EZ_Mode_Module uses this object.
						user_Profile = profilePath.JSONDeSerializer<ProfileViewModel>();
					}
					// Without a profile no widgets are built, and the favorite-button and hint
					// visibility below are not updated.
					if (user_Profile != null)
					{
                        // Reset per load so favorites from an earlier mode are not counted.
                        i_FavCount = 0;
                        // A profile without a Show_Module list adds no widgets, but the favorite
                        // and hint checks below still run, with a count of 0.
                        if (user_Profile.Show_Module != null)
                        {
                            // Widgets are appended in Show_Module order, so that list's order is
                            // the on-screen order in ListBoxItems. Each widget's Btn_Move gets the
                            // shared drag handler, and each Btn_Delete gets Btn_Delete_Click with
                            // a Tag that identifies the feature.
                            user_Profile.Show_Module.ForEach(delegate (string x)
                            {
                                // Module names are matched exactly and are case-sensitive; a name
                                // matching no case is skipped without error.
                                switch (x)
                                {
                                    case "TimeZone":
                                        {
                                            // Hides the palette button for this feature so it
                                            // cannot be added a second time while its widget is
                                            // shown.
                                            this.Button_AddFunction_TimeZoneDisplay.Visibility = Visibility.Collapsed;
                                            // A new widget is created on each load; earlier widget
                                            // instances are not reused by this code.
                                            UC_HMI_MainFunc_TimeZone uc_UC_HMI_MainFunc_TimeZone = new UC_HMI_MainFunc_TimeZone();
                                            // 16 units of bottom margin separate stacked widgets;
                                            // every widget built in this handler uses the same
                                            // spacing.
                                            uc_UC_HMI_MainFunc_TimeZone.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            // The widget title copies the palette button's
                                            // caption, so it follows the current language of that
                                            // button.
                                            uc_UC_HMI_MainFunc_TimeZone.tb_Feature_DisplayName.Text = this.Button_AddFunction_TimeZoneDisplay.Content.ToString();
                                            // The delete button carries the palette button's Tag,
                                            // which Btn_Delete_Click receives from its sender to
                                            // know which feature is being removed.
                                            uc_UC_HMI_MainFunc_TimeZone.Btn_Delete.Tag = this.Button_AddFunction_TimeZoneDisplay.Tag;
                                            // Subscribed once per newly created widget, so each
                                            // delete button has exactly one handler from here.
                                            uc_UC_HMI_MainFunc_TimeZone.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            // PreviewMouseLeftButtonDown is the tunneling event,
                                            // so Control_MouseLeftButtonDown sees the press before
                                            // the button itself handles it; this is the hook used
                                            // to start reordering.
                                            uc_UC_HMI_MainFunc_TimeZone.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_TimeZone);
                                            // Without a TimeZone_Contain list the clock entries
                                            // are not built and Btn_Add keeps its default
                                            // visibility.
                                            if (user_Profile.TimeZone_Contain != null)
                                            {
                                                user_Profile.TimeZone_Contain.ForEach(delegate (string TimeItem)
                                                {
                                                    UC_HMI_TimeZoneItem uc_UC_HMI_TimeZoneItem = new UC_HMI_TimeZoneItem();
                                                    // The first entry gets a 110 left margin and later
                                                    // ones 85, decided by the child count before
                                                    // insertion. If the panel starts with one child, the
                                                    // first entry sees Count 1 and later entries see 2,
                                                    // 3 and so on.
                                                    uc_UC_HMI_TimeZoneItem.Margin = uc_UC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Count == 1 ? new Thickness(110.0, 0.0, 0.0, 0.0) : new Thickness(85.0, 0.0, 0.0, 0.0);
                                                    // Passes whether this is the first entry, the second
                                                    // space-separated token of the stored string, and
                                                    // the whole string. For example, "A B C" yields "B".
                                                    // An entry without a space has no index 1 and
                                                    // throws, which ends the whole handler through the
                                                    // catch.
                                                    uc_UC_HMI_TimeZoneItem.DisplaySetting(uc_UC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Count == 1, TimeItem.Split(new char[] { ' ' })[1], TimeItem);
                                                    // i_Index is Count-1 read before the insert, so with
                                                    // one starting child the entries are numbered 0, 1,
                                                    // 2 and so on in list order.
                                                    uc_UC_HMI_TimeZoneItem.i_Index = uc_UC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Count - 1;
                                                    // Inserting at Count-1 puts each entry just before
                                                    // the panel's current last child, which therefore
                                                    // stays at the end. The panel must already hold at
                                                    // least one child, since an empty panel would give
                                                    // index -1.
                                                    uc_UC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Insert(uc_UC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Count - 1, uc_UC_HMI_TimeZoneItem);
                                                });
                                                // The count includes the trailing child. With one
                                                // such child, Btn_Add hides at five entries (5+1=6 >
                                                // 5) and stays visible at four (4+1=5, not > 5).
                                                if (uc_UC_HMI_MainFunc_TimeZone.SP_TimeZoneItems.Children.Count > 5)
                                                {
                                                    uc_UC_HMI_MainFunc_TimeZone.Btn_Add.Visibility = Visibility.Collapsed;
                                                }
                                                else
                                                {
                                                    uc_UC_HMI_MainFunc_TimeZone.Btn_Add.Visibility = Visibility.Visible;
                                                }
                                            }
                                            break;
                                        }
                                    case "HardwareMonitor":
                                        {
                                            // Hides the hardware-monitor palette button for as
                                            // long as this widget exists.
                                            this.Button_AddFunction_HWMonitor.Visibility = Visibility.Collapsed;
                                            // Stored in the field func_HW instead of a local so
                                            // other members of the control can reach the
                                            // hardware-monitor widget's checkboxes. A later load
                                            // overwrites the reference.
                                            func_HW = new UC_HMI_MainFunc_HWMonitor();
                                            func_HW.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            func_HW.tb_Feature_DisplayName.Text = this.Button_AddFunction_HWMonitor.Content.ToString();
                                            // Checked when the registry integer
                                            // SilentStormAnimation under the component's key is
                                            // zero or negative, and unchecked for any positive
                                            // value. It comes from the registry, not from the
                                            // profile, so it is the same for every mode.
                                            func_HW.CheckBox_Silentstorm.IsChecked = new bool?(C_Registry.GetKeyIntValue("Component\\Gaming Gear\\MEG_VisionX", "SilentStormAnimation") <= 0);
                                            func_HW.Btn_Delete.Tag = this.Button_AddFunction_HWMonitor.Tag;
                                            func_HW.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            func_HW.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(func_HW);
                                            // Clears these sensor checkboxes first, so that after
                                            // the loop below a box cleared here is checked only if
                                            // the profile names it.
                                            func_HW.CB_CPU_Temp.IsChecked = new bool?(false);
                                            func_HW.CB_CPU_Usage.IsChecked = new bool?(false);
                                            func_HW.CB_GPU_Freq.IsChecked = new bool?(false);
                                            func_HW.CB_GPU_Temp.IsChecked = new bool?(false);
                                            func_HW.CB_GPU_Usage.IsChecked = new bool?(false);
                                            func_HW.CB_NPU_Freq.IsChecked = new bool?(false);
                                            func_HW.CB_NPU_Usage.IsChecked = new bool?(false);
                                            func_HW.CB_CPU_Fan.IsChecked = new bool?(false);
                                            func_HW.CB_PUMP_Fan.IsChecked = new bool?(false);
                                            func_HW.CB_GPU_Fan.IsChecked = new bool?(false);
                                            func_HW.CB_SystemFan_1.IsChecked = new bool?(false);
                                            func_HW.CB_SystemFan_2.IsChecked = new bool?(false);
                                            func_HW.CB_SystemFan_3.IsChecked = new bool?(false);
                                            func_HW.CB_Memory_Usage.IsChecked = new bool?(false);
                                            func_HW.CB_FPS.IsChecked = new bool?(false);
                                            // Every entry of user_Profile.HardwardMonitor is
                                            // applied. A null list throws here and the catch ends
                                            // the handler.
                                            for (int i = 0; i < user_Profile.HardwardMonitor.Count; i++)
                                            {
                                                // Exact, case-sensitive names select a checkbox;
                                                // unknown names are ignored, and a repeated name
                                                // just sets the same box to true again.
                                                switch (user_Profile.HardwardMonitor[i])
                                                {
                                                    case "CPU_Freq":
                                                        func_HW.CB_CPU_Freq.IsChecked = new bool?(true);
                                                        break;
                                                    case "CPU_Temp":
                                                        func_HW.CB_CPU_Temp.IsChecked = new bool?(true);
                                                        break;
                                                    case "CPU_Usage":
                                                        func_HW.CB_CPU_Usage.IsChecked = new bool?(true);
                                                        break;
                                                    case "GPU_Freq":
                                                        func_HW.CB_GPU_Freq.IsChecked = new bool?(true);
                                                        break;
                                                    case "GPU_Temp":
                                                        func_HW.CB_GPU_Temp.IsChecked = new bool?(true);
                                                        break;
                                                    case "GPU_Usage":
                                                        func_HW.CB_GPU_Usage.IsChecked = new bool?(true);
                                                        break;
                                                    case "NPU_Freq":
                                                        func_HW.CB_NPU_Freq.IsChecked = new bool?(true);
                                                        break;
                                                    case "NPU_Usage":
                                                        func_HW.CB_NPU_Usage.IsChecked = new bool?(true);
                                                        break;
                                                    case "CPU_Fan":
                                                        func_HW.CB_CPU_Fan.IsChecked = new bool?(true);
                                                        break;
                                                    case "PUMP_Fan":
                                                        func_HW.CB_PUMP_Fan.IsChecked = new bool?(true);
                                                        break;
                                                    case "GPU_Fan":
                                                        func_HW.CB_GPU_Fan.IsChecked = new bool?(true);
                                                        break;
                                                    case "SystemFan_1":
                                                        func_HW.CB_SystemFan_1.IsChecked = new bool?(true);
                                                        break;
                                                    case "SystemFan_2":
                                                        func_HW.CB_SystemFan_2.IsChecked = new bool?(true);
                                                        break;
                                                    case "SystemFan_3":
                                                        func_HW.CB_SystemFan_3.IsChecked = new bool?(true);
                                                        break;
                                                    case "Memory_Usage":
                                                        func_HW.CB_Memory_Usage.IsChecked = new bool?(true);
                                                        break;
                                                    case "FPS":
                                                        func_HW.CB_FPS.IsChecked = new bool?(true);
                                                        break;
                                                }
                                            }
                                            break;
                                        }
                                    case "My Favorite-1":
                                        {
                                            // Each of the five favorite slots gets its own widget;
                                            // unlike the other features, no palette button is
                                            // hidden per slot.
                                            UC_HMI_MainFunc_Favorite uc_UC_HMI_MainFunc_Favorite = new UC_HMI_MainFunc_Favorite();
                                            uc_UC_HMI_MainFunc_Favorite.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            // The title is the localized favorite label plus the
                                            // slot suffix. If the resource is missing, the null
                                            // string concatenates to just "-1".
                                            uc_UC_HMI_MainFunc_Favorite.tb_Feature_DisplayName.Text = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-1";
                                            // The delete Tag is the fixed English module name, the
                                            // same string used in Show_Module, not the localized
                                            // title.
                                            uc_UC_HMI_MainFunc_Favorite.Btn_Delete.Tag = "My Favorite-1";
                                            uc_UC_HMI_MainFunc_Favorite.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            uc_UC_HMI_MainFunc_Favorite.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Favorite);
                                            if (user_Profile.Favorite_1 != null)
                                            {
                                                user_Profile.Favorite_1.ForEach(delegate (string app)
                                                {
                                                    // Each stored entry is passed unchanged to
                                                    // Add_AppShorcut, in list order.
                                                    uc_UC_HMI_MainFunc_Favorite.Add_AppShorcut(app);
                                                });
                                            }
                                            // Each favorite case adds one to the count that
                                            // controls the add-favorite button below.
                                            i_FavCount++;
                                            break;
                                        }
                                    case "My Favorite-2":
                                        {
                                            // Same construction as slot 1, with suffix -2 and list
                                            // Favorite_2.
                                            UC_HMI_MainFunc_Favorite uc_UC_HMI_MainFunc_Favorite2 = new UC_HMI_MainFunc_Favorite();
                                            uc_UC_HMI_MainFunc_Favorite2.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            uc_UC_HMI_MainFunc_Favorite2.tb_Feature_DisplayName.Text = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-2";
                                            uc_UC_HMI_MainFunc_Favorite2.Btn_Delete.Tag = "My Favorite-2";
                                            uc_UC_HMI_MainFunc_Favorite2.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            uc_UC_HMI_MainFunc_Favorite2.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Favorite2);
                                            if (user_Profile.Favorite_2 != null)
                                            {
                                                user_Profile.Favorite_2.ForEach(delegate (string app)
                                                {
                                                    uc_UC_HMI_MainFunc_Favorite2.Add_AppShorcut(app);
                                                });
                                            }
                                            i_FavCount++;
                                            break;
                                        }
                                    case "My Favorite-3":
                                        {
                                            // Same construction as slot 1, with suffix -3 and list
                                            // Favorite_3.
                                            UC_HMI_MainFunc_Favorite uc_UC_HMI_MainFunc_Favorite3 = new UC_HMI_MainFunc_Favorite();
                                            uc_UC_HMI_MainFunc_Favorite3.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            uc_UC_HMI_MainFunc_Favorite3.tb_Feature_DisplayName.Text = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-3";
                                            uc_UC_HMI_MainFunc_Favorite3.Btn_Delete.Tag = "My Favorite-3";
                                            uc_UC_HMI_MainFunc_Favorite3.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            uc_UC_HMI_MainFunc_Favorite3.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Favorite3);
                                            if (user_Profile.Favorite_3 != null)
                                            {
                                                user_Profile.Favorite_3.ForEach(delegate (string app)
                                                {
                                                    uc_UC_HMI_MainFunc_Favorite3.Add_AppShorcut(app);
                                                });
                                            }
                                            i_FavCount++;
                                            break;
                                        }
                                    case "My Favorite-4":
                                        {
                                            // Same construction as slot 1, with suffix -4 and list
                                            // Favorite_4.
                                            UC_HMI_MainFunc_Favorite uc_UC_HMI_MainFunc_Favorite4 = new UC_HMI_MainFunc_Favorite();
                                            uc_UC_HMI_MainFunc_Favorite4.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            uc_UC_HMI_MainFunc_Favorite4.tb_Feature_DisplayName.Text = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-4";
                                            uc_UC_HMI_MainFunc_Favorite4.Btn_Delete.Tag = "My Favorite-4";
                                            uc_UC_HMI_MainFunc_Favorite4.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            uc_UC_HMI_MainFunc_Favorite4.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Favorite4);
                                            if (user_Profile.Favorite_4 != null)
                                            {
                                                user_Profile.Favorite_4.ForEach(delegate (string app)
                                                {
                                                    uc_UC_HMI_MainFunc_Favorite4.Add_AppShorcut(app);
                                                });
                                            }
                                            i_FavCount++;
                                            break;
                                        }
                                    case "My Favorite-5":
                                        {
                                            // Same construction as slot 1, with suffix -5 and list
                                            // Favorite_5.
                                            UC_HMI_MainFunc_Favorite uc_UC_HMI_MainFunc_Favorite5 = new UC_HMI_MainFunc_Favorite();
                                            uc_UC_HMI_MainFunc_Favorite5.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            uc_UC_HMI_MainFunc_Favorite5.tb_Feature_DisplayName.Text = (this.TryFindResource("T_String_AI_HMI_Favorite") as string) + "-5";
                                            uc_UC_HMI_MainFunc_Favorite5.Btn_Delete.Tag = "My Favorite-5";
                                            uc_UC_HMI_MainFunc_Favorite5.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            uc_UC_HMI_MainFunc_Favorite5.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Favorite5);
                                            if (user_Profile.Favorite_5 != null)
                                            {
                                                user_Profile.Favorite_5.ForEach(delegate (string app)
                                                {
                                                    uc_UC_HMI_MainFunc_Favorite5.Add_AppShorcut(app);
                                                });
                                            }
                                            i_FavCount++;
                                            break;
                                        }
                                    case "Weather":
                                        {
                                            // Same pattern as the time-zone case, but the weather
                                            // widget takes no data from the profile here.
                                            this.Button_AddFunction_WeatherForecast.Visibility = Visibility.Collapsed;
                                            UC_HMI_MainFunc_Weather uc_UC_HMI_MainFunc_Weather = new UC_HMI_MainFunc_Weather();
                                            uc_UC_HMI_MainFunc_Weather.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                            uc_UC_HMI_MainFunc_Weather.tb_Feature_DisplayName.Text = this.Button_AddFunction_WeatherForecast.Content.ToString();
                                            uc_UC_HMI_MainFunc_Weather.Btn_Delete.Tag = this.Button_AddFunction_WeatherForecast.Tag;
                                            uc_UC_HMI_MainFunc_Weather.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                            uc_UC_HMI_MainFunc_Weather.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                            this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Weather);
                                            break;
                                        }
                                    case "UserScenario":
                                        // The remaining features share one lookup: find the first
                                        // Button in the palette whose Tag string equals the module
                                        // name and is still Visible, hide it, and build a generic
                                        // widget from its caption and Tag. Non-Button children are
                                        // skipped.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                // Requiring Visible means a feature already added,
                                                // whose palette button is Collapsed, is not matched
                                                // again, so a name repeated in Show_Module yields
                                                // only one widget. A feature with no matching
                                                // visible button adds nothing.
                                                if (button.Tag.ToString().Equals("UserScenario") && button.Visibility == Visibility.Visible)
                                                {
                                                    // Collapsing the palette button keeps the palette in
                                                    // step with the list: a feature appears either as a
                                                    // button or as a widget, not both.
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    // The widget's delete Tag is the palette button's
                                                    // Tag, which equals the module name matched above.
                                                    uc_UC_HMI_MainFunc.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc);
                                                    // Leaves the for loop after the first match, so at
                                                    // most one widget is made per Show_Module entry.
                                                    break;
                                                }
                                            }
                                        }
                                        // Ends this module case.
                                        break;
                                    case "AIEngine":
                                        // Same palette lookup as above, for the AIEngine tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("AIEngine") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc2 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc2.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc2.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc2.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc2.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc2.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc2);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "MysticLight":
                                        // Same palette lookup as above, for this tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("MysticLight") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc3 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc3.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc3.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc3.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc3.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc3.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc3);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "SystemDiagnosis":
                                        // Same palette lookup as above, for the SystemDiagnosis
                                        // tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("SystemDiagnosis") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc4 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc4.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc4.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc4.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc4.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc4.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc4);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "OSDControl":
                                        // Same palette lookup as above, for the OSDControl tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("OSDControl") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc5 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc5.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc5.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc5.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc5.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc5.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc5);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "AudioControl":
                                        // Same palette lookup as above, for the AudioControl tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("AudioControl") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc_Audio = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc_Audio.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc_Audio.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc_Audio.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc_Audio.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc_Audio.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc_Audio);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "MediaPlayer":
                                        // Same palette lookup as above, for the MediaPlayer tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("MediaPlayer") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc6 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc6.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc6.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc6.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc6.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc6.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc6);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "BTWiFi":
                                        // Same palette lookup as above, for the BTWiFi tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("BTWiFi") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc7 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc7.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc7.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc7.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc7.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc7.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc7);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "AIZone":
                                        // Same palette lookup as above, for the AIZone tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("AIZone") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc8 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc8.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc8.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc8.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc8.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc8.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc8);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "AIAssistant":
                                        // Same palette lookup as above, for the AIAssistant tag.
                                        for (int i = 0; i < this.WrapPanel_Button_AddFunction.Children.Count; i++)
                                        {
                                            if (this.WrapPanel_Button_AddFunction.Children[i] is Button)
                                            {
                                                Button button = this.WrapPanel_Button_AddFunction.Children[i] as Button;
                                                if (button.Tag.ToString().Equals("AIAssistant") && button.Visibility == Visibility.Visible)
                                                {
                                                    button.Visibility = Visibility.Collapsed;
                                                    UC_HMI_MainFunc uc_UC_HMI_MainFunc9 = new UC_HMI_MainFunc();
                                                    uc_UC_HMI_MainFunc9.Margin = new Thickness(0.0, 0.0, 0.0, 16.0);
                                                    uc_UC_HMI_MainFunc9.tb_Feature_DisplayName.Text = button.Content.ToString();
                                                    uc_UC_HMI_MainFunc9.Btn_Delete.Tag = button.Tag;
                                                    uc_UC_HMI_MainFunc9.Btn_Delete.Click += new RoutedEventHandler(this.Btn_Delete_Click);
                                                    uc_UC_HMI_MainFunc9.Btn_Move.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Control_MouseLeftButtonDown);
                                                    this.ListBoxItems.Items.Add(uc_UC_HMI_MainFunc9);
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                }
                            });
                        }

                        // Five favorite slots exist, so the add button hides only when all five
                        // were created (5 > 4). With four or fewer it is shown. For example,
                        // Show_Module holding My Favorite-1 and My Favorite-3 gives a count of 2,
                        // so the button stays visible.
                        if (i_FavCount > 4)
                        {
                            Button_AddFunction_MyFavorite.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Button_AddFunction_MyFavorite.Visibility = Visibility.Visible;
                        }

                        // The "add a function" hint shows only while ListBoxItems is empty. The
                        // check covers every item in the list at this point, not only those added
                        // in this call.
                        if (ListBoxItems.Items.Count > 0)
                        {
                            Grid_AddFunctionHint.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            Grid_AddFunctionHint.Visibility = Visibility.Visible;
                        }
					}
				}
				else
				{
					// With no file for this key, a fresh profile is built in memory and named
					// after the clicked button's caption. No Show_Module is set, so no widgets are
					// added on this path.
					user_Profile = new ProfileViewModel();
					user_Profile.ProfileName = SenderButton.Content.ToString();
					// Default wallpaper is a video file under the application's Wallpaper folder
					// beneath PlatformInfo.Path_Root.
					user_Profile.WallPaperPath = PlatformInfo.Path_Root + @"Gaming Gear\MEG_VisionX\Wallpaper\dynamic_bg.mp4";
					// In WPF's #AARRGGBB form these are black at different opacities: the main
					// background is opaque, while the center and outside use alpha values 0x50 and
					// 0x80 and are partly transparent.
					user_Profile.BG_Color_Main = "#FF000000";
					user_Profile.BG_Color_Center = "#50000000";
					user_Profile.BG_Color_Outside = "#80000000";
					// Opaque white, in the same eight-digit form as the backgrounds.
					user_Profile.Main_Color = "#FFFFFFFF";
                    // These two use the six-digit #RRGGBB form, which WPF reads as fully opaque.
                    user_Profile.Primary_Color = "#F5EBD5";
                    user_Profile.Secondary_Color = "#E6CE9F";
                    // Empty lists instead of null, so code that enumerates the favorites of a new
                    // profile has something to iterate.
                    user_Profile.Favorite_1 = new List<string>();
					user_Profile.Favorite_2 = new List<string>();
					user_Profile.Favorite_3 = new List<string>();
					user_Profile.Favorite_4 = new List<string>();
					user_Profile.Favorite_5 = new List<string>();
					// The Temp_* color lists also start empty.
					user_Profile.Temp_BG_Color = new List<string>();
					user_Profile.Temp_Main_Color = new List<string>();
                    user_Profile.Temp_Primary_Color = new List<string>();
                    user_Profile.Temp_Secondary_Color = new List<string>();
                    // Default placements for the left, right and bottom areas; these are module
                    // names of the same kind used in Show_Module, and they reach
                    // Add_EZ_Mode_Module below.
                    user_Profile.Left_Module = "MediaPlayer";
					user_Profile.Right_Module = "MysticLight";
					user_Profile.Bottom_Module = "My Favorite-1";
				}

				// Receives whichever profile this call ended up with: freshly deserialized,
				// freshly built, or the previous one left in place by an empty file.
				Add_EZ_Mode_Module(user_Profile);
				// Only custom modes have the name box visible. This overwrites the caption written
				// during the slot scan with the profile's stored ProfileName, which may differ
				// from the button caption.
				if (TBox_ModeName.Visibility == Visibility.Visible)
				{
					TBox_ModeName.Text = user_Profile.ProfileName;
				}
				// Stores the active profile's name under UC_LastSelectProfile through
				// Set_Reg_String, so the last selection is kept outside this control.
				Set_Reg_String("UC_LastSelectProfile", user_Profile.ProfileName);
			}
			catch(Exception ex)
			{
                // Logs "<source file name> <method name> Error : <exception text>".
                // StackTrace(true) frame 0 is this method; its file name comes from debug symbols
                // and can be empty without them. The exception is swallowed, so the click just
                // ends with whatever was applied before the failure.
                _MainWindow.WriteLog(System.IO.Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
		}
    }
}
