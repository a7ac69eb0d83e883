/*
 * Restyles the delay-time label when its radio button toggles, enables or disables groups of
 * controls from one flag, and passes mouse-wheel scrolling from an inner ScrollViewer to the
 * nearest enclosing one once the inner one reaches its edge. Exceptions in the scroll path are
 * logged through the main window instead of propagating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Resources;

namespace UC_Gaming_Gear
{
	/// <summary>
	/// UC_GK50LP_All.xaml 的互動邏輯
	/// </summary>
	public partial class UC_GK50LP_All : System.Windows.Controls.UserControl
	{

		/// <summary>
		/// Paired with the UnChecked handler below so that Text_ms always shows the selected or the
		/// normal style; TryFindResource returns null for a missing key, which clears the style.
		/// </summary>
		private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
		{
			Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;

		}

		private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
		{
			Text_ms.Style = TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
		}

		/// <summary>
		/// True shows _Border and disables Save and Clear; false hides it with Hidden, so it keeps
		/// its layout space, and re-enables both buttons.
		/// </summary>
		private void SetBorder(bool result)
		{
			if (result)
			{
				_Border.Visibility = Visibility.Visible;

				Button_MacroSettingSave.IsEnabled = false;
				Button_MacroSettingClear.IsEnabled = false;
			}

			else
			{
				_Border.Visibility = Visibility.Hidden;

				Button_MacroSettingSave.IsEnabled = true;
				Button_MacroSettingClear.IsEnabled = true;
			}
		}

		/// <summary>
		/// The same flag is passed on to SetBorder, so the module, layout, language and default
		/// controls are disabled exactly when the border shows and Save and Clear are off.
		/// </summary>
		private void SetOthers(bool result)
		{
			if (result)
			{
				MacroModule.IsEnabled = false;
				ProfileModule.IsEnabled = false;

				GK50LP_ComboBox_LanguageUS.IsEnabled = false;
				GK50LP_ComboBox_LanguageEU.IsEnabled = false;
				GK50LP_US.IsEnabled = false;
				GK50LP_EU.IsEnabled = false;
				GK50LP_JP.IsEnabled = false;

				Button_Default.IsEnabled = false;
			}
			else
			{
				MacroModule.IsEnabled = true;
				ProfileModule.IsEnabled = true;

				GK50LP_ComboBox_LanguageUS.IsEnabled = true;
				GK50LP_ComboBox_LanguageEU.IsEnabled = true;
				GK50LP_US.IsEnabled = true;
				GK50LP_EU.IsEnabled = true;
				GK50LP_JP.IsEnabled = true;

				Button_Default.IsEnabled = true;
			}

			SetBorder(result);
		}

		/// <summary>
		/// The search starts at the child's visual parent, so the child itself is never returned
		/// even if it is a T.
		/// </summary>
		private static T FindParent<T>(DependencyObject child) where T : DependencyObject
		{
			try
			{
				// Get the parent DependencyObject
				DependencyObject parentObject = VisualTreeHelper.GetParent(child);

				// If parentObject is null, return null
				while (parentObject != null && !(parentObject is T))
				{
					// Keep going to the next parent in the tree
					parentObject = VisualTreeHelper.GetParent(parentObject);
				}

				// Return the found parent, or null if not found
				return parentObject as T;
			}
			catch(Exception e)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", e);

				return null;
			}
			
		}

		private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			try
			{
				ScrollViewer sv = sender as ScrollViewer;
				if (sv != null)
				{
					double verticalOffset = sv.VerticalOffset;
					double scrollableHeight = sv.ScrollableHeight;

					bool isScrollDown = e.Delta < 0;
					bool isScrollUp = e.Delta > 0;

					// The inner viewer can still scroll in the wheel's direction, so it handles
					// the wheel itself.
					if ((isScrollDown && verticalOffset < scrollableHeight) || (isScrollUp && verticalOffset > 0))
						return;

					var parent = FindParent<ScrollViewer>(sv);
					if (parent != null)
					{
						// Delta is an int, so Delta / 3 truncates: one notch up (120) changes the
						// offset by -40, one notch down (-120) by +40.
						parent.ScrollToVerticalOffset(parent.VerticalOffset - e.Delta / 3);
					}
				}
            }
			catch (Exception exc)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", exc);
			}
        }
    }
}
