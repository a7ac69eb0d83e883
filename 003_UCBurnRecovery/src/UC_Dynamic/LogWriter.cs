/*
 * Appends timestamped log lines to a file under the common application data folder, through one
 * shared instance created on first use of GlobalInstance. The constructor makes the folder and
 * builds a caller tag from the assembly name and a neighbouring DLL's file version. It also
 * deletes the log once it reaches 20000 lines. Each WriteLine then opens, appends to and closes
 * the file, and SetFullPath changes the target for all later writes of that instance.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UC_Dynamic
{
    internal class LogWriter : TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        private string mFullPath;
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;

        private static LogWriter __globalInstance;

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
            get
            {
                return Encoding.UTF8;
            }
        }

        public LogWriter()
        {
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            // A fixed culture keeps the timestamp format the same on every machine.
            mFormatProvider = new CultureInfo("en-us");
            mFilename = "PELRAVELRecovery.log";
            mPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\NoteBook\\Burn Recovery\\";
            try
            {
                if (!Directory.Exists(mPath))
                {
                    Directory.CreateDirectory(mPath);
                }
            }
            catch
            {
            }

            mFullPath = Path.Combine(mPath, mFilename);
            // The tag is the assembly name without its "PELRAVEL " prefix; the version is appended
            // below only if it can be read.
            mCallerName = assemblyName.Name.Replace("PELRAVEL ", "");

            try
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "UC_NB_Burn Recovery.dll"));
                mCallerName = mCallerName + " " + versionInfo.FileVersion;
            }
            catch
            {
            }

            try
            {
                // Checked only when an instance is built, so the file can grow past the limit
                // during a run.
                if (File.Exists(mFullPath) && File.ReadLines(mFullPath).Count() >= 20000)
                {
                    File.Delete(mFullPath);
                }
            }
            catch
            {
            }
        }

        public void SetFullPath(string fullPath)
        {
            mFullPath = fullPath;
        }

        /// <summary>
        /// The new path stays in effect for all later WriteLine calls, not just this one.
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
                using (StreamWriter writer = File.AppendText(mFullPath))
                {
                    string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", mFormatProvider);
                    // Resulting line: "yyyy-MM-dd HH:mm:ss [tag] : content".
                    line = line + " [" + mCallerName + "] : " + logContent;
                    writer.WriteLine(line);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                // Write failures never reach the caller; only the message goes to the console.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
