/*
 * Builds and drives a 26-zone lighting panel, with a basic mode that picks one effect style for
 * the whole device and a customize mode where the user selects zones on a drawn layout and gives
 * each its own style. Style buttons are created from the current part's style list, and clicking
 * one rebuilds the settings controls on the main window and can push the effect. In customize
 * mode, mouse handlers on the selection canvas keep three parallel collections in step: the zone
 * paths, their selection outlines and DataCenter.CurrentList_Cust_KeySetting, all indexed by zone.
 * The handlers run in a fixed order: mouse down starts a drag or a magic-wand pick, mouse move
 * extends the drag or shows a hover mask, and mouse up (or leaving the canvas mid-drag) copies the
 * current custom style into the selected zones. Set_Device_Light publishes the effect by
 * serializing the current profile and writing it, plus a command, into registry values under
 * "LED".
 */
namespace UC_Mystic_Light.Animation_3rd
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using System.Windows.Media.Animation;
	using System.Windows.Media.Effects;
	using Path = System.IO.Path;

	public partial class UC_Panel_26Zone : UserControl
	{
		/// <summary>
		/// Zone outlines, indexed in step with List_26Zone_Selected_Rect and
		/// DataCenter.CurrentList_Cust_KeySetting: index i in all three is the same zone. The
		/// selection loops index all three with one i, bounded by either this list's count or the
		/// key-setting count, so the lists must be at least as long as each other. Hit tests treat
		/// each path's Margin.Left/Top plus Width/Height as its bounding box.
		/// </summary>
		public List<System.Windows.Shapes.Path> List_26Zone_Path = new List<System.Windows.Shapes.Path>();
		/// <summary>
		/// Per-zone selection outline. StrokeThickness 3 marks a selected zone and 0 an unselected
		/// one, matching isKeySelected on the same index.
		/// </summary>
		public List<Rectangle> List_26Zone_Selected_Rect = new List<Rectangle>();
		/// <summary>
		/// Drag anchor in PerKey_LayoutRoot_US coordinates. It is set on mouse down, and also on
		/// every mouse move while no drag is active.
		/// </summary>
		private Point Point_Key_Start;
		/// <summary>
		/// Moving corner of the drag rectangle, in the same coordinates as Point_Key_Start.
		/// </summary>
		private Point Point_Key_End;
		/// <summary>
		/// Rubber-band rectangle on Canvas_PerKey_SelectScope. DrawSelectBorder creates it on first
		/// use, and mouse up removes it and sets it back to null so the next gesture adds a new
		/// one.
		/// </summary>
		private Border Border_SelectedArea;
		/// <summary>
		/// True only while a select-tool drag is running. Mouse down in select mode sets it, and
		/// mouse up clears it, as does a Ctrl-click on a zone that is already selected. MouseMove
		/// uses it to choose between drag and hover, and mouse up uses it to decide whether to
		/// commit the selection.
		/// </summary>
		private bool bPerKey_LB_Pressed;

		public UC_Panel_26Zone()
		{
			// Named elements such as WrapPanel_Button_Style only exist after InitializeComponent,
			// so this must come first.
			this.InitializeComponent();
			// Insert code required on object creation below this point.
			WrapPanel_Button_Style.Children.Clear();
			// Marks this panel's device as the current main device before any style button can act
			// on DataCenter state.
			DataCenter.CurrentMainDeviceName = Class_26Zone.DeviceID;
			// With no current part item, no style buttons are created and the panel stays empty.
			if (DataCenter.CurrentPartItem != null)
			{
				for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; ++i)
				{
					// Each style value goes through its string form and back into EnumStyle.
					// Enum.Parse throws if that text is not a member name or number, and the
					// constructor has no try block, so such a failure escapes to whoever creates
					// the control.
					Button_Style newStyle = new Button_Style((EnumStyle)Enum.Parse(typeof(EnumStyle), DataCenter.CurrentPartItem.Style[i].ToString()));
					// Every generated button shares one handler, which tells the buttons apart by
					// sender.
					newStyle.Click += new RoutedEventHandler(Button_Style_Click);
					WrapPanel_Button_Style.Children.Add(newStyle);
				}
			}
		}

		/// <summary>
		/// Restores the panel after profile data is available: reapplies the stored style, then
		/// decides whether to push the effect and whether Apply/Cancel stay enabled.
		/// </summary>
		public void PerKey_UI_Loaded()
		{
			// BeginInvoke only queues the work on the UI dispatcher, so this method returns before
			// any of the body runs.
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				// Only profile indexes 1 to 3 are handled. For example, 0 or 4 leaves the panel
				// untouched.
				if (DataCenter.CurrentProfileIndex < 1 || DataCenter.CurrentProfileIndex > 3) //特效未讀取
				{
					return;
				}
				// Profile lists are reset before the stored style is looked up and reapplied.
				Class_26Zone.List_Profile_Init();
				foreach (Button_Style button in WrapPanel_Button_Style.Children.OfType<Button_Style>())
				{
					// Only the first button whose style equals DataCenter.CurrentStyle is clicked.
					if (button.EnumStyle_Button == DataCenter.CurrentStyle)
					{
						// Passing null for the event args is fine because Button_Style_Click never
						// reads them. That handler only calls Set_Device_Light when the button has
						// focus, so this synthetic click mainly rebuilds the settings controls.
						Button_Style_Click(button, null);
						break;
					}
				}
				//檢查語音開關
				if (MainData.GetRegKey("LED", "VoiceMLSwitch") == "True")
				{
					// With the registry voice switch on, no effect is pushed here and both buttons
					// are simply disabled.
					MainData.main_window.Button_Apply.IsEnabled = false;
					MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
				}
				else
				{
					//檢查AI智能引擎
					if (MainData.main_window.Check_AIEngine_Status())
					{
						// When the AI engine check returns true, the method stops here: nothing is
						// sent to the device and the Apply/Cancel state is left as it was.
						return;
					}
					// The current profile is pushed to the device before the saved index is
					// compared.
					Set_Device_Light();
					//檢查是否為未修改狀態
					Class_INI INI_LastPer = new Class_INI("ProfileInfo.cfg");
					// "-1" is the fallback when no index is stored. For example, current index 2
					// with a stored "1" locks the UI, while a stored "2" or a missing value ("-1")
					// disables Apply and Cancel instead.
					if ((DataCenter.CurrentProfileIndex.ToString() != INI_LastPer.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1"))
						&& (INI_LastPer.IniReadValue("CurrentProfileIndex_PerKey", "Index", "-1") != "-1"))
					{
						// Used here when the loaded profile differs from the index saved in
						// ProfileInfo.cfg.
						DataCenter.ML_LockUI();
					}
					else
					{
						MainData.main_window.Button_Apply.IsEnabled = false;
						MainData.main_window.PerKey_Button_Cancel.IsEnabled = false;
					}
				}
			}));
		}

		/// <summary>
		/// Rebuilds the basic (whole-device) settings controls for DataCenter.CurrentStyle. The
		/// first block resets every optional control to its default visibility, and the switch then
		/// turns on only what that style uses.
		/// </summary>
		public void LoadUI_StyleSetting()
		{
			try
			{
				// Basic grid shown, advanced grid hidden. LoadUI_StyleSetting_Customized flips
				// these same controls the other way.
				MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Visible;
				MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Collapsed;
				MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Visible;
				MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Collapsed;
				MainData.main_window.tbxLEDStyle.Visibility = Visibility.Collapsed;
				MainData.main_window.ComboBox_Style.Visibility = Visibility.Collapsed;
				MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Collapsed;
				MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Visible;
				MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Collapsed;
				// This margin is restored here because the customized loader also assigns the same
				// checkbox's margin.
				MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
				MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Collapsed;
				MainData.main_window.Grid_Direction.Visibility = Visibility.Collapsed;
				MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Collapsed;
				MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Collapsed;
				MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Collapsed;
				MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Collapsed;
				MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;
				WrapPanel_Button_Style.Visibility = Visibility.Visible;
				// Both colour panels are cleared because the same checkbox and image controls are
				// placed into one or the other. A WPF element can have only one parent, so adding
				// a control still held by the other panel would throw.
				MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
				MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();
				// Both RGB mode radio buttons start unchecked. The loop after the switch checks
				// the one that applies.
				MainData.main_window.RadioButton_ColorSetting_Checkbox1.IsChecked = false;
				MainData.main_window.RadioButton_ColorSetting_Checkbox2.IsChecked = false;
				scrollViewer_PerKey_Basic.Visibility = Visibility.Visible;
				Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Collapsed;

				// A style with no case here, or a value outside those listed, keeps only the reset
				// state above.
				switch (DataCenter.CurrentStyle)
				{
					// Off shows no colour controls at all.
					case EnumStyle.Off:
						{
							MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
						}
						break;
					case EnumStyle.Steady:
						{
							// Children go in this order: mode radio 1, rainbow image, mode radio
							// 2, then one checkbox per colour slot. Steady has a single slot.
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							// A checkbox's Uid is its 1-based slot number. Uid "2" matches i = 1
							// and takes Color[1]. A Uid that is not numeric makes Convert.ToInt32
							// throw, and the catch below logs it, leaving the remaining controls
							// unset.
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								// If Color is null, the lifted comparison i < null is false, so no
								// checkbox gets coloured. Slots beyond Color.Count keep their
								// previous look.
								for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										// Basic-mode balls are always drawn fully opaque (alpha
										// 255), with no disabled styling.
										checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
										checkbox.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									}
								}
							}
						}
						break;
					// Breath adds the light-speed row and two colour slots.
					case EnumStyle.Breath:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
										checkbox.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									}
								}
							}
						}
						break;
					// Colour cycle adds light speed and three colour slots.
					case EnumStyle.ColorCycle:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;

							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
										checkbox.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									}
								}
							}
						}
						break;
					// Wave adds light speed, the direction row with only left/right choices, and
					// five colour slots.
					case EnumStyle.Wave:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
							MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
							MainData.main_window.RadioButton_PerKey_Basic_left.Visibility = Visibility.Visible;
							MainData.main_window.RadioButton_PerKey_Basic_right.Visibility = Visibility.Visible;

							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
										checkbox.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									}
								}
							}
						}
						break;
					// Dance shows light speed and a random-colour canvas instead of colour slots.
					case EnumStyle.Dance:
						{
							//Lightspeed
							MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
							// Hidden rather than Collapsed, so the label keeps its layout space
							// while the random-colour canvas is shown.
							MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Hidden;
							MainData.main_window.Canvas_ColorSetting_RandomColor.Visibility = Visibility.Visible;
						}
						break;
					// Wheel uses the clockwise/counter-clockwise choices in place of left/right,
					// and has three colour slots.
					case EnumStyle.Wheel:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed.Visibility = Visibility.Visible;
							MainData.main_window.Grid_Direction.Visibility = Visibility.Visible;
							MainData.main_window.RadioButton_PerKey_Basic_clockwise.Visibility = Visibility.Visible;
							MainData.main_window.RadioButton_PerKey_Basic_counterclockwise.Visibility = Visibility.Visible;

							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RainbowBall);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
										checkbox.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									}
								}
							}
						}
						break;
					// Bouncy ball pairs the second mode with a random-ball image instead of the
					// rainbow one, and has one colour slot.
					case EnumStyle.BouncyBall:
						{
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox1);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.image_ColorSetting_RandomBall);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.RadioButton_ColorSetting_Checkbox2);
							MainData.main_window.WrapPanel_ColorSetting.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.CurrentStyleSetting.Color?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										checkbox.Background = new SolidColorBrush(Color.FromArgb(255, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorR, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorG, (byte)DataCenter.CurrentStyleSetting.Color[i].ColorB));
										checkbox.Style = this.TryFindResource("Style_CheckBox_PerKey_ColorSetting_ColorBall") as Style;
									}
								}
							}
						}
						break;
					// Customize shows only its introduction here. The per-zone editor is loaded
					// separately by LoadUI_StyleSetting_Customized.
					case EnumStyle.Customize:
						{
							MainData.main_window.TextBlock_ColorSetting.Visibility = Visibility.Collapsed;
							MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Visible;
						}
						break;
				}
				// Uid 0 is checked when CurrentRGBModeType is true and Uid 1 when it is false.
				// Only radio buttons added in this call are searched, so for Off, Dance and
				// Customize nothing is checked.
				foreach (RadioButton radioButton in MainData.main_window.WrapPanel_ColorSetting.Children.OfType<RadioButton>())
				{
					if (Convert.ToInt32(radioButton.Uid) == (DataCenter.CurrentRGBModeType ? 0 : 1))
					{
						radioButton.IsChecked = true;
						break;
					}
				}
				//LightSpeed
				foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_LightSpeed.Children.OfType<RadioButton>())
				{
					// Light speed and direction are selected by matching the stored number against
					// each radio button's numeric Uid. If nothing matches, no radio button in that
					// group is changed.
					if (Convert.ToInt32(radioButton.Uid) == DataCenter.CurrentLightspeed)
					{
						radioButton.IsChecked = true;
						break;
					}
				}
				//Direction
				foreach (RadioButton radioButton in MainData.main_window.WrapPanel_PerKey_Basic_Direction.Children.OfType<RadioButton>())
				{
					if (Convert.ToInt32(radioButton.Uid) == DataCenter.CurrentDirection)
					{
						radioButton.IsChecked = true;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure above is logged with the source file and method name and then
				// swallowed, so the controls can be left half rebuilt.
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Rebuilds the advanced, per-zone editor for the style held in
		/// DataCenter.Current_Cust_StyleItem_Style. It resets the controls, then the switch turns
		/// on what that style uses and loads Current_Cust_StyleItem into the colour balls and
		/// sliders.
		/// </summary>
		public void LoadUI_StyleSetting_Customized()
		{
			try
			{
				MainData.main_window.grid_PerKeySetting_Basic.Visibility = Visibility.Collapsed;
				MainData.main_window.grid_PerKeySetting_Advanced.Visibility = Visibility.Visible;
				// A negative top margin pulls the advanced grid up into the space left by the
				// collapsed basic grid.
				MainData.main_window.grid_PerKeySetting_Advanced.Margin = new Thickness(0, -123, 0, 0);
				MainData.main_window.Border_tbDevice_PerKey.Visibility = Visibility.Collapsed;
				MainData.main_window.Canvas_PerKey_Customized_Title.Visibility = Visibility.Visible;
				MainData.main_window.tbxLEDStyle.Visibility = Visibility.Visible;
				MainData.main_window.ComboBox_Style.Visibility = Visibility.Visible;
				MainData.main_window.Grid_PerKeyTool.Visibility = Visibility.Visible;
				scrollViewer_PerKey_Basic.Visibility = Visibility.Collapsed;
				Border_PerKey_Advanced_LayoutRoot.Visibility = Visibility.Visible;
				MainData.main_window.grid_PerKey_Customize_Introduction.Visibility = Visibility.Collapsed;

				// From here to the panel clears, every optional advanced control is reset. The
				// switch only makes controls visible, so any control it does not touch stays in
				// this state.
				MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Visible;
				MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Visible;
				MainData.main_window.TextBlock_ColorSetting_Advanced_TriggerColor.Visibility = Visibility.Collapsed;
				MainData.main_window.TextBlock_ColorSetting_Advanced_BackgroundColor.Visibility = Visibility.Collapsed;
				MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Collapsed;
				MainData.main_window.CheckBox_ColorSetting_Color1.Margin = new Thickness(0, 9, 36, 0);
				MainData.main_window.Canvas_PerKey_Advanced_WaveMode.Visibility = Visibility.Collapsed;
				MainData.main_window.Canvas_PerKey_Advanced_WaveDirection.Visibility = Visibility.Collapsed;
				MainData.main_window.Canvas_PerKey_Advanced_Center.Visibility = Visibility.Collapsed;
				MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Collapsed;
				MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Collapsed;
				MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Collapsed;

				// Both panels are cleared for the single-parent reason given in
				// LoadUI_StyleSetting, since the same colour checkboxes are reused here.
				MainData.main_window.WrapPanel_ColorSetting.Children.Clear();
				MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Clear();

				// Only Off, Steady, Breath, ColorCycle, Wave and Dance have cases. Any other style
				// keeps the reset layout.
				switch (DataCenter.Current_Cust_StyleItem_Style)
				{
					case EnumStyle.Off:
						{
							MainData.main_window.TextBlock_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
						}
						break;
					case EnumStyle.Steady:
						{
							// Steady edits one colour slot.
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										// In the advanced panel each slot also has an on/off
										// toggle. An enabled slot is drawn opaque (alpha 255), and
										// a disabled one is drawn at alpha 38 with the disabled
										// ball style.
										ColorSetting cur_RGB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
										checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(cur_RGB.ToggleButton ? 255 : 38), (byte)cur_RGB.ColorR, (byte)cur_RGB.ColorG, (byte)cur_RGB.ColorB));
										checkbox.Style = this.TryFindResource(cur_RGB.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
									}
								}
							}
						}
						break;
					// Breath exposes four colour slots and a speed slider with a range of 1 to 15
					// s.
					case EnumStyle.Breath:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										ColorSetting cur_RGB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
										checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(cur_RGB.ToggleButton ? 255 : 38), (byte)cur_RGB.ColorR, (byte)cur_RGB.ColorG, (byte)cur_RGB.ColorB));
										checkbox.Style = this.TryFindResource(cur_RGB.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
									}
								}
							}

							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
							// The slider's feedback value is reset to 0 before its range and real
							// value are set.
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);//避免更改數值時沒反應
							// Minimum is set before Maximum, and the stored speed is applied only
							// after both, so the slider receives it within the new range. The
							// (int) cast drops any fraction of LightSpeed.
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
						}
						break;
					// Colour cycle exposes seven colour slots and the same 1 to 15 s speed range
					// as Breath.
					case EnumStyle.ColorCycle:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										ColorSetting cur_RGB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
										checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(cur_RGB.ToggleButton ? 255 : 38), (byte)cur_RGB.ColorR, (byte)cur_RGB.ColorG, (byte)cur_RGB.ColorB));
										checkbox.Style = this.TryFindResource(cur_RGB.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
									}
								}
							}

							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "15s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);//避免更改數值時沒反應
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 15;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
						}
						break;
					// Wave exposes seven colour slots, a 1 to 10 s speed range, a wavelength
					// slider and a direction choice.
					case EnumStyle.Wave:
						{
							//LightSpeed
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;

							MainData.main_window.Grid_WaveLenth_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.Grid_Direction_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color1);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color2);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color3);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color4);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color5);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color6);
							MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.Add(MainData.main_window.CheckBox_ColorSetting_Color7);
							foreach (CheckBox checkbox in MainData.main_window.WrapPanel_ColorSetting_Advanced.Children.OfType<CheckBox>())
							{
								for (int i = 0; i < DataCenter.Current_Cust_StyleItem.ColorBall_RGB?.Count; ++i)
								{
									if (Convert.ToInt32(checkbox.Uid) - 1 == i)
									{
										ColorSetting cur_RGB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[i];
										checkbox.Background = new SolidColorBrush(Color.FromArgb((byte)(cur_RGB.ToggleButton ? 255 : 38), (byte)cur_RGB.ColorR, (byte)cur_RGB.ColorG, (byte)cur_RGB.ColorB));
										checkbox.Style = this.TryFindResource(cur_RGB.ToggleButton ? "Style_CheckBox_PerKey_ColorSetting_ColorBall" : "Style_CheckBox_PerKey_ColorSetting_ColorBall_Disable") as Style;
									}
								}
							}

							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "10s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);//避免更改數值時沒反應
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 10;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);

							// The wavelength slider follows the same reset-then-range-then-value
							// sequence as the speed slider, with its own starting value.
							MainData.main_window.Slider_WaveLenth_Advanced.Set_FeedBack_CurValue(13);//避免更改數值時沒反應
							MainData.main_window.Slider_WaveLenth_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_WaveLenth_Advanced._slider.Maximum = 15;
							// Wavelength is kept as a fraction and shown on a 1 to 15 scale after
							// multiplying by 10. For example, 0.8 becomes 8. Convert.ToInt32
							// rounds to the nearest value and sends .5 to even, so 0.25 gives 2.
							MainData.main_window.Slider_WaveLenth_Advanced.SetFeedBackValue(Convert.ToInt32(DataCenter.Current_Cust_StyleItem.WaveLenth * 10));

							foreach (RadioButton radioButton in MainData.main_window.WrapPanel_Direction_Advanced.Children.OfType<RadioButton>())
							{
								// Every direction button is set explicitly, so only the one whose
								// Uid equals WaveDirection ends up checked.
								radioButton.IsChecked = Convert.ToInt32(radioButton.Uid) == DataCenter.Current_Cust_StyleItem.WaveDirection;
							}
						}
						break;
					// Dance hides the colour canvas, shows the random-colour canvas and limits
					// speed to 1 to 5 s.
					case EnumStyle.Dance:
						{
							//Lightspeed
							MainData.main_window.Canvas_ColorSetting_Advanced.Visibility = Visibility.Collapsed;
							MainData.main_window.Canvas_ColorSetting_Advanced_RandomColor.Visibility = Visibility.Visible;
							MainData.main_window.Grid_LightSpeed_Advanced.Visibility = Visibility.Visible;
							MainData.main_window.TextBlock_LightSpeed_Min.Text = "1s";
							MainData.main_window.TextBlock_LightSpeed_Max.Text = "5s";
							MainData.main_window.Slider_LightSpeed_Advanced.Set_FeedBack_CurValue(0);//避免更改數值時沒反應
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Minimum = 1;
							MainData.main_window.Slider_LightSpeed_Advanced._slider.Maximum = 5;
							MainData.main_window.Slider_LightSpeed_Advanced.SetFeedBackValue((int)DataCenter.Current_Cust_StyleItem.LightSpeed);
						}
						break;
				}
			}
			catch (Exception ex)
			{
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Mouse-down on the layout canvas. The first checked tool button in
		/// WrapPanel_PerKey_Select decides between rectangle selection and the magic wand.
		/// </summary>
		private void Canvas_PerKey_SelectScope_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				// The break after the switch stops the loop after the first checked button, so
				// only one tool acts per click.
				foreach (RadioButton button in MainData.main_window.WrapPanel_PerKey_Select.Children.OfType<RadioButton>())
				{
					if (button.IsChecked ?? false)
					{
						switch (button.Name)
						{
							case "RadioButton_PerKey_Advanced_Select":
								{
									// Marks the start of a drag, which MouseMove extends and
									// mouse-up commits.
									bPerKey_LB_Pressed = true;
									// A click without Ctrl first clears every zone's outline and
									// isKeySelected. With Ctrl held, earlier selections are kept
									// and the click adds to them or toggles them.
									if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
									{
										for (int i = 0; i < List_26Zone_Path.Count; ++i)
										{
											List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
											List_26Zone_Path[i].StrokeThickness = 0;
											List_26Zone_Selected_Rect[i].StrokeThickness = 0;
											DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
										}
									}
									// Start and end are the same point, so the rectangle built
									// below has zero size and the loop acts as a point hit test.
									Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
									Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
									DrawSelectBorder(Point_Key_Start, Point_Key_End);

									// A zero-size Rect is not Rect.Empty, so IntersectsWith is
									// still true for any zone box that contains the point or has
									// it on an edge.
									Rect Rect_Start_End = new Rect(Point_Key_Start, Point_Key_End);
									// The hover mask from mouse move is hidden as soon as a
									// selection gesture begins.
									RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

									//更新圖形
									for (int i = 0; i < List_26Zone_Path.Count; ++i)
									{
										System.Windows.Shapes.Path path = List_26Zone_Path[i];
										// Each zone's box comes from its Margin position and its
										// Width/Height, in the same coordinates as the click
										// point.
										Rect TempRect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
										if (TempRect.IntersectsWith(Rect_Start_End))
										{
											// This branch can only be true when Ctrl is held,
											// because otherwise every flag was cleared just above.
											// A Ctrl-click on a selected zone deselects it.
											if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
											{
												List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
												List_26Zone_Path[i].StrokeThickness = 0;
												List_26Zone_Selected_Rect[i].StrokeThickness = 0;
												DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
												// Clearing the flag ends the gesture, so a
												// Ctrl-click that deselects does not start a drag,
												// and mouse-up does not lock the UI or push the
												// effect.
												bPerKey_LB_Pressed = false;
											}
											else
											{
												// An unselected zone under the point becomes
												// selected: black 3-pixel outline on both its path
												// and its selection rect.
												List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
												List_26Zone_Path[i].StrokeThickness = 3;
												List_26Zone_Selected_Rect[i].StrokeThickness = 3;
												DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
											}
										}
										else
										{
											// Zones away from the point are cleared unless Ctrl is
											// held.
											if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
											{
												List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
												List_26Zone_Path[i].StrokeThickness = 0;
												List_26Zone_Selected_Rect[i].StrokeThickness = 0;
												DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
											}
										}
									}
								}
								break;
							// Magic wand mode. It takes the style of the zone under the click,
							// loads it into the editor, and selects every zone whose settings are
							// identical.
							case "RadioButton_PerKey_Advanced_MagicBar":
								{
									// While this flag is set, SyncSettingtoUI returns at once, so
									// editor changes made during this block are not written back
									// into the selected zones. The flag is cleared at the end of
									// the case.
									MainData.main_window.bMagicWandProcess = true;

									// The same zero-size point rectangle is used as in select
									// mode. This mode never sets bPerKey_LB_Pressed, so moving the
									// mouse afterwards is treated as hovering and mouse-up commits
									// nothing.
									Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
									Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
									DrawSelectBorder(Point_Key_Start, Point_Key_End);

									Rect Rect_Start_End = new Rect(Point_Key_Start, Point_Key_End);
									RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

									//更新圖形
									for (int i = 0; i < List_26Zone_Path.Count; ++i)
									{
										System.Windows.Shapes.Path path = List_26Zone_Path[i];
										Rect TempRect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
										if (TempRect.IntersectsWith(Rect_Start_End))
										{
											// The combo index follows a fixed mapping: Off 0,
											// Steady 1, Breath 2, ColorCycle 3, Wave 4, Dance 5.
											// Each case also copies the fields that style uses
											// into Current_Cust_StyleItem.
											switch (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
											{
												case EnumStyle.Off:
													{
														DataCenter.Current_Cust_StyleSelectedIndex = 0;
														MainData.main_window.ComboBox_Style.SelectedIndex = 0;
													}
													break;
												case EnumStyle.Steady:
													{
														DataCenter.Current_Cust_StyleSelectedIndex = 1;
														MainData.main_window.ComboBox_Style.SelectedIndex = 1;
														// The copy is bounded by the editor item's slot
														// count, so each zone's ColorBall_RGB must have at
														// least that many entries.
														for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
														{
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton;
														}
													}
													break;
												case EnumStyle.Breath:
													{
														DataCenter.Current_Cust_StyleSelectedIndex = 2;
														MainData.main_window.ComboBox_Style.SelectedIndex = 2;
														for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
														{
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton;
														}
														DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
													}
													break;
												case EnumStyle.ColorCycle:
													{
														DataCenter.Current_Cust_StyleSelectedIndex = 3;
														MainData.main_window.ComboBox_Style.SelectedIndex = 3;
														for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
														{
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton;
														}
														DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
													}
													break;
												case EnumStyle.Wave:
													{
														DataCenter.Current_Cust_StyleSelectedIndex = 4;
														MainData.main_window.ComboBox_Style.SelectedIndex = 4;
														for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
														{
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorR = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorG = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ColorB = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB;
															DataCenter.Current_Cust_StyleItem.ColorBall_RGB[k].ToggleButton = DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton;
														}
														DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
														// Wave also copies wavelength, mode and direction.
														// Center_X/Center_Y are not copied, although the
														// matching below compares them.
														DataCenter.Current_Cust_StyleItem.WaveLenth = DataCenter.CurrentList_Cust_KeySetting[i].WaveLenth;
														DataCenter.Current_Cust_StyleItem.WaveMode = DataCenter.CurrentList_Cust_KeySetting[i].WaveMode;
														DataCenter.Current_Cust_StyleItem.WaveDirection = DataCenter.CurrentList_Cust_KeySetting[i].WaveDirection;
													}
													break;
												case EnumStyle.Dance:
													{
														DataCenter.Current_Cust_StyleSelectedIndex = 5;
														MainData.main_window.ComboBox_Style.SelectedIndex = 5;
														DataCenter.Current_Cust_StyleItem.LightSpeed = DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed;
													}
													break;
											}
											// The editor is rebuilt from the values just copied,
											// so its sliders and balls show the picked zone.
											LoadUI_StyleSetting_Customized();
											// Every zone, including the picked one, is compared
											// with the picked zone i. A different style never
											// matches. Off has no case, so any two Off zones match
											// on style alone.
											for (int j = 0; j < DataCenter.CurrentList_Cust_KeySetting.Count; ++j)
											{
												bool Matched = true;
												if (DataCenter.CurrentList_Cust_KeySetting[j].LEDStyle != DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle)
												{
													Matched = false;
												}
												else
												{
													switch (DataCenter.CurrentList_Cust_KeySetting[j].LEDStyle)
													{
														case EnumStyle.Steady:
															{
																// The colour comparison runs over every slot up to
																// the editor item's count, comparing RGB and the
																// on/off toggle, and stops at the first difference.
																for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
																{
																	if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR
																		|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG
																		|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB
																		|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
																	{
																		Matched = false;
																		break;
																	}
																}
															}
															break;
														case EnumStyle.Breath:
															{
																// Breath and colour cycle must match speed before
																// any colour is compared.
																if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed)
																{
																	Matched = false;
																}
																else
																{
																	for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
																	{
																		if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
																		{
																			Matched = false;
																			break;
																		}
																	}
																}
															}
															break;
														case EnumStyle.ColorCycle:
															{
																if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed)
																{
																	Matched = false;
																}
																else
																{
																	for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
																	{
																		if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
																		{
																			Matched = false;
																			break;
																		}
																	}
																}
															}
															break;
														case EnumStyle.Wave:
															{
																// Wave must match speed, centre, wavelength, mode
																// and direction before the colours are compared.
																if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed
																	|| DataCenter.CurrentList_Cust_KeySetting[j].Center_X != DataCenter.CurrentList_Cust_KeySetting[i].Center_X
																	|| DataCenter.CurrentList_Cust_KeySetting[j].Center_Y != DataCenter.CurrentList_Cust_KeySetting[i].Center_Y
																	|| DataCenter.CurrentList_Cust_KeySetting[j].WaveLenth != DataCenter.CurrentList_Cust_KeySetting[i].WaveLenth
																	|| DataCenter.CurrentList_Cust_KeySetting[j].WaveMode != DataCenter.CurrentList_Cust_KeySetting[i].WaveMode
																	|| DataCenter.CurrentList_Cust_KeySetting[j].WaveDirection != DataCenter.CurrentList_Cust_KeySetting[i].WaveDirection)
																{
																	Matched = false;
																}
																else
																{
																	for (int k = 0; k < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++k)
																	{
																		if (DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorR != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorR
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorG != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorG
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ColorB != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ColorB
																			|| DataCenter.CurrentList_Cust_KeySetting[j].ColorBall_RGB[k].ToggleButton != DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[k].ToggleButton)
																		{
																			Matched = false;
																			break;
																		}
																	}
																}
															}
															break;
														case EnumStyle.Dance:
															{
																// Dance matches on speed only, because it has no
																// colour slots.
																if (DataCenter.CurrentList_Cust_KeySetting[j].LightSpeed != DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed)
																{
																	Matched = false;
																}
															}
															break;
													}
												}
												// Matching zones get a black stroke and a 3-pixel
												// selection rect. Non-matching zones are fully
												// cleared, so the wand replaces any earlier
												// selection.
												if (Matched)
												{
													List_26Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
													List_26Zone_Selected_Rect[j].StrokeThickness = 3;
													DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = true;
												}
												else
												{
													List_26Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
													List_26Zone_Path[j].StrokeThickness = 0;
													List_26Zone_Selected_Rect[j].StrokeThickness = 0;
													DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
												}
											}
											// Only the first zone in list order that contains the
											// point is used. Any later overlapping zone is
											// ignored.
											break;
										}
										// This is reached at the last index only when no zone
										// contained the point, and then every zone is deselected.
										// For example, a click on empty space between zones clears
										// the selection.
										if (i == List_26Zone_Path.Count - 1)
										{
											for (int j = 0; j < List_26Zone_Path.Count; ++j)
											{
												List_26Zone_Path[j].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
												List_26Zone_Path[j].StrokeThickness = 0;
												List_26Zone_Selected_Rect[j].StrokeThickness = 0;
												DataCenter.CurrentList_Cust_KeySetting[j].isKeySelected = false;
											}
										}
									}
									MainData.main_window.bMagicWandProcess = false;
								}
								break;
						}
						// Leaves the tool-button loop after handling the first checked button.
						break;
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so a failure part way through can leave
				// some zones updated and others not.
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Ends any gesture: removes the rubber band and, for a select drag, commits the current
		/// custom style to the selected zones.
		/// </summary>
		private void Canvas_PerKey_SelectScope_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (Border_SelectedArea != null)
			{
				// The border is removed and set to null even after a magic-wand click or hover,
				// since both also create it through DrawSelectBorder.
				Canvas_PerKey_SelectScope.Children.Remove(Border_SelectedArea);
				Border_SelectedArea = null;
			}
			// Only a select-tool drag that is still active commits. Magic-wand clicks and
			// Ctrl-click deselections have this flag false.
			if (bPerKey_LB_Pressed)
			{
				bPerKey_LB_Pressed = false;
				// If at least one zone is selected, the commit runs once, and the break prevents
				// it from repeating for each further selected zone.
				for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; ++i)
				{
					if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
					{
						DataCenter.ML_LockUI();
						// SyncSettingtoUI runs first so that the selected zones are updated before
						// Set_Device_Light serializes and publishes the profile.
						SyncSettingtoUI();
						Set_Device_Light();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Handles dragging the select rectangle and, when no drag is active, shows a hover mask
		/// over the zone under the pointer.
		/// </summary>
		private void Canvas_PerKey_SelectScope_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			try
			{
				if (bPerKey_LB_Pressed)
				{
					// Only the end corner moves. The anchor stays where the drag began.
					Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
					DrawSelectBorder(Point_Key_Start, Point_Key_End);

					Rect Rect_Start_End = new Rect(Point_Key_Start, Point_Key_End);
					RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

					//更新圖形
					for (int i = 0; i < List_26Zone_Path.Count; ++i)
					{
						System.Windows.Shapes.Path path = List_26Zone_Path[i];
						Rect TempRect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
						// Every zone whose box overlaps the current rectangle becomes selected.
						// For example, dragging from (10,10) to (120,40) selects every zone box
						// that touches that area.
						if (TempRect.IntersectsWith(Rect_Start_End))
						{
							List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
							List_26Zone_Selected_Rect[i].StrokeThickness = 3;
							DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = true;
						}
						else
						{
							// Without Ctrl, a zone that leaves the rectangle is deselected again.
							// With Ctrl held, zones stay selected once touched, so the drag only
							// adds.
							if (!(Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
							{
								List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
								List_26Zone_Path[i].StrokeThickness = 0;
								List_26Zone_Selected_Rect[i].StrokeThickness = 0;
								DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
							}
						}
					}
				}
				else
				{
					// Not dragging: start and end follow the pointer, which makes the rectangle a
					// point for hover testing.
					Point_Key_Start = e.GetPosition(PerKey_LayoutRoot_US);
					Point_Key_End = e.GetPosition(PerKey_LayoutRoot_US);
					DrawSelectBorder(Point_Key_Start, Point_Key_End);

					Rect Rect_Start_End = new Rect(Point_Key_Start, Point_Key_End);
					// The mask is hidden first and shown again below only if an unselected zone is
					// under the pointer, so it disappears when the pointer is over empty space or
					// a selected zone.
					RadioButton_US_OverStyleMask.Visibility = Visibility.Collapsed;

					//更新圖形
					for (int i = 0; i < List_26Zone_Path.Count; ++i)
					{
						System.Windows.Shapes.Path path = List_26Zone_Path[i];
						Rect TempRect = new Rect(path.Margin.Left, path.Margin.Top, path.Width, path.Height);
						// Selected zones are skipped, so their black outlines are never reset by
						// hovering.
						if (!DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
						{
							// No hover mask is shown while DataCenter.bModified_PerKey_Close is
							// true.
							if (TempRect.IntersectsWith(Rect_Start_End) && !DataCenter.bModified_PerKey_Close)
							{
								RadioButton_US_OverStyleMask.Visibility = Visibility.Visible;
								// The mask copies the hovered zone's geometry, size and position.
								// If several unselected zones contain the point, the last one in
								// the list wins.
								RadioButton_US_OverStyleMask.Data = path.Data;
								RadioButton_US_OverStyleMask.Width = path.Width;
								RadioButton_US_OverStyleMask.Height = path.Height;
								RadioButton_US_OverStyleMask.Margin = path.Margin;

								List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
							}
							else
							{
								List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
								List_26Zone_Path[i].StrokeThickness = 0;
							}

						}
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Leaving the canvas during a drag is treated as releasing the button, so the selection is
		/// committed instead of staying half-finished.
		/// </summary>
		private void Canvas_PerKey_SelectScope_MouseLeave(object sender, MouseEventArgs e)
		{
			if (bPerKey_LB_Pressed)
			{
				// A left-button event is built from the move event's device and timestamp, so the
				// mouse-up handler runs its usual commit path.
				Canvas_PerKey_SelectScope_MouseLeftButtonUp(sender, new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left));
			}
		}

		/// <summary>
		/// Sizes and places the rubber-band rectangle between two points, in whichever direction
		/// the drag goes.
		/// </summary>
		private void DrawSelectBorder(Point Start, Point End)
		{
			try
			{
				if (Border_SelectedArea == null)
				{
					Border_SelectedArea = new Border();
					// The border is taken from the resource "Style_Border_SelectedArea" and
					// replaces the Border created on the line above. It is added to the canvas
					// only on first use.
					Border_SelectedArea = this.TryFindResource("Style_Border_SelectedArea") as Border;

					Canvas_PerKey_SelectScope.Children.Add(Border_SelectedArea);
				}
				// Width and height are absolute distances, so dragging up or left also works.
				Border_SelectedArea.Width = Math.Abs(End.X - Start.X);
				Border_SelectedArea.Height = Math.Abs(End.Y - Start.Y);
				Thickness TempThickness = Border_SelectedArea.Margin;
				// The left/top edge is the smaller coordinate, shifted by
				// StackPanel_PerKey_LayoutRoot's margin because the points are measured relative
				// to PerKey_LayoutRoot_US while the border sits on the canvas. For example, start
				// (50,40) and end (20,70) give a 30×30 box whose left edge is margin + 20 and top
				// edge is margin + 40.
				TempThickness.Left = StackPanel_PerKey_LayoutRoot.Margin.Left + ((End.X - Start.X) >= 0 ? Start.X : End.X);
				TempThickness.Top = StackPanel_PerKey_LayoutRoot.Margin.Top + ((End.Y - Start.Y) >= 0 ? Start.Y : End.Y);
				Border_SelectedArea.Margin = TempThickness;
			}
			catch (Exception ex)
			{
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Writes the editor's current custom style (Current_Cust_StyleItem_Style and
		/// Current_Cust_StyleItem) into every selected zone's settings and repaints those zones'
		/// fills as a preview. Zones that are not selected are left unchanged.
		/// </summary>
		public void SyncSettingtoUI()
		{
			try
			{
				// Skipped during a magic-wand pick, where the editor is being loaded from a zone
				// rather than edited by the user.
				if (MainData.main_window.bMagicWandProcess)
				{
					return;
				}
				for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting.Count; ++i)
				{
					if (DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected)
					{
						// The zone's style is overwritten before its fields, even for styles
						// without a case below.
						DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle = DataCenter.Current_Cust_StyleItem_Style;
						switch (DataCenter.Current_Cust_StyleItem_Style)
						{
							case EnumStyle.Off:
								{
									// Off gets a fully transparent fill.
									List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
								}
								break;
							case EnumStyle.Steady:
								{
									// Every slot's colour and toggle are copied, bounded by the
									// editor's slot count.
									for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++j)
									{
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
									}

									// The preview fill uses the first colour slot at alpha 102 of
									// 255, about 40% opacity.
									byte m_Alpha = 102;
									// A first slot of pure black (0,0,0) leaves the zone
									// transparent instead of a dark tint.
									if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
									{
										m_Alpha = 0;
									}
									List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(m_Alpha, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
								}
								break;
							case EnumStyle.Breath:
								{
									for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++j)
									{
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
									}
									// Breath also copies the speed.
									DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;

									byte m_Alpha = 102;
									if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
									{
										m_Alpha = 0;
									}
									List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(m_Alpha, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
								}
								break;
							case EnumStyle.ColorCycle:
								{
									for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++j)
									{
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
									}
									// Colour cycle copies the speed as well.
									DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;


									byte m_Alpha = 102;
									if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
									{
										m_Alpha = 0;
									}
									List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(m_Alpha, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
								}
								break;
							case EnumStyle.Wave:
								{
									for (int j = 0; j < DataCenter.Current_Cust_StyleItem.ColorBall_RGB.Count; ++j)
									{
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorR = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorR;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorG = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorG;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ColorB = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ColorB;
										DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[j].ToggleButton = DataCenter.Current_Cust_StyleItem.ColorBall_RGB[j].ToggleButton;
									}
									// Wave copies speed, wavelength, mode and direction, but not
									// the centre point.
									DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;
									DataCenter.CurrentList_Cust_KeySetting[i].WaveLenth = DataCenter.Current_Cust_StyleItem.WaveLenth;
									DataCenter.CurrentList_Cust_KeySetting[i].WaveMode = DataCenter.Current_Cust_StyleItem.WaveMode;
									DataCenter.CurrentList_Cust_KeySetting[i].WaveDirection = DataCenter.Current_Cust_StyleItem.WaveDirection;

									byte m_Alpha = 102;
									if (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0)
									{
										m_Alpha = 0;
									}
									List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(m_Alpha, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
								}
								break;
							case EnumStyle.Dance:
								{
									// Dance has no colours of its own, so its preview is a fixed
									// red at the same 102 alpha, and only the speed is copied.
									List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(102, 255, 0, 0));
									DataCenter.CurrentList_Cust_KeySetting[i].LightSpeed = DataCenter.Current_Cust_StyleItem.LightSpeed;
								}
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so zones processed before a failure keep their
				// new settings.
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Handles a style button click, whether from the user or from PerKey_UI_Loaded. It marks
		/// the chosen button, records its index, rebuilds the basic controls, and, when the button
		/// has focus, pushes the effect and prepares the customize editor.
		/// </summary>
		private void Button_Style_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Button_Style button_Style = sender as Button_Style;
				// Re-marks this panel's device as current before any state is changed.
				DataCenter.CurrentMainDeviceName = Class_26Zone.DeviceID;

				foreach (Button_Style button_StyleInWrapPanel in WrapPanel_Button_Style.Children.OfType<Button_Style>())
				{
					// Exactly one button (the sender) ends up tagged "Checked", and all the others
					// are tagged "UnChecked".
					button_StyleInWrapPanel.Tag = (button_StyleInWrapPanel == button_Style) ? "Checked" : "UnChecked";
				}
				// Choosing a different style from the current one locks the UI. Reclicking the
				// active style does not.
				if (DataCenter.CurrentStyle != button_Style.EnumStyle_Button)
				{
					DataCenter.ML_LockUI();
				}
				// CurrentStyleIndex becomes the button's position in the part's style list. If no
				// entry matches, the previous index is kept.
				for (int i = 0; i < DataCenter.CurrentPartItem.Style.Count; ++i)
				{
					if (DataCenter.CurrentPartItem.Style[i] == button_Style.EnumStyle_Button)
					{
						DataCenter.CurrentStyleIndex = i;
						break;
					}
				}

				LoadUI_StyleSetting();

				// Only a focused button, as after a real click, pushes to the device. The
				// programmatic call from PerKey_UI_Loaded normally only refreshes the controls.
				if (button_Style.IsFocused)
				{
					//用戶點擊才需套用特效
					Set_Device_Light();

					//客制化
					if (DataCenter.CurrentStyle == EnumStyle.Customize)
					{
						// The editor's combo box is restored from the device's saved customized
						// setting before the advanced panel is rebuilt from it.
						MainData.main_window.ComboBox_Style.SelectedIndex = DataCenter.CurrentDevice_Customized_Setting.Cust_StyleSelectedIndex;
						LoadUI_StyleSetting_Customized();
						// The rectangle-select tool is checked, so the next canvas click selects
						// zones rather than running the magic wand.
						MainData.main_window.RadioButton_PerKey_Advanced_Select.IsChecked = true;
						// Every zone is repainted from its stored settings and deselected. If the
						// key-setting list is null, the loop is skipped.
						for (int i = 0; i < DataCenter.CurrentList_Cust_KeySetting?.Count; ++i)
						{
							byte m_Alpha = 102;
							// A zone is transparent if its style is Off or its first colour is
							// black. Otherwise it uses alpha 102.
							if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Off || (DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG == 0 && DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB == 0))
							{
								m_Alpha = 0;
							}
							if (DataCenter.CurrentList_Cust_KeySetting[i].LEDStyle == EnumStyle.Dance)
							{
								// Dance zones preview as red, using the alpha chosen above.
								List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(m_Alpha, 255, 0, 0));
							}
							else
							{
								List_26Zone_Path[i].Fill = new SolidColorBrush(Color.FromArgb(m_Alpha, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorR, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorG, (byte)DataCenter.CurrentList_Cust_KeySetting[i].ColorBall_RGB[0].ColorB));
							}
							List_26Zone_Path[i].Stroke = new SolidColorBrush(Color.FromRgb(255, 255, 255));
							List_26Zone_Path[i].StrokeThickness = 0;
							List_26Zone_Selected_Rect[i].StrokeThickness = 0;
							DataCenter.CurrentList_Cust_KeySetting[i].isKeySelected = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}

		/// <summary>
		/// Publishes the current profile to the device through registry values under "LED": it
		/// clears the command, waits briefly, writes the profile index and JSON data, then writes
		/// the preview command naming this device.
		/// </summary>
		public void Set_Device_Light()
		{
			try
			{
				// Emptying ML_CMD first means that writing the same preview command again still
				// shows up as a change.
				MainData.SetRegKey("LED", "ML_CMD", "", Microsoft.Win32.RegistryValueKind.String);
				// With a predicate that is always false, SpinUntil always waits out the full 10 ms
				// timeout, blocking the calling thread, which for these callers is the UI thread.
				System.Threading.SpinWait.SpinUntil(() => false, 10);//20190319 避免聽氣氛模式收不到指令

				// The whole current profile is serialized as JSON, so the data reflects whatever
				// DataCenter holds at this moment.
				string C_Data = CS_CommonAPI.EX_JSON.JSONSerializer<ProfileClass>(DataCenter.CurrentProfileClass);

				MainData.SetRegKey("LED", "ML_DATA_CurrentProfileIndex", DataCenter.CurrentProfileIndex, Microsoft.Win32.RegistryValueKind.String);
				MainData.SetRegKey("LED", "ML_DATA", C_Data, Microsoft.Win32.RegistryValueKind.String);

				// The command is written last, so by the time it appears the index and data values
				// already hold the new profile.
				MainData.SetRegKey("LED", "ML_CMD", "PreviewEffect_" + Class_26Zone.DeviceID, Microsoft.Win32.RegistryValueKind.String);
			}
			catch (Exception ex)
			{
				DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
			}
		}
	}
}
