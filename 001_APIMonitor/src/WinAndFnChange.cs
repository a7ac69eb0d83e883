/*
 * Reads and writes a key-layout flag held in bit 4 of the low byte of a 32-bit word at a fixed
 * memory address, reached through NativeNamedPipeClient, and mirrors the choice in byte 0 of a
 * UEFI variable read through a native DLL. IsSupport_WinAndFnKeyChange_Function has to run before
 * Set_EC_Mem_Flag_Of_WinAndFnKeyChange, because it fills the static flags that decide which bit
 * value and UEFI byte the setter writes. SetValueInEC and GetWMI_ValueInEC instead send text
 * requests over a local named pipe, retrying with half-second pauses. Most helpers turn errors
 * into -1, 0 or false rather than throwing.
 */
using NamedPipeClientLib;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using CS_CommonAPI;
using System.Collections;

namespace API_Monitor
{
    class WinAndFnChange
    {
        /// <summary>
        /// Call api to open w&fn key change
        /// Waring: The program need to close msi center to prevent from ec issue
        /// </summary>
        /// <param name="lpNamedPipeName">Pipe name</param>
        /// <param name="lpInBuffer">data of the character you want to input (the data you want to input must add \0 into it to define is the end)</param>
        /// <param name="nInBufferSize">Data Size</param>
        /// <param name="lpOutBuffer">COM return buffer (an ail pointer with 360)</param>
        /// <param name="nOutBufferSize">buffer size (360 is OK!!)</param>
        /// <param name="lpBytesRead">read counts in hex</param>
        /// <param name="nTimeOut">wait time</param>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CallNamedPipe(
             string lpNamedPipeName,
             IntPtr lpInBuffer,
             uint nInBufferSize,
             IntPtr lpOutBuffer,
             uint nOutBufferSize,
             out uint lpBytesRead,
             uint nTimeOut);


        /// <summary>
        /// Address of the flag word; the code only uses bit 4 of its low byte, setting it with |
        /// 0x10 and clearing it with &amp; 0xEF, and passes the other bits through unchanged.
        /// </summary>
        const uint Flag_Of_WinAndFnKeyChange = 0xFC0008BF;

