using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuavaZa.Helper;

namespace QuavaZa
{
    /// <summary>
    /// Members the page's other files call and no file held, written from their callers.
    /// </summary>
    public partial class UC_MainEntry : UserControl
    {
        /// <summary>
        /// The image table being loaded (key "folder?file"), shared by UI_ResultReLoad, LoadImage and
        /// CheckDictoryExit; count is the number of keys handled so far and wait stays true until all are.
        /// </summary>
        private Dictionary<string, string> ImageList = new Dictionary<string, string>();
        private int count = 0;
        private bool wait = true;

        /// <summary>
        /// The file name of the item being built by the thumbnail loaders.
        /// </summary>
        private string FileName = "";

        /// <summary>
        /// Stands for a hidden or excluded file, whose thumbnail is not decoded.
        /// </summary>
        private readonly Image Undisplayable = new Image();

        /// <summary>
        /// The saved result arrangement (Small, Medium, Large or Columnar).
        /// </summary>
        private string Arrangement => Properties.Settings.Default.Arrangement;

        /// <summary>
        /// Tells whether the image list holds a value of the given kind for the key: md5 (32 hex
        /// digits), resolution ("width,height"), date, vectortype (true/false), colordata or tagdata
        /// (any text).
        /// </summary>
        private bool CheckDictoryExit(string Key, string Kind)
        {
            if (Key == null || !ImageList.TryGetValue(Key, out string Value) || string.IsNullOrEmpty(Value))
            {
                return false;
            }
            switch (Kind)
            {
                case "md5":
                    return Value.Length == 32 && Value.All(Uri.IsHexDigit);
                case "resolution":
                    string[] split = Value.Split(',');
                    return split.Length == 2 && double.TryParse(split[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _) && double.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                case "date":
                    return DateTime.TryParse(Value, out _);
                case "vectortype":
                    return Value.IndexOf("true", StringComparison.OrdinalIgnoreCase) > -1 || Value.IndexOf("false", StringComparison.OrdinalIgnoreCase) > -1;
                case "colordata":
                case "tagdata":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Registers the folder of a loaded item (shown, added by a move) when no watched folder
        /// holds it yet, then rebuilds the folder combobox.
        /// </summary>
        private void UI_FolderComboboxAdd(ResultItemUserControl ResultItem)
        {
            if (!string.IsNullOrEmpty(ResultItem.Label) && FindOwningFolder(ResultItem.Label, FolderPathList.Keys) == null)
            {
                FolderPathList.Add(ResultItem.Label, new List<string>() { "True", "Move" });
            }
            FoldercheckboxAdd();
        }

        /// <summary>
        /// The folder path as the analyser takes it: doubled backslashes collapsed, a network
        /// share's leading pair kept.
        /// </summary>
        private static string AnalyserFolderPath(string path)
        {
            return path.StartsWith(@"\\") ? @"\\" + path.Substring(2).Replace(@"\\", @"\") : path.Replace(@"\\", @"\");
        }

        /// <summary>
        /// Adds a file created in a watched folder to the library through UI_ReLoad_CurrentImage,
        /// which takes its file from CurrentFolderPath; the folder path is put back once that call
        /// has read it (before its first await).
        /// </summary>
        private void CatchImageFromCreate(string FilePath)
        {
            string FolderPath = CurrentFolderPath;
            CurrentFolderPath = FilePath;
            UI_ReLoad_CurrentImage(this, false);
            CurrentFolderPath = FolderPath;
        }

        /// <summary>
        /// Sets the four filter comboboxes to the filters in force (items in the order of the
        /// SelectionChanged handlers; "-" is the first item).
        /// </summary>
        private void updateFilterCombobox()
        {
            UITypeFilterCombobox.SelectedIndex = Math.Max(0, Array.IndexOf(new string[] { "-", "JPG", "PNG", "BMP", "GIF", "TIFF" }, FilterType));
            UISizeFilterCombobox.SelectedIndex = Math.Max(0, Array.IndexOf(new string[] { "-", "Small", "Medium", "Large" }, FilterSize));
            UIDateFilterCombobox.SelectedIndex = Math.Max(0, Array.IndexOf(new string[] { "-", "Past 24 hours", "Past week", "Past month", "Past year" }, FilterDate));
            UIColorFilterCombobox.SelectedIndex = Math.Max(0, Array.IndexOf(new string[] { "-", "Red", "Orange", "Yellow", "Green", "Blue", "Deep Blue", "Purple", "Pink", "White", "Grey", "Black", "Brown" }, FilterColor));
        }

        /// <summary>
        /// The chosen folder holds no supported image: the scan popup closes and the warning shows.
        /// </summary>
        private void ShowNoImageWarning()
        {
            UI_Popup_ScanImage.Visibility = Visibility.Collapsed;
            UI_WaringTextBox.Text = (string)FindResource("SIF_T_NoImage");
            UI_Popup_WaringMessageBox.Visibility = Visibility.Visible;
        }
    }
}
