/*
 * Appends timestamped lines to a text log whose path is fixed by Init and held in static state.
 * Init must run first so the shared path is set; the overload that takes its own path works
 * without it. Each entry opens, appends and closes the file. Before writing, any file over the
 * size cap is deleted so logging starts fresh. All write errors are swallowed.
 */
using System;
using System.IO;
using System.Text;

namespace G_Key_API
{
    public class C_Log
    {
        /// <summary>
        /// Stays empty until Init runs. Writes against an empty path throw inside Print and are
        /// silently dropped.
        /// </summary>
        private static String Log_FilePath = "";
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes.
        /// </summary>
        private static Int32 Log_MaxSize = 5 * 1024 * 1024;

        /// <summary>
        /// Builds Root + Extend + "\" + Name + "_" + year_month_day + ".txt". Root and Extend are
        /// joined with no separator. The date is taken once here, so the file name only changes
        /// when Init is called again.
        /// </summary>
        public static void Init(String Path_Root, String Path_Extend, String FileName)
        {
            Log_FilePath = String.Format("{0}{1}\\{2}_{3}.txt", Path_Root, Path_Extend, FileName, DateTime.Now.ToString("yyyy_MM_dd"));

            if (!Directory.Exists(String.Format("{0}{1}", Path_Root, Path_Extend)))
                Directory.CreateDirectory(String.Format("{0}{1}", Path_Root, Path_Extend));
        }
        /// <summary>
        /// Each line is a "yyyy-MM-dd HH:mm:ss.fff" timestamp, six spaces, then the text. Null or
        /// empty text writes nothing.
        /// </summary>
        public static void Print(String In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo FI = new FileInfo(C_Log.Log_FilePath);

                    // The log is truncated by deletion rather than rotated, so older entries are
                    // lost once the size passes the cap.
                    if (FI.Exists && FI.Length > C_Log.Log_MaxSize)
                        FI.Delete();

                    using (StreamWriter SW = new StreamWriter(C_Log.Log_FilePath, true, Encoding.UTF8))
                    {
                        SW.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        SW.Flush();
                    }
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Same as the shared-path overload but writes to the given file. It still uses the shared
        /// size cap.
        /// </summary>
        public static void Print(String In_Log_FilePath, String In_LogContent)
        {
            if (!String.IsNullOrEmpty(In_LogContent))
            {
                try
                {
                    FileInfo FI = new FileInfo(In_Log_FilePath);

                    if (FI.Exists && FI.Length > C_Log.Log_MaxSize)
                        FI.Delete();

                    using (StreamWriter SW = new StreamWriter(In_Log_FilePath, true, Encoding.UTF8))
                    {
                        SW.WriteLine(String.Format("{0}      {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_LogContent));
                        SW.Flush();
                    }
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Writes the explanation and Exception.ToString(), which includes the stack trace. A null
        /// exception writes nothing even if an explanation is given.
        /// </summary>
        public static void Print(String In_Explanation, Exception In_Exception)
        {
            if (In_Exception != null)
            {
                try
                {
                    FileInfo FI = new FileInfo(C_Log.Log_FilePath);

                    if (FI.Exists && FI.Length > C_Log.Log_MaxSize)
                        FI.Delete();

                    using (StreamWriter SW = new StreamWriter(C_Log.Log_FilePath, true, Encoding.UTF8))
                    {
                        SW.WriteLine(String.Format("{0}      {1} : {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), In_Explanation, In_Exception.ToString()));
                        SW.Flush();
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