        /// <summary>
        /// Returns the number of bytes written into box; callers pass a 4096-byte buffer and treat
        /// a return of 0 as the variable being absent.
        /// </summary>
        [DllImport("UEFIVaribleDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetUEFIVariableEx(string name, string guid, byte[] box);

        [DllImport("UEFIVaribleDll.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetUEFIVariableEx(string name, string guid, byte[] box, int len);

        /// <summary>
        /// Set true when the platform's MKT is on the list in IsSupport_WinAndFnKeyChange_Function,
        /// and never set back to false, so it holds for the life of the process.
        /// </summary>
        static bool isChangeKey = false;
        /// <summary>
        /// Cleared when the UEFI variable reads as empty or its read throws; while false, the
        /// setter uses only the memory bit and leaves UEFI alone.
        /// </summary>
        static bool isNewWinFnKeyFunction = true;
        /// <summary>
        /// Set when UEFI byte 0 and the memory bit disagree during the support check; it is never
        /// cleared afterwards.
        /// </summary>
        static bool bios_ChangeKey = false;

        internal static bool isSupport_QC3 = false;

        /// <summary>
        /// Function for win&fn key change
        /// </summary>
        /// <param name="Name">WMI name</param>
        /// <param name="index">instance number</param>
        /// <param name="value">0->fn 1->win</param>
        static internal void SetValueInEC(string Name, int index, int value)
        {
            try
            {
                uint bytesReadsPtr;
                // The request is plain text: for Name "Foo", index 2 and value 1, the message is
                // the fixed prefix with Foo appended, followed by ":Foo:2:1". The reply buffer is
                // filled but never read, and the caller learns nothing of success or failure.
                string newMessageString = @"root\WMI:S:MSI_" + Name + ":" + Name + ":" + index.ToString() + ":" + value.ToString();

                IntPtr messagePtr = Marshal.StringToHGlobalAnsi(newMessageString);

                IntPtr replyBufferPtr =
                    Marshal.AllocHGlobal(360);

                // The length adds one for the terminating NUL that StringToHGlobalAnsi writes. A
                // timeout of 0 is NMPWAIT_USE_DEFAULT_WAIT, so the wait is the pipe server's
                // default.
                bool ret = CallNamedPipe(
                    @"\\.\pipe\simple",             // pipe name
                    messagePtr,                     // message 
                    (uint)(newMessageString.Length + 1),        // message length
                    replyBufferPtr,                 // buffer to receive reply
                    360,                            // size of read buffer
                    out bytesReadsPtr,            // number of bytes read
                    0);                             // waits indefinitely 

                // Up to ten more attempts 500 ms apart, so a pipe that never answers costs about
                // five seconds of sleeping before the method gives up silently.
                for (int i = 0; !ret && i < 10; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    ret = CallNamedPipe(
                   @"\\.\pipe\simple",             // pipe name
                   messagePtr,                     // message 
                   (uint)(newMessageString.Length + 1),        // message length
                   replyBufferPtr,                 // buffer to receive reply
                   360,                            // size of read buffer
                   out bytesReadsPtr,              // number of bytes read
                   0);                             // waits indefinitely 
                }


                Marshal.FreeHGlobal(messagePtr);
                Marshal.FreeHGlobal(replyBufferPtr);
            }
            catch (Exception Error)
            {

            }
        }

        /// <summary>
        /// Function for win&fn change
        /// </summary>
        /// <param name="WMIClass"> WMI indentify</param>
        /// <param name="index"> three way of value
        /// 0 is ec first byte
        /// 1 is ec second byte
        /// 2 is ec third byte</param>
        /// <returns>value</returns>
        static internal int GetWMI_ValueInEC(string WMIClass, int index)
        {
            // -1 is the failure result, so a reply that parses as -1 cannot be told apart from a
            // failed call.
            int value = -1;
            try
            {
                // Every call sleeps 500 ms before its first request, so even a success takes at
                // least half a second.
                System.Threading.Thread.Sleep(500);
                uint bytesReadsPtr;
                // The index is appended with no separator: class text "Foo" and index 2 give
                // "Foo2".
                string newMessageString = WMIClass + index.ToString();


                IntPtr messagePtr = Marshal.StringToHGlobalAnsi(newMessageString);

                IntPtr replyBufferPtr = Marshal.AllocHGlobal(360);

                bool ret = CallNamedPipe(
                    @"\\.\pipe\simple",             // pipe name
                    messagePtr,                     // message 
                    (uint)(newMessageString.Length + 1),          // message length
                    replyBufferPtr,                 // buffer to receive reply
                    360,                            // size of read buffer
                    out bytesReadsPtr,              // number of bytes read
                    0);                             // waits indefinitely 

                // Up to six retries 500 ms apart, adding up to three seconds on top of the initial
                // delay.
                for (int i = 0; !ret && i < 6; i++) //(20201214 Update) Try 6 times to get data If you got false
                {
                    System.Threading.Thread.Sleep(500);
                    ret = CallNamedPipe(
                    @"\\.\pipe\simple",             // pipe name
                    messagePtr,                     // message 
                    (uint)(newMessageString.Length + 1),          // message length
                    replyBufferPtr,                 // buffer to receive reply
                    360,                            // size of read buffer
                    out bytesReadsPtr,              // number of bytes read
                    0);
                }

                if (ret)
                {
                    // The reply is read as ANSI up to its first NUL and parsed with invariant
                    // culture: "17" gives 17, while "abc" or an empty reply gives -1.
                    string result = Marshal.PtrToStringAnsi(replyBufferPtr);
                    Marshal.FreeHGlobal(messagePtr);
                    Marshal.FreeHGlobal(replyBufferPtr);

                    int parsedValue = 0;
                    if (int.TryParse(result, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out parsedValue))
                        value = parsedValue;
                    else
                        return -1;
                }
                else
                {
                    Marshal.FreeHGlobal(messagePtr);
                    Marshal.FreeHGlobal(replyBufferPtr);
                    return -1;
                }

                return value;
            }
            catch (System.Management.ManagementException)
            {
                // Only ManagementException is caught here; any other exception from the pipe call
                // or the marshalling reaches the caller.
                return -1;
            }
        }

        /// <summary>
        /// Gives the current layout both as the result and through currentValue, and sets the
        /// static flags the setter depends on as side effects. When the UEFI variable is present, a
        /// nonzero byte 0 means false and zero means true; that value is compared with the inverted
        /// memory bit to set bios_ChangeKey, and only then flipped if the platform is on the list.
        /// When the variable is absent or an exception occurs, the method falls back to the
        /// inverted memory bit alone.
        /// </summary>
        static internal bool IsSupport_WinAndFnKeyChange_Function(out bool currentValue)
        {
            // Matched by exact, case-sensitive equality against PlatformInfo.MKT, so a name that
            // differs only in case or spacing does not match.
            string[] WinFnChange_MTList = new string[] { "P65 Creator 8RD", "P65 Creator 8RE", "GS65 Stealth Thin 8RE",
                "GS65 Stealth Thin 8RF","P65 8RF", "GF63 8RC",  "GF63 8RD","PS42 Modern 8RC","PS42 8RB","PS42 8M","GT75 8RE","GT75 8RF","GT75 8RG","WS65 8SK"
            ,"P65 Creator 8RF"
            ,"GT75 Titan 8RF"
            ,"GT75 Titan 8RG"
            ,"GT83 Titan 8RG"
            ,"GT83 Titan 8RF"
            };

            if (Array.IndexOf(WinFnChange_MTList, DataCenter.PlatformInfo.MKT) != -1)
            {
                isChangeKey = true;
            }

            //------------------------------
            //20200710 Modify for new win&fn key

            try
            {
                byte[] Data = new byte[4096];
                int Size = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", Data);
                if (Size == 0)
                {

                    // Inverts bit 4, so a set bit yields false.
                    currentValue = !Get_EC_Mem_Flag_Of_WinAndFnKeyChange();
                    isNewWinFnKeyFunction = false;
                    return currentValue;
                }
                else if (Data[0] != 0x00) // bit0 == 1
                {
                    currentValue = false;
                    // Example: byte 0 is 1, so currentValue is false; if memory bit 4 is clear,
                    // its inverse is true, which differs, so bios_ChangeKey becomes true.
                    if (currentValue != !Get_EC_Mem_Flag_Of_WinAndFnKeyChange())
                    {
                        bios_ChangeKey = true;
                    }
                }
                else
                {
                    currentValue = true;
                    if (currentValue != !Get_EC_Mem_Flag_Of_WinAndFnKeyChange())
                    {
                        bios_ChangeKey = true;
                    }
                }

                // Byte 1 is set to 1 and written back once when it reads as zero; later calls find
                // it nonzero and skip the write.
                if (Data[1] == 0x00)
                {
                    Data[1] = 0x01;
                    SetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", Data, Size);
                }

                if (Data[2] != 0x00)
                {
                    isSupport_QC3 = true;
                }


                // The flip comes after the bios_ChangeKey comparisons, so those compare the
                // UEFI-derived value before it is inverted.
                if (isChangeKey == true)
                { //Just do bit operation for key change
                    currentValue = !currentValue;
                }
            }
            catch (Exception Error)
            {
                // This fallback ignores the UEFI variable entirely and switches later setter calls
                // to the memory-bit-only path.
                currentValue = !Get_EC_Mem_Flag_Of_WinAndFnKeyChange();
                isNewWinFnKeyFunction = false;
                return currentValue;
            }

            return currentValue;
        }

        internal static void Set_QC_Function(bool isChangeValue)
        {
            // The value at this address is stepped by one up or down, with no bound, so repeated
            // calls in one direction keep drifting. A failed read writes nothing.
            bool readOk;
            uint Data = MSI_App_Service_ReadMemoryEC(0xFC00082C, out readOk);
            if (!readOk)
                return;
            // Data is unsigned, so stepping down from 0 wraps to 0xFFFFFFFF, and stepping up from
            // 0xFFFFFFFF wraps to 0.
            if (isChangeValue == true)
                Data++;
            else
                Data--;
            MSI_App_Service_WriteMemory(0xFC00082C, Data);
        }

        internal static bool Get_EC_Mem_Flag_Of_WinAndFnKeyChange()
        {
            // The four bytes come from BitConverter in machine order, and BitArray numbers bits
            // from the least significant bit of byte 0, so index 4 is the 0x10 bit of the first
            // byte; a first byte of 0x12 gives true. A read that throws yields 0 and so false.
            BitArray BA = new BitArray(MSI_App_Service_ReadMemory(Flag_Of_WinAndFnKeyChange));
            return BA[4]; //Key Location bit

        }
        /// <param name="isChangeLoacation"> TRUE->Win + F1,  FALSE->F1 </param>
        internal static void Set_EC_Mem_Flag_Of_WinAndFnKeyChange(bool isChangeLoacation = false)
        {

            //write to UEFI
            bool ecReadOk;
            // Unlike the getter, this read reports failure, and the method writes nothing when the
            // read fails.
            byte[] EC = BitConverter.GetBytes(MSI_App_Service_ReadMemoryEC(Flag_Of_WinAndFnKeyChange, out ecReadOk));
            if (!ecReadOk)
                return;

            // isNewWinFnKeyFunction starts true, so this branch also runs if the support check was
            // never called; in that case the other flags are still false.
            if (isNewWinFnKeyFunction == true)
            {
                byte[] Data = new byte[4096];
                // If this read returns 0, Size is 0 and the UEFI writes below are skipped.
                int Size = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", Data);
                // Only the low byte is changed; the other three bytes of the word are written back
                // as read.
                int Read_EC_Location = EC[0];

                int binary = 0;

                // Example: with a low byte of 0x05, isChangeLoacation false and both flags false,
                // the result is Data[0] = 1 and 0x15. With isChangeKey true, it is Data[0] = 0 and
                // 0x05, since 0x05 & 0xEF leaves bit 4 clear.
                if (isChangeLoacation == false)
                {

                    if (isChangeKey == true) //change key 13.1 really doesn't need to set EC bit4
                    {
       
                        Data[0] = 0x00;
                        binary = Read_EC_Location & 0xEF;
                    }
                    else
                    {
                        Data[0] = 0x01;

                        if (bios_ChangeKey == true)
                        {
                            binary = Read_EC_Location & 0xEF;
                        }
                        else
                        {
                            binary = Read_EC_Location | 0x10;
                        }

                    }

                    Data[1] = 0x01;
                    // With Size 0 the UEFI write is skipped, but the memory write below still
                    // happens.
                    if (Size != 0)
                    {
                        SetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", Data, Size);
                    }
                }
                else
                {
                    // Mirrors the branch above: each combination of the flags writes the opposite
                    // byte-0 value and the opposite bit-4 state.
                    if (isChangeKey == true)
                    {
                        
                        Data[0] = 0x01;
                        binary = Read_EC_Location | 0x10;
                    }
                    else
                    {
                        Data[0] = 0x00;

                        if (bios_ChangeKey == true)
                        {
                            binary = Read_EC_Location | 0x10;
                        }
                        else
                        {
                            binary = Read_EC_Location & 0xEF;
                        }
                    }
                    Data[1] = 0x01;

                    if (Size != 0)
                    {
                        SetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", Data, Size);
                    }
                }
               

                // Both masks keep the value within one byte, so taking byte 0 of the int loses
                // nothing.
                EC[0] = BitConverter.GetBytes(binary)[0];
                MSI_App_Service_WriteMemory(Flag_Of_WinAndFnKeyChange, BitConverter.ToUInt32(EC, 0));

                return;
            }
            
            // Used once the support check has fallen back: false sets bit 4 and true clears it,
            // the same bit result as the UEFI path with both flags false, but the UEFI variable is
            // left untouched.
            int read = EC[0];
            int readBinary = 0;

            if (isChangeLoacation == false)
            {
                readBinary = read | 0x10;
            }
            else
            {
                readBinary = read & 0xEF;
            }

            EC[0] = BitConverter.GetBytes(readBinary)[0];
            MSI_App_Service_WriteMemory(Flag_Of_WinAndFnKeyChange, BitConverter.ToUInt32(EC, 0));
        }


        /// <summary>
        /// MSI_App_Service_ReadMemoryEC
        /// </summary>
        /// <param name="ECRam">ec ram address</param>
        /// <returns>data</returns>
        public static uint MSI_App_Service_ReadMemoryEC(UInt64 ECRam)
        {

            // Retries once after one second and returns the second result whether or not it
            // succeeded. If a read throws, it waits two seconds and tries again, returning 0 only
            // if that also throws, so 0 may be a real value or a failure.
            bool success = false;

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            try
            {
                UInt32 Data = NativeNamedPipeClient.ReadMemory(ECRam, out success);
                if (!success)
                {
                    System.Threading.Thread.Sleep(1000);
                    return NativeNamedPipeClient.ReadMemory(ECRam, out success);
                }

                return Data;
            }
            catch
            {
                try
                {
                    System.Threading.Thread.Sleep(2000);
                    return NativeNamedPipeClient.ReadMemory(ECRam, out success);
                }
                catch
                {

                }
            }


            return 0;
        }



        public static uint MSI_App_Service_ReadMemoryEC(UInt64 ECRam, out bool success)
        {
            // success ends false whenever no attempt succeeds, yet the Data from a failed attempt
            // is still returned.
            success = true;
            bool bSuccess = false;

            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);

            try
            {
                UInt32 Data = NativeNamedPipeClient.ReadMemory(ECRam, out bSuccess);
                if (!bSuccess)
                {
                    success = false;
                    System.Threading.Thread.Sleep(1000);

                    // The retry reconnects first; the retry after an exception below does not.
                    NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    Data = NativeNamedPipeClient.ReadMemory(ECRam, out bSuccess);

                    if (bSuccess)
                        success = true;
                }
                return Data;
            }
            catch
            {
                try
                {
                    System.Threading.Thread.Sleep(2000);
                    UInt32 Data = NativeNamedPipeClient.ReadMemory(ECRam, out bSuccess);
                    if (!bSuccess)
                        success = false;

                    return Data;
                }
                catch
                {

                }
            }

            success = false;
            return 0;
        }





        /// <summary>
        /// MSI_App_Service_ReadMemory
        /// </summary>
        /// <param name="EcRamAddress">ec ram address</param>
        /// <returns>data</returns>
        public static byte[] MSI_App_Service_ReadMemory(UInt64 EcRamAddress)
        {
            // After a failed read, up to three retries one second apart; if all fail, the bytes of
            // whatever the last read returned are used, and an exception at any attempt gives 0.
            // The result is always four bytes.
            uint Data;
            bool successed = false;
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {

                Data = NativeNamedPipeClient.ReadMemory(EcRamAddress, out successed);
                int times = 0;
                while (successed == false && times++ < 3)
                {
                    System.Threading.Thread.Sleep(1000);
                    Data = NativeNamedPipeClient.ReadMemory(EcRamAddress, out successed);
                }
            }
            catch
            {
                Data = 0;
            }

            return BitConverter.GetBytes(Data);
        }

        /// <summary>
        /// MSI_App_Service_WriteMemory
        /// </summary>
        /// <param name="EcRamAddress">ec ram address</param>
        /// <param name="value">data</param>
        public static void MSI_App_Service_WriteMemory(UInt64 EcRamAddress, uint value)
        {
            // Up to three retries one second apart; the outcome is not returned and exceptions are
            // swallowed, so callers cannot tell whether the write took effect.
            NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                bool success = NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                int times = 0;
                while (success == false && times++ < 3)
                {
                    System.Threading.Thread.Sleep(1000);
                    success = NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                }
            }
            catch
            {
            }
        }

    }

}
