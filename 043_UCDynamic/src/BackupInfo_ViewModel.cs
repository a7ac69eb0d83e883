/*
 * Plain data holder that pairs a backup image (file name, path, and a creation time kept as a
 * string) with its source drive (model, drive map, and total size in whole megabytes).
 */
namespace UC_Dynamic
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;

    public class BackupInfo_ViewModel
    {
        public string SourceModelName { get; set; }

        public string SourceDriverMap { get; set; }

        public int SourceTotalSize_MB { get; set; }

        public string ImageFileName { get; set; }

        public string ImageFilePath { get; set; }

        public string ImageFileCreateTime { get; set; }
    }
}
