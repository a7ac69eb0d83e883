// The layout of the image/package define files (<Path_Data>Trident_HMI.dat, MEG_VisionX.dat): JSON
// groups of files, each group for the models (MKT names) it lists, read by EX_DefineImage.
using System.Collections.Generic;

namespace API_Dynamic
{
    internal class Define_ImageData
    {
        public List<Group_Define> List_Defines { get; set; } = new List<Group_Define>();

        internal class Group_Define
        {
            public List<string> MKT { get; set; }
            public string Version { get; set; }
            public string Package_Version { get; set; }
            public List<FileData> List_Files { get; set; }
        }

        internal class FileData
        {
            /// <summary>Path below "<Path_Root>Gaming Gear\" and below the download site, with '/'.</summary>
            public string Name { get; set; }
            /// <summary>SHA-256 of the file, lower-case hex.</summary>
            public string SHA256 { get; set; }
        }
    }
}
