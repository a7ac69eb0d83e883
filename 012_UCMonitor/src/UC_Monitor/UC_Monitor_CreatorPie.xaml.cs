/*
 * Drives a ring gauge whose size, style and visible caption area depend on the platform code, NPU
 * support, the control's Name and the unit tag. Loaded and ProcessProgress both restyle the ring
 * from these inputs, and Loaded also fixes sizes and margins. Value changes run as blocking loops
 * that step the ring every 5 ms through the dispatcher, so ThreadUpdateUI and ProcessProgress
 * belong on a worker thread. The loaded flag lets the ProcessProgress loops stop once the control
 * is unloaded.
 */
using System.Windows.Controls;
using System;
using System.Windows;
using System.Threading;

namespace UC_Monitor
{
    /// <summary>
    /// Interaction logic for UC_Monitor_CreatorPie.xaml
    /// </summary>
    public partial class UC_Monitor_CreatorPie : UserControl
    {
        /// <summary>
        /// Set in Loaded and cleared in Unloaded. Only the ProcessProgress loops check it;
        /// ThreadUpdateUI runs to its target regardless.
        /// </summary>
        private bool bloaded = false;
        public UC_Monitor_CreatorPie()
        {
            InitializeComponent();
            _progress.Value = 0;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            bloaded = true;
            // The unit tag is kept on _progress and defaults to a percent sign. It later decides
            // between the percent and MHz styles.
            _progress.Tag = this.Tag==null?"%":this.Tag;
            _progress.Value = 0;

            // Platform 10 with NPU support gives the control named Pie_NPU the wrap panel and a
            // 500-unit ring, and gives every other instance a 428-unit ring with its border.
            // Without NPU support the ring is 475 units and the tag picks the caption: a percent
            // tag shows the wrap panel, and anything else shows the border with the MHz style.
            if(DataCenter.PlatformInfo != null && DataCenter.PlatformInfo.UI_Platform == 10)
            {
                if (DataCenter.SupportNPU)
                {
                    if (this.Name == "Pie_NPU")
                    {
                        _WrapPanel.Visibility = System.Windows.Visibility.Visible;
                        _Boarder.Visibility = System.Windows.Visibility.Collapsed;
                        // SetResourceReference attaches the style as a dynamic resource, so a
                        // later change to that resource restyles the ring.
                        _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_NPU");
                        _progress.Width = 500;
                        _progress.Height = 500;
                    }
                    else
                    {
                        _progress.Width = 428;
                        _progress.Height = 428;
                        _Boarder.Margin = new Thickness(0, 122, 0, 0);
                        _Boarder.Width = 428;
                        _Boarder.Height = 310;
                        _WrapPanel.Visibility = System.Windows.Visibility.Collapsed;
                        _Boarder.Visibility = System.Windows.Visibility.Visible;
                        _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_s");
                    }
                }
                else
                {
                    _progress.Width = 475;
                    _progress.Height = 475;
                    _Boarder.Margin = new Thickness(0, 147, 0, 0);
                    _Boarder.Width = 475;
                    _Boarder.Height = 335;
                    _WrapPanel.Visibility = Convert.ToString(_progress.Tag)=="%"?Visibility.Visible:Visibility.Collapsed;
                    _Boarder.Visibility = System.Windows.Visibility.Collapsed;
                    if (Convert.ToString(_progress.Tag) == "%")
                    {
                        _Boarder.Visibility = System.Windows.Visibility.Collapsed;
                        _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar");
                    }
                    else
                    {
                        _Boarder.Visibility = System.Windows.Visibility.Visible;
                        _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_MHz");
                    }
                }
            }
            else
            {
                // All other platforms share the 428-unit layout with the border visible; only the
                // style differs, depending on whether the Name is Pie_NPU.
                _progress.Width = 428;
                _progress.Height = 428;
                _Boarder.Margin = new Thickness(0, 122, 0, 0);
                _Boarder.Width = 428;
                _Boarder.Height = 310;
                _WrapPanel.Visibility = System.Windows.Visibility.Collapsed;
                _Boarder.Visibility = System.Windows.Visibility.Visible;
                if (this.Name == "Pie_NPU")
                    _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_NPU");
                else
                    _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar");
            }
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            bloaded = false;
        }

