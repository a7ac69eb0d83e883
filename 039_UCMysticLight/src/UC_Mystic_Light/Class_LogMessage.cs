/*
 * Writes timestamped error lines to text files under the common application data folder, named
 * after the project given to the constructor, with a second "_User" file beside the main one. The
 * exception overload always writes to the main file, while the string overload uses the user file
 * when the current user is not an administrator. Both overloads create the folder if needed and
 * delete a file larger than 5 MB before appending. Failures of the delete and of the write are
 * swallowed.
 */
using CS_CommonAPI;
using System;
using System.Windows;

namespace UC_Mystic_Light
{
    public class Class_LogMessage
    {
        string ProjectName = "";
        string Log_File = "";
        string Log_File_User = "";
        /// <summary>
        /// Both paths are fixed here; the project name becomes the file name, so instances created
        /// with the same name share files.
        /// </summary>
        public Class_LogMessage(string _ProjectName, string _CurrentWorkPath)
        {
            ProjectName = _ProjectName;
            Log_File = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Mystic Light\" + ProjectName + ".txt";
            Log_File_User = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Mystic Light\" + ProjectName + "_User.txt";
        }

        public void WriteErrLog(Exception ex)
        {
            if (!System.IO.Directory.Exists(System.IO.Directory.GetParent(Log_File).FullName))
            {
                System.IO.Directory.CreateDirectory(System.IO.Directory.GetParent(Log_File).FullName);
            }
            DateTime TimeNow = DateTime.Now;

            // Rotation is by deletion: once the file is over 5 * 1024 * 1024 bytes it is dropped
            // and the next append starts a new file. If the delete fails, the append goes to the
            // large file.
            if (System.IO.File.Exists(Log_File) && new System.IO.FileInfo(Log_File).Length > (5 * 1024 * 1024))
            {
                try
                {
                    System.IO.File.Delete(Log_File);
                }
                catch (Exception)
                {
                }
            }
            try
            {
                TimeNow = DateTime.Now;
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(Log_File, true))
                {
                    // Each line holds a 24-hour time with milliseconds and an AM/PM designator,
                    // eight spaces, then ex.ToString(), which includes the stack trace.
                    writer.WriteLine(TimeNow.ToString("MM/dd/yyyy HH:mm:ss:fff tt") + "        " + ex.ToString());
                }
            }
            catch (Exception)
            {
            }
        }


        public void WriteErrLog(string Content)
        {
            // When CurUserIsAdmin is false, the line goes to the _User file; administrators share
            // the main file with the exception overload.
            string targetFile = (DataCenter.PlatformInfo.CurUserIsAdmin == false) ? Log_File_User : Log_File;

            if (!System.IO.Directory.Exists(System.IO.Directory.GetParent(targetFile).FullName))
            {
                System.IO.Directory.CreateDirectory(System.IO.Directory.GetParent(targetFile).FullName);
            }
            DateTime TimeNow = DateTime.Now;

            if (System.IO.File.Exists(targetFile) && new System.IO.FileInfo(targetFile).Length > (5 * 1024 * 1024))
            {
                try
                {
                    System.IO.File.Delete(targetFile);
                }
                catch (Exception)
                {
                }
            }
            try
            {
                TimeNow = DateTime.Now;
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(targetFile, true))
                {
                    // The trailing \r comes on top of WriteLine's own line break, so each entry
                    // ends with \r\r\n.
                    writer.WriteLine(TimeNow.ToString("MM/dd/yyyy HH:mm:ss:fff tt") + "        " + Content + "\r");
                }
            }
            catch (Exception)
            {
            }
        }

        public void PrintValueLog(string Content)
        {
        }
        public void PrintMonitor(string Content)
        {
        }
        public void ShowMessageBox(string Content)
        {
            // Blocks until the user closes the box.
            MessageBox.Show(Content, "PELRAVEL MysticLight");
        }


        public void DebugCloseAPP()
        {
            // Ends the process at once with exit code 0, without the usual window closing
            // sequence.
            Environment.Exit(0);
        }
    }
}
