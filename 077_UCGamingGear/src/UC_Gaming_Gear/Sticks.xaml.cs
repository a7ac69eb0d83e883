/*
 * Maps each stick's two-handle range slider to that stick's deadzone values by inversion: Deadzone
 * is 100 minus the upper handle, and EdgeDeadzone is 100 minus the lower handle. Each handle
 * change writes the view model, runs the shared save command and logs the pair. Loading applies
 * the inverse mapping to the sliders of the Sticks instance held by DataCenter. The default button
 * sets each stick to full range, which stores Deadzone 0 and EdgeDeadzone 100.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using UC_Gaming_Gear.PELRAVELGamePadModels;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Sticks.xaml 的互動邏輯
    /// </summary>
    public partial class Sticks : UserControl
    {
        public SticksViewModel ViewModel { get; set; }
        public Sticks()
        {
            InitializeComponent();
            ViewModel = new SticksViewModel();
            this.DataContext = ViewModel;

            // Both handles of a slider feed the same handler, so moving either handle recomputes
            // and saves both values for that stick.
            LeftSTICKRangeSlider.Handler_LowerValueChange += SetSTICK_Left;
            LeftSTICKRangeSlider.Handler_UpperValueChange += SetSTICK_Left;
            RightSTICKRangeSlider.Handler_LowerValueChange += SetSTICK_Right;
            RightSTICKRangeSlider.Handler_UpperValueChange += SetSTICK_Right;
        }


        /// <summary>
        /// Example: upper 85 and lower 10 give Deadzone 15 and EdgeDeadzone 90; Convert.ToInt32
        /// rounds halves to even, so an upper value of 84.5 gives 84 and Deadzone 16.
        /// </summary>
        public void SetSTICK_Left(object sender, EventArgs e)
        {
            try
            {
               ViewModel.LS.Deadzone =(100- Convert.ToInt32(LeftSTICKRangeSlider.UpperValue));
               ViewModel.LS.EdgeDeadzone =(100- Convert.ToInt32(LeftSTICKRangeSlider.LowerValue));
                // The save command runs on every handle change event, with no wait for mouse
                // release.
                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                // In the log, "Low" is the Deadzone and "Upper" is the EdgeDeadzone, each rebuilt
                // from the slider value formatted with F0.
                DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (100 - Convert.ToInt32(LeftSTICKRangeSlider.UpperValue.ToString("F0"))).ToString() + "/Upper : "
                           + (100 - Convert.ToInt32(LeftSTICKRangeSlider.LowerValue.ToString("F0"))).ToString());
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }
        }

        /// <summary>
        /// Right-stick counterpart of SetSTICK_Left, with the same inversion and save.
        /// </summary>
        public void SetSTICK_Right(object sender, EventArgs e)
        {
            try
            {
               ViewModel.RS.Deadzone = (100 - Convert.ToInt32(RightSTICKRangeSlider.UpperValue));
               ViewModel.RS.EdgeDeadzone = (100 - Convert.ToInt32(RightSTICKRangeSlider.LowerValue));
                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (100 - Convert.ToInt32(RightSTICKRangeSlider.UpperValue.ToString("F0"))).ToString() + "/Upper : "
                           + (100 - Convert.ToInt32(RightSTICKRangeSlider.LowerValue.ToString("F0"))).ToString());
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns early when either stick model is null.
                if (ViewModel?.LS == null || ViewModel?.RS == null) return;

                // Writes to the sliders of the Sticks control stored in DataCenter, which need not
                // be this instance; a Deadzone of 15 becomes an UpperValue of 85, the inverse of
                // SetSTICK_Left.
                if (DataCenter._GC300W?.GC300W_Sticks != null)
                {
                    DataCenter._GC300W.GC300W_Sticks.LeftSTICKRangeSlider.UpperValue = 100 - ViewModel.LS.Deadzone;
                    DataCenter._GC300W.GC300W_Sticks.LeftSTICKRangeSlider.LowerValue = 100 - ViewModel.LS.EdgeDeadzone;
                    DataCenter._GC300W.GC300W_Sticks.RightSTICKRangeSlider.UpperValue = 100 - ViewModel.RS.Deadzone;
                    DataCenter._GC300W.GC300W_Sticks.RightSTICKRangeSlider.LowerValue = 100 - ViewModel.RS.EdgeDeadzone;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("Sticks-UserControl_Loaded", ex);
            }
        }


        /// <summary>
        /// Each stick is reset in its own try block, so a failure on the left stick still lets the
        /// right stick reset.
        /// </summary>
        private void Button_Stick_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LeftSTICKRangeSlider.UpperValue=100;
                LeftSTICKRangeSlider.LowerValue=0;
                ViewModel.LS.Deadzone = (100 - Convert.ToInt32(LeftSTICKRangeSlider.UpperValue));
                ViewModel.LS.EdgeDeadzone = (100 - Convert.ToInt32(LeftSTICKRangeSlider.LowerValue));
                // Saves through the proxy's SaveProfile and then the SaveCommand, once for each
                // stick.
                DataCenter._GC300W.entry.Proxy.SaveProfile();
                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (100 - Convert.ToInt32(LeftSTICKRangeSlider.UpperValue.ToString("F0"))).ToString() + "/Upper : "
                           + (100 - Convert.ToInt32(LeftSTICKRangeSlider.LowerValue.ToString("F0"))).ToString());
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }

            try
            {
                RightSTICKRangeSlider.UpperValue = 100;
                RightSTICKRangeSlider.LowerValue = 0;
                ViewModel.RS.Deadzone = (100 - Convert.ToInt32(RightSTICKRangeSlider.UpperValue));
                ViewModel.RS.EdgeDeadzone = (100 - Convert.ToInt32(RightSTICKRangeSlider.LowerValue));
                DataCenter._GC300W.entry.Proxy.SaveProfile();
                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (100 - Convert.ToInt32(RightSTICKRangeSlider.UpperValue.ToString("F0"))).ToString() + "/Upper : "
                           + (100 - Convert.ToInt32(RightSTICKRangeSlider.LowerValue.ToString("F0"))).ToString());
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }
        }
    }
}