        /// <summary>
        /// Steps the ring by 1 every 5 ms toward value, blocking the caller, so call it off the UI
        /// thread. The value is read through the dispatcher. A fractional target ends one step
        /// past it, e.g. 10 rising to 10.5 stops at 11.
        /// </summary>
        public void ThreadUpdateUI(double value)
        {
            if (ReadProgressValue() > value)
            {
                while (ReadProgressValue() > value)
                {
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value--;
                    }));
                    Thread.Sleep(5);
                }
            }
            else
            {
                if (ReadProgressValue() < value)
                {
                    while (ReadProgressValue() < value)
                    {
                        _progress.Dispatcher.Invoke(new Action(() =>
                        {
                            _progress.Value++;
                        }));
                        Thread.Sleep(5);
                    }
                }
            }
        }


        /// <summary>
        /// The progress value can only be read on its dispatcher thread, so the read goes through
        /// Invoke. The Func overload returns an object, hence the cast.
        /// </summary>
        private double ReadProgressValue()
        {
            return (double)_progress.Dispatcher.Invoke(new Func<double>(() => _progress.Value));
        }

        /// <summary>
        /// Sets the tag and restyles the ring, then steps Value from 1 upward every 5 ms until the
        /// counter passes value, stopping early on unload. Unlike Loaded, it leaves sizes and
        /// margins alone. On platform 10 with NPU support it only toggles visibility and does not
        /// reassign the style.
        /// </summary>
        public void ProcessProgress(int value, int Real_Value, string sTag ,bool bCore = true)
        {
            short i = 0;

            _progress.Dispatcher.Invoke(new Action(() =>
            {
                _progress.Tag = sTag;
                if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    if (DataCenter.SupportNPU)
                    {
                        if (this.Name == "Pie_NPU")
                        {
                            _WrapPanel.Visibility = System.Windows.Visibility.Visible;
                            _Boarder.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            _WrapPanel.Visibility = System.Windows.Visibility.Collapsed;
                            _Boarder.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        _WrapPanel.Visibility = Convert.ToString(_progress.Tag) == "%" ? Visibility.Visible : Visibility.Collapsed;
                        _Boarder.Visibility = System.Windows.Visibility.Collapsed;
                        if (Convert.ToString(_progress.Tag) == "%")
                        {
                            _Boarder.Visibility = System.Windows.Visibility.Collapsed;
                            _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar");
                        }
                        else
                        {
                            _Boarder.Visibility = System.Windows.Visibility.Visible;
                            _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_MHz");
                        }
                    }
                }
                else
                {
                    _WrapPanel.Visibility = System.Windows.Visibility.Collapsed;
                    _Boarder.Visibility = System.Windows.Visibility.Visible;
                    if (this.Name == "Pie_NPU")
                        _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar_NPU");
                    else
                        _progress.SetResourceReference(FrameworkElement.StyleProperty, "MT_LoopProcessBar");
                }
             
            }));
            if (bCore)
            {
                while (i++ <= value)
                {
                    if (!bloaded)
                        break;
                    //处理Value值
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value = i;
                        // With bCore, the caption scales the step to Real_Value in integer
                        // arithmetic. For example, value 360 and Real_Value 50 give 180*50/360 =
                        // 25 at step 180. A value of 0 shows 0 and never divides.
                        _text_value.Text = (value == 0 ? 0 : i * Real_Value / value).ToString(DataCenter.TheCulture);
                    }));
                    Thread.Sleep(5);
                }
            }
            else
            {
                while (i++ <= value)
                {
                    if (!bloaded)
                        break;
                    //处理Value值
                    _progress.Dispatcher.Invoke(new Action(() =>
                    {
                        _progress.Value = i;
                        // Otherwise the caption is the step as a truncated share of 360, e.g. step
                        // 180 shows 50 and step 90 shows 25.
                        _text_value.Text = (i * 100 / 360).ToString(DataCenter.TheCulture);
                    }));
                    Thread.Sleep(5);
                }

            }

            // A zero reading overrides whatever the loop reached, forcing both the ring and the
            // caption back to 0 after the animation.
            if(Real_Value == 0)
            {
                _progress.Dispatcher.Invoke(new Action(() =>
                {
                    _progress.Value = 0;
                    _text_value.Text = "0";
                }));
            }
        }
    }
}
