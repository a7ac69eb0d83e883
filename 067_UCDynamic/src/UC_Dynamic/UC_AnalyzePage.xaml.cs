/*
 * Shows the progress of an image analysis run in a window dragged by its top thumb. The
 * constructor wires the drag handlers, reads the file total from the component's registry Data key
 * and starts a watcher. The watcher's callback, Current_File_EventWatcher, rereads that key and
 * pushes the current file name, count and total into the label, bar and counter text. Illumination
 * closes the run: it waits for the analyzer process to exit, fills the bar, then hides and resets
 * the window. The cancel button tells the component to stop and removes the current folder's
 * stored data and folder watcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;
using DataAccess;
using CS_CommonAPI;

namespace QuavaZa
{
    /// <summary>
    /// UC_AnalyzePage.xaml 的互動邏輯
    /// </summary>
    public partial class UC_AnalyzePage : Window
    {
        /// <summary>
        /// Taken from the registry value CurrentFileTotal and reread on every watcher event, so it
        /// follows changes to the run's size.
        /// </summary>
        public int Total_File_Count = 0;
        public int Current_File_Count = 0;
        List<String> checklist = new List<String>();

        public System.Timers.Timer ProcessTimer = new System.Timers.Timer(5000);

        /// <summary>
        /// Mouse position inside the window when the thumb was pressed; each move shifts the window
        /// by the distance from this point.
        /// </summary>
        Point clickPosition;

        /// <summary>
        /// True only between a left press on ThumbTop and its release; moves outside that span are
        /// ignored.
        /// </summary>
        bool isDragging = false;

        public UC_AnalyzePage()
        {
            InitializeComponent();

            try
            {
                //縮圖位置事件
                ThumbTop.PreviewMouseLeftButtonDown += (s, e) =>
                {

                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        isDragging = true;
                        
                        //獲取鼠標按下時的位置（相對於Window客戶端區域）
                        clickPosition = e.GetPosition(this);
                        // Capturing the mouse keeps move and release events arriving at the thumb
                        // even when the pointer outruns it during a fast drag.
                        ThumbTop.CaptureMouse();
                    }
                };

                ThumbTop.PreviewMouseMove += (s, e) =>
                {
                    //如果鼠標左鍵未按下，只是鼠標移動經過，則不拖放
                    if (isDragging)
                    {
                        //得到鼠標相對於Window客戶端區域的位置
                        Point currentPosition = e.GetPosition(this);

                        //因爲要得到移動後的窗口應該所在的位置，需要向左等移動，所以用向量來表示
                        //通過窗口當前位置加上一個向量得到窗口移動後的位置
                        Vector move = currentPosition - clickPosition;

                        //再查看向量的XY值，以判斷向哪個方向移動，做相應的位置移動
                        Left += move.X;
                        // Because the window moves with the pointer, the grab point stays under
                        // the cursor: grabbed at (50,10) and moved to (60,12), the window shifts
                        // by (10,2) and the pointer is again at (50,10) inside it.
                        Top += move.Y;
                        
                    }
                };

                //處理拖放結束事件
                ThumbTop.PreviewMouseLeftButtonUp += (s, e) =>
                {
                    
                    if (isDragging)
                    {
                        isDragging = false; //終止拖放
                        ThumbTop.ReleaseMouseCapture(); //釋放鼠標，不再捕獲
                        
                    }
                };
            }
            catch 
            { 

            }

            // A missing key or value (null reference) or a non-numeric count (FormatException) is
            // only logged, which leaves the total at zero and the watcher unstarted.
            try
            {
                //註冊機碼路徑
                String PELRAVEL_SubKey = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Smart Image Finder\\Data";

                //註冊機碼路徑跳脫字元
                String PELRAVEL_SubKey_ReplacementToken = PELRAVEL_SubKey.Replace("\\", "\\\\");

                //開啟註冊機碼
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(PELRAVEL_SubKey_ReplacementToken);

                string file_count = key.GetValue("CurrentFileTotal").ToString();
                Total_File_Count = Convert.ToInt32(file_count);

                UI_ProgressBar.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<DependencyProperty, object>(UI_ProgressBar.SetValue), ProgressBar.ValueProperty, 0.0);
                UI_ProgressBar.Value = 0;
                UI_ProgressBar.Maximum = Current_File_Count;


                UI_ProgressTextblock.Text = "(" + Current_File_Count.ToString() + "/" + Total_File_Count.ToString() + ")";
                //載入當前分析個數 事件追蹤
                C_WatcherHandler.StartWatcher(new C_WatcherHandler.Delegate_EventWatcher(Current_File_EventWatcher), "AnalyzeFileCount");
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                                                  "\n\tFunction : UC_AnalyzePage" +
                                                  "\n\tInnerException : " + ex.InnerException +
                                                  "\n\tSource : " + ex.Source +
                                                  "\n\tMessage : " + ex.Message + "\n");
            }

        }

        /// <summary>
        /// Blocks its calling thread for at least ten seconds and routes all UI work through
        /// dispatchers, so calling it on the UI thread would freeze the window until the process
        /// exits.
        /// </summary>
        public void Illumination()
        {
            try
            {
                // This pause gives the analyzer process time to appear; if it has not started yet,
                // the loop below would find no match and fall through at once.
                Thread.Sleep(5000);
                // Polls every 100 ms until no process with this name is running.
                while (Process.GetProcessesByName("PELRAVEL_Smart Image Finder").Length != 0)
                {
                    Thread.Sleep(100);
                }

                DataCenter.SIF_MainEntry.WriteLog("PELRAVEL_Smart Image Finder 停止");

                // Sets the bar to the total regardless of the last reported count, so the run
                // always ends on a full bar.
                UI_ProgressBar.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<DependencyProperty, object>(UI_ProgressBar.SetValue), ProgressBar.ValueProperty, Convert.ToDouble(Total_File_Count));

                // Keeps the full bar on screen for five seconds before the window is hidden.
                System.Threading.Tasks.Task.Delay(5000).Wait();

                this.Dispatcher.Invoke(() =>
                {
                    //隱藏 分析頁面
                    this.Hide();

                    //清空顯示label
                    UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");

                    UI_ProgressBar.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<DependencyProperty, object>(UI_ProgressBar.SetValue), ProgressBar.ValueProperty, 0.0);

                    //停止 分析個數
                    C_WatcherHandler.StopWatcher("Current_File_EventWatcher");
                });
                

                
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                                                  "\n\tFunction : Illumination" +
                                                  "\n\tInnerException : " + ex.InnerException +
                                                  "\n\tSource : " + ex.Source +
                                                  "\n\tMessage : " + ex.Message + "\n");
            }
        }


        #region 登錄機碼 分析當前執行內容
        /// <summary>
        /// The watcher's callback arrives off the UI thread, so it reads the registry here and
        /// makes every control change inside Dispatcher.Invoke. Each call rereads the file name,
        /// total and analyzed count, so a missed event is made up by the next one.
        /// </summary>
        internal void Current_File_EventWatcher(object sender, EventArrivedEventArgs e)
        {
            try
            {
                //註冊機碼路徑
                String PELRAVEL_SubKey = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Smart Image Finder\\Data";

                //註冊機碼路徑跳脫字元
                String PELRAVEL_SubKey_ReplacementToken = PELRAVEL_SubKey.Replace("\\", "\\\\");

                //開啟註冊機碼
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(PELRAVEL_SubKey_ReplacementToken);

                // GetValue returns null for a missing value, and ToString then throws into the
                // catch below, which skips the whole update.
                string CurrentFileName = key.GetValue("CurrentFile").ToString();
                string file_count = key.GetValue("CurrentFileTotal").ToString();
                string CurrentFileCount = key.GetValue("AnalyzeFileCount").ToString();
                
                Total_File_Count = Convert.ToInt32(file_count);

                this.Dispatcher.Invoke(() =>
                {
                    //Total Count
                    UI_ProgressBar.Maximum = Total_File_Count;

                    UI_FileName_Textblock.Text = null;
                    // CurrentFileName doubles as a status: Saving Data gets its own text, Analyze
                    // Fail and Loading Image both show the loading text, and any other value is
                    // treated as a path and passed through CheckPathLength before display.
                    if (CurrentFileName == "Saving Data")
                    {
                        UI_FileName_Textblock.Text = (string)FindResource("SIF_T_SavingData");
                    }
                    else if (CurrentFileName == "Analyze Fail")
                    {
                        UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
                    }            
                    else if (CurrentFileName == "Loading Image")
                    {
                        UI_FileName_Textblock.Text = (string)FindResource("SIF_T_LoadingImage");
                    }
                    else
                        UI_FileName_Textblock.Text = DataCenter.SIF_MainEntry.CheckPathLength(CurrentFileName);
                    UI_FileName_Textblock.UpdateLayout();

                    // A non-numeric AnalyzeFileCount throws here; Dispatcher.Invoke rethrows it on
                    // the watcher thread, where the catch logs it, and the bar and counter keep
                    // their old values while the label has already changed.
                    Current_File_Count = Convert.ToInt32(CurrentFileCount);

                    UI_ProgressBar.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action<DependencyProperty, object>(UI_ProgressBar.SetValue), ProgressBar.ValueProperty, Convert.ToDouble(Current_File_Count));
                
                    UI_ProgressTextblock.Text = null;
                    // NULL and Loading Image blank the counter, and Saving Data switches it to a
                    // percentage. Any other status shows the count, so 3 of 10 gives (3/10).
                    if (CurrentFileName == "NULL" || CurrentFileName == "Loading Image")
                    {
                        UI_ProgressTextblock.Text = "";
                    }
                    else if (CurrentFileName != "Saving Data")
                    {
                        UI_ProgressTextblock.Text = "(" + Current_File_Count.ToString() + "/" + Total_File_Count.ToString() + ")";
                    }
                    else
                    {
                        // The percentage is floored: 37 of 120 gives 0.3083, shown as 30 %. A zero
                        // total makes the float division yield NaN or infinity instead of
                        // throwing.
                        float percent = (float)Current_File_Count / (float)Total_File_Count;
                        UI_ProgressTextblock.Text = Math.Floor(percent * 100).ToString() + " %";
                    }
                    UI_ProgressTextblock.UpdateLayout();

                });
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                                                  "\n\tFunction : Current_File_EventWatcher" +
                                                  "\n\tInnerException : " + ex.InnerException +
                                                  "\n\tSource : " + ex.Source +
                                                  "\n\tMessage : " + ex.Message + "\n");
            }

        }
        #endregion

        private void Button_Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Sends the cancel request first, then calls RemoveImageTable for each name in
        /// CurrentFolderFileNameList_Temp and RemovePathTable for CurrentFolderPath. It then drops
        /// that folder from FolderPathList and stops and removes its folder watcher. An exception
        /// at any step skips all later steps and is only logged.
        /// </summary>
        private void UI_CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                C_Client.SendData(DataCenter.ComponentID, DataCenter.SIF_TASK_CANCEL);

                foreach (string removefile in DataCenter.SIF_MainEntry.CurrentFolderFileNameList_Temp)
                {
                    DataAccess.DataAccess.RemoveImageTable(DataCenter.SIF_MainEntry.dbpath, removefile, DataCenter.SIF_MainEntry.CurrentFolderPath);
                }
                DataAccess.DataAccess.RemovePathTable(DataCenter.SIF_MainEntry.dbpath, DataCenter.SIF_MainEntry.CurrentFolderPath);
                DataCenter.SIF_MainEntry.FolderPathList.Remove(DataCenter.SIF_MainEntry.CurrentFolderPath);
                DataCenter.SIF_MainEntry.FolderWatcher_Stop(DataCenter.SIF_MainEntry.CurrentFolderPath);
                DataCenter.SIF_MainEntry.RemoveFolderWatcher(DataCenter.SIF_MainEntry.CurrentFolderPath);
            }
            catch (Exception ex)
            {
                DataCenter.SIF_MainEntry.WriteLog("\n\n\t[ ERROR ]" +
                                                  "\n\tFunction : UI_CancelBtn_Click" +
                                                  "\n\tInnerException : " + ex.InnerException +
                                                  "\n\tSource : " + ex.Source +
                                                  "\n\tMessage : " + ex.Message + "\n");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
