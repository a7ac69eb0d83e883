/*
 * Finds the user of the active Terminal Services session and fills the shared
 * DataCenter.PlatformInfo record with that user's name, domain, admin membership, SID, profile
 * path and UI style. It also keeps the session's user token in DataCenter.hCurUserToken.
 * DetectCurName must run before ExecuteProcess, which needs that token, and before Show_MainUI,
 * which passes CurUserFullName along. Parse_OS_LCID runs on its own: it reads the OS language
 * through WMI and copies it to the registry. The nested structs, enums and DllImports mirror the
 * native Win32 declarations these methods marshal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CS_CommonAPI;
using System.Threading;
using System.Runtime.InteropServices;

namespace PELRAVEL.CentralServer
{
    class C_Common
    {
        /// <summary>
        /// Receives the handles and IDs of the new process from CreateProcessAsUser; the caller
        /// owns both handles and must close them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// Passed by ref for both the process and the thread attributes; ExecuteProcess passes
        /// zero-initialized instances.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_ATTRIBUTES
        {
            public Int32 nLength;
            public IntPtr lpSecurityDescriptor;
            public Int32 bInheritHandle;
        }

        /// <summary>
        /// Field order and widths must match the native layout, and cb must be set to the marshaled
        /// size before the call, as ExecuteProcess does.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct STARTUPINFO
        {
            public Int32 cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public Int32 dwX;
            public Int32 dwY;
            public Int32 dwXSize;
            public Int32 dwYSize;
            public Int32 dwXCountChars;
            public Int32 dwYCountChars;
            public Int32 dwFillAttribute;
            public Int32 dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }
        /// <summary>
        /// Values run from 0 in this order to line up with the native connection states, so
        /// reordering them would misread State; only WTSActive is tested.
        /// </summary>
        internal enum WTS_CONNECTSTATE_CLASS
        {
            WTSActive,
            WTSConnected,
            WTSConnectQuery,
            WTSShadow,
            WTSDisconnected,
            WTSIdle,
            WTSListen,
            WTSReset,
            WTSDown,
            WTSInit
        }

        /// <summary>
        /// One element of the array WTSEnumerateSessions returns. Because pWinStationName is
        /// marshaled as LPWStr, PtrToStructure copies the name into a managed string, so it stays
        /// valid after the array is freed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WTS_SESSION_INFO
        {
            public Int32 SessionID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public String pWinStationName;
            public WTS_CONNECTSTATE_CLASS State;
        }

        /// <summary>
        /// The explicit values 5 and 7 match the native numbering; only the two classes queried
        /// here are declared.
        /// </summary>
        internal enum WTS_INFO_CLASS
        {
            WTSUserName = 5,
            WTSDomainName = 7,
        }
        /// <summary>
        /// Allocates ppBuffer itself; every buffer it returns must be released with WTSFreeMemory.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool WTSQuerySessionInformation(IntPtr hServer, int SessionId, WTS_INFO_CLASS WTSInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool WTSEnumerateSessions(IntPtr hServer, int Reserved, int Version, ref IntPtr ppSessionInfo, ref int pCount);

        /// <summary>
        /// On success, Token receives the primary token of the session's user; DetectCurName stores
        /// it straight into DataCenter.hCurUserToken.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool WTSQueryUserToken(int sessionId, out IntPtr Token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CreateProcessAsUser(IntPtr hToken,  // client's access token
          string lpApplicationName,              // file to execute
          string lpCommandLine,                  // command line
          ref SECURITY_ATTRIBUTES lpProcessAttributes,  // pointer to process SECURITY_ATTRIBUTES
          ref SECURITY_ATTRIBUTES lpThreadAttributes,   // pointer to thread SECURITY_ATTRIBUTES
          bool bInheritHandles,                  // handles are not inheritable
          uint dwCreationFlags,                  // creation flags
          IntPtr lpEnvironment,                  // pointer to new environment block 
          string lpCurrentDirectory,             // name of current directory 
          ref STARTUPINFO lpStartupInfo,         // pointer to STARTUPINFO 
          out PROCESS_INFORMATION lpProcessInformation  // pointer to PROCESS_INFORMATION 
        );

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hHandle);

        [DllImport("wtsapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern void WTSFreeMemory(IntPtr pMemory);

        internal C_Common()
        {

        }

        /// <summary>
        /// Resets the account fields, then polls the sessions until an active, non-temporary user
        /// is found. Status ends as Ready even when polling gives up, and as Error only when an
        /// exception is thrown.
        /// </summary>
        internal void DetectCurName()
        {
            try
            {
                C_Log.Print("Begin parse current account information.");
                DataCenter.PlatformInfo.MachineName = System.Environment.MachineName;
                DataCenter.PlatformInfo.Domain = "";

                // These defaults are what the log and later callers see if no active session is
                // ever found.
                DataCenter.PlatformInfo.CurUser = "can't get";
                DataCenter.PlatformInfo.DomainRole = -1;
                DataCenter.PlatformInfo.CurUserSID = "";
                DataCenter.PlatformInfo.CurUserProfilePath = "";
                DataCenter.PlatformInfo.CurUserIsAdmin = false;
                DataCenter.PlatformInfo.CurAccountStatus = (int)CurAccountStatus.UnDifine;

                DataCenter.hCurUserToken = IntPtr.Zero;
                DataCenter.PlatformInfo.CurUserFullName = "";

                

                object obj;
                IntPtr sessionInfoPtr = IntPtr.Zero;
                int sessionCount = 0, RetryCount = 0;


                string SubkeyFullName;
                string[] SubkeyFullNames;
                // The loop exits when enumeration fails, after 121 polls with no active session,
                // or after a non-temporary user has been parsed.
                while (true)
                {
                    // IntPtr.Zero addresses the local server, and Version must be 1 for this call.
                    if (WTSEnumerateSessions(IntPtr.Zero, 0, 1, ref sessionInfoPtr, ref sessionCount))
                    {
                        int targetSessionId = -1;
                        // Find the active user
                        for (int i = 0; i < sessionCount; i++)
                        {
                            // Steps through the native array by struct size; on a 64-bit process
                            // WTS_SESSION_INFO marshals to 24 bytes, so i = 2 reads from offset
                            // 48.
                            IntPtr sessionPtr = new IntPtr(sessionInfoPtr.ToInt64() + i * Marshal.SizeOf(typeof(WTS_SESSION_INFO)));
                            WTS_SESSION_INFO sessionInfo = (WTS_SESSION_INFO)Marshal.PtrToStructure(sessionPtr, typeof(WTS_SESSION_INFO));
                            C_Log.Print(string.Format("  Session ID : {0}, StationName : {1}, State : {2}", sessionInfo.SessionID, sessionInfo.pWinStationName, sessionInfo.State.ToString()));
                            // Each active session overwrites targetSessionId and the stored token,
                            // so the last active session in the list wins.
                            if (sessionInfo.State == WTS_CONNECTSTATE_CLASS.WTSActive)
                            {
                                targetSessionId = sessionInfo.SessionID;

                                bool bRet = WTSQueryUserToken(sessionInfo.SessionID, out DataCenter.hCurUserToken);
                                C_Log.Print(string.Format("  Query User Token : {0}", bRet));

                            }
                        }

                        // Freeing here is fine because every session name was already copied into
                        // managed strings.
                        WTSFreeMemory(sessionInfoPtr);

                        if (targetSessionId == -1)
                        {
                            Thread.Sleep(1000);
                            ++RetryCount;
                            // Cleared so that the next enumeration starts from a fresh pointer and
                            // count instead of the freed one.
                            sessionInfoPtr = IntPtr.Zero;
                            sessionCount = 0;
                            C_Log.Print(string.Format("  Active Session ID: {0}, Retry =  {1}.", targetSessionId, RetryCount));
                            // RetryCount is checked after the increment, so the loop stops on the
                            // 121st empty poll, about two minutes of one-second sleeps.
                            if (RetryCount > 120)
                                break;
                        }
                        else
                        {
                            C_Log.Print(string.Format("  Active Session ID: {0}.", targetSessionId));



                            IntPtr user = IntPtr.Zero;
                            uint userSize;
                            // The return value is not checked; if the query fails and user stays
                            // IntPtr.Zero, PtrToStringAuto yields null, StartsWith below throws,
                            // and the catch sets Error.
                            WTSQuerySessionInformation(IntPtr.Zero, targetSessionId, WTS_INFO_CLASS.WTSUserName, out user, out userSize);
                            DataCenter.PlatformInfo.CurUser = Marshal.PtrToStringAuto(user);
                            if (user != IntPtr.Zero)
                                WTSFreeMemory(user);

                            // A name starting with "defaultuser" sleeps and goes round the loop
                            // again, re-enumerating sessions. RetryCount is not advanced on this
                            // path, so this wait has no cap.
                            if (DataCenter.PlatformInfo.CurUser.StartsWith("defaultuser", StringComparison.OrdinalIgnoreCase))
                            {
                                C_Log.Print(string.Format("  Waiting for the temporary account to be converted into a formal account : {0}.", DataCenter.PlatformInfo.CurUser));
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                WTSQuerySessionInformation(IntPtr.Zero, targetSessionId, WTS_INFO_CLASS.WTSDomainName, out user, out userSize);
                                DataCenter.PlatformInfo.Domain = Marshal.PtrToStringAuto(user);
                                if (user != IntPtr.Zero)
                                    WTSFreeMemory(user);

                                // Everything from here to the UI style, including the admin check,
                                // the SID lookup and the user config, runs only if this query
                                // returns at least one row.
                                List<Struct_WMIData> dataList = EX_WMI.QueryCIMV2("SELECT DomainRole, UserName FROM Win32_ComputerSystem");

                                if (dataList.Count > 0)
                                {
                                    // If the property is missing, DomainRole keeps its default of
                                    // -1.
                                    if (dataList[0].DictData.TryGetValue("DomainRole", out obj))
                                        DataCenter.PlatformInfo.DomainRole = Convert.ToInt32(obj);
                                    bool IsAdministrator = false;

                                    string Name_AdministratorsGroup = "";
                                    // S-1-5-32-544 is the well-known SID of the built-in
                                    // Administrators group. Looking the group up by SID and taking
                                    // its name from Caption avoids hard-coding a group name.
                                    string Qurying = "SELECT * FROM Win32_Group WHERE LocalAccount=True and SID='S-1-5-32-544'";
                                    dataList = EX_WMI.QueryCIMV2(Qurying);
                                    if (dataList.Count > 0)
                                    {
                                        if (dataList[0].DictData.TryGetValue("Caption", out obj))
                                        {
                                            // Strips the machine prefix, so a Caption of
                                            // "PC1\Administrators" becomes "Administrators", the
                                            // form the GroupComponent reference below needs.
                                            Name_AdministratorsGroup = Convert.ToString(obj).Replace(Environment.MachineName + "\\", "");
                                            if (!string.IsNullOrWhiteSpace(Name_AdministratorsGroup))
                                            {
                                                C_Log.Print(string.Format("  Administrators group name : {0}", Name_AdministratorsGroup));

                                                // Each Win32_GroupUser row links the group to one
                                                // direct member; nested groups are not expanded, so
                                                // only accounts listed directly can match.
                                                Qurying = string.Format("SELECT * FROM Win32_GroupUser WHERE GroupComponent=\"Win32_Group.Domain='{0}',Name='{1}'\"", Environment.MachineName, Name_AdministratorsGroup);
                                                dataList = EX_WMI.QueryCIMV2(Qurying);
                                                C_Log.Print(string.Format("  Get data counts : {0}", dataList.Count));

                                                for (int i = 0; i < dataList.Count; i++)
                                                {
                                                    if (dataList[i].DictData.TryGetValue("PartComponent", out obj))
                                                    {
                                                        string PartComponent = Convert.ToString(obj);

                                                        // For a member reference ending in
                                                        // Win32_UserAccount.Domain="PC1",Name="user1", temp
                                                        // points at "Win32_UserAccount". The length test
                                                        // needs more than 26 characters from there, leaving
                                                        // at least two after "Domain=".
                                                        int temp = PartComponent.IndexOf("Win32_UserAccount.Domain=");
                                                        if ((temp > -1) && (PartComponent.Length > (temp + 26)))
                                                        {
                                                            // Dropping temp + 18 characters removes
                                                            // "Win32_UserAccount.", and the Replace strips the
                                                            // quotes. The example above becomes
                                                            // Domain=PC1,Name=user1, which splits into key=value
                                                            // pairs.
                                                            PartComponent = PartComponent.Remove(0, temp + 18);
                                                            PartComponent = PartComponent.Replace("\"", "");
                                                            C_Log.Print(string.Format("  Part[{0}] : {1}", i, PartComponent));

                                                            string[] strUserProperty = PartComponent.Split(',');

                                                            foreach (string User in strUserProperty)
                                                            {
                                                                string[] Info = User.Split('=');
                                                                if (Info.Length == 2)
                                                                {
                                                                    // A domain other than the session's domain stops the
                                                                    // scan of this member. This relies on Domain
                                                                    // appearing before Name in the reference.
                                                                    if (Info[0].Equals("Domain", StringComparison.OrdinalIgnoreCase))
                                                                    {
                                                                        if (!Info[1].Equals(DataCenter.PlatformInfo.Domain, StringComparison.OrdinalIgnoreCase))
                                                                            break;
                                                                    }
                                                                    else if (Info[0].Equals("Name", StringComparison.OrdinalIgnoreCase))
                                                                    {
                                                                        if (DataCenter.PlatformInfo.CurUser.Equals(Info[1], StringComparison.OrdinalIgnoreCase))
                                                                        {
                                                                            IsAdministrator = true;
                                                                            DataCenter.PlatformInfo.CurUserIsAdmin = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Stops scanning further members once the user has
                                                        // been matched.
                                                        if (IsAdministrator)
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }


                                    // Lists the keys under HKEY_USERS in the 64-bit view, then
                                    // drops names of 8 characters or fewer, such as ".DEFAULT",
                                    // and the "_Classes" hives, leaving the per-user SID keys.
                                    var accounts = C_Registry.GetKeyBaseNames(Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.Users, Microsoft.Win32.RegistryView.Registry64), "").ToList();
                                    accounts.RemoveAll(x => x.Length <= 8 || x.EndsWith("_Classes"));

                                    for (int i = 0; i < accounts.Count; i++)
                                    {
                                        // A key matches when its Volatile Environment USERNAME
                                        // equals CurUser under the default ordinal, case-sensitive
                                        // Equals, unlike the case-insensitive admin check. If no
                                        // key matches, CurUserSID and CurUserProfilePath stay
                                        // empty.
                                        if (DataCenter.PlatformInfo.CurUser.Equals(C_Registry.GetBaseKeyValue(Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.Users, Microsoft.Win32.RegistryView.Registry64), accounts[i] + "\\Volatile Environment", "USERNAME")))
                                        {
                                            DataCenter.PlatformInfo.CurUserSID = accounts[i];
                                            DataCenter.PlatformInfo.CurUserProfilePath = C_Registry.GetBaseKeyValue(Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.Users, Microsoft.Win32.RegistryView.Registry64), accounts[i] + "\\Volatile Environment", "USERPROFILE");
                                            break;
                                        }
                                    }

                                    // Must come after CurUserSID is set, because the constructor
                                    // reads a user.config from a folder named by that SID; a
                                    // missing file leaves UI_Style at 2.
                                    EX_UserConfig _EX_UserConfig = new EX_UserConfig();

                                    DataCenter.PlatformInfo.UI_Platform = Convert.ToUInt32(_EX_UserConfig.UI_Style) ;

                                }

                                // Reached for any non-temporary user, even when the first WMI
                                // query returned no rows, so those details are simply left at
                                // their defaults.
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Local accounts report the machine name as their domain, so only a different,
                // non-empty domain marks the user as a domain user.
                if (string.IsNullOrEmpty(DataCenter.PlatformInfo.Domain) || DataCenter.PlatformInfo.MachineName.Equals(DataCenter.PlatformInfo.Domain, StringComparison.OrdinalIgnoreCase))
                {
                    DataCenter.PlatformInfo.CurUserFullName = DataCenter.PlatformInfo.MachineName + "\\" + DataCenter.PlatformInfo.CurUser;
                    DataCenter.PlatformInfo.IsDomainUser = false;
                }
                else
                {
                    DataCenter.PlatformInfo.CurUserFullName = DataCenter.PlatformInfo.Domain + "\\" + DataCenter.PlatformInfo.CurUser;
                    DataCenter.PlatformInfo.IsDomainUser = true;
                }

                // The subkeys found here are used only for the Microsoft account lines in the log
                // below.
                SubkeyFullName = DataCenter.PlatformInfo.CurUserSID + "\\Software\\Microsoft\\IdentityCRL\\UserExtendedProperties";
                SubkeyFullNames = C_Registry.GetBaseKeyNames(Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.Users, Microsoft.Win32.RegistryView.Registry64), SubkeyFullName);


                // Set even when polling gave up or enumeration failed; only an exception leaves
                // the status at Error.
                DataCenter.PlatformInfo.CurAccountStatus = (int)CurAccountStatus.Ready;
                C_Log.Print("  MachineName : " + DataCenter.PlatformInfo.MachineName);
                C_Log.Print("  Domain : " + DataCenter.PlatformInfo.Domain);
                C_Log.Print("  DomainRole : " + DataCenter.PlatformInfo.DomainRole.ToString());
                C_Log.Print("  IsDomainUser : " + DataCenter.PlatformInfo.IsDomainUser.ToString());
                C_Log.Print("  IsMicrosoftAccount : " + (SubkeyFullNames.Length > 0 ? "Yes" : "No"));
                for (int i = 0; i < SubkeyFullNames.Length; i++)
                    C_Log.Print(string.Format("    Microsoft Account [{0}] : ",i) + SubkeyFullNames[i]);
 
                C_Log.Print("  Username : " + DataCenter.PlatformInfo.CurUser);
                C_Log.Print("  Account with administrator : " + DataCenter.PlatformInfo.CurUserIsAdmin.ToString());
                C_Log.Print("  User SID : " + DataCenter.PlatformInfo.CurUserSID);
                C_Log.Print("  User profile path : " + DataCenter.PlatformInfo.CurUserProfilePath);
                C_Log.Print("  User full name : " + DataCenter.PlatformInfo.CurUserFullName);
                C_Log.Print("  UI Platform : " + DataCenter.PlatformInfo.UI_Platform.ToString());
                
                C_Log.Print("End parse current account information.");
            }
            catch ( Exception ex)
            {
                DataCenter.PlatformInfo.CurAccountStatus = (int)CurAccountStatus.Error;
                C_Log.Print("  Parse current account information : " + ex.Message);
            }

            C_Log.Print("  Account status : " + DataCenter.PlatformInfo.CurAccountStatus.ToString());
        }

        /// <summary>
        /// Starts a program as the detected user and returns whether the process was created. It
        /// does not wait for the program or report its exit code.
        /// </summary>
        internal bool ExecuteProcess(string Path_Process, string CommandLine)
        {
            C_Log.Print("  ExecuteProcess : " + Path_Process + " " + CommandLine);
            bool bRet = false;

            // Without a token from DetectCurName, nothing is attempted and false is returned.
            if (DataCenter.hCurUserToken != IntPtr.Zero)
            {

               

                PROCESS_INFORMATION PI = new PROCESS_INFORMATION();
                SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
                SECURITY_ATTRIBUTES tsa = new SECURITY_ATTRIBUTES();

                STARTUPINFO SUInfo = new STARTUPINFO();
                SUInfo.cb = Marshal.SizeOf(typeof(STARTUPINFO));

                // With IntPtr.Zero for the environment, the child gets this process's environment
                // block instead of the user's. With null for the directory, it starts in this
                // process's current directory, and no handles are inherited.
                bRet = CreateProcessAsUser(DataCenter.hCurUserToken, Path_Process, CommandLine,
                     ref sa, ref tsa, false, 0, IntPtr.Zero, null, ref SUInfo, out PI);

                if (bRet)
                {
                    // Both handles are closed at once because nothing tracks the child; closing
                    // them does not stop the process.
                    CloseHandle(PI.hThread);
                    CloseHandle(PI.hProcess);
                }
                else
                {
                    // GetLastWin32Error is meaningful here because the import sets SetLastError =
                    // true.
                    C_Log.Print(string.Format("  Win32Error : {0}", Marshal.GetLastWin32Error()));
                }
            }
            C_Log.Print(string.Format("  Ret : {0}", bRet));

            return bRet;
        }

        internal void Show_MainUI()
        {
            // Relies on DetectCurName having set CurUserFullName, and on Path_Root being set
            // elsewhere.
            EX_Task.ExecuteTask(DataCenter.PlatformInfo.Path_Root + "PELRAVEL.NotifyServer.exe", "ShowUI pelravel-mc:", "", DataCenter.PlatformInfo.CurUserFullName, false, 2);
        }

        /// <summary>
        /// Returns the OSLanguage value from Win32_OperatingSystem and stores it in
        /// PlatformInfo.OS_LCID and the registry; any failure returns 0.
        /// </summary>
        internal uint Parse_OS_LCID()
        {
            try
            {
                List<Struct_WMIData> dataList = EX_WMI.QueryCIMV2("SELECT OSLanguage FROM Win32_OperatingSystem");
                if (dataList.Count > 0)
                {
                    object LCID;

                    if (dataList[0].DictData.TryGetValue("OSLanguage", out LCID))
                    {
                        uint u = Convert.ToUInt32(LCID);

                        DataCenter.PlatformInfo.OS_LCID = u;
                        // The same value is written as a DWORD under "Component\SDK", so the
                        // registry mirrors PlatformInfo.OS_LCID.
                        C_Registry.SetKeyValue("Component\\SDK", "OS LCID", DataCenter.PlatformInfo.OS_LCID, Microsoft.Win32.RegistryValueKind.DWord);


                        C_Log.Print("OS LCID :" + DataCenter.PlatformInfo.OS_LCID.ToString());

                        return u;
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Parse operating system information crash.");
                C_Log.Print(ex.Message);
            }

            // Reached on an exception, on an empty result or on a missing property. The registry
            // then gets 1033 while the method returns 0 and PlatformInfo.OS_LCID is left
            // unchanged.
            C_Registry.SetKeyValue("Component\\SDK", "OS LCID", 1033, Microsoft.Win32.RegistryValueKind.DWord);

            return 0;
        }
    }
}
