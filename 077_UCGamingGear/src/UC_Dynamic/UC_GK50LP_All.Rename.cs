/*
 * Runs the in-place rename of keyboard profiles and macros in the GK50LP control. Checking a
 * rename toggle sets IsEdit, shows a disable overlay, locks the other rename button and the record
 * checkbox, and reveals a text box. Unchecking undoes those steps and writes the name to a file
 * under GearPath and KeyboardType. It then swaps the name into the matching combo box while the
 * device's bRename flag is set, and clears the flag afterwards.
 */
using CommonAPI;
using CommonAPI.DLLBridge;
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_GK50LP_All.xaml
    /// </summary>
    public partial class UC_GK50LP_All : UserControl
    {
        #region RenameFunc

        /// <summary>
        /// Profile rename enters edit mode here, and Button_Rename_Unchecked later saves the name
        /// and undoes each change made below.
        /// </summary>
        private void Button_Rename_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            this.Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");


            TextBox_Rename.Margin = new Thickness(-570, 0, 0, 0);

            Border_Disable.Visibility = System.Windows.Visibility.Visible;

            // The other rename button and the record checkbox stay disabled until the unchecked
            // handler runs, so only one rename can be open at a time.
            Button_RenameMacro.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;

            // A z-index of 999 draws this panel above siblings with a lower z-index; the unchecked
            // handler sets it back to 0.
            Panel.SetZIndex(StackPanel_Disable_Rename, 999);


            this.TextBox_Rename.Visibility = System.Windows.Visibility.Visible;
            this.TextBox_Rename.Focus();
        }

        /// <summary>
        /// Same steps as the profile rename, aimed at the macro text box and its panel, with the
        /// profile rename button locked instead.
        /// </summary>
        private void Button_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            this.Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit_save");

            TextBox_RenameMacro.Margin = new Thickness(-570, 0, 0, 0);

            Border_Disable.Visibility = System.Windows.Visibility.Visible;
            
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;

            Panel.SetZIndex(StackPanel_Disable_MacroRename, 999);

            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Visible;
            this.TextBox_RenameMacro.Focus();
        }


        /// <summary>
        /// Saves the profile name and leaves edit mode by reversing each step of
        /// Button_Rename_Checked.
        /// </summary>
        private void Button_Rename_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            this.Button_Rename.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");

            Border_Disable.Visibility = System.Windows.Visibility.Hidden;

            Panel.SetZIndex(StackPanel_Disable_Rename, 0);

            Button_RenameMacro.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = System.Windows.Visibility.Hidden;

            this.TextBox_Rename.Visibility = System.Windows.Visibility.Hidden;
            // An empty name falls back to a numbered default: selected index 0 gives "Profile_1".
            if (this.TextBox_Rename.Text == "") this.TextBox_Rename.Text = "Profile_" + (ComboBox_Profile.SelectedIndex + 1).ToString();
            DirectoryDetect();
            int Index = ComboBox_Profile.SelectedIndex;
            // One file per profile, named by its 1-based number (index 1 gives "..._Profile2").
            // FileMode.Create overwrites any earlier content with the single name line.
            using (FileStream WriteFile = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_Profile" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
            {
                using (StreamWriter Writer = new StreamWriter(WriteFile))
                {
                    Writer.WriteLine(TextBox_Rename.Text);
                }
            }

            // bRename is true only while the combo box item and selection are replaced, and false
            // again right after.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.bRename = true;
            // Index was read before the item was replaced, so the same slot can be selected again
            // afterwards.
            this.ComboBox_Profile.Items[Index] = this.TextBox_Rename.Text;
            this.ComboBox_Profile.SelectedIndex = Index;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.bRename = false;
            Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }


        private void Button_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            this.Button_RenameMacro.Style = (Style)this.TryFindResource("Gaming_Style_Button_Profile_Edit");

            Border_Disable.Visibility = System.Windows.Visibility.Hidden;
            Panel.SetZIndex(StackPanel_Disable_MacroRename, 0);

            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;

            Border_Caret.Visibility = System.Windows.Visibility.Hidden;

            this.TextBox_RenameMacro.Visibility = System.Windows.Visibility.Hidden;
            // An empty name becomes "Macro_" plus the 1-based macro slot, so slot 2 gives
            // "Macro_3".
            if (this.TextBox_RenameMacro.Text == "") this.TextBox_RenameMacro.Text = "Macro_" + (ComboBox_Macro.SelectedIndex + 1).ToString();
            DirectoryDetect();

            int Index = ComboBox_Macro.SelectedIndex;
            //寫檔給Driver
            string MacroString = "";

            // The profile index picks which macro name array gets the new name. The whole array is
            // then joined with commas, so {"A","B","C"} becomes "A,B,C".
            if (ComboBox_Profile.SelectedIndex == 0)
            {
                List_MacroName_1[Index] = TextBox_RenameMacro.Text;
                for (int i = 0; i < List_MacroName_1.Length; i++)
                {
                    if (i == 0) MacroString = List_MacroName_1[i]; else MacroString = MacroString + "," + List_MacroName_1[i];
                }

            }
            else if (ComboBox_Profile.SelectedIndex == 1)
            {
                List_MacroName_2[Index] = TextBox_RenameMacro.Text;
                for (int i = 0; i < List_MacroName_2.Length; i++)
                {
                    if (i == 0) MacroString = List_MacroName_2[i]; else MacroString = MacroString + "," + List_MacroName_2[i];
                }
            }
            else if (ComboBox_Profile.SelectedIndex == 2)
            {
                List_MacroName_3[Index] = TextBox_RenameMacro.Text;
                for (int i = 0; i < List_MacroName_3.Length; i++)
                {
                    if (i == 0) MacroString = List_MacroName_3[i]; else MacroString = MacroString + "," + List_MacroName_3[i];
                }
            }


            // The macro name file is named by the 1-based profile number, not the macro slot.
            // Profile index 2 writes "..._Macro3", which holds the comma list as one line.
            using (FileStream WriteFile = new FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType + "\\" + DataCenter._MainWindow.KeyboardType + "_Macro" + (ComboBox_Profile.SelectedIndex + 1).ToString(), FileMode.Create))
            {
                using (StreamWriter Writer = new StreamWriter(WriteFile))
                {
                    Writer.WriteLine(MacroString);
                }
            }

            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.bRename = true;
            // The same flag-and-reselect sequence as in the profile handler keeps the renamed
            // macro selected.
            ComboBox_Macro.Items[Index] = TextBox_RenameMacro.Text;
            ComboBox_Macro.SelectedIndex = Index;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.bRename = false;

            Border_Caret.Visibility = System.Windows.Visibility.Hidden;
        }

        #endregion
    }
}
