/*
 * Appends timestamped, caller-tagged lines to a log file under the common application data folder.
 * The constructor sets the folder, file name, caller label and en-us culture, creating the folder
 * if it is missing and deleting a log that has grown large. Each write opens the file for append,
 * writes one line and closes it, so no handle stays open between calls.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;


namespace API_Dynamic
{
    internal class LogWriter : TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        private string mFullPath;
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;

        private static LogWriter __globalInstance;
        /// <summary>
        /// The first read constructs the writer, which runs the folder and size checks; later reads
        /// return that same instance.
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

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public LogWriter()
        {
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            mFormatProvider = new CultureInfo("en-us");
            string date = DateTime.Now.ToString("yyyy-MM-dd", mFormatProvider);

            mFilename = "PELRAVELRecovery.log";
            mPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\NoteBook\Burn Recovery\";
            try
            {
                // Determine whether the directory exists.
                if (!Directory.Exists(mPath))
                {
                    // Create the directory if it does not exist.
                    Directory.CreateDirectory(mPath);
                }
            }
            catch { }
            
            mFullPath = Path.Combine(mPath, mFilename);
            // An assembly named "PELRAVEL X" gives the label "X"; the version of the DLL beside it
            // is appended when readable, otherwise the label is left as is.
            mCallerName = assemblyName.Name.Replace("PELRAVEL ", "");
            try
            {
                FileVersionInfo ver = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "API_NB_Burn Recovery.dll"));
                mCallerName += " " + ver.FileVersion;
            }
            catch
            {
            }

            try
            {
                // Counting reads the whole file; at 20000 lines or more it is deleted so the next
                // write starts a fresh log, and any IO error leaves it untouched.
                if (File.Exists(mFullPath) && File.ReadLines(mFullPath).Count() >= 20000)
                {
                    File.Delete(mFullPath);
                }
            }
            catch { }

        }

        public void SetFullPath(string fullPath)
        {
            this.mFullPath = fullPath;
        }

        /// <summary>
        /// The new path stays in effect for every later write on this instance.
        /// </summary>
        public void WriteLine(string logContent, string fullPath)
        {
            SetFullPath(fullPath);
            WriteLine(logContent);
        }

        /// <summary>
        /// Lines take the form "time [caller] : content"; an error while opening or writing is
        /// printed to the console rather than thrown.
        /// </summary>
        public override void WriteLine(string logContent)
        {
            try
            {
                using (StreamWriter w = System.IO.File.AppendText(this.mFullPath))
                {
                    string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", mFormatProvider);
                    string time_caller_str = time + " " + "[" + this.mCallerName + "]" + " : ";
                    string curLogStr = time_caller_str + logContent;
                    w.WriteLine(curLogStr);
                    w.Flush();
                    w.Close();

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

    }
}
