// Stand-in for the Windows API Code Pack's CommonOpenFileDialog (called members only): picks a folder
// with the Windows Forms folder browser, or a file with the Windows Forms open-file dialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }
        public bool AddToMostRecentlyUsedList { get; set; } = true;
        public bool AllowNonFileSystemItems { get; set; }
        public bool EnsureFileExists { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureReadOnly { get; set; }
        public bool EnsureValidNames { get; set; }
        public bool Multiselect { get; set; }
        public bool ShowPlacesList { get; set; } = true;
        public string Title { get; set; } = "";

        /// <summary>The chosen folder or file; empty until the dialog closes with Ok.</summary>
        public string FileName { get; private set; } = "";

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = Title;
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return CommonFileDialogResult.Cancel;
                    }
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.CheckFileExists = EnsureFileExists;
                dialog.CheckPathExists = EnsurePathExists;
                dialog.Multiselect = Multiselect;
                dialog.ReadOnlyChecked = EnsureReadOnly;
                dialog.AddExtension = false;
                dialog.Title = Title;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return CommonFileDialogResult.Cancel;
                }
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
