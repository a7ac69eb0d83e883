/*
 * Shows the programs stored as subkeys of an AI Engine UserData registry key, placing each in one
 * of four columns by its Mode value from 1 to 4, and lets the user add an executable to a column
 * or remove one. An add writes the registry through WriteRegistry, sets ChangeStatus to "1" on the
 * parent key and sends a text record through the static record sender. If the program already has
 * a subkey, nothing is written at once. The name and mode are parked in Notice_FileName and
 * Notice_Mode and a confirmation grid is shown, and UxDelBtn1_Click applies the move. Deletion
 * follows the same pattern through the btn and DelFile fields and uxDelateGrid. After a delete or
 * a move, all four panels are cleared and rebuilt from the registry rather than patched.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PriveNo;
using static NamedPipeClientLib.NativeNamedPipeClient;

namespace PriveNo
{
    /// <summary>
    /// AI_Item.xaml 的互動邏輯
    /// </summary>
    public partial class AI_Item : UserControl
    {
        /// <summary>
        /// Builds one button per UserData subkey and places it in the panel for its Mode value.
        /// RegPath_UserData is already set here because field initializers run before the
        /// constructor body.
        /// </summary>
        public AI_Item()
        {
            // Must come first, because AddItemToContent uses the XAML panels and the ButtonStyle4
            // resource that this call loads.
            InitializeComponent();
            
            foreach (string user in C_Registry.GetSubKeyNames(RegPath_UserData))
            {
                int mode = C_Registry.GetKeyIntValue(RegPath_UserData + "\\" + user, "Mode");

                AddItemToContent(user, mode.ToString());
            }
        }

        #region Registry Define
        /// <summary>
        /// Reads go through C_Registry with this path, while writes and deletes spell out a full
        /// HKLM path that ends in the same Component\AI Engine\UserData segments, so change both
        /// together.
        /// </summary>
        private string RegPath_UserData = @"Component\AI Engine\UserData\";
        #endregion
        /// <summary>
        /// Reloads the language dictionary chosen from the platform LCID, then the skin dictionary,
        /// both in this control's merged resources.
        /// </summary>
        public void Change_UI_Language()
        {
            C_Localization.ChangeToSelectedLanguage(C_Localization.GetCurrentUILanguageResourceName(), this);
            //Change skin
            C_Localization.ChangeUI_Color(true, this);
        }

        /// <summary>
        /// Assumes the direct parent is a Grid; collapsing that grid hides this control together
        /// with its host.
        /// </summary>
        private void UxBackBtn_Click(object sender, RoutedEventArgs e)
        {
            (this.Parent as Grid).Visibility = Visibility.Collapsed;
        }

        private void UxClose_Click(object sender, RoutedEventArgs e)
        {
            // UxBackBtn_Click reads neither argument, so nulls are passed. This view is hidden
            // before the shared SID_UC control is asked to close.
            UxBackBtn_Click(null, null);
            DataCenter.SID_UC.UxClose_Click(null, null);
        }

        /// <summary>
        /// Creates a fixed-size button labelled with the program name and adds it to the panel for
        /// Mode "1" to "4". Any other value builds the button but adds it nowhere, so that entry
        /// stays hidden. Example: ("Game", "3") lands in uxMettingSP.
        /// </summary>
        private void AddItemToContent(string FileName, string Mode)
        {
            Button btn = new Button();
            // FindResource throws if ButtonStyle4 is missing, unlike the TryFindResource calls
            // used elsewhere in this class.
            Style style = this.FindResource("ButtonStyle4") as Style;

            btn.Style = style;
            btn.Width = 545;
            btn.Height = 110;
            btn.Content = FileName;

            switch (Mode)
            {
                case "1":
                    uxGamingSP.Children.Add(btn);
                    break;
                case "2":
                    uxWorkSP.Children.Add(btn);
                    break;
                case "3":
                    uxMettingSP.Children.Add(btn);
                    break;
                case "4":
                    uxEnterSP.Children.Add(btn);
                    break;


            }
        }
        /// <summary>
        /// Adds a chosen executable to the column whose button Tag holds the mode. Example: picking
        /// Game.exe from a button tagged "2" adds a Game button to uxWorkSP, sends "AI
        /// Engine_AddFile_Work_Game.exe" and writes Mode "2" under UserData\Game. Every exception
        /// in this handler is swallowed by the outer catch.
        /// </summary>
        private void UxDiscardBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

                openFileDialog.Multiselect = false;
                openFileDialog.DereferenceLinks = true;
                openFileDialog.Filter = "Executable Files (*.exe)|*.exe";

                if (openFileDialog.ShowDialog() == true)
                {
                    // SafeFileName holds the file name without its folder, so programs are keyed
                    // by name only and two Game.exe files in different folders share one entry.
                    string strFile = openFileDialog.SafeFileName;
                    // Example: "Game.exe" becomes "Game", which is the subkey name used from here
                    // on.
                    string fileNameWithoutExtension = (strFile.Contains(".exe")) ? strFile.Replace(".exe", "") : strFile.Replace(".EXE", "")
                        ;
                    // Subkey names are compared with ==, which is case-sensitive.
                    bool isExisted = false;
                    foreach (string user in C_Registry.GetSubKeyNames(RegPath_UserData))
                    {
                        if (user == fileNameWithoutExtension)
                        {
                            isExisted = true;
                            break;
                        }
                    }

                  


                    // The mode comes from the Tag of the clicked button, so each add button must
                    // carry "1" to "4" as its Tag.
                    string Mode = (sender as Button).Tag.ToString();

                    // An existing entry is not overwritten here. The name and the new mode are
                    // stored for UxDelBtn1_Click, and a confirmation text is shown instead.
                    if (isExisted)
                    {

                        uxCheckProccessGrid.Visibility = Visibility.Visible;
                        Notice_FileName = fileNameWithoutExtension;
                        Notice_Mode = Mode;

                        string NoticeToUseAI = "";
                        try
                        {
                            NoticeToUseAI = (string)this.TryFindResource("StringYouProfile");
                        }
                        catch
                        {

                        }
                        // The resource text uses AAAAAA for the program name, CCCCCC for the
                        // requested mode name and BBBBBB for the mode currently stored in the
                        // registry.
                        NoticeToUseAI = NoticeToUseAI.Replace("AAAAAA", fileNameWithoutExtension);
                        NoticeToUseAI = NoticeToUseAI.Replace("CCCCCC", getMode_Name(Mode));
                        NoticeToUseAI = NoticeToUseAI.Replace("BBBBBB", getMode_Name(C_Registry.GetKeyIntValue(RegPath_UserData + "\\" + fileNameWithoutExtension, "Mode").ToString()));

                        uxMain1TB1.Text = NoticeToUseAI;
                        //Exist, Tel user choice to change mode.
                        return;
                    }

                    // The button is added before the registry write, so the panel already shows
                    // the entry even if a later step throws.
                    AddItemToContent(fileNameWithoutExtension, Mode);

                    switch (Mode)
                    {

                        case "1":
                            setRecordForPELRAVELCenter("AI Engine_AddFile_Gaming_" + fileNameWithoutExtension + ".exe");
                            break;
                        case "2":
                            setRecordForPELRAVELCenter("AI Engine_AddFile_Work_" + fileNameWithoutExtension + ".exe");
                            break;
                        case "3":
                            setRecordForPELRAVELCenter("AI Engine_AddFile_Meeting_" + fileNameWithoutExtension + ".exe");
                            break;
                        case "4":
                            setRecordForPELRAVELCenter("AI Engine_AddFile_Entertainment_" + fileNameWithoutExtension + ".exe");
                            break;


                    }

                    // ChangeStatus "1" is written after the Mode value, to flag on the parent key
                    // that UserData changed.
                    WriteRegistry(RegistryRoot.HKLM64, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine\UserData\" + fileNameWithoutExtension, "Mode", Mode);
                    WriteRegistry(RegistryRoot.HKLM64, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "ChangeStatus", "1");


                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the localized mode name for "1" to "4", or "" for any other index. A missing
        /// resource yields null from TryFindResource.
        /// </summary>
        private string getMode_Name(string index)
        {
            string str_ModeName = "";
            switch (index)
            {
                case "1":
                    str_ModeName = (string)this.TryFindResource("StringGaming");
                    break;
                case "2":
                    str_ModeName = (string)this.TryFindResource("StringWork");
                    break;
                case "3":
                    str_ModeName = (string)this.TryFindResource("StringMetting");
                    break;
                case "4":
                    str_ModeName = (string)this.TryFindResource("StringEntertainment");
                    break;
            }
            return str_ModeName;
        }
        /// <summary>
        /// The sender is the close button inside an item button's template, so TemplatedParent
        /// yields the item button. That button is disabled and its name is stored until the user
        /// confirms or cancels.
        /// </summary>
        private void UxItemClose_Click(object sender, RoutedEventArgs e)
        {
            btn = ((sender as Button).TemplatedParent as Button);
            btn.IsEnabled = false;
            DelFile = btn.Content.ToString();

            uxDelateGrid.Visibility = Visibility.Visible;


        }

        /// <summary>
        /// btn and DelFile hold one pending deletion; a second close click before confirming
        /// replaces them.
        /// </summary>
        private Button btn;
        private string DelFile;
        /// <summary>
        /// Deletes the stored program's subkey and flags ChangeStatus. It then rebuilds all four
        /// panels from the registry, which removes the disabled button without having to locate it.
        /// </summary>
        private void UxDelBtn_Click(object sender, RoutedEventArgs e)
        {

            DeleteRegistries(RegistryRoot.HKLM64, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine\UserData\" + DelFile, true);
            WriteRegistry(RegistryRoot.HKLM64, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "ChangeStatus", "1");

            uxGamingSP.Children.Clear();
            uxWorkSP.Children.Clear();
            uxMettingSP.Children.Clear();
            uxEnterSP.Children.Clear();

            foreach (string user in C_Registry.GetSubKeyNames(RegPath_UserData))
            {
                int mode = C_Registry.GetKeyIntValue(RegPath_UserData + "\\" + user, "Mode");
                AddItemToContent(user, mode.ToString());
            }



            uxDelateGrid.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Re-enables the button that UxItemClose_Click disabled; btn stays null until the first
        /// close click.
        /// </summary>
        private void UxCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            if (btn != null) { btn.IsEnabled = true; }
            uxDelateGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set by UxDiscardBtn_Click when the chosen program already exists, and read by
        /// UxDelBtn1_Click when the user confirms the mode change.
        /// </summary>
        string Notice_FileName = "";
        string Notice_Mode = "";

        /// <summary>
        /// Dismisses the mode-change prompt without writing anything. The stored name and mode stay
        /// until the next prompt replaces them.
        /// </summary>
        private void UxCancelBtn1_Click(object sender, RoutedEventArgs e)
        {
            uxCheckProccessGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Applies the mode change parked in Notice_FileName and Notice_Mode. The panels are
        /// cleared first and refilled only after the new Mode is written, so the rebuild puts the
        /// program in its new column.
        /// </summary>
        private void UxDelBtn1_Click(object sender, RoutedEventArgs e)
        {
            uxCheckProccessGrid.Visibility = Visibility.Collapsed;
            uxGamingSP.Children.Clear();
            uxWorkSP.Children.Clear();
            uxMettingSP.Children.Clear();
            uxEnterSP.Children.Clear();

            switch (Notice_Mode)
            {

                case "1":
                    setRecordForPELRAVELCenter("AI Engine_AddFile_Gaming_" + Notice_FileName + ".exe");
                    break;
                case "2":
                    setRecordForPELRAVELCenter("AI Engine_AddFile_Work_" + Notice_FileName + ".exe");
                    break;
                case "3":
                    setRecordForPELRAVELCenter("AI Engine_AddFile_Meeting_" + Notice_FileName + ".exe");
                    break;
                case "4":
                    setRecordForPELRAVELCenter("AI Engine_AddFile_Entertainment_" + Notice_FileName + ".exe");
                    break;


            }


            //Only change the mode of profile
            WriteRegistry(RegistryRoot.HKLM64, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine\UserData\" + Notice_FileName, "Mode", Notice_Mode);

            foreach (string user in C_Registry.GetSubKeyNames(RegPath_UserData))
            {
                int mode = C_Registry.GetKeyIntValue(RegPath_UserData + "\\" + user, "Mode");
                AddItemToContent(user, mode.ToString());
            }

            // ChangeStatus is flagged last, after the panels already show the new state.
            WriteRegistry(RegistryRoot.HKLM64, @"SOFTWARE\WOW6432Node\PELRAVEL\PELRAVEL Center\Component\AI Engine", "ChangeStatus", "1");
        }



        /// <summary>
        /// Sends a text record made of an 8-byte fixed header followed by the key's UTF-8 bytes.
        /// Example: "AI Engine_AddFile_Work_foo.exe" is 30 bytes, so a 38-byte buffer is passed to
        /// C_Client.SendData along with 9999.
        /// </summary>
        static void setRecordForPELRAVELCenter(string key)
        {
            byte[] header = { 5, 3, 1, 8, 0x00, 0x00, 0x8, 0x01 };
            byte[] FileName = System.Text.Encoding.UTF8.GetBytes(key);

            // Resize keeps header bytes 0 to 7 and zero-fills the rest; the copy below overwrites
            // that rest from offset 8.
            Array.Resize(ref header, 8 + FileName.Length); // 擴展 header 以容納 FileName 的內容

            // 將 FileName 的內容拼接到 header 的後面
            Array.Copy(FileName, 0, header, 8, FileName.Length);

            byte[] retuVal = C_Client.SendData(9999, header);

            if (retuVal.Length == 1)
            {
                byte reValue = retuVal[0];
            }

        }

        /// <summary>
        /// Lets an inner ScrollViewer scroll while it can. Once it reaches its top or bottom, the
        /// wheel movement is passed to the nearest outer ScrollViewer.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer scrollViewer = sender as ScrollViewer;
                if (scrollViewer != null)
                {
                    double currentVerticalOffset = scrollViewer.VerticalOffset;
                    double maxVerticalOffset = scrollViewer.ScrollableHeight;

                    // A negative Delta scrolls down. If the inner viewer still has room in that
                    // direction, it handles the event itself.
                    if (
                        (e.Delta < 0 && currentVerticalOffset < maxVerticalOffset) ||
                        (e.Delta > 0 && currentVerticalOffset > 0))
                    {
                        return;
                    }

                    ScrollViewer parentScrollViewer = FindParent<ScrollViewer>(scrollViewer);
                    if (parentScrollViewer != null)
                    {
                        // Integer division scales the step: one notch with Delta -120 gives -40,
                        // which moves the outer view 40 units down.
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - (e.Delta / 3));
                    }
                }
            }
            catch (Exception)
            {
                // 例外处理，忽略错误
            }
        }


        /// <summary>
        /// Walks up the visual tree starting from the child's parent, so the child itself is never
        /// returned. Returns null when no ancestor is a T or when GetParent throws.
        /// </summary>
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                while (parentObject != null && !(parentObject is T))
                {
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }

                return parentObject as T;
            }
            catch (Exception)
            {
                // 例外处理，忽略错误
                return default;
            }
        }
    }
}
