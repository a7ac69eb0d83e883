using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    /// <summary>
    /// Native libraries shipped as resources of this assembly: read a resource's bytes, write them
    /// to a file in the temporary folder, and load that file.
    /// </summary>
    public static class EmbeddedResourceUtil
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "UC_Gaming Gear");

        /// <summary>The bytes of a resource of this assembly given by its path; null when absent.</summary>
        public static byte[] LoadBitmapFromResource(string path, bool throwIfMissing)
        {
            try
            {
                var info = Application.GetResourceStream(new Uri("pack://application:,,,/UC_Gaming Gear;component" + path));
                if (info == null)
                    return null;
                using (var ms = new MemoryStream())
                {
                    info.Stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
            catch (IOException)
            {
                if (throwIfMissing)
                    throw;
                return null;
            }
        }

        public static void ExtractEmbeddedDlls(string dllName, byte[] content)
        {
            if (content == null)
                return;
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, dllName), content);
        }

        public static IntPtr LoadDll(string dllName)
        {
            return LoadLibrary(Path.Combine(Folder, dllName));
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);
    }
}
