/*
 * Keeps the Win/Fn key swap, USB power, tile, GPU switch and related feature flags in step between
 * a firmware UEFI variable, MsiDCVarData, and embedded-controller memory. The variable is read and
 * written through a native DLL, and EC memory is reached through a named-pipe client.
 * IsSupport_WinAndFnKeyChange_Function reads the variable and fills the static support and status
 * fields; through isNewWinFnKeyFunction it also decides which path
 * Set_EC_Mem_Flag_Of_WinAndFnKeyChange takes, so it is meant to run first. Each Set_ method reads
 * the whole variable into a 4096-byte buffer, changes one byte and writes the same length back. EC
 * reads and writes retry with blocking sleeps, so they can hold the calling thread for several
 * seconds.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using IXTERIO;
using static NamedPipeClientLib.NativeNamedPipeClient;

namespace OmApSvcBroker.CS
{
    class WinAndFnChange
    {
        /// <summary>
        /// EC RAM address used by the read and write helpers; bit 4 of its first byte holds the
        /// swap setting.
        /// </summary>
        const uint Flag_Of_WinAndFnKeyChange = 0xFC0008BF;

        /// <summary>
        /// When true, it inverts the value reported by IsSupport_WinAndFnKeyChange_Function and
        /// flips the branches in Set_EC_Mem_Flag_Of_WinAndFnKeyChange.
        /// </summary>
        static bool isChangeKey = false;
        /// <summary>
        /// Starts true and is cleared when the UEFI variable is empty or the DLL call throws; after
        /// that, the Set method only toggles the EC bit.
        /// </summary>
        static bool isNewWinFnKeyFunction = true;
        /// <summary>
        /// Set to true when the UEFI byte and the inverted EC bit disagree, and never cleared in
        /// this class. It reverses which way the Set method moves the EC bit.
        /// </summary>
        public static bool bios_ChangeKey = false;

        /// <summary>
        /// The returned count is the number of bytes copied into box; every caller here treats 0 as
        /// "variable not read".
        /// </summary>
        [DllImport("UEFIVaribleDll.dll", EntryPoint = "GetUEFIVariableEx", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetUEFIVariableEx(string name, string guid, byte[] box);
        [DllImport("UEFIVaribleDll.dll", EntryPoint = "SetUEFIVariableEx", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetUEFIVariableEx(string name, string guid, byte[] box, int len);

        /// <summary>
        /// Writes MsiDCVarData back, but only when it was read (iLenData != 0).
        /// </summary>
        private static void WriteDcVarData(byte[] pbuff, int iLenData)
        {
            if (iLenData != 0)
                SetUEFIVariableEx("MsiDCVarData",
                       "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff, iLenData);
        }

        /// <summary>
        /// IsSupport_WinAndFnKeyChange_Function sets the support flags below to true but never
        /// resets them to false, so a later call cannot turn a feature off.
        /// </summary>
        internal static bool isSupport_QC3 = false;
        internal static bool isSupport_Tile = false;
        internal static bool status_Tile = false;


        internal static bool isSupport_USB_Power_Change = false;

        internal static bool isSupport_New_GPU_Switch = false;
        internal static bool isSupport_UMA_Switch = false;
        internal static int currentGPU_Switch_Status = 0;




        internal static bool isSupport_powerSurgeLevel = false;

        internal static bool isSupport_BatteryBoost = false;

        internal static bool DGPU_Status = false;

        internal static bool isSupport_Discrete_Switch = false;
        /// <summary>
        /// 檢查BIOS是否有支援Win/Fn鍵交換
        /// </summary>

        internal static bool IsSupport_WinAndFnKeyChange_Function(out bool currentValue)
        {
            // Runs before the try block, so the USB support flag and registry values are refreshed
            // even when the UEFI read fails.
            Get_EC_Mem_Flag_Of_USB_PowerSupportAndStatus();
            try
            {
                byte[] pbuff = new byte[4096];
                int iLenData = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff);
                // An empty variable selects the older mechanism: the result is the inverted EC
                // bit, and later writes go only to EC memory.
                if (iLenData == 0)
                {
                    currentValue = !Get_EC_Mem_Flag_Of_WinAndFnKeyChange();
                    isNewWinFnKeyFunction = false;
                    return currentValue;
                }
                


                // A nonzero byte 0 means false and a zero byte means true. A mismatch with the
                // inverted EC bit sets bios_ChangeKey; for example, byte 0 = 0 with EC bit 4 = 1
                // compares true against false, so the flag is set.
                if (pbuff[0] != 0)
                {
                    currentValue = false;
                    if (currentValue != !Get_EC_Mem_Flag_Of_WinAndFnKeyChange()) bios_ChangeKey = true;

                }
                else
                {
                    currentValue = true;
                    if (currentValue != !Get_EC_Mem_Flag_Of_WinAndFnKeyChange()) bios_ChangeKey = true;
                }

                // Byte 1 is forced to 1, and the whole buffer is written back the first time a
                // read finds it 0.
                if (pbuff[1] == 0)
                {
                    pbuff[1] = 1;
                    //更新BIOS狀態
                    SetUEFIVariableEx("MsiDCVarData",
                        "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff, iLenData);
                }

                if (pbuff[2] != 0)       //>0为支持QC3.0
                    isSupport_QC3 = true;


                // Byte 4 value 0 means no tile support, 2 means off, and any other value means on;
                // Set_BIOS_Flag_Of_Tile writes 3 or 2.
                if (pbuff[4] != 0) //大於是有支援tile
                {
                    isSupport_Tile = true;
                    if (pbuff[4] == 2)
                        status_Tile = false;
                    else
                        status_Tile = true;
                }

                // Byte 5 bits: bit 4 is the new switch mechanism, bit 5 is UMA switch, bit 6 clear
                // means discrete switch, and bits 2–3 hold the current mode. For example, 0x78
                // gives new and UMA support, no discrete switch, and mode (0x78 & 0x0C) >> 2 = 2.
                if (pbuff[5] != 0)       //>0为支持New GPU Switch部分
                {
                    byte gpuSwitchFlags = pbuff[5];

                    //這步是判斷新切換機制功能
                    if ((gpuSwitchFlags & 0x10) == 0x10)
                        isSupport_New_GPU_Switch = true;

                    //這步是判斷是不是支援UMA切換
                    if ((gpuSwitchFlags & 0x20) == 0x20)
                        isSupport_UMA_Switch = true;

                    //這步是判斷是不是屏幕實體切換
                    if ((gpuSwitchFlags & 0x40) == 0x00)
                        isSupport_Discrete_Switch = true;

                    //這步是判斷是否正在切換UMA模式
                    // 0: Optimus/Advance Optimus/Disable iGPU Switch
                    // 1: Disable dGPU Switch
                    // 2: Auto/Discrete Mode Switch
                    currentGPU_Switch_Status = (gpuSwitchFlags & 0x0C)>>2;
                }


                //大於是有POWER
                if (pbuff[6] != 0)
                {
                    isSupport_powerSurgeLevel = true;
                }

                //有Batteryboost
                if (pbuff[7] != 0)
                {

                    // Bit 0 of byte 7 marks battery boost support and bit 1 the dGPU status;
                    // Set_BIOS_Flag_Of_DGPU_Switch writes bit 2.
                    int[] bitlist = new int[2];

                    for (int i=0; i < 2; i++)
                    {
                        bitlist[i] = (pbuff[7] >> i) & 1;
                    }

                    if (bitlist[0] == 1)
                    {
                        isSupport_BatteryBoost = true;
                    }

                    if (bitlist[1] == 1)
                    {
                        DGPU_Status = true;
                    }

                }


                // Applied last, after every feature byte has been decoded.
                if (isChangeKey)      //如果交换模式开启
                    currentValue = !currentValue;
            }
            catch  //若没有dll文件, 还是应该降级操作
            {
                // A missing DLL makes the P/Invoke throw, which lands here, and the result falls
                // back to the inverted EC bit as in the empty-variable case. Flags decoded before
                // the exception keep their new values.
                Cfunction.Log("UEFIVariable Error, plz check UEFIVaribleDll.dll");
                currentValue = !Get_EC_Mem_Flag_Of_WinAndFnKeyChange();
                isNewWinFnKeyFunction = false;
                return currentValue;
            }
            return currentValue;
        }

        internal static bool Get_EC_Mem_Flag_Of_WinAndFnKeyChange()
        {
            // On the new EC interface, bit 4 comes from the EcRWControl data; if that call fails,
            // control falls through to the EC memory read below.
            if (MainWindow.bool_SupportNewEC)
            {
                bool isok = false;
                byte[] Data_Flag = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(Command_Category.EcRWControl, out isok);
                if (isok)
                {
                    return Data_Flag[0].GetBit(4);
                }
            }


            // Both lines read the same address and only the second result is used, taking bit 4 of
            // the first byte. A failed read yields 0, so the result is false.
            BitArray BA_WinAndFnKeyChange = new BitArray(MSI_App_Service_ReadMemory(Flag_Of_WinAndFnKeyChange, out _));
            BitArray ba = new BitArray(MSI_App_Service_ReadMemory(Flag_Of_WinAndFnKeyChange, out _));


            return ba[4];
        }
        internal static void Set_EC_Mem_Flag_Of_WinAndFnKeyChange(bool isChangeLoacation = false)
        {
            // On the new EC interface, Data_Flag stays four zero bytes and is never sent to EC, so
            // only the UEFI byte changes.
            byte[] Data_Flag = BitConverter.GetBytes(0);
            // On the old interface, a failed read returns before anything is written.
            if (!MainWindow.bool_SupportNewEC)
            {
                bool isok;
                Data_Flag = MSI_App_Service_ReadMemory(Flag_Of_WinAndFnKeyChange, out isok);
                if (!isok)
                    return;
            }
            if (isNewWinFnKeyFunction)
            {
                byte[] pbuff = new byte[4096];
                int iLenData = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff);

                int flagByte = Data_Flag[0];
                int updatedFlag = 0;
                // Byte 0 of the variable and bit 4 (0x10) of the EC byte move together, except
                // that bios_ChangeKey reverses the EC side when isChangeKey is false. For example,
                // with all three flags false and flagByte 0x05, byte 0 becomes 1 and the EC byte
                // becomes 0x15.
                if (!isChangeLoacation)
                {
                    if (isChangeKey)
                    {
                        pbuff[0] = 0;
                        updatedFlag = flagByte & 0xef;
                    }
                    else
                    {
                        pbuff[0] = 1;
                        if (bios_ChangeKey) updatedFlag = flagByte & 0xef;
                        else updatedFlag = flagByte | 0x10;
                    }
                }
                else
                {

                    if (isChangeKey)
                    {
                        pbuff[0] = 1;
                        updatedFlag = flagByte | 0x10;
                    }
                    else
                    {
                        pbuff[0] = 0;
                        if (bios_ChangeKey) updatedFlag = flagByte | 0x10;
                        else updatedFlag = flagByte & 0xef;
                    }
                }

                //更新BIOS狀態
                pbuff[1] = 1;  //BIOS有更新
                // If the variable read returned 0 bytes, the UEFI write is skipped, but the EC
                // write below still happens.
                WriteDcVarData(pbuff, iLenData);

                if (!MainWindow.bool_SupportNewEC)
                {
                    // Only the low byte changes; the other three bytes read from EC are written
                    // back as they were.
                    Data_Flag[0] = BitConverter.GetBytes(updatedFlag)[0];

                    MSI_App_Service_WriteMemory(Flag_Of_WinAndFnKeyChange, BitConverter.ToUInt32(Data_Flag, 0));
                }
                return;
            }

            // Older mechanism, with no UEFI write: isChangeLoacation false sets bit 4 and true
            // clears it.
            int currentFlag = Data_Flag[0];
            int newFlag = 0;
            if (!isChangeLoacation)
                newFlag = currentFlag | 0x10;
            else
                newFlag = currentFlag & 0xef;

            if (!MainWindow.bool_SupportNewEC)
            {
                Data_Flag[0] = BitConverter.GetBytes(newFlag)[0];
                MSI_App_Service_WriteMemory(Flag_Of_WinAndFnKeyChange, BitConverter.ToUInt32(Data_Flag, 0));
            }
        }


        /// <summary>
        /// Writes 3 for on and 2 for off, matching how IsSupport_WinAndFnKeyChange_Function decodes
        /// byte 4.
        /// </summary>
        internal static void Set_BIOS_Flag_Of_Tile(bool isChangeValue = false)
        {
            byte[] pbuff = new byte[4096];
            int iLenData = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff);

            if (isChangeValue == true)
                pbuff[4] = 0x03;
            else
                pbuff[4] = 0x02;
            //更新BIOS狀態
            WriteDcVarData(pbuff, iLenData);
        }
        ///  0：Disconn -> GPU Switch （for Optimus/Advance Optimus/Disable iGPU Switch mode）
        ///  1：Disconn -> GPU Switch （for Disable dGPU Switch mode）
        ///  2：Discrete mode switch Reboot（for Auto/Discrete Mode Switch mode）
        internal static void Set_BIOS_Flag_Of_New_GPU_Switch(int isChangeMode = 0)
        {
            byte[] pbuff = new byte[4096];
            int iLenData = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff);

            // Each case keeps the upper six bits of byte 5 and replaces the low two with the mode,
            // so 0x37 with mode 2 gives 0x34 | 2 = 0x36. Any other mode leaves the byte unchanged
            // but still writes the buffer back.
            switch (isChangeMode)
            {
                case 0:
                    byte newFlags0 = (byte)0x0;
                    byte oldFlags0 = pbuff[5];

                    //1111 1100
                    int maskedFlags0 = (int)oldFlags0 & 0xFC;
                    newFlags0 |= (byte)maskedFlags0;
                    pbuff[5] = newFlags0;
                    break;

                case 1:
                    byte newFlags1 = (byte)0x1;
                    byte oldFlags1 = pbuff[5];

                    //1111 1100
                    int maskedFlags1 = (int)oldFlags1 & 0xFC;
                    maskedFlags1 |= 1;
                    newFlags1 |= (byte)maskedFlags1;
                    pbuff[5] = newFlags1;
                    break;

                case 2:
                    byte newFlags2 = (byte)0x2;
                    byte oldFlags2 = pbuff[5];

                    //1111 1100
                    int maskedFlags2 = (int)oldFlags2 & 0xFC;
                    maskedFlags2 |= (byte)2;
                    newFlags2 |= (byte)maskedFlags2;
                    pbuff[5] = newFlags2;
                    break;

                default:
                    break;

            }

            WriteDcVarData(pbuff, iLenData);
        }


        internal static void Set_BIOS_Flag_Of_DGPU_Switch(int isChangeMode = 0)
        {
            byte[] pbuff = new byte[4096];
            int iLenData = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff);

            // Only bit 2 of byte 7 changes: 0 clears it and 1 sets it. Other values write the
            // buffer back unchanged.
            switch (isChangeMode)
            {
                case 0: //1111 1011

                    pbuff[7] = ClearBit(pbuff[7], 2);
                    break;
                case 1:

                    pbuff[7] = SetBit(pbuff[7], 2);
                    break;

                default:
                    break;
            }
            WriteDcVarData(pbuff, iLenData);
        }

        /// <summary>
        /// For example, SetBit(0x01, 2) gives 0x05, and ClearBit(0x05, 2) gives 0x01.
        /// </summary>
        static byte SetBit(byte b, int bitNumber)
        {
            return (byte)(b | (1 << bitNumber));
        }

        // 清除byte的指定位
        static byte ClearBit(byte b, int bitNumber)
        {
            return (byte)(b & ~(1 << bitNumber));
        }


        static byte ToggleBit(byte b, int bitNumber)
        {
            return (byte)(b ^ (1 << bitNumber));
        }

        /// <summary>
        /// 讀EC register
        /// </summary>
        private static byte[] MSI_App_Service_ReadMemory(ulong EcRamAddress, out bool isok_)
        {
            // Makes up to four reads, the first plus three retries one second apart while isok_ is
            // false. An exception yields a zero value with isok_ false.
            uint uiStatus;
            isok_ = false;
            /// Call servicelog to connect to OmApSvcBroker.
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                /// Service using bus driver to read mem. modify register
                uiStatus = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(EcRamAddress, out isok_);
                int cnt = 0;
                while (!isok_ && cnt++ < 3) // isok_ 是判斷guid 是否存在 true:存在 false:不存在 并重新调用接口读取
                {
                    System.Threading.Thread.Sleep(1000);
                    uiStatus = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(EcRamAddress, out isok_);
                }
            }
            catch (Exception)
            {
                uiStatus = 0;
                isok_ = false;
            }

            // Returns the 32-bit value as four bytes in machine byte order.
            return BitConverter.GetBytes(uiStatus);
        }

        /// <summary>
        /// 寫EC register
        /// </summary>
        public static void MSI_App_Service_WriteMemory(ulong EcRamAddress, uint value)
        {
            // Uses the same retry pattern as the read, up to four attempts. Neither the outcome
            // nor any exception reaches the caller.
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                bool isok = NamedPipeClientLib.NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                int cnt = 0;
                while (!isok && cnt++ < 3)
                {
                    System.Threading.Thread.Sleep(1000);
                    isok = NamedPipeClientLib.NativeNamedPipeClient.WriteMemory(EcRamAddress, value);
                }
            }
            catch (Exception)
            {
            }
        }

        public static uint MSI_App_Service_ReadMemoryEC(ulong ECRam, out bool isok)
        {
            isok = false;
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
            try
            {
                // One retry after 1 s. If an exception occurs, one more try after 2 s, then 0,
                // with isok false.
                var cc = NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(ECRam, out isok);
                if (!isok)
                {
                    System.Threading.Thread.Sleep(1000);
                    return NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(ECRam, out isok);
                }
                return cc;
            }
            catch
            {
                try
                {
                    System.Threading.Thread.Sleep(2000);
                    return NamedPipeClientLib.NativeNamedPipeClient.ReadMemory(ECRam, out isok);

                }
                catch
                { }
            }
            return 0;
        }

        internal static void Set_QC_Function(bool isChangeValue)
        {
            bool isok;
            uint cc = MSI_App_Service_ReadMemoryEC(0xFC00082C, out isok);
            // A failed read writes nothing. Unsigned subtraction, so a read of 0 becomes
            // 0xFFFFFFFF in an unchecked context.
            if (!isok)
                return;
            cc -= 1;
            MSI_App_Service_WriteMemory(0xFC00082C, cc);
        }



        internal static void Get_EC_Mem_Flag_Of_USB_PowerSupportAndStatus()
        {
            // Only the new EC interface is queried; otherwise nothing changes. It makes up to two
            // attempts, one second apart, and on success stores support bit 3 and status bit 5 in
            // the registry as "1" or "0".
            if (MainWindow.bool_SupportNewEC)
            {
                for (int i = 0; i <= 1; i++)
                {
                    bool isok = false;
                    NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                    byte[] Data_Flag = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(Command_Category.USBPower, out isok);
                    if (isok)
                    {
                        Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "USBsup", Data_Flag[0].GetBit(3) ? "1" : "0");
                        Cfunction.SetRegister(MainWindow.str__GeneralSetting_registry, "USBstatus", Data_Flag[0].GetBit(5) ? "1" : "0");

                        isSupport_USB_Power_Change = Data_Flag[0].GetBit(3);
                        return;
                    }
                    else
                    {
                        // The condition never becomes true, so this blocks for the full 1000 ms.
                        SpinWait.SpinUntil(() => false, 1000);
                    }
                }
            }
        }

        static internal void Set_EC_Mem_Flag_Of_USB_PowerChange(bool isChangeLoacation)
        {
            // The loop has no early exit and always runs twice; each pass whose read succeeds sets
            // bit 5 and writes the data back.
            for (int i = 0; i <= 1; i++)
            {
                bool isok = false;
                NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
                byte[] Data_Flag = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(Command_Category.USBPower, out isok);
                if (isok)
                {
                    Data_Flag[0] = Data_Flag[0].SetBit(5, isChangeLoacation);
                    NamedPipeClientLib.NativeNamedPipeClient.WMI2.Set_Data(Command_Category.USBPower, Data_Flag);
                }
                else
                {
                    SpinWait.SpinUntil(() => false, 1000);
                }
            }
            // Bit 0 of variable byte 3 mirrors the same setting; if the read returns nothing, the
            // method only logs.
            byte[] pbuff = new byte[4096];
            int iLenData = GetUEFIVariableEx("MsiDCVarData", "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff);
            if (iLenData != 0)
            {
                if (isChangeLoacation)
                    pbuff[3] |= 0x01;
                else
                    pbuff[3] &= 0xFE;
                //更新BIOS狀態 
                SetUEFIVariableEx("MsiDCVarData",
                       "{DD96BAAF-145E-4F56-B1CF-193256298E99}", pbuff, iLenData);
            }
            else
            {
                Cfunction.Log("SetUEFIVariableEx. Faill");
            }
        }

        internal static void Set_TableMode_for_EC(bool isOn)
        {
            NamedPipeClientLib.NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero); 
        }
    }
}
