/*
 * Implements a vertical two-thumb range slider whose thumbs sit on a canvas track, each placed at
 * a top offset proportional to its value between Minimum and Maximum. Value callbacks and the
 * Loaded and SizeChanged handlers call RefreshUI, which positions the thumbs, writes their labels
 * and resizes both indicator bands. Minimum and Maximum changes only reposition the thumbs, and
 * allowed-range changes only resize the allowed band. Dragging a thumb turns its clamped pixel
 * position back into a rounded value and sets a flag; releasing the mouse then keeps at least one
 * whole unit between the values and raises the matching event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// DoubleSlider.xaml 的互動邏輯
    /// </summary>
    public partial class DoubleSlider : UserControl
    {
        public DoubleSlider()
        {
            InitializeComponent();

            // Load 完成後刷新 UI
            this.Loaded += (s, e) =>
            {
                // Queued at Loaded dispatcher priority so the refresh runs after the current
                // layout work and reads measured sizes such as Track.ActualHeight.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RefreshUI();
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            };

            // Every pixel position depends on the track height, so any resize recomputes all of
            // them.
            this.SizeChanged += (s, e) =>
            {
                RefreshUI();
            };
        }

        /// <summary>
        /// Raised on mouse release, not during the drag: the upper event after a lower-thumb drag,
        /// the lower event after an upper-thumb drag.
        /// </summary>
        public event EventHandler Handler_UpperValueChange;
        public event EventHandler Handler_LowerValueChange;

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double LowerValue
        {
            get => (double)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public double UpperValue
        {
            get => (double)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        /// <summary>
        /// Limits how far the thumbs can be dragged. The drag handlers and the allowed band scale
        /// it by Maximum alone; for example, 20 of 100 on a 300-pixel track is 60 pixels down.
        /// </summary>
        public double AllowedMinimum
        {
            get => (double)GetValue(AllowedMinimumProperty);
            set => SetValue(AllowedMinimumProperty, value);
        }

        public double AllowedMaximum
        {
            get => (double)GetValue(AllowedMaximumProperty);
            set => SetValue(AllowedMaximumProperty, value);
        }

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(
                "Minimum",
                typeof(double),
                typeof(DoubleSlider),
                new PropertyMetadata(0.0, OnMinimumChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(
                "Maximum",
                typeof(double),
                typeof(DoubleSlider),
                new PropertyMetadata(100.0, OnMaximumChanged));

        public static readonly DependencyProperty LowerValueProperty =
            DependencyProperty.Register(
                "LowerValue",
                typeof(double),
                typeof(DoubleSlider),
                new PropertyMetadata(0.0, OnLowerValueChanged));

        public static readonly DependencyProperty UpperValueProperty =
            DependencyProperty.Register(
                "UpperValue",
                typeof(double),
                typeof(DoubleSlider),
                new PropertyMetadata(100.0, OnUpperValueChanged));

        public static readonly DependencyProperty AllowedMinimumProperty =
            DependencyProperty.Register(
                "AllowedMinimum",
                typeof(double),
                typeof(DoubleSlider),
                new PropertyMetadata(0.0, OnAllowedRangeChanged));

        public static readonly DependencyProperty AllowedMaximumProperty =
            DependencyProperty.Register(
                "AllowedMaximum",
                typeof(double),
                typeof(DoubleSlider),
                new PropertyMetadata(100.0, OnAllowedRangeChanged));

        private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleSlider slider = (DoubleSlider)d;
            // Both values are coerced again before the thumbs are repositioned for the new span;
            // the labels and bands wait for the next RefreshUI.
            slider.CoerceValue(LowerValueProperty);
            slider.CoerceValue(UpperValueProperty);
            slider.UpdateThumbsPosition();
        }

        private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleSlider slider = (DoubleSlider)d;
            slider.CoerceValue(LowerValueProperty);
            slider.CoerceValue(UpperValueProperty);
            slider.UpdateThumbsPosition();
        }

        /// <summary>
        /// Each flag is set by the other thumb's drag handler and read, then cleared, by that
        /// handler's own thumb on mouse-up.
        /// </summary>
        bool UpperValueChange = false;
        bool LowerValueChange = false;

        private static void OnLowerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleSlider slider = (DoubleSlider)d;
            slider.CoerceValue(LowerValueProperty);
            slider.RefreshUI();
        }

        private static void OnUpperValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleSlider slider = (DoubleSlider)d;
            slider.CoerceValue(UpperValueProperty);
            slider.RefreshUI();
        }

        private static void OnAllowedRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleSlider slider = (DoubleSlider)d;
            slider.UpdateAllowedRangeIndicator();
        }

        private void LowerThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The new pixel top is clamped below by the allowed minimum and above to one pixel
            // short of the upper thumb, so the thumbs cannot cross while dragging.
            double top = Canvas.GetTop(LowerThumb) + e.VerticalChange;
            double trackHeight = Track.ActualHeight;

            if (top < AllowedMinimum / Maximum * trackHeight) top = AllowedMinimum / Maximum * trackHeight;
            if (top > Canvas.GetTop(UpperThumb) - 1) top = Canvas.GetTop(UpperThumb) - 1;

            // Inverts UpdateThumbsPosition's mapping and rounds to a whole value. Example: Minimum
            // 0, Maximum 100, track 300 and top 61.5 give 20.5, rounded away from zero to 21.
            double newValue = Math.Round(Minimum + (top / trackHeight * (Maximum - Minimum)), MidpointRounding.AwayFromZero);
            // SetCurrentValue changes the value without replacing a binding; the change runs
            // OnLowerValueChanged, whose RefreshUI snaps the thumb to the rounded value.
            this.SetCurrentValue(LowerValueProperty, newValue);

            UpperValueChange = true;
        }

        private void UpperThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double top = Canvas.GetTop(UpperThumb) + e.VerticalChange;
            double trackHeight = Track.ActualHeight;

            // Mirror of the lower drag: capped at the allowed maximum and held at least one pixel
            // below the lower thumb.
            if (top > AllowedMaximum / Maximum * trackHeight) top = AllowedMaximum / Maximum * trackHeight;
            if (top < Canvas.GetTop(LowerThumb) + 1) top = Canvas.GetTop(LowerThumb) + 1;

            double newValue = Math.Round(Minimum + (top / trackHeight * (Maximum - Minimum)), MidpointRounding.AwayFromZero);
            this.SetCurrentValue(UpperValueProperty, newValue);

            LowerValueChange = true;
        }

        /// <summary>
        /// Finds the label inside the thumb's template, so ApplyTemplate is forced first. The label
        /// shows Maximum minus the value; for example, 30 of 100 reads 70.
        /// </summary>
        private void UpdateThumbValue(Thumb thumb, double value, string textBlockName)
        {
            if (thumb == null) return;
            thumb.ApplyTemplate();
            ControlTemplate template = thumb.Template;
            if (template != null)
            {
                TextBlock textBlock = template.FindName(textBlockName, thumb) as TextBlock;
                if (textBlock != null)
                {
                    textBlock.Text = (Maximum - value).ToString("F0");
                }
            }
        }

        private void UpdateThumbsPosition()
        {
            double trackHeight = Track.ActualHeight;
            // Before layout, or with an empty or inverted span, the thumbs stay where they are and
            // no division by zero happens.
            if (trackHeight <= 0 || Maximum <= Minimum) return;

            // Values map linearly to top offsets. Example: Minimum 0, Maximum 100, track 300 and
            // value 25 give 75 pixels.
            double lowerTop = (trackHeight * ((LowerValue - Minimum) / (Maximum - Minimum)));
            double upperTop = (trackHeight * ((UpperValue - Minimum) / (Maximum - Minimum)));

            Canvas.SetTop(LowerThumb, lowerTop);
            Canvas.SetTop(UpperThumb, upperTop);
        }

        private void UpdateRangeIndicator()
        {
            try
            {
                // 取得 thumb 的中心位置
                double lowerTop = Canvas.GetTop(LowerThumb) + LowerThumb.Height / 2;
                double upperTop = Canvas.GetTop(UpperThumb) + UpperThumb.Height / 2;

                // 將絕對位置轉換為相對 Track 的位置
                double relativeTop = lowerTop - Canvas.GetTop(Track);
                // The band spans from one thumb centre to the other. Adding the track top back
                // cancels the subtraction, so its top is the lower centre minus one pixel.
                // Example: thumbs at 40 and 160 with height 20 give top 49 and height 120.
                double height = upperTop - lowerTop;

                // 設定 RangeIndicator 的位置和大小
                Canvas.SetTop(RangeIndicator, relativeTop + Canvas.GetTop(Track) - 1);
                RangeIndicator.Height = height;
            }
            catch (Exception ex)
            {
                // Any exception goes to the main window's error log under this method's name
                // instead of propagating.
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateRangeIndicator", ex);
            }
        }

        private void UpdateAllowedRangeIndicator()
        {
            double trackHeight = Track.ActualHeight;
            // Allowed band in canvas coordinates. Example: track top 10, height 300, Maximum 100
            // and allowed 20 to 80 give top 70 and height 180.
            double allowedTop = Canvas.GetTop(Track) + (AllowedMinimum / Maximum) * trackHeight;
            double allowedBottom = Canvas.GetTop(Track) + (AllowedMaximum / Maximum) * trackHeight;

            double top = allowedTop;
            double height = allowedBottom - allowedTop;

            Canvas.SetTop(AllowedRangeIndicator, top);
            AllowedRangeIndicator.Height = height;
        }

        private void LowerThumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a preceding drag sets the flag, so a plain click on the thumb raises nothing.
            if (UpperValueChange == true)
            {
                // The values are compared as integers; if they meet or cross, the lower one is
                // pushed one unit below the upper. Example: both at 50 makes LowerValue 49, and
                // the assignment runs OnLowerValueChanged and RefreshUI.
                if (Convert.ToInt32(UpperValue) <= Convert.ToInt32(LowerValue))
                {
                    LowerValue = Convert.ToInt32(UpperValue) - 1;
                }
                // The event is raised only when a subscriber is attached.
                Handler_UpperValueChange?.Invoke(this, e);
                UpperValueChange = false;
            }
        }

        private void UpperThumb_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (LowerValueChange == true)
            {
                // Same gap rule from the other side: the upper value is lifted to one above the
                // lower.
                if (Convert.ToInt32(LowerValue) >= Convert.ToInt32(UpperValue))
                {
                    UpperValue = Convert.ToInt32(LowerValue) + 1;
                }
                Handler_LowerValueChange?.Invoke(this, e);
                LowerValueChange = false;
            }
        }

        private void RefreshUI()
        {
            // The thumbs are positioned first because UpdateRangeIndicator reads their canvas
            // tops.
            UpdateThumbsPosition();
            UpdateThumbValue(LowerThumb, LowerValue, "LowerThumbValueTextBlock");
            UpdateThumbValue(UpperThumb, UpperValue, "UpperThumbValueTextBlock");
            UpdateRangeIndicator();
            UpdateAllowedRangeIndicator();
        }
    }
}
