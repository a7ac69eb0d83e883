/*
 * A selectable device row for a WPF canvas. The constructor builds a background image and a name
 * label in code and stores the row's zone and list indexes. Mouse enter, mouse leave and
 * left-button-up each restyle the label, write this row's list index into the matching MainData
 * field, and then invoke the matching callback property. The label colour follows PartName's
 * checked state: the highlight colour when checked and white otherwise. On load only, an unchecked
 * label turns grey when bSelectAll is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UserControl_DeviceBTN.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_DeviceBTN : UserControl
    {
        /// <summary>
        /// This row's position in its list. The constructor replaces the -1 and copies the value
        /// into PartName.Tag, and every mouse handler writes it into a MainData callback-index
        /// field.
        /// </summary>
        public int iListIndex = -1;
        public int iZoneIndex = -1;
        /// <summary>
        /// Only read by the Loaded handler, so it must be set before the row loads to give an
        /// unchecked row the grey label.
        /// </summary>
        public bool bSelectAll = false;

        System.Windows.Controls.Image bg = new Image();
        public TextBlock lblName = new TextBlock();

        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// The check argument only sets PartName's initial state. The label starts white here, and
        /// the Loaded handler gives it its state colour.
        /// </summary>
        public UserControl_DeviceBTN(int zone_index, int list_index, string name, bool check = false)
        {
            InitializeComponent();

            //add part bg
            bg.Width = 375;
            bg.Height = 65;
            main_canvas.Children.Add(bg);
            Canvas.SetLeft(bg, 0);
            Canvas.SetTop(bg, 0);

            //add part name
            lblName.Width = 375;
            lblName.Height = 52;
            lblName.Text = name;
            lblName.FontFamily = new FontFamily("Segoe UI");
            lblName.FontSize = 24;
            lblName.Foreground = System.Windows.Media.Brushes.White;
            lblName.TextWrapping = TextWrapping.Wrap;
            lblName.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
            // With BlockLineHeight, wrapped lines are spaced exactly 19 units apart regardless of
            // the 24-point font, so two lines take 38 units and fit inside the 52-unit label
            // height.
            lblName.LineHeight = 19;
            this.main_canvas.Children.Add(lblName);
            Canvas.SetLeft(lblName, 80);
            Canvas.SetTop(lblName, 20);

            iZoneIndex = zone_index;
            iListIndex = list_index;
            PartName.Content = name;
            PartName.IsChecked = check;
            // The Tag holds the list index as a string, for example "3" when list_index is 3.
            PartName.Tag = iListIndex.ToString();
        }

        /// <summary>
        /// Checked wins over everything else. An unchecked row is grey only when bSelectAll is
        /// true, and white otherwise.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (PartName.IsChecked.Value)
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                if (bSelectAll)
                {
                    lblName.Foreground = new SolidColorBrush(Color.FromRgb(90, 90, 90));
                }
                else
                {
                    lblName.Foreground = System.Windows.Media.Brushes.White;
                }
            }
        }

        private void UserControl_MouseEnter_1(object sender, MouseEventArgs e)
        {
            SetMouseEnterStyle();

            // The index is stored before the callback runs, so a callback that reads
            // MainData.iEnterCallBackIndex sees this row. If no callback is set, invoking the null
            // delegate throws a NullReferenceException, which the empty catch absorbs, along with
            // anything the callback itself throws.
            MainData.iEnterCallBackIndex = iListIndex;
            try
            {
                MouseEnterCallback();
            }
            catch
            {

            }
        }

        private void UserControl_MouseLeave_1(object sender, MouseEventArgs e)
        {
            SetMouseLeaveStyle();

            MainData.iLeaveCallBackIndex = iListIndex;
            try
            {
                MouseLeaveCallback();
            }
            catch
            {

            }
        }

        /// <summary>
        /// A click can only ever check the row. Unchecking has to come through SetState(false).
        /// </summary>
        public void UserControl_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            SetCheckedStyle();

            
            MainData.iCheckedCallBackIndex = iListIndex;
            try
            {               
                CheckedCallback();
            }
            catch
            {

            }
           
        }

        public void SetMouseEnterStyle()
        {
            // SetMouseEnterStyle and SetMouseLeaveStyle give the same result. Hovering only
            // re-applies the checked-state colour and adds no hover colour of its own.
            if (PartName.IsChecked.Value)  //選中
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        public void SetMouseLeaveStyle()
        {
            if (PartName.IsChecked.Value)  //選中
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }

        public void SetCheckedStyle()
        {
            PartName.IsChecked = true;
            lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));           
        }
        /// <summary>
        /// The three callbacks return object, and the mouse handlers discard that value.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set
            {
                mouse_enter_Callback = value;
            }
        }

        public Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set
            {
                mouse_leave_Callback = value;
            }
        }

        public Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set
            {
                checked_Callback = value;
            }
        }

        //外部設定勾選狀態的樣式
        public void SetState(bool state)
        {
            // Unlike the mouse handlers, this writes no MainData index and invokes no callback. It
            // keeps the check box and the label colour in step.
            PartName.IsChecked = state;
            if (state)  //選中
            {
                lblName.Foreground = new SolidColorBrush(Color.FromRgb(237, 28, 36));                
            }
            else
            {
                lblName.Foreground = System.Windows.Media.Brushes.White;
            }
        }
    }
}
