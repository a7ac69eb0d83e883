/*
 * Builds this control's whole visual tree in code and stores each element in a field so the rest
 * of the class can reach it by name. InitializeLayout creates every element, adds it to its parent
 * panel in a fixed order and attaches the class's event handlers; the small Add helpers below do
 * the attaching and return the new element so that each field is filled in one line. The tree has
 * four branches under one root Grid: the LCD settings, with hardware monitor, GIF, banner and
 * clock pages in vertical and horizontal variants; the fan settings; a loading and upload overlay;
 * and a message box. Call order matters in two ways: the order in which children are added decides
 * which ones draw on top, and InitializeLayout must run once before any field is read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using UC_LINKMAN;
using CS_CommonAPI;

namespace UC_Dynamic
{
    public partial class MainWindow : UserControl
    {
        #region 介面元素
        /// <summary>
        /// Root Grid that InitializeLayout sets as the control's Content; every other element in
        /// this file descends from it.
        /// </summary>
        internal Grid CanvasMain;
        internal Canvas cv_LM_Title_icon;
        internal TextBlock Coreliquid_Title;
        internal RadioButton RadioButton_LCD;
        internal RadioButton RadioButton_Fan;

        /// <summary>
        /// Container for all LCD controls; its four page grids (hardware monitor, GIF, banner,
        /// clock) are children of it, not of the root.
        /// </summary>
        internal Grid gridLCD;
        internal TextBlock LCD_Switch;
        internal CheckBox ckbLCD;
        internal Button Button_Brightness;
        internal Grid gridSlider_Brightness;
        /// <summary>
        /// The slider sits inside its own Grid, gridSlider_Brightness, rather than directly in
        /// gridLCD, so that Grid can be shown, hidden or moved as one unit around the slider.
        /// </summary>
        internal UC_Slider_Style Slider_Brightness;
        internal Button Button_Direction;
        internal RadioButton rdbHardwareMonitor;
        internal RadioButton rdbGifImage;
        internal RadioButton rdbBanner;
        internal RadioButton rdbClock;
        internal Image bg;
        /// <summary>
        /// The two preview images are public while the other elements are internal, so code outside
        /// this assembly can reach only these two.
        /// </summary>
        public Image LCD_previewV;
        public Image LCD_previewH;
        internal Canvas Canvas_CGIFParseV;
        internal Canvas Canvas_CGIFParseH;

        /// <summary>
        /// Page with eight monitor check boxes; all eight share one Checked/Unchecked handler pair,
        /// wired in AddMonitorCheckBox.
        /// </summary>
        internal Grid gridHardwareMonitor;
        internal TextBlock LCD_Preview;
        internal CheckBox ckbCPU_Frequency;
        internal CheckBox ckbCPU_Temperature;
        internal CheckBox ckbGPU_Frequency;
        internal CheckBox ckbGPU_Usage;
        internal CheckBox ckbFanSpeed_Pump;
        internal CheckBox ckbFanSpeed_Radiator;
        internal CheckBox ckbFanSpeed_WaterBlock;
        internal CheckBox ckbFanSpeed_GISmart;
        internal TextBlock LCD_HW_Choose;

        internal Grid gridGifImg;
        internal TextBlock LCD_Image_Choose;
        /// <summary>
        /// Vertical GIF page: six default and six profile thumbnails, each paired with a radio
        /// button of the same number, so DefaultGifImgV3 goes with rdbDefaultGifImgV3.
        /// </summary>
        internal Grid gridGifImgV;
        internal TextBlock LCD_Image_FormatV;
        internal Image DefaultGifImgV1;
        internal Image DefaultGifImgV2;
        internal Image DefaultGifImgV3;
        internal Image DefaultGifImgV4;
        internal Image DefaultGifImgV5;
        internal Image DefaultGifImgV6;
        /// <summary>
        /// Profile slots, unlike default slots, get their radio buttons from AddProfileRadio, so
        /// they also react to a right-click.
        /// </summary>
        internal Image ProfileGifImgV1;
        internal Image ProfileGifImgV2;
        internal Image ProfileGifImgV3;
        internal Image ProfileGifImgV4;
        internal Image ProfileGifImgV5;
        internal Image ProfileGifImgV6;
        internal RadioButton rdbDefaultGifImgV1;
        internal RadioButton rdbDefaultGifImgV2;
        internal RadioButton rdbDefaultGifImgV3;
        internal RadioButton rdbDefaultGifImgV4;
        internal RadioButton rdbDefaultGifImgV5;
        internal RadioButton rdbDefaultGifImgV6;
        internal RadioButton rdbProfileGifImgV1;
        internal RadioButton rdbProfileGifImgV2;
        internal RadioButton rdbProfileGifImgV3;
        internal RadioButton rdbProfileGifImgV4;
        internal RadioButton rdbProfileGifImgV5;
        internal RadioButton rdbProfileGifImgV6;
        internal Grid gridGifImgH;
        internal TextBlock LCD_Image_FormatH;
        internal Image DefaultGifImgH1;
        internal Image DefaultGifImgH2;
        internal Image DefaultGifImgH3;
        internal Image DefaultGifImgH4;
        internal Image DefaultGifImgH5;
        internal Image DefaultGifImgH6;
        internal Image ProfileGifImgH1;
        internal Image ProfileGifImgH2;
        internal Image ProfileGifImgH3;
        internal Image ProfileGifImgH4;
        internal Image ProfileGifImgH5;
        internal Image ProfileGifImgH6;
        internal RadioButton rdbDefaultGifImgH1;
        internal RadioButton rdbDefaultGifImgH2;
        internal RadioButton rdbDefaultGifImgH3;
        internal RadioButton rdbDefaultGifImgH4;
        internal RadioButton rdbDefaultGifImgH5;
        internal RadioButton rdbDefaultGifImgH6;
        internal RadioButton rdbProfileGifImgH1;
        internal RadioButton rdbProfileGifImgH2;
        internal RadioButton rdbProfileGifImgH3;
        internal RadioButton rdbProfileGifImgH4;
        internal RadioButton rdbProfileGifImgH5;
        internal RadioButton rdbProfileGifImgH6;

        /// <summary>
        /// Banner page, holding two orientation grids plus the shared text box, character counter
        /// and upload button.
        /// </summary>
        internal Grid gridBanner;
        internal TextBlock LCD_Banner_Step1;
        internal TextBlock LCD_Banner_Step2;
        internal Image LCD_Banner_Text_Info;
        internal TextBlock LCD_Banner_TextLimit;
        internal Grid gridBannerV;
        internal TextBlock LCD_Banner_FormatV;
        internal Image DefaultBannerImgV1;
        internal Image DefaultBannerImgV2;
        internal Image DefaultBannerImgV3;
        internal Image DefaultBannerImgV4;
        /// <summary>
        /// Banner pages hold four default slots but six profile slots, so the default and profile
        /// numbering do not line up past four.
        /// </summary>
        internal Image ProfileBannerImgV1;
        internal Image ProfileBannerImgV2;
        internal Image ProfileBannerImgV3;
        internal Image ProfileBannerImgV4;
        internal Image ProfileBannerImgV5;
        internal Image ProfileBannerImgV6;
        internal RadioButton rdbDefaultBannerImgV1;
        internal RadioButton rdbDefaultBannerImgV2;
        internal RadioButton rdbDefaultBannerImgV3;
        internal RadioButton rdbDefaultBannerImgV4;
        internal RadioButton rdbProfileBannerImgV1;
        internal RadioButton rdbProfileBannerImgV2;
        internal RadioButton rdbProfileBannerImgV3;
        internal RadioButton rdbProfileBannerImgV4;
        internal RadioButton rdbProfileBannerImgV5;
        internal RadioButton rdbProfileBannerImgV6;
        internal Grid gridBannerH;
        internal TextBlock LCD_Banner_FormatH;
        internal Image DefaultBannerImgH1;
        internal Image DefaultBannerImgH2;
        internal Image DefaultBannerImgH3;
        internal Image DefaultBannerImgH4;
        internal Image ProfileBannerImgH1;
        internal Image ProfileBannerImgH2;
        internal Image ProfileBannerImgH3;
        internal Image ProfileBannerImgH4;
        internal Image ProfileBannerImgH5;
        internal Image ProfileBannerImgH6;
        internal RadioButton rdbDefaultBannerImgH1;
        internal RadioButton rdbDefaultBannerImgH2;
        internal RadioButton rdbDefaultBannerImgH3;
        internal RadioButton rdbDefaultBannerImgH4;
        internal RadioButton rdbProfileBannerImgH1;
        internal RadioButton rdbProfileBannerImgH2;
        internal RadioButton rdbProfileBannerImgH3;
        internal RadioButton rdbProfileBannerImgH4;
        internal RadioButton rdbProfileBannerImgH5;
        internal RadioButton rdbProfileBannerImgH6;
        internal TextBox tbxBannerText;
        internal TextBlock tbkBannerCount;
        internal Button Button_BannerUpload;

        /// <summary>
        /// Clock pages have three default slots each and no profile slots, so no clock radio button
        /// gets the right-click handler.
        /// </summary>
        internal Grid gridClock;
        internal TextBlock LCD_Clock_Choose;
        internal Grid gridClockV;
        internal Image DefaultClockV1;
        internal Image DefaultClockV2;
        internal Image DefaultClockV3;
        internal RadioButton rdbDefaultClockV1;
        internal RadioButton rdbDefaultClockV2;
        internal RadioButton rdbDefaultClockV3;
        internal Grid gridClockH;
        internal Image DefaultClockH1;
        internal Image DefaultClockH2;
        internal Image DefaultClockH3;
        internal RadioButton rdbDefaultClockH1;
        internal RadioButton rdbDefaultClockH2;
        internal RadioButton rdbDefaultClockH3;
        internal Canvas Canvas_Direction;

        internal Grid gridFan;
        internal RadioButton rdbBalance;
        internal RadioButton rdbSilent;
        internal RadioButton rdbGameMode;
        internal RadioButton rdbCustomize;
        internal RadioButton rdbGIMode;
        internal TextBlock tb_RadiatorFan;
        internal TextBlock tb_PumpFan;
        internal TextBlock tb_CPUFan;
        internal Button bt_Reset1;
        internal CheckBox cb_AllSync;
        /// <summary>
        /// Each link check box is wrapped in its own Border, so the Border, not the check box, is
        /// the direct child of gridFan.
        /// </summary>
        internal Border bd_LinkFan1;
        internal CheckBox cb_LinkFan1;
        internal Border bd_LinkFan2;
        internal CheckBox cb_LinkFan2;
        internal Border bd_LinkFan3;
        internal CheckBox cb_LinkFan3;
        internal Button bt_Reset2;
        internal Button bt_Reset3;
        internal Canvas Canvas_Smart_Radiator;
        internal Image Image_Smart_Radiator;
        internal Canvas Canvas_FanSpeed;
        internal TextBlock FanSpeed;
        internal Grid Grid_Tip;
        internal TextBlock Label_FAN_Tip;
        internal Canvas Canvas_Smart_Pump;
        internal Image Image_Smart_Pump;
        internal Canvas Canvas_Smart_CPU;
        internal Image Image_Smart_CPU;
        internal Canvas Canvas_FanSettingLine;
        internal TextBlock tb_CustomizeFan;

        /// <summary>
        /// Overlay elements; they are added to the root after gridLCD and gridFan, so they draw
        /// above both.
        /// </summary>
        internal Canvas Canvas_Loading;
        internal Rectangle UploadMask;
        internal Canvas Canvas_CGIFLoading;
        internal Image LCD_Loading;
        internal Grid gr_MessageBox;
        /// <summary>
        /// Pop-up message control hosted in gr_MessageBox, the last child of the root, so it sits
        /// above every other element.
        /// </summary>
        internal UC_Pop_MessageBox PopMessage;
        #endregion

        #region 介面佈局
        /// <summary>
        /// Must run exactly once, before any field is read. A second call would subscribe every
        /// handler again, so each event would fire its handler twice, and it would replace Content
        /// with a new tree.
        /// </summary>
        private void InitializeLayout()
        {
            // These are subscribed here and not per load, because Loaded and Unloaded can fire
            // more than once when the control is removed from and re-added to a window.
            Loaded += UserControl_Loaded;
            Unloaded += UserControl_Unloaded;

            // Content is set before any children exist; elements added afterwards still appear,
            // because they join a tree that is already attached.
            CanvasMain = new Grid();
            Content = CanvasMain;

            cv_LM_Title_icon = Add(CanvasMain, new Canvas());
            Coreliquid_Title = Add(CanvasMain, new TextBlock());
            // No GroupName is set here, so WPF groups radio buttons by parent panel; these two
            // share CanvasMain and exclude each other, switching between the LCD and fan branches.
            RadioButton_LCD = AddRadio(CanvasMain, RadioButton_LCD_Checked);
            RadioButton_Fan = AddRadio(CanvasMain, RadioButton_Fan_Checked);

            // LCD 設定
            gridLCD = Add(CanvasMain, new Grid());
            LCD_Switch = Add(gridLCD, new TextBlock());
            // Checked and Unchecked fire whenever IsChecked changes, including when code sets it,
            // unlike the Click handlers on the fan check boxes, which fire only on user input.
            ckbLCD = Add(gridLCD, new CheckBox());
            ckbLCD.Checked += CkbLCD_Checked;
            ckbLCD.Unchecked += CkbLCD_Unchecked;
            Button_Brightness = Add(gridLCD, new Button());
            Button_Brightness.Click += Button_Brightness_Click;
            gridSlider_Brightness = Add(gridLCD, new Grid());
            Slider_Brightness = Add(gridSlider_Brightness, new UC_Slider_Style());
            Button_Direction = Add(gridLCD, new Button());
            Button_Direction.Click += Button_Direction_Click;
            // These four share gridLCD as parent, so selecting one page clears the other three;
            // their Checked handlers also run when code sets IsChecked.
            rdbHardwareMonitor = AddRadio(gridLCD, RdbHardwareMonitor_Checked);
            rdbGifImage = AddRadio(gridLCD, RdbGifImage_Checked);
            rdbBanner = AddRadio(gridLCD, RdbBanner_Checked);
            rdbClock = AddRadio(gridLCD, RdbClock_Checked);
            // Order sets stacking: bg is drawn first, then the two previews, then the two parse
            // canvases above them. No Grid rows or columns are defined here, so all of them share
            // one cell and overlap.
            bg = Add(gridLCD, new Image());
            LCD_previewV = Add(gridLCD, new Image());
            LCD_previewH = Add(gridLCD, new Image());
            Canvas_CGIFParseV = Add(gridLCD, new Canvas());
            Canvas_CGIFParseH = Add(gridLCD, new Canvas());

            // 硬體監控
            gridHardwareMonitor = Add(gridLCD, new Grid());
            LCD_Preview = Add(gridHardwareMonitor, new TextBlock());
            // Each of the eight boxes gets the same handler pair, so that pair receives every
            // monitor box, and only the sender tells the boxes apart.
            ckbCPU_Frequency = AddMonitorCheckBox(gridHardwareMonitor);
            ckbCPU_Temperature = AddMonitorCheckBox(gridHardwareMonitor);
            ckbGPU_Frequency = AddMonitorCheckBox(gridHardwareMonitor);
            ckbGPU_Usage = AddMonitorCheckBox(gridHardwareMonitor);
            ckbFanSpeed_Pump = AddMonitorCheckBox(gridHardwareMonitor);
            ckbFanSpeed_Radiator = AddMonitorCheckBox(gridHardwareMonitor);
            ckbFanSpeed_WaterBlock = AddMonitorCheckBox(gridHardwareMonitor);
            ckbFanSpeed_GISmart = AddMonitorCheckBox(gridHardwareMonitor);
            LCD_HW_Choose = Add(gridHardwareMonitor, new TextBlock());

            // GIF 圖片
            gridGifImg = Add(gridLCD, new Grid());
            LCD_Image_Choose = Add(gridGifImg, new TextBlock());

            // Both orientation grids, gridGifImgV and gridGifImgH, are added to gridGifImg
            // together; nothing here hides either one, so their visibility must be set later.
            gridGifImgV = Add(gridGifImg, new Grid());
            LCD_Image_FormatV = Add(gridGifImgV, new TextBlock());
            DefaultGifImgV1 = Add(gridGifImgV, new Image());
            DefaultGifImgV2 = Add(gridGifImgV, new Image());
            DefaultGifImgV3 = Add(gridGifImgV, new Image());
            DefaultGifImgV4 = Add(gridGifImgV, new Image());
            DefaultGifImgV5 = Add(gridGifImgV, new Image());
            DefaultGifImgV6 = Add(gridGifImgV, new Image());
            ProfileGifImgV1 = Add(gridGifImgV, new Image());
            ProfileGifImgV2 = Add(gridGifImgV, new Image());
            ProfileGifImgV3 = Add(gridGifImgV, new Image());
            ProfileGifImgV4 = Add(gridGifImgV, new Image());
            ProfileGifImgV5 = Add(gridGifImgV, new Image());
            ProfileGifImgV6 = Add(gridGifImgV, new Image());
            // Default and profile radio buttons share gridGifImgV as parent, so all twelve form
            // one group: checking rdbProfileGifImgV2 clears rdbDefaultGifImgV1 as well.
            rdbDefaultGifImgV1 = AddRadio(gridGifImgV, RdbDefaultGifImgV_Checked);
            rdbDefaultGifImgV2 = AddRadio(gridGifImgV, RdbDefaultGifImgV_Checked);
            rdbDefaultGifImgV3 = AddRadio(gridGifImgV, RdbDefaultGifImgV_Checked);
            rdbDefaultGifImgV4 = AddRadio(gridGifImgV, RdbDefaultGifImgV_Checked);
            rdbDefaultGifImgV5 = AddRadio(gridGifImgV, RdbDefaultGifImgV_Checked);
            rdbDefaultGifImgV6 = AddRadio(gridGifImgV, RdbDefaultGifImgV_Checked);
            // Same Checked handler for all six profile slots; AddProfileRadio also adds the shared
            // right-click handler.
            rdbProfileGifImgV1 = AddProfileRadio(gridGifImgV, RdbProfileGifImgV_Checked);
            rdbProfileGifImgV2 = AddProfileRadio(gridGifImgV, RdbProfileGifImgV_Checked);
            rdbProfileGifImgV3 = AddProfileRadio(gridGifImgV, RdbProfileGifImgV_Checked);
            rdbProfileGifImgV4 = AddProfileRadio(gridGifImgV, RdbProfileGifImgV_Checked);
            rdbProfileGifImgV5 = AddProfileRadio(gridGifImgV, RdbProfileGifImgV_Checked);
            rdbProfileGifImgV6 = AddProfileRadio(gridGifImgV, RdbProfileGifImgV_Checked);

            // Horizontal copy of the GIF page with its own parent grid, so its twelve radio
            // buttons form a group apart from the vertical ones.
            gridGifImgH = Add(gridGifImg, new Grid());
            LCD_Image_FormatH = Add(gridGifImgH, new TextBlock());
            DefaultGifImgH1 = Add(gridGifImgH, new Image());
            DefaultGifImgH2 = Add(gridGifImgH, new Image());
            DefaultGifImgH3 = Add(gridGifImgH, new Image());
            DefaultGifImgH4 = Add(gridGifImgH, new Image());
            DefaultGifImgH5 = Add(gridGifImgH, new Image());
            DefaultGifImgH6 = Add(gridGifImgH, new Image());
            ProfileGifImgH1 = Add(gridGifImgH, new Image());
            ProfileGifImgH2 = Add(gridGifImgH, new Image());
            ProfileGifImgH3 = Add(gridGifImgH, new Image());
            ProfileGifImgH4 = Add(gridGifImgH, new Image());
            ProfileGifImgH5 = Add(gridGifImgH, new Image());
            ProfileGifImgH6 = Add(gridGifImgH, new Image());
            rdbDefaultGifImgH1 = AddRadio(gridGifImgH, RdbDefaultGifImgH_Checked);
            rdbDefaultGifImgH2 = AddRadio(gridGifImgH, RdbDefaultGifImgH_Checked);
            rdbDefaultGifImgH3 = AddRadio(gridGifImgH, RdbDefaultGifImgH_Checked);
            rdbDefaultGifImgH4 = AddRadio(gridGifImgH, RdbDefaultGifImgH_Checked);
            rdbDefaultGifImgH5 = AddRadio(gridGifImgH, RdbDefaultGifImgH_Checked);
            rdbDefaultGifImgH6 = AddRadio(gridGifImgH, RdbDefaultGifImgH_Checked);
            rdbProfileGifImgH1 = AddProfileRadio(gridGifImgH, RdbProfileGifImgH_Checked);
            rdbProfileGifImgH2 = AddProfileRadio(gridGifImgH, RdbProfileGifImgH_Checked);
            rdbProfileGifImgH3 = AddProfileRadio(gridGifImgH, RdbProfileGifImgH_Checked);
            rdbProfileGifImgH4 = AddProfileRadio(gridGifImgH, RdbProfileGifImgH_Checked);
            rdbProfileGifImgH5 = AddProfileRadio(gridGifImgH, RdbProfileGifImgH_Checked);
            rdbProfileGifImgH6 = AddProfileRadio(gridGifImgH, RdbProfileGifImgH_Checked);

            // Banner
            gridBanner = Add(gridLCD, new Grid());
            LCD_Banner_Step1 = Add(gridBanner, new TextBlock());
            LCD_Banner_Step2 = Add(gridBanner, new TextBlock());
            // The enter/leave pair lets a hint be shown while the pointer is over the info image
            // and removed when it leaves.
            LCD_Banner_Text_Info = Add(gridBanner, new Image());
            LCD_Banner_Text_Info.MouseEnter += LCD_Banner_Text_Info_MouseEnter;
            LCD_Banner_Text_Info.MouseLeave += LCD_Banner_Text_Info_MouseLeave;
            LCD_Banner_TextLimit = Add(gridBanner, new TextBlock());

            // Vertical banner grid; its four default and six profile radio buttons share one
            // parent, so they form one group of ten.
            gridBannerV = Add(gridBanner, new Grid());
            LCD_Banner_FormatV = Add(gridBannerV, new TextBlock());
            DefaultBannerImgV1 = Add(gridBannerV, new Image());
            DefaultBannerImgV2 = Add(gridBannerV, new Image());
            DefaultBannerImgV3 = Add(gridBannerV, new Image());
            DefaultBannerImgV4 = Add(gridBannerV, new Image());
            ProfileBannerImgV1 = Add(gridBannerV, new Image());
            ProfileBannerImgV2 = Add(gridBannerV, new Image());
            ProfileBannerImgV3 = Add(gridBannerV, new Image());
            ProfileBannerImgV4 = Add(gridBannerV, new Image());
            ProfileBannerImgV5 = Add(gridBannerV, new Image());
            ProfileBannerImgV6 = Add(gridBannerV, new Image());
            rdbDefaultBannerImgV1 = AddRadio(gridBannerV, RdbDefaultBannerImgV_Checked);
            rdbDefaultBannerImgV2 = AddRadio(gridBannerV, RdbDefaultBannerImgV_Checked);
            rdbDefaultBannerImgV3 = AddRadio(gridBannerV, RdbDefaultBannerImgV_Checked);
            rdbDefaultBannerImgV4 = AddRadio(gridBannerV, RdbDefaultBannerImgV_Checked);
            rdbProfileBannerImgV1 = AddProfileRadio(gridBannerV, RdbProfileBannerImgV_Checked);
            rdbProfileBannerImgV2 = AddProfileRadio(gridBannerV, RdbProfileBannerImgV_Checked);
            rdbProfileBannerImgV3 = AddProfileRadio(gridBannerV, RdbProfileBannerImgV_Checked);
            rdbProfileBannerImgV4 = AddProfileRadio(gridBannerV, RdbProfileBannerImgV_Checked);
            rdbProfileBannerImgV5 = AddProfileRadio(gridBannerV, RdbProfileBannerImgV_Checked);
            rdbProfileBannerImgV6 = AddProfileRadio(gridBannerV, RdbProfileBannerImgV_Checked);

            gridBannerH = Add(gridBanner, new Grid());
            LCD_Banner_FormatH = Add(gridBannerH, new TextBlock());
            DefaultBannerImgH1 = Add(gridBannerH, new Image());
            DefaultBannerImgH2 = Add(gridBannerH, new Image());
            DefaultBannerImgH3 = Add(gridBannerH, new Image());
            DefaultBannerImgH4 = Add(gridBannerH, new Image());
            ProfileBannerImgH1 = Add(gridBannerH, new Image());
            ProfileBannerImgH2 = Add(gridBannerH, new Image());
            ProfileBannerImgH3 = Add(gridBannerH, new Image());
            ProfileBannerImgH4 = Add(gridBannerH, new Image());
            ProfileBannerImgH5 = Add(gridBannerH, new Image());
            ProfileBannerImgH6 = Add(gridBannerH, new Image());
            rdbDefaultBannerImgH1 = AddRadio(gridBannerH, RdbDefaultBannerImgH_Checked);
            rdbDefaultBannerImgH2 = AddRadio(gridBannerH, RdbDefaultBannerImgH_Checked);
            rdbDefaultBannerImgH3 = AddRadio(gridBannerH, RdbDefaultBannerImgH_Checked);
            rdbDefaultBannerImgH4 = AddRadio(gridBannerH, RdbDefaultBannerImgH_Checked);
            rdbProfileBannerImgH1 = AddProfileRadio(gridBannerH, RdbProfileBannerImgH_Checked);
            rdbProfileBannerImgH2 = AddProfileRadio(gridBannerH, RdbProfileBannerImgH_Checked);
            rdbProfileBannerImgH3 = AddProfileRadio(gridBannerH, RdbProfileBannerImgH_Checked);
            rdbProfileBannerImgH4 = AddProfileRadio(gridBannerH, RdbProfileBannerImgH_Checked);
            rdbProfileBannerImgH5 = AddProfileRadio(gridBannerH, RdbProfileBannerImgH_Checked);
            rdbProfileBannerImgH6 = AddProfileRadio(gridBannerH, RdbProfileBannerImgH_Checked);

            // PreviewTextInput fires before typed text is inserted and can cancel it through
            // e.Handled; TextChanged fires after any change, including paste and changes made by
            // code, so the two handlers see different cases.
            tbxBannerText = Add(gridBanner, new TextBox());
            tbxBannerText.TextChanged += TbxBannerText_TextChanged;
            tbxBannerText.PreviewTextInput += TbxBannerText_PreviewTextInput;
            tbkBannerCount = Add(gridBanner, new TextBlock());
            Button_BannerUpload = Add(gridBanner, new Button());
            Button_BannerUpload.Click += Button_BannerUpload_Click;

            // 時鐘
            gridClock = Add(gridLCD, new Grid());
            LCD_Clock_Choose = Add(gridClock, new TextBlock());

            // Clock orientation grids hold only default radio buttons, three per grid, each grid
            // its own group.
            gridClockV = Add(gridClock, new Grid());
            DefaultClockV1 = Add(gridClockV, new Image());
            DefaultClockV2 = Add(gridClockV, new Image());
            DefaultClockV3 = Add(gridClockV, new Image());
            rdbDefaultClockV1 = AddRadio(gridClockV, RdbDefaultClockV_Checked);
            rdbDefaultClockV2 = AddRadio(gridClockV, RdbDefaultClockV_Checked);
            rdbDefaultClockV3 = AddRadio(gridClockV, RdbDefaultClockV_Checked);

            gridClockH = Add(gridClock, new Grid());
            DefaultClockH1 = Add(gridClockH, new Image());
            DefaultClockH2 = Add(gridClockH, new Image());
            DefaultClockH3 = Add(gridClockH, new Image());
            rdbDefaultClockH1 = AddRadio(gridClockH, RdbDefaultClockH_Checked);
            rdbDefaultClockH2 = AddRadio(gridClockH, RdbDefaultClockH_Checked);
            rdbDefaultClockH3 = AddRadio(gridClockH, RdbDefaultClockH_Checked);

            // Added to gridLCD after the four page grids, so this canvas draws above them where
            // they overlap.
            Canvas_Direction = Add(gridLCD, new Canvas());

            // 風扇設定
            gridFan = Add(CanvasMain, new Grid());
            // Mode radio buttons use Click rather than Checked, so RdMode_Click runs on user
            // clicks but not when code sets IsChecked. All five share gridFan and form one group.
            rdbBalance = AddModeRadio(gridFan);
            rdbSilent = AddModeRadio(gridFan);
            rdbGameMode = AddModeRadio(gridFan);
            rdbCustomize = AddModeRadio(gridFan);
            rdbGIMode = AddModeRadio(gridFan);
            tb_RadiatorFan = Add(gridFan, new TextBlock());
            tb_PumpFan = Add(gridFan, new TextBlock());
            tb_CPUFan = Add(gridFan, new TextBlock());
            // One handler serves bt_Reset1, bt_Reset2 and bt_Reset3, so it receives all three
            // buttons and only the sender distinguishes them.
            bt_Reset1 = Add(gridFan, new Button());
            bt_Reset1.Click += Cb_Reset_Click;
            // cb_AllSync and the three link check boxes, four boxes in all, share
            // Cb_CheckBox_Click, which fires only on user clicks.
            cb_AllSync = Add(gridFan, new CheckBox());
            cb_AllSync.Click += Cb_CheckBox_Click;
            bd_LinkFan1 = Add(gridFan, new Border());
            // Created with new rather than Add, because Border is a Decorator with a single Child,
            // not a Panel, so the Add helpers cannot take it.
            cb_LinkFan1 = new CheckBox();
            cb_LinkFan1.Click += Cb_CheckBox_Click;
            bd_LinkFan1.Child = cb_LinkFan1;
            bd_LinkFan2 = Add(gridFan, new Border());
            cb_LinkFan2 = new CheckBox();
            cb_LinkFan2.Click += Cb_CheckBox_Click;
            bd_LinkFan2.Child = cb_LinkFan2;
            bd_LinkFan3 = Add(gridFan, new Border());
            cb_LinkFan3 = new CheckBox();
            cb_LinkFan3.Click += Cb_CheckBox_Click;
            bd_LinkFan3.Child = cb_LinkFan3;
            bt_Reset2 = Add(gridFan, new Button());
            bt_Reset2.Click += Cb_Reset_Click;
            bt_Reset3 = Add(gridFan, new Button());
            bt_Reset3.Click += Cb_Reset_Click;
            // Each smart image is placed inside its own Canvas, so the image is positioned by
            // Canvas attached properties on that inner canvas.
            Canvas_Smart_Radiator = Add(gridFan, new Canvas());
            Image_Smart_Radiator = Add(Canvas_Smart_Radiator, new Image());
            Canvas_FanSpeed = Add(gridFan, new Canvas());
            FanSpeed = Add(Canvas_FanSpeed, new TextBlock());
            Grid_Tip = Add(gridFan, new Grid());
            Label_FAN_Tip = Add(Grid_Tip, new TextBlock());
            Canvas_Smart_Pump = Add(gridFan, new Canvas());
            Image_Smart_Pump = Add(Canvas_Smart_Pump, new Image());
            Canvas_Smart_CPU = Add(gridFan, new Canvas());
            Image_Smart_CPU = Add(Canvas_Smart_CPU, new Image());
            Canvas_FanSettingLine = Add(gridFan, new Canvas());
            tb_CustomizeFan = Add(gridFan, new TextBlock());

            // 載入與提示
            Canvas_Loading = Add(CanvasMain, new Canvas());
            UploadMask = Add(CanvasMain, new Rectangle());
            Canvas_CGIFLoading = Add(CanvasMain, new Canvas());
            LCD_Loading = Add(Canvas_CGIFLoading, new Image());
            gr_MessageBox = Add(CanvasMain, new Grid());
            // gr_MessageBox is the root's last child, so the pop-up draws over the loading
            // overlays too.
            PopMessage = Add(gr_MessageBox, new UC_Pop_MessageBox());
        }

        /// <summary>
        /// Generic, so the caller gets back the concrete type, such as a TextBlock, and can assign
        /// it to a typed field without a cast. Returning the same instance lets creation, parenting
        /// and assignment happen in one expression.
        /// </summary>
        private static T Add<T>(Panel parent, T child) where T : UIElement
        {
            // WPF throws InvalidOperationException if the element already has a logical parent, so
            // each element may pass through Add only once.
            parent.Children.Add(child);
            return child;
        }

        private static RadioButton AddRadio(Panel parent, RoutedEventHandler checkedHandler)
        {
            // Static, because the handler is passed in; the button joins its parent's radio group,
            // since no GroupName is set.
            RadioButton radio = Add(parent, new RadioButton());
            radio.Checked += checkedHandler;
            return radio;
        }

        private RadioButton AddProfileRadio(Panel parent, RoutedEventHandler checkedHandler)
        {
            RadioButton radio = AddRadio(parent, checkedHandler);
            // Instance method, unlike AddRadio, because it attaches this instance's
            // RdbProfile_MouseRightButtonUp. Every profile slot, whether GIF or banner and in
            // either orientation, shares that one right-click handler.
            radio.MouseRightButtonUp += RdbProfile_MouseRightButtonUp;
            return radio;
        }

        private RadioButton AddModeRadio(Panel parent)
        {
            RadioButton radio = Add(parent, new RadioButton());
            // Click, not Checked, so setting IsChecked from code restores a saved mode without
            // running the mode handler.
            radio.Click += RdMode_Click;
            return radio;
        }

        private CheckBox AddMonitorCheckBox(Panel parent)
        {
            CheckBox checkBox = Add(parent, new CheckBox());
            // Both events are attached, so the handlers see each box turned on and turned off;
            // they also fire when code sets IsChecked.
            checkBox.Checked += CkbCPU_Frequency_Checked;
            checkBox.Unchecked += CkbCPU_Frequency_Unchecked;
            return checkBox;
        }
        #endregion
    }
}
