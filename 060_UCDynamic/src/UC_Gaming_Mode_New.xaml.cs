/*
 * Runs the gaming-mode page: a grid of game cards built from data fetched from a background
 * component, an add-game tile, a delete confirmation and a voice-command card panel. MainEntry
 * starts a probe thread that asks the server for graphics and motherboard support, and blocks
 * until that thread ends before it returns a feature code. The Loaded handler, the system event
 * watcher, add and delete all call RefreshData, which requests all game data and rebuilds the
 * cards. On newer SDK versions RefreshData also reports a list of indexes of known installed games
 * whenever that list changes. Shared flags and the Gaming_Mode_V2 instance used by the watcher
 * live on the static DataCenter.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using UC_Dynamic;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Gaming_Mode_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Gaming_Mode_New : UserControl
    {
        /// <summary>
        /// Last deserialized game data; SetGameData serializes it and btn_Yes reads paths from it,
        /// so both depend on RefreshData having filled it.
        /// </summary>
        internal Online_GameDataV2 GameData;
        /// <summary>
        /// Two-byte command heads; the Set commands are resized in place on every send so the first
        /// two bytes stay the command and everything after them is the payload.
        /// </summary>
        private byte[] CMD_GetGameData = { 0x00, 0x01 };
        private byte[] CMD_SetGameData = { 0x00, 0x02 };
        private byte[] CMD_SetGameUserData = { 0x00, 0x03 };
        private byte[] CMD_GetGameAllData = { 0x00, 0x04 };
        public List<UC_GamingMode_Card_New> List_GamingMode_Card;
        public List<UC_GamingMode_VC_Card> List_VoiceCommand_Card;
        /// <summary>
        /// Index into GameData.List_GameData of the card that btn_Yes deletes; it starts at -1.
        /// </summary>
        public int iCurrent_Card_Delete = -1;
        private byte[] ByteBuffer;
        private Thread Thread_Timer;
        private byte[] ShowOuterLineFlash = { 9, 9, 9, 9, 255, 255, 255, 0x01 };
        private byte[] CloseOuterLineFlash = { 9, 9, 9, 9, 255, 255, 255, 0x02 };
        /// <summary>
        /// Value returned by MainEntry: reset to 0 before the probe, set by Process_Timer to 3003
        /// when the graphics reply arrives and 3004 when motherboard support is reported, and
        /// forced to 0 on a probe exception or when neither support flag ends up set.
        /// </summary>
        private int InitFeatures = 9999;
        /// <summary>
        /// RefreshData replaces this tile on every successful reply, so the watcher toggles
        /// whichever instance is current on the shared page.
        /// </summary>
        public UC_AddGame uc_addgame = new UC_AddGame();
        private object RefreshLock = new object();

        public UC_Gaming_Mode_New()
        {
            InitializeComponent();

            // The resource text must exist and contain a quoted "***" marker; it is split into the
            // text before the marker, the coloured fixed phrase, and the text after, where +5
            // skips the five characters of the marker itself.
            string GM_HeyLucky = this.TryFindResource("T_GM_HeyLucky") as string;
            string Hey_Lucky = "\"Hey Lucky\"";
            HeyLucky.Inlines.Add(new Run(GM_HeyLucky.Substring(0, GM_HeyLucky.IndexOf("\"***\""))));
            HeyLucky.Inlines.Add(new Run(Hey_Lucky) { Foreground = this.TryFindResource("GM_Style_Text_Hey_Foreground") as SolidColorBrush });
            HeyLucky.Inlines.Add(new Run(GM_HeyLucky.Substring(GM_HeyLucky.IndexOf("\"***\"") + 5)));
            // The VoiceCommandData field initializer runs before this constructor body, so the
            // instance is already created when it is parsed here.
            VoiceCommandData.Parse_VoiceCommandData();
        }

        /// <summary>
        /// Blocks the calling thread until the probe thread stops, so the wait cursor stays set for
        /// the whole probe; Process_Timer clears it through BeginInvoke, which runs only once the
        /// UI thread is free again.
        /// </summary>
        public int MainEntry()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            DataCenter.IsRunning = true;
            // Only a registry value of exactly 1 enables this flag; a missing key or any other
            // value leaves it false.
            DataCenter.bSupport_Obnenex = (C_Registry.GetKeyIntValue(@"Component\Obnenex\", @"Support") == 1) ? true : false;
            // Registers GamingModeEventWatcher, which arrives on a watcher thread and marshals its
            // work to the UI dispatcher.
            C_WatcherHandler.StartWatcher(new C_WatcherHandler.Delegate_EventWatcher(GamingModeEventWatcher));
            this.InitFeatures = 0x0000;
            Thread_Timer = new Thread(Process_Timer);
            Thread_Timer.Start();
            // Polls every 100 ms rather than joining; the wait lasts for the graphics request plus
            // up to 11 motherboard attempts spaced 200 ms apart, plus server reply times.
            while (Thread_Timer.ThreadState != ThreadState.Stopped)
            {
                Thread.Sleep(100);
            }
            // Overrides whatever the probe stored: for example, a graphics reply (3003) with an
            // adapter count of 0 and MBSupport of 0 still returns 0.
            if (!DataCenter.SupportMB && !DataCenter.SupportVGA)
            {
                InitFeatures = 0;
            }
            return InitFeatures;
        }

        private void Process_Timer()
        {
            int i = 0;
            bool t = true;
            try
            {
                // Any reply longer than one byte is treated as a graphics-engine reply and mapped
                // onto Struct_VGA_Engine.
                ByteBuffer = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 });
                if (ByteBuffer != null && ByteBuffer.Length > 0x01)
                { 
                    InitFeatures = 3003;
                    DataCenter.Server_Ready = true;
                    DataCenter.VGA_Engine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(ByteBuffer);

                    // Graphics support is accepted only for an adapter count from 1 to 99.
                    if (DataCenter.VGA_Engine.AdapterCounts < 100 && DataCenter.VGA_Engine.AdapterCounts != 0)
                    {
                        DataCenter.SupportVGA = true;
                    }

                    // The raw count is copied even when it falls outside the accepted range.
                    DataCenter.GPU_TotalCounts = DataCenter.VGA_Engine.AdapterCounts;
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_GetSupportExtVGA);
                    // The reply needs at least two bytes: the first is stored as the
                    // external-graphics support value and the second as the button support value.
                    if (ByteBuffer != null && ByteBuffer.Length >= 0x02)
                    {
                        DataCenter.SupportExVGA = ByteBuffer[0];
                        DataCenter.SupportExVGA_OC_Silent_Button = ByteBuffer[1];
                    }
                }

                // Polls the motherboard engine data until support is reported or the retry limit
                // is reached; a null or one-byte reply just counts as a failed attempt.
                while (t)
                {
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                    if (ByteBuffer != null && ByteBuffer.Length > 0x01)
                    {
                        // A reply that does not deserialize is replaced with a default struct so
                        // the MBSupport checks below cannot hit null.
                        DataCenter.SM_CC_Engine = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                        if (DataCenter.SM_CC_Engine == null)
                        {
                            DataCenter.SM_CC_Engine = new Struct_CC_Engine();
                        }
                        // MBSupport 2 marks the server ready but sets neither SupportMB nor 3004;
                        // any other positive value sets both, and zero or negative keeps polling.
                        if (DataCenter.SM_CC_Engine.MBSupport == 2)
                        {
                            DataCenter.Server_Ready = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            t = false;
                        }
                        else if (DataCenter.SM_CC_Engine.MBSupport > 0)
                        {
                            InitFeatures = 3004;
                            DataCenter.Server_Ready = true;
                            DataCenter.SupportMB = true;
                            DataCenter.SM_CC_Engine_Ready = true;
                            t = false;
                        }
                    }

                    try
                    {
                        // The count rises after every attempt and the loop stops once it passes
                        // 10, so there are at most 11 attempts; after the eleventh, i is 11 and
                        // the loop breaks.
                        i++;
                        System.Threading.Thread.Sleep(200);

                        if (i > 10)
                        {
                            t = false;
                            break;
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        Console.WriteLine("Thread '{0}' awoken.",
                                          Thread.CurrentThread.Name);
                    }
                    catch (ThreadAbortException)
                    {
                        Console.WriteLine("Thread '{0}' aborted.",
                                          Thread.CurrentThread.Name);
                    }
                    finally
                    {
                        Console.WriteLine("Thread '{0}' executing finally block.",
                                          Thread.CurrentThread.Name);
                    }

                    Console.WriteLine("Thread '{0} finishing normal execution.",
                                      Thread.CurrentThread.Name);
                    Console.WriteLine();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the probe makes MainEntry return 0 unless it later hits the
                // no-support branch, which also yields 0.
                InitFeatures = 0;
                DataCenter.Print("Process_Timer error " + ex.Message);
            }
            finally
            {
                // The wait cursor set in MainEntry is cleared on the UI thread because this code
                // runs on the probe thread, on the exception path too.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                }), null);
            }
        }

        /// <summary>
        /// Reads the Enabled registry value on the UI thread: 1 enables gaming mode and locks every
        /// card and the add tile; 2 disables it and unlocks them; any other value disables it and
        /// leaves the editors as they are. The new state is pushed with SetGameData and then
        /// reloaded, and all exceptions are swallowed.
        /// </summary>
        internal void GamingModeEventWatcher(object sender, EventArrivedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    int Enable = C_Registry.GetKeyIntValue(@"Component\Gaming Mode\GameData", @"Enabled");
                    if (DataCenter.Gaming_Mode_V2.GameData != null)
                    {
                        DataCenter.Gaming_Mode_V2.GameData.Enabled = (Enable == 1) ? true : false;
                        DataCenter.Gaming_Mode_V2.SetGameData();
                        if (Enable == 1)
                        {
                            // Cards are locked only when the switch checkbox exists; the unlock
                            // branch has no such check.
                            if ((DataCenter.Gaming_Mode_V2.btn_GamingSwitch.checkbox_GamingMode != null))
                            {
                                foreach (UC_GamingMode_Card_New item in DataCenter.Gaming_Mode_V2.List_GamingMode_Card)
                                {
                                    item.EditorEnabled = false;
                                }
                                DataCenter.Gaming_Mode_V2.uc_addgame.EditorEnabled = false;
                            }
                        }
                        else if (Enable == 2)
                        {
                            foreach (UC_GamingMode_Card_New item in DataCenter.Gaming_Mode_V2.List_GamingMode_Card)
                            {
                                item.EditorEnabled = true;
                            }
                            DataCenter.Gaming_Mode_V2.uc_addgame.EditorEnabled = true;
                        }
                        // Runs on this instance with the defaults, so the registry-driven UI
                        // commands fire and a changed game list is reported.
                        RefreshData();
                    }
                }
                catch
                {

                }
            }), null);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the init flag and drops the cards; Loaded rebuilds them through RefreshData.
            DataCenter.bInitData = false;
            WrapPanel_Card.Children.Clear();
        }

        private void UserControl_Loaded(object sender, EventArgs e)
        {
            // The flag is raised only while the checkbox is changed by code, and lowered straight
            // after.
            DataCenter.bGameMode_IsCheck = true;
            btn_GamingSwitch.checkbox_GamingMode.IsChecked = true; ;
            DataCenter.bGameMode_IsCheck = false;
            Title.Text = DataCenter.DisplayName[0];

            // Two platform types hide RalleRix and keep the title at the left edge; two others
            // show it and move the title 60 pixels right; any other type keeps the XAML values.
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case (uint)DataCenter.Platform_Type.ALIENWARE:
                case (uint)DataCenter.Platform_Type.PELRAVEL:
                    RalleRix.Visibility = Visibility.Collapsed;
                    Title.Margin = new Thickness(0, -2, 0, 0);
                    break;
                case (uint)DataCenter.Platform_Type.INTEL:
                case (uint)DataCenter.Platform_Type.IDT:
                    RalleRix.Visibility = Visibility.Visible;
                    Title.Margin = new Thickness(60, -2, 0, 0);
                    break;
            }

            // bAdd is false and bCheckItem defaults to true, so the first load also sends the UI
            // commands and may report the game list; bInitData is set only afterwards.
            RefreshData(false);
            DataCenter.bInitData = true;
        }

        internal void SetGameData()
        {
            // The whole GameData is sent as UTF-8 JSON after the two-byte head; for example, a
            // 10-byte JSON gives a 12-byte command. The reply is ignored.
            byte[] pData = System.Text.Encoding.UTF8.GetBytes(EX_JSON.JSONSerializer<Online_GameDataV2>(GameData));
            Array.Resize(ref CMD_SetGameData, 2 + pData.Length);
            System.Array.Copy(pData, 0, CMD_SetGameData, 2, pData.Length);
            C_Client.SendData(DataCenter.ComponentID, CMD_SetGameData);
        }

        /// <summary>
        /// OldGameList holds the last reported set of names and NewGameList the names from the
        /// latest refresh; an empty OldGameList marks the next refresh as the first one.
        /// </summary>
        List<string> OldGameList = new List<string>();
        List<string> NewGameList = new List<string>();

        /// <summary>
        /// The position of each name in this array is the number sent in the report, so reordering
        /// or inserting entries changes the reported numbers.
        /// </summary>
        string[] DefaultGameList = new string[] {"PELRAVEL App Player","Counter-Strike: Global Offensive","Rocket League","Dota 2","Far Cry 5","Tom Clancy's Rainbow Six Siege","StarCraft II","Borderlands 3","Need for Speed Payback","Call of Duty Modern Warfare","DOOM Eternal","RESIDENT EVIL 3","DEATH STRANDING","World of Tanks NA","Call of Duty BOCW",
            "Cyberpunk 2077","Assassin's Creed Odyssey","Tom Clancy's The Division 2","MONSTER HUNTER: WORLD","Ghost Recon : Breakpoint","Target","Fortnite","Apex Legend","League of Legends","Watch Dog : Legion","VALORANT","PLAYERUNKNOWN'S BATTLEGROUNDS","Assassin's Creed Valhalla","Overwatch","Heroes of the Storm" };

        /// <summary>
        /// Runs on the caller's thread and sleeps between retries, so on the UI thread it blocks
        /// the UI for up to 11 attempts 200 ms apart. bAdd skips the game-list report; bCheckItem
        /// false skips the registry-driven UI commands.
        /// </summary>
        public void RefreshData(bool bAdd=false,bool bCheckItem=true)
        {
            bool firstTime = OldGameList.Count == 0;
            bool t = true;
            int i = 0;

            while (t)
            {
                byte[] pData_Buf = C_Client.SendData(DataCenter.ComponentID, CMD_GetGameAllData);
                // A null reply is logged as an empty string.
                DataCenter.Print("GameData : " + System.Text.Encoding.UTF8.GetString(pData_Buf ?? new byte[0]));
                // A null reply is treated like a short one and the request is retried.
                if (pData_Buf != null && pData_Buf.Length > 1)
                {

                    if (bCheckItem)
                    {
                        if (C_Registry.IsKeyNameExist(@"Component\User Scenario", "ID"))
                        {
                            DataCenter.Transfer_ToUI.Invoke("User Scenario", DataCenter.CMD_Show_UserScenario);
                        }

                        if (C_Registry.IsKeyNameExist(@"Component\True Color", "ID"))
                        {
                            if (!DataCenter.bGetShowTrueColor)
                            {
                                DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_TrueColor);
                            }
                        }

                        DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Get_Mystic_Highlight_Voice);
                    }

                    // The panel is cleared and a new add tile is made before the data is parsed,
                    // so a reply that fails to deserialize leaves the panel empty.
                    WrapPanel_Card.Children.Clear();
                    uc_addgame = new UC_AddGame();
                    GameData = EX_JSON.JSONDeSerializer<Online_GameDataV2>(System.Text.Encoding.UTF8.GetString(pData_Buf));
                    if (GameData != null)
                    {
                        DataCenter.bGameMode_IsCheck = true;
                        btn_GamingSwitch.checkbox_GamingMode.IsChecked = GameData.Enabled;
                        DataCenter.bGameMode_IsCheck = false;
                        // Holds one card per entry, installed or not, and each card is built with
                        // its position in List_GameData; only installed entries are added to the
                        // panel.
                        List_GamingMode_Card = new List<UC_GamingMode_Card_New>();
                        int j = 0;

                        try
                        {
                            if (GameData.List_GameData != null)
                            {
                                NewGameList.Clear();
                                for (int i1 = 0; i1 < GameData.List_GameData.Count; i1++)
                                {
                                    DataCenter.Print(GameData.List_GameData[i1].Display);
                                    List_GamingMode_Card.Add(new UC_GamingMode_Card_New(i1));
                                    // Cards are editable only while gaming mode is off.
                                    List_GamingMode_Card[List_GamingMode_Card.Count - 1].EditorEnabled = !GameData.Enabled;
                                    List_GamingMode_Card[List_GamingMode_Card.Count - 1].DataContext = GameData.List_GameData[i1];

                                    if (GameData.List_GameData[i1].Installed)
                                    {
                                        // Sends the full GameData once for every installed entry.
                                        SetGameData();

                                        // On the first refresh OldGameList is seeded with the
                                        // installed names; on later refreshes only NewGameList is
                                        // rebuilt.
                                        if (firstTime)
                                        {
                                            OldGameList.Add(GameData.List_GameData[i1].Display);
                                        }

                                        NewGameList.Add(GameData.List_GameData[i1].Display);
                                        WrapPanel_Card.Children.Add(List_GamingMode_Card[List_GamingMode_Card.Count - 1]);
                                        j++;
                                    }

                                    // The flag is raised only while IsChecked is assigned from the
                                    // data, for every entry whether or not its card is shown.
                                    DataCenter.bApp_Enabled_IsCheck = true;
                                    List_GamingMode_Card[List_GamingMode_Card.Count - 1].App_Enabled.IsChecked = GameData.List_GameData[i1].Enabled;
                                    DataCenter.bApp_Enabled_IsCheck = false;
                                }
                            }

                            // j counts the installed cards; with none, the empty-state grid shows
                            // and no add tile is added.
                            if (j == 0)
                            {
                                Grid_No_Game.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                // Every fourth card is narrower: with eight cards, indexes 3 and 7
                                // get 624 and the rest 664. The add tile is appended after this
                                // loop, so it is not resized.
                                for (int i2 = 0; i2 < WrapPanel_Card.Children.Count; i2++)
                                {
                                    if ((i2 + 1) % 4 == 0)
                                    {
                                        (WrapPanel_Card.Children[i2] as UC_GamingMode_Card_New).Width = 624;
                                    }
                                    else
                                    {
                                        (WrapPanel_Card.Children[i2] as UC_GamingMode_Card_New).Width = 664;
                                    }
                                    (WrapPanel_Card.Children[i2] as UC_GamingMode_Card_New).Height = 260;
                                }
                                Grid_No_Game.Visibility = Visibility.Hidden;
                                uc_addgame.EditorEnabled = !GameData.Enabled;
                                WrapPanel_Card.Children.Add(uc_addgame);
                            }
                        }
                        catch (Exception dx)
                        {
                            DataCenter.Print(dx.Message.ToString());
                        }
                    }
                    // Any reply longer than one byte ends the retries, even if it fails to
                    // deserialize.
                    t = false;
                    break;
                }

                // Each failed attempt waits 200 ms; after the eleventh, i reaches 11 and the loop
                // stops.
                i++;
                System.Threading.Thread.Sleep(200);
                if (i > 10)
                {
                    t = false;
                    break;
                }
            }

            // The report runs only when Minor is above 2021, or is 2021 with Build at least 502;
            // for example, 2021 with Build 501 skips it.
            if ((DataCenter.sSDK_Version.Minor > 2021||
                (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502)) )
            {
                try
                {
                    // On the first refresh, the known names already in OldGameList are appended
                    // again to NewGameList, and OldGameList becomes a copy of it; installed names
                    // A (known) and X (unknown) give [A, X, A] in both.
                    if (firstTime)
                    {
                        for (int i4 = 0; i4 < OldGameList.Count; i4++)
                        {
                            if (System.Array.IndexOf(DefaultGameList, OldGameList[i4]) > -1)
                            {
                                NewGameList.Add(OldGameList[i4]);
                            }
                        }

                        OldGameList.Clear();
                        for (int i5 = 0; i5 < NewGameList.Count; i5++)
                        {
                            OldGameList.Add(NewGameList[i5]);
                        }
                    }


                    // Adding a game passes bAdd true and never reports; an empty list does not
                    // report either.
                    if (NewGameList.Count > 0 && !bAdd)
                    {
                        // Keeps only names found in DefaultGameList, in their current order.
                        List<string> TempList = new List<string>();
                        for (int i8 = 0; i8 < NewGameList.Count; i8++)
                        {
                            if (System.Array.IndexOf(DefaultGameList, NewGameList[i8]) > -1)
                            {
                                TempList.Add(NewGameList[i8]);
                            }
                        }

                        NewGameList.Clear();
                        for (int i9 = 0; i9 < TempList.Count; i9++)
                        {
                            NewGameList.Add(TempList[i9]);
                        }

                        // A different count is treated as a change and reported with no further
                        // comparison.
                        if (NewGameList.Count != OldGameList.Count)
                        {
                            OldGameList.Clear();
                            for (int i11 = 0; i11 < NewGameList.Count; i11++)
                            {
                                OldGameList.Add(NewGameList[i11]);
                            }

                            // Builds the report text from FeatureName[0] and the array index of
                            // each name; for example, a feature name F and names at indexes 2 and
                            // 5 give "F_List_2_5".
                            string sAPPBoard = "";
                            for (int i12 = 0; i12 < OldGameList.Count; i12++)
                            {
                                int Idx = System.Array.IndexOf(DefaultGameList, OldGameList[i12]);
                                if (Idx > -1)
                                {
                                    if (string.IsNullOrWhiteSpace(sAPPBoard))
                                    {
                                        sAPPBoard = string.Format("{0}_List", DataCenter.FeatureName[0]);
                                    }
                                    sAPPBoard += string.Format("_{0}", Idx);
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(sAPPBoard))
                            {
                                // The payload is copied from byte 8 of the shared CMD_ActionData,
                                // which is resized in place; its first eight bytes are kept as
                                // they are.
                                byte[] pData = System.Text.Encoding.UTF8.GetBytes(sAPPBoard);
                                Array.Resize(ref DataCenter.CMD_ActionData, 8 + pData.Length);
                                System.Array.Copy(pData, 0, DataCenter.CMD_ActionData, 8, pData.Length);

                                byte[] ReadResult = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                // Only a single-byte reply of 1 is logged as success; any other
                                // reply is ignored.
                                if (ReadResult.Length == 1 && ReadResult[0] == 1)
                                {
                                    DataCenter.Print("Gaming Mode SendData OK.");
                                }
                            }
                        }
                        else
                        {
                            // With equal counts the lists are compared position by position, so
                            // the same names in a different order also count as a change.
                            bool Answer = false;
                            for (int i10 = 0; i10 < NewGameList.Count; i10++)
                            {
                                if (!NewGameList[i10].Equals(OldGameList[i10]))
                                {
                                    Answer = true;
                                }
                            }

                            if (Answer)
                            {
                                OldGameList.Clear();
                                for (int i11 = 0; i11 < NewGameList.Count; i11++)
                                {
                                    OldGameList.Add(NewGameList[i11]);
                                }

                                string sAPPBoard = "";
                                for (int i12 = 0; i12 < OldGameList.Count; i12++)
                                {
                                    int Idx = System.Array.IndexOf(DefaultGameList, OldGameList[i12]);
                                    if (Idx > -1)
                                    {
                                        if (string.IsNullOrWhiteSpace(sAPPBoard))
                                        {
                                            sAPPBoard = string.Format("{0}_List", DataCenter.FeatureName[0]);
                                        }
                                        sAPPBoard += string.Format("_{0}", Idx);
                                    }
                                }

                                if (!string.IsNullOrWhiteSpace(sAPPBoard))
                                {
                                    byte[] pData = System.Text.Encoding.UTF8.GetBytes(sAPPBoard);
                                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + pData.Length);
                                    System.Array.Copy(pData, 0, DataCenter.CMD_ActionData, 8, pData.Length);

                                    byte[] ReadResult = C_Client.SendData(9999, DataCenter.CMD_ActionData);
                                    if (ReadResult.Length == 1 && ReadResult[0] == 1)
                                    {
                                        DataCenter.Print("Gaming Mode SendData OK.");
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print("Gaming Mode SendData fail : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends "Add," followed by the chosen full path; a 0x80 reply refreshes with bAdd true so
        /// no game-list report is sent, and 0x01 or any other reply changes nothing.
        /// </summary>
        internal void Btn_AddGame_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog Dialog = new OpenFileDialog();
            Dialog.Title = "Select Game";
            Dialog.Filter = "EXE files (*.exe)|*.exe";

            if (Dialog.ShowDialog() == true)
            {
                string FullPathGame = Dialog.FileName;

                // The name must contain ".exe" in any letter case; the text before its first
                // occurrence becomes GameName.
                if (Dialog.SafeFileName.ToLowerInvariant().IndexOf(".exe") > -1)
                {
                    string GameName = Dialog.SafeFileName.Substring(0, Dialog.SafeFileName.ToLowerInvariant().IndexOf(".exe"));
                    byte[] pData = System.Text.Encoding.UTF8.GetBytes(string.Format("Add,{0}", FullPathGame));
                    Array.Resize(ref CMD_SetGameUserData, 2 + pData.Length);
                    System.Array.Copy(pData, 0, CMD_SetGameUserData, 2, pData.Length);
                    byte[] pData_Buf = C_Client.SendData(DataCenter.ComponentID, CMD_SetGameUserData);
                    if (pData_Buf != null && pData_Buf.Length > 0x00)
                    {
                        if (pData_Buf[0] == 0x01)
                        {

                        }
                        else if (pData_Buf[0] == 0x80)
                        {
                            Grid_No_Game.Visibility = Visibility.Hidden;
                            RefreshData(true);
                        }
                    }
                }
            }
        }

        private void btn_Close(object sender, RoutedEventArgs e)
        {
            // Hides the delete confirmation without sending anything.
            Grid_DeleteGame.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sends "Delete," followed by the FullPath of the entry at iCurrent_Card_Delete; a 0x80
        /// reply hides the dialog and runs a full refresh. Any exception, including one from an
        /// out-of-range index, is swallowed and the dialog stays as it was.
        /// </summary>
        private void btn_Yes(object sender, RoutedEventArgs e)
        {
            try
            {
                if (GameData.List_GameData != null)
                {
                    if (iCurrent_Card_Delete < GameData.List_GameData.Count)
                    {
                        byte[] pData = System.Text.Encoding.UTF8.GetBytes(string.Format("Delete,{0}", GameData.List_GameData[iCurrent_Card_Delete].FullPath));
                        Array.Resize(ref CMD_SetGameUserData, 2 + pData.Length);
                        System.Array.Copy(pData, 0, CMD_SetGameUserData, 2, pData.Length);
                        byte[] pData_Buf = C_Client.SendData(DataCenter.ComponentID, CMD_SetGameUserData);
                        if (pData_Buf.Length > 0x00)
                        {
                            if (pData_Buf[0] == 0x01)
                            {

                            }
                            else if (pData_Buf[0] == 0x80)
                            {
                                Grid_DeleteGame.Visibility = Visibility.Hidden;
                                RefreshData();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Works through the shared page instance on DataCenter rather than this one.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Gaming_Mode_V2.Grid_VoiceCommand.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Initialized before the constructor body runs, which parses it.
        /// </summary>
        internal VoiceCommandData VoiceCommandData = new VoiceCommandData();

        /// <summary>
        /// Rebuilds the voice-command cards; a null or empty list leaves the panel unchanged. The
        /// Normal text is collapsed when it equals the Short text.
        /// </summary>
        public void Voice_Command_ReLoaded(List<StructData_VoiceCommandData.StructData_Command> structData_VoiceCommandData)
        {
            try
            {
                if (structData_VoiceCommandData != null)
                {
                    if (structData_VoiceCommandData.Count > 0)
                    {
                        List_VoiceCommand_Card = new List<UC_GamingMode_VC_Card>();
                        VC_wrappanel.Children.Clear();

                        for (int i = 0; i < structData_VoiceCommandData.Count; i++)
                        {
                            UC_GamingMode_VC_Card uC_GamingMode_VC_Card = new UC_GamingMode_VC_Card();
                            uC_GamingMode_VC_Card.DataContext = structData_VoiceCommandData[i];

                            if (structData_VoiceCommandData[i].Normal.Equals(structData_VoiceCommandData[i].Short))
                                uC_GamingMode_VC_Card.text_Normal.Visibility = Visibility.Collapsed;

                            List_VoiceCommand_Card.Add(uC_GamingMode_VC_Card);
                            VC_wrappanel.Children.Add(List_VoiceCommand_Card[List_VoiceCommand_Card.Count - 1]);
                        }

                        // Every sixth card gets width 350 and the others 380. Cards in a partial
                        // last row get height 102: with 14 cards, 14 / 6 is 2, so indexes 12 and
                        // 13 qualify. With 12 cards none do, and with 5 cards all five do.
                        for (int i = 0; i < VC_wrappanel.Children.Count; i++)
                        {
                            if ((i + 1) % 6 == 0)
                            {
                                (VC_wrappanel.Children[i] as UC_GamingMode_VC_Card).Width = 350;
                            }
                            else
                            {
                                (VC_wrappanel.Children[i] as UC_GamingMode_VC_Card).Width = 380;
                            }

                            if ((i + 1) / 6 == (VC_wrappanel.Children.Count / 6) && (i + 1) % 6 > 0)
                            {
                                (VC_wrappanel.Children[i] as UC_GamingMode_VC_Card).Height = 102;
                            }
                        }

                        // Scrolls to the top only with 36 or more cards, where Count / 6 reaches
                        // 6.
                        if ((VC_wrappanel.Children.Count / 6) >= 6)
                        {
                            VC_scroll.ScrollToTop();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the cards logs the message and hides the
                // voice-command grid.
                DataCenter.Print(ex.Message);
                DataCenter.Gaming_Mode_V2.Grid_VoiceCommand.Visibility = Visibility.Hidden;
            }
        }
    }
}
