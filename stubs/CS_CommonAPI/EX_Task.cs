// Stand-in for the host SDK's EX_Task: runs a program for the suite. The host does it through a
// scheduled task (named TaskName, as UserName, at the highest run level when asked), which needs
// its service rights; here the program is started directly with Process.Start, so TaskName,
// UserName and RunHighest are taken but not used, and no task is left to delete.
using System;
using System.Diagnostics;
using System.IO;

namespace CS_CommonAPI
{
    public static class EX_Task
    {
        /// <summary>
        /// Starts FilePath with Arguments. WaitMode 0 waits for the program to end and gives its
        /// exit code; any other WaitMode returns 0 once it has started. -1 when it cannot start.
        /// </summary>
        public static int ExecuteTask(string FilePath, string Arguments, string TaskName, string UserName, bool RunHighest, int WaitMode = 2)
        {
            try
            {
                var info = new ProcessStartInfo(FilePath, Arguments ?? "")
                {
                    UseShellExecute = false,
                    WorkingDirectory = Path.GetDirectoryName(FilePath) ?? ""
                };
                using (Process process = Process.Start(info))
                {
                    if (process == null)
                        return -1;
                    if (WaitMode != 0)
                        return 0;
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"EX_Task: {FilePath} {Arguments}: {ex.Message}");
                return -1;
            }
        }

        /// <summary>As the full form, for the current user.</summary>
        public static int ExecuteTask(string FilePath, string Arguments, string TaskName, bool RunHighest, int WaitMode = 2)
        {
            return ExecuteTask(FilePath, Arguments, TaskName, "", RunHighest, WaitMode);
        }

        /// <summary>As the full form, for the current user, under no task name of its own.</summary>
        public static int ExecuteTask(string FilePath, string Arguments, bool RunHighest = false, int WaitMode = 2)
        {
            return ExecuteTask(FilePath, Arguments, "", "", RunHighest, WaitMode);
        }

        /// <summary>Deletes the tasks ExecuteTask registered; none are registered here.</summary>
        public static void DeleteAllTask()
        {
        }

        /// <summary>Deletes the suite's own scheduled tasks (the host's installer makes them; none here).</summary>
        public static void Delete_PELRAVEL_Task()
        {
        }
    }
}
