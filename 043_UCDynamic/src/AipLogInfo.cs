/*
 * Plain record for one log entry: its creation time, the action, the result, and the disk size and
 * sector kept as text, with no logic or validation.
 */
namespace UC_Dynamic
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;

    public class AipLogInfo
    {
        public DateTime Log_CreateTime { get; set; }

        public string Action { get; set; }

        public string DiskSize { get; set; }

        public string Result { get; set; }

        public string Sector { get; set; }
    }
}
