/*
 * Edits per-application tuning settings held in a shared CreatorDataList, in a movable window
 * whose text is switched to the current UI language on creation. Rows are built with
 * Creator_Center_Isv_UC_AMD. Each row's detail button, or a ShowISV call, loads the first entry
 * whose Display matches the name into the affinity and priority lists and the GPU and memory
 * boxes. The control handlers write each user change back to the entry named in uxISV_NameTB. The
 * changeISV_Status flag stops them while code fills the controls. Restore resets that one entry;
 * Apply copies the controls to every installed entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Base_Module
{
    /// <summary>
    /// Logic Interaction für Creator_Detail_Win_AMD.xaml
    /// </summary>
    public partial class Creator_Detail_Win_AMD : Window
    {
        /// <summary>
        /// Raised only while code assigns control values, so handlers fired by those assignments
        /// skip writing to the entry.
        /// </summary>
        private bool changeISV_Status = false;
        private CreatorDataList CreatorData;
        private string highProcess = "";
        private string norProcess = "";
        private string lowProcess = "";

        public string HighProcess { get => highProcess; set => highProcess = value; }
        public string NorProcess { get => norProcess; set => norProcess = value; }
        public string LowProcess { get => lowProcess; set => lowProcess = value; }

        public Creator_Detail_Win_AMD(CreatorDataList mainCreatorData)
        {
            int cpuSetting = Environment.ProcessorCount;
            
            // Example: 12 logical processors give "12 /12 ", "6 /12 " and "3 /12 "; with 2
            // processors the low string is "0 /2 " from integer division.
            highProcess = (cpuSetting) + " /" + (cpuSetting) + " ";
            norProcess = (cpuSetting / 2) + " /" + cpuSetting + " ";
            lowProcess = (cpuSetting / 4) + " /" + cpuSetting + " ";

            InitializeComponent();
            // Runs after InitializeComponent so the window's elements already exist when the
            // language for the current UI is applied to this window.
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            this.CreatorData = mainCreatorData;
            // Handlers are attached here rather than before InitializeComponent, which creates
            // these named elements.
            uxMainGrid.MouseLeftButtonDown += UxMainGrid_MouseLeftButtonDown;
            this.LocationChanged += OC_Option_Window_LocationChanged;
            uxMemoryCB.Click += UxMemoryCB_Click;
            uxGPU_CB.Click += UxGPU_CB_Click;
            uxCPUAffinityLB.SelectionChanged += UxCPUAffinityLB_SelectionChanged;

            uxOptimizePerformanceLB.SelectionChanged += UxOptimizePerformanceLB_SelectionChanged;
        }

        void UxMainGrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down; the empty
            // catch swallows it.
            base.OnMouseLeftButtonDown(e);
            try { this.DragMove(); }
            catch { }
        }

        public void AddIsveList(ImageBrush ib, string isvName)
        {
            Creator_Center_Isv_UC_AMD isvUC = new Creator_Center_Isv_UC_AMD();
            isvUC.Isv_Name = isvName;
            isvUC.ICON_Path = ib;
            isvUC.uxDetailBtn.Click += UxDetailBtn_Click;
            // The detail button's Tag holds the name that UxDetailBtn_Click later looks up.
            isvUC.uxDetailBtn.Tag = isvName;
            uxisveLB.Children.Add(isvUC);
        }

        public void ShowISV(string isvName)
        {
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
            {
                // The break means duplicate Display names load only the first entry; an unknown
                // name changes nothing, not even the name text.
                if (vpro.Display == isvName)
                {
                    changeISV_Status = true;
                    uxISV_NameTB.Text = isvName;
                    // Assigning SelectedIndex raises SelectionChanged synchronously, hence the
                    // flag set just above.
                    uxCPUAffinityLB.SelectedIndex = vpro.CPU_Affinity;
                    uxOptimizePerformanceLB.SelectedIndex = vpro.Application_Priority;
                    uxGPU_CB.IsChecked = vpro.GPU_Performance;
                    uxMemoryCB.IsChecked = vpro.Memory_Performance;
                    changeISV_Status = false;
                    break;
                }
            }
        }

        private void UxDetailBtn_Click(object sender, RoutedEventArgs e)
        {
            Button selectedBtn = sender as Button;
            // The name text is set before the search, so an unmatched Tag still shows its name
            // while its controls keep their old values.
            uxISV_NameTB.Text = selectedBtn.Tag.ToString();

            foreach (CreatorDataList.SupportISVList vpro in this.CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    changeISV_Status = true;
                    uxCPUAffinityLB.SelectedIndex = vpro.CPU_Affinity;
                    uxOptimizePerformanceLB.SelectedIndex = vpro.Application_Priority;
                    uxGPU_CB.IsChecked = vpro.GPU_Performance;
                    uxMemoryCB.IsChecked = vpro.Memory_Performance;
                    changeISV_Status = false;
                    break;
                }
            }

        }
        #region Function

        private void OC_Option_Window_LocationChanged(object sender, EventArgs e)
        {
            // The break limits this to the first window in Application.Current.Windows, which is
            // set to this window's position; if it is this window, its position stays the same.
            foreach (Window innerWindow in Application.Current.Windows)
            {
                innerWindow.Top = this.Top;
                innerWindow.Left = this.Left;
                break;
            }
        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            // Hidden, not closed, so the same instance and its settings can be shown again.
            this.Hide();
        }
        #endregion

        #region Control Event
        private void UxCPUAffinityLB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in this.CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    // If the shown name matches no entry, the new index stays only in the list.
                    if (!changeISV_Status)
                        vpro.CPU_Affinity = uxCPUAffinityLB.SelectedIndex;
                    break;
                }
            }
        }

        private void UxGPU_CB_Click(object sender, RoutedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in this.CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    if (!changeISV_Status)
                    {
                        // IsChecked is bool?, so both false and null store false.
                        if (uxGPU_CB.IsChecked == true)
                            vpro.GPU_Performance = true;
                        else
                            vpro.GPU_Performance = false;
                    }
                    break;
                }
            }
        }

        private void UxMemoryCB_Click(object sender, RoutedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in this.CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    if (!changeISV_Status)
                    {
                        if (uxMemoryCB.IsChecked == true)
                            vpro.Memory_Performance = true;
                        else
                            vpro.Memory_Performance = false;
                    }
                    break;
                }
            }
        }

        private void UxOptimizePerformanceLB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            foreach (CreatorDataList.SupportISVList vpro in this.CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    if (!changeISV_Status)
                        vpro.Application_Priority = uxOptimizePerformanceLB.SelectedIndex;
                    break;
                }
            }

        }

        private void UxRestoreBtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in this.CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    changeISV_Status = true;
                    // The list is set to 0 and that 0 is then stored in the entry; the flag keeps
                    // the raised SelectionChanged from also writing.
                    vpro.CPU_Affinity = uxCPUAffinityLB.SelectedIndex = 0;
                    vpro.Application_Priority = uxOptimizePerformanceLB.SelectedIndex = 0;
                    uxGPU_CB.IsChecked = true;
                    uxMemoryCB.IsChecked = true;
                    vpro.GPU_Performance = true;
                    vpro.Memory_Performance = true;
                    changeISV_Status = false;
                    break;
                }
            }
        }

        private void UxApplyBtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
            {
                // Each installed entry receives the same control values, whichever entry is shown;
                // the (bool) casts below throw if either box is null.
                if (vpro.Install)
                {
                    vpro.CPU_Affinity = uxCPUAffinityLB.SelectedIndex;
                    vpro.Application_Priority = uxOptimizePerformanceLB.SelectedIndex;
                    vpro.GPU_Performance = (bool)uxGPU_CB.IsChecked;
                    vpro.Memory_Performance = (bool)uxMemoryCB.IsChecked;
                }
            }
        }
        #endregion
    }
}
