/*
 * Keeps eight on/off flags for the PSU monitor items and keeps the PSU Apply button on
 * DataCenter._UC_ViewXpander and the multi-select tip Tb_MultiTips in step with them. Every flag
 * setter goes through OnPropertyChanged, which raises PropertyChanged and, while CB_ShowMulti is
 * checked, shows the tip until more than one flag is set. The checkbox handlers decide when to
 * call Update_ApplyBtn_PSU with true or false. With multi-display on, Apply is enabled only once
 * two or more items are set; with it off, one is enough. A separate button switches the control's
 * height between 85 and 408.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_EZ_Display
{
    public partial class UC_PSU_MonitorItems : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// All eight flag properties work the same way: the setter stores the value and calls
		/// OnPropertyChanged with its own name, so a setter also refreshes the multi-select tip.
		/// </summary>
		public bool b_Efficiency
		{
			get
			{
				return this._Efficiency;
			}
			set
			{
				this._Efficiency = value;
				this.OnPropertyChanged("b_Efficiency");
			}
		}

		public bool b_Temp
		{
			get
			{
				return this._Temp;
			}
			set
			{
				this._Temp = value;
				this.OnPropertyChanged("b_Temp");
			}
		}

		public bool b_FanSpeed
		{
			get
			{
				return this._FanSpeed;
			}
			set
			{
				this._FanSpeed = value;
				this.OnPropertyChanged("b_FanSpeed");
			}
		}

		public bool b_OutputWatt
		{
			get
			{
				return this._OutputWatt;
			}
			set
			{
				this._OutputWatt = value;
				this.OnPropertyChanged("b_OutputWatt");
			}
		}

		public bool b_12VOutput
		{
			get
			{
				return this._12VOutput;
			}
			set
			{
				this._12VOutput = value;
				this.OnPropertyChanged("b_12VOutput");
			}
		}

		public bool b_5VOutput
		{
			get
			{
				return this._5VOutput;
			}
			set
			{
				this._5VOutput = value;
				this.OnPropertyChanged("b_5VOutput");
			}
		}

		public bool b_3dot3VOutput
		{
			get
			{
				return this._3dot3VOutput;
			}
			set
			{
				this._3dot3VOutput = value;
				this.OnPropertyChanged("b_3dot3VOutput");
			}
		}

		public bool b_TotalRuntime
		{
			get
			{
				return this._TotalRuntime;
			}
			set
			{
				this._TotalRuntime = value;
				this.OnPropertyChanged("b_TotalRuntime");
			}
		}

		public UC_PSU_MonitorItems()
		{
			this.InitializeComponent();
			// Pointing DataContext at the control itself lets bindings in its markup reach the b_
			// properties directly.
			base.DataContext = this;
		}

		/// <summary>
		/// Does nothing while _UC_ViewXpander is null. With CB_ShowMulti checked, a check enables
		/// Apply only once two or more items are set; with one item set, Apply is left unchanged.
		/// </summary>
		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			if (DataCenter._UC_ViewXpander != null)
			{
				if (this.CB_ShowMulti.IsChecked.GetValueOrDefault())
				{
					if (this.isSelected_MultiItem())
					{
						DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(true);
						return;
					}
				}
				else
				{
					DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(true);
				}
			}
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			// Any item being cleared means not all eight are set, so the select-all box is cleared
			// too.
			this.CB_SelectAll.IsChecked = new bool?(false);
			if (this.CB_ShowMulti.IsChecked.GetValueOrDefault())
			{
				if (this.isSelected_MultiItem())
				{
					this.Tb_MultiTips.Visibility = Visibility.Collapsed;
				}
				else
				{
					this.Tb_MultiTips.Visibility = Visibility.Visible;
					DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(false);
				}
			}
			// The DataCenter flag must also be true before Apply is disabled. With it false,
			// clearing the last item leaves Apply unchanged.
			if (!this.b_Efficiency && !this.b_Temp && !this.b_FanSpeed && !this.b_OutputWatt && !this.b_12VOutput && !this.b_5VOutput && !this.b_3dot3VOutput && !this.b_TotalRuntime && DataCenter.b_7GZZ_isSelected_PSU_HWMonitor)
			{
				DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(false);
			}
		}

		/// <summary>
		/// Checking multi-display with fewer than two items set shows the tip and disables Apply.
		/// </summary>
		private void CB_ShowMulti_Checked(object sender, RoutedEventArgs e)
		{
			if (this.isSelected_MultiItem())
			{
				this.Tb_MultiTips.Visibility = Visibility.Collapsed;
				return;
			}
			this.Tb_MultiTips.Visibility = Visibility.Visible;
			DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(false);
		}

		/// <summary>
		/// Leaving multi-display re-enables the change-seconds controls at full opacity. Apply is
		/// enabled only if at least one item is still set.
		/// </summary>
		private void CB_ShowMulti_Unchecked(object sender, RoutedEventArgs e)
		{
			this.Tb_ChangeSec.IsEnabled = true;
			this.CBox_ChangeSec.IsEnabled = true;
			this.Tb_ChangeSec.Opacity = 1.0;
			this.CBox_ChangeSec.Opacity = 1.0;
			this.Tb_MultiTips.Visibility = Visibility.Collapsed;
			if (!this.Check_All_NonSelect())
			{
				DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(true);
			}
		}

		/// <summary>
		/// Each of the eight setters raises its own change notification, so the tip is re-evaluated
		/// after every assignment and ends in its final state.
		/// </summary>
		private void CB_SelectAll_Click(object sender, RoutedEventArgs e)
		{
			if (this.CB_SelectAll.IsChecked.GetValueOrDefault())
			{
				this.b_Efficiency = true;
				this.b_Temp = true;
				this.b_FanSpeed = true;
				this.b_OutputWatt = true;
				this.b_12VOutput = true;
				this.b_5VOutput = true;
				this.b_3dot3VOutput = true;
				this.b_TotalRuntime = true;
				DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(true);
				return;
			}
			this.b_Efficiency = false;
			this.b_Temp = false;
			this.b_FanSpeed = false;
			this.b_OutputWatt = false;
			this.b_12VOutput = false;
			this.b_5VOutput = false;
			this.b_3dot3VOutput = false;
			this.b_TotalRuntime = false;
			// When clearing, Apply is disabled only under the same DataCenter flag as in
			// CheckBox_Unchecked.
			if (DataCenter.b_7GZZ_isSelected_PSU_HWMonitor)
			{
				DataCenter._UC_ViewXpander.Update_ApplyBtn_PSU(false);
			}
		}

		public bool Check_All_NonSelect()
		{
			return !this.b_Efficiency && !this.b_Temp && !this.b_FanSpeed && !this.b_OutputWatt && !this.b_12VOutput && !this.b_5VOutput && !this.b_3dot3VOutput && !this.b_TotalRuntime;
		}

		/// <summary>
		/// i_BtnStatus only moves between 0 and 1. A first click from 0 gives the collapse style
		/// and height 408 and sets it to 1. The next click restores the expand style and height 85
		/// and sets it back to 0.
		/// </summary>
		private void Btn_Extend_Click(object sender, RoutedEventArgs e)
		{
			if (this.i_BtnStatus < 1)
			{
				this.Btn_Extend.Style = (base.TryFindResource("Style_EZDisplay_Collapse_Btn") as Style);
				base.Height = 408.0;
				this.i_BtnStatus++;
				return;
			}
			this.Btn_Extend.Style = (base.TryFindResource("Style_EZDisplay_Expand_Btn") as Style);
			base.Height = 85.0;
			this.i_BtnStatus--;
		}

		/// <summary>
		/// Counts the set flags. For example, Temp and FanSpeed set gives 2, which is more than 1,
		/// so true; a single set flag gives false.
		/// </summary>
		public bool isSelected_MultiItem()
		{
			return new bool[]
			{
				this.b_Efficiency,
				this.b_Temp,
				this.b_FanSpeed,
				this.b_OutputWatt,
				this.b_12VOutput,
				this.b_5VOutput,
				this.b_3dot3VOutput,
				this.b_TotalRuntime
			}.Count((bool b) => b) > 1;
		}

		public bool isSelectAll_Check()
		{
			return this.b_Efficiency && this.b_Temp && this.b_FanSpeed && this.b_OutputWatt && this.b_12VOutput && this.b_5VOutput && this.b_3dot3VOutput && this.b_TotalRuntime;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Callers pass the property name explicitly, so CallerMemberName is not relied on. The tip
		/// logic runs after listeners have been notified.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
			// The tip is only touched while multi-display is checked; otherwise its visibility is
			// left as it is.
			if (this.CB_ShowMulti.IsChecked.GetValueOrDefault())
			{
				if (this.isSelected_MultiItem())
				{
					this.Tb_MultiTips.Visibility = Visibility.Collapsed;
					return;
				}
				this.Tb_MultiTips.Visibility = Visibility.Visible;
			}
		}

		private bool _Efficiency;

		private bool _Temp;

		private bool _FanSpeed;

		private bool _OutputWatt;

		private bool _12VOutput;

		private bool _5VOutput;

		private bool _3dot3VOutput;

		private bool _TotalRuntime;

		private int i_BtnStatus;
	}
}
