/*
 * Appends timestamped lines to a log file that by default sits beside the executing assembly and
 * is named after it. SetFullPath, or the two-argument WriteLine, points later writes at another
 * file. Each WriteLine opens the file for append, writes one line and closes it, so no handle is
 * held between calls. A line carries the time, a caller label with this instance's hash code, the
 * module of the nearest caller outside IXTERIO.dll, and the thread id. Construction trims the
 * default file to its last 20000 lines, and write or trim errors reach only the console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Diagnostics; 
using System.Threading;

namespace NB_Support
{
    internal class LogWriter : TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        /// <summary>
        /// Not readonly because SetFullPath replaces it, and every later WriteLine then appends to
        /// the new file.
        /// </summary>
        private string mFullPath;
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;
        private int mMaxLineNum;
        /// <summary>
        /// Both this field and the next are overwritten by each WriteLine, so they only hold values
        /// from the most recent call.
        /// </summary>
        private int mThreadId;
        private Assembly mEntryAssembly;

        public override Encoding Encoding => Encoding.UTF8;

        private static LogWriter __globalInstance; //Singleton
        public static LogWriter GlobalInstance // Singleton
        {
            get
            {
                // Created on the first read of GlobalInstance; later reads return that same
                // object.
                if (__globalInstance == null)
                {
                    __globalInstance = new LogWriter();
                }
                return __globalInstance;
            }
        }

        public LogWriter()
        {
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            // For an assembly named Foo loaded from C:\App\Foo.dll, this gives the default path
            // C:\App\Foo.log.
            mFilename = assemblyName.Name + ".log";
            mPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            mFullPath = Path.Combine(mPath, mFilename);
            mFormatProvider = new CultureInfo("en-us");
            mCallerName = assemblyName.Name.Replace("PELRAVEL", "").Trim();
            mMaxLineNum = 20000;
            // Runs against the default path, since no SetFullPath can have happened yet. A missing
            // file makes the read throw, and CleanLog catches that.
            CleanLog(mMaxLineNum);
        }

        /// <summary>
        /// Also creates the parent folder when it is absent, because File.AppendText in WriteLine
        /// does not create folders.
        /// </summary>
        public void SetFullPath(string fullPath)
        {
            mFullPath = fullPath;
            if (!Directory.Exists(Path.GetDirectoryName(fullPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            }
        }

        public void WriteLine(string logContent, string fullPath)
        {
            SetFullPath(fullPath);
            WriteLine(logContent);
        }


        public override void WriteLine(string logContent)
        {
            try
            {
                using (StreamWriter streamWriter = File.AppendText(mFullPath))
                {
                    string filenameString = "";
                    var stackTrace = new StackTrace();
                    // Stays -1 until a frame from IXTERIO.dll is met; after that, the loop looks
                    // for the first frame from any other module.
                    int dllFrameIndex = -1;
                    // Frame 0 is this method and higher indexes are its callers, so the scan moves
                    // outward. With modules [Log.dll, IXTERIO.dll, IXTERIO.dll, App.exe], the
                    // first match is index 1 and the result is App.exe.
                    for (int i = 0; i < stackTrace.FrameCount; i++)
                    {
                        var stackFrame = stackTrace.GetFrame(i);
                        if (dllFrameIndex < 0)
                        {
                            if (stackFrame.GetMethod().Module.Name.Equals("IXTERIO.dll", StringComparison.InvariantCultureIgnoreCase))
                            {
                                dllFrameIndex = i;
                            }
                        }
                        else
                        {
                            //find next frame.
                            if (!stackFrame.GetMethod().Module.Name.Equals("IXTERIO.dll", StringComparison.InvariantCultureIgnoreCase))
                            {
                                filenameString = stackFrame.GetMethod().Module.Name;
                                Console.WriteLine(filenameString);
                                break;
                            }
                        }
                    }
                    mThreadId = Thread.CurrentThread.ManagedThreadId;
                    mEntryAssembly = Assembly.GetEntryAssembly();
                    // Falls back to the entry assembly's name when no IXTERIO.dll frame, or no
                    // frame after one, was found.
                    var filename = string.IsNullOrEmpty(filenameString) ? mEntryAssembly.GetName().Name : filenameString;
                    // Write the Timestamp to the file
                    var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", mFormatProvider);
                    // The finished line reads "yyyy-MM-dd HH:mm:ss.fff [Label(hash) :
                    // App.exe(ThreadId:7) : text"; the hash code tells lines from separate
                    // LogWriter instances apart.
                    timestamp += String.Format(" [{0}({1}) : ", mCallerName, GetHashCode());
                    timestamp += String.Format("{0}(ThreadId:{1}) : ", filename, mThreadId);
                    timestamp += logContent;
                    // Write a line of text to the file
                    streamWriter.WriteLine(timestamp);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
            catch (Exception ex)
            {
                // The line is dropped, and the exception goes no further than the console.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Keeps only the newest maxLineNum lines. ReadLines counts by streaming, so the full read
        /// and rewrite happen only when the file is over the limit: 20005 lines with a limit of
        /// 20000 loses the oldest 5.
        /// </summary>
        public void CleanLog(int maxLineNum)
        {
            try
            {
                if (File.ReadLines(mFullPath).Count() > maxLineNum)
                {
                    List<string> lines = File.ReadAllLines(mFullPath).ToList();
                    while (lines.Count() > maxLineNum)
                    {
                        lines.RemoveAt(0);
                    }
                    File.WriteAllLines(mFullPath, lines.ToArray());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
