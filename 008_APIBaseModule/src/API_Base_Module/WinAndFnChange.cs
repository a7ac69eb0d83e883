/*
 * Reads and switches whether the Win and Fn keys are swapped, and steps one EC value up or down by
 * one. It talks to the firmware through a UEFI variable in a native DLL, EC memory through a
 * named-pipe client library, an ACPI method call on WMI interface version 2 or later, and text
 * requests over a local pipe. IsSupport_WinAndFnKeyChange_Function fills the static flags
 * isChangeKey, bios_ChangeKey, isNewWinFnKeyFunction and isSupport_QC3.
 * Set_EC_Mem_Flag_Of_WinAndFnKeyChange reads those flags to choose what to write, so the check
 * should run before any set. The code here moves each flag away from its initial value and never
 * resets it.
 */
using static API_Base_Module.DataCenter;
using IXTERIO;
using NamedPipeClientLib;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace API_Base_Module
{
    class WinAndFnChange
    {
        /// <summary>
        /// Pipe call using the same text request and 360-byte reply format as the class-level
        /// readers. A timeout of 0 means the pipe's default wait.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CallNamedPipe(
        String lpNamedPipeName,   // 命名管道名称
        IntPtr lpInBuffer,        // 写入输出缓存
        UInt32 nInBufferSize,     // 写入缓存长度
        IntPtr lpOutBuffer,       // 输出缓存
        UInt32 nOutBufferSize,    // 输出缓存长度
        out UInt32 lpBytesRead,   // 实际读取的字节数
        UInt32 nTimeOut
        );
        /// <summary>
        /// Fills box with the variable's bytes. A return of 0 is treated as failure, and any other
        /// value is passed back as the length to SetUEFIVariableEx.
        /// </summary>
        [DllImport("UEFIVaribleDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int GetUEFIVariableEx(String name, String guid, byte[] box);
        [DllImport("UEFIVaribleDll.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern bool SetUEFIVariableEx(String name, String guid, byte[] box, int len);
        /// <summary>
        /// Set when the current model is in the fixed list. It inverts the reported state and also
        /// the UEFI byte and bit the set path writes.
        /// </summary>
        private static bool isChangeKey = false;
        /// <summary>
        /// Starts true and is cleared when the UEFI variable cannot be read. That switches the set
        /// path to a plain EC bit toggle.
        /// </summary>
        private static bool isNewWinFnKeyFunction = true;
        /// <summary>
        /// Set when the UEFI byte and the EC bit disagree at check time. The set path then writes
        /// the opposite bit for the same UEFI value.
        /// </summary>
        private static bool bios_ChangeKey = false;
        internal static bool isSupport_QC3 = false;
        /// <summary>
        /// Sends a set request for class Name, index and value. It tries once, then up to 10 more
        /// times 500 ms apart, about 5 seconds at most. The reply and the final outcome are
        /// discarded and exceptions are swallowed, so callers get no failure signal.
        /// </summary>
        internal static void SetValueInEC(string Name, int index, int value)
        {
            try
            {
                uint bytesRead = 0;
                string stringClassname = "root\\WMI:S:MSI_" + Name + ":" + Name + ":" + index.ToString() + ":" + value.ToString();
                IntPtr classname = Marshal.StringToHGlobalAnsi(stringClassname);
                IntPtr readBuffer = Marshal.AllocHGlobal(360);
                bool connected = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(stringClassname.Length + 1), readBuffer, 360, out bytesRead, 0);
                for (int i=0; !connected && i < 10; i++)
                {
                    Thread.Sleep(500);
                    connected = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(stringClassname.Length + 1), readBuffer, 360, out bytesRead, 0);
                }
                Marshal.FreeHGlobal(classname);
                Marshal.FreeHGlobal(readBuffer);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// WMIClass must already hold the full request prefix, because only the index is appended.
        /// The method waits 500 ms before the first try and retries up to 6 times 500 ms apart. It
        /// returns the reply parsed with the invariant culture, or -1 when the pipe never answers
        /// or the reply is not an integer.
        /// </summary>
        internal static int GetWMI_ValueInEC(String WMIClass, int index)
        {
            int flag = -1;
            try
            {
                Thread.Sleep(500);
                uint bytesRead = 0;
                string stringClassname = WMIClass + index.ToString();
                IntPtr classname = Marshal.StringToHGlobalAnsi(stringClassname);
                IntPtr readBuffer = Marshal.AllocHGlobal(360);
                bool connected = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(stringClassname.Length + 1), readBuffer, 360, out bytesRead, 0);
                for (int i = 0; !connected && i < 6; i++)
                {
                    Thread.Sleep(500);
                    connected = CallNamedPipe("\\\\.\\pipe\\simple", classname, (uint)(stringClassname.Length + 1), readBuffer, 360, out bytesRead, 0);
                }
                if (connected)
                {
                    string str = Marshal.PtrToStringAnsi(readBuffer);
                    Marshal.FreeHGlobal(classname);
                    Marshal.FreeHGlobal(readBuffer);
                    int res = 0;
                    if (Int32.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out res))
                    {
                        flag = res;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }

                return flag;
            }
            catch (ManagementException e)
            {
                return -1;
            }
        }
        /// <summary>
        /// EC address passed to the read and write wrappers. Bit 4 (mask 0x10) of its first byte is
        /// the swap flag.
        /// </summary>
        private const UInt32 Flag_Of_WinAndFnKeyChange = 0xFC0008BF;

        /// <summary>
        /// Reports the key state as currentValue, which is also returned. It comes from UEFI byte 0
        /// when the variable can be read, and from the inverted EC bit otherwise. Example: box[0] =
        /// 1 gives false, and with EC bit 4 clear the EC view is true. The two differ, so
        /// bios_ChangeKey is set, and on a listed model the result is then inverted to true. Both
        /// fallback paths return before the model inversion.
        /// </summary>
        internal static bool IsSupport_WinAndFnKeyChange_Function(out bool currentValue)
        {
            int orgMKT = new string[] { "P65 Creator 8RD", "P65 Creator 8RE", "GS65 Stealth Thin 8RE", "GS65 Stealth Thin 8RF", "P65 8RF", "GF63 8RC", "GF63 8RD", "PS42 Modern 8RC", "PS42 8RB", "PS42 8M", "GT75 8RE", "GT75 8RF",
                                             "GT75 8RG", "WS65 8SK", "P65 Creator 8RF", "GT75 Titan 8RF", "GT75 Titan 8RG", "GT83 Titan 8RG", "GT83 Titan 8RF"}.ToList().IndexOf(DataCenter.PlatformInfo.MKT);
            if (orgMKT != -1)
            {
                isChangeKey = true;
            }

            try
            {
                // new method
                byte[] box = new byte[4096];
                // The 4096-byte buffer must hold the whole variable. status serves both as the
                // success test and as the length written back later.
                int status = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", box);

                if (status == 0)                  //failed return flse, using old mathod
                {
                    currentValue = !(Get_EC_Mem_Flag_Of_WinAndFnKeyChange());
                    isNewWinFnKeyFunction = false;
                    return currentValue;
                }

                if (box[0] != 0x00)
                {
                    currentValue = false;

                    if(currentValue != !(Get_EC_Mem_Flag_Of_WinAndFnKeyChange()))  // value不一樣 => 因BIOS已調過value
                    {
                        bios_ChangeKey = true;
                    }
                    

                }
                else
                {
                    currentValue = true;

                    if (currentValue != !(Get_EC_Mem_Flag_Of_WinAndFnKeyChange()))
                    {                                           
                        bios_ChangeKey = true;
                    }
                }
                if (box[1] == 0x00)
                {
                    // Marks byte 1 and writes the buffer back with the length that was read,
                    // leaving the other bytes as they were read.
                    box[1] = 0x01;                        // fnwin 支援按鍵
                    SetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", box, status);      //change BIOS current key value (not changing EC) 
                }

                if (box[2] != 0x00)
                {
                    isSupport_QC3 = true;
                }

                if (isChangeKey)
                {
                    currentValue = !currentValue;
                }

            }
            catch (Exception)
            {
                // Reached, for example, when the native DLL cannot be loaded. The EC fallback is
                // then used, and later sets take the old path.
                currentValue = !(Get_EC_Mem_Flag_Of_WinAndFnKeyChange());
                isNewWinFnKeyFunction = false;
                return currentValue;
            }

            return currentValue;
        }
        /// <summary>
        /// Reads the 32-bit EC value at 0xFC00082C and writes it back one higher when isChangeValue
        /// is true and one lower otherwise, so 4 becomes 5 or 3. A failed read returns without
        /// writing, and the write's result is not checked. Arithmetic is unchecked by default, so 0
        /// minus 1 wraps to 0xFFFFFFFF.
        /// </summary>
        internal static void Set_QC_Function(bool isChangeValue)
        {

            bool isSuccessSetting = false;
            UInt32 qc_value = MSI_App_Service_ReadMemoryEC(0xFC00082C, out isSuccessSetting);

            if (!isSuccessSetting)
            {
                return;
            }

            if (isChangeValue)
            {
                qc_value = qc_value + 0x01;
            }
            else
            {
                qc_value = qc_value - 0x01;
            }

            MSI_App_Service_WriteMemory(0xFC00082C, qc_value);
        }

        internal static bool Get_EC_Mem_Flag_Of_WinAndFnKeyChange()
        {
            // BitArray numbers bits from the least significant bit of byte 0, so on a
            // little-endian machine index 4 is mask 0x10 of the lowest byte. That is the same mask
            // the set path writes. After an exception in the read, the bytes are those of 0, so
            // the bit reads false.
            BitArray bitArray_key = new BitArray(MSI_App_Service_ReadMemory(Flag_Of_WinAndFnKeyChange));
            bool readMemory_WinAndFnKeyChange = bitArray_key[4];

            return readMemory_WinAndFnKeyChange;
        }
        /// <summary>
        /// Writes the swap flag for the requested orientation. With isChangeLoacation false it
        /// normally sets bit 4 and stores 1 in UEFI byte 0; with it true it normally clears the bit
        /// and stores 0. isChangeKey swaps both outcomes, and bios_ChangeKey flips only the bit.
        /// Example: flag byte 0x25, isChangeLoacation false and no flags set gives UEFI byte 0 = 1
        /// and 0x35 written.
        /// </summary>
        internal static void Set_EC_Mem_Flag_Of_WinAndFnKeyChange(bool isChangeLoacation = false)
        {
            byte[] read = new byte[1] { 0xff };
            bool readFailed = false;

            // WMI interface version 2 or later reads the flag through the ACPI method; older
            // versions read EC memory over the pipe. If the method fails, the EC is not written.
            if (_wmiAcpiLib2.WmiMajorVersion >= 2)
            {
                var result = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.MM_Get_Modern_Standby_Value, 0x01, new byte[8]);
                if (result.InvokeMethodResult && result.Flag > 0)
                {
                    read = new byte[1] { result.Data[0] };
                }
                else
                {
                    readFailed = true;
                }
            }
            else
            {
                read = MSI_App_Service_ReadMemory(Flag_Of_WinAndFnKeyChange);
            }

            if (isNewWinFnKeyFunction)
            {
                byte[] box = new byte[4096];
                int status = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", box);

                int int_8RE_flag = read[0];
                int writeValue = 0;

                if (!isChangeLoacation)
                {
                    if(isChangeKey)
                    {
                        box[0] = 0x00;                         // swap邏輯
                        writeValue = (int_8RE_flag & (~(0x10)));
                    }
                    else
                    {
                        box[0] = 0x01;
                        if(bios_ChangeKey)
                        {
                            writeValue = (int_8RE_flag & (~(0x10)));
                        }
                        else
                        {
                            writeValue = int_8RE_flag | 0x10; //bit 4:  true or false (value 1 or 0) 
                        }                                
                    }

                    box[1] = 0x01;
                    // Written only when the earlier read returned a length, and the rest of box
                    // keeps the bytes just read. This happens before the readFailed check, so a
                    // failed flag read still updates UEFI while the EC stays as it was.
                    if (status != 0)
                    {
                        SetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", box, status);
                    }
                }
                else
                {
                    if (isChangeKey)
                    {
                        box[0] = 0x01;
                        writeValue = int_8RE_flag | 0x10;
                    }
                    else
                    {
                        box[0] = 0x00;
                        if(bios_ChangeKey)
                        {
                            writeValue = int_8RE_flag | 0x10;
                        }
                        else
                        {
                            writeValue = (int_8RE_flag & (~(0x10)));
                        }
                    }

                    box[1] = 0x01;
                    if (status != 0)
                    {
                        SetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", box, status);
                    }
                }
                
                // Only the low byte of writeValue is stored. On the pre-2 path, read holds the
                // four bytes from the EC read that ToUInt32 needs, so the upper three bytes are
                // written back unchanged.
                read[0] = BitConverter.GetBytes(writeValue)[0];

                //寫EC
                if (readFailed)
                {
                    return;
                }
                if (_wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    // 0xe8 is the address named in the failure message. A failure is only logged
                    // to the console; it is not retried or returned.
                    var result = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.MM_Set_Modern_Standby_Value, (byte)0xe8, new byte[] { (byte)writeValue });

                    if (!result.InvokeMethodResult || result.Flag <= 0)
                    {
                        Console.WriteLine($"Failed to write data {writeValue} into EC address 0xE8. " + result.Message);
                    }
                }
                else
                {
                    MSI_App_Service_WriteMemory(Flag_Of_WinAndFnKeyChange, BitConverter.ToUInt32(read, 0));
                }


            }
            else
            {
                if (readFailed)
                {
                    return;
                }
                // The old path ignores isChangeKey and bios_ChangeKey and never touches UEFI.
                int int_flagold = read[0];
                int writeValueOld = 0;
                if (!isChangeLoacation)
                {
                    writeValueOld = int_flagold | 0x10;
                }
                else
                {
                    writeValueOld = int_flagold & (~(0x10));
                }
                read[0] = BitConverter.GetBytes(writeValueOld)[0];

                if (_wmiAcpiLib2.WmiMajorVersion >= 2)
                {
                    var result = _wmiAcpiLib2.InvokeWmiMethod(IXTERIO.WmiAcpiLib2.Methods.MM_Set_Modern_Standby_Value, (byte)0xe8, new byte[] { (byte)writeValueOld });

                    if (!result.InvokeMethodResult || result.Flag <= 0)
                    {
                        Console.WriteLine($"Failed to write data {writeValueOld} into EC address 0xE8. " + result.Message);
                    }
                }
                else
                {
                    MSI_App_Service_WriteMemory(Flag_Of_WinAndFnKeyChange, BitConverter.ToUInt32(read, 0));
                }
            }
        }

        #region 20240520 for P65 8RE use(EC),new key
        /// <summary>
        /// Connects and reads once. On failure it waits 1 s, reconnects and reads once more, and
        /// success reflects that second try. After an exception it waits 2 s and reads again
        /// without reconnecting, returning 0 with success false only if that read also throws. The
        /// first connect is outside the try, so an exception there reaches the caller.
        /// </summary>
        public static uint MSI_App_Service_ReadMemoryEC(ulong ECRam, out bool success)
        {
            success = true;
            bool isSuccessSetting = false;
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            try
            {
                uint readValue = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(ECRam, out isSuccessSetting);

                if (!isSuccessSetting)
                {
                    success = false;
                    Thread.Sleep(1000);
                    NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    readValue = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(ECRam, out isSuccessSetting);
                    if (isSuccessSetting)
                    {
                        success = true;
                    }

                }

                return readValue;

            }
            catch
            {
                try
                {
                    Thread.Sleep(2000);
                    uint readValue = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(ECRam, out isSuccessSetting);
                    if (!isSuccessSetting)
                    {
                        success = false;
                    }

                    return readValue;
                }
                catch
                {

                }
            }
            success = false;
            return 0;

        }

        #endregion 20240520 for P65 8RE use(EC),new key
        /// <summary>
        /// Connects, then reads with up to 3 retries 1 s apart, about 3 seconds at most. There is
        /// no failure signal: the four bytes returned are those of the last value read, or of 0
        /// after an exception.
        /// </summary>
        public static byte[] MSI_App_Service_ReadMemory(ulong EcRamAddress)
        {
            uint readValue;
            bool isSuccessSetting = false;
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            try
            {
                readValue = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(EcRamAddress, out isSuccessSetting);
                int i = 0;
                while (!isSuccessSetting && i++ < 3)
                {
                    Thread.Sleep(1000);
                    readValue = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(EcRamAddress, out isSuccessSetting);
                }
            }
            catch
            {
                readValue = 0;
            }

            return BitConverter.GetBytes(readValue);

        }

        /// <summary>
        /// Write with up to 3 retries 1 s apart; returns whether the last try went through, false
        /// after an exception.
        /// </summary>
        public static bool MSI_App_Service_WriteMemory(UInt64 EcRamAddress, UInt32 value)
        {
            // Reconnects before each write and outside the try, so an exception from connecting
            // reaches the caller.
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            try
            {

                bool isSuccessSetting = NamedPipeClientLib.NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                int i = 0;
                while (!isSuccessSetting && i++ < 3)
                {
                    Thread.Sleep(1000);
                    isSuccessSetting = NamedPipeClientLib.NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                }

                return isSuccessSetting;
            }
            catch
            {

            }

            return false;
        }
    }
}
