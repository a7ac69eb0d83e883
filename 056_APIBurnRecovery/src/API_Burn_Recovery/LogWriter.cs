/*
 * Appends timestamped lines to a log file in the common application data folder, through one
 * lazily created shared writer. The constructor creates the folder and builds the path and a
 * caller tag from the assembly name and a DLL's file version. It also deletes the log once it
 * holds 20000 lines. Each WriteLine then opens, appends to and closes the file.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Text;

namespace API_Burn_Recovery
{
    class LogWriter : TextWriter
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
                // Created on first access; later reads return this same writer, so callers share
                // its path and caller tag.
                if (__globalInstance == null)
                {
                    __globalInstance = new LogWriter();
                }

                return __globalInstance;
            }
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public LogWriter()
        {
            //Get AssemblyName
            var executing = Assembly.GetExecutingAssembly().GetName();

            mFormatProvider = new CultureInfo("en-us");
            DateTime.Now.ToString("yyyy-MM-dd", mFormatProvider);
            mFilename = "PELRAVELRecovery.log";
            mPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\NoteBook\\Burn Recovery\\";

            // A failure to create the folder is ignored here; later appends then fail and are
            // caught in WriteLine.
            try
            {
                if (!Directory.Exists(mPath))
                    Directory.CreateDirectory(mPath);
            }
            catch
            { }

            mFullPath = Path.Combine(mPath, mFilename);

            // Removes the prefix and its trailing space, leaving the rest of the assembly name as
            // the tag.
            mCallerName = executing.Name.Replace("PELRAVEL ", "");

            // If the DLL or its version can't be read, the tag stays the bare name.
            try
            {
                //FileVersion
                FileVersionInfo vi = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "API_NB_Burn Recovery.dll"));
                mCallerName += (" " + vi.FileVersion);
            }
            catch
            { }

            try
            {
                // Reads the whole file to count lines; at 20000 or more it is deleted so logging
                // starts a fresh file.
                if (File.Exists(mFullPath) && File.ReadLines(mFullPath).Count() >= 20000)
                    File.Delete(mFullPath);
            }
            catch
            { }

        }

        public void SetFullPath(string fullPath)
        {
            mFullPath = fullPath;
        }

        /// <summary>
        /// The new path sticks for every later write on this instance, not just this line.
        /// </summary>
        public void WriteLine(string logContent, string fullPath)
        {
            SetFullPath(fullPath);
            WriteLine(logContent);
        }

        public override void WriteLine(string logContent)
        {
            try
            {
                using (StreamWriter w = File.AppendText(mFullPath))
                {
                    var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", mFormatProvider);
                    // Line format is the timestamp, the caller tag in brackets, then the content.
                    timestamp = $"{timestamp} [{mCallerName}] : {logContent}";
                    w.WriteLine(timestamp);
                    w.Flush();
                    w.Close();
                }
            }
            catch (Exception ex)
            {
                // Write errors go to the console instead of being thrown, so a logging failure
                // doesn't stop the caller.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
