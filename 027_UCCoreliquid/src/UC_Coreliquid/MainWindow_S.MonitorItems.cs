/*
 * Keeps the hardware-monitor checkboxes at a selection of one to five items and turns the
 * selection into a semicolon-separated flag string. The Checked and Unchecked handlers each
 * recount the fifteen checkboxes and undo a click that breaks the limit. Otherwise they call
 * CheckHMlist, which rebuilds temp_check_list and HW_Monitor_selected_count from the checkboxes in
 * a fixed order. The bInitial field gates both handlers, and they clear it while setting IsChecked
 * themselves, so the events raised by those changes return at once. When nothing is selected,
 * CheckHMlist stores a default list in the registry and checks three boxes.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Coreliquid
{
	public partial class MainWindow_S : UserControl
	{
		/// <summary>
		/// The box to roll back is taken from sender, so the handler acts on whichever checkbox
		/// raised the event. The count already includes that newly checked box, and a null
		/// IsChecked counts as unchecked here.
		/// </summary>
		private void CkbCPU_Frequency_Checked(object sender, RoutedEventArgs e)
		{
			// A false bInitial means the state is being set by code, such as the rollbacks below,
			// so the change is accepted without recounting or rebuilding the list.
			if (!bInitial)
			{
				return;
			}
			int num = 0;
			if (ckbCPU_Frequency.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbCPU_Temperature.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbGPU_Frequency.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbGPU_Usage.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbFanSpeed_Pump.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbFanSpeed_Radiator.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbFanSpeed_WaterBlock.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbFanSpeed_GISmart.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbMore_LiquidTemperature.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbMore_FPS.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbPSU_PSUTemperature.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbPSU_PSUOutputWattage.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbPSU_PSUEffeciency.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbCPU_Usage.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			if (ckbGPU_Temperature.IsChecked.GetValueOrDefault())
			{
				num++;
			}

			// Example: with five boxes checked, checking a sixth gives num 6, so the tip text
			// takes the alert brush and the box is unchecked again. Clearing bInitial around the
			// reset makes the Unchecked handler return early, so it does not recount or restore
			// the tip colour.
			if (num > 5)
			{
				LCD_HardwareMonitor_ChooseUp5.Foreground = (TryFindResource("Coreliquid_Main_Alert_Tips_Foreground") as SolidColorBrush);
				CheckBox checkBox = sender as CheckBox;
				bInitial = false;
				checkBox.IsChecked = new bool?(false);
				bInitial = true;
				return;
			}

			CheckHMlist();
		}

		/// <summary>
		/// Counts by starting from 15 and subtracting each box whose IsChecked is exactly false. A
		/// null IsChecked therefore counts as selected here, unlike in the Checked handler.
		/// </summary>
		private void CkbCPU_Frequency_Unchecked(object sender, RoutedEventArgs e)
		{
			if (!bInitial)
			{
				return;
			}

			// Any uncheck leaves the selection under the limit, so the tip goes back to its normal
			// brush before counting.
			LCD_HardwareMonitor_ChooseUp5.Foreground = (TryFindResource("Coreliquid_Description_Foreground") as SolidColorBrush);
			int num = 15;
			bool? isChecked = ckbCPU_Frequency.IsChecked;
			bool flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbCPU_Temperature.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbGPU_Frequency.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbGPU_Usage.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbFanSpeed_Pump.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbFanSpeed_Radiator.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbFanSpeed_WaterBlock.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbFanSpeed_GISmart.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbMore_LiquidTemperature.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbMore_FPS.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbPSU_PSUTemperature.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbPSU_PSUOutputWattage.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbPSU_PSUEffeciency.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbCPU_Usage.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			isChecked = ckbGPU_Temperature.IsChecked;
			flag = false;
			if (isChecked.GetValueOrDefault() == flag & isChecked != null)
			{
				num--;
			}

			// num 0 means the last selected box was just cleared, so a box is checked again with
			// bInitial off. If the sender is hidden, CPU frequency is checked instead of the
			// sender.
			if (num < 1)
			{
				CheckBox checkBox = sender as CheckBox;
				bInitial = false;
				if (checkBox.Visibility == Visibility.Hidden)
				{
					ckbCPU_Frequency.IsChecked = new bool?(true);
				}
				else
				{
					checkBox.IsChecked = new bool?(true);
				}

				bInitial = true;
				return;
			}

			CheckHMlist();
		}

		/// <summary>
		/// Writes one flag per checkbox, 1 if checked and 0 otherwise, always in this order and
		/// always fifteen entries. Example: only CPU temperature and pump checked gives 0;1;0;0;1
		/// followed by ten 0 entries, with a count of 2.
		/// </summary>
		public void CheckHMlist()
		{
			HW_Monitor_selected_count = 0;
			temp_check_list = "";
			if (ckbCPU_Frequency.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbCPU_Temperature.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbGPU_Frequency.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbGPU_Usage.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbFanSpeed_Pump.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbFanSpeed_Radiator.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbFanSpeed_WaterBlock.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbFanSpeed_GISmart.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbMore_LiquidTemperature.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbMore_FPS.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbPSU_PSUTemperature.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbPSU_PSUOutputWattage.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbPSU_PSUEffeciency.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbCPU_Usage.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			if (ckbGPU_Temperature.IsChecked.GetValueOrDefault())
			{
				temp_check_list += "1;";
				HW_Monitor_selected_count++;
			}
			else
			{
				temp_check_list += "0;";
			}

			// Removes the trailing semicolon. After fifteen two-character entries the string is 30
			// long, so the trim always runs.
			if (temp_check_list.Length > 1)
			{
				temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);
			}

			// With no selection, the default string goes to the registry under HM_list_S and to
			// both list fields. The three boxes checked here match its 1 entries at positions 2, 5
			// and 6. HW_Monitor_selected_count is not updated and stays 0 after this block.
			if (HW_Monitor_selected_count == 0)
			{
				MainData.SetRegKey_LCD("HM_list_S", "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0");
				check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
				temp_check_list = "0;1;0;0;1;1;0;0;0;0;0;0;0;0;0";
				ckbCPU_Temperature.IsChecked = new bool?(true);
				ckbFanSpeed_Pump.IsChecked = new bool?(true);
				ckbFanSpeed_Radiator.IsChecked = new bool?(true);
			}
		}
	}
}
