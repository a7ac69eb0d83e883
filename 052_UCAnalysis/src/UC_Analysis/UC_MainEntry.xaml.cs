/*
 * Sets up a WPF user control: it loads an image resource dictionary from packaged XAML, merges it
 * into the control's own resources if its source was set, and then creates the performance
 * analysis part with a reference back to this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Analysis
{
    /// <summary>
    /// UC_MainEntry.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// 多語系
        /// </summary>
        public ResourceDictionary resLanguageDictionary = new ResourceDictionary();

        /// <summary>
        /// 色調樣板資料
        /// </summary>
        public ResourceDictionary resStyleDictionary = new ResourceDictionary();
        /// <summary>
        /// icon object 路徑
        /// </summary>
        public ResourceDictionary resImageDictionary = new ResourceDictionary();

        //系統預設語系ID
        uint iSystemDefaultLangID = DataCenter.PlatformInfo.DisplayLCID;

        public UC_PerformanceAnalysis _UC_Performance;

        public UC_MainEntry()
        {
            InitializeComponent();

            // Setting Source loads the dictionary, and any exception is ignored, so the control
            // still builds without images.
            try
            {
                resImageDictionary.Source = new Uri("pack://application:,,,/UC_Analysis;Component/Resources/PerfAnal_Image.xaml", UriKind.RelativeOrAbsolute);
            }
            catch (Exception)
            {
            }
            if (resImageDictionary.Source != null)
            {
                this.Resources.MergedDictionaries.Add(resImageDictionary);
            }

            // Constructed after the merge, so this control's resources already include the image
            // dictionary when it is passed in.
            _UC_Performance = new UC_PerformanceAnalysis(this);
        }
    }
}
