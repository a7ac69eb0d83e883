using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace UC_Liberator
{
    /// <summary>
    /// One tile of an icon folder's list (IconListItem) and of the icon search results: the icon of
    /// a Liberator_Icon (ID, FolderID, Path, tag), or with IsAdd the folder's "add icons" tile.
    /// IsEdit marks icons of a user folder (built-in ones cannot be edited), IsLock the folder's
    /// lock state, Deletemode the folder's delete mode.
    /// </summary>
    public class Icon : UserControl
    {
        private readonly Image Icon_Image = new Image();
        private string _path;

        public Icon(Guid FolderID, bool IsAdd, bool IsEdit = false)
        {
            this.FolderID = FolderID;
            this.IsAdd = IsAdd;
            this.IsEdit = IsEdit;
            Width = 60;
            Height = 60;
            Content = IsAdd ? (object)new TextBlock { Text = "+" } : Icon_Image;
        }

        public Guid ID { get; set; }
        public Guid FolderID { get; set; }
        public bool IsAdd { get; private set; }
        public bool IsEdit { get; set; }
        public bool IsLock { get; set; }
        public bool Deletemode { get; set; }
        public bool IsSelected { get; set; }
        public List<string> tag { get; set; }

        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                Icon_Image.Source = DataCenter._MainUI.GetIconBitMap(value);
            }
        }
    }
}
