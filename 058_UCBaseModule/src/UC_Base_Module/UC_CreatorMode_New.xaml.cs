/*
 * Loads a list of applications from a local service, shows them in three list boxes (listBox0,
 * Real_TimeLB and the eight-slot priority list listBox1), and writes the user's changes back to
 * that service. Every request goes through C_Client.SendData as a two-byte command prefix,
 * followed where needed by a UTF-8 JSON payload, and JSON replies are deserialized into
 * NewCreatorData. NewCreatorData is the shared model: the add, delete, mode, enable and priority
 * handlers edit it in place and then call SaveFile, which serializes the whole model on a
 * background thread under saveLock. Calls must come in order: the constructor applies language and
 * colours, MainEntry(true) queues UI_Ini to load data and set up drag and drop, and the
 * parameterless MainEntry then fills the lists. Deleting takes two steps: a confirmation popup is
 * shown in uxPopGrid, and the removal runs when that popup becomes hidden again.
 */
#region
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using CS_CommonAPI;
using Dragon_Center.Libraries;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Forms = System.Windows.Forms;
using WpfDragAndDropSmorgasbord.DragDropFramework;
using WpfDragAndDropSmorgasbord.DragDropFrameworkData;
using System.Windows.Input;
using Color = System.Windows.Media.Color;

#endregion

namespace UC_Base_Module
{
    /// <summary>
    ///     Interaction logic for UC_CreatorMode_New.xaml
    /// </summary>
    public partial class UC_CreatorMode_New : UserControl
    {
        public int ObnenexValue { get; set; } = 0;

        /// <summary>
        /// Each save or report call replaces these references with a new thread, so only the latest
        /// thread is referenced; earlier threads keep running until they finish.
        /// </summary>
        Thread Thread_UI, Thread_Report;
        /// <summary>
        /// Set once by MainEntry(true); when it is already non-null, UI_Ini is queued on the
        /// dispatcher instead of starting another thread.
        /// </summary>
        internal Thread Thread_Init;
        /// <summary>
        /// Older-format model read by UxApplyCB_Click1 and serialized by ReportFile_Thrad;
        /// NewCreatorData is the model the rest of the control uses.
        /// </summary>
        CreatorDataList CreatorData;
        /// <summary>
        /// Loaded from the service by UI_Ini, the parameterless MainEntry and ReLoadISV, edited in
        /// place by user actions, and sent back whole on every save.
        /// </summary>
        Online_CreatorDataV2 NewCreatorData;

        /// <summary>
        /// Returned by the parameterless MainEntry; it keeps its initial value here.
        /// </summary>
        private int InitFeatures = 9999;

        /// <summary>
        /// Becomes true at the end of UI_Ini's dispatched work, and GameList_SP_Loaded ignores XAML
        /// Loaded events that arrive before then.
        /// </summary>
        private bool init = false;

        /// <summary>
        /// Each command is a two-byte code; the setters below get their JSON payload appended after
        /// those two bytes by resizing the field itself, so the array length becomes 2 plus the
        /// payload length and stays that way until the next send.
        /// </summary>
        private byte[] CMD_GetGameData = { 0x00, 0x01 };
        private byte[] CMD_SetGameData = { 0x00, 0x02 };

        private byte[] CMD_GetCreatorData = { 0x00, 0x09 };
        private byte[] CMD_SetCreatorData = { 0x00, 0x10 };
        /// <summary>
        /// Static, so every instance of the control resizes and sends through this one buffer.
        /// </summary>
        private static byte[] CMD_DelCreatorData = { 0x00, 0x19 };
        private byte[] CMD_ReportStatusISV = { 0x00, 0x11 };
        private static byte[] CMD_ReLoadCreatorData = { 0x00, 0x20 };
        /// <summary>
        /// Two fixed eight-byte messages sent to "MainUI" when the enable checkbox is switched on
        /// or off by the user; this class only forwards them.
        /// </summary>
        private byte[] ShowOuterLineFlash = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x01 };
        private byte[] CloseOuterLineFlash = { 0x09, 0x09, 0x09, 0x09, 0xFF, 0xFF, 0xFF, 0x02 };
        public StringBuilder buf0 = new StringBuilder("");
        public StringBuilder buf1 = new StringBuilder("");

        RegistryKey Key;


        /// <summary>
        /// Entry count of List_CreatorData at the last load, used as the loop bound when building
        /// items and when UxApplyCB_Click1 indexes CreatorData.List_ISVData.
        /// </summary>
        private int GameCount;
        /// <summary>
        /// Taken from resources inside UI_Ini, so ReStoryBoard_PrivoriyList needs UI_Ini to have
        /// run first.
        /// </summary>
        Storyboard Storyboard_Remove_Leave;

        /// <summary>
        /// The list inside the delete dropdown, captured by ListBox_Loaded; Button_Click_1 and
        /// DelateISV_Win read which of its entries are checked.
        /// </summary>
        ListBox uxDelate_LB;
        /// <summary>
        /// Number of checked delete entries, raised and lowered by the radio handlers and reset to
        /// zero by Button_Loaded and delateIsv.
        /// </summary>
        int DelCount;
        /// <summary>
        /// The dropdown's delete button, captured by Button_Loaded so the radio handlers can update
        /// its caption and enabled state.
        /// </summary>
        Button delBtn;

        /*UC背景顏色判斷*/
        private Boolean uc_isDark = true;
        /// <summary>
        /// Theme flag passed to ChangeUI_Color and to each item's ChengeUI_Color whenever lists are
        /// recoloured; the constructor uses DataCenter.IsDark instead.
        /// </summary>
        private Boolean uc_isNORDEVEX = false;
        /// <summary>
        /// Once set, MainEntry(bool) returns 1 on every later call, so only the first call decides
        /// whether initialization starts.
        /// </summary>
        private Boolean isRunMainEntry = false;
        /// <summary>
        /// Copied from the first MainEntry(true) call; it tells UI_Ini to run the Loaded handlers
        /// itself instead of waiting for the events.
        /// </summary>
        private Boolean isMainThread = false;
        /// <summary>
        /// Held by SaveFile_Thread so that resizing and sending CMD_SetCreatorData is never
        /// interleaved between two save threads.
        /// </summary>
        private readonly object saveLock = new object();

        /// <summary>
        /// Only applies the current UI language and colour here; no data is requested until
        /// MainEntry is called.
        /// </summary>
        public UC_CreatorMode_New()
        {
            this.InitializeComponent();

            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            C_Localization.ChangeUI_Color(DataCenter.IsDark, this);

        }

