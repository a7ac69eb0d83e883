/*
 * Draws a four-stop range slider on a canvas. Three draggable thumbs each sit at the right end of
 * a bar and stretch it across evenly spaced gaps, and a fourth stop is a plain on/off marker. Each
 * segment keeps an active flag and a connection state (single, half or full) in dependency
 * properties, and every change to them runs UpdateVisuals, which shows or hides parts, animates
 * bar widths and raises ValueChanged. On release, a drag's bar width is snapped to a connection
 * state, and clicks on bases, bars and the fourth marker step states up or down. The whole state
 * packs into an int with two bits per segment and bit 6 for the fourth stop; nothing is drawn
 * until the canvas has a measured width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging; // 비트맵 처리를 위해 필요
using System.Windows.Shapes;

namespace RalleRix
{
    public partial class MultiRangeSlider : UserControl
    {
        /// <summary>
        /// ✅ [핵심] 슬라이더의 값이 변경될 때마다 발생하는 이벤트입니다.
        /// </summary>
        public event EventHandler<int> ValueChanged;

        #region Dependency Properties

        /// <summary>
        /// Whether each stop is on. Stops 1 to 3 show a thumb and a bar; stop 4 shows the
        /// ActivePoint4 marker.
        /// </summary>
        public bool IsPoint1Active { get => (bool)GetValue(IsPoint1ActiveProperty); set => SetValue(IsPoint1ActiveProperty, value); }
        public bool IsPoint2Active { get => (bool)GetValue(IsPoint2ActiveProperty); set => SetValue(IsPoint2ActiveProperty, value); }
        public bool IsPoint3Active { get => (bool)GetValue(IsPoint3ActiveProperty); set => SetValue(IsPoint3ActiveProperty, value); }
        public bool IsPoint4Active { get => (bool)GetValue(IsPoint4ActiveProperty); set => SetValue(IsPoint4ActiveProperty, value); }

        /// <summary>
        /// Connection state of the segment to the right of stop 1, 2 or 3, holding STATE_SINGLE,
        /// STATE_HALF_CONNECT or STATE_FULL_CONNECT; any other int is drawn and packed like single.
        /// </summary>
        public int IsConnected12 { get => (int)GetValue(IsConnected12Property); set => SetValue(IsConnected12Property, value); }
        public int IsConnected23 { get => (int)GetValue(IsConnected23Property); set => SetValue(IsConnected23Property, value); }
        public int IsConnected34 { get => (int)GetValue(IsConnected34Property); set => SetValue(IsConnected34Property, value); }

        /// <summary>
        /// All seven properties share one change callback, which WPF calls only when the effective
        /// value actually differs from the old one.
        /// </summary>
        public static readonly DependencyProperty IsPoint1ActiveProperty = DependencyProperty.Register("IsPoint1Active", typeof(bool), typeof(MultiRangeSlider), new PropertyMetadata(false, OnVisualStateChanged));
        public static readonly DependencyProperty IsPoint2ActiveProperty = DependencyProperty.Register("IsPoint2Active", typeof(bool), typeof(MultiRangeSlider), new PropertyMetadata(false, OnVisualStateChanged));
        public static readonly DependencyProperty IsPoint3ActiveProperty = DependencyProperty.Register("IsPoint3Active", typeof(bool), typeof(MultiRangeSlider), new PropertyMetadata(false, OnVisualStateChanged));
        public static readonly DependencyProperty IsPoint4ActiveProperty = DependencyProperty.Register("IsPoint4Active", typeof(bool), typeof(MultiRangeSlider), new PropertyMetadata(false, OnVisualStateChanged));

        public static readonly DependencyProperty IsConnected12Property = DependencyProperty.Register("IsConnected12", typeof(int), typeof(MultiRangeSlider), new PropertyMetadata(0, OnVisualStateChanged));
        public static readonly DependencyProperty IsConnected23Property = DependencyProperty.Register("IsConnected23", typeof(int), typeof(MultiRangeSlider), new PropertyMetadata(0, OnVisualStateChanged));
        public static readonly DependencyProperty IsConnected34Property = DependencyProperty.Register("IsConnected34", typeof(int), typeof(MultiRangeSlider), new PropertyMetadata(0, OnVisualStateChanged));

        private static void OnVisualStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MultiRangeSlider slider)
                slider.UpdateVisuals();
        }
        #endregion

        #region Internal Fields

        /// <summary>
        /// Width of a thumb and of a bar in the single state; every position and drag limit below
        /// is measured from it.
        /// </summary>
        private double _thumbSize = 30;
        /// <summary>
        /// Distance between neighbouring stops: one third of the canvas width minus a thumb, and
        /// zero until the canvas has been measured.
        /// </summary>
        private double _gapWidth;
        /// <summary>
        /// Sum of absolute horizontal moves during one drag, so dragging out and back still counts
        /// as movement.
        /// </summary>
        private double _totalDragDistance;

        // 구간 연결 상태
        private const int STATE_SINGLE = 0;      // Off (Single)
        private const int STATE_HALF_CONNECT = 1; // On (Half/Single Width)
        private const int STATE_FULL_CONNECT = 2; // Connected (Full)
        #endregion

        public MultiRangeSlider()
        {
            InitializeComponent();
            // Image sources are set on Loaded, where the thumb templates can be applied and
            // searched.
            this.Loaded += MultiRangeSlider_Loaded;
        }

        private void MultiRangeSlider_Loaded(object sender, RoutedEventArgs e)
        {
            // 1. 리소스 로드 (Baseline 및 Active)
            BitmapImage baseImg = LoadImageFromDisk(@"Keyboard\Strike700\ic_dks_add_nor.png");
            // A missing or unreadable file yields null, and the existing sources are then left
            // untouched.
            if (baseImg != null)
            {
                this.img_Base1.Source = baseImg;
                this.img_Base2.Source = baseImg;
                this.img_Base3.Source = baseImg;
                this.img_Base4.Source = baseImg;
            }

            BitmapImage activeImg = LoadImageFromDisk(@"Keyboard\Strike700\ic_dks_add_focus.png");
            if (activeImg != null)
            {
                this.img_Active4.Source = activeImg;

                // Thumb의 Template 내부(img_ThumbVisual)를 직접 찾아서 설정합니다.
                // Template 적용을 위해 강제로 UI 업데이트
                Thumb1.ApplyTemplate();
                // Applying the templates now makes the template parts exist, so FindName below can
                // reach them before the first layout pass.
                Thumb2.ApplyTemplate();
                Thumb3.ApplyTemplate();

                // FindName searches this thumb's own template instance; a template without that
                // name gives null and that thumb keeps its image.
                var t1 = Thumb1.Template.FindName("img_ThumbVisual", Thumb1) as Image;
                var t2 = Thumb2.Template.FindName("img_ThumbVisual", Thumb2) as Image;
                var t3 = Thumb3.Template.FindName("img_ThumbVisual", Thumb3) as Image;

                if (t1 != null) t1.Source = activeImg;
                if (t2 != null) t2.Source = activeImg;
                if (t3 != null) t3.Source = activeImg;
            }
        }

        /// <summary>
        /// Resolves relativePath against DataCenter.APIImagePath and returns a frozen bitmap, or
        /// null if the file is absent or any step throws.
        /// </summary>
        private BitmapImage LoadImageFromDisk(string relativePath)
        {
            try
            {
                // 프로젝트 표준 이미지 로딩 방식 (DataCenter.APIImagePath 사용)
                string fullPath = System.IO.Path.Combine(DataCenter.APIImagePath, relativePath);

                if (System.IO.File.Exists(fullPath))
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad decodes the whole file during EndInit, so the file is not held open
                    // afterwards.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(fullPath, UriKind.Absolute);
                    bitmap.EndInit();
                    // A frozen bitmap is read-only, so one instance can back all four base images
                    // and the thumb images.
                    bitmap.Freeze(); // 성능 최적화
                    return bitmap;
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Public entry that re-runs layout, which also redraws and raises ValueChanged; it does
        /// nothing while the canvas width is zero.
        /// </summary>
        public void AnimateToCurrentState()
        {
            UpdateLayoutPositions();
        }

        private void MainCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateLayoutPositions();
        }

        /// <summary>
        /// Example: a canvas 330 wide gives a track of 300 and a _gapWidth of 100, so the bases sit
        /// at 0, 100, 200 and 300, each centred vertically.
        /// </summary>
        private void UpdateLayoutPositions()
        {
            double totalW = MainCanvas.ActualWidth;
            if (totalW == 0) return;

            double trackLen = totalW - _thumbSize;
            // A canvas no wider than one thumb leaves no track, and the early return keeps
            // anything from being placed or drawn with a zero gap.
            _gapWidth = (trackLen > 0) ? trackLen / 3.0 : 0;

            if (_gapWidth <= 0) return;

            double centerY = (MainCanvas.ActualHeight - _thumbSize) / 2;
            SetPos(Base1, 0, centerY);
            SetPos(Base2, _gapWidth, centerY);
            SetPos(Base3, _gapWidth * 2, centerY);
            SetPos(Base4, _gapWidth * 3, centerY);

            // Each segment starts at the same x as its base, so its bar grows rightwards from its
            // own stop toward the next.
            SetPos(Segment1, 0, centerY);
            SetPos(Segment2, _gapWidth, centerY);
            SetPos(Segment3, _gapWidth * 2, centerY);
            SetPos(ActivePoint4, _gapWidth * 3, centerY);

            // Redrawing after the gap is known lets bar widths match the new size.
            UpdateVisuals();
        }

        private void SetPos(UIElement elem, double left, double top)
        {
            if (elem != null)
            {
                Canvas.SetLeft(elem, left);
                Canvas.SetTop(elem, top);
            }
        }

        /// <summary>
        /// Clicking base 1, 2 or 3 turns that stop on and resets its segment to single; base 4
        /// toggles its marker instead.
        /// </summary>
        private void Base_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender == Base1) { IsPoint1Active = true; IsConnected12 = STATE_SINGLE; }
            else if (sender == Base2) { IsPoint2Active = true; IsConnected23 = STATE_SINGLE; }
            else if (sender == Base3) { IsPoint3Active = true; IsConnected34 = STATE_SINGLE; }
            else if (sender == Base4) { IsPoint4Active = !IsPoint4Active; }
        }

        /// <summary>
        /// A click on a visible bar steps its segment down one level: connected goes to single, and
        /// single turns the stop off.
        /// </summary>
        private void Bar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender == Bar1) DowngradeState(IsPoint1ActiveProperty, IsConnected12Property);
            else if (sender == Bar2) DowngradeState(IsPoint2ActiveProperty, IsConnected23Property);
            else if (sender == Bar3) DowngradeState(IsPoint3ActiveProperty, IsConnected34Property);
            // Marking the event handled stops it from bubbling further up the element tree.
            e.Handled = true;
        }

        private void DowngradeState(DependencyProperty activeProp, DependencyProperty connProp)
        {
            bool isActive = (bool)GetValue(activeProp);
            int currentConn = (int)GetValue(connProp);
            // An inactive stop is left unchanged, since its bar is hidden anyway.
            if (!isActive) return;

            // Half and full both drop straight to single; there is no step from full to half.
            if (currentConn == STATE_FULL_CONNECT || currentConn == STATE_HALF_CONNECT) SetValue(connProp, STATE_SINGLE);
            else if (currentConn == STATE_SINGLE) { SetValue(activeProp, false); }
        }

        private void ActivePoint4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsPoint4Active = false;
            e.Handled = true;
        }

        private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Each drag starts a fresh count, which DragCompleted uses to tell a click from a
            // drag.
            _totalDragDistance = 0;
            var thumb = sender as Thumb;
            var rect = FindBar(thumb);
            if (rect == null) return;

            // Passing null removes any running width and position animation; an active animation
            // would otherwise override the local values set below and during DragDelta.
            rect.BeginAnimation(FrameworkElement.WidthProperty, null);
            thumb.BeginAnimation(Canvas.LeftProperty, null);

            // The rendered width is the starting point, raised to at least one thumb, and the
            // thumb is placed flush with the bar's right end.
            double currentW = rect.ActualWidth;
            if (currentW < _thumbSize) currentW = _thumbSize;

            rect.Width = currentW;
            Canvas.SetLeft(thumb, currentW - _thumbSize);
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var thumb = sender as Thumb;
            var rect = FindBar(thumb);
            if (rect == null) return;

            _totalDragDistance += Math.Abs(e.HorizontalChange);

            // The bar follows the pointer, and the thumb is kept at its right end below.
            double newW = rect.Width + e.HorizontalChange;

            // Each bar may reach the last stop: Thumb1 spans three gaps, Thumb2 two and Thumb3
            // one. With a gap of 100 the limits are 330, 230 and 130.
            double maxW = _thumbSize + _gapWidth; // 기본(Thumb3)
            if (thumb == Thumb1) maxW = _thumbSize + (_gapWidth * 3);
            else if (thumb == Thumb2) maxW = _thumbSize + (_gapWidth * 2);

            if (newW < _thumbSize) newW = _thumbSize;
            if (newW > maxW) newW = maxW;

            rect.Width = newW;
            Canvas.SetLeft(thumb, newW - _thumbSize);
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var thumb = sender as Thumb;
            var rect = FindBar(thumb);
            if (rect == null) return;

            // A total movement of 5 or less counts as a click on the thumb and turns its stop off
            // without changing any connection state.
            if (_totalDragDistance <= 5)
            {
                if (thumb == Thumb1) IsPoint1Active = false;
                else if (thumb == Thumb2) IsPoint2Active = false;
                else if (thumb == Thumb3) IsPoint3Active = false;
                UpdateVisuals();
                return;
            }

            double currentW = rect.Width - _thumbSize;
            // Bar width beyond one thumb, measured in gaps; with a gap of 100, a width of 230
            // gives 2.0.
            double segUnits = (_gapWidth > 0) ? (currentW / _gapWidth) : 0;

            if (thumb == Thumb1)
            {
                // A value just under a whole number (above x.95) snaps to a full connection to
                // that stop, and above x.5 to a half. For example, 2.0 picks full, full, single
                // and turns stops 2 and 3 on.
                if (segUnits > 2.95) // Full
                {
                    // Only this full-length case turns stop 4 on; SetStates never sets it.
                    SetStates(STATE_FULL_CONNECT, STATE_FULL_CONNECT, STATE_FULL_CONNECT, true, true);
                    IsPoint4Active = true;
                }
                else if (segUnits > 2.5) SetStates(STATE_FULL_CONNECT, STATE_FULL_CONNECT, STATE_HALF_CONNECT, true, true);
                else if (segUnits > 1.95) SetStates(STATE_FULL_CONNECT, STATE_FULL_CONNECT, STATE_SINGLE, true, true);
                else if (segUnits > 1.5) SetStates(STATE_FULL_CONNECT, STATE_HALF_CONNECT, STATE_SINGLE, true, false);
                else if (segUnits > 0.95) SetStates(STATE_FULL_CONNECT, STATE_SINGLE, STATE_SINGLE, true, false);
                else if (segUnits > 0.5) SetStates(STATE_HALF_CONNECT, STATE_SINGLE, STATE_SINGLE, false, false);
                else SetStates(STATE_SINGLE, STATE_SINGLE, STATE_SINGLE, false, false);
            }
            else if (thumb == Thumb2)
            {
                // Thumb2 sets the properties directly and covers only its own segment and the next
                // one; stop 2 itself is not changed, and stops are only ever switched on here.
                if (segUnits > 1.95) // Full Active
                {
                    IsConnected23 = STATE_FULL_CONNECT;
                    IsConnected34 = STATE_FULL_CONNECT;
                    IsPoint3Active = true;
                    IsPoint4Active = true;
                }
                else if (segUnits > 1.5) // Half-to-Third
                {
                    IsConnected23 = STATE_FULL_CONNECT;
                    IsConnected34 = STATE_HALF_CONNECT;
                    IsPoint3Active = true;
                }
                else if (segUnits > 0.95) // Full-to-Third
                {
                    IsConnected23 = STATE_FULL_CONNECT;
                    IsConnected34 = STATE_SINGLE;
                    IsPoint3Active = true;
                }
                else if (segUnits > 0.5) // Half-to-Second (Not Active)
                {
                    IsConnected23 = STATE_HALF_CONNECT;
                    IsConnected34 = STATE_SINGLE;
                }
                else // Close
                {
                    IsConnected23 = STATE_SINGLE;
                    IsConnected34 = STATE_SINGLE;
                }
            }
            else if (thumb == Thumb3)
            {
                // The same thresholds, applied to a single gap.
                if (segUnits > 0.95) // Full Active
                {
                    IsConnected34 = STATE_FULL_CONNECT;
                    IsPoint4Active = true;
                }
                else if (segUnits > 0.5) // Half Active
                {
                    IsConnected34 = STATE_HALF_CONNECT;
                }
                else // Close
                {
                    IsConnected34 = STATE_SINGLE;
                }
            }

            // Called even when no property changed, so the bar still animates back to its snapped
            // width and ValueChanged is still raised.
            UpdateVisuals();
        }

        /// <summary>
        /// Applies a Thumb1 result. It only switches stops 2 and 3 on, never off, and each property
        /// it changes triggers its own redraw.
        /// </summary>
        private void SetStates(int c12, int c23, int c34, bool p2Active, bool p3Active)
        {
            IsConnected12 = c12;
            if (p2Active) IsPoint2Active = true;
            IsConnected23 = c23;
            if (p3Active) IsPoint3Active = true;
            IsConnected34 = c34;
        }

        private void UpdateVisuals()
        {
            // Drawing is skipped before layout has set a gap or before the named parts exist, and
            // ValueChanged is not raised then.
            if (_gapWidth <= 0 || Thumb1 == null) return;

            SetVisibility(Thumb1, Bar1, IsPoint1Active);
            SetVisibility(Thumb2, Bar2, IsPoint2Active);
            SetVisibility(Thumb3, Bar3, IsPoint3Active);
            // Thumbs collapse when off while bars are only hidden, and AnimateSegment skips any
            // bar that is not visible.
            ActivePoint4.Visibility = (IsPoint4Active) ? Visibility.Visible : Visibility.Hidden;

            // IsConnected12: 1-2 좌/우 상태, IsConnected23: 2-3 좌/우 상태, IsConnected34: 3-4 좌/우 상태
            AnimateSegment(Bar1, Thumb1, IsConnected12);
            AnimateSegment(Bar2, Thumb2, IsConnected23);
            AnimateSegment(Bar3, Thumb3, IsConnected34);

            // ▼▼▼ [핵심] 값이 변경되었음을 외부에 알립니다. ▼▼▼
            int currentValue = GetSliderValue();
            ValueChanged?.Invoke(this, currentValue);
        }

        private void SetVisibility(UIElement thumb, UIElement bar, bool isActive)
        {
            thumb.Visibility = isActive ? Visibility.Visible : Visibility.Collapsed;
            bar.Visibility = isActive ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Targets with a gap of 100: single gives a bar of 30 with the thumb at 0, half gives 100
        /// and 70, and full gives 130 and 100, so a full bar reaches exactly the next stop.
        /// </summary>
        private void AnimateSegment(Rectangle bar, Thumb thumb, int connectionState)
        {
            if (bar.Visibility != Visibility.Visible) return;

            double targetWidth = _thumbSize;

            // 2 = Full Connect, 1 = Half Connect, 0 = Single
            if (connectionState == STATE_HALF_CONNECT) targetWidth = _gapWidth;
            else if (connectionState == STATE_FULL_CONNECT) targetWidth = _gapWidth + _thumbSize;

            double targetLeft = targetWidth - _thumbSize;
            if (connectionState == STATE_HALF_CONNECT)
            {
                targetLeft = targetWidth - _thumbSize;
                // When the gap is narrower than a thumb, the half width would put the thumb left
                // of its bar's start, so the position is clamped at 0.
                if (targetLeft < 0) targetLeft = 0;
            }

            // Canvas.Left is NaN until it has been set once, so the first draw jumps straight to
            // the target instead of animating from an undefined start.
            if (double.IsNaN(Canvas.GetLeft(thumb)))
            {
                bar.Width = targetWidth;
                Canvas.SetLeft(thumb, targetLeft);
                return;
            }

            // Width and left use the same 200 ms eased timing, so the thumb stays at the bar's end
            // while both move.
            var anim = new DoubleAnimation(targetWidth, TimeSpan.FromMilliseconds(200)) { EasingFunction = new CubicEase() };
            bar.BeginAnimation(FrameworkElement.WidthProperty, anim);

            var leftAnim = new DoubleAnimation(targetLeft, TimeSpan.FromMilliseconds(200)) { EasingFunction = new CubicEase() };
            thumb.BeginAnimation(Canvas.LeftProperty, leftAnim);
        }

        /// <summary>
        /// Maps each thumb to the bar it resizes; any other sender gives null, and the drag
        /// handlers then do nothing.
        /// </summary>
        private Rectangle FindBar(Thumb thumb)
        {
            if (thumb == Thumb1) return Bar1;
            if (thumb == Thumb2) return Bar2;
            if (thumb == Thumb3) return Bar3;
            return null;
        }

        #region Value Calculation
        // 1. 외부에서 슬라이더 값을 가져갈 때
        public double Value
        {
            get => GetSliderValue();
            // The double is truncated to an int before it is unpacked.
            set => SetSliderValue((int)value);
        }

        // 2. 현재 상태를 정수로 변환
        public int GetSliderValue()
        {
            // 구간별 값
            // 0 = 비활성 (Off)
            // 1 = 활성, 연결 없음 (On)
            // 2 = 활성, Half/Full 연결 (Restore)
            int GetSegmentVal(bool active, int curr_conn)
            {
                if (!active) return 0; // Off

                // 연결 상태에 따른 반환
                if (curr_conn == STATE_FULL_CONNECT || curr_conn == STATE_HALF_CONNECT)
                    return 2; // Restore (Full/Half Connect 모두 Restore로 전송)

                return 1; // On (Single/Half Width)
            }

            // Example: stop 1 on with a full connection (2), stop 2 on and single (1), stops 3 and
            // 4 off gives 1<<2 | 2 = 6. Half and full connections both pack as 2.
            int s1 = GetSegmentVal(IsPoint1Active, IsConnected12);
            int s2 = GetSegmentVal(IsPoint2Active, IsConnected23);
            int s3 = GetSegmentVal(IsPoint3Active, IsConnected34);

            // 구간당 2비트, Point 4는 Bit 6
            return (IsPoint4Active ? 1 : 0) << 6 |
                   s3 << 4 |
                   s2 << 2 |
                   s1;
        }

        // 3. 정수를 받아 슬라이더 상태 복원
        private void SetSliderValue(int value)
        {
            // Unpacking 6 gives s1 = 2 and s2 = 1, which means stop 1 on, connection 1-2 full and
            // stop 2 on. This rebuilds the packed state, except that a half connection comes back
            // as full.
            int s1 = value & 3;        // Bit 0,1
            int s2 = (value >> 2) & 3; // Bit 2,3
            int s3 = (value >> 4) & 3; // Bit 4,5
            // Bits 6 and 7 are read together, so either bit set turns stop 4 on.
            int s4 = (value >> 6) & 3; // Bit 6,7

            // 초기화
            IsPoint1Active = false;
            // Everything is reset first so earlier states do not survive; each reset that changes
            // a value triggers its own redraw and ValueChanged.
            IsPoint2Active = false;
            IsPoint3Active = false;
            IsPoint4Active = false;
            IsConnected12 = 0;
            IsConnected23 = 0;
            IsConnected34 = 0;

            // Segment 1
            if (s1 > 0)
            {
                IsPoint1Active = true;
                // A value of 3 is treated like 2, and a connected segment also turns on the stop
                // it reaches.
                if (s1 == 2 || s1 == 3) // 2(Restore) 또는 3(Custom/Restore)
                {
                    IsConnected12 = STATE_FULL_CONNECT;
                    IsPoint2Active = true;
                }
            }

            // Segment 2
            if (s2 > 0)
            {
                IsPoint2Active = true;
                if (s2 == 2 || s2 == 3)
                {
                    IsConnected23 = STATE_FULL_CONNECT;
                    IsPoint3Active = true;
                }
            }

            // Segment 3
            if (s3 > 0)
            {
                IsPoint3Active = true;
                if (s3 == 2 || s3 == 3)
                {
                    IsConnected34 = STATE_FULL_CONNECT;
                    IsPoint4Active = true;
                }
            }

            // Point 4
            if (s4 > 0)
            {
                // Stop 4 may already be on from a full third segment; this sets it even without
                // one.
                IsPoint4Active = true;
            }

            // UI 업데이트
            UpdateVisuals();

            // 레이아웃 크기가 정해진 상태라면 즉시 위치 이동
            AnimateToCurrentState();
        }
        #endregion
    }
}
