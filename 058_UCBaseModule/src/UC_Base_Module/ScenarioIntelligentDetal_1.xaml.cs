/*
 * Shows a panel that lists the apps known to the gaming and creator modules as tiles, lets the
 * user add or remove them, and edits a few general settings stored in the registry. ShowUI reads
 * which modules are installed into isGamingExist and isCreatorExist. LoadIsv rebuilds the tiles in
 * uxSP from the module views held in DataCenter. A tile's delete button stores the app name in
 * delateAPPname and calls DelateAPP, which may put a confirmation dialog in uxPopGrid; when that
 * grid hides, UxPopGrid_IsVisibleChanged finishes the removal. After a change, LoadingStoreBoard
 * runs on a worker thread, waits, reloads the tiles and sends a hide command to the main UI.
 */
using CS_CommonAPI;
using NamedPipeClientLib;
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows.System;

namespace UC_Base_Module
{
    /// <summary>
    /// ScenarioIntelligentDetal_1.xaml 的互動邏輯
    /// </summary>
    public partial class ScenarioIntelligentDetal_1 : UserControl
    {
        bool uc_isDark = true;
        /// <summary>
        /// Current theme, passed to the delete dialogs built in DelateAPP so they match the panel.
        /// </summary>
        bool isDark = true;
        public bool IsDark
        {
            get
            {
                return isDark;
            }
            set
            {
                isDark = value;
            }
        }
        /// <summary>
        /// ShowUI clears these when a module's Version registry value is blank, and nothing here
        /// sets them back to true. They decide which add, load and delete branches run.
        /// </summary>
        bool isGamingExist = true;
        bool isCreatorExist = true;
        /// <summary>
        /// Short name and full path of the executable picked in UxAddBtn_Click, later passed to the
        /// module chosen in UxDelBtn_Click.
        /// </summary>
        string SafeFileName;
        string FileName;
        /// <summary>
        /// Name of the app whose delete button was clicked last. DelateAPP reads it, and so does
        /// UxPopGrid_IsVisibleChanged after a creator dialog closes.
        /// </summary>
        string delateAPPname;
        /// <summary>
        /// Stays false while the constructor sets the controls, so their Checked and Unchecked
        /// handlers do not write the values just read back to the registry.
        /// </summary>
        bool init;
        public void ChengeUI_Color(bool isDarkUI)
        {
            IsDark = isDarkUI;
            C_Localization.ChangeUI_Color(isDarkUI, this);
        }
        public void ChengeUI_NORDEVEX_Color(bool isDarkUI)
        {
            IsDark = isDarkUI;
            C_Localization.ChangeUI_NORDEVEX_Color(isDarkUI, this);
        }
        /// <summary>
        /// Checks the Version value under each module's registry key; a blank or missing value
        /// marks that module absent. The tiles are then reloaded.
        /// </summary>
        public void ShowUI()
        {
            if (string.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue("Component\\Gaming Mode", "Version")))
            {
                isGamingExist = false;
            }
            if (string.IsNullOrWhiteSpace(CS_CommonAPI.C_Registry.GetKeyValue("Component\\Creator Mode", "Version")))
            {
                isCreatorExist = false;
            }
            LoadIsv();
        }
        public ScenarioIntelligentDetal_1()
        {
            InitializeComponent();
            uxPopGrid.IsVisibleChanged += UxPopGrid_IsVisibleChanged;
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            ShowUI();
            LoadIsv();
            // The Obnenex option is shown only when ObnenexSupport equals 1, and ObnenexSet equal
            // to 1 means checked.
            if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "ObnenexSupport"))
            {
                uxObnenexTB.Visibility = System.Windows.Visibility.Visible;
                if (1 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "ObnenexSet"))
                {
                    uxObnenexCB.IsChecked = true;
                }
                else
                {
                    uxObnenexCB.IsChecked = false;
                }

            }
            // A BatteryMode of 2 selects uxPowerRB. Any other value, including a missing one,
            // selects uxLevalBatteryRB.
            if(2 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "BatteryMode"))
            {
                uxPowerRB.IsChecked = true;
            }
            else
            {
                uxLevalBatteryRB.IsChecked = true;
            }

            // SmartAuoOSD uses 2 for on; any other value leaves uxShowOSD unchecked.
            if (2 == C_Registry.GetKeyIntValue("Component\\Base Module\\GeneralSetting\\", "SmartAuoOSD"))
            {
                uxShowOSD.IsChecked = true;
            }
            else
            {
                uxShowOSD.IsChecked = false;
            }
            // Set last, so the Checked events raised by the assignments above are ignored by the
            // handlers that write the registry.
            init = true;
        }


        /// <summary>
        /// Completes a removal that DelateAPP left waiting on a dialog. It does this by reading the
        /// dialog that is the first child of uxPopGrid once the grid is hidden.
        /// </summary>
        private void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {           
            // Only the hide transition matters, because by then the dialog has finished.
            if(uxPopGrid.Visibility == System.Windows.Visibility.Visible)
            {
                return;
            }
            if (isGamingExist)
            {
                if (uxPopGrid.Children[0] is Dragon_Delate_Win)
                {
                    Dragon_Delate_Win d = uxPopGrid.Children[0] as Dragon_Delate_Win;
                    // When UserStatus is true, the dialog moves into the gaming view's uxDelateWin
                    // and that view's smarkAutoDelateGame runs. Otherwise the method just returns.
                    if (d.UserStatus)
                    {
                        uxPopGrid.Children.Clear();
                        DataCenter.Gaming_Mode_New.uxDelateWin.Children.Clear();
                        DataCenter.Gaming_Mode_New.uxDelateWin.Children.Add(d);
                        DataCenter.Gaming_Mode_New.smarkAutoDelateGame();
                        // Passing true skips the gaming branch of DelateAPP, so only its creator
                        // step and refresh run for delateAPPname.
                        DelateAPP(true);
                        // Sends CMD_UPDATE_UI_SHOW to the main UI; LoadingStoreBoard later sends
                        // CMD_UPDATE_UI_HIDE.
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                        Thread_Init = new Thread(LoadingStoreBoard);
                        Thread_Init.Start();
                    }
                 

                    return;
                }
            }
            if (isCreatorExist)
            {
                if (uxPopGrid.Children[0] is Creator_Delate_Win)
                {
                    Creator_Delate_Win d = uxPopGrid.Children[0] as Creator_Delate_Win;
                    if(d.UserStatus)
                    {
                        uxPopGrid.Children.Clear();
                        DataCenter.Creator_Mode_New.uxPopGrid.Children.Clear();
                        DataCenter.Creator_Mode_New.uxPopGrid.Children.Add(d);
                        // The creator view removes the item by the name stored when its delete
                        // button was clicked.
                        DataCenter.Creator_Mode_New.smarkAutoDelateIsv(delateAPPname);
                        DelateAPP(true);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                        Thread_Init = new Thread(LoadingStoreBoard);
                        Thread_Init.Start();
                    }
                   
                }
            }
        }
        public void changeLanguage()
        {

            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
        }
        /// <summary>
        /// Worker thread for LoadingStoreBoard; each refresh replaces this reference with a new
        /// thread.
        /// </summary>
        internal Thread Thread_Init;
        /// <summary>
        /// Adds one tile per Creator_Center_Isv_UC_New in the creator list, walking from the last
        /// index to the first and skipping other item types. The delete button is shown only for
        /// non-default items, and the tile keeps the name in its Tag.
        /// </summary>
        void LoadCreatorItem()
        {
            for(int i = DataCenter.Creator_Mode_New.Real_TimeLB.Items.Count - 1;i>=0;i--)
            {
                if ((DataCenter.Creator_Mode_New.Real_TimeLB.Items[i] is Creator_Center_Isv_UC_New) == true)
                {
                    Creator_Center_Isv_UC_New item = (Creator_Center_Isv_UC_New)DataCenter.Creator_Mode_New.Real_TimeLB.Items[i];
                    UCAddISV u = new UCAddISV();

                    u.ICON_Path = item.ICON_Path;
                    u.IsUserPrioirty = !item.IsDefaultISV;
                    u.uxDefaultBtn.Tag = item.Isv_Name;
                    u.uxDefaultBtn.Click += UxDefaultBtn_Click;
                    uxSP.Children.Add(u);
                }

            }
        }
        /// <summary>
        /// Copies each GameUI_New entry of the game list into a tile: the icon fill, a collapsed
        /// add button, a delete button only for games that are not default, and the game name in
        /// the button's Tag.
        /// </summary>
        void LoadGamingItem()
        {
            int count = DataCenter.Gaming_Mode_New.GameList_SP.Items.Count - 1;
            for (int i = 0; i < count; i++)
            {
                if ((DataCenter.Gaming_Mode_New.GameList_SP.Items[i] is GameUI_New) == true)
                {
                    GameUI_New item = (GameUI_New)DataCenter.Gaming_Mode_New.GameList_SP.Items[i];
                    UCAddISV u = new UCAddISV();
                    u.Game_ICON.Fill = item.Game_ICON.Fill;
                    u.uxAddBtn.Visibility = System.Windows.Visibility.Collapsed;
                    u.IsUserPrioirty = !item.IsDefalutGame;
                    u.uxDefaultBtn.Tag = item.Name_Game;
                    u.uxDefaultBtn.Click += UxDefaultBtn_Click;
                    uxSP.Children.Add(u);
                }

            }
        }
        /// <summary>
        /// Rebuilds uxSP through Dispatcher.BeginInvoke because LoadingStoreBoard calls it from a
        /// worker thread. The first child is always the add tile, whose delete button Tag stays
        /// null.
        /// </summary>
        void LoadIsv()
        {
           
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                uxSP.Children.Clear();
                UCAddISV u = new UCAddISV();
                uxSP.Children.Add(u);
                u.uxAddBtn.Click += UxAddBtn_Click;

                // With both modules present, game tiles come first. A creator item is appended
                // only if no existing tile's Tag equals its name: a game tile tagged "Editor"
                // suppresses a creator item whose Isv_Name is "Editor".
                if (isGamingExist == true && isCreatorExist == true)
                {
                    LoadGamingItem();
                    for (int i = DataCenter.Creator_Mode_New.Real_TimeLB.Items.Count - 1; i >= 0; i--)
                    {
                        if ((DataCenter.Creator_Mode_New.Real_TimeLB.Items[i] is Creator_Center_Isv_UC_New) == true)
                        {
                            var item = DataCenter.Creator_Mode_New.Real_TimeLB.Items[i] as Creator_Center_Isv_UC_New;
                            var isFind = true;
                            foreach (var ui in uxSP.Children)
                            {
                                var uc = ui as UCAddISV;
                                // The null check skips the add tile, which has no Tag.
                                if (uc.uxDefaultBtn.Tag != null && uc.uxDefaultBtn.Tag.ToString() == item.Isv_Name)
                                {
                                    isFind = false;
                                    break;
                                }
                            }
                            if (isFind)
                            {
                                UCAddISV u2 = new UCAddISV();
                                u2.ICON_Path = item.ICON_Path;
                                u2.IsUserPrioirty = !item.IsDefaultISV;
                                u2.uxDefaultBtn.Tag = item.Isv_Name;
                                u2.uxDefaultBtn.Click += UxDefaultBtn_Click;
                                uxSP.Children.Add(u2);
                            }

                        }
                    }
                }
                else if (isGamingExist == true)
                {
                    LoadGamingItem();
                }
                else if (isCreatorExist == true)
                {
                    LoadCreatorItem();
                }

            }));
        

        }
        /// <summary>
        /// Removes delateAPPname from the gaming view first and then from the creator view, showing
        /// a dialog in uxPopGrid where one is needed. The dialog's result is handled later in
        /// UxPopGrid_IsVisibleChanged.
        /// </summary>
        void DelateAPP(bool isCancelGaminMode = false)
        {
            // If delateGame returns an entry, the gaming dialog is shown with that entry in its
            // Tag and the method stops. A null result falls through to the creator step.
            if (isGamingExist && !isCancelGaminMode)
            {
                GameUI_New r = DataCenter.Gaming_Mode_New.delateGame(delateAPPname);
                if (r != null)
                {
                    uxPopGrid.Children.Clear();
                    Dragon_Delate_Win d = new Dragon_Delate_Win(IsDark);

                    d.uxMain1TB.Text = (string)TryFindResource("String_DelateGame");
                    uxPopGrid.Children.Add(d);
                    uxPopGrid.Visibility = System.Windows.Visibility.Visible;
                    // When the dialog's visibility changes, Delate_Win_IsVisibleChanged hides
                    // uxPopGrid, which in turn raises UxPopGrid_IsVisibleChanged.
                    d.IsVisibleChanged += Delate_Win_IsVisibleChanged;
                    d.Tag = r;
                    return;
                }
       
            }
            if (isCreatorExist)
            {
                bool isDefaultAPP = false;
                // delateIsv returns a count and reports through isDefaultAPP whether the name is a
                // default item. A confirmation dialog is shown only in that case.
                var count = DataCenter.Creator_Mode_New.delateIsv(delateAPPname, ref isDefaultAPP);
                if (isDefaultAPP)
                {
                    uxPopGrid.Children.Clear();
                    Creator_Delate_Win d = new Creator_Delate_Win(IsDark);
                  
                    uxPopGrid.Children.Add(d);
                    uxPopGrid.Visibility = System.Windows.Visibility.Visible;
                    // A positive count gives a message starting with "1 " plus a visible second
                    // line. Zero or less puts the app name in front of the first message instead.
                    if(count>0)
                    {
                        d.M_messageBoxStatus = Creator_Delate_Win.MessageBoxStatus.Delete;
                       var s = (string)TryFindResource("String_del_1");
                        d.uxMain1TB.Text ="1 "+ s;
                         s = (string)TryFindResource("String_del_2");
                        d.uxMain2TB.Text = s;
                        d.uxMain2TB.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        d.M_messageBoxStatus = Creator_Delate_Win.MessageBoxStatus.Delete;
                        var s = delateAPPname+" "+(string)TryFindResource("String_del_1");
                        d.uxMain1TB.Text = s;
                    }
                  
                }
                else
                {
                    // Non-default items need no dialog, so the list is refreshed right away.
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    Thread_Init = new Thread(LoadingStoreBoard);
                    Thread_Init.Start();

                }

            }
        }
       /// <summary>
       /// Runs on Thread_Init. SpinUntil with a condition that is never true waits the full 1500
       /// ms; then the tiles are reloaded through the dispatcher and the hide command is sent.
       /// </summary>
       public void  LoadingStoreBoard()
        {
            SpinWait.SpinUntil(() => false, 1500);

            LoadIsv();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);

        }
        /// <summary>
        /// Hiding uxPopGrid raises its IsVisibleChanged event, which is where the dialog's result
        /// is handled.
        /// </summary>
        private void Delate_Win_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
           
            
            uxPopGrid.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// The Tag holds the app name set when the tile was built.
        /// </summary>
        private void UxDefaultBtn_Click(object sender, RoutedEventArgs e)
        { 
            Button btn = sender as Button;
            delateAPPname = btn.Tag.ToString();
            DelateAPP();
        }

        /// <summary>
        /// 新增ISV 按鈕按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxAddBtn_Click(object sender, RoutedEventArgs e)
        {
            // With both modules present, the panel picks the file itself and asks for a category
            // in uxCategoryGrid. With only one, that module's own add routine runs and the tiles
            // are refreshed.
            if((isGamingExist == true)&&(isCreatorExist == true))
            {
                try
                {

                    Microsoft.Win32.OpenFileDialog alarmDia = new Microsoft.Win32.OpenFileDialog();
                    alarmDia.Multiselect = false;  //是否允許多個檔案
                    alarmDia.DereferenceLinks = false; //是否支援linking到捷徑 bShortCut預設false不支援linking
                    alarmDia.Filter = "Executable Files (*.exe)|*.exe";
                    Nullable<bool> result = alarmDia.ShowDialog();
                    System.Drawing.Icon ico = null;
                    ImageSource ic = null;
                    if (result == true)
                    {

                        SafeFileName = alarmDia.SafeFileName;
                        FileName = alarmDia.FileName;
                        // Icon extraction errors are swallowed, so the category grid still opens
                        // with whatever icon and name were set.
                        try
                        {
                            ico = System.Drawing.Icon.ExtractAssociatedIcon(FileName);
                             ic = ChangeIconToImageSource(ico);
                            var image1 = new ImageBrush();
                            image1.ImageSource = ic;
                            Game_ICON.Fill = image1;
                            // Only the exact ".exe" and ".EXE" spellings are removed, so
                            // "Tool.Exe" keeps its extension.
                            uxNameTB.Text = SafeFileName.Replace(".exe", "");
                            uxNameTB.Text = uxNameTB.Text.Replace(".EXE", "");
                        }
                        catch
                        {
                        }







                        uxCategoryGrid.Visibility = System.Windows.Visibility.Visible;


                    }
                    else
                    {
                        uxCategoryGrid.Visibility = System.Windows.Visibility.Hidden;

                    }

                }
                catch (Exception ex)
                {

                }


            }
            else if (isGamingExist == true)
            {
                DataCenter.Gaming_Mode_New.addGameFunction();
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                Thread_Init = new Thread(LoadingStoreBoard);
                Thread_Init.Start();


            }
            else if (isCreatorExist == true)
            {
                DataCenter.Creator_Mode_New.Button_Click(null,null);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                Thread_Init = new Thread(LoadingStoreBoard);
                Thread_Init.Start();
            }
 
           
        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;

        }

        private void Run_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CC_Display();
        }
      /// <summary>
      /// Opens the Windows display settings page through the ms-settings:display URI. It is async
      /// void, so the caller does not wait for the launch.
      /// </summary>
      async  void launchDisplay()
        {
            var uri = new Uri("ms-settings:display");
            await Windows.System.Launcher.LaunchUriAsync(uri);

        }
        /// <summary>
        /// Queued on the dispatcher so it can be called from any thread.
        /// </summary>
        public void CC_Display()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
              
                launchDisplay();
            }));
         
        }
        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            uxCategoryGrid.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Adds the file picked in UxAddBtn_Click to the gaming module when uxGamingCB is checked,
        /// and otherwise to the creator module. It then rebuilds the tiles.
        /// </summary>
        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {
            if(uxGamingCB.IsChecked == true)
            {
                DataCenter.Gaming_Mode_New.AddGamingModeItem(SafeFileName,FileName);
            }
            else
            {
                DataCenter.Creator_Mode_New.AddCreatorModeItem(SafeFileName, FileName);
            }
            LoadIsv();
            uxCategoryGrid.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void UxAddBtn_Click_1(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Int32Rect.Empty takes the whole icon, and FromEmptyOptions keeps the icon's own size.
        /// </summary>
        private ImageSource ChangeIconToImageSource(Icon icon)
        {
            var _imageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            return _imageSource;
        }
        /// <summary>
        /// Each setting handler writes under HKLM through the named-pipe client, and only once init
        /// is set. The values mirror what the constructor reads, for example BatteryMode 1 or 2.
        /// </summary>
        private void UxLevalBatteryRB_Checked(object sender, RoutedEventArgs e)
        {
            if(init)
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "BatteryMode", "1");
        }

        private void UxPowerRB_Checked(object sender, RoutedEventArgs e)
        {
            if (init)
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "BatteryMode", "2");
        }

        private void UxObnenexCB_Checked(object sender, RoutedEventArgs e)
        {
            if (init)
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ObnenexSet", "1");

        }

        /// <summary>
        /// Unchecking writes 2, and the constructor treats any value other than 1 as unchecked.
        /// </summary>
        private void UxObnenexCB_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init)
            NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "ObnenexSet", "2");
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (init)
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "SmartAuoOSD", "2");
        }

        /// <summary>
        /// SmartAuoOSD uses 1 for off and 2 for on.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init)
                NativeNamedPipeClient.WriteRegistry(NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE, "SOFTWARE\\WOW6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Base Module\\GeneralSetting", "SmartAuoOSD", "1");

        }
    }
}
