/*
 * Appends timestamped lines to one log file and tags each line with the module and method that
 * called the logger, which it finds by walking the current stack trace. A shared instance is
 * created on first use through GlobalInstance. The constructors and SetFullPath trim the file back
 * below a line limit. Each WriteLine opens the file, appends one line and closes it again, so no
 * file handle is held between calls. Exceptions while writing or trimming are swallowed, so
 * logging never throws to the caller.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;

namespace LogWriter_NB_Support
{
    class LogWriter : TextWriter
    {
        private readonly string mFilename;
        private readonly string mPath;
        /// <summary>
        /// The only path that writing and trimming use; mPath and mFilename serve only to build its
        /// default value.
        /// </summary>
        private string mFullPath;
        /// <summary>
        /// This logger's own assembly name. Stack frames from modules whose names contain it count
        /// as logger frames and are skipped when looking for the caller.
        /// </summary>
        private readonly string mCallerName;
        private readonly CultureInfo mFormatProvider;
        /// <summary>
        /// CleanLog cuts the file back once it holds more lines than this.
        /// </summary>
        private int mMaxLineNum;
        private static LogWriter __globalInstance;
        private int mThreadId;
        private Assembly mEntryAssembly;
        public static LogWriter GlobalInstance
        {
            get
            {
                // The instance is built on the first access and reused after that, so every user
                // of GlobalInstance writes to the same path.
                if (LogWriter.__globalInstance == null)
                {
                    __globalInstance = new LogWriter();
                }

                return LogWriter.__globalInstance;
            }
        }
        public LogWriter()
        {
            try
            {
                mFilename = "NB_Support" + ".log";
                mCallerName = Assembly.GetExecutingAssembly().GetName().Name.Trim();
                mPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                     "PELRAVEL", "NoteBook");
                mFullPath = Path.Combine(mPath, mFilename);
            }
            catch (Exception)
            {
                // Used when the assembly name or special folder lookup throws. mCallerName is then
                // empty, and every module name contains an empty string, so the caller search
                // finds no caller module.
                mFilename = "NB_Support" + ".log";
                mCallerName = "";
                mPath = @"C:\ProgramData\PELRAVEL\Notebook";
                mFullPath = Path.Combine(mPath, mFilename);
            }
            mFormatProvider = new CultureInfo("en-us");
            mMaxLineNum = 20000;
            // Trims any file left from earlier runs before the first write.
            CleanLog(mMaxLineNum);
        }

        public LogWriter(string fullPath)
        {
            try
            {
                mFilename = "NB_Support" + ".log";
                mCallerName = Assembly.GetExecutingAssembly().GetName().Name.Trim();
                mPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                     "PELRAVEL", "NoteBook");
                // A null or empty argument keeps the default location.
                mFullPath = string.IsNullOrEmpty(fullPath) ? Path.Combine(mPath, mFilename) : fullPath;
            }
            catch (Exception)
            {
                mFilename = "NB_Support" + ".log";
                mCallerName = "";
                mPath = @"C:\ProgramData\PELRAVEL\Notebook\PELRAVEL NBFoundation Service";
                mFullPath = Path.Combine(mPath, mFilename);
            }
            mFormatProvider = new CultureInfo("en-us");
            mMaxLineNum = 20000;
            CleanLog(mMaxLineNum);
        }

        public void SetFullPath(string fullPath)
        {
            // The new path stays in place for every later write, not just the next one.
            mFullPath = fullPath;
            if (!Directory.Exists(Path.GetDirectoryName(fullPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            }
            CleanLog(mMaxLineNum);
        }

        public void WriteLine(string logContent, string fullPath)
        {
            // Redirects this instance for good before writing, and trims the new target first.
            SetFullPath(fullPath);
            WriteLine(logContent);
        }

        public override void WriteLine(string logContent)
        {
            try
            {
                // AppendText creates the file if it is missing, but not its folder, so the
                // folder is created here first when it is missing.
                string logFolder = Path.GetDirectoryName(mFullPath);
                if (!string.IsNullOrEmpty(logFolder) && !Directory.Exists(logFolder))
                {
                    Directory.CreateDirectory(logFolder);
                }
                using (StreamWriter log = File.AppendText(mFullPath))
                {
                    string caller = "";
                    string callerModuleName = "";
                    string msg;
                    string dateTime;
                    
                    StackTrace stackTrace = new StackTrace(); // 啟動類別呼叫分析物件
                    // The first loop finds the first frame inside the logger's own module. After
                    // that it takes the next frame whose module is neither the logger nor one of
                    // the two named framework libraries, and records that frame as the caller.
                    int frameIndex = -1;
                    for (int i = 0; i < stackTrace.FrameCount; i++)
                    {
                        MethodBase methodInfo = stackTrace.GetFrame(i).GetMethod(); // 取得呼叫類別的方法物件
                        if(frameIndex < 0)
                        {
                            if(methodInfo.Module.Name.Contains(mCallerName))
                            {
                                frameIndex = i;
                            }
                        }
                        else
                        {
                            string moduleName = methodInfo.Module.Name;
                            if(!moduleName.Contains(mCallerName) && !moduleName.Contains("mscorlib.dll") && !moduleName.Contains("PresentationCore.dll"))
                            {
                                caller = methodInfo.Module.Name;
                                caller = Path.GetFileNameWithoutExtension(caller);
                                callerModuleName = methodInfo.Module.Name;

                                break;
                            }
                        }
                    }

                    string callerMethod = "";

                    // The second walk picks the first frame in the caller's module whose method
                    // name contains neither "writeline" nor "log", compared in lower case. A
                    // caller method with "log" in its name is skipped for that reason.
                    StackTrace stackTrace2 = new StackTrace(); // 啟動類別呼叫分析物件
                    for (int i = 0; i < stackTrace2.FrameCount; i++)
                    {
                        MethodBase methodInfo = stackTrace2.GetFrame(i).GetMethod();
                        if (!methodInfo.Name.ToLowerInvariant().Contains("WriteLine".ToLowerInvariant()) && !methodInfo.Name.ToLowerInvariant().Contains("log") && methodInfo.Module.Name == callerModuleName) // 排除WriteLine
                        {
                            callerMethod = methodInfo.Name;
                            break;
                        }
                    }

                    mThreadId = Thread.CurrentThread.ManagedThreadId;

                    try
                    {
                        mEntryAssembly = Assembly.GetEntryAssembly();
                    }
                    catch (Exception err)
                    {
                        mEntryAssembly = null;
                    }

                    string entryAssemblyName = "";
                    try
                    {
                        // If no caller module was found and there is no entry assembly, GetName
                        // throws and the name falls back to empty.
                        entryAssemblyName = string.IsNullOrEmpty(caller) ? mEntryAssembly.GetName().Name : caller;
                    }
                    catch (Exception err)
                    {
                        entryAssemblyName = "";
                    }

                    try
                    {
                        Module[] modules = mEntryAssembly.GetModules();
                        if (modules != null && modules.Length > 0)
                        {
                            string entryAssemblyModuleName = modules[0].Name;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // The fixed en-us culture keeps the timestamp format the same on every
                    // machine. With a caller module App and a caller method Save, the header reads
                    // "<timestamp> [<logger name>:App:Save]".
                    dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", this.mFormatProvider);
                    if (!string.IsNullOrEmpty(mCallerName))
                    {
                        dateTime = dateTime + " [" + mCallerName + ":";
                    }
                    dateTime = dateTime + (!string.IsNullOrEmpty(entryAssemblyName) ? (entryAssemblyName ?? "") : "");
                    dateTime = dateTime + (string.IsNullOrEmpty(callerMethod) ? "" : ":" + callerMethod) + "]";

                    msg = dateTime + " " + logContent;
                    log.WriteLine(msg);
                    log.Flush();
                    log.Close();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void CleanLog(int maxLineNum)
        {
            try
            {
                if (File.Exists(mFullPath))
                {
                    // ReadLines counts lines without holding the whole file in memory. The file is
                    // read in full only when it is over the limit.
                    if (File.ReadLines(mFullPath).Count() > maxLineNum)
                    {
                        List<string> lines = File.ReadAllLines(mFullPath).ToList();
                        // With a limit of 20000 and 25000 lines, the code removes 25000 - 15000 =
                        // 10000 of the oldest lines and keeps 15000. Cutting to 75% leaves room
                        // for further writes before the next trim.
                        lines.RemoveRange(0, lines.Count - (int)(maxLineNum * 0.75));
                        while (lines.Count() > maxLineNum)
                        {
                            lines.RemoveAt(0);
                        }
                        File.WriteAllLines(mFullPath, lines.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reports UTF-8, the encoding File.AppendText writes with.
        /// </summary>
        public override Encoding Encoding
        {
            get
            {
                return Encoding.UTF8;
            }
        }
    }
}
