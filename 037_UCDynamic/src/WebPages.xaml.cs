/*
 * Shows a help panel that, for each of seven product categories, swaps in sample pictures and
 * example serial-number text showing where a serial appears on the box and on the product. Each
 * category's Click handler rewrites the same set of named XAML images, text blocks and visibility
 * flags. It then calls updateChecked so only that category's toggle stays checked, making the
 * toggles behave as one exclusive group. The toggle array built in the constructor is the only
 * state the handlers share besides those named elements. A close handler removes the panel from
 * the main canvas, and a separate button opens one of two web addresses chosen by locale.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using ixleRex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Registration_Helper_Category.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Registration_Helper_Category : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the seven category toggles in declaration order; updateChecked walks only this
        /// array, so a toggle left out of it would never be unchecked when another category is
        /// picked.
        /// </summary>
        System.Windows.Controls.Primitives.ToggleButton[] g_Category;
        public UC_Registration_Helper_Category()
        {
            InitializeComponent();
            // Built after InitializeComponent because the named toggle fields are assigned only
            // once the XAML has loaded; before that they are null and the array would hold nulls.
            g_Category = new System.Windows.Controls.Primitives.ToggleButton[]
            {
                toggle_NoteBook,
                toggle_Desktop,
                toggle_AIO,
                toggle_Monitor,
                toggle_Motherboard,
                toggle_Graphics_Card,
                toggle_Gaming_Gear
            };
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Registration_Helper_Category_Close_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Registration Helper Category Close click");
            // Removes the instance stored in DataCenter._Registration_Helper_Category rather than
            // clearing the canvas, so any other children of Canvas_Main stay in place.
            DataCenter._MyDevice.Canvas_Main.Children.Remove(DataCenter._Registration_Helper_Category);
        }

        /// <summary>
        /// Checks the given toggle and unchecks every other one, giving radio-button behaviour. For
        /// example, updateChecked(toggle_Monitor) sets index 3 to true and indices 0–2 and 4–6 to
        /// false. If the toggle passed in is not in the array, all seven end up unchecked. Equals
        /// on a WPF element compares references, so only the same instance matches.
        /// </summary>
        void updateChecked(System.Windows.Controls.Primitives.ToggleButton toggle)
        {
            for (int i = 0; i < g_Category.Length; i++)
            {
                if (toggle.Equals(g_Category[i]))
                {
                    g_Category[i].IsChecked = true;
                }
                else
                {
                    g_Category[i].IsChecked = false;
                }

            }
        }


        /// <summary>
        /// The notebook layout differs from the others: the second box image and Text_box are
        /// hidden and Stack_NB is shown, and the box picture and serial go to help_img_box3 and
        /// Box_Code1 instead of help_img_box2 and Box_Code. Every category handler sets the
        /// visibility of the same eight switchable elements, so a layout from the previously chosen
        /// category is not left showing.
        /// </summary>
        private void NoteBook_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Collapsed;
            // FindResource throws if the key is missing, and the cast throws if the resource is
            // not a BitmapImage, so every key used here must resolve to a BitmapImage.
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_NB_box1");
            help_img_box3.Source = (BitmapImage)FindResource("PNG_img_SN_NB_box2");
            Box_Code1.Text = "S/N:GT80 2QE-123ABC1234567890";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_NB_product");
            help_img_product2.Source = (BitmapImage)FindResource("PNG_img_SN_NB_barcode");
            help_img_box2.Visibility = Visibility.Collapsed;
            Text_box.Visibility = Visibility.Collapsed;
            Stack_NB.Visibility = Visibility.Visible;
            Product_Code.Text = "S/N:GT80 2QE-123ABC1234567890";
            Text_Product.Text = "Product&Barcode";
            Product_MB.Visibility = Visibility.Collapsed;
            help_img_product2.Visibility = Visibility.Visible;
            help_img_product3.Visibility = Visibility.Collapsed;
            Text_Barcode.Visibility = Visibility.Collapsed;
            updateChecked(toggle_NoteBook);
        }

        /// <summary>
        /// The desktop, AIO, monitor and gaming-gear handlers share one layout. It shows two box
        /// images with Text_box, and a product photo plus a separate barcode picture in
        /// help_img_product2. The same sample serial appears under both the box and the product.
        /// </summary>
        private void Desktop_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Collapsed;
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_DT_box1");
            help_img_box2.Source = (BitmapImage)FindResource("PNG_img_SN_DT_box2");
            help_img_box2.Visibility = Visibility.Visible;
            Text_box.Visibility = Visibility.Visible;
            Stack_NB.Visibility = Visibility.Collapsed;
            Box_Code.Text = "S/N:MSB106FCS0123456";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_DT_product");
            help_img_product2.Source = (BitmapImage)FindResource("PNG_img_SN_DT_barcode");
            Product_Code.Text = "S/N:MSB106FCS0123456";
            Text_Product.Text = "Product&Barcode";
            Product_MB.Visibility = Visibility.Collapsed;
            help_img_product2.Visibility = Visibility.Visible;
            help_img_product3.Visibility = Visibility.Collapsed;
            Text_Barcode.Visibility = Visibility.Collapsed;
            updateChecked(toggle_Desktop);
        }

        private void AIO_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Collapsed;
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_AIO_box1");
            help_img_box2.Source = (BitmapImage)FindResource("PNG_img_SN_AIO_box2");
            help_img_box2.Visibility = Visibility.Visible;
            Text_box.Visibility = Visibility.Visible;
            Stack_NB.Visibility = Visibility.Collapsed;
            Box_Code.Text = "S/N:MSAE6CF7S0123456";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_AIO_product");
            help_img_product2.Source = (BitmapImage)FindResource("PNG_img_SN_AIO_barcode");
            Product_Code.Text = "S/N:MSAE6CF7S0123456";
            Text_Product.Text = "Product&Barcode";
            Product_MB.Visibility = Visibility.Collapsed;
            help_img_product2.Visibility = Visibility.Visible;
            help_img_product3.Visibility = Visibility.Collapsed;
            Text_Barcode.Visibility = Visibility.Collapsed;
            updateChecked(toggle_AIO);
        }

        private void Monitor_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Collapsed;
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_Monitor_box1");
            help_img_box2.Source = (BitmapImage)FindResource("PNG_img_SN_Monitor_box2");
            help_img_box2.Visibility = Visibility.Visible;
            Text_box.Visibility = Visibility.Visible;
            Stack_NB.Visibility = Visibility.Collapsed;
            Box_Code.Text = "S/N:ABCD123456789";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_Monitor_product");
            help_img_product2.Source = (BitmapImage)FindResource("PNG_img_SN_Monitor_barcode");
            Product_Code.Text = "S/N:ABCD123456789";
            Text_Product.Text = "Product&Barcode";
            Product_MB.Visibility = Visibility.Collapsed;
            help_img_product2.Visibility = Visibility.Visible;
            help_img_product3.Visibility = Visibility.Collapsed;
            Text_Barcode.Visibility = Visibility.Collapsed;
            updateChecked(toggle_Monitor);
        }

        /// <summary>
        /// The motherboard layout hides the help_img_product2 barcode picture and shows Product_MB
        /// and help_img_product3 instead, so the product area shows two codes: the board serial in
        /// Text_MB and a shorter second code in Product_Code. help_img_product2.Source is not
        /// reassigned because that image is hidden here.
        /// </summary>
        private void Motherboard_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Collapsed;
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_MB_box1");
            help_img_box2.Source = (BitmapImage)FindResource("PNG_img_SN_MB_box2");
            help_img_box2.Visibility = Visibility.Visible;
            Text_box.Visibility = Visibility.Visible;
            Stack_NB.Visibility = Visibility.Collapsed;
            Box_Code.Text = "S/N:601-7979-01SB0123456789";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_MB_product");
            Text_Product.Text = "Product&Barcode";
            help_img_product2.Visibility = Visibility.Collapsed;
            Product_MB.Visibility = Visibility.Visible;
            Text_MB.Text = "S/N:601-7979-01SB0123456789";
            help_img_product3.Visibility = Visibility.Visible;
            Text_Barcode.Visibility = Visibility.Collapsed;
            Product_Code.Text = "E123456789";
            updateChecked(toggle_Motherboard);
        }

        /// <summary>
        /// The graphics-card layout is the only one that shows Grid_Barcode, filling its two extra
        /// barcode images and three captions. Like the motherboard layout, it shows Product_MB with
        /// two serials, labelled S/N1 and S/N2. Text_Barcode ends up visible in this layout.
        /// </summary>
        private void Graphics_Card_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Visible;
            help_img_barcode1.Source = (BitmapImage)FindResource("PNG_img_SN_VGA_barcode2");
            help_img_barcode2.Source = (BitmapImage)FindResource("PNG_img_SN_VGA_barcode3");
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_VGA_box1");
            help_img_box2.Source = (BitmapImage)FindResource("PNG_img_SN_VGA_box2");
            help_img_box2.Visibility = Visibility.Visible;
            Text_box.Visibility = Visibility.Visible;
            Stack_NB.Visibility = Visibility.Collapsed;
            Box_Code.Text = "S/N:602-V336-03SB1234567890";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_VGA_product");
            Text_Product.Text = "Product&Barcode";
            help_img_product2.Visibility = Visibility.Collapsed;
            Product_MB.Visibility = Visibility.Visible;
            Text_MB.Text = "S/N1:602-V336-03SB1234567890";
            help_img_product3.Visibility = Visibility.Visible;
            Text_Barcode.Visibility = Visibility.Collapsed;
            Product_Code.Text = "S/N2:E123456789";
            Barcode_Text1.Text = "S/N1:62-V336-03SB1234567890";
            Barcode_Text2.Text = "S/N1:912-V801-1292B123456789";
            Barcode_Text3.Text = "S/N2:E123456789";
            Text_Barcode.Visibility = Visibility.Visible;
            updateChecked(toggle_Graphics_Card);
        }

        private void Gaming_Gear_Click(object sender, RoutedEventArgs e)
        {
            Grid_Barcode.Visibility = Visibility.Collapsed;
            help_img_box1.Source = (BitmapImage)FindResource("PNG_img_SN_Gear_box1");
            help_img_box2.Source = (BitmapImage)FindResource("PNG_img_SN_Gear_box2");
            help_img_box2.Visibility = Visibility.Visible;
            Text_box.Visibility = Visibility.Visible;
            Stack_NB.Visibility = Visibility.Collapsed;
            Box_Code.Text = "S/N:S120401290D1234567890123";
            help_img_product1.Source = (BitmapImage)FindResource("PNG_img_SN_Gear_product");
            help_img_product2.Source = (BitmapImage)FindResource("PNG_img_SN_Gear_barcode");
            Product_Code.Text = "S/N:S120401290D1234567890123";
            Text_Product.Text = "Product&Barcode";
            Product_MB.Visibility = Visibility.Collapsed;
            help_img_product2.Visibility = Visibility.Visible;
            help_img_product3.Visibility = Visibility.Collapsed;
            Text_Barcode.Visibility = Visibility.Collapsed;
            updateChecked(toggle_Gaming_Gear);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Reads an integer LCID from the registry so that either this value or the platform's
            // display LCID can select the first branch. For example, a display LCID of 0x409 with
            // a registry LCID of 0x804 still goes to the first address.
            int LCID = CS_CommonAPI.C_Registry.GetKeyIntValue(@"Component\SDK", "LCID");
            // China
            if (DataCenter.PlatformInfo.DisplayLCID == 0x804 || LCID == 0x804)
            {
                // Any exception from Process.Start, such as no handler being registered for the
                // address, is swallowed, so the click then does nothing visible.
                try
                {
                    System.Diagnostics.Process.Start("https://v.youku.com/v_show/id_XNTE3MzM5NjY2NA==.html");
                }
                catch
                {
                  
                }
            }
            // Global
            else
            {
                // Failures are ignored here the same way as in the first branch.
                try
                {
                    System.Diagnostics.Process.Start("https://youtu.be/egQxyDNEGDY");
                }
                catch
                {
                   
                }
            }
        }
    }
} 
