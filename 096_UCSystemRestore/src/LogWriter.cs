/*
 * Appends timestamped lines to a log file in the common application data folder, reached through
 * the lazily created GlobalInstance. The constructor creates the folder, builds a caller tag from
 * the assembly name and the component DLL's file version, and deletes the log once it holds 20,000
 * lines. Each WriteLine opens the file in append mode, writes one line and closes it, so no handle
 * stays open between calls. Failures are written to the console instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UC_System_Restore
{
    internal class LogWriter : TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        private string mFullPath;
        private readonly CultureInfo mFormatProvider;
        private readonly string mCallerName;
        private static LogWriter __globalInstance;
        public static LogWriter GlobalInstance
        {
            get
            {
                if (LogWriter.__globalInstance == null)
                {
                    LogWriter.__globalInstance = new LogWriter();
                }
                return LogWriter.__globalInstance;
            }
        }
        public override Encoding Encoding
        {
            get
            {
                return Encoding.UTF8;
            }
        }

        public LogWriter()
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            // A fixed en-US culture keeps timestamp formatting the same whatever the user's
            // locale.
            this.mFormatProvider = new CultureInfo("en-us");
            DateTime now = DateTime.Now;
            now.ToString("yyyy-MM-dd", this.mFormatProvider);
            this.mFilename = "SystemRestore.log";
            this.mPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\NoteBook\\System Restore\\";
            try
            {
                if (!Directory.Exists(this.mPath))
                {
                    Directory.CreateDirectory(this.mPath);
                }
            }
            catch
            {
            }
            this.mFullPath = Path.Combine(this.mPath, this.mFilename);
            this.mCallerName = name.Name.Replace("PELRAVEL ", "");
            try
            {
                // If the DLL or its version cannot be read, the tag stays the bare assembly name.
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "UC_NB_System Restore.dll"));
                this.mCallerName = this.mCallerName + " " + versionInfo.FileVersion;
            }
            catch
            {
            }
            try
            {
                // Counting reads the whole file; at 20,000 or more lines the file is deleted and
                // the next write starts a fresh one.
                if (File.Exists(this.mFullPath) && File.ReadLines(this.mFullPath).Count<string>() >= 20000)
                {
                    File.Delete(this.mFullPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Changes the target of every later write through this instance, including the shared one.
        /// </summary>
        public void SetFullPath(string fullPath)
        {
            this.mFullPath = fullPath;
        }

        /// <summary>
        /// The new path stays in effect after this line.
        /// </summary>
        public void WriteLine(string logContent, string fullPath)
        {
            this.SetFullPath(fullPath);
            this.WriteLine(logContent);
        }

        public override void WriteLine(string logContent)
        {
            try
            {
                using (StreamWriter streamWriter = File.AppendText(this.mFullPath))
                {
                    DateTime now = DateTime.Now;
                    // Line layout: yyyy-MM-dd HH:mm:ss, then the tag in square brackets, a colon
                    // and the content.
                    string str = now.ToString("yyyy-MM-dd HH:mm:ss", this.mFormatProvider);
                    str = str + " [" + this.mCallerName + "] : " + logContent;
                    streamWriter.WriteLine(str);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
