/*
 * Appends timestamped lines to one log file and trims that file once it grows past a line limit. A
 * constructor derives the path from the executing assembly's name and folder, falls back to fixed
 * names if that lookup throws, and then calls CleanLog. SetFullPath can redirect later writes and
 * trims again. Each WriteLine opens, appends to and closes the file, with a bracketed prefix built
 * from the caller name and, when that name equals "WMIACPI2", from module and method names found
 * by walking the stack. Errors while writing or trimming are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.ServiceProcess;

namespace LogWriter_GALVOVIK
{
    public class LogWriter: TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        /// <summary>
        /// Not readonly because SetFullPath replaces the target after construction.
        /// </summary>
        private string mFullPath;
        /// <summary>
        /// The executing assembly's name with "PELRAVEL" removed and trimmed. It chooses the prefix
        /// format and whether WriteLine walks the stack.
        /// </summary>
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;
        /// <summary>
        /// The line limit that CleanLog applies when called from the constructors and SetFullPath.
        /// </summary>
        private int mMaxLineNum;
        private int mThreadId;
        private Assembly mEntryAssembly;
        private static LogWriter __globalInstance;
        /// <summary>
        /// Created on first access with the parameterless constructor's default path, then reused
        /// by every later read.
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

        public override System.Text.Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }

        public LogWriter()
        {

            try
            {
                AssemblyName thisAssemblyName = Assembly.GetExecutingAssembly().GetName();
                mFilename = thisAssemblyName.Name + ".log";
                mCallerName = thisAssemblyName.Name.Replace("PELRAVEL", "").Trim();
                // The log sits beside the executing assembly, named after it with a .log
                // extension.
                mPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                mFullPath = Path.Combine(mPath, mFilename);
            }
            catch (Exception)
            {
                // If any step above throws, every path field falls back to a fixed value, so the
                // readonly fields are still assigned.
                mFilename = "WMIACPI2.log";
                mCallerName = "";
                mPath = "C:\\ProgramData\\Notebook";
                mFullPath = Path.Combine(mPath, mFilename);
            }

            mFormatProvider = new CultureInfo("en-us");
            mMaxLineNum = 20000;
            // Trims an existing oversized file before the first write.
            CleanLog(mMaxLineNum);

        }

        public LogWriter(string fullPath)
        {

            try
            {
                AssemblyName thisAssemblyName = Assembly.GetExecutingAssembly().GetName();
                mFilename = thisAssemblyName.Name + ".log";
                mCallerName = thisAssemblyName.Name.Replace("PELRAVEL", "").Trim();
                mPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // A null or empty fullPath falls back to the file beside the executing assembly.
                mFullPath = string.IsNullOrEmpty(fullPath) ? Path.Combine(mPath, mFilename) : fullPath;
            }
            catch (Exception)
            {
                mFilename = "WMIACPI2.log";
                mCallerName = "";
                mPath = "C:\\ProgramData\\PELRAVEL\\Notebook\\PELRAVEL NBFoundation Service";
                mFullPath = Path.Combine(mPath, mFilename);
            }

            mFormatProvider = new CultureInfo("en-us");
            mMaxLineNum = 20000;
            CleanLog(mMaxLineNum);
        }

        public void SetFullPath(string fullPath)
        {
            mFullPath = fullPath;
            // Creating the parent folder here keeps the later File.AppendText from failing on a
            // missing directory.
            if (!Directory.Exists(Path.GetDirectoryName(fullPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            }
            CleanLog(mMaxLineNum);
        }

        /// <summary>
        /// The target changes for every later write, not just this line, and the file is trimmed
        /// before writing.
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
                // The file is opened per call and closed on leaving, so nothing stays open between
                // writes. Any exception in the method is caught and the line is dropped.
                using (StreamWriter writer = File.AppendText(mFullPath)) 
                {

                    string callerName = "";
                    string callerModuleName = "";

                    // First stack walk: skip frames until one comes from a module whose name
                    // contains the caller name. Then take the first later module that is neither
                    // that one, mscorlib.dll nor PresentationCore.dll as the calling module.
                    if (!string.IsNullOrEmpty(mCallerName) && mCallerName.Equals("WMIACPI2"))
                    {
                        StackTrace st = new StackTrace();

                        int foundIndex = -1;
                        for (int i = 0; i < st.FrameCount; i++)
                        {
                            MethodBase mb = st.GetFrame(i).GetMethod();
                            if (foundIndex < 0)
                            {
                                if (mb.Module.Name.Contains(mCallerName))
                                {
                                    foundIndex = i;
                                }
                            }
                            else
                            {
                                string current = mb.Module.Name;
                                if (!current.Contains(mCallerName) && !current.Contains("mscorlib.dll") && !current.Contains("PresentationCore.dll"))
                                {
                                    callerName = mb.Module.Name;
                                    callerName = Path.GetFileNameWithoutExtension(callerName);
                                    callerModuleName = mb.Module.Name;
                                    break;
                                }
                            }
                        }

                    }

                    string methodName = "";

                    if (!string.IsNullOrEmpty(mCallerName) && mCallerName.Equals("WMIACPI2"))
                    {
                        // Second walk: take the first method in the calling module whose name
                        // contains neither "writeline" nor "log", ignoring case.
                        StackTrace st = new StackTrace();

                        for (int i = 0; i < st.FrameCount; i++)
                        {
                            MethodBase mb = st.GetFrame(i).GetMethod();
                            if (!mb.Name.ToLowerInvariant().Contains("WriteLine".ToLowerInvariant()) && !mb.Name.ToLowerInvariant().Contains("log"))
                            {
                                if (mb.Module.Name == callerModuleName)
                                {
                                    methodName = mb.Name;
                                    break;
                                }
                            }
                        }
                    }

                    mThreadId = Thread.CurrentThread.ManagedThreadId;

                    try
                    {
                        mEntryAssembly = Assembly.GetEntryAssembly();
                    }
                    catch (Exception)
                    {
                        mEntryAssembly = null;
                    }

                    string entryName = "";

                    try
                    {
                        // Prefers the module name found on the stack; otherwise uses the entry
                        // assembly's name. A null entry assembly lands in the catch and leaves the
                        // name empty.
                        entryName = string.IsNullOrEmpty(callerName) ? mEntryAssembly.GetName().Name : callerName;
                    }
                    catch (Exception)
                    {
                        entryName = "";
                    }

                    try
                    {
                        Module[] modules = mEntryAssembly.GetModules();
                        if (modules != null && modules.Length > 0)
                        {
                            string path = modules[0].Name;
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // With caller name Foo and entry assembly App, a line reads "<timestamp>
                    // [Foo:App] text". With WMIACPI2, module M and method Run found on the stack,
                    // it reads "<timestamp> [M:Run] text".
                    string logMessage = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", mFormatProvider);
                    if (!string.IsNullOrEmpty(mCallerName))
                    {
                        if (mCallerName.Equals("WMIACPI2"))
                        {
                            logMessage = logMessage + " [";
                        }
                        else
                        {
                            logMessage = logMessage + " [" + mCallerName + ":";
                        }
                    }
                    logMessage = logMessage + (!string.IsNullOrEmpty(entryName) ? entryName : "");
                    logMessage = logMessage + (string.IsNullOrEmpty(methodName) ? "" : ":"+methodName); 
                    logMessage = logMessage + "]" + " " + logContent;

                    writer.WriteLine(logMessage);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {
            }

        }

        public void CleanLog(int maxLineNum)
        {
            try
            {
                // ReadLines counts lazily, so a file within the limit is never loaded whole.
                if (File.Exists(mFullPath) && File.ReadLines(mFullPath).Count() > maxLineNum)
                {
                    List<string> fileLines = File.ReadAllLines(mFullPath).ToList();
                    // Keeps the newest 75% of the limit, which leaves headroom. With maxLineNum
                    // 20000 and 25000 lines, the first 10000 lines are removed and 15000 remain.
                    fileLines.RemoveRange(0, (fileLines.Count - ((int)(maxLineNum * 0.75))));
                    while (fileLines.Count() > maxLineNum)
                    {
                        fileLines.RemoveAt(0);
                    }

                    File.WriteAllLines(mFullPath, fileLines.ToArray());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
