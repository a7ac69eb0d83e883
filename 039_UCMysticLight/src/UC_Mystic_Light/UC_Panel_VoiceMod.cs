/*
 * Drives a WPF panel that pairs a voice-changer client with LED style settings: it lists the
 * client's voices, lets the user pick a voice, a style and a colour, and then saves and applies
 * that choice. RunOnce must run before anything else. It fills the style and swatch lists, sets
 * the default swatch colours, and on a background task creates the PELRAVELxVoiceMod client,
 * subscribes to its events and calls Connect. RefreshUIInfo then rebuilds the menus from those
 * lists. Client events are queued onto the dispatcher and routed through UpdateUI, which runs a
 * chain of steps: version check, registerClient, getVoices, then one getBitmap per voice.
 * Selection is shared through CurrentVoicemod, the "Selected" tag on each image's border and
 * CurrentAllSyncStyleIndex, which is looked up per voice in the profile.
 */
using PELRAVEL_VoiceModLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Media;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_VoiceMod.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_VoiceMod : UserControl
    {
        /// <summary>
        /// Each member's position is its ComboBox_Style index and the StyleSelectIndex kept in the
        /// profile, because RunOnce adds the names to listAllSyncStyles in this order. Reordering
        /// members changes which style stored indexes point to.
        /// </summary>
        private enum AllSyncStyle
        {
            /// <summary>
            /// The explicit 0 makes each member's value equal its index in listAllSyncStyles: Off
            /// is 0, Rainbow is 1, and so on up to NoAnimation at 9.
            /// </summary>
            Off = 0,
            Rainbow,
            ColorShift,
            Lapped,
            Sequence,
            MusicMovie,
            Marquee,
            Breathing,
            Flashing,
            NoAnimation,
        }
        /// <summary>
        /// Guards RunOnce so the lists are filled and the client is created only on the first call.
        /// RunOnce clears it on every call, including later ones.
        /// </summary>
        private bool bRunOnce = true;

        /// <summary>
        /// 若是false則ComboBox事件不處理，目前作用為執行時不跑一次所有選單事件，由RefreshUIInfo統一做初始化設定
        /// </summary>
        public bool bInit;
        /// <summary>
        /// Style names in AllSyncStyle order. They are used as resource-key suffixes ("StringStyle"
        /// + name) in RefreshUIInfo and as switch labels in ComboBox_Style_SelectionChanged.
        /// </summary>
        public List<string> listAllSyncStyles = new List<string>();

        /// <summary>
        /// Index into listAllSyncStyles for the current voice. It comes from the profile when a
        /// voice is selected (default 1, Rainbow, when the voice has no entry) or from
        /// ComboBox_Style when the user picks a style.
        /// </summary>
        public int CurrentAllSyncStyleIndex;
        /// <summary>
        /// Index of the highlighted favourite swatch in listFavoriteColors and Array_ColorBlock, or
        /// -1 when none is highlighted. ColorChangeCallBack writes palette colours into a swatch
        /// only while this is 0 or more.
        /// </summary>
        public int CurrentFavoriteColorsIndex = -1;

        /// <summary>
        /// The eight swatch shapes, in the order FavoriteColor0 to FavoriteColor7. Position i here
        /// matches Array_ColorBlock[i].
        /// </summary>
        public List<System.Windows.Shapes.Path> listFavoriteColors = new List<System.Windows.Shapes.Path>();

        /// <summary>
        /// Eight RGB triples, one per favourite swatch, indexed like listFavoriteColors. RunOnce
        /// allocates it, RefreshUIInfo overwrites it from the registry, and Button_Apply_Click
        /// writes it back as a comma-separated string.
        /// </summary>
        private byte[][] Array_ColorBlock;

        /// <summary>
        /// Position in list_VoicemodImage of the selected voice. It is an index into the list as
        /// currently sorted, so any re-sort must re-find it, as ComboBox_Sort_SelectionChanged
        /// does.
        /// </summary>
        public int CurrentVoicemod;
        /// <summary>
        /// One image control per enabled voice. lblName holds the voice id and lblNameShow holds
        /// the display name. The list order is the sort order shown in StackPanelVoicemods.
        /// </summary>
        public List<UserControl_VoiceModImage> list_VoicemodImage = new List<UserControl_VoiceModImage>();
        public List<string> listSortRule = new List<string>();

        /// <summary>
        /// Signature used to queue the object overload of UpdateUI onto the dispatcher with a
        /// routing string and the client's payload.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegate(string _UpdateType, voiceModRootObj _data);

        /// <summary>
        /// Signature used to queue the string overload of UpdateUI onto the dispatcher.
        /// </summary>
        private delegate void UpdateUIDispatcherDelegateString(string _UpdateType, string _data);

        private int delayConnect = 3000;

        /// <summary>
        /// Set once the client reports a connection at or above the minimum version, and cleared on
        /// disconnect or error. ReScanVoicemods reconnects while this or initialRegisted is false.
        /// </summary>
        private bool initialConnected = false;
        /// <summary>
        /// Set once registerClient answers with status code "200". ReScanVoicemods reconnects while
        /// this is false instead of only calling getVoices.
        /// </summary>
        private bool initialRegisted = false;
        private bool initialGetVoicemods = false;
        /// <summary>
        /// Last known on/off state of the voice changer, kept in step by the toggle and
        /// enabled/disabled events. It starts true, so TurnOnVoicemod sends nothing until an event
        /// reports the changer as off.
        /// </summary>
        private bool bVoicemodOnOff = true;
        /// <summary>
        /// While true, ComboBox_Style_SelectionChanged keeps CurrentAllSyncStyleIndex as loaded
        /// from the profile instead of reading it back from the combo box.
        /// </summary>
        private bool bLoadbyProfile = false;

        /// <summary>
        /// Client created on a background task in RunOnce. Calls made before that task assigns it
        /// would find it null.
        /// </summary>
        private PELRAVELxVoiceMod msiVoicemod;

        public List<string> initialBitmap = new List<string>();

        //UI Function
        public bool IsTextChangeEvent;

        /// <summary>
        /// Walks up the visual tree from the parent of child and returns the first ancestor of type
        /// T. Because the search starts at the parent, a child that is itself a T is skipped, which
        /// lets the scroll handler find the ScrollViewer outside the one that raised the event.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            while (parentObject != null && !(parentObject is T))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }
            return parentObject as T; // This will return null if no parent of the specific type is found
        }

        /// <summary>
        /// DynamicCaret
        /// </summary>
        private bool GetTextBoxFocus;

        /// <summary>
        /// Caret rectangle and the text box's offset in its parent grid. MoveCustomCaret combines
        /// the two to place Border_Caret.
        /// </summary>
        private Rect Rect_Caret;
        private Point Point_Caret;

        #region Voicemod Event

        #region Connect && Register Event

        //Disconnect
        private void voicemodConnectStatus_Event(object sender, bool e)
        {
            // Only a false status is acted on. A true status is ignored here because the
            // "Connected" update event carries the version needed to accept the connection.
            if (e.Equals(false))
            {
                // BeginInvoke queues the update onto the control's dispatcher, so the UI state
                // changes run on the UI thread whichever thread raised the event.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegateString(UpdateUI), "DisconnectUIUpdate", "");
            }
        }

        //Connect && Register
        private void voicemodUpdate_Event(object sender, voiceModRootObj e)
        {
            // Maps the client's actionType to a routing string for UpdateUI. Some actions share a
            // route: both enabled and disabled events go to "voiceChangerEventUIUpdate", and both
            // getCurrentVoice and voiceChangedEvent go to "getCurrentVoiceUIUpdate". Unlisted
            // actions are dropped.
            switch (e.actionType)
            {
                case "Connected":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "Connected", e);
                    break;

                case "registerClient":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "registerClient", e);
                    break;

                case "toggleVoiceChanger":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "toggleVoiceChangerUIUpdate", e);
                    break;

                case "voiceChangerEnabledEvent":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "voiceChangerEventUIUpdate", e);
                    break;

                case "voiceChangerDisabledEvent":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "voiceChangerEventUIUpdate", e);
                    break;

                case "getVoices":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "getVoicesUIUpdate", e);
                    break;

                case "getBitmap":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "getBitmapUIUpdate", e);
                    break;

                case "getCurrentVoice":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "getCurrentVoiceUIUpdate", e);
                    break;

                case "voiceChangedEvent":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "getCurrentVoiceUIUpdate", e);
                    break;

                case "voiceLoadedEvent":
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateUI), "voiceLoadedEventUIUpdate", e);
                    break;
            }
        }

        //Error
        private void voicemodError_Event(object sender, string e)
        {
            // Any error reported by the client is handled like a disconnect, clearing
            // initialConnected so the next refresh reconnects.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegateString(UpdateUI), "DisconnectUIUpdate", "");
        }

        private void voicemodDebugInOutput_Event(object sender, string e)
        {
            // The sender is a routing string here, not an object. Only the two listed strings are
            // forwarded, each under the same name.
            if ((sender as string) == "InputUIUpdate")
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegateString(UpdateUI), "InputUIUpdate", e);
            }
            else if ((sender as string) == "OutputUIUpdate")
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegateString(UpdateUI), "OutputUIUpdate", e);
            }
        }

        #endregion Connect && Register Event

        /// <summary>
        /// Runs on the UI thread and advances the connect chain. "Connected" sends registerClient,
        /// "registerClient" sends getVoices, "getVoicesUIUpdate" builds the voice list and sends
        /// getBitmap per voice, and the remaining cases keep the selection and on/off state in
        /// step. Each case casts _data to the subtype the client sent for that action.
        /// </summary>
        private void UpdateUI(string _updateType, voiceModRootObj _data)
        {
            switch (_updateType)
            {
                //Voicemod Loader
                case "Connected":
                    // Casting through object succeeds only when the client raised that derived
                    // type. Any other type throws InvalidCastException, and a null payload stays
                    // null for the check below.
                    voiceModConnectionObj _connected = (voiceModConnectionObj)(object)_data;
                    // Version.Parse needs two to four numeric parts, so a malformed appVersion
                    // throws FormatException from this handler. An older client, or one with no
                    // version, is treated as a disconnect.
                    if (_connected != null && _connected.appVersion != null && Version.Parse(_connected.appVersion) >= Version.Parse("2.21.0.43"))
                    {
                        UpdateUI("ConnectUIUpdate", "");

                        initialConnected = true;
                        // Registering is the next step of the chain. Its reply comes back through
                        // voicemodUpdate_Event as "registerClient".
                        msiVoicemod.registerClient("YOUR_VOICEMOD_CLIENT_KEY");
                    }
                    else
                    {
                        UpdateUI("DisconnectUIUpdate", "");
                        initialConnected = false;
                    }
                    break;

                case "registerClient":
                    voiceModregisterClientObj _registerClient = (voiceModregisterClientObj)(object)_data;
                    // The status code is compared as a string, so only the exact text "200" counts
                    // as success.
                    if (_registerClient.payload.status.code == "200")
                    {
                        UpdateUI("registerClientUIUpdate", "");
                        initialRegisted = true;
                        // The reply arrives as "getVoices" and is handled by the
                        // "getVoicesUIUpdate" case below.
                        msiVoicemod.getVoices();
                    }
                    else
                    {
                        UpdateUI("DisconnectUIUpdate", "");
                        initialRegisted = false;
                    }
                    break;

                case "toggleVoiceChangerUIUpdate":
                    toggleVoiceChangerRootObj _data_toggleVoiceChanger = (toggleVoiceChangerRootObj)(object)_data;
                    // The match ignores case and finds the name anywhere in actionType.
                    // actionObject.value then sets bVoicemodOnOff directly.
                    if (_data_toggleVoiceChanger.actionType.IndexOf("toggleVoiceChanger", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        if (_data_toggleVoiceChanger.actionObject.value == true)
                            bVoicemodOnOff = true;
                        else
                            bVoicemodOnOff = false;
                    }
                    break;

                case "voiceChangerEventUIUpdate":
                    //enabled
                    if (_data.actionType.IndexOf("voiceChangerEnabledEvent", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // An enabled or disabled event only updates the stored state. No control
                        // is redrawn here.
                        bVoicemodOnOff = true;
                    }
                    else if (_data.actionType.IndexOf("voiceChangerDisabledEvent", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        bVoicemodOnOff = false;
                    }
                    break;

                // Rebuilds the list from scratch each time, so repeated getVoices replies never
                // duplicate items. Voices whose enabled flag is false are left out.
                case "getVoicesUIUpdate":
                    //Remove voicemod label if not enabled
                    getVoicesRootObj _getvoice = (getVoicesRootObj)(object)_data;
                    if (_getvoice != null)
                    {
                        //Clear List
                        list_VoicemodImage.Clear();

                        //Add List
                        foreach (VoicesObj _vObj in _getvoice.actionObject.voices)
                        {
                            if (_vObj.enabled == true)
                            {
                                // A fresh control per voice. Its image stays empty until the
                                // matching getBitmap reply fills bg.
                                UserControl_VoiceModImage uc = new UserControl_VoiceModImage("test");
                                uc.SetSelected(false);
                                uc.lblName.Text = _vObj.id;
                                uc.lblNameShow.Text = _vObj.friendlyName;
                                uc.Favorited = _vObj.favorited;
                                uc.isCustom = _vObj.isCustom;
                                uc.isNew = _vObj.isNew;

                                // The same three handlers are attached in ResortClean when it
                                // rebuilds the pinned item. Both places must change together.
                                uc.MouseLeftButtonUp += UC_VoicemodImage_MouseLeftButtonUp;
                                uc.MouseEnter += UC_VoicemodImage_MouseEnter;
                                uc.MouseLeave += UC_VoicemodImage_MouseLeave;

                                list_VoicemodImage.Add(uc);
                            }
                        }
                        //將內建NoFX放在第一個
                        ResortClean();

                        //清除Bitmap請求列表
                        initialBitmap = new List<string>();

                        //Clear Panel
                        StackPanelVoicemods.Children.Clear();

                        //Add Panel
                        for (int i = 0; i < list_VoicemodImage.Count; i++)
                        {
                            // Adds items in raw id order with the pinned item first.
                            // ComboBox_Sort_SelectionChanged at the end of this case re-sorts and
                            // rebuilds the panel anyway.
                            StackPanelVoicemods.Children.Add(list_VoicemodImage[i]);
                        }

                        //強制用當前的更新選取的Voicemod項目
                        if (list_VoicemodImage != null && list_VoicemodImage.Count > 0)
                        {
                            // Highlights the voice the client reports as current and loads that
                            // voice's stored style. If no id matches, nothing is highlighted and
                            // CurrentVoicemod keeps its old value.
                            foreach (UserControl_VoiceModImage _image in list_VoicemodImage)
                            {
                                if (_image.lblName.Text == _getvoice.actionObject.currentVoice)
                                {
                                    // FindIndex finds the same item as _image, giving its position
                                    // in the list as it stands now, before the later re-sort.
                                    CurrentVoicemod = list_VoicemodImage.FindIndex(x => x.lblName.Text == (_getvoice.actionObject.currentVoice));

                                    _image.SetSelected(true);
                                    try
                                    {
                                        //同步CurrentAllSyncStyleIndex語音包記憶項目
                                        bLoadbyProfile = true;
                                        // The inner try leaves index at -1 when the profile chain
                                        // is missing, so a voice with no profile, or a missing
                                        // profile, falls back to style 1 below.
                                        int index = -1;
                                        try
                                        {
                                            index = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(list_VoicemodImage[CurrentVoicemod].lblName.Text));
                                        }
                                        catch
                                        {
                                        }
                                        if (index < 0)
                                        {
                                            // For example, a voice seen for the first time gets
                                            // Rainbow (index 1) rather than Off.
                                            CurrentAllSyncStyleIndex = 1;
                                        }
                                        else
                                        {
                                            CurrentAllSyncStyleIndex = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData[index].StyleSelectIndex;
                                        }
                                        // Setting SelectedIndex fires SelectionChanged only if the
                                        // value changes. The explicit call below makes sure the
                                        // palette and colours refresh even when the index is
                                        // unchanged, and bLoadbyProfile keeps both runs on the
                                        // profile's index.
                                        ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                                        ComboBox_Style_SelectionChanged(null, null);
                                        bLoadbyProfile = false;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        //Request Bitmap
                        for (int i = 0; i < list_VoicemodImage.Count; i++)
                        {
                            try
                            {
                                // One request per listed voice. Replies come back separately as
                                // "getBitmapUIUpdate", and a failure for one voice does not stop
                                // requests for the rest.
                                msiVoicemod.getBitmap(list_VoicemodImage[i].lblName.Text.ToString());
                            }
                            catch
                            {
                            }
                        }

                        // Applies the current sort, pins the clean voice first, re-finds
                        // CurrentVoicemod by its "Selected" tag, rebuilds the panel and reapplies
                        // the text filter.
                        ComboBox_Sort_SelectionChanged(null, null);
                    }

                    // Set even when the payload was null.
                    initialGetVoicemods = true;
                    break;

                case "getBitmapUIUpdate":
                    // Matches the reply to a voice by id and decodes the base64 image into that
                    // item's background. Only the first item with that id is updated.
                    getBitmapRootObj _getbitmap = (getBitmapRootObj)(object)_data;
                    try
                    {
                        for (int i = 0; i < list_VoicemodImage.Count; i++)
                        {
                            if (_getbitmap.actionObject.voiceID == list_VoicemodImage[i].lblName.Text)
                            {
                                BitmapImage logo = new BitmapImage();
                                logo.BeginInit();
                                // Invalid base64 throws FormatException, which the surrounding
                                // catch swallows, so that voice keeps an empty image.
                                logo.StreamSource = new MemoryStream(Convert.FromBase64String(_getbitmap.actionObject.result.transparent));
                                logo.EndInit();

                                list_VoicemodImage[i].bg.Source = logo;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    break;

                case "getCurrentVoiceUIUpdate":
                    getCurrentVoiceRootObj _getCurrentVoice = (getCurrentVoiceRootObj)(object)_data;
                    // Logs every current-voice report, including ones raised by voiceChangedEvent.
                    MainData.LogMessage.WriteErrLog(_getCurrentVoice.actionObject.voiceID + " by Voicemod UI");
                    if (list_VoicemodImage != null && list_VoicemodImage.Count > 0)
                    {
                        foreach (UserControl_VoiceModImage _image in list_VoicemodImage)
                        {
                            // Every item is cleared first so exactly one, the reported voice, ends
                            // up highlighted. If the id is unknown, none is.
                            _image.SetSelected(false);
                            if (_image.lblName.Text == _getCurrentVoice.actionObject.voiceID)
                            {
                                // Same profile lookup as in getVoicesUIUpdate: style 1 when the
                                // voice has no profile entry, otherwise its stored
                                // StyleSelectIndex, pushed through ComboBox_Style_SelectionChanged
                                // with bLoadbyProfile set.
                                CurrentVoicemod = list_VoicemodImage.FindIndex(x => x.lblName.Text == (_getCurrentVoice.actionObject.voiceID));
                                _image.SetSelected(true);
                                try
                                {
                                    //同步CurrentAllSyncStyleIndex語音包記憶項目
                                    bLoadbyProfile = true;
                                    int index = -1;
                                    try
                                    {
                                        index = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(list_VoicemodImage[CurrentVoicemod].lblName.Text));
                                    }
                                    catch
                                    {
                                    }
                                    if (index < 0)
                                    {
                                        CurrentAllSyncStyleIndex = 1;
                                    }
                                    else
                                    {
                                        CurrentAllSyncStyleIndex = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData[index].StyleSelectIndex;
                                    }
                                    ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                                    ComboBox_Style_SelectionChanged(null, null);
                                    bLoadbyProfile = false;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    break;

                case "voiceLoadedEventUIUpdate":
                    // voiceLoadedEvent carries the same payload shape as a current-voice reply, so
                    // it is cast to getCurrentVoiceRootObj.
                    getCurrentVoiceRootObj _voiceLoadedEvent = (getCurrentVoiceRootObj)(object)_data;
                    if (list_VoicemodImage != null && list_VoicemodImage.Count > 0)
                    {
                        foreach (UserControl_VoiceModImage _image in list_VoicemodImage)
                        {
                            // Handled the same way as getCurrentVoiceUIUpdate, but without the log
                            // line.
                            _image.SetSelected(false);
                            if (_image.lblName.Text == _voiceLoadedEvent.actionObject.voiceID)
                            {
                                CurrentVoicemod = list_VoicemodImage.FindIndex(x => x.lblName.Text == (_voiceLoadedEvent.actionObject.voiceID));
                                _image.SetSelected(true);
                                try
                                {
                                    //同步CurrentAllSyncStyleIndex語音包記憶項目
                                    bLoadbyProfile = true;
                                    int index = -1;
                                    try
                                    {
                                        index = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(list_VoicemodImage[CurrentVoicemod].lblName.Text));
                                    }
                                    catch
                                    {
                                    }
                                    if (index < 0)
                                    {
                                        CurrentAllSyncStyleIndex = 1;
                                    }
                                    else
                                    {
                                        CurrentAllSyncStyleIndex = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData[index].StyleSelectIndex;
                                    }
                                    ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                                    ComboBox_Style_SelectionChanged(null, null);
                                    bLoadbyProfile = false;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// String-payload route. A "DisconnectUIUpdate" clears initialConnected, so the next
        /// ReScanVoicemods calls Connect again instead of only getVoices.
        /// </summary>
        private void UpdateUI(string _updateType, string _data)
        {
            switch (_updateType)
            {
                case "DisconnectUIUpdate":
                    initialConnected = false;
                    break;
            }
        }

        #endregion Voicemod Event

        public UC_Panel_VoiceMod()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the per-instance lists, default swatch colours and palette callback, then starts
        /// the client connection on a background task. RefreshUIInfo relies on listFavoriteColors,
        /// listAllSyncStyles and Array_ColorBlock filled here, so this must be called first.
        /// </summary>
        public void RunOnce()
        {
            // Only the first call does work. Later calls only clear bRunOnce again.
            if (bRunOnce == true)
            {
                listFavoriteColors.Add(FavoriteColor0);
                listFavoriteColors.Add(FavoriteColor1);
                listFavoriteColors.Add(FavoriteColor2);
                listFavoriteColors.Add(FavoriteColor3);
                listFavoriteColors.Add(FavoriteColor4);
                listFavoriteColors.Add(FavoriteColor5);
                listFavoriteColors.Add(FavoriteColor6);
                listFavoriteColors.Add(FavoriteColor7);

                // Names are added in enum order so list index equals enum value, which
                // ComboBox_Style indexes and profile StyleSelectIndex values rely on.
                listAllSyncStyles.Add(AllSyncStyle.Off.ToString());
                listAllSyncStyles.Add(AllSyncStyle.Rainbow.ToString());
                listAllSyncStyles.Add(AllSyncStyle.ColorShift.ToString());
                listAllSyncStyles.Add(AllSyncStyle.Lapped.ToString());
                listAllSyncStyles.Add(AllSyncStyle.Sequence.ToString());
                listAllSyncStyles.Add(AllSyncStyle.MusicMovie.ToString());
                listAllSyncStyles.Add(AllSyncStyle.Marquee.ToString());
                listAllSyncStyles.Add(AllSyncStyle.Breathing.ToString());
                listAllSyncStyles.Add(AllSyncStyle.Flashing.ToString());
                listAllSyncStyles.Add(AllSyncStyle.NoAnimation.ToString());

                ColorPalette.ColorBlockFocus = 0;
                // From now on, palette colour changes call ColorChangeCallBack, which writes into
                // the highlighted swatch.
                ColorPalette.SetColorCallback += ColorChangeCallBack;

                // Allocated before the try so later code still has eight slots if the platform
                // lookup throws, although those slots are then null.
                Array_ColorBlock = new byte[8][];
                try
                {
                    // Picks the default colour used for all eight swatches by UI platform. These
                    // defaults stand until RefreshUIInfo reads saved colours from the registry.
                    switch (DataCenter.PlatformInfo.UI_Platform)
                    {
                        //Spectra
                        case 11:
                            Array_ColorBlock = new byte[8][];
                            Array_ColorBlock[0] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[1] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[2] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[3] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[4] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[5] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[6] = new byte[] { 55, 53, 43 };
                            Array_ColorBlock[7] = new byte[] { 55, 53, 43 };
                            break;

                        //Creator
                        case 12:
                            Array_ColorBlock = new byte[8][];
                            //Creator
                            Array_ColorBlock[0] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[1] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[2] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[3] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[4] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[5] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[6] = new byte[] { 166, 177, 186 };
                            Array_ColorBlock[7] = new byte[] { 166, 177, 186 };
                            break;

                        default:

                            Array_ColorBlock = new byte[8][];
                            Array_ColorBlock[0] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[1] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[2] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[3] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[4] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[5] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[6] = new byte[] { 188, 192, 201 };
                            Array_ColorBlock[7] = new byte[] { 188, 192, 201 };
                            break;
                    }
                }
                catch
                {
                }

                // Runs off the UI thread. The client's events then come back through the handlers
                // above, which queue work onto the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // 檢查Voicemod Service狀態
                    msiVoicemod = new PELRAVELxVoiceMod();
                    msiVoicemod.voicemodConnectStatusEvent += voicemodConnectStatus_Event;
                    msiVoicemod.voicemodUpdateEvent += voicemodUpdate_Event;
                    msiVoicemod.voicemodErrorEvent += voicemodError_Event;
                    msiVoicemod.voicemodDebugInOutputEvent += voicemodDebugInOutput_Event;
                    // Starts the chain: a "Connected" event leads to registerClient, then to
                    // getVoices, then to the bitmap requests.
                    msiVoicemod.Connect();
                });

                // Enables ComboBox_Style_SelectionChanged. RefreshUIInfo turns it off while it
                // refills the combo boxes and back on afterwards.
                bInit = true;
            }
            bRunOnce = false;
        }

        /// <summary>
        /// Rebuilds the device icons, favourite swatches, style and sort menus, and clears the
        /// filter. Style events are held off through bInit until the menus are refilled, then the
        /// style handler runs once to set up the palette.
        /// </summary>
        public void RefreshUIInfo()
        {
            // With bInit false, the Clear and SelectedIndex changes on ComboBox_Style below do not
            // run its handler. ComboBox_Sort's handler does not check bInit and runs normally.
            bInit = false;

            //Zone
            UpdateSyncZone();

            //FavoriteColors
            string SerialString = MainData.GetRegKey("LED", "Save_ColorBlock");
            // The saved value holds up to eight R,G,B triples written by Button_Apply_Click, each
            // followed by a comma. An empty value keeps the current Array_ColorBlock.
            if (SerialString != "")
            {
                // A full saved value of 24 numbers plus a trailing comma splits into 25 parts, the
                // last one empty.
                string[] arr1 = SerialString.Split(',');
                try
                {
                    // Each block is read only when the parts for its three values exist. For
                    // example, "10,20,30," splits into 4 parts, so only block 0 changes. A value
                    // outside 0 to 255 makes Convert.ToByte throw, and the catch leaves that block
                    // and all later blocks unchanged.
                    if (arr1.Length > 2)
                    {
                        Array_ColorBlock[0] = new byte[] { Convert.ToByte(arr1[0]), Convert.ToByte(arr1[1]), Convert.ToByte(arr1[2]) };
                    }
                    if (arr1.Length > 5)
                    {
                        Array_ColorBlock[1] = new byte[] { Convert.ToByte(arr1[3]), Convert.ToByte(arr1[4]), Convert.ToByte(arr1[5]) };
                    }
                    if (arr1.Length > 8)
                    {
                        Array_ColorBlock[2] = new byte[] { Convert.ToByte(arr1[6]), Convert.ToByte(arr1[7]), Convert.ToByte(arr1[8]) };
                    }
                    if (arr1.Length > 11)
                    {
                        Array_ColorBlock[3] = new byte[] { Convert.ToByte(arr1[9]), Convert.ToByte(arr1[10]), Convert.ToByte(arr1[11]) };
                    }
                    if (arr1.Length > 14)
                    {
                        Array_ColorBlock[4] = new byte[] { Convert.ToByte(arr1[12]), Convert.ToByte(arr1[13]), Convert.ToByte(arr1[14]) };
                    }
                    if (arr1.Length > 17)
                    {
                        Array_ColorBlock[5] = new byte[] { Convert.ToByte(arr1[15]), Convert.ToByte(arr1[16]), Convert.ToByte(arr1[17]) };
                    }
                    if (arr1.Length > 20)
                    {
                        Array_ColorBlock[6] = new byte[] { Convert.ToByte(arr1[18]), Convert.ToByte(arr1[19]), Convert.ToByte(arr1[20]) };
                    }
                    if (arr1.Length > 23)
                    {
                        Array_ColorBlock[7] = new byte[] { Convert.ToByte(arr1[21]), Convert.ToByte(arr1[22]), Convert.ToByte(arr1[23]) };
                    }
                }
                catch
                {
                }
            }
            // Indexes Array_ColorBlock with the same i, so both need eight entries. That is why
            // RunOnce must have run first.
            for (int i = 0; i < listFavoriteColors.Count; i++)
            {
                listFavoriteColors[i].Fill = new SolidColorBrush(Color.FromRgb(Array_ColorBlock[i][0], Array_ColorBlock[i][1], Array_ColorBlock[i][2]));
            }

            //AllSyncStyle
            ComboBox_Style.Items.Clear();
            // Each combo entry is the localized text looked up from the resource "StringStyle"
            // plus the style name, so the entry's position matches listAllSyncStyles.
            string s = "";
            string specStyle = "";
            for (int i = 0; i < listAllSyncStyles.Count; i++)
            {
                specStyle = listAllSyncStyles[i];
                s = (string)MainData.main_entry.TryFindResource("StringStyle" + specStyle);
                ComboBox_Style.Items.Add(s);
            }
            // Restores the last chosen style index. Because bInit is false, this does not run the
            // style handler yet.
            ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;

            //Sort Rule
            ComboBox_Sort.Items.Clear();
            // The six entries match cases 0 to 5 in ComboBox_Sort_SelectionChanged: all, A to Z, Z
            // to A, custom, favourited and new.
            ComboBox_Sort.Items.Add(MainData.main_entry.TryFindResource("ML_StringLabelAll") as string);
            ComboBox_Sort.Items.Add(MainData.main_entry.TryFindResource("ML_StringLabelAtoZ") as string);
            ComboBox_Sort.Items.Add(MainData.main_entry.TryFindResource("ML_StringLabelZtoA") as string);
            ComboBox_Sort.Items.Add(MainData.main_entry.TryFindResource("ML_StringLabelCustom") as string);
            ComboBox_Sort.Items.Add(MainData.main_entry.TryFindResource("ML_StringLabelFavorited") as string);
            ComboBox_Sort.Items.Add(MainData.main_entry.TryFindResource("ML_StringLabelNew") as string);
            // Resets to "all". The sort handler runs on this change.
            ComboBox_Sort.SelectedIndex = 0;

            //Clear Filter
            tbxInputFilter.Text = string.Empty;

            // Handlers are live again. The explicit call below then sets palette enablement and
            // colours for CurrentAllSyncStyleIndex once.
            bInit = true;

            //在UI完成選單刷新後，跑一次初始化
            ComboBox_Style_SelectionChanged(null, null);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows one 120x120 icon for each device category present in MainData.List_PartItem, in a
        /// fixed order. It does nothing when that list is null.
        /// </summary>
        private void UpdateSyncZone()
        {
            if (MainData.List_PartItem == null)
                return;
            // Cleared first so repeated refreshes do not stack icons.
            spSyncDevices.Children.Clear();

            List<PartItem> tmpList = new List<PartItem>();

            // Each block below tests one ItemType group and adds a single icon however many parts
            // match. Some groups share an icon resource: M02 and T11, T0D and T0F, and T0C with
            // T0E in one test.
            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "M01");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_MB_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "M02");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_SPB_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            // V0 and S0 are substring matches, so any ItemType containing them anywhere counts.
            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType.IndexOf("V0") > -1);
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_VGA_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType.IndexOf("S0") > -1);
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_SLI_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T01");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_DRAM_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T03");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_SSD_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T06");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_KeyBoard_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T07");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Mouse_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T08");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Earphone_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T09");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Fan_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T0A");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Mousemat_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T0B");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_EarphoneStand_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            // T0C and T0E share one test and one icon.
            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T0C" || x.ItemType == "T0E");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Monitor_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T0D");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_HUB_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T0F");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_HUB_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T10");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_Fan_Cooling_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T11");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_SPB_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T12");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_Router_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T13");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_PCIE_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T14");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Liberator_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T15");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("MainSync_Button_Gamepad_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T16");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_PSU_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T17");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_MouseDock_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }

            tmpList = MainData.List_PartItem.FindAll(x => x.ItemType == "T18");
            if (tmpList != null && tmpList.Count > 0)
            {
                Image SpeakerImage = new Image();
                SpeakerImage.Width = 120;
                SpeakerImage.Height = 120;
                SpeakerImage.Margin = new Thickness(0, 0, 24, 0);
                SpeakerImage.Source = this.TryFindResource("ML_MainSync_Button_ZZJ_MNT_default") as BitmapImage;
                spSyncDevices.Children.Add(SpeakerImage);
            }
        }

        /// <summary>
        /// Clears the filter, sort and lists, then either reconnects or asks for the voices again,
        /// depending on whether the connect chain has finished. The init parameter is not read.
        /// </summary>
        private void ReScanVoicemods(bool init = false)
        {
            //ClearUI
            tbxInputFilter.Text = string.Empty;
            // Setting the sort index can run the sort handler against the list as it stands before
            // the Clear below.
            ComboBox_Sort.SelectedIndex = 0;

            //清除Bitmap請求列表
            initialBitmap = new List<string>();

            //Clear List
            list_VoicemodImage.Clear();

            //Clear VoiceImage
            this.Dispatcher.BeginInvoke((Action)(() =>
           {
               // The panel clear is queued. When this runs on the UI thread, it happens after the
               // current handler returns.
               StackPanelVoicemods.Children.Clear();
           }));

            // Runs off the UI thread. Either branch ends in a getVoices reply, which rebuilds the
            // list through UpdateUI.
            Task.Factory.StartNew(() =>
            {
                //強制Update
                if (initialConnected.Equals(false) || initialRegisted.Equals(false))
                {
                    // Restarts the whole chain (connect, register, getVoices) when it never
                    // finished or was reset by a disconnect or error.
                    msiVoicemod.Connect();
                }
                else
                {
                    msiVoicemod.getVoices();
                }
            });
        }

        #region TURN ON VOICEMOD

        ////沒有明確要啟動就不啟動
        public void TurnOnVoicemod()
        {
            // Sends voiceChanger_OnOff only when the last reported state is off. The resulting
            // event updates bVoicemodOnOff.
            if (bVoicemodOnOff == false)
                msiVoicemod.voiceChanger_OnOff();
        }

        /// <summary>
        /// Highlights the clicked voice, clears the others and loads that voice's stored style from
        /// the profile, falling back to style 1 when none is stored.
        /// </summary>
        private void UC_VoicemodImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Items are matched by voice id, not by reference, so a control rebuilt by ResortClean
            // still matches its list entry.
            UserControl_VoiceModImage _control = sender as UserControl_VoiceModImage;
            for (int i = 0; i < list_VoicemodImage.Count; i++)
            {
                if (_control.lblName.Text == list_VoicemodImage[i].lblName.Text)
                {
                    _control.SetSelected(true);
                    // i is the position in the list as currently sorted, which is how
                    // CurrentVoicemod is defined.
                    CurrentVoicemod = i;
                    try
                    {
                        //同步CurrentAllSyncStyleIndex語音包記憶項目
                        bLoadbyProfile = true;
                        int index = -1;
                        try
                        {
                            index = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(list_VoicemodImage[CurrentVoicemod].lblName.Text));
                        }
                        catch
                        {
                        }
                        if (index < 0)
                        {
                            CurrentAllSyncStyleIndex = 1;
                        }
                        else
                        {
                            CurrentAllSyncStyleIndex = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData[index].StyleSelectIndex;
                        }
                        // Assigning the index plus the explicit call makes the palette refresh
                        // even when the style index is unchanged. bLoadbyProfile keeps the handler
                        // from replacing the profile value.
                        ComboBox_Style.SelectedIndex = CurrentAllSyncStyleIndex;
                        ComboBox_Style_SelectionChanged(null, null);
                        bLoadbyProfile = false;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Every other item is cleared, so only the clicked voice stays highlighted.
                    list_VoicemodImage[i].SetSelected(false);
                }
            }
        }

        private void UC_VoicemodImage_MouseEnter(object sender, MouseEventArgs e)
        {
            UserControl_VoiceModImage _control = sender as UserControl_VoiceModImage;
            // The hover look is applied only when the border tag is an empty string. A selected
            // item, tagged "Selected", keeps its own look.
            if (_control._Border.Tag.Equals(""))
            {
                _control.SetIsMouseOver(true);
            }
        }

        private void UC_VoicemodImage_MouseLeave(object sender, MouseEventArgs e)
        {
            UserControl_VoiceModImage _control = sender as UserControl_VoiceModImage;
            // Leaving an item removes the hover look unless that item is the selected one.
            if (!_control._Border.Tag.Equals("Selected"))
            {
                _control.SetIsMouseOver(false);
            }
        }

        #endregion TURN ON VOICEMOD

        #region UI Function

        /// <summary>
        /// Called by the palette on each colour change. With rainbow checked, it resets every
        /// swatch outline and drops the swatch selection. Otherwise it copies the palette's current
        /// RGB into the highlighted swatch's fill and its Array_ColorBlock entry. It always returns
        /// null.
        /// </summary>
        public Func<object> ColorChangeCallBack()
        {
            if (ColorPalette.bRainbowChecked == true)
            {
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors[i].StrokeThickness = 2.0d;
                }
                CurrentFavoriteColorsIndex = -1;
                return null;
            }
            // IsTextChangeEvent is true while FavoriteColor_MouseLeftButtonUp loads a swatch into
            // the RGB text boxes. That stops the palette's reaction from writing partly updated
            // values back into the swatch.
            if (IsTextChangeEvent == false)
            {
                if (CurrentFavoriteColorsIndex > -1)
                {
                    // Nothing is written to the registry here. Button_Apply_Click saves
                    // Array_ColorBlock later.
                    listFavoriteColors[CurrentFavoriteColorsIndex].Fill = new SolidColorBrush(Color.FromRgb(ColorPalette.GetCurrentRGB[0], ColorPalette.GetCurrentRGB[1], ColorPalette.GetCurrentRGB[2]));

                    Array_ColorBlock[CurrentFavoriteColorsIndex][0] = ColorPalette.GetCurrentRGB[0];
                    Array_ColorBlock[CurrentFavoriteColorsIndex][1] = ColorPalette.GetCurrentRGB[1];
                    Array_ColorBlock[CurrentFavoriteColorsIndex][2] = ColorPalette.GetCurrentRGB[2];
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles a swatch. Clicking an unhighlighted swatch highlights it alone and loads its
        /// colour into the palette. Clicking the highlighted one clears the selection.
        /// </summary>
        private void FavoriteColor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Shapes.Path _palette = sender as System.Windows.Shapes.Path;
            // Compares by reference against the resource brush used for unhighlighted outlines. An
            // outline set to any other brush counts as highlighted.
            if (_palette.Stroke == (this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush))
            {
                // Unchecking rainbow first means the ColorChangeCallBack call at the end takes the
                // swatch branch instead of clearing the selection.
                ColorPalette.RainbowColor.IsChecked = false;
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors[i].StrokeThickness = 2.0d;
                }
                _palette.Stroke = this.TryFindResource("ML_Main_FavoriteColor_Brush") as SolidColorBrush;
                _palette.StrokeThickness = 2.0d;

                // The digits after the 13-character prefix "FavoriteColor" give the index. For
                // example, "FavoriteColor3" gives 3. A name without that prefix and a number
                // throws here.
                CurrentFavoriteColorsIndex = Convert.ToInt32(_palette.Name.Substring(13));

                //若Text_ColoeriIndex為Focus狀態則不觸發changeEvent，避免輸入時同時移動插入點
                IsTextChangeEvent = true;
                ColorPalette.Text_ColorR.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][0].ToString();
                ColorPalette.Text_ColorG.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][1].ToString();
                ColorPalette.Text_ColorB.Text = Array_ColorBlock[CurrentFavoriteColorsIndex][2].ToString();
                // The flag is cleared before the call below, so the callback copies the palette's
                // colour into the swatch just selected.
                IsTextChangeEvent = false;

                ColorChangeCallBack();
            }
            else
            {
                // Only the outline brush is reset. StrokeThickness is already 2 from the select
                // path.
                _palette.Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                CurrentFavoriteColorsIndex = -1;
            }
        }

        /// <summary>
        /// Removes every swatch highlight and the selection index, so palette changes stop writing
        /// into any swatch.
        /// </summary>
        private void CancelAllFavoriteSelection()
        {
            for (int i = 0; i < listFavoriteColors.Count; i++)
            {
                listFavoriteColors[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                listFavoriteColors[i].StrokeThickness = 2.0d;
            }
            CurrentFavoriteColorsIndex = -1;
        }

        /// <summary>
        /// Saves the voice profile, turns the voice changer on if it is off, stores the swatch
        /// colours and two registry flags, then sends selectVoice for the highlighted voice. With
        /// an empty voice list, nothing is saved or sent.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (list_VoicemodImage.Count <= 0)
                return;

            // The profile save runs first, so the stored style for the current voice is in place
            // before the voice is selected below.
            MainData.main_window.profileFunction.SaveProfile_Voicemod();

            // These sleeps run on the handler's thread, so the UI does not respond for their total
            // of about 1.1 seconds.
            Thread.Sleep(100);

            TurnOnVoicemod();

            // The queued save writes exactly eight triples, each followed by a comma. That is the
            // layout RefreshUIInfo parses back, for example 25 parts after Split.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                string strSave = "";
                for (int i = 0; i < 8; i++)
                {
                    strSave = strSave + Array_ColorBlock[i][0].ToString() + "," + Array_ColorBlock[i][1].ToString() + "," + Array_ColorBlock[i][2].ToString() + ",";
                }
                MainData.SetRegKey("LED", "Save_ColorBlock", strSave, Microsoft.Win32.RegistryValueKind.String);
            }));

            //強制啟動Voicemod
            MainData.SetRegKey("LED", "VoicemodEnable", "True", Microsoft.Win32.RegistryValueKind.String);
            Thread.Sleep(10);
            // Both flags are written as the text "True".
            MainData.SetRegKey("LED", "VoicemodMLSwitch", "True", Microsoft.Win32.RegistryValueKind.String);

            //select voicemod
            //為避免語音同步尚未完成同時觸發，進行了延遲處理
            Thread.Sleep(1000);

            // lblName holds the voice id. The highlighted item is found by its "Selected" tag,
            // so the id sent follows the selection even after the list is re-sorted or reloaded.
            UserControl_VoiceModImage _selected = list_VoicemodImage.Find(x => "Selected".Equals(x._Border.Tag));
            if (_selected != null)
                msiVoicemod.selectVoice(_selected.lblName.Text);

            // Logged even when no item is highlighted and selectVoice was not sent.
            MainData.LogMessage.WriteErrLog("Voicemod Apply");
        }

        /// <summary>
        /// A manual refresh, which reconnects if the chain was reset and otherwise only reloads the
        /// voices.
        /// </summary>
        private void Button_VoicemodRefresh_Click(object sender, RoutedEventArgs e)
        {
            ReScanVoicemods(false);
        }

        /// <summary>
        /// Sets up the palette for the active style and loads that style's saved colour for the
        /// current voice. It does nothing while bInit is false, so combo box refills in
        /// RefreshUIInfo do not run it.
        /// </summary>
        private void ComboBox_Style_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bInit == false)
                return;

            //First
            ColorPalette.ColorBlockFocus = -1;
            // Clears any swatch selection and unchecks rainbow before loading colours, so the
            // text-box updates below change only the palette, not a swatch.
            CancelAllFavoriteSelection();
            ColorPalette.RainbowColor.IsChecked = false;

            //重新set CurrentAllSyncStyleIndex
            if (bLoadbyProfile == false)
                CurrentAllSyncStyleIndex = ComboBox_Style.SelectedIndex;

            // The first six styles (Off, ColorShift, Rainbow, Lapped, Sequence, MusicMovie)
            // disable the palette. Marquee, Breathing, Flashing and NoAnimation enable it.
            switch (listAllSyncStyles[CurrentAllSyncStyleIndex])
            {
                case "Off":
                case "ColorShift":
                case "Rainbow":
                case "Lapped":
                case "Sequence":
                case "MusicMovie":
                    ColorPaletteEnable(false);
                    break;

                default:
                    ColorPaletteEnable(true);
                    break;
            }

            //load styleColor from profile
            int DeviceIndex = 0;
            // Both indexes start at 0. If the voice is missing from the profile, FindIndex has
            // already set DeviceIndex to -1 before the indexer throws, so GetProfile_VoicemodColor
            // receives (-1, 0).
            int StyleDataIndex = 0;
            try
            {
                DeviceIndex = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData.FindIndex(x => x.DeviceName.Equals(list_VoicemodImage[CurrentVoicemod].lblName.Text));
                StyleDataIndex = MainData.main_window.profileFunction.profile.VoicemodProfileData.DeviceData[DeviceIndex].StyleData.FindIndex(x => x.StyleIndex.Equals(CurrentAllSyncStyleIndex));
            }
            catch
            {
            }
            // The loaded colour is pushed into the palette through its RGB text boxes. With no
            // swatch selected, the callback this may trigger writes to no swatch.
            Color tmpColor = MainData.main_window.profileFunction.GetProfile_VoicemodColor(DeviceIndex, StyleDataIndex);
            ColorPalette.Text_ColorR.Text = tmpColor.R.ToString();
            ColorPalette.Text_ColorG.Text = tmpColor.G.ToString();
            ColorPalette.Text_ColorB.Text = tmpColor.B.ToString();
        }

        /// <summary>
        /// Turns the palette and swatch area on or off together. Disabling also dims the swatches,
        /// resets their outlines and drops the swatch selection. Both areas stay visible so the
        /// layout does not shift.
        /// </summary>
        private void ColorPaletteEnable(bool state)
        {
            //Enable核心功能
            ColorPalette.IsEnabled = state;

            //此UI不需要隱藏，淺灰色還是需要存在，否則佈局會跳
            tbFavoriteColor.Visibility = Visibility.Visible;
            canFavoriteColors.Visibility = Visibility.Visible;

            //Enable附加功能
            canFavoriteColors.IsEnabled = state;

            //有Enable就全顯示
            if (state == true && canFavoriteColors.IsEnabled.Equals(true))
            {
                // Enabling restores full opacity but keeps the outlines as they are.
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Opacity = 1.0d;
                }
            }
            else
            //沒Enable才清除
            {
                // Disabling fades each swatch to 30% and resets it to the unhighlighted outline.
                for (int i = 0; i < listFavoriteColors.Count; i++)
                {
                    listFavoriteColors[i].Stroke = this.TryFindResource("ML_Main_MultiColor_Stroke") as SolidColorBrush;
                    listFavoriteColors[i].StrokeThickness = 2.0d;
                    listFavoriteColors[i].Opacity = 0.3d;
                }
                CurrentFavoriteColorsIndex = -1;
            }
            //painter標籤無Enable
            ColorPalette.SetSelectionEnable(4, false);
        }

        /// <summary>
        /// Moves the first voice that matches the fixed id or the display name "Clean Mic" or
        /// "Clean" to the front. It copies that item into a new control instead of moving the
        /// original, carrying over its tag, names, flags and image.
        /// </summary>
        private void ResortClean()
        {
            if (list_VoicemodImage.Count > 0)
            {
                int searchIndex = list_VoicemodImage.FindIndex(x => x.lblName.Text.Equals("df6454f1-8eb2-4092-9ccc-fb51219f6291") || x.lblNameShow.Text.Equals("Clean Mic") || x.lblNameShow.Text.Equals("Clean"));
                if (searchIndex >= 0)
                {
                    // The copy keeps the border tag, so a selected voice stays "Selected". The
                    // removed original no longer receives getBitmap updates, because those go to
                    // list items.
                    UserControl_VoiceModImage _ucvi = new UserControl_VoiceModImage("test");
                    _ucvi._Border.Tag = list_VoicemodImage[searchIndex]._Border.Tag;
                    _ucvi.lblName.Text = list_VoicemodImage[searchIndex].lblName.Text;
                    _ucvi.lblNameShow.Text = list_VoicemodImage[searchIndex].lblNameShow.Text;
                    _ucvi.Favorited = list_VoicemodImage[searchIndex].Favorited;
                    _ucvi.isCustom = list_VoicemodImage[searchIndex].isCustom;
                    _ucvi.isNew = list_VoicemodImage[searchIndex].isNew;
                    _ucvi.bg.Source = list_VoicemodImage[searchIndex].bg.Source;

                    _ucvi.MouseLeftButtonUp += UC_VoicemodImage_MouseLeftButtonUp;
                    _ucvi.MouseEnter += UC_VoicemodImage_MouseEnter;
                    _ucvi.MouseLeave += UC_VoicemodImage_MouseLeave;

                    // Removing before inserting keeps the count unchanged, with the pinned voice
                    // at index 0 and the others in their previous order.
                    list_VoicemodImage.RemoveAt(searchIndex);
                    list_VoicemodImage.Insert(0, _ucvi);
                }
            }
        }

        /// <summary>
        /// Refills the panel from list_VoicemodImage in its current order, applying the show rule.
        /// Rules 3, 4 and 5 keep only custom, favourited or new voices, plus the item whose id is
        /// "nofx". Rules 0, 1, 2, 6 and any other value show every voice.
        /// </summary>
        private void Add_List_VoicemodImage(int showRule = 0)
        {
            //Clear Panel
            StackPanelVoicemods.Children.Clear();

            //Default were with NoFX
            for (int i = 0; i < list_VoicemodImage.Count; i++)
            {
                // Rules 1 and 2 differ from 0 only in the sort order, which the caller has already
                // applied.
                if (showRule.Equals(0) || showRule.Equals(1) || showRule.Equals(2) || showRule.Equals(6))
                {
                    StackPanelVoicemods.Children.Add(list_VoicemodImage[i]);
                }
                else if (showRule.Equals(3))
                {
                    if (list_VoicemodImage[i].isCustom || list_VoicemodImage[i].lblName.Text.Equals("nofx"))
                    {
                        StackPanelVoicemods.Children.Add(list_VoicemodImage[i]);
                    }
                }
                else if (showRule.Equals(4))
                {
                    if (list_VoicemodImage[i].Favorited || list_VoicemodImage[i].lblName.Text.Equals("nofx"))
                    {
                        StackPanelVoicemods.Children.Add(list_VoicemodImage[i]);
                    }
                }
                else if (showRule.Equals(5))
                {
                    if (list_VoicemodImage[i].isNew || list_VoicemodImage[i].lblName.Text.Equals("nofx"))
                    {
                        StackPanelVoicemods.Children.Add(list_VoicemodImage[i]);
                    }
                }
                else
                {
                    StackPanelVoicemods.Children.Add(list_VoicemodImage[i]);
                }
            }
        }

        /// <summary>
        /// Sorts the list for the chosen entry, pins the clean voice first, re-finds the selected
        /// voice's new position, refills the panel with the matching show rule and reapplies the
        /// text filter. It also runs when RefreshUIInfo or ReScanVoicemods sets the index, and when
        /// UpdateUI calls it directly.
        /// </summary>
        private void ComboBox_Sort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int SelectedIndex = ComboBox_Sort.SelectedIndex;
            switch (SelectedIndex)
            {
                //All
                case 0:
                    // Sorting by id uses the culture-aware string.CompareTo. List.Sort is not
                    // stable, so equal keys may change order.
                    list_VoicemodImage.Sort((x, y) => x.lblName.Text.CompareTo(y.lblName.Text));
                    break;

                //AtoZ
                case 1:
                    list_VoicemodImage.Sort((x, y) => x.lblNameShow.Text.CompareTo(y.lblNameShow.Text));
                    break;

                //ZtoA
                case 2:
                    // Negating the comparison reverses it, so display names run from Z to A.
                    list_VoicemodImage.Sort((x, y) => -x.lblNameShow.Text.CompareTo(y.lblNameShow.Text));
                    break;

                //Custom
                case 3:
                    list_VoicemodImage.Sort((x, y) => x.lblName.Text.CompareTo(y.lblName.Text));
                    break;

                //Favorited
                case 4:
                    list_VoicemodImage.Sort((x, y) => x.lblName.Text.CompareTo(y.lblName.Text));
                    break;

                //New
                case 5:
                    list_VoicemodImage.Sort((x, y) => x.lblName.Text.CompareTo(y.lblName.Text));
                    break;

                default:
                    list_VoicemodImage.Sort((x, y) => x.lblName.Text.CompareTo(y.lblName.Text));
                    break;
            }
            // Pinning happens after every sort, so the clean voice stays first whatever the order.
            ResortClean();

            // CurrentVoicemod follows the highlighted voice to its new position, so the profile
            // and the applied voice stay the selected one.
            int selectedVoice = list_VoicemodImage.FindIndex(x => "Selected".Equals(x._Border.Tag));
            if (selectedVoice >= 0)
                CurrentVoicemod = selectedVoice;

            // The cases map sort entries 0 to 5 onto the same show rules. Any other index,
            // including -1 after the combo box is cleared, uses rule 6, which shows all voices.
            switch (SelectedIndex)
            {
                //All
                case 0:
                    Add_List_VoicemodImage(0);
                    break;

                //AtoZ
                case 1:
                    Add_List_VoicemodImage(1);
                    break;

                //ZtoA
                case 2:
                    Add_List_VoicemodImage(2);
                    break;

                //Custom
                case 3:
                    Add_List_VoicemodImage(3);
                    break;

                //Favorited
                case 4:
                    Add_List_VoicemodImage(4);
                    break;

                //New
                case 5:
                    Add_List_VoicemodImage(5);
                    break;

                default:
                    Add_List_VoicemodImage(6);
                    break;
            }

            //重刷Filter
            SelectionChanged_tbxInputFilter(tbxInputFilter, null);
        }

        /// <summary>
        /// Clearing the text changes the selection in the box, and that reapplies the filter, which
        /// matches every voice.
        /// </summary>
        private void Button_ClearFilter_Click(object sender, RoutedEventArgs e)
        {
            tbxInputFilter.Text = string.Empty;
        }

        /// <summary>
        /// Positions Border_Caret, a drawn caret, over the text box's caret. The position is the
        /// box's offset in its parent grid plus the caret's character rectangle. It does nothing if
        /// either control is null.
        /// </summary>
        public void MoveCustomCaret(TextBox TextBoxBuffer)
        {
            if (TextBoxBuffer == null || Border_Caret == null)
            {
                return;
            }

            try
            {
                // Before layout, this rectangle can hold infinite values, so those cases are
                // skipped below.
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

                if (Double.IsInfinity(Rect_Caret.X) == false && Double.IsInfinity(Rect_Caret.Y) == false)
                {
                    if ((GetTextBoxFocus == true) && (Border_Caret.Visibility != Visibility.Visible))
                        Border_Caret.Visibility = Visibility.Visible;

                    // The cast requires the text box's direct parent to be a Grid. Any other
                    // parent throws, the catch swallows it, and the drawn caret stays where it
                    // was.
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), (Grid)TextBoxBuffer.Parent);

                    //Change Cursor Height
                    Border_Caret.Height = Rect_Caret.Height - 8;

                    // The height shrinks by 8 and the top moves down by 4, leaving 4 units of
                    // space above and below. For a 20-unit line, the caret is 12 tall and starts 4
                    // below the line's top.
                    Border_Caret.Margin = new Thickness((Point_Caret.X + Rect_Caret.X), Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The drawn caret is shown only while the filter box has focus. MoveCustomCaret also
        /// checks GetTextBoxFocus before making it visible.
        /// </summary>
        private void GotFocus_tbxInputFilter(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            Border_Caret.Visibility = Visibility.Visible;
            MoveCustomCaret(sender as TextBox);
        }

        private void LostFocus_tbxInputFilter(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Moves the drawn caret, then hides each voice whose display name does not contain the
        /// filter text, ignoring case. An empty filter matches every name, because IndexOf of an
        /// empty string returns 0.
        /// </summary>
        private void SelectionChanged_tbxInputFilter(object sender, RoutedEventArgs e)
        {
            //Movetext
            MoveCustomCaret(sender as TextBox);

            //FilterPart
            foreach (UserControl_VoiceModImage _subitem in list_VoicemodImage)
            {
                if (_subitem.lblNameShow.Text.IndexOf((sender as TextBox).Text, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // A match takes the panel's own visibility, so items stay hidden whenever the
                    // panel itself is hidden.
                    _subitem.Visibility = this.Visibility;
                }
                else
                {
                    // Hidden still reserves the item's layout space in WPF, unlike Collapsed.
                    _subitem.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Lets the voice list scroll itself until it reaches its edge in the wheel direction, then
        /// passes the wheel to the nearest enclosing ScrollViewer.
        /// </summary>
        private void VoicemodScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer parentScrollViewer = sender as ScrollViewer;
            if (parentScrollViewer != null)
            {
                // The offset runs from 0 at the top to ScrollableHeight at the bottom. A negative
                // Delta means the wheel turned down.
                double currentOffset = parentScrollViewer.VerticalOffset;
                double maximumOffset = parentScrollViewer.ScrollableHeight;

                // 向下捲動且未達底部，或向上捲動且未達頂部時，由自身處理
                bool isScrollingDown = e.Delta < 0;
                bool isScrollingUp = e.Delta > 0;

                // A Delta of 0 counts as neither direction, so it is passed outward as well, where
                // it moves nothing but is still marked handled.
                if (!((isScrollingDown && currentOffset < maximumOffset) || (isScrollingUp && currentOffset > 0)))
                {
                    // FindParent starts above this viewer, so it returns the enclosing
                    // ScrollViewer and not this one.
                    ScrollViewer parentScrollViewer2 = FindParent<ScrollViewer>(parentScrollViewer);
                    if (parentScrollViewer2 != null)
                    {
                        // Integer division scales the wheel step. A standard notch of -120 gives
                        // -40, so the outer offset grows by 40 and the view scrolls down. Marking
                        // the event handled stops the inner viewer from also reacting.
                        parentScrollViewer2.ScrollToVerticalOffset(parentScrollViewer2.VerticalOffset - e.Delta / 3);
                        e.Handled = true;
                    }
                }
            }
        }

        #endregion UI Function
    }
}
