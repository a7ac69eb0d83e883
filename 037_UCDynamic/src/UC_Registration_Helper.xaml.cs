/*
 * Builds a help panel that shows where to find a product's serial number, choosing pictures and
 * sample serial strings by the registration product type passed to the constructor. All layout
 * work happens once, in the constructor's switch, which toggles which picture slots and caption
 * blocks are visible and fills them from keyed resources. The panel sits on
 * DataCenter._MyDevice.Canvas_Main; its Back and Close buttons take it off that canvas, and Close
 * also drops the queue of unregistered products in DataCenter. A further button opens a how-to
 * video, picking one of two pages from the display or registry LCID.
 */
using System.Windows;
using System.Windows.Controls;
using ixleRex;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Registration_Helper.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Registration_Helper : UserControl
    {
        /// <summary>
        /// The type is fixed at construction; showing help for another type needs a new instance,
        /// since nothing re-runs the switch.
        /// </summary>
        public UC_Registration_Helper(DataCenter.REGISTER_PRODUCT_TYPE type)
        {
            // InitializeComponent must run first: it creates the named elements the switch assigns
            // to, which would otherwise be null.
            InitializeComponent();

            // Every case writes both Source and Visibility for the slots its layout uses, because
            // the other layouts leave different slots shown; a type matching no case keeps the
            // XAML defaults. FindResource throws if a key is absent, and the cast throws if the
            // resource is not a BitmapImage.
            switch (type)
            {
                // MB layout: two box pictures with Text_box and a box label sample, while the
                // product side shows help_img_product1 plus Product_MB and help_img_product3
                // rather than help_img_product2.
                case DataCenter.REGISTER_PRODUCT_TYPE.MB:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    // Keys follow the pattern PNG_img_SN_<type>_<slot>; each must exist in a
                    // resource dictionary reachable from this control.
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_MB_box1");
                    help_img_box2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_MB_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Visible;
                    Text_box.Visibility = System.Windows.Visibility.Visible;
                    // Stack_NB is shown only by the NB, VORTEX and WORKSTATION cases; every other
                    // case collapses it.
                    Stack_NB.Visibility = System.Windows.Visibility.Collapsed;
                    // Sample serial shown beside the box pictures; it is display text only.
                    Box_Code.Text = "S/N:601-7979-01SB0123456789";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_MB_product");
                    help_img_product2.Visibility = System.Windows.Visibility.Collapsed;
                    Product_MB.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Visible;
                    Product_Code.Text = "E123456789";
                    // Text_Barcode stays hidden for every type but VGA.
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    // The heading names both product and barcode because no separate Grid_Barcode
                    // is shown for this type.
                    Text_Product.Text = "Product&Barcode";
                    break;
                // VGA is the only case that shows Grid_Barcode, filling its two pictures and three
                // sample lines.
                case DataCenter.REGISTER_PRODUCT_TYPE.VGA:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Visible;
                    help_img_barcode1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_VGA_barcode2");
                    help_img_barcode2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_VGA_barcode3");
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_VGA_box1");
                    help_img_box2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_VGA_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Visible;
                    Text_box.Visibility = System.Windows.Visibility.Visible;
                    Stack_NB.Visibility = System.Windows.Visibility.Collapsed;
                    Box_Code.Text = "S/N:602-V336-03SB1234567890";

                  
                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_VGA_product");
                    Text_Product.Text = "Product&Barcode";
                    help_img_product2.Visibility = System.Windows.Visibility.Collapsed;
                    Product_MB.Visibility = System.Windows.Visibility.Visible;
                    // Text_MB and Product_Code label the two serial samples S/N1 and S/N2,
                    // matching the prefixes used in the Grid_Barcode lines.
                    Text_MB.Text = "S/N1:602-V336-03SB1234567890";
                    help_img_product3.Visibility = System.Windows.Visibility.Visible;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    Product_Code.Text = "S/N2:E123456789";

                    Barcode_Text1.Text = "S/N1:62-V336-03SB1234567890";
                    Barcode_Text2.Text = "S/N1:912-V801-1292B123456789";
                    Barcode_Text3.Text = "S/N2:E123456789";

                    // These two assignments override the earlier ones in this case: the barcode
                    // caption ends visible and the heading drops "&Barcode", as barcode samples
                    // now appear in Grid_Barcode.
                    Text_Barcode.Visibility = System.Windows.Visibility.Visible;
                    Text_Product.Text = "Product";
                    break;
                // NB layout swaps the second box slot: help_img_box3 and Stack_NB replace
                // help_img_box2 and Text_box, and Box_Code1 takes the box sample instead of
                // Box_Code.
                case DataCenter.REGISTER_PRODUCT_TYPE.NB:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_box1");
                    help_img_box3.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Collapsed;
                    Text_box.Visibility = System.Windows.Visibility.Collapsed;
                    Stack_NB.Visibility = System.Windows.Visibility.Visible;
                    Box_Code1.Text = "S/N:GT80 2QE-123ABC1234567890";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_product");
                    // The second product slot holds a barcode picture here, so help_img_product3
                    // and Product_MB are hidden.
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_barcode");
                    Product_Code.Text = "S/N:GT80 2QE-123ABC1234567890";
                    Text_Product.Text = "Product&Barcode";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                // MONITOR layout keeps the two-box style of MB, but the product side uses
                // help_img_product2 for a barcode picture rather than Product_MB.
                case DataCenter.REGISTER_PRODUCT_TYPE.MONITOR:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Monitor_box1");
                    help_img_box2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Monitor_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Visible;
                    Text_box.Visibility = System.Windows.Visibility.Visible;

                    Box_Code.Text = "S/N:ABCD123456789";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Monitor_product");
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Monitor_barcode");
                    Product_Code.Text = "S/N:ABCD123456789";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    // Stack_NB is collapsed here rather than with the box settings; only its final
                    // value matters for the shown layout.
                    Stack_NB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Product.Text = "Product&Barcode";
                    break;
                // AIO follows the MONITOR arrangement exactly, differing only in resource keys and
                // sample serials.
                case DataCenter.REGISTER_PRODUCT_TYPE.AIO:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_AIO_box1");
                    help_img_box2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_AIO_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Visible;
                    Text_box.Visibility = System.Windows.Visibility.Visible;
                    Stack_NB.Visibility = System.Windows.Visibility.Collapsed;
                    Box_Code.Text = "S/N:MSAE6CF7S0123456";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_AIO_product");
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_AIO_barcode");
                    Product_Code.Text = "S/N:MSAE6CF7S0123456";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Product.Text = "Product&Barcode";
                    break;
                // DESKTOP uses the DT resource keys; the layout is the MONITOR one.
                case DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_DT_box1");
                    help_img_box2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_DT_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Visible;
                    Text_box.Visibility = System.Windows.Visibility.Visible;
                    Stack_NB.Visibility = System.Windows.Visibility.Collapsed;
                    Box_Code.Text = "S/N:MSB106FCS0123456";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_DT_product");
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_DT_barcode");
                    Product_Code.Text = "S/N:MSB106FCS0123456";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Product.Text = "Product&Barcode";
                    break;
                // GEAR, like AIO, differs from MONITOR only in its keys and serial texts.
                case DataCenter.REGISTER_PRODUCT_TYPE.GEAR:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Gear_box1");
                    help_img_box2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Gear_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Visible;
                    Text_box.Visibility = System.Windows.Visibility.Visible;
                    Stack_NB.Visibility = System.Windows.Visibility.Collapsed;
                    Box_Code.Text = "S/N:S120401290D1234567890123";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Gear_product");
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_Gear_barcode");
                    Product_Code.Text = "S/N:S120401290D1234567890123";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Product.Text = "Product&Barcode";
                    break;
                // VORTEX reuses the NB resource keys and sample serial, giving it the same screen
                // as NB.
                case DataCenter.REGISTER_PRODUCT_TYPE.VORTEX:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_box1");
                    help_img_box3.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Collapsed;
                    Text_box.Visibility = System.Windows.Visibility.Collapsed;
                    Stack_NB.Visibility = System.Windows.Visibility.Visible;
                    Box_Code1.Text = "S/N:GT80 2QE-123ABC1234567890";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_product");
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_barcode");
                    Product_Code.Text = "S/N:GT80 2QE-123ABC1234567890";
                    Text_Product.Text = "Product&Barcode";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                // WORKSTATION is likewise identical to NB, including the NB resources.
                case DataCenter.REGISTER_PRODUCT_TYPE.WORKSTATION:
                    Grid_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_box1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_box1");
                    help_img_box3.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_box2");
                    help_img_box2.Visibility = System.Windows.Visibility.Collapsed;
                    Text_box.Visibility = System.Windows.Visibility.Collapsed;
                    Stack_NB.Visibility = System.Windows.Visibility.Visible;
                    Box_Code1.Text = "S/N:GT80 2QE-123ABC1234567890";

                    help_img_product1.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_product");
                    help_img_product2.Source = (System.Windows.Media.Imaging.BitmapImage)this.FindResource("PNG_img_SN_NB_barcode");
                    Product_Code.Text = "S/N:GT80 2QE-123ABC1234567890";
                    Text_Product.Text = "Product&Barcode";
                    Product_MB.Visibility = System.Windows.Visibility.Collapsed;
                    help_img_product2.Visibility = System.Windows.Visibility.Visible;
                    help_img_product3.Visibility = System.Windows.Visibility.Collapsed;
                    Text_Barcode.Visibility = System.Windows.Visibility.Collapsed;
                    break;

            }
        }

        /// <summary>
        /// Setup happens in the constructor, so the handler has nothing left to do on load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Close ends the registration prompt: nulling DataCenter._notRegister discards every
        /// product still waiting, whereas Back keeps that list.
        /// </summary>
        private void Registration_Helper_Close_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Registration Helper Close click");
            DataCenter._notRegister = null;
            // Removes the instance held in DataCenter._Registration_Helper, not this, so the two
            // must be the same object for the panel to disappear.
            DataCenter._MyDevice.Canvas_Main.Children.Remove(DataCenter._Registration_Helper);
        }

        private void Registration_Helper_Back_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Registration Helper Back click");
            // Back only takes the panel off the canvas, leaving DataCenter._notRegister as it was.
            DataCenter._MyDevice.Canvas_Main.Children.Remove(DataCenter._Registration_Helper);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Read on every click, so a registry change applies at once; the value a missing key
            // yields is up to C_Registry.
            int language = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\SDK", "LCID");
            // Either source matching 0x0804 is enough to pick the first video page; e.g.
            // DisplayLCID 0x0409 with registry value 0x0804 still goes to the first page.
            if ((DataCenter.PlatformInfo.DisplayLCID == 0x0804 || language == 0x0804))
            {
                // Process.Start opens the address with its registered handler; any exception is
                // swallowed, so a failed launch leaves the click without visible effect.
                try
                {
                    System.Diagnostics.Process.Start("https://v.youku.com/v_show/id_XNTE3MzM5NjY2NA==.html");
                }
                catch { }
            }
            else
            {
                // Any pair where neither value is 0x0804 lands here.
                try
                {
                    System.Diagnostics.Process.Start("https://youtu.be/egQxyDNEGDY");
                }
                catch { }
            }
        }
}
}
