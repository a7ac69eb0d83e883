/*
 * Keeps two audio level thresholds in the registry and sets up a detector library, its registry
 * path value and a service restart. AcaThreshold.Get loads both thresholds into static fields.
 * When a value is absent or not positive, Get hands a default to Set, which converts dB to a PCM
 * amplitude, caches it and writes it back. SetupAcaDetectorDll's copy and registry routines each
 * first point the shared log writer at one log file. They then report every step through Log. The
 * copy routine tries File.Copy and falls back to xcopy, while the registry routine walks
 * device-class subkeys and rewrites a path value under each.
 */
using System;
using System.Linq;
using System.Management;
using System.Reflection;

using System.IO;
using Microsoft.Win32;
using System.Security;

namespace AcaLib
{
    /// <summary>
    /// Thresholds live in process-wide static fields, so every caller shares whatever Get or Set
    /// last stored.
    /// </summary>
    public static class AcaThreshold
    {

        /// <summary>
        /// Holds a PCM amplitude, not dB: Set converts before storing, while Get copies the
        /// registry number straight in.
        /// </summary>
        public static int _threshold_1;
        /// <summary>
        /// Same as the first threshold, under the value name ending in "2".
        /// </summary>
        public static int _threshold_2;
        /// <summary>
        /// Full key name with hive prefix, the form Registry.GetValue and SetValue take; the value
        /// read is cast to int, so a non-DWORD value throws into Get's catch.
        /// </summary>
        private static string REG_Threshold_Key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\IntelAudioService\Parameters";
        private static string REG_Threshold_Value_Prefix = @"Threshold_";

        public static void Get()
        {
            try
            {
                object rv;

                // GetValue returns null when the key is absent and the default 0 when only the
                // value is missing; both land in the default branch, as does a stored zero or
                // negative number.
                rv = Registry.GetValue(REG_Threshold_Key, REG_Threshold_Value_Prefix + "1", 0);
                // The default round-trips through dB, so the stored number is not 200: 200 gives
                // 46 dB, and Set stores 211, the largest amplitude still rounding to 46 dB.
                if (rv == null || (int)rv <= 0)
                {
                    //預設為對應 PCM 200
                    Set(1, ConvertPcmToDb(200));
                }
                else
                    _threshold_1 = (int)rv;

                rv = Registry.GetValue(REG_Threshold_Key, REG_Threshold_Value_Prefix + "2", 0);
                // Likewise 1000 gives 60 dB, and Set stores 1059.
                if (rv == null || (int)rv <= 0)
                {
                    //預設為對應 PCM 1000
                    Set(2, ConvertPcmToDb(1000));
                }
                else
                    _threshold_2 = (int)rv;
            }
            catch (Exception ex)
            {
                // A failure reading the first value skips the second, leaving its field unchanged.
                Console.WriteLine("Failed to read Threshold parameters in Registry. " + ex.Message);
            }
        }

