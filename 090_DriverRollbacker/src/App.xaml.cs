/*
 * Runs as a windowless command server. At startup it opens a message-mode named pipe and serves
 * one client per loop pass: it reads a single UTF-8 line, passes it to ProcessCommand and writes
 * back a single reply line. ProcessCommand splits the line into a command and a device instance ID
 * and, for the one recognised command, calls RollbackDriver. RollbackDriver builds a SetupAPI
 * device set, uses FindDeviceByInstanceId to point an SP_DEVINFO_DATA at the matching device, asks
 * DiRollbackDriver to roll back its driver, and then destroys the set. Each step is appended to a
 * timestamped text log by WriteLog.
 */
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace DriverRollbacker
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        #region Main Entry
        /// <summary>
        /// Startup only starts the pipe loop on a worker task and returns. In the shown code the
        /// process ends only through Environment.Exit, when no client connects in time.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            StartNamedPipeServer();

            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown; // Keep Application alive
        }

        private void StartNamedPipeServer()
        {
            // isRunning is captured by the lambda and never changes here. The loop ends only
            // through the break on empty input, which finishes the task but leaves the application
            // alive, or through Environment.Exit.
            bool isRunning = true;
            int timeoutMilliseconds = 10000; // 10 seconds timeout

            Task.Run(() =>
            {
                while (isRunning)
                {
                    try
                    {
                        // A new server instance is made on each pass and disposed at the end of
                        // the using block, which closes that client's connection after one request
                        // and one reply. Up to 10 instances of this pipe name may exist at once.
                        using (NamedPipeServerStream pipeServer = new NamedPipeServerStream("RollbackPipe1", PipeDirection.InOut, 10, PipeTransmissionMode.Message))
                        {
                            // WaitForConnection blocks, so it runs on its own task and the loop
                            // waits at most timeoutMilliseconds for it. WaitAny returns 0 when
                            // that single task has completed and -1 on timeout.
                            WriteLog("Waiting for client connection...");

                            // Task to wait for connection
                            Task connectionTask = Task.Run(() => pipeServer.WaitForConnection());

                            // Wait for connection or timeout
                            if (Task.WaitAny(new[] { connectionTask }, timeoutMilliseconds) == 0)
                            {
                                WriteLog("Client connected.");

                                // Set up stream reader to receive complete line (terminated by '\n')
                                StreamReader reader = new StreamReader(pipeServer, Encoding.UTF8);
                                string input = reader.ReadLine();

                                // ReadLine gives null when the client closes without sending a
                                // line. Null, empty or whitespace-only input leaves the while
                                // loop, so no further clients are served.
                                if (string.IsNullOrWhiteSpace(input))
                                {
                                    break; // Exit if no data is received
                                }

                                WriteLog("Received command: " + input);

                                // The reply is "1;" or "0;" followed by a message. For example, a
                                // rollback that needs a restart answers "1;A system restart is
                                // required to complete the rollback.".
                                string responseMessage = ProcessCommand(input);
                                WriteLog("Processed command: " + responseMessage);

                                // Stream Writer for response
                                StreamWriter writer = new StreamWriter(pipeServer, Encoding.UTF8);
                                // AutoFlush pushes the reply into the pipe as soon as WriteLine
                                // returns, before the using block disposes the stream.
                                writer.AutoFlush = true;

                                WriteLog("Sending response to client...");
                                writer.WriteLine(responseMessage); // Send response with newline
                                WriteLog("Response sent.");
                            }
                            else
                            {
                                // Timeout; only 1 batch(ps1) run once per program excution
                                WriteLog("Timeout waiting for client.");
                                // This ends the whole process, not just the task, with exit code
                                // 0. It also happens after earlier requests succeeded, once a
                                // later wait reaches 10 seconds.
                                Environment.Exit(0);
                            }
                        }
                    }
                    catch (IOException ioEx)
                    {
                        // An IOException, such as a client leaving mid-exchange, is only logged,
                        // and the loop starts over with a new server instance.
                        WriteLog("Client disconnected: " + ioEx.Message);
                    }
                    catch (Exception ex)
                    {
                        WriteLog("Unexpected error: " + ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Example: "Rollback Driver:ABC\1" gives the command "Rollback Driver" and the driverID
        /// "ABC\1". Only the command is trimmed, so spaces stay in the ID, and any text after a
        /// second ':' is dropped.
        /// </summary>
        private string ProcessCommand(string command)
        {
            string driverID = string.Empty;
            string errorMessage = string.Empty;


            if (command.Contains(":")) // Contains value
            {
                string[] words = command.Split(':');
                command = words[0].Trim();
                driverID = words[1];
            }

            // The comparison is exact and case-sensitive. A line without ':' leaves driverID
            // empty, so RollbackDriver answers that no device is selected.
            if (command == "Rollback Driver")
            {
                // Execute your command logic
                if (RollbackDriver(driverID, out errorMessage))
                {
                    return "1;" + errorMessage;
                }
                else
                {
                    return "0;" + errorMessage;
                }
            }
            else
            {
                return "0;" + "Unknown command: " + command;
            }
        }

        // Rollback
        public bool RollbackDriver(string deviceInstanceId, out string errorMessage)
        {
            // Returns true only when DiRollbackDriver succeeds. On success errorMessage is empty
            // or holds the restart notice; otherwise it holds the failure text that ProcessCommand
            // puts after "0;".
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                WriteLog("No device selected to rollback.");
                errorMessage = "No device selected to rollback.";
                return false;
            }

            WriteLog("Start processing driver rollback of device ID=\"" + deviceInstanceId + "\"");

            bool bRollbackSucc = false;
            try
            {
                // Get the device info set
                IntPtr deviceInfoSet = SetupApi.SetupDiGetClassDevs(0, null, IntPtr.Zero, SetupApi.DIGCF.PRESENT | SetupApi.DIGCF.ALLCLASSES);
                // With no class GUID and PRESENT | ALLCLASSES, the set holds every present device
                // of every class. The error code appears both as an ErrorCodes name and in hex, so
                // code 31 prints as "(1F)".
                if (deviceInfoSet == SetupApi.INVALID_HANDLE_VALUE)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    SetupApi.ErrorCodes errorCodeEnum = (SetupApi.ErrorCodes)errorCode;
                    errorMessage = SetupApi.FormatSystemMessage(errorCode);
                    errorMessage = $"Failed to get device information set. {Environment.NewLine}Error code : ERROR_{errorCodeEnum.ToString()} ({errorCode:X}) {Environment.NewLine}Error message: {errorMessage}";
                    WriteLog(errorMessage);
                    return false;
                }

                try
                {
                    // Get the device data
                    SetupApi.SP_DEVINFO_DATA deviceInfoData = new SetupApi.SP_DEVINFO_DATA 
                    { 
                        cbSize = (uint)Marshal.SizeOf(new SetupApi.SP_DEVINFO_DATA()) 
                    };
                    
                    // cbSize must hold the structure size before SetupAPI fills the structure.
                    // FindDeviceByInstanceId fills this same struct, so on success it already
                    // describes the matching device for DiRollbackDriver.
                    if (FindDeviceByInstanceId(deviceInfoSet, deviceInstanceId, ref deviceInfoData))
                    {
                        // Try to rollback this driver (1 = DI_ROLLBACK_DEVICE, DIROLLBACK)
                        int rollbackFlags = 1; // DI_ROLLBACK_DEVICE, DIROLLBACK
                        if (SetupApi.DiRollbackDriver(deviceInfoSet, ref deviceInfoData, IntPtr.Zero, rollbackFlags, out bool needReboot))
                        {
                            // needReboot is reported as success with a restart notice, which is
                            // what the client receives after "1;".
                            if (needReboot)
                            {
                                WriteLog("Driver rollback was successful!" + Environment.NewLine + "A system restart is required to complete the rollback.");
                                errorMessage = "A system restart is required to complete the rollback.";
                            }
                            else
                            {
                                WriteLog("Driver rollback was successful!");
                                errorMessage = "";
                            }

                            bRollbackSucc = true;
                        }
                        else
                        {
                            // The last Win32 error is read straight after the failing call, before
                            // any other call could replace it. Win32Exception turns the code into
                            // system message text.
                            int errorCode = Marshal.GetLastWin32Error();
                            SetupApi.ErrorCodes errorCodeEnum = (SetupApi.ErrorCodes)errorCode;
                            Win32Exception win32Exception = new Win32Exception(errorCode);
                            errorMessage = win32Exception.Message;
                            errorMessage = $"Driver rollback failed. {Environment.NewLine}Error code: ERROR_{errorCodeEnum.ToString()} ({errorCode:X}) {Environment.NewLine}Error message: {errorMessage}";
                            WriteLog(errorMessage);
                        }
                    }
                    else
                    {
                        errorMessage = "Could not locate the selected device.";
                        WriteLog(errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions raised after the set exists land here, so the finally block still
                    // destroys the set, and bRollbackSucc stays false.
                    errorMessage = "Error during driver rollback: " + ex.Message;
                    WriteLog(errorMessage);
                }
                finally
                {
                    // Cleanup
                    SetupApi.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }
            catch (Exception ex)
            {
                // Only exceptions outside the inner try reach here, mainly while obtaining the
                // device set. The result stays false.
                errorMessage = "Error during getting the device info set: " + ex.Message;
                WriteLog(errorMessage);
            }

            WriteLog("Finish driver rollback of device ID=\"" + deviceInstanceId + "\"");

            return bRollbackSucc;
        }

        // Helper method to find a device by Instance ID
        private bool FindDeviceByInstanceId(IntPtr deviceInfoSet, string targetInstanceId, 
                                          ref SetupApi.SP_DEVINFO_DATA deviceInfoData)
        {
            // Walks the set by index until SetupDiEnumDeviceInfo returns false after the last
            // device. A device whose instance ID is not retrieved into the 200-character buffer is
            // skipped. On a false result, deviceInfoData holds the last enumerated device and is
            // not used by the caller.
            int index = 0;
            
            while (SetupApi.SetupDiEnumDeviceInfo(deviceInfoSet, index, ref deviceInfoData))
            {
                StringBuilder instanceId = new StringBuilder(200);
                if (SetupApi.SetupDiGetDeviceInstanceId(deviceInfoSet, ref deviceInfoData, 
                                                      instanceId, instanceId.Capacity, IntPtr.Zero))
                {
                    // Matching is ordinal and ignores case, so "abc\1" finds "ABC\1".
                    if (instanceId.ToString().Equals(targetInstanceId, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                
                index++;
            }
            
            return false;
        }
        #endregion Rollback

        #region Toolkit
        // Write log to DriverRollbacker.txt
        private static void WriteLog(String sLog)
        {
            // Any failure, such as no write access, is swallowed so that logging never breaks the
            // pipe loop or a rollback.
            try
            {
                // The log goes to a fixed folder under the 32-bit Program Files directory, which
                // is created when absent. Each call opens DriverRollbacker.txt in append mode and
                // closes it again.
                string sPathName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Log\LiveUpdate";

                // An empty message writes a blank line with no timestamp; any other message gets a
                // millisecond timestamp prefix.
                if (sLog == "")
                    sLog = "\n";
                else
                    sLog = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + sLog;

                if (!Directory.Exists(sPathName))
                    Directory.CreateDirectory(sPathName);

                using (StreamWriter sw = new StreamWriter(sPathName + @"\DriverRollbacker.txt", true))
                {
                    sw.WriteLine(sLog);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion Toolkit
    }


    /// <summary>
    /// The values 1, 2 and 4 let members combine bitwise. BOTH is its own bit, not DEV | DRV, which
    /// would be 3.
    /// </summary>
    [Flags]
    public enum DevKeyType
    {
        DEV = 1,
        DRV = 2,
        BOTH = 4
    }
}
