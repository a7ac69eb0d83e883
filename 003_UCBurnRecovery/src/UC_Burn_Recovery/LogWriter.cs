/*
 * Appends timestamped lines to a log file under the common application data folder. The file is
 * opened and closed on every write, so no handle is held between calls. Callers mostly share the
 * lazily created GlobalInstance. The constructor fixes the path and a caller tag made from the
 * assembly name and a DLL's file version, and it deletes the file once it has 20000 lines so the
 * log restarts empty.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace UC_Burn_Recovery
{
    internal class LogWriter : TextWriter, IDisposable
    {
        private readonly string mFilename;
        private readonly string mPath;

        private string mFullPath;
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;

        private static LogWriter __globalInstance;
        /// <summary>
        /// Created on first access; every later access returns the same writer, so a SetFullPath
        /// call on it affects all of its users.
        /// </summary>
        public static LogWriter GlobalInstance
        {
            get
            {
                if (__globalInstance == null)
                {
                    __globalInstance = new LogWriter();
                }

                return __globalInstance;
            }
        }

        public override Encoding Encoding { get { return Encoding.UTF8; } }
        public LogWriter()
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName();

            // A fixed en-us culture keeps timestamps in one format whatever the system locale is.
            mFormatProvider = new CultureInfo("en-us");
            DateTime.Now.ToString("yyyy-MM-dd", mFormatProvider);
            mFilename = "PELRAVELRecovery.log";
            mPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\NoteBook\Burn Recovery\";
            try
            {
                if (!Directory.Exists(mPath)) //set the path to the correct directory
                {
                    Directory.CreateDirectory(mPath);
                }
            }
            catch
            { }
            mFullPath = Path.Combine(mPath, mFilename);
            // This tag goes into every line: the assembly name, then a space and the DLL's
            // FileVersion. If the version cannot be read, the name is used alone.
            mCallerName = assemblyName.Name.Replace("PELRAVEL ", "");
            try
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "UC_NB_Burn Recovery.dll"));
                mCallerName += " " + fvi.FileVersion;
            }
            catch { }

            // clear the log file size over 20000 line
            try
            {
                if (File.Exists(mFullPath))
                {
                    // Counting reads the whole file once per construction. At 20000 lines or more
                    // the file is deleted, and the next write creates a new one.
                    if (File.ReadLines(mFullPath).Count() >= 20000) // if log size more than , delete all the file the create new PELRAVELRecovery.log file 
                    {
                        File.Delete(mFullPath);
                    }
                }
            }
            catch { }
        }
        public void SetFullPath(string fullPath)
        {
            mFullPath = fullPath;
        }
        /// <summary>
        /// The new path stays in effect for every later write from this instance, not only this
        /// one.
        /// </summary>
        public void WriteLine(string logContent, string fullPath)
        {
            SetFullPath(fullPath);
            WriteLine(logContent);
        }
        /// <summary>
        /// Opens the file for appending, writes one line and disposes the writer, so each call
        /// stands alone.
        /// </summary>
        public override void WriteLine(string logContent)
        {
            try
            {
                using (var writer = File.AppendText(mFullPath))
                {
                    // Each line reads as the timestamp, the caller tag in brackets, a colon and
                    // the message.
                    string CurrentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", mFormatProvider);
                    CurrentTime += " [" + mCallerName + "] : " + logContent;
                    writer.WriteLine(CurrentTime);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                // Write failures, such as a locked file, are only echoed to the console and never
                // reach the caller.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
