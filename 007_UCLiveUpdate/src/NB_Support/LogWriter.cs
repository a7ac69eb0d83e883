/*
 * Appends timestamped, caller-tagged lines to a UTF-8 log file and keeps that file under a line
 * limit. Construction derives the file path from the executing assembly's name and location, then
 * trims any existing file before the first write. Every WriteLine call reopens the file for
 * append, walks the current stack to find the calling module and method, and builds a prefix from
 * them. The target path is mutable state that SetFullPath or the two-argument WriteLine replace
 * for all later writes, and each path change trims the new file again.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace NB_Support
{
    internal class LogWriter : TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        /// <summary>
        /// Not readonly because SetFullPath can redirect output after construction, while mFilename
        /// and mPath keep the values derived in the constructor.
        /// </summary>
        private string mFullPath;
        /// <summary>
        /// Used both in the line prefix and as a substring test on module names to recognize this
        /// library's own stack frames; when empty, every module name matches that test.
        /// </summary>
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;
        private int mMaxLineNum;
        private int mThreadId;
        private Assembly mEntryAssembly;

        private static LogWriter __globalInstance;
        public static LogWriter GlobalInstance
        {
            get
            {
                // Created lazily with the parameterless constructor, so the first access pays for
                // deriving the path and trimming the file.
                if (__globalInstance == null) { __globalInstance = new LogWriter(); }
                return __globalInstance;
            }
        }

        /// <summary>
        /// File.AppendText writes UTF-8, so this property reports the encoding actually used on
        /// disk.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        // Constructor
        public LogWriter()
        {
            try
            {
                var name = Assembly.GetExecutingAssembly().GetName();
                mFilename = name.Name + ".log";
                // The caller tag is the assembly name with "PELRAVEL" removed and trimmed.
                mCallerName = name.Name.Replace("PELRAVEL", "").Trim();
                mPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                mFullPath = Path.Combine(mPath, mFilename);
            }
            catch (Exception)
            {
                // Reached if any reflection or path call above throws; the fixed name and
                // directory then replace all derived values together.
                mFilename = "PELRAVEL_NB.log";
                mCallerName = "";
                mPath = @"C:\ProgramData\PELRAVEL\Notebook";
                mFullPath = Path.Combine(mPath, mFilename);
            }

            // A fixed culture keeps the timestamp format independent of the machine's regional
            // settings.
            mFormatProvider = new CultureInfo("en-us");
            mMaxLineNum = 20000;  //define max line
            // Trims an oversized existing file right away, before any line is appended.
            CleanLog(mMaxLineNum);
        }
        /// <summary>
        /// Same derivation as the parameterless constructor, except that a non-empty fullPath
        /// replaces the computed path; the fallback branch ignores fullPath.
        /// </summary>
        public LogWriter(string fullPath)
        {
            try
            {
                var name = Assembly.GetExecutingAssembly().GetName();
                mFilename = name.Name + ".log";
                mCallerName = name.Name.Replace("PELRAVEL", "").Trim();
                mPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                mFullPath = (string.IsNullOrEmpty(fullPath) ? Path.Combine(mPath, mFilename) : fullPath);
            }
            catch (Exception)
            {
                mFilename = "PELRAVEL_NB.log";
                mCallerName = "";
                mPath = @"C:\ProgramData\PELRAVEL\Notebook\PELRAVEL NBFoundation Service";
                mFullPath = Path.Combine(mPath, mFilename);
            }

            mFormatProvider = new CultureInfo("en-us");
            mMaxLineNum = 20000;  //define max line
            CleanLog(mMaxLineNum);
        }
        /// <summary>
        /// Redirects all later writes to fullPath, creates its directory when missing, then trims
        /// that file; an exception from the directory calls reaches the caller, unlike failures
        /// inside WriteLine.
        /// </summary>
        public void SetFullPath(string fullPath)
        { 
            mFullPath = fullPath;
            if (!Directory.Exists(Path.GetDirectoryName(fullPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            }

            CleanLog(mMaxLineNum);
        }
        /// <summary>
        /// The path change persists, so later single-argument WriteLine calls also go to fullPath.
        /// </summary>
        public void WriteLine(string logContent, string fullPath)
        {
            SetFullPath(fullPath);
            this.WriteLine(logContent);
        }

        public override void WriteLine(string logContent)
        {
            // write line to file
            try
            {
                // The file is opened and closed on every call, and any exception while building or
                // writing the line is swallowed, so a failed write drops the line silently.
                using (var w = File.AppendText(mFullPath))
                {
                    string sysName = "";
                    string sysFilename = "";

                    // add caller name, calling function
                    StackTrace stackTrace = new StackTrace();
                    // First walk: idx marks the first frame from a module whose name contains
                    // mCallerName; after that, the first frame from any other module, skipping
                    // mscorlib.dll and PresentationCore.dll, names the calling module.
                    int idx = -1;
                    for (int i = 0; i < stackTrace.FrameCount; i++)
                    {
                        var method = stackTrace.GetFrame(i).GetMethod();

                        if (idx < 0)
                        {
                            if (method.Module.Name.Contains(mCallerName))
                            {
                                idx = i;
                            }

                        }
                        else
                        {
                            string moduleName = method.Module.Name;
                            if (!moduleName.Contains(mCallerName) && !moduleName.Contains("mscorlib.dll") && !moduleName.Contains("PresentationCore.dll"))
                            {
                                sysName = method.Module.Name;
                                sysName = System.IO.Path.GetFileNameWithoutExtension(sysName);
                                sysFilename = method.Module.Name;
                                break;
                            }
                        }

                    }

                    // exclude is this file, and others
                    string funname = "";
                    // Second walk picks the first method in that calling module whose name
                    // contains neither "writeline" nor "log" in any case, so logging helpers in
                    // the caller are passed over; with no calling module found, no module name
                    // matches and funname stays empty.
                    StackTrace str = new StackTrace();
                    for (int i = 0; i < str.FrameCount; i++)
                    {
                        MethodBase m = str.GetFrame(i).GetMethod();
                        if ((m.Name.ToLowerInvariant().Contains("WriteLine".ToLowerInvariant()) == false) && (m.Name.ToLowerInvariant().Contains("log") == false) && (m.Module.Name == sysFilename))
                        {
                            funname = m.Name;
                            break;
                        }
                    }

                    mThreadId = Thread.CurrentThread.ManagedThreadId;

                    try
                    {
                        mEntryAssembly = System.Reflection.Assembly.GetEntryAssembly();
                    }
                    catch (Exception)
                    {
                        mEntryAssembly = null;
                    }

                    string entry_mname = "";
                    string entry_dfname = "";
                    try
                    {
                        // Falls back to the entry assembly's name when no calling module was
                        // found; if GetEntryAssembly returned null, the resulting exception leaves
                        // the name empty.
                        entry_mname = string.IsNullOrEmpty(sysName) ? mEntryAssembly.GetName().Name : sysName;
                    }
                    catch (Exception)
                    {
                        entry_mname = "";
                    }
                    try
                    {
                        Module[] mArray = mEntryAssembly.GetModules();
                        if (mArray != null && mArray.Length > 0)
                        {
                            entry_dfname = mArray[0].Name;
                        }
                    }
                    catch (Exception) { }

                    // Example: with mCallerName "Core", calling module "App.exe" and method "Run",
                    // the line is the timestamp, then " [Core:App:Run] " and logContent.
                    string str1 = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", mFormatProvider);

                    if (!string.IsNullOrEmpty(mCallerName))
                    {
                        str1 += " [" + mCallerName + ":";
                    }
                    if (!string.IsNullOrEmpty(entry_mname))
                    {
                        str1 += (entry_mname ?? "");
                    }
                    str1 += string.IsNullOrEmpty(funname) ? "" : ":" + funname;
                    str1 += "] " + logContent;



                    w.WriteLine(str1);

                    // Update the underlying file.
                    w.Flush();
                    w.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Trims the file from the start, so only the newest lines survive once the file exceeds
        /// maxLineNum.
        /// </summary>
        public void CleanLog(int maxLineNum)
        {
            // file is exist, write log file max line
            try
            {
                // ReadLines counts lines without loading the whole file, and the full read happens
                // only when a trim is needed; errors such as a locked file are swallowed and leave
                // the file unchanged.
                if (File.Exists(mFullPath) && File.ReadLines(mFullPath).Count() > maxLineNum)
                {
                    var listBeyounchReadWrite = File.ReadAllLines(mFullPath).ToList();
                    // Keeps the last 75 percent of the limit: for maxLineNum 20000 and a
                    // 20001-line file, 20001 - 15000 = 5001 lines are removed, leaving 15000.
                    listBeyounchReadWrite.RemoveRange(0, listBeyounchReadWrite.Count - (int)(maxLineNum * 0.75));

                    while ((int)listBeyounchReadWrite.Count() > maxLineNum)
                    {
                        listBeyounchReadWrite.RemoveAt(0);
                    }


                    // Rewrites the whole file with only the kept lines.
                    File.WriteAllLines(mFullPath, listBeyounchReadWrite.ToArray());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
