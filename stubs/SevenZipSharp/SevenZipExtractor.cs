// Stand-in for SevenZipSharp's SevenZipExtractor: extracts a 7z archive into a folder, reporting
// progress per entry, with SharpCompress in place of 7-Zip's native library.
using System;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;

namespace SevenZip
{
    public sealed class SevenZipExtractor : SevenZipBase, IDisposable
    {
        private readonly string _archiveFullName;

        public event EventHandler<ProgressEventArgs> Extracting;
        public event EventHandler<EventArgs> ExtractionFinished;

        public SevenZipExtractor(string archiveFullName)
        {
            if (!File.Exists(archiveFullName))
                throw new SevenZipException("The archive \"" + archiveFullName + "\" does not exist.");
            _archiveFullName = archiveFullName;
        }

        /// <summary>
        /// Extracts every entry with its folders, overwriting files; raises Extracting after each
        /// entry and ExtractionFinished at the end.
        /// </summary>
        public void ExtractArchive(string directory)
        {
            try
            {
                using (var archive = SevenZipArchive.Open(_archiveFullName))
                {
                    var entries = archive.Entries.Where(e => !e.IsDirectory).ToList();
                    byte done = 0;
                    for (int i = 0; i < entries.Count; i++)
                    {
                        entries[i].WriteToDirectory(directory, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                        byte percent = (byte)((i + 1) * 100 / entries.Count);
                        Extracting?.Invoke(this, new ProgressEventArgs(percent, (byte)(percent - done)));
                        done = percent;
                    }
                }
            }
            catch (Exception ex) when (!(ex is SevenZipException))
            {
                throw new SevenZipException(ex.Message, ex);
            }
            ExtractionFinished?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }
}
