/*
 * Describes an update manifest as data-contract classes, where each group carries a date, MKT
 * strings, file entries with SHA256 values, version strings and themes. A theme resolves its
 * URI_Path by putting the system drive in place of {sd}, and each asset appends its URISource to
 * that base to form a full file path.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;
using System.Security.Policy;
using System.CodeDom;
using System.IO;

namespace RalleRix
{
    public class MEG_VisionX
    {
        [DataMember(Name = "Group")]
        public List<GroupItem> Group { get; set; }
    }

    [DataContract]
    public class GroupItem
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }

        [DataMember(Name = "MKT")]
        public List<string> MKT { get; set; }

        /// <summary>
        /// The key "Files" binds to List_Files, whose elements are FileData; FileItem has the same
        /// two members but is not referenced here.
        /// </summary>
        [DataMember(Name = "Files")]
        public List<FileData> List_Files { get; set; }

        [DataMember(Name = "Version")]
        public string Version { get; set; }

        [DataMember(Name = "Package_Version")]
        public string Package_Version { get; set; }

        [DataMember(Name = "Themes")]
        public List<Theme> Themes { get; set; }
    }
    [DataContract]
    public class FileItem
    {
        [DataMember(Name = "Name")]
        public string Name { get; set; }
        [DataMember(Name = "SHA256")]
        public string SHA256 { get; set; }
    }
    [DataContract]
    public class Theme
    {
        [DataMember(Name = "ThemeName")]
        public string ThemeName { get; set; }
        [DataMember(Name = "URI_Path")]
        public string URI_Path { get; set; }
        [DataMember(Name = "Assets")]
        public List<Asset> Assets { get; set; }
        [DataMember(Name = "Color")]
        public string Color { get; set; }

        // 将 URI_Path 中 {sd} 替换为系统所在的磁盘根目录（如 C:）
        public string ResolveBasePath()
        {
            if (string.IsNullOrEmpty(URI_Path))
                return null;

            string basePath = URI_Path;
            // Example: a SystemDirectory of "C:\Windows\system32" gives the root "C:\", which is
            // trimmed to "C:", so "{sd}\Themes" becomes "C:\Themes". A path without {sd} is
            // returned unchanged.
            string diskRoot = Path.GetPathRoot(Environment.SystemDirectory);
            return basePath.Replace("{sd}", diskRoot.TrimEnd('\\')); // "C:"
        }

        /// <summary>
        /// Picks the first asset whose Key matches case-insensitively. Returns null when none
        /// matches, when URI_Path is empty, or when that asset has no URISource. Assets must be
        /// non-null.
        /// </summary>
        public string GetAssetFullPath(string key)
        {
            var asset = Assets.Find(a => a.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
            if (asset == null) return null;

            string basePath = ResolveBasePath();
            return asset.GetFullPath(basePath);
        }

        public Asset GetAsset(string key)
        {
            return Assets.Find(a => a.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
        }
    }

    [DataContract]
    public class Asset
    {
        [DataMember(Name = "Key")]
        public string Key { get; set; }

        [DataMember(Name = "URISource")]
        public string URISource { get; set; }

        // 把 resolvedBasePath + URISource 拼成完整文件路径
        public string GetFullPath(string resolvedBasePath)
        {
            if (string.IsNullOrEmpty(resolvedBasePath) || string.IsNullOrEmpty(URISource))
                return null;

            // Leading slashes are stripped because Path.Combine returns the second path alone when
            // it is rooted. So "\img\bg.png" on "C:\Themes" gives "C:\Themes\img\bg.png" rather
            // than "\img\bg.png".
            string rel = URISource.TrimStart('\\', '/');
            // The same combined path is also printed to the console.
            Console.WriteLine(System.IO.Path.Combine(resolvedBasePath, rel));
            return System.IO.Path.Combine(resolvedBasePath, rel);
        }
    }
    [DataContract]
    public class FileData
    {
        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "SHA256")]
        public string SHA256 { get; set; }
    }
}
