using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UC_Mystic_Light
{
    /// <summary>
    /// The profile files of the lighting page (ML3.cfg, ProfileInfo.cfg, Profile_N.cfg, Log_err.txt)
    /// in the Windows profile-file layout: "[Section]" lines, each followed by "Key=Value" lines. A
    /// name without a folder is taken in the profile folder (Folder, the same folder as
    /// MainData.DirPath). Every call reads the file anew, and every write rewrites it, so two
    /// objects on the same file always see each other's values.
    /// </summary>
    public class Class_INI
    {
        /// <summary>
        /// The profile folder: MainData.DirPath (the profile folder on the Windows drive) unless set
        /// to another; read only when a name without a folder is opened.
        /// </summary>
        public static string Folder
        {
            get { return folder ?? PageFolder(); }
            set { folder = value; }
        }

        private static string folder;

        /// <summary>
        /// Apart from Folder so that MainData (and the views its fields name) is loaded only when the
        /// page's own folder is wanted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string PageFolder()
        {
            return MainData.DirPath;
        }

        private static readonly object FileLock = new object();

        public readonly string FilePath;

        public Class_INI(string FileName)
        {
            FilePath = Path.IsPathRooted(FileName) ? FileName : Path.Combine(Folder, FileName);
        }

        /// <summary>
        /// The value of Key in Section, or Default when the file, the section or the key is missing.
        /// Section and key names are matched without regard to case, as the Windows profile
        /// functions do.
        /// </summary>
        public string IniReadValue(string Section, string Key, string Default = "")
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, Section);
            if (start < 0)
                return Default;
            for (int i = start + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return lines[i].Substring(eq + 1).Trim();
            }
            return Default;
        }

        /// <summary>
        /// Sets Key in Section to Value, adding the section and the key when they are missing, and
        /// creates the file and its folder when needed.
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            lock (FileLock)
            {
                List<string> lines = ReadLines();
                int start = FindSection(lines, Section);
                if (start < 0)
                {
                    lines.Add("[" + Section + "]");
                    lines.Add(Key + "=" + Value);
                }
                else
                {
                    int end = start + 1;
                    bool found = false;
                    for (; end < lines.Count && !IsSection(lines[end]); end++)
                    {
                        int eq = lines[end].IndexOf('=');
                        if (eq > 0 && string.Equals(lines[end].Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                        {
                            lines[end] = Key + "=" + Value;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // After the section's last key, ahead of the blank lines that end it.
                        while (end > start + 1 && lines[end - 1].Trim().Length == 0)
                            end--;
                        lines.Insert(end, Key + "=" + Value);
                    }
                }
                string folder = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                File.WriteAllLines(FilePath, lines, Encoding.UTF8);
            }
        }

        /// <summary>The section names in file order; empty when the file is missing.</summary>
        public List<string> IniGetSections()
        {
            List<string> sections = new List<string>();
            foreach (string line in ReadLines())
            {
                if (IsSection(line))
                    sections.Add(line.Trim().Substring(1, line.Trim().Length - 2));
            }
            return sections;
        }

        private List<string> ReadLines()
        {
            lock (FileLock)
            {
                if (!File.Exists(FilePath))
                    return new List<string>();
                return new List<string>(File.ReadAllLines(FilePath));
            }
        }

        private static bool IsSection(string line)
        {
            string s = line.Trim();
            return s.Length >= 2 && s[0] == '[' && s[s.Length - 1] == ']';
        }

        private static int FindSection(List<string> lines, string Section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSection(lines[i]) && string.Equals(lines[i].Trim().Substring(1, lines[i].Trim().Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
