/*
 * Frees memory on request. The button sends a free-memory command through the shared client, reads
 * the reply as a megabyte count and shows it as a localized caption. The caption's opacity is
 * animated to 1 over two seconds, and the text is cleared when the storyboard completes. Loaded
 * empties the caption so each load starts blank.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Media.Animation;

namespace UC_Monitor
{
    /// <summary>
    /// Interaction logic for UC_Monitor_FreeUp.xaml
    /// </summary>
    public partial class UC_Monitor_FreeUp : UserControl
    {
        public UC_Monitor_FreeUp()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            text_freeup.Text = "";
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Runs on the UI thread, which waits until SendData returns. An empty or null reply is
        /// only logged. Any exception from the send or decoding is logged, along with the decoded
        /// text when a reply had arrived.
        /// </summary>
        private void Button_Freeup_Click(object sender, RoutedEventArgs e)
        {
            double dvalue;
            byte[] bmsg = null;
            string svalue = string.Empty;

            try
            {
                bmsg = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_Common_Engine_FreeMemory);

                if (bmsg != null && bmsg.Length > 0)
                {
                    svalue = System.Text.Encoding.UTF8.GetString(bmsg);

                    try
                    {
                        dvalue = double.TryParse(svalue, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out double result) ? result : Convert.ToDouble(svalue);
                    }
                    catch
                    {
                        dvalue = 0;
                        DataCenter.Print("Failed to parse free memory value: " + svalue);
                    }

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // A missing T_BM_FreeUp resource yields null, which concatenates as
                            // empty. The 0 format rounds, so 512.7 shows as 513 MB.
                            text_freeup.Text = (this.TryFindResource("T_BM_FreeUp") as string) + " " + dvalue.ToString("0", DataCenter.TheCulture) + " MB";

                            Storyboard storyboard1 = new Storyboard();
                            DoubleAnimation doubleAnimation1 = new DoubleAnimation();
                            doubleAnimation1.To = 1;
                            doubleAnimation1.Duration = TimeSpan.FromSeconds(2);
                            // Stop releases the animated opacity at the end so it returns to its
                            // base value; Storyboard_Completed then clears the caption.
                            doubleAnimation1.FillBehavior = FillBehavior.Stop;
                            Storyboard.SetTarget(doubleAnimation1, text_freeup);
                            Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath("(TextBlock.Opacity)"));
                            storyboard1.Children.Add(doubleAnimation1);
                            storyboard1.Duration = doubleAnimation1.Duration;
                            storyboard1.Completed += Storyboard_Completed;
                            storyboard1.Begin();
                        }
                        catch (Exception ex)
                        {
                            DataCenter.Print("Button_Freeup_Click2 : " + ex.Message);
                        }
                    }));
                }
                else
                {
                    DataCenter.Print("Button_Freeup_Click : No data received from the client.");
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Button_Freeup_Click : " + ex.Message);
                if (bmsg != null)
                {
                    DataCenter.Print("svalue : " + svalue);
                }
            }
        }


        private void Storyboard_Completed(object sender, EventArgs e)
        {
            text_freeup.Text = "";
        }
    }
}
