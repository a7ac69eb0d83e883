/*
 * A WPF user control that pairs a slider with a name label and two step buttons. The MinValue,
 * MaxValue and PerValue properties pass values through to the slider, Name1 fills three label
 * texts, and the buttons move the slider by one unit. Colour changes are handed to C_Localization,
 * with the control itself passed as the target.
 */
using System.Management;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace UC_Base_Module
{
    /// <summary>
    /// uxSliderControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class uxSliderControl : UserControl
    {
        #region 변수

        /// <summary>
        /// name feeds the labels, minValue and maxValue mirror the slider's range, and perValue
        /// records the last value set from code.
        /// </summary>
        string name;
        double minValue;
        double maxValue;
        double perValue;

        #endregion

        #region 속성

        /// <summary>
        /// Only stores the theme flag. Nothing is recoloured until ChengeUI_Color or
        /// ChengeUI_NORDEVEXColor is called.
        /// </summary>
        public bool IsDark
        {
            get
            {
                return this.isDark;
            }

            set
            {
                this.isDark = value;
            }
        }

        #endregion

        #region 함수 : public void ChengeUI_Color(bool isDark) - UI 색상 변경 함수

        /// <summary>
        /// UI 색상 변경 함수
        /// </summary>
        /// <param name="isDark">테마 타입</param>
        public void ChengeUI_Color(bool isDark)
        {
            C_Localization.ChangeUI_Color(isDark, this);
        }

        /// <summary>
        /// Same call pattern as ChengeUI_Color, but for the NORDEVEX colour set; the control passes
        /// itself so its own elements are the target.
        /// </summary>
        public void ChengeUI_NORDEVEXColor(bool isDark)
        {
            C_Localization.ChangeUI_NORDEVEX_Color(isDark, this);
        }        

        #endregion

        #region 변수

        bool uc_isDark = true;
        /// <summary>
        /// The theme flag starts as true, so IsDark reads true until a caller sets it.
        /// </summary>
        bool isDark = true;

        #endregion

        #region UserControl

        public uxSliderControl()
        {
            // InitializeComponent loads the XAML and connects uxSlider, uxCore and the two labels,
            // so the property setters below only work after it has run.
            InitializeComponent();

           
        }

        #endregion

        #region 명칭 설정

        public string Name1
        {
            get
            {
                return this.name;
            }
            set
            {
                // One name fills three labels: setting Name1 to "Core" shows "Core", "Increase
                // Core" and "Lower Core".
                this.name = this.uxCore.Text = value;
                this.uxIncreaseCore.Text = "Increase " + this.name;
                this.uxLowerCore.Text = "Lower " + this.name;
            }
        }

        #endregion

        #region 최소값

        public double MinValue
        {
            get
            {
                return this.minValue;
            }
            set
            {
                // The chained assignment stores the value both in the field and as the slider's
                // Minimum; the slider may then coerce its own Value into the new range, while the
                // field keeps the raw number.
                this.minValue = this.uxSlider.Minimum = value;
            }
        }

        #endregion

        #region 최대값

        public double MaxValue
        {
            get
            {
                return this.maxValue;
            }
            set
            {
                // As with MinValue, the field keeps the value as given, while the slider keeps
                // Minimum, Maximum and Value consistent.
                this.maxValue = this.uxSlider.Maximum = value;
            }
        }

        #endregion

        #region 현재 값

        public double PerValue
        {
            get
            {
                // Reads the slider, not perValue, so the result includes user drags and any
                // coercion into the range.
                return this.uxSlider.Value;
            }
            set
            {
                this.perValue = this.uxSlider.Value = value;
            }
        }

        #endregion

        #region 오른쪽 버튼 클릭

        private void UxRightBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.uxSlider.Value >= this.uxSlider.MaxWidth)
                return;
            // Steps up by one; the slider keeps Value at or below Maximum.
            this.uxSlider.Value++;
        }

        #endregion

        #region 왼쪽 버튼 클릭

        private void UxLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.uxSlider.Value >= this.uxSlider.MaxWidth)
                return;
            // Steps down by one; the slider keeps Value at or above Minimum.
            this.uxSlider.Value--;
        }

        #endregion
    }
}
