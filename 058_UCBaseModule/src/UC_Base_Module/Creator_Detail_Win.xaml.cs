/*
 * Edits per-application tuning settings held in a shared CreatorDataList, in a window that can be
 * dragged: CPU affinity and priority as list indexes, plus GPU and memory flags. AddIsveList adds
 * a row control per application. Each row's detail button, like ShowISV, finds the entry whose
 * Display matches the name and loads its values into the controls. The control handlers write each
 * user change back to the entry named in uxISV_NameTB. Restore resets that entry, and Apply copies
 * the controls to every installed entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Base_Module
{
    /// <summary>
    /// Logic Interaction für Creator_Detail_Win.xaml
    /// </summary>
    public partial class Creator_Detail_Win : Window
    {
        /// <summary>
        /// True only while code itself sets the controls; the handlers check it so that loading or
        /// restoring values is not written back as a user edit.
        /// </summary>
        private bool changeISV_Status = false;
        private CreatorDataList CreatorData;
        private string highProcess = "";
        private string norProcess = "";
        private string lowProcess = "";

        public string HighProcess { get => highProcess; set => highProcess = value; }
        public string NorProcess { get => norProcess; set => norProcess = value; }
        public string LowProcess { get => lowProcess; set => lowProcess = value; }

        public Creator_Detail_Win(CreatorDataList mainCreatorData)
        {
            int cpuSetting = Environment.ProcessorCount;
            // With 8 logical processors the strings are "8 /8 ", "4 /8 " and "2 /8 "; integer
            // division gives "0 /2 " for the low string on 2 processors.
            highProcess = (cpuSetting) + " /" +  (cpuSetting) +" ";
            norProcess = (cpuSetting/2) + " /" + cpuSetting + " ";
            lowProcess = (cpuSetting / 4) + " /" + cpuSetting + " ";

            InitializeComponent();
            this.CreatorData = mainCreatorData;
            // Handlers are attached after InitializeComponent because the named elements exist
            // only from then on.
            uxMainGrid.MouseLeftButtonDown += UxMainGrid_MouseLeftButtonDown;
            this.LocationChanged += OC_Option_Window_LocationChanged;
            uxMemoryCB.Click += UxMemoryCB_Click;
            uxGPU_CB.Click += UxGPU_CB_Click;
            uxCPUAffinityLB.SelectionChanged += UxCPUAffinityLB_SelectionChanged;
            uxOptimizePerformanceLB.SelectionChanged += UxOptimizePerformanceLB_SelectionChanged;
        }

        void UxMainGrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is not pressed, and
            // the empty catch drops that exception.
            base.OnMouseLeftButtonDown(e);
            try { this.DragMove(); }
            catch { }
        }

        public void AddIsveList(ImageBrush ib, string isvName)
        {
            Creator_Center_Isv_UC isvUC = new Creator_Center_Isv_UC();
            isvUC.Isv_Name = isvName;
            isvUC.ICON_Path = ib;
            isvUC.uxDetailBtn.Click += UxDetailBtn_Click;
            // The Tag carries the name so UxDetailBtn_Click can find the matching entry.
            isvUC.uxDetailBtn.Tag = isvName;
            uxisveLB.Children.Add(isvUC);
        }

        public void ShowISV(string isvName)
        {
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
            {
                // Only the first entry with this Display is loaded; a name with no match leaves
                // the controls and the name text unchanged.
                if (vpro.Display == isvName)
                {
                    changeISV_Status = true;
                    uxISV_NameTB.Text = isvName;
                    // Setting SelectedIndex raises SelectionChanged at once, which is why the flag
                    // is raised around these assignments.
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
            // Unlike ShowISV, the name text is replaced even when no entry matches, so later
            // control edits find no entry and store nothing.
            uxISV_NameTB.Text = selectedBtn.Tag.ToString();
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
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
            // Because of the break, only the first window in Application.Current.Windows gets this
            // window's Top and Left; when that first window is this one, nothing moves.
            foreach (Window innerWindow in Application.Current.Windows)
            {
                innerWindow.Top = Top;
                innerWindow.Left = Left;
                break;
            }
        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            // Hide keeps the window and its control state for a later Show instead of closing it.
            Hide();
        }
        #endregion

        #region Control Event
        private void UxCPUAffinityLB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    // When no entry matches the shown name, the selection is kept only in the
                    // list.
                    if (!changeISV_Status)
                        vpro.CPU_Affinity = uxCPUAffinityLB.SelectedIndex;
                    break;
                }
            }
        }

        private void UxGPU_CB_Click(object sender, RoutedEventArgs e)
        {
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    if (!changeISV_Status)
                    {
                        // IsChecked is bool?, so comparing with true stores false for both
                        // unchecked and null.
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
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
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

            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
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
            foreach (CreatorDataList.SupportISVList vpro in CreatorData.List_ISVData)
            {
                if (vpro.Display == uxISV_NameTB.Text)
                {
                    changeISV_Status = true;
                    // Each chained assignment sets the list to 0 first, then stores that same 0 in
                    // the entry.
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
                // Every entry with Install true gets the current control values, not only the one
                // named in uxISV_NameTB.
                if (vpro.Install)
                {
                    vpro.CPU_Affinity = uxCPUAffinityLB.SelectedIndex;
                    vpro.Application_Priority = uxOptimizePerformanceLB.SelectedIndex;
                    // The casts need both boxes to hold true or false; a null IsChecked throws
                    // here.
                    vpro.GPU_Performance = (bool)uxGPU_CB.IsChecked;
                    vpro.Memory_Performance = (bool)uxMemoryCB.IsChecked;
                }
            }
        }
        #endregion
    }
}
