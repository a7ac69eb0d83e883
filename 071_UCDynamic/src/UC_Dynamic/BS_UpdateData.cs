using System.Windows;

namespace UC_Dynamic
{
    /// <summary>
    /// One row of the update lists (binding source of their check boxes and templates), built by
    /// C_Live_Update.Generate_BDData from a Define_Package of DataCenter.List_Define_LU.
    /// </summary>
    public class BS_UpdateData
    {
        /// <summary>Position in C_Live_Update.List_UpdateData.</summary>
        public int Index { get; set; }
        /// <summary>Position of the source entry in DataCenter.List_Define_LU.</summary>
        public int TargetArrayIndex { get; set; }
        public string Component { get; set; }
        public int iType { get; set; }
        public string TypeName { get; set; }
        public int Level { get; set; }
        public string DisplayStr { get; set; }
        public string Info_Content { get; set; }
        public Visibility Info_Visibility { get; set; }
        public string LocalVer { get; set; }
        public string OnlineVer { get; set; }
        /// <summary>Size as shown ("1.5 MB", "12 KB", "300 Bytes").</summary>
        public string Size { get; set; }
    }
}