        /// <summary>
        /// The in-memory field is updated before the registry write, so it changes even when the
        /// write fails and false is returned; an index other than 1 or 2 stores and writes nothing
        /// yet returns true.
        /// </summary>
        public static bool Set(int ThresholdIndex, int ThresholdValueInDB)
        {
            bool result = false;

            if (ThresholdIndex == 1)
            {
                _threshold_1 = CalculateRoundUpOfDbToPCM(ThresholdValueInDB);
            }
            else if (ThresholdIndex == 2)
            {
                _threshold_2 = CalculateRoundUpOfDbToPCM(ThresholdValueInDB);
            }

            try
            {
                if (ThresholdIndex == 1)
                {
                    Registry.SetValue(REG_Threshold_Key, REG_Threshold_Value_Prefix + "1", _threshold_1);
                }
                else if (ThresholdIndex == 2)
                {
                    Registry.SetValue(REG_Threshold_Key, REG_Threshold_Value_Prefix + "2", _threshold_2);
                }
                result = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to write Threshold parameters in Registry. " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Finds the largest PCM amplitude whose rounded dB does not exceed db by stepping up one
        /// amplitude at a time until the rounded dB passes db, then backing off one. For db=46 it
        /// starts at 200 (46.02 dB); 201 to 211 still round to 46, and 212 gives 46.53, which
        /// rounds to 47, so 211 is returned.
        /// </summary>
        public static int CalculateRoundUpOfDbToPCM(int db)
        {
            int PCM = ConvertDbToPCM(db);
            int RoundUpDB = (int)(ConvertPcmToDb(PCM));


            // If the start already rounds above db, the loop is skipped and the result drops below
            // it: db=5 gives 10^0.25≈1.78, rounded to 2, which is 6 dB, so 1 is returned.
            while (RoundUpDB <= db)
            {
                PCM += 1;
                RoundUpDB = ConvertPcmToDb(PCM);
            }

            return PCM - 1;
        }

        public static int ConvertDbToPCM(int db)
        {
            // Amplitude is 10^(db/20) rounded to an integer, e.g. 60 gives 1000 and 46 gives
            // 199.5, rounded to 200.
            return (int)Math.Round(Math.Pow(10, (double)(db) / 20));
        }

        public static int ConvertPcmToDb(int PCM)
        {
            double DB = PCM;
            // 20·log10 of the amplitude rounded to an integer, e.g. 200 gives 46.02, so 46.
            return  (int)Math.Round((20 * Math.Log10(DB)));
        }

    }

    /// <summary>
    /// Copies the detector library into a program-files folder, ensures its registry path value,
    /// and restarts a service, logging each step through Log.
    /// </summary>
    public static class SetupAcaDetectorDll
    {

        /// <summary>
        /// Ends in a backslash so a subkey name can be appended directly when building a per-subkey
        /// path.
        /// </summary>
        const string AcaDetectorDllPath_Reg_GUID = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{d562b888-cf36-4c54-841d-10ff7bff4f60}\";
        const string AcaDetectorDllPath_Reg_Key0 = @"##?#INTELAUDIO#DSP_CTLR_DEV_51C8&VEN_8086&DEV_0222&SUBSYS_132B1462&REV_0001#4&364c4ec3&4&0800#{d562b888-cf36-4c54-841d-10ff7bff4f60}";
        const string AcaDetectorDllPath_Reg_Key1 = @"#IntelApp2AudioDSPIface\Device Parameters";
        /// <summary>
        /// Equals the class key, Key0, a backslash and Key1 joined; Key0 itself is used only in a
        /// log message.
        /// </summary>
        const string AcaDetectorDllPath_Reg = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{d562b888-cf36-4c54-841d-10ff7bff4f60}\##?#INTELAUDIO#DSP_CTLR_DEV_51C8&VEN_8086&DEV_0222&SUBSYS_132B1462&REV_0001#4&364c4ec3&4&0800#{d562b888-cf36-4c54-841d-10ff7bff4f60}\#IntelApp2AudioDSPIface\Device Parameters";
        const string AcaDetectorDllPath_Key = @"AcaDetectorDllPath";
        /// <summary>
        /// Written as an expandable string, so the environment variable stays unexpanded in the
        /// stored value.
        /// </summary>
        const string AcaDetectorDllPath_Value = @"%ProgramFiles(x86)%\MSI";
		/// <summary>
		/// Only a starting value; the copy routine replaces it with the computed folder.
		/// </summary>
		const string AcaDetectorDllPath_FilePath = @"C:\Program Files (x86)\MSI";
        /// <summary>
        /// A bare name, so File.Exists, ReadAllBytes and Copy resolve it against the current
        /// directory, the first source location tried.
        /// </summary>
        const string AcaDetectorDllPath_Filename = @"SampleAcaDetectorDll.dll";

        /// <summary>
        /// Shared instance that both setup routines aim at the same log file before working.
        /// </summary>
        private static LogWriter_GALVOVIK.LogWriter logWriter = LogWriter_GALVOVIK.LogWriter.GlobalInstance;

        /// <summary>
        /// Redirects Console output for the whole process, which is where Log's console half goes;
        /// null keeps the current writer.
        /// </summary>
        public static void RedirectLogTo(TextWriter textWriter)
        {
            if (textWriter != null)
                Console.SetOut(textWriter);
        }

        static void Log(string message)
        {
            Console.WriteLine(message);
            logWriter.WriteLine(message);
        }

        public static void CopyAcaDetectorDllFileToAcaPath()
        {
            try
            {
                // A failure setting the log path is only logged; the copy still proceeds.
                logWriter.SetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL\\NoteBook\\PELRAVEL NBFoundation Service", "SetupSampleAcaDetectorDll.log"));
            }
            catch (Exception exception)
            {
                Log(exception.Message);
            }

            try
            {
                string Detector_Dll_Path = AcaDetectorDllPath_FilePath;

                string programFilesx86 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "PELRAVEL");

                // Whatever the constant holds, the target folder always ends up as
                // ProgramFilesX86\PELRAVEL.
                if (!Detector_Dll_Path.Equals(programFilesx86, StringComparison.InvariantCultureIgnoreCase))
                {
                    Detector_Dll_Path = programFilesx86;
                }

                if (!System.IO.Directory.Exists(Detector_Dll_Path))
                {
                    Log("Missing Directory \"" + Detector_Dll_Path + "\"");
                    System.IO.Directory.CreateDirectory(Detector_Dll_Path);
                    Log("Create Directory \"" + Detector_Dll_Path + "\"");
                }

                bool is_same = false;

                // The installed file is compared only with the copy in the current directory; if
                // that copy is absent, file2 is null, the files count as different, and a copy
                // from another source is attempted.
                if (System.IO.File.Exists(Path.Combine(Detector_Dll_Path, AcaDetectorDllPath_Filename)))
                {
                    byte[] file1 = System.IO.File.ReadAllBytes(Path.Combine(Detector_Dll_Path, AcaDetectorDllPath_Filename));
                    byte[] file2 = System.IO.File.Exists(AcaDetectorDllPath_Filename) ? System.IO.File.ReadAllBytes(AcaDetectorDllPath_Filename) : null;

                    // The length check short-circuits before the byte-by-byte SequenceEqual.
                    if (file2 != null && file1.Length == file2.Length && file1.SequenceEqual(file2))
                    {
                        Log("Already exist file \"" + AcaDetectorDllPath_Filename + "\" in \"" + Detector_Dll_Path + "\"");
                        is_same = true;
                    }
                }
                else
                {
                    Log("Missing file \"" + AcaDetectorDllPath_Filename + "\"");
                }

                if (is_same == false)
                {
                    try
                    {
                        // Sources are tried in order: current directory, application base
                        // directory, executing assembly's folder; the first that exists is copied
                        // with overwrite on.
                        if (System.IO.File.Exists(AcaDetectorDllPath_Filename))
                        {
                            System.IO.File.Copy(AcaDetectorDllPath_Filename, Path.Combine(Detector_Dll_Path, AcaDetectorDllPath_Filename), true);
                            Log("Copy file \"" + AcaDetectorDllPath_Filename + "\" to \"" + Detector_Dll_Path + "\\\"");
                        }
                        else if (System.IO.File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcaDetectorDllPath_Filename)))
                        {
                            System.IO.File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcaDetectorDllPath_Filename), Path.Combine(Detector_Dll_Path, AcaDetectorDllPath_Filename), true);
                            Log("Copy file \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcaDetectorDllPath_Filename) + "\" to \"" + Detector_Dll_Path + "\\\"");
                        }
                        else if (System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), AcaDetectorDllPath_Filename)))
                        {
                            System.IO.File.Copy(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), AcaDetectorDllPath_Filename), Path.Combine(Detector_Dll_Path, AcaDetectorDllPath_Filename), true);
                            Log("Copy file \"" + Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), AcaDetectorDllPath_Filename) + "\" to \"" + Detector_Dll_Path + "\\\"");
                        }
                    }
                    catch (Exception exception)
                    {
                        Log(exception.Message);
                    }

                    // The xcopy fallback runs only when the target file is still absent, trying
                    // the same three sources in the same order.
                    if (!System.IO.File.Exists(Path.Combine(Detector_Dll_Path, AcaDetectorDllPath_Filename)))
                    {   //if copy file failed, use xcopy 
                        if (System.IO.File.Exists(AcaDetectorDllPath_Filename))
                        {
                            // The trailing backslash marks the destination as a folder for xcopy.
                            XcopyFile(AcaDetectorDllPath_Filename, Detector_Dll_Path + @"\");
                            Log("XCopy file \"" + AcaDetectorDllPath_Filename + "\" to \"" + Detector_Dll_Path + "\\\"");
                        }
                        else if (System.IO.File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcaDetectorDllPath_Filename)))
                        {
                            XcopyFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcaDetectorDllPath_Filename), Detector_Dll_Path + @"\");
                            Log("XCopy file \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AcaDetectorDllPath_Filename) + "\" to \"" + Detector_Dll_Path + "\\\"");
                        }
                        else if (System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), AcaDetectorDllPath_Filename)))
                        {
                            XcopyFile(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), AcaDetectorDllPath_Filename), Detector_Dll_Path + @"\");
                            Log("XCopy file \"" + Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), AcaDetectorDllPath_Filename) + "\" to \"" + Detector_Dll_Path + "\\\"");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log(exception.Message);
            }

        }

        /// <summary>
        /// Points the log at the same file as the copy routine, then makes sure each device-class
        /// subkey has the path value.
        /// </summary>
        public static void CheckAndWriteAcaPathRegistry()
        {
            try
            {
                logWriter.SetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL\\NoteBook\\PELRAVEL NBFoundation Service", "SetupSampleAcaDetectorDll.log"));
            }
            catch (Exception exception)
            {
                Log(exception.Message);
            }

            try
            {
                // The 64-bit view makes a 32-bit process reach the same keys a 64-bit process sees
                // rather than the redirected branch.
                RegistryKey Hklm = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

                RegistryKey regKey = null;

                RegistryKey regKey_guid = null;

                try
                {
                    // Opened read-only; it is used only to count and list subkeys.
                    regKey_guid = Hklm.OpenSubKey(AcaDetectorDllPath_Reg_GUID);

                    if (regKey_guid == null)
                    {
                        Log("Missing registry \"" + AcaDetectorDllPath_Reg_GUID + "\"");
                    }
                    else if (regKey_guid.SubKeyCount > 0)
                    {
                        // HAVE SubKeys

                        for (int i=0; i< regKey_guid.SubKeyCount; i++) {
                            string subKey_Name = regKey_guid.GetSubKeyNames()[i];

                            // A subkey name found anywhere in the expected path opens that fixed
                            // path; any other name gets the same tail built under its own key.
                            // CreateSubKey opens an existing key or creates it, writable either
                            // way.
                            if (AcaDetectorDllPath_Reg.Contains(subKey_Name))
                            {
                                regKey = Hklm.CreateSubKey(AcaDetectorDllPath_Reg);
                            }
                            else
                            {   // Is Diffrence ＆ LOG IT
                                Log("The exist registry subkey " + Environment.NewLine + "\"" + subKey_Name + "\"" + Environment.NewLine + " is different from Intel provided " + Environment.NewLine + "\"" + AcaDetectorDllPath_Reg_Key0 + "\"");
                                regKey = Hklm.CreateSubKey(AcaDetectorDllPath_Reg_GUID + subKey_Name + @"\" + AcaDetectorDllPath_Reg_Key1);
                            }

                            CreateReg_AcaDetectorDllPath(regKey, regKey_guid);
                        }
                    }

                }
                catch (Exception exception)
                {
                    Log(exception.Message);
                }

                // Runs again with the key the loop left behind: null when the class key is absent
                // or has no subkeys, otherwise the last subkey's key, whose value is rewritten
                // once more.
                CreateReg_AcaDetectorDllPath(regKey, regKey_guid);
            }
            catch (Exception exception)
            {
                Log(exception.Message);
            }

        }

        /// <summary>
        /// A null regKey logs the missing path only when the class key exists. Otherwise a missing
        /// value is written, and a present one is logged as correct or incorrect by a
        /// case-insensitive comparison and then rewritten regardless.
        /// </summary>
        static void CreateReg_AcaDetectorDllPath(RegistryKey regKey, RegistryKey regKey_guid)
        {
            if (regKey == null)
            {
                if (regKey_guid != null)
                {
                    Log("Missing registry \"" + AcaDetectorDllPath_Reg + "\"");
                }
            }
            else {
                Object regValue = regKey.GetValue(AcaDetectorDllPath_Key);

                if (regValue == null)
                {
                    Log("Missing registry \"" + AcaDetectorDllPath_Key + "\"");
                    regKey.SetValue(AcaDetectorDllPath_Key, AcaDetectorDllPath_Value, RegistryValueKind.ExpandString);
                    Log("Re-write the registry");
                }
                else
                {
                    string regPath = regValue.ToString();

                    Log("The value of registry " + Environment.NewLine
                + "\"" + regKey + "\" " + Environment.NewLine
                + "\"" + AcaDetectorDllPath_Key + @"""=""" + regPath + @""" " + Environment.NewLine
                + "is " + (regPath.Equals(AcaDetectorDllPath_Value, StringComparison.InvariantCultureIgnoreCase) ? "correct" : "incorrect") + ".");

                    regKey.SetValue(AcaDetectorDllPath_Key, AcaDetectorDllPath_Value, RegistryValueKind.ExpandString);
                    Log("Re-write the registry");
                }
            }
        }


        /// <summary>
        /// Runs xcopy with /y to overwrite without prompting, /r to overwrite read-only files and
        /// /I to treat the destination as a folder, then blocks until it exits; the exit code is
        /// not read.
        /// </summary>
        static void XcopyFile(string SourceFilePath, string TargetFilePath)
        {
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
            psi.CreateNoWindow = false;
            psi.UseShellExecute = false;
            psi.FileName = "xcopy";
            psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            psi.Arguments = "\"" + SourceFilePath + "\" \"" + TargetFilePath + "\" /y /r /I";

            try
            {
                // A start failure, such as xcopy not being found, throws and is logged instead of
                // propagating.
                using (System.Diagnostics.Process pc = System.Diagnostics.Process.Start(psi))
                {
                    pc.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                Log("Failed to copy file. Error:" + ex.Message);
            }
        }

        /// <summary>
        /// Acts only when the service is Running; any other state is left alone. Stop and start
        /// share one 5-second budget.
        /// </summary>
        public static void RestartIntelAudioService()
        {
            try
            {
                // Reading Status throws when no such service exists, which the outer catch logs.
                System.ServiceProcess.ServiceController controller1 = new System.ServiceProcess.ServiceController("IntelAudioService");

                if (controller1.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    try
                    {
                        int tickCount = Environment.TickCount;
                        TimeSpan timeout;

                        controller1.Stop();
                        timeout = TimeSpan.FromMilliseconds(5000); 
                        // WaitForStatus throws on timeout, jumping to the catch so the start is
                        // never attempted.
                        controller1.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, timeout);
                        Log("Stop IntelAudioService"); int tickCount2 = Environment.TickCount;

                        // The start gets what the stop left: if stopping took 1200 ms, the start
                        // waits up to 3800 ms.
                        timeout = TimeSpan.FromMilliseconds(5000 - (tickCount2 - tickCount));
                        controller1.Start();
                        controller1.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeout);
                        Log("Start IntelAudioService");
                    }
                    catch (Exception ex)
                    {
                        Log(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message);
            }
        }

    }



}
