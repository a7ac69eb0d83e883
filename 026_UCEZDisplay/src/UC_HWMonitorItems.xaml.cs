/*
 * A WPF user control that holds eleven on/off flags for hardware-monitor items (CPU, GPU and
 * memory temperature, frequency and usage, plus NPU frequency and FPS) and makes them available
 * for data binding, with the control as its own DataContext. Every flag setter raises
 * PropertyChanged and then, in multi-display mode, shows or hides a tip depending on whether at
 * least two items are selected. The select-all, item and multi-mode handlers keep the select-all
 * box, that tip and the external apply button (DataCenter._UC_ViewXpander.Update_ApplyBtn) in step
 * with the selection. A separate button switches the control's height between a collapsed and an
 * expanded size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace UC_EZ_Display
{
	public partial class UC_HWMonitorItems : UserControl, INotifyPropertyChanged
	{
		private bool _CPU_Temp;

		/// <summary>
		/// Each setter notifies even when the value does not change, so the tip check in
		/// OnPropertyChanged reruns on every assignment.
		/// </summary>
		public Boolean b_CPU_Temp
		{
			get { return _CPU_Temp; }
			set
			{
				_CPU_Temp = value;
				OnPropertyChanged("b_CPU_Temp");
			}
		}

		private bool _CPU_Freq;

		public bool b_CPU_Freq
		{
			get { return _CPU_Freq; }
			set
			{
				_CPU_Freq = value;
				OnPropertyChanged("b_CPU_Freq");
			}
		}

		private bool _CPU_Usage;

		public bool b_CPU_Usage
		{
			get { return _CPU_Usage; }
			set
			{
				_CPU_Usage = value;
				OnPropertyChanged("b_CPU_Usage");
			}
		}

		private bool _GPU_Temp;

		public bool b_GPU_Temp
		{
			get { return _GPU_Temp; }
			set
			{
				_GPU_Temp = value;
				OnPropertyChanged("b_GPU_Temp");
			}
		}

		private bool _GPU_Freq;

		public bool b_GPU_Freq
		{
			get { return _GPU_Freq; }
			set
			{
				_GPU_Freq = value;
				OnPropertyChanged("b_GPU_Freq");
			}
		}

		private bool _GPU_Usage;

		public bool b_GPU_Usage
		{
			get { return _GPU_Usage; }
			set
			{
				_GPU_Usage = value;
				OnPropertyChanged("b_GPU_Usage");
			}
		}

		private bool _Memory_Temp;

		public bool b_Memory_Temp
		{
			get { return _Memory_Temp; }
			set
			{
				_Memory_Temp = value;
				OnPropertyChanged("b_Memory_Temp");
			}
		}

		private bool _Memory_Freq;

		public bool b_Memory_Freq
		{
			get { return _Memory_Freq; }
			set
			{
				_Memory_Freq = value;
				OnPropertyChanged("b_Memory_Freq");
			}
		}

		private bool _Memory_Usage;

		public bool b_Memory_Usage
		{
			get { return _Memory_Usage; }
			set
			{
				_Memory_Usage = value;
				OnPropertyChanged("b_Memory_Usage");
			}
		}

		private bool _NPU_Freq;

		public bool b_NPU_Freq
		{
			get { return _NPU_Freq; }
			set
			{
				_NPU_Freq = value;
				OnPropertyChanged("b_NPU_Freq");
			}
		}

		private bool _FPS;

		public bool b_FPS
		{
			get { return _FPS; }
			set
			{
				_FPS = value;
				OnPropertyChanged("b_FPS");
			}
		}


		/// <summary>
		/// Starts at 0 (collapsed); Btn_Extend_Click only ever moves it between 0 and 1.
		/// </summary>
		private int i_BtnStatus;

		public UC_HWMonitorItems()
		{
			this.InitializeComponent();
			// Makes XAML bindings resolve to the b_ properties of this instance.
			this.DataContext = this;

			// Without MB support the memory temperature and frequency boxes are hidden and memory
			// usage loses its margin; isSelectAll_Check then ignores the hidden boxes.
			if (!DataCenter.isSupportMB)
			{
				CB_Memory_Temp.Visibility = Visibility.Collapsed;
				CB_Memory_Freq.Visibility = Visibility.Collapsed;

				CB_Memory_Usage.Margin = new Thickness(0, 0, 0, 0);
			}
		}

		/// <summary>
		/// Runs only on user clicks of the select-all box.
		/// </summary>
		private void CB_SelectAll_Click(object sender, RoutedEventArgs e)
		{
			if (CB_SelectAll.IsChecked == true)
			{
				b_CPU_Temp = true;
				b_CPU_Freq = true;
				b_CPU_Usage = true;
				b_GPU_Temp = true;
				b_GPU_Freq = true;
				b_GPU_Usage = true;
				b_Memory_Usage = true;
				b_NPU_Freq = true;
				b_FPS = true;

				// Memory temperature and frequency are set only when supported and visible, so
				// hidden items are never selected by select-all.
				if (DataCenter.isSupportMB)
				{
					if (CB_Memory_Temp.Visibility == Visibility.Visible)
					{
						b_Memory_Temp = true;
					}

					if (CB_Memory_Freq.Visibility == Visibility.Visible)
					{
						b_Memory_Freq = true;
					}
				}

				DataCenter._UC_ViewXpander.Update_ApplyBtn(true);
			}
			else
			{
				b_CPU_Temp = false;
				b_CPU_Freq = false;
				b_CPU_Usage = false;
				b_GPU_Temp = false;
				b_GPU_Freq = false;
				b_GPU_Usage = false;
				b_Memory_Temp = false;
				b_Memory_Freq = false;
				b_Memory_Usage = false;
				b_NPU_Freq = false;
				b_FPS = false;

				// Clearing everything disables apply only when the hardware-monitor view is the
				// selected one in DataCenter.
				if (DataCenter.b_7GZZ_isSelected_HWMonitor == true)
				{
					DataCenter._UC_ViewXpander.Update_ApplyBtn(false);
				}
			}
		}

		/// <summary>
		/// In multi mode apply is enabled only once two or more items are on; checking a first item
		/// gives a count of 1 and leaves the button alone. In single mode any check enables it.
		/// </summary>
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			if (CB_ShowMulti.IsChecked == true)
			{
				if (isSelected_MultiItem() == true)
				{
					DataCenter._UC_ViewXpander.Update_ApplyBtn(true);
				}
			}
			else
			{
				DataCenter._UC_ViewXpander.Update_ApplyBtn(true);
			}
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			// Setting IsChecked from code raises no Click, so CB_SelectAll_Click does not run here
			// and the other flags stay as they are.
			CB_SelectAll.IsChecked = false;

			if (CB_ShowMulti.IsChecked == true)
			{
				if (isSelected_MultiItem() == true)
				{
					Tb_MultiTips.Visibility = Visibility.Collapsed;
				}
				else
				{
					Tb_MultiTips.Visibility = Visibility.Visible;

					DataCenter._UC_ViewXpander.Update_ApplyBtn(false);
				}
			}

			// Same test as Check_All_NonSelect.
			if (b_CPU_Temp == false && b_CPU_Freq == false && b_CPU_Usage == false &&
				b_GPU_Temp == false && b_GPU_Freq == false && b_GPU_Usage == false &&
				b_Memory_Temp == false && b_Memory_Freq == false && b_Memory_Usage == false &&
				b_NPU_Freq == false && b_FPS == false)
			{
				if (DataCenter.b_7GZZ_isSelected_HWMonitor == true)
				{
					DataCenter._UC_ViewXpander.Update_ApplyBtn(false);
				}
			}
		}

		/// <summary>
		/// Leaving multi mode restores the interval text and combo box to enabled and fully opaque,
		/// hides the tip, and re-enables apply if anything is selected.
		/// </summary>
		private void CB_ShowMulti_Unchecked(object sender, RoutedEventArgs e)
		{
			Tb_ChangeSec.IsEnabled = true;
			CBox_ChangeSec.IsEnabled = true;

			Tb_ChangeSec.Opacity = 1.0;
			CBox_ChangeSec.Opacity = 1.0;

			Tb_MultiTips.Visibility = Visibility.Collapsed;

			if (Check_All_NonSelect() == false)
			{
				DataCenter._UC_ViewXpander.Update_ApplyBtn(true);
			}
		}

		private void CB_ShowMulti_Checked(object sender, RoutedEventArgs e)
		{
			// Multi mode needs at least two items; otherwise the tip is shown and apply is
			// disabled.
			if (isSelected_MultiItem() == true)
			{
				Tb_MultiTips.Visibility = Visibility.Collapsed;
			}
			else
			{
				Tb_MultiTips.Visibility = Visibility.Visible;

				DataCenter._UC_ViewXpander.Update_ApplyBtn(false);
			}
		}

		private void Btn_Extend_Click(object sender, RoutedEventArgs e)
		{
			// Switches between height 478 with the collapse style and height 85 with the expand
			// style.
			if (i_BtnStatus < 1)
			{
				Btn_Extend.Style = TryFindResource("Style_EZDisplay_Collapse_Btn") as Style;
				this.Height = 478;
				i_BtnStatus++;
			}
			else
			{
				Btn_Extend.Style = TryFindResource("Style_EZDisplay_Expand_Btn") as Style;
				this.Height = 85;
				i_BtnStatus--;
			}
		}

		/// <summary>
		/// Counts the true flags. For example, CPU_Temp plus FPS gives 2 and returns true, while
		/// FPS alone gives 1 and returns false.
		/// </summary>
		public bool isSelected_MultiItem()
		{
			if ((new bool[] { b_CPU_Temp, b_CPU_Freq, b_CPU_Usage,
							b_GPU_Temp, b_GPU_Freq, b_GPU_Usage,
							b_Memory_Temp, b_Memory_Freq, b_Memory_Usage,
							b_NPU_Freq, b_FPS }.Count(b => b)) > 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool Check_All_NonSelect()
		{
			if (b_CPU_Temp == false && b_CPU_Freq == false && b_CPU_Usage == false &&
				b_GPU_Temp == false && b_GPU_Freq == false && b_GPU_Usage == false &&
				b_Memory_Temp == false && b_Memory_Freq == false && b_Memory_Usage == false &&
				b_NPU_Freq == false && b_FPS == false)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the IsChecked state of the visible boxes, not the flags, and returns true only
		/// when none of them is false. A null IsChecked counts as checked. If no box is visible, it
		/// returns false.
		/// </summary>
		public bool isSelectAll_Check()
		{
			bool b = false;
			var list = new List<CheckBox>();
			if (CB_CPU_Temp.Visibility == Visibility.Visible)
				list.Add(CB_CPU_Temp);

			if (CB_CPU_Freq.Visibility == Visibility.Visible)
				list.Add(CB_CPU_Freq);

			if (CB_CPU_Usage.Visibility == Visibility.Visible)
				list.Add(CB_CPU_Usage);

			if (CB_GPU_Temp.Visibility == Visibility.Visible)
				list.Add(CB_GPU_Temp);

			if (CB_GPU_Freq.Visibility == Visibility.Visible)
				list.Add(CB_GPU_Freq);

			if (CB_GPU_Usage.Visibility == Visibility.Visible)
				list.Add(CB_GPU_Usage);

			if (CB_Memory_Temp.Visibility == Visibility.Visible)
				list.Add(CB_Memory_Temp);

			if (CB_Memory_Freq.Visibility == Visibility.Visible)
				list.Add(CB_Memory_Freq);

			if (CB_Memory_Usage.Visibility == Visibility.Visible)
				list.Add(CB_Memory_Usage);

			if (CB_NPU_Freq.Visibility == Visibility.Visible)
				list.Add(CB_NPU_Freq);

			if (CB_FPS.Visibility == Visibility.Visible)
				list.Add(CB_FPS);

			if (list != null && list.Count > 0)
			{
				b = !list.Any(x => x.IsChecked == false);
			}
			return b;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Because every setter calls this method, select-all refreshes the tip after each
		/// assignment. When multi mode is off, the tip's visibility is not changed here.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

			if (CB_ShowMulti.IsChecked == true)
			{
				if (isSelected_MultiItem() == true)
				{
					Tb_MultiTips.Visibility = Visibility.Collapsed;
				}
				else
				{
					Tb_MultiTips.Visibility = Visibility.Visible;
				}
			}
		}
	}
}