        /// <summary>
        /// With MainThread true, the first call starts Thread_Init on UI_Ini, which only queues its
        /// work onto the dispatcher, so the real loading runs on the UI thread. If the control is
        /// already visible, MainUI is asked to refresh its display. A first call with false only
        /// sets isRunMainEntry and returns 9999, which makes later calls return 1 without starting
        /// UI_Ini.
        /// </summary>
        public int MainEntry(Boolean MainThread = false)
        {
            if (this.isRunMainEntry)
            {
                return 1;
            }

            this.isRunMainEntry = true;

            if (MainThread)
            {

                if (this.Thread_Init == null)
                {
                    this.isMainThread = MainThread;

                    this.Thread_Init = new Thread(this.UI_Ini);
                    this.Thread_Init.Start();

                    if (this.IsVisible)
                    {
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                    }

                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() => {
                        UI_Ini();
                    }));
                }

            }
            return 9999;
        }

        /// <summary>
        /// Queues the filling of the checkbox, mode radios and the three lists on the dispatcher
        /// and returns InitFeatures at once, so the lists are still empty when the caller gets the
        /// value back.
        /// </summary>
        public int MainEntry()
        {

            this.Dispatcher.BeginInvoke(new Action(() => {

                // Data is fetched from the service only if an earlier step has not already loaded
                // it. An empty reply leaves NewCreatorData unset, and there is nothing to show yet.
                if (this.NewCreatorData == null)
                {
                    byte[] ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_GetCreatorData);

                    if (ByteBuffer.Length != 0)
                    {
                        this.NewCreatorData = EX_JSON.JSONDeSerializer<Online_CreatorDataV2>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
                    }
                    if (this.NewCreatorData == null)
                    {
                        return;
                    }
                }

                if(this.NewCreatorData.Enabled)
                {
                    this.uxApplyCB.IsChecked= true;

                }else{
                     this.uxApplyCB.IsChecked = false;
                }

                // Each run of this block adds another subscription, so after two runs every
                // visibility change of the popup calls DelateISV_Win twice.
                uxPopGrid.IsVisibleChanged += this.UxPopGrid_IsVisibleChanged;

                // Mode 1 checks uxUser and uxRadio11, mode 2 checks uxReady and uxRadio12, and
                // mode 3 checks UxAI and uxRadio13; any other value leaves the radios as they
                // were.
                switch (this.NewCreatorData.Mode)
            {
                    case 1:
                        this.uxUser.IsChecked = true;
                        this.uxRadio11.IsChecked = true;
                        break;
                    case 2:
                        this.uxRadio11.IsChecked = false;
                        this.uxRadio12.IsChecked = true;
                        this.uxUser.IsChecked= false;
                        this.uxReady.IsChecked = true;
                        break;
                    case 3:
                        this.uxRadio11.IsChecked = false;
                        this.uxRadio13.IsChecked = true;
                        this.uxUser.IsChecked = false;
                        this.UxAI.IsChecked = true;
                        break;
                }

                this.GameCount = this.NewCreatorData.List_CreatorData.Count();
                Boolean hasIsv = false;

                /*建立所有元件*/
                for (int i = 0; i < this.GameCount; i++)
                {

                    // Only installed entries get UI items. Each one gets two separate item
                    // controls sharing one ImageBrush, because a WPF element can sit in only one
                    // parent, so listBox0 and Real_TimeLB each need their own instance.
                    if (this.NewCreatorData.List_CreatorData[i].Installed)
                    {
                        ImageBrush image = new ImageBrush();
                        image.ImageSource = this.ImageIcon(this.NewCreatorData.List_CreatorData[i].Icon);

                        Creator_Center_Isv_UC_New BD_New = new Creator_Center_Isv_UC_New();
                        BD_New.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;
                        BD_New.ICON_Path = image;
                        this.listBox0.Items.Add(BD_New);


                        Creator_Center_Isv_UC_New BD_New1 = new Creator_Center_Isv_UC_New();
                        BD_New1.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;
                        BD_New1.ICON_Path = image;
                        this.Real_TimeLB.Items.Add(BD_New1);

                        // AppType 1 marks a default entry; delateIsv and ListBox_Loaded use
                        // IsDefaultISV to keep such entries out of deletion.
                        if (this.NewCreatorData.List_CreatorData[i].AppType == 1)
                        {
                            BD_New1.IsDefaultISV = true;
                        }

                        // AppIndex names the priority slot from 0 to 7, or -1 for none. The
                        // placeholder at that index is replaced in place, which needs listBox1 to
                        // already hold more than AppIndex items, or RemoveAt throws. For example,
                        // AppIndex 3 removes slot 3 and inserts the new item back at 3, so other
                        // slots keep their positions. The listBox0 copy is flagged IsUserPrioirty
                        // to show that it is in the priority list.
                        if (this.NewCreatorData.List_CreatorData[i].AppIndex != -1)
                        {

                            this.listBox1.Items.RemoveAt(this.NewCreatorData.List_CreatorData[i].AppIndex);

                            Creator_Center_Isv_UC_NewItem BD_NewIntem = new Creator_Center_Isv_UC_NewItem();
                            BD_NewIntem.ICON_Path = image;
                            BD_NewIntem.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;
                            BD_NewIntem.IsCanControl = true;
                            BD_New.IsUserPrioirty = true;

                            this.listBox1.Items.Insert(this.NewCreatorData.List_CreatorData[i].AppIndex, BD_NewIntem);

                        }

                        hasIsv = true;

                    }

                }

                if (hasIsv)
                {

                    // Walks the eight slots from last to first so that removing a placeholder
                    // (IsCanControl false) never shifts a slot not yet visited; the assigned items
                    // move to the top in their order. For example, items in slots 2 and 5 end up
                    // in slots 0 and 1, and the loop below pads six new placeholders back to a
                    // total of eight. Every slot must be a Creator_Center_Isv_UC_NewItem or the
                    // cast yields null.
                    for (int i = 7; i >= 0; i--)
                    {
                        if ((this.listBox1.Items[i] as Creator_Center_Isv_UC_NewItem).IsCanControl == false)
                        {
                            this.listBox1.Items.RemoveAt(i);
                        }
                    }

                    for (int k = this.listBox1.Items.Count; k<8; k++)
                    {
                        Creator_Center_Isv_UC_NewItem BD_NewIntem = new Creator_Center_Isv_UC_NewItem();
                        this.listBox1.Items.Insert(k, BD_NewIntem);
                    }

                    // Switches from the empty-state grid to the list view and allows deleting once
                    // at least one installed entry exists.
                    this.uxNullISV_Grid.Visibility = Visibility.Hidden;
                    this.uxMainListGrid.Visibility = Visibility.Visible;
                    this.uxDelItemCB.IsEnabled = true;
                }

                this.uxswListTB.Text = this.listBox0.Items.Count.ToString();

                // A null sender takes the branch that only syncs the grid and caption from the
                // checkbox, without sending the flash message or saving.
                this.UxApplyCB_Click(null, null);
            }));


                return InitFeatures;
        }

        /// <summary>
        /// Everything runs on the UI thread through the dispatcher. It uses the reload command
        /// rather than the get command, and an empty reply leaves NewCreatorData unchanged, so the
        /// parameterless MainEntry then fetches it if it is still null. It wires drag and drop so
        /// that listBox0 and listBox1 are both drag sources and drop targets using the same
        /// "ListBoxItemObject" format, and the provider, consumer and managers get a back-reference
        /// to this control.
        /// </summary>
        private void UI_Ini()
        {
            this.Dispatcher.BeginInvoke(new Action(() => {

            byte[] ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_ReLoadCreatorData);

            if (ByteBuffer.Length != 0)
            {
                this.NewCreatorData = EX_JSON.JSONDeSerializer<Online_CreatorDataV2>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
            }

            this.Storyboard_Remove_Leave = this.FindResource("Storyboard_Remove_Leave") as Storyboard;

            // Keeps the count text in uxswListTB in step after items change position in listBox0.
            this.listBox0.Items.CurrentChanged += new EventHandler(this.Items_CurrentChanged);

            //拖移預先設定(只放/只收/彼此互換)
            ListBoxDataProvider<ListBox, UserControl> provider = new ListBoxDataProvider<ListBox, UserControl>("ListBoxItemObject");
            ListBoxDataConsumer<ListBox, UserControl> consumer = new ListBoxDataConsumer<ListBox, UserControl>("ListBoxItemObject");
            DragManager dragMngr = new DragManager(this.listBox0, provider);
            DragManager dragMngr1 = new DragManager(this.listBox1, provider);

            consumer.newCreatorMode = this;
            dragMngr.newCreatorMode = this;
            dragMngr1.newCreatorMode = this;

            DropManager dropMngr = new DropManager(this.listBox0, consumer);
            DropManager dropMngr1 = new DropManager(this.listBox1, consumer);

            this.init = true;

            // When initialization came from MainEntry(true), the Loaded events may already have
            // fired, so both handlers are run directly here with null senders.
            if (this.isMainThread == true)
            {

                UC_CreatorMode_New_Loaded(null,null);
                GameList_SP_Loaded(null, null);
            }

            // Subscribed on each run of UI_Ini, so each later Loaded event recolours the lists
            // again.
            this.Loaded += UC_CreatorMode_New_Loaded;
            }));
        }

        /// <summary>
        /// The first load anywhere in DataCenter sends CMD_Base_Load to "Base Module" once, because
        /// isFistLoad is cleared first. Language resources are reapplied only when the stored LCID
        /// differs from the current one, and then all three lists are recoloured. Each foreach
        /// casts every item to its concrete type, so the lists must hold only those item controls.
        /// </summary>
        private void UC_CreatorMode_New_Loaded(object sender, RoutedEventArgs e)
        {

            if (DataCenter.isFistLoad)
            {
                DataCenter.isFistLoad = false;
                DataCenter.Transfer_ToUI("Base Module", DataCenter.CMD_Base_Load);//呼叫其他元件2
            }

            // Storing PlatformInfo.OS_LCID into OS_LCID_Current makes the next load skip this
            // block unless the values differ again.
            if (DataCenter.OS_LCID != DataCenter.OS_LCID_Current)
            {
                /*判斷語系和之前是否一致*/
                DataCenter.OS_LCID_Current = DataCenter.PlatformInfo.OS_LCID;
                C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            }

            C_Localization.ChangeUI_Color(this.uc_isDark, this);

            foreach (Creator_Center_Isv_UC_NewItem item in this.listBox1.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }

            foreach (Creator_Center_Isv_UC_New item in this.listBox0.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }

            foreach (Creator_Center_Isv_UC_New item in this.Real_TimeLB.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }
        }

        /// <summary>
        /// 播放優先順位清單離開動畫
        /// </summary>
        public void ReStoryBoard_PrivoriyList()
        {
            // Needs UI_Ini to have assigned Storyboard_Remove_Leave; before that the field is
            // null.
            this.Storyboard_Remove_Leave.Begin();
        }

        /// <summary>
        /// 拖曳後Update List數量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            this.uxswListTB.Text = this.listBox0.Items.Count.ToString();
        }

        /// <summary>
        /// Being async void, this method cannot be awaited, so CC_Launch only starts it, and the
        /// launch result never reaches the caller.
        /// </summary>
        private async void launchOnePELRAVEL()
        {
            // UI platform 2 opens the "pelravel-cc:" URI, and every other platform opens
            // "pelravel-bc:".
            if(DataCenter.PlatformInfo.UI_Platform == 2)
            {
                await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-cc:"));

            }else{
                await Windows.System.Launcher.LaunchUriAsync(new Uri("pelravel-bc:"));
            }
        }

        /// <summary>
        /// 依平台開啟對應的應用程式
        /// </summary>
        public void CC_Launch()
        {
            // The dispatcher hop lets callers on any thread trigger the launch.
            this.Dispatcher.BeginInvoke(new Action(() => {

                this.launchOnePELRAVEL();
            }));

        }

        /// <summary>
        /// Reload Solw Players
        /// </summary>
        public void ReLoadISV()
        {
            // Runs synchronously on the caller's thread and touches UI elements, so it must be
            // called on the UI thread, as Button_Click_2 does. An empty reply keeps the previous
            // NewCreatorData, and the code below needs that model to be non-null.
            byte[] ByteBuffer = C_Client.SendData(DataCenter.ComponentID, CMD_ReLoadCreatorData);

            if (ByteBuffer.Length != 0)
            {
                this.NewCreatorData = EX_JSON.JSONDeSerializer<Online_CreatorDataV2>(System.Text.Encoding.UTF8.GetString(ByteBuffer));
            }

            if (this.NewCreatorData.Enabled)
            {
                this.uxApplyCB.IsChecked = true;

            }
            else
            {
                this.uxApplyCB.IsChecked = false;
            }

            switch (this.NewCreatorData.Mode)
            {
                case 1:
                    this.uxUser.IsChecked = true;
                    this.uxRadio11.IsChecked = true;
                    break;
                case 2:
                    this.uxRadio11.IsChecked = false;
                    this.uxRadio12.IsChecked = true;
                    this.uxUser.IsChecked = false;
                    this.uxReady.IsChecked = true;
                    break;
                case 3:
                    this.uxRadio11.IsChecked = false;
                    this.uxRadio13.IsChecked = true;
                    this.uxUser.IsChecked = false;
                    this.UxAI.IsChecked = true;
                    break;
            }

            this.GameCount = this.NewCreatorData.List_CreatorData.Count();
            Boolean hasIsv = false;

            // Unlike MainEntry, a reload starts from empty lists, so items from the previous load
            // are not duplicated.
            this.Real_TimeLB.Items.Clear();
            this.listBox0.Items.Clear();
            this.listBox1.Items.Clear();

            // Eight fresh placeholder slots give the AppIndex replacement below a slot to remove
            // at every index from 0 to 7.
            for (int k = 0; k < 8; k++)
            {
                Creator_Center_Isv_UC_NewItem BD_NewIntem = new Creator_Center_Isv_UC_NewItem();
                this.listBox1.Items.Insert(k, BD_NewIntem);
            }

                /*建立所有元件*/
                for (int i = 0; i < this.GameCount; i++)
            {

                if (this.NewCreatorData.List_CreatorData[i].Installed)
                {
                    ImageBrush image = new ImageBrush();
                    image.ImageSource = this.ImageIcon(this.NewCreatorData.List_CreatorData[i].Icon);

                    Creator_Center_Isv_UC_New BD_New = new Creator_Center_Isv_UC_New();
                    BD_New.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;
                    BD_New.ICON_Path = image;
                    this.listBox0.Items.Add(BD_New);


                    Creator_Center_Isv_UC_New BD_New1 = new Creator_Center_Isv_UC_New();
                    BD_New1.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;
                    BD_New1.ICON_Path = image;
                    this.Real_TimeLB.Items.Add(BD_New1);

                    if (this.NewCreatorData.List_CreatorData[i].AppType == 1)
                    {
                        BD_New1.IsDefaultISV = true;
                    }

                    if (this.NewCreatorData.List_CreatorData[i].AppIndex != -1)
                    {

                        this.listBox1.Items.RemoveAt(this.NewCreatorData.List_CreatorData[i].AppIndex);

                        Creator_Center_Isv_UC_NewItem BD_NewIntem = new Creator_Center_Isv_UC_NewItem();
                        BD_NewIntem.ICON_Path = image;
                        BD_NewIntem.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;
                        BD_NewIntem.IsCanControl = true;
                        BD_New.IsUserPrioirty = true;

                        this.listBox1.Items.Insert(this.NewCreatorData.List_CreatorData[i].AppIndex, BD_NewIntem);

                    }

                    hasIsv = true;

                }

            }

            // Same compaction as in MainEntry: placeholders are removed from the back, assigned
            // items move up, and the list is padded again to eight slots.
            if (hasIsv)
            {

                for (int i = 7; i >= 0; i--)
                {
                    if ((this.listBox1.Items[i] as Creator_Center_Isv_UC_NewItem).IsCanControl == false)
                    {
                        this.listBox1.Items.RemoveAt(i);
                    }
                }
                     

                for (int k = this.listBox1.Items.Count; k < 8; k++)
                {
                    Creator_Center_Isv_UC_NewItem BD_NewIntem = new Creator_Center_Isv_UC_NewItem();
                    this.listBox1.Items.Insert(k, BD_NewIntem);
                }

                this.uxNullISV_Grid.Visibility = Visibility.Hidden;
                this.uxMainListGrid.Visibility = Visibility.Visible;
                this.uxDelItemCB.IsEnabled = true;
            }

            // Every item was created anew above, so all three lists need recolouring with the
            // current theme flag.
            foreach (Creator_Center_Isv_UC_NewItem item in this.listBox1.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }

            foreach (Creator_Center_Isv_UC_New item in this.listBox0.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }

            foreach (Creator_Center_Isv_UC_New item in this.Real_TimeLB.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }

            this.uxswListTB.Text = this.listBox0.Items.Count.ToString();

        }

        /// <summary>
        /// Removes one named application from all three lists and from the model, without asking
        /// first. It proceeds only when the popup is hidden, its first child is a
        /// Creator_Delate_Win, and that window's UserStatus is true, so it reuses the answer the
        /// user gave in the last confirmation. TempInt1 is fixed at 1, so the priority list is
        /// always searched.
        /// </summary>
        public void smarkAutoDelateIsv(String delateAPPname)
        {

            if (this.uxPopGrid.Visibility != Visibility.Visible && this.uxPopGrid.Children[0] is Creator_Delate_Win)
            {
                /*刪除選取的ISV*/
                Creator_Delate_Win M_Win = this.uxPopGrid.Children[0] as Creator_Delate_Win;

                if (M_Win.UserStatus == false)
                {
                    return;
                }

                int TempInt1 = 1;
                List<string> TempReset = new List<string>();

                TempReset.Add(delateAPPname);

                if (M_Win.UserStatus)
                {
                    foreach (string issvName in TempReset)
                    {


                        int TempCount = 0;
                        if (TempInt1 > 0)
                        {
                            // A matching slot is removed and a new placeholder is appended at the
                            // end, so later slots move up by one and the count stays eight. For
                            // example, a match in slot 1 moves slots 2 to 7 up to slots 1 to 6 and
                            // puts the placeholder in slot 7.
                            TempCount = this.listBox1.Items.Count - 1;

                            for (int i = TempCount; i >= 0; i--)
                            {

                                if (this.listBox1.Items[i] is Creator_Center_Isv_UC_NewItem)
                                {
                                    var ISV_Result = this.listBox1.Items[i] as Creator_Center_Isv_UC_NewItem;

                                    if (ISV_Result.Isv_Name == issvName)
                                    {
                                        Creator_Center_Isv_UC_NewItem Defalt_ISV = new Creator_Center_Isv_UC_NewItem();

                                        this.listBox1.Items.Remove(ISV_Result);
                                        this.listBox1.Items.Add(Defalt_ISV);
                                    }
                                }
                            }

                        }

                        TempCount = this.Real_TimeLB.Items.Count - 1;

                        for (int i = TempCount; i >= 0; i--)
                        {

                            if (this.Real_TimeLB.Items[i] is Creator_Center_Isv_UC_New)
                            {
                                var ISV_Result = this.Real_TimeLB.Items[i] as Creator_Center_Isv_UC_New;

                                if (ISV_Result.Isv_Name == issvName)
                                {
                                    this.Real_TimeLB.Items.Remove(ISV_Result);

                                    // The delete request is the two-byte prefix followed by the
                                    // UTF-8 JSON string of the name, and one request is sent for
                                    // each matching Real_TimeLB item.
                                    byte[] result = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<String>(issvName));
                                    Array.Resize(ref CMD_DelCreatorData, 2 + result.Length);
                                    Array.Copy(result, 0, CMD_DelCreatorData, 2, result.Length);
                                    C_Client.SendData(DataCenter.ComponentID, CMD_DelCreatorData);

                                }


                            }

                        }

                        // Only the first user-added entry (AppType 2) with this display name is
                        // dropped from the model, while default entries stay. The break also ends
                        // the loop right after the collection changes, before the enumerator would
                        // advance.
                        foreach (CreatorDataV2 item in this.NewCreatorData.List_CreatorData)
                        {
                            if (item.Display == issvName && item.AppType == 2)
                            {
                                this.NewCreatorData.List_CreatorData.Remove(item);

                                break;
                            }
                        }

                        for (int i = this.listBox0.Items.Count - 1; i >= 0; i--)
                        {
                            if (this.listBox0.Items[i] is Creator_Center_Isv_UC_New)
                            {
                                var ISV_Result = this.listBox0.Items[i] as Creator_Center_Isv_UC_New;
                                if (ISV_Result.Isv_Name == issvName)
                                {

                                    this.listBox0.Items.Remove(ISV_Result);
                                }
                            }
                        }
                    }

                    // When no entries remain, the control returns to the empty-state grid and
                    // turns deleting off.
                    if (this.Real_TimeLB.Items.Count == 0)
                    {
                        this.uxNullISV_Grid.Visibility = Visibility.Visible;
                        this.uxMainListGrid.Visibility = Visibility.Hidden;
                        this.uxDelItemCB.IsEnabled = false;
                    }

                }

            }
        }

        /// <summary>
        /// 使用者確認刪除後，進行刪除
        /// </summary>
        private void DelateISV_Win()
        {
            // Runs whenever the popup's visibility changes, but acts only once the popup is no
            // longer Visible and holds a Creator_Delate_Win whose UserStatus is true. The names to
            // delete are the checked entries of the delete dropdown. TempInt1 counts how many
            // priority slots hold any of them, and when it is zero the priority list is left
            // alone. The per-name removal then follows the same steps as smarkAutoDelateIsv.
            if (this.uxPopGrid.Visibility != Visibility.Visible && this.uxPopGrid.Children[0] is Creator_Delate_Win)
            {
                /*刪除選取的ISV*/
                Creator_Delate_Win M_Win = this.uxPopGrid.Children[0] as Creator_Delate_Win;

                if (M_Win.UserStatus == false)
                {
                    return;
                }

                int TempInt1 = 0;
                List<string> TempReset = new List<string>();
                foreach (Object item in this.uxDelate_LB.Items)
                {
                    if (item is Creator_Center_Isv_UC_New)
                    {
                        var Temp_item = item as Creator_Center_Isv_UC_New;
                        if (Temp_item.uxDelRadio.IsChecked == true)
                        {
                            TempReset.Add(Temp_item.Isv_Name);

                            foreach (Object listitem in this.listBox1.Items)
                            {
                                if (listitem is Creator_Center_Isv_UC_NewItem && (listitem as Creator_Center_Isv_UC_NewItem).Isv_Name == Temp_item.Isv_Name)
                                {
                                    TempInt1++;
                                }
                            }
                        }
                    }
                }

                if (M_Win.UserStatus)
                {
                    foreach (string issvName in TempReset)
                    {


                        int TempCount = 0;
                        if (TempInt1 > 0)
                        {
                            TempCount = this.listBox1.Items.Count - 1;

                            for (int i = TempCount; i >= 0; i--)
                            {

                                if (this.listBox1.Items[i] is Creator_Center_Isv_UC_NewItem)
                                {
                                    var ISV_Result = this.listBox1.Items[i] as Creator_Center_Isv_UC_NewItem;

                                    if (ISV_Result.Isv_Name == issvName)
                                    {
                                        Creator_Center_Isv_UC_NewItem Defalt_ISV = new Creator_Center_Isv_UC_NewItem();

                                        this.listBox1.Items.Remove(ISV_Result);
                                        this.listBox1.Items.Add(Defalt_ISV);
                                    }
                                }
                            }

                        }

                        TempCount = this.Real_TimeLB.Items.Count - 1;

                        for (int i = TempCount; i >= 0; i--)
                        {

                            if (this.Real_TimeLB.Items[i] is Creator_Center_Isv_UC_New)
                            {
                                var ISV_Result = this.Real_TimeLB.Items[i] as Creator_Center_Isv_UC_New;

                                if (ISV_Result.Isv_Name == issvName)
                                {
                                    this.Real_TimeLB.Items.Remove(ISV_Result);

                                    byte[] result = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<String>(issvName));
                                    Array.Resize(ref CMD_DelCreatorData, 2 + result.Length);
                                    Array.Copy(result, 0, CMD_DelCreatorData, 2, result.Length);
                                    C_Client.SendData(DataCenter.ComponentID, CMD_DelCreatorData);

                                }


                            }

                        }

                        foreach (CreatorDataV2 item in this.NewCreatorData.List_CreatorData)
                        {
                            if (item.Display == issvName && item.AppType == 2)
                            {
                                this.NewCreatorData.List_CreatorData.Remove(item);

                                break;
                            }
                        }

                        for (int i = this.listBox0.Items.Count - 1; i >= 0; i--)
                        {
                            if (this.listBox0.Items[i] is Creator_Center_Isv_UC_New)
                            {
                                var ISV_Result = this.listBox0.Items[i] as Creator_Center_Isv_UC_New;
                                if (ISV_Result.Isv_Name == issvName)
                                {

                                    this.listBox0.Items.Remove(ISV_Result);
                                }
                            }
                        }
                    }

                    if (this.Real_TimeLB.Items.Count == 0)
                    {
                        this.uxNullISV_Grid.Visibility = Visibility.Visible;
                        this.uxMainListGrid.Visibility = Visibility.Hidden;
                        this.uxDelItemCB.IsEnabled = false;
                    }
                }

            }
        }

        /// <summary>
        /// 接收使用者選擇
        /// </summary>
        /// <param name="sender"></param>
        public void UxPopGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The count is refreshed after every show or hide of the popup, whether or not
            // anything was deleted.
            this.DelateISV_Win();
            this.uxswListTB.Text = this.listBox0.Items.Count.ToString();
        }

        /// <summary>
        /// Detail dialog; when it becomes Hidden, UxCreatorDeatilWin_IsVisibleChanged saves the
        /// model.
        /// </summary>
        private Creator_Detail_Win uxCreatorDeatilWin;

        private void UxCreatorDeatilWin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.uxCreatorDeatilWin.Visibility== Visibility.Hidden)
            {
                this.SaveFile();
            }
        }

        private void UxDetalBtn_Click(object sender, RoutedEventArgs e)
        {
            

            // The active window becomes the dialog owner and position reference; SingleOrDefault
            // returns null when no window is active and throws when more than one is.
            this.uxCreatorDeatilWin.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            C_ScreenView.TransferWindowSize(this.uxCreatorDeatilWin, 3264, 1836);
            C_ScreenView.TransferWindowPostion(this.uxCreatorDeatilWin, Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Left,
                    Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).Top);

            // The clicked button's Tag carries the name that the dialog shows, and ShowDialog
            // blocks until the dialog closes.
            Button bt = sender as Button;
            this.uxCreatorDeatilWin.ShowISV(bt.Tag.ToString());
            this.uxCreatorDeatilWin.ShowDialog();


        }

        /// <summary>
        /// Moves the clicked card to the top of either the applied or the unapplied panel,
        /// depending on IsApply. It copies IsApply into CreatorData entries whose Display matches
        /// the card name, within the first GameCount entries, then resizes both panels and saves.
        /// </summary>
        private void UxApplyCB_Click1(object sender, RoutedEventArgs e)
        {
            // Walks from the CheckBox through its Grid parent to the CreatorUI card; the result is
            // null when the checkbox's parent is not a Grid.
            CreatorUI item = (sender as CheckBox).Parent as Grid != null ? (sender as CheckBox).Parent as Grid != null ? ((sender as CheckBox).Parent as Grid).Parent as CreatorUI : null : null;

            if (item.IsApply)
            {
                this.unGameList_SP.Items.Remove(item);
                this.GameList_SP.Items.Insert(0, item);
                
            }
            else
            {
                this.GameList_SP.Items.Remove(item);
                this.unGameList_SP.Items.Insert(0, item);
            }

            for (int i = 0; i < this.GameCount; i++)
            {
                if (this.CreatorData.List_ISVData[i].Display == item.Name_Game)
                {

                    this.CreatorData.List_ISVData[i].Enabled = item.IsApply;
                }

            }

            this.AutoChangeHigh();
            this.SaveFile();
        }

        /// <summary>
        /// 根據路徑載入Icon
        /// </summary>
        /// <param name="filePath">路徑</param>
        /// <returns></returns>
        public ImageSource ImageIcon(string filePath)
        {
                // A missing path yields null, and callers place that into an ImageBrush.
                if (!File.Exists(filePath))
                {
                    return null;
                }

                ImageSource result = null;

                System.Drawing.Icon indexIcon = null, splitIcons = null;
                Boolean Issmall = false;

                // The extension is lower-cased so that ".LNK" and ".EXE" reach the same cases.
                string fileExt = Path.GetExtension(filePath)?.ToLower();
                string realPath = filePath;

                switch (fileExt)
                {
                    case ".lnk": // 捷徑 .lnk
                        // The shortcut is resolved through the Windows Script Host COM object; if
                        // that fails, the link path itself is used, and an icon is read only when
                        // the resolved file exists.
                        try
                        {
                            IWshRuntimeLibrary.IWshShortcut shortcut =
                                (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(filePath);
                            realPath = shortcut.TargetPath;
                        }
                        catch
                        {
                            realPath = filePath;
                        }
                        if (File.Exists(realPath))
                        {
                            ExtractIcon(realPath, indexIcon, out splitIcons);
                        }
                        break;
                    case ".exe": // 執行檔 .exe
                        this.ExtractIcon_EX(realPath, out splitIcons);
                        break;
                    // Other file types get a jumbo image from the converter. When the converter
                    // reports a small icon, that image is replaced below by the file's associated
                    // icon; otherwise Issmall is set so that the converter's image is kept.
                    default:

                        PELRAVEL_Center.Converters.FileToIconConverter converter = new PELRAVEL_Center.Converters.FileToIconConverter();
                        result = converter.addToDic(realPath, PELRAVEL_Center.Converters.FileToIconConverter.IconSize.jumbo);

                        if(converter.IssmallSize == true)
                        {
                            splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                        } else
                        {
                            Issmall = true;
                        }
                        break;

                }

                // When no icon was extracted, splitIcons is still null and the conversion throws;
                // the catch then falls back to the original path's associated icon. For example, a
                // shortcut whose target no longer exists ends up with the link file's own
                // associated icon.
                if (Issmall == false)
                {
                    try
                    {
                        result = this.ChangeIconToImageSource(splitIcons);
                    }
                    catch
                    {
                        splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                        result = this.ChangeIconToImageSource(splitIcons);
                    }
                }

                return result;

        }

        /// <summary>
        /// 依作業系統取出Icon
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="splitIcons"></param>
        private void ExtractIcon_EX(string filePath, out System.Drawing.Icon splitIcons)
        {
            // Reads the icon through SystemIcon and hands it back unchanged.
            splitIcons = SystemIcon.GetIcon(filePath, true);
        }

        /// <summary>
        /// 取出檔案中第一個Icon並分割
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="indexIcon"></param>
        /// <param name="splitIcons"></param>
        private void ExtractIcon(string filePath,System.Drawing.Icon indexIcon,out System.Drawing.Icon splitIcons)
        {
            // Takes the icon at index 0 and passes it to SplitIcon. Any failure, such as a file
            // without icon resources, falls back to the file's associated icon. Assigning
            // indexIcon here does not reach the caller, because the parameter is passed by value.
            try
            {
                using (IconExtractor extractor = new IconExtractor(filePath))
                {
                    int num = extractor.IconCount;

                        for (int i = 0; i < num; i++)
                        {
                            if (extractor.GetIcon(i).Height * extractor.GetIcon(i).Width == 0)
                            {
                                continue;
                            }
                        }

                     indexIcon = extractor.GetIcon(0);

                }

                splitIcons = IconExtractor.SplitIcon(indexIcon);

            }
            catch
            {
                splitIcons = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
            }
        }

        /// <summary>
        /// Icon轉成BitmapSource，以利呈現(Icon轉BitmapSource會使Icon強制變更大小)
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        private ImageSource ChangeIconToImageSource(System.Drawing.Icon icon)
        {
            // Uses the icon's own size as the source rectangle, so the bitmap matches the icon's
            // pixel size; a null icon throws here, which ImageIcon catches.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// 執行設定檔儲存
        /// </summary>
        private void SaveFile()
        {
            // Each save starts a new thread that serializes NewCreatorData as it is at that
            // moment. The save threads run one after another on the shared command buffer.
            this.Thread_UI = new Thread(this.SaveFile_Thread);
            this.Thread_UI.Start();
        }


        /// <summary>
        /// Rebuilds every entry's AppIndex from the current eight priority slots. An entry gets the
        /// slot whose controllable item has its display name, or -1 if none; if a name sits in
        /// several slots, the highest slot wins. For example, slots holding A, B and six
        /// placeholders give A 0, B 1 and every other entry -1. The list must hold at least eight
        /// items of the slot type.
        /// </summary>
        public void SavePrivorty()
        {
            foreach (CreatorDataV2 item in this.NewCreatorData.List_CreatorData)
            {

                item.AppIndex = -1;
                for(int i=0; i<8; i++)
                {
                    Creator_Center_Isv_UC_NewItem BD = this.listBox1.Items[i] as Creator_Center_Isv_UC_NewItem;
                    if(BD.IsCanControl && BD.Isv_Name == item.Display)
                    {
                        item.AppIndex = i;
                    }
                }
            }

            this.SaveFile();
        }

        /// <summary>
        /// 設定檔儲存方式
        /// </summary>
        private void SaveFile_Thread()
        {

            lock (this.saveLock)
            {
                // The model is read on the save thread at the moment it runs. The buffer becomes
                // the prefix plus the JSON, so a 100-byte JSON gives a 102-byte array with the
                // payload in bytes 2 to 101.
                byte[] resultC = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<Online_CreatorDataV2>(this.NewCreatorData));
                Array.Resize(ref CMD_SetCreatorData, 2 + resultC.Length);
                Array.Copy(resultC, 0, CMD_SetCreatorData, 2, resultC.Length);
                C_Client.SendData(DataCenter.ComponentID, CMD_SetCreatorData);
            }
        }

        /// <summary>
        /// 執行資訊回報
        /// </summary>
        private void ReportFile()
        {
            // Sends CreatorData rather than NewCreatorData on its own thread, without the save
            // lock.
            this.Thread_Report = new Thread(this.ReportFile_Thrad);
            this.Thread_Report.Start();
        }

        /// <summary>
        /// 資訊回報方式
        /// </summary>
        private void ReportFile_Thrad()
        {
            // Same buffer layout as a save: the two-byte report code, followed by the UTF-8 JSON
            // of CreatorData.
            byte[] resultC1 = Encoding.UTF8.GetBytes(CS_CommonAPI.EX_JSON.JSONSerializer<CreatorDataList>(this.CreatorData));
            Array.Resize(ref this.CMD_ReportStatusISV, 2 + resultC1.Length);
            Array.Copy(resultC1, 0, this.CMD_ReportStatusISV, 2, resultC1.Length);
            C_Client.SendData(DataCenter.ComponentID, this.CMD_ReportStatusISV);
        }

        /// <summary>
        /// 依ISV數量改變高度
        /// </summary>
        private void AutoChangeHigh()
        {
            // Cards are laid out three to a row at 360 units per row, so the height is the row
            // count rounded up times 360. For example, 7 cards need 3 rows, giving 1080, and an
            // empty panel is set to height 0.
            double GameListCount = this.GameList_SP.Items.Count;
            int Hight_Count = 0;

            if (GameListCount > 0)
            {
                Hight_Count = (Convert.ToInt16(Math.Ceiling(GameListCount / 3)) * 360);
                this.GameList_SP.Height = Hight_Count;
            }
            else
            {
                this.GameList_SP.Height = 0;
            }

            GameListCount = this.unGameList_SP.Items.Count;
            Hight_Count = 0;

            if (GameListCount > 0)
            {
                Hight_Count = (Convert.ToInt16(Math.Ceiling(GameListCount / 3)) * 360);
                this.unGameList_SP.Height = Hight_Count;
            }
            else
            {
                this.unGameList_SP.Height = 0;
            }
        }

        /// <summary>
        /// 按下啟動Solw Players
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxApplyCB_Click(object sender, RoutedEventArgs e)
        {

            // A real click (non-null sender) also sends the flash message to MainUI and saves. The
            // null-sender path, used after loading, only syncs the grid, model flag and caption
            // with the checkbox.
            if (sender != null)
            {

                if(this.uxApplyCB.IsChecked == true)
                {
                    this.uxMainGrid.IsEnabled = true;
                    this.uxMainGrid.Opacity = 1;
                    DataCenter.Transfer_ToUI("MainUI", this.ShowOuterLineFlash);
                    this.NewCreatorData.Enabled = true;
                    this.uxApplyCB.Content = "Smart Priority Switch: Enable";
                }
                else
                {
                    this.uxMainGrid.IsEnabled = false;
                    // A disabled grid is dimmed by UI platform: 0.6 on platform 8, 0.8 on platform
                    // 10, and 0.3 on any other.
                    if (DataCenter.PlatformInfo.UI_Platform == 8u)
                    {
                        this.uxMainGrid.Opacity = 0.6;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10u)
                    {
                        this.uxMainGrid.Opacity = 0.8;
                    }
                    else
                    {
                        this.uxMainGrid.Opacity = 0.3;
                    }

                    DataCenter.Transfer_ToUI("MainUI", this.CloseOuterLineFlash);
                    this.NewCreatorData.Enabled = false;
                    this.uxApplyCB.Content = "Smart Priority Switch: Disable";
                }

                this.SaveFile();
            }
            else
            {


                if (this.uxApplyCB.IsChecked == true)
                {
                    this.uxMainGrid.IsEnabled = true;
                    this.uxMainGrid.Opacity = 1;
                    this.NewCreatorData.Enabled = true;
                    this.uxApplyCB.Content = "Smart Priority Switch: Enable";
                }
                else
                {
                    this.uxMainGrid.IsEnabled = false;
                    if (DataCenter.PlatformInfo.UI_Platform == 8u)
                    {
                        this.uxMainGrid.Opacity = 0.6;
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform == 10u)
                    {
                        this.uxMainGrid.Opacity = 0.8;
                    }
                    else
                    {
                        this.uxMainGrid.Opacity = 0.3;
                    }

                    this.NewCreatorData.Enabled = false;
                    this.uxApplyCB.Content = "Smart Priority Switch: Disable";
                }
                
            }
        }

        public void AddCreatorModeItem(string SafeFileName, string FileName)
        {
            //增加項目(加入第零層並確認檔案只能為application)
            if (!Path.GetExtension(FileName).Contains("exe"))
            {
                return;
            }
            ImageBrush imageb = new ImageBrush();
            imageb.ImageSource = this.ImageIcon(FileName);

            Creator_Center_Isv_UC_New BD_New = new Creator_Center_Isv_UC_New();
            BD_New.ChengeUI_Color(this.uc_isDark);
            string Name = "";
            string LNKPath = "";
            // For a shortcut, the display name comes from the target's file name with ".exe"
            // removed.
            if (Path.GetExtension(FileName).ToLower() == ".lnk")//捷徑檔需要額外解析
            {
                IWshRuntimeLibrary.IWshShortcut shortcut =
                    (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell().CreateShortcut(FileName);

                LNKPath = shortcut.TargetPath;
                if (Path.GetFileName(LNKPath).Contains(".exe"))
                {
                    Name = Path.GetFileName(LNKPath).Replace(".exe", ""); ;
                }
                else
                {
                    Name = Path.GetFileName(Name).Replace(".EXE", ""); ;
                }

            }
            else
            {
                // Replace removes every occurrence of the exact-case suffix, so "Tool.exe" becomes
                // "Tool".
                if (Path.GetFileName(SafeFileName).Contains(".exe"))
                {
                    Name = SafeFileName.Replace(".exe", ""); 
                }
                else
                {
                    Name = SafeFileName.Replace(".EXE", "");
                }

                LNKPath = FileName;

            }

                /*不加入重複元件*/
                Boolean AddIsv = true;
                // Duplicates are found by display name in Real_TimeLB, so a second executable with
                // the same file name counts as already added.
                foreach (Object item in this.Real_TimeLB.Items)
                {
                    if (item is Creator_Center_Isv_UC_New && (item as Creator_Center_Isv_UC_New).Isv_Name == Name)
                    {
                        AddIsv = false;
                        break;
                    }
                }

            if (AddIsv)
            {

                BD_New.Isv_Name = Name;
                BD_New.ICON_Path = imageb;
                this.listBox0.Items.Add(BD_New);

                Creator_Center_Isv_UC_New BD_New1 = new Creator_Center_Isv_UC_New();
                BD_New1.ChengeUI_Color(this.uc_isDark);
                BD_New1.Isv_Name = Name;
                BD_New1.ICON_Path = imageb;
                this.Real_TimeLB.Items.Add(BD_New1);

                // The new model entry is user-added (AppType 2), so it can be deleted later. It
                // starts outside the priority list (AppIndex -1), and its Icon stores the path
                // that ImageIcon reads on the next load.
                CreatorDataV2 newCreatorData = new CreatorDataV2();
                newCreatorData.AppIndex = -1;
                newCreatorData.AppType = 2;
                newCreatorData.Display = Name;
                newCreatorData.File = Name + ".exe";
                newCreatorData.Icon = LNKPath;
                newCreatorData.Installed = true;

                this.NewCreatorData.List_CreatorData.Add(newCreatorData);

                this.SaveFile();
            }
            else
            {
                /*有相同項目跳出訊息*/
                this.uxPopGrid.Children.Clear();

                Creator_Delate_Win M_Win = new Creator_Delate_Win(DataCenter.IsDark);
                string TempString = Name + " " + (string)this.TryFindResource("String_del_4");
                M_Win.uxMain1TB.Text = TempString;

                this.uxPopGrid.Children.Add(M_Win);
                this.uxPopGrid.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
            }

            // Both paths switch to the list view, including the duplicate case.
            this.uxNullISV_Grid.Visibility = Visibility.Hidden;
            this.uxMainListGrid.Visibility = Visibility.Visible;
            this.uxDelItemCB.IsEnabled = true;
            this.uxswListTB.Text = this.listBox0.Items.Count.ToString();

        }

        public void Button_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                /*檔案總管選擇檔案*/
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.Multiselect = false;
                // DereferenceLinks makes the dialog return a shortcut's target path rather than
                // the .lnk file, and any exception while choosing or adding is swallowed.
                openFileDialog.DereferenceLinks = true;
                openFileDialog.Filter = "Executable Files (*.exe)|*.exe";

                if (openFileDialog.ShowDialog() == true)
                {
                    if (string.IsNullOrWhiteSpace(openFileDialog.SafeFileName))
                    {
                        return;
                    }


                   this.AddCreatorModeItem(openFileDialog.SafeFileName, openFileDialog.FileName);
                }

            }
            catch (Exception)
            {

            }
        }

        private WrapPanel ic;
        private string isvName = string.Empty;

        /// <summary>
        /// A XAML Loaded event stores the panel in ic but returns before UI_Ini has finished;
        /// UI_Ini later calls with a null sender and the stored panel. A panel that already has
        /// children is left alone, so repeated Loaded events add nothing. Only default entries
        /// (AppType 1) get an InfoItem, and isvName, kept across calls, skips a name equal to the
        /// one added just before. For example, A, A, B adds A and B, while A, B, A adds three
        /// items.
        /// </summary>
        private void GameList_SP_Loaded(object sender, RoutedEventArgs e)
        {

            if(sender != null)
            {
                this.ic = sender as WrapPanel;
                if(this.init == false)
                {
                    return;
                }
            }else if(this.ic == null)
            {
                return;
            }

            if(this.ic.Children.Count>0)
            {
                return;
            }

            int count = this.NewCreatorData.List_CreatorData.Count();

            for (int i = 0; i < count; i++)
            {
                InfoItem TempCS = new InfoItem();

                if(this.NewCreatorData.List_CreatorData[i].AppType == 1)
                {
                    TempCS.Isv_Name = this.NewCreatorData.List_CreatorData[i].Display;

                    if (TempCS.Isv_Name != this.isvName)
                    {
                        this.isvName = TempCS.Isv_Name;
                        this.ic.Children.Add(TempCS);
                    }
                }
            }

            

        }

        private void NewCreator_SP_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// 確認選取項目數量
        /// </summary>
        /// <returns></returns>
        public int delateIsv(String isvName, ref Boolean canDelate)
        {
            this.DelCount = 0;
            int Result = 0;
            /*確認是否可以刪除*/
            List<string> TempReset = new List<string>();
            foreach (Object item in this.Real_TimeLB.Items)
            {
                if (item is Creator_Center_Isv_UC_New)
                {
                    var Temp_item = item as Creator_Center_Isv_UC_New;
                    if (Temp_item.IsDefaultISV == false && Temp_item.Isv_Name == isvName)
                    {
                        canDelate = true;

                        TempReset.Add(Temp_item.Isv_Name);
                        foreach (Object listitem in this.listBox1.Items)
                        {

                            if (listitem is Creator_Center_Isv_UC_NewItem && (listitem as Creator_Center_Isv_UC_NewItem).Isv_Name == Temp_item.Isv_Name)
                            {
                                Result++;
                            }


                        }
                    }
                }
            }

            return Result;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            /*確認選取項目數量*/


            int TempInt1 = 0;
            List<string> TempReset = new List<string>();
            // TempReset gathers the checked names in dropdown order, and TempInt1 counts how many
            // priority slots hold any of them.
            foreach (Object item in this.uxDelate_LB.Items)
            {
                if (item is Creator_Center_Isv_UC_New)
                {
                    var Temp_item = item as Creator_Center_Isv_UC_New;
                    if (Temp_item.uxDelRadio.IsChecked == true)
                    {
                        TempReset.Add(Temp_item.Isv_Name);
                        foreach (Object listitem in this.listBox1.Items)
                        {

                            if (listitem is Creator_Center_Isv_UC_NewItem && (listitem as Creator_Center_Isv_UC_NewItem).Isv_Name == Temp_item.Isv_Name)
                            {
                                TempInt1++;
                            }


                        }
                    }
                }
            }

            this.uxDelItemCB.IsDropDownOpen = false;

            /*刪除確認*/
            this.uxPopGrid.Children.Clear();

            Creator_Delate_Win M_Win = new Creator_Delate_Win(DataCenter.IsDark);

            this.uxPopGrid.Children.Add(M_Win);
            this.uxPopGrid.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);

            //確認選取項目



            if (this.DelCount == 1)
            {
                if (TempInt1 == 1)
                {
                    M_Win.M_messageBoxStatus = Creator_Delate_Win.MessageBoxStatus.Delete;
                    string TempString = (string)this.TryFindResource("String_del_1");
                    M_Win.uxMain1TB.Text = TempReset[0] + " " + TempString;

                    TempString = (string)this.TryFindResource("String_del_2");
                    M_Win.uxMain2TB.Text = TempString;
                    M_Win.uxMain2TB.Visibility = Visibility.Visible;
                    //判斷是否為Solw Players所使用之ISV
                }
                else
                {

                    M_Win.M_messageBoxStatus = Creator_Delate_Win.MessageBoxStatus.Delete;
                    string TempString = TempReset[0] + " " + (string)this.TryFindResource("String_del_1");
                    M_Win.uxMain1TB.Text = TempString;
                }
            }
            else
            {

                if (TempInt1 > 0)
                {
                    M_Win.M_messageBoxStatus = Creator_Delate_Win.MessageBoxStatus.Delete;
                    string TempStr1 = (string)this.TryFindResource("String_del_1");
                    M_Win.uxMain1TB.Text = this.DelCount.ToString() + " " + TempStr1;

                    TempStr1 = (string)this.TryFindResource("String_del_2");
                    M_Win.uxMain2TB.Text = TempStr1;
                    M_Win.uxMain2TB.Visibility = Visibility.Visible;
                    //判斷是否為Solw Players所使用之ISV
                }
                else
                {
                    M_Win.M_messageBoxStatus = Creator_Delate_Win.MessageBoxStatus.Delete;
                    string TempStr1 = TempReset[0] + " " + (string)this.TryFindResource("String_del_1");
                    M_Win.uxMain1TB.Text = TempStr1;
                }
            }

            this.uxswListTB.Text = this.listBox0.Items.Count.ToString();
        }

        private void Bd_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void UxRadio13_Copy_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 刪除ISV選單初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The dropdown list is rebuilt from Real_TimeLB each time it loads, so it reflects
            // adds and deletes made since. Only user-added entries get the delete flag and the
            // checked and unchecked handlers that keep DelCount.
            this.uxDelate_LB = sender as ListBox;
            this.uxDelate_LB.Items.Clear();
            C_ScreenView.TransferWindowSize(null, 645, 145);

            foreach (Object item in this.Real_TimeLB.Items)
            {
                if (item is Creator_Center_Isv_UC_New)
                {
                    var Temp_item = item as Creator_Center_Isv_UC_New;

                    Creator_Center_Isv_UC_New BD_New = new Creator_Center_Isv_UC_New();
                    BD_New.Isv_Name = Temp_item.Isv_Name;
                    BD_New.ICON_Path = Temp_item.ICON_Path;

                    if (Temp_item.IsDefaultISV)
                    {
                        BD_New.IsUserPrioirty = true;
                        BD_New.uxDefaultImg.Visibility = Visibility.Collapsed;//"預設順位"，刪除僅供使用者使用
                    }
                    else
                    {
                        BD_New.IsDelPrioirty = true;
                        BD_New.uxDelRadio.Unchecked += this.UxDelRadio_Unchecked;
                        BD_New.uxDelRadio.Checked += this.UxDelRadio_Checked;
                    }

                    this.uxDelate_LB.Items.Add(BD_New);
                }
            }

            // Recolours the new copies with the current theme flag.
            foreach (Creator_Center_Isv_UC_New item in this.uxDelate_LB.Items)
            {
                item.ChengeUI_Color(this.uc_isDark);
            }
        }

        /// <summary>
        /// ISV面板選取後刪除數量增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxDelRadio_Checked(object sender, RoutedEventArgs e)
        {
            // The caption is the String_Select resource followed by the count and ")"; with two
            // entries checked, it reads that text followed by "2)".
            string Tempstr = (string)this.TryFindResource("String_Select");
            this.DelCount = this.DelCount + 1;
            this.delBtn.IsEnabled = true;
            this.delBtn.Content = Tempstr + this.DelCount.ToString() + ")";
        }

        /// <summary>
        /// ISV面板反選後刪除數量減少
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxDelRadio_Unchecked(object sender, RoutedEventArgs e)
        {
            string Tempstr = (string)this.TryFindResource("String_Select");
            this.DelCount = this.DelCount - 1;
            this.delBtn.Content = Tempstr + this.DelCount.ToString() + ")";

            // At zero, the button is disabled and its caption cleared, matching the state
            // Button_Loaded sets.
            if (this.DelCount == 0)
            {
                this.delBtn.IsEnabled = false;
                this.delBtn.Content = "";
            }
        }

        private void UxDelRadio_Click(object sender, RoutedEventArgs e)
        {
            // Adds one per click without looking at the checked state.
            string Tempstr = (string)this.TryFindResource("String_Select");
            this.DelCount = this.DelCount + 1;
            this.delBtn.Content = Tempstr + this.DelCount.ToString() + ")";
        }

        /// <summary>
        /// 關閉ISV面板階層往下放到ListBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // uxListLB is hidden while the delete dropdown is open and shown again when it closes.
            this.uxListLB.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 開啟ISV面板階層往上放到Button前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            this.uxListLB.Visibility = Visibility.Hidden;
        }
        

        /// <summary>
        /// Button Loaded = 初始化刪除ISV按鈕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load of the delete button, so reopening the dropdown starts again from
            // zero selections.
            this.DelCount = 0;
            this.delBtn = sender as Button;
            this.delBtn.Content = "";
            this.delBtn.IsEnabled = false;
        }

        /// <summary>
        /// 進入一般模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxUser_Click(object sender, RoutedEventArgs e)
        {
            // Mode numbers match the load-time switch: 1 for uxUser, 2 for uxReady and 3 for UxAI.
            this.NewCreatorData.Mode = 1;
            this.SaveFile();
        }

        /// <summary>
        /// 進入小遊戲模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxReady_Click(object sender, RoutedEventArgs e)
        {
            this.NewCreatorData.Mode = 2;
            this.SaveFile();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Discards the current lists and rebuilds them from a fresh reload reply.
            this.ReLoadISV();
        }

        /// <summary>
        /// 進入AI模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UxAi_Click(object sender, RoutedEventArgs e)
        {
            this.NewCreatorData.Mode = 3;
            this.SaveFile();
        }

        //進行語言變更
        /*提示訊息修正*/
        /// <summary>
        ///提示訊息變更，用於語言修正
        /// </summary>
        public void ChangeLanguageText()
        {
            // Acts only when the first child of uxPopGridNext is a Creator_Delate_Win. The second
            // line is wrapped in the current language's two resource strings around whatever it
            // holds, so each call wraps it again. For example, text X becomes R1 X R2, and a
            // second call gives R1 R1 X R2 R2.
            if (this.uxPopGridNext.Children[0] is Creator_Delate_Win)
            {
                Creator_Delate_Win BD = this.uxPopGridNext.Children[0] as Creator_Delate_Win;

                //函式"語系轉換"
                BD.uxMain1TB.Text = (string)this.TryFindResource("StringPriorityFull");
                var tempDialogData = BD.uxMain2TB.Text;
                string TempStr1 = (string)this.TryFindResource("StringCreatorRemove1") + tempDialogData + (string)this.TryFindResource("StringCreatorRemove2");
                BD.uxMain2TB.Text = TempStr1;
            }
        }

        

    }

}
