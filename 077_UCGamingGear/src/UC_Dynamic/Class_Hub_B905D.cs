using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace UC_Dynamic
{
    public class Class_Hub_B905D
    {

        #region HID utility

        // Results returned by WaitForSingleObject
        const uint INFINITE = 0xFFFFFFFF;
        const uint WAIT_ABANDONED = 0x00000080;
        const UInt32 WAIT_OBJECT_0 = 0x00000000;
        const UInt32 WAIT_TIMEOUT = 0x00000102;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateMutex(
            IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);

        [DllImport("kernel32.dll")]
        static extern Boolean ReleaseMutex(IntPtr hMutex);

        IntPtr device = System.IntPtr.Zero;
        IntPtr MCUMutex = System.IntPtr.Zero;

        ushort VID_B905D = 0x1462;
        ushort PID_B905D = 0x905D;

        byte[] outData = new byte[64];
        byte[] inData = new byte[64];

        byte[] pReadWrite = new byte[14];
        byte[] pRegister1 = new byte[11];
        byte[] pMask1 = new byte[11];
        byte[] pvalue1 = new byte[11];
        byte[] pdata1 = new byte[11];

        byte[] pReadWrite2 = new byte[14];
        byte[] pRegister2 = new byte[11];
        byte[] pMask2 = new byte[11];
        byte[] pvalue2 = new byte[11];
        byte[] pdata2 = new byte[11];

        byte[] pReadWrite3 = new byte[14];
        byte[] pRegister3 = new byte[11];
        byte[] pMask3 = new byte[11];
        byte[] pvalue3 = new byte[11];
        byte[] pdata3 = new byte[11];

        byte[] pReadWrite4 = new byte[14];
        byte[] pRegister4 = new byte[11];
        byte[] pMask4 = new byte[11];
        byte[] pvalue4 = new byte[11];
        byte[] pdata4 = new byte[11];

        byte[] pRW_MCU = new byte[11];
        byte[] pReg_MCU = new byte[11];
        byte[] pMask_MCU = new byte[11];
        byte[] pValue_MCU = new byte[11];
        byte[] pData_MCU = new byte[11];

        public UInt32 MCUFanSpeed1 = 0;
        public UInt32 MCUFanSpeed2 = 0;
        public UInt32 MCUFanSpeed3 = 0;
        public Int32 MCUFanDuty1 = 0;
        public Int32 MCUFanDuty2 = 0;
        public Int32 MCUFanDuty3 = 0;
        public Int32 MCUTemp1 = -1;
        public Int32 MCUTemp2 = -1;

        public Int32 iSelectThermal = 0;

        Thread Thread_Timer;
        System.Threading.ManualResetEvent _event_Pause_Timer;

        private Boolean bDeviceConnect = false;
        
        public Class_Hub_B905D()
        {
            // The named Global mutex serializes USB sensor access with any other process that
            // opens the same name. If creation fails it stays zero and every NCT_Control call
            // returns false.
            MCUMutex = CreateMutex(
                IntPtr.Zero,
                false,                              //the created mutex is not owned by the calling thread.
                "Global\\Access_USB_Sensors");

            Thread_Timer = new Thread(MCUTimer);
            Thread_Timer.IsBackground = true;
            _event_Pause_Timer = new System.Threading.ManualResetEvent(false); //initially, it will be paused

            Thread_Timer.Start();
        }

        public bool IsDeviceConnect()
        {
            int result = HID_Basic.IsDeviceConnect(VID_B905D, PID_B905D, 0, 0);
            bDeviceConnect = (result == 1) ? true : false;

            if (result == 1)
                return true;
            else
                return false;
        }

        private Boolean Init()
        {
            //Init Input Device
            device = IntPtr.Zero;
            device = HID_Basic.openMyDevice_Overlapped(VID_B905D, PID_B905D, 0, 0, 1);

            //Init Output Controller
            if (device != System.IntPtr.Zero && MCUMutex != System.IntPtr.Zero)
                return true;
            else
                return false;
        }

        /// <summary>
        /// This sends one batch of up to 11 register reads or writes to the given chip and returns
        /// true only if every write and read call returned 1. It returns false when the mutex or
        /// the device is unavailable.
        /// </summary>
        private Boolean NCT_Control(byte ChipID, byte[] RW, byte Bank, byte[] Register, byte[] Mask, byte[] value, byte[] data)
        {
            // Results are combined with &=, so a single failed transfer makes the whole call fail.
            int result = 1;

            if (MCUMutex != System.IntPtr.Zero)
            {
                // The wait result is not checked. After the 1000 ms timeout the transfer goes
                // ahead without owning the mutex, and the ReleaseMutex below then fails.
                WaitForSingleObject(MCUMutex, 1000);

                if (Init())
                {
                    Array.Clear(outData, 0, outData.Length);
                    Array.Clear(inData, 0, inData.Length);

                    //Initial Report data
                    outData[0] = 0xFA;
                    outData[1] = ChipID;
                    outData[2] = 0x00;

                    for (int i = 0; i < 11; i++)
                    {
                        // Each of the 11 command slots takes 5 bytes starting at offset 9, so slot
                        // 10 ends at byte 63, the last byte of the 64-byte report. Only the first
                        // 11 entries of RW are sent, although the pReadWrite buffers hold 14.
                        outData[9 + (5 * i)] = RW[i];
                        outData[10 + (5 * i)] = Bank;
                        outData[11 + (5 * i)] = Register[i];
                        outData[12 + (5 * i)] = (byte)Mask[i];

                        // The value byte is filled only for RW codes above 1. The callers use 1
                        // for reads and 3 for writes, so read slots leave it zero.
                        if (RW[i] > 1)
                            outData[13 + (5 * i)] = value[i];
                    }

                    result &= HID_Basic.WriteDeviceOutput_Overlapped(device, outData, 64);

                    // Only RW[0] decides whether the reply is parsed. A batch is expected to be
                    // all reads or all writes.
                    if (RW[0] == 1)
                    {
                        // Timeout
                        for (int i = 0; i < 10; i++)
                        {
                            // Up to 10 reports are read until byte 2 reports ready. If none does,
                            // the loop still ends and data is filled from whatever the last report
                            // held.
                            result &= HID_Basic.ReadDeviceInput_Overlapped(device, inData, 64);

                            // Ready status
                            if (inData[2] == 0x01)
                            {
                                break;
                            }
                        }

                        for (int i = 0; i < 11; i++)
                        {
                            // Read results come back in the same 5-byte slot layout as the
                            // request, at the value position of each slot.
                            data[i] = inData[13 + (5 * i)];
                        }
                    }
                    else
                    {
                        // Writes wait for at most 5 reports. The returned data is ignored.
                        for (int i = 0; i < 5; i++)
                        {
                            result &= HID_Basic.ReadDeviceInput_Overlapped(device, inData, 64);
                            // Ready status                            
                            if (inData[2] == 0x01)
                            {                     
                                break;
                            }                             
                        }
                    }

                    // The device is opened and closed on every call, so no handle is kept between
                    // calls or across processes.
                    HID_Basic.CloseDevice(device);
                    device = System.IntPtr.Zero;
                }
                else
                    result = 0;

                ReleaseMutex(MCUMutex);
            }

            if (result == 1)
                return true;
            else
                return false;            
        }

        private void GetNCTVINTempForMCU()
        {
            Array.Clear(pReadWrite, 0, pReadWrite.Length);

            for (int i = 0; i < 3; i++)
                pReadWrite[i] = 0x01;

            Array.Clear(pRegister1, 0, pRegister1.Length);
            Array.Clear(pMask1, 0, pMask1.Length);
            Array.Clear(pvalue1, 0, pvalue1.Length);
            Array.Clear(pdata1, 0, pdata1.Length);

            byte ChipID = 0xA2;

            pRegister1[0] = 0x01;
            pRegister1[1] = 0x02;
            pRegister1[2] = 0x05;

            NCT_Control(ChipID, pReadWrite, 0, pRegister1, pMask1, pvalue1, pdata1);

            MCUTemp1 = pdata1[0];
            MCUTemp2 = pdata1[1];

            // A reading between 0xC0 and 0xCF is treated as no sensor and stored as -1. A -1 is
            // reported to the host as 0.
            if (MCUTemp1 >= 0xC0 && MCUTemp1 <= 0xCF)
                MCUTemp1 = -1;
            if (MCUTemp2 >= 0xC0 && MCUTemp2 <= 0xCF)
                MCUTemp2 = -1;

            byte[] Temperature = new byte[1];

            byte MCUTemp1_Temp = (MCUTemp1 < 0) ? (byte)0 : (byte)MCUTemp1;
            byte MCUTemp2_Temp = (MCUTemp2 < 0) ? (byte)0 : (byte)MCUTemp2;

            Temperature[0] = (iSelectThermal == 0) ? MCUTemp1_Temp : MCUTemp2_Temp;

            // The command buffer keeps its first two header bytes, and the single temperature byte
            // goes at offset 2.
            Array.Resize(ref DataCenter.CMD_Temperature, 2 + Temperature.Length);

            Array.Copy(Temperature, 0, DataCenter.CMD_Temperature, 2, Temperature.Length);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Temperature);
        }

        /// <summary>
        /// This returns RPM as 1350000 divided by a 13-bit count, made from MSB shifted left by 5
        /// plus the top 5 bits of LSB. For example, MSB 0x0A and LSB 0x50 give 320+10=330, which is
        /// 4090 RPM. A count of 0 or 0x1FFF, or an MSB of 0xFF, gives 0.
        /// </summary>
        private int GetMCUSpeed(byte MSB, byte LSB)
        {
            int SpeedCount = 0;

            SpeedCount = (MSB << 5) + ((LSB & 0xF8) >> 3);

            if (SpeedCount == 0x1FFF)
                SpeedCount = 0;
            else if (MSB == 0xFF)
                SpeedCount = 0;
            else if (SpeedCount == 0)
                SpeedCount = 0;

            return (SpeedCount > 0) ? (1350000 / SpeedCount) : 0;
        }

        private void GetNCTFanSpeedForMCU()
        {
            Array.Clear(pRW_MCU, 0, pRW_MCU.Length);

            for (int i = 0; i < 7; i++)
                pRW_MCU[i] = 0x01;

            byte fan_speed1_MSB = 0, fan_speed2_MSB = 0, fan_speed3_MSB = 0, fan_speed1_LSB = 0, fan_speed2_LSB = 0, fan_speed3_LSB = 0, morespeedbit = 0;

            Array.Clear(pReg_MCU, 0, pReg_MCU.Length);
            Array.Clear(pMask_MCU, 0, pMask_MCU.Length);
            Array.Clear(pValue_MCU, 0, pValue_MCU.Length);
            Array.Clear(pData_MCU, 0, pData_MCU.Length);

            byte ChipID = 0xA2;
            pReg_MCU[0] = 0x10;
            pReg_MCU[1] = 0x11;
            pReg_MCU[2] = 0x12;
            pReg_MCU[3] = 0x13;
            pReg_MCU[4] = 0x60;
            pReg_MCU[5] = 0x61;
            pReg_MCU[6] = 0x62;

            NCT_Control(ChipID, pRW_MCU, 0x00, pReg_MCU, pMask_MCU, pValue_MCU, pData_MCU);

            fan_speed1_MSB = pData_MCU[0];
            fan_speed2_MSB = pData_MCU[1];
            fan_speed3_MSB = pData_MCU[2];
            morespeedbit = pData_MCU[3];
            fan_speed1_LSB = pData_MCU[4];
            fan_speed2_LSB = pData_MCU[5];
            fan_speed3_LSB = pData_MCU[6];

            // All three fans take their low bits from the same register 0x13 byte.
            MCUFanSpeed1 = (UInt32)GetMCUSpeed(fan_speed1_MSB, morespeedbit);
            MCUFanSpeed2 = (UInt32)GetMCUSpeed(fan_speed2_MSB, morespeedbit);
            MCUFanSpeed3 = (UInt32)GetMCUSpeed(fan_speed3_MSB, morespeedbit);

            // Registers 0x60 to 0x62 are duty values on a 0 to 255 scale, converted to a whole
            // percent. For example, 128 gives 50.
            MCUFanDuty1 = (int)(fan_speed1_LSB * 100) / 0xFF;
            MCUFanDuty2 = (int)(fan_speed2_LSB * 100) / 0xFF;
            MCUFanDuty3 = (int)(fan_speed3_LSB * 100) / 0xFF;
        }

        //Monitor function
        public void MonitorSuspend()
        {
            //Event pause
            _event_Pause_Timer.Reset();
        }

        public void MonitorResume()
        {
            //Event start
            _event_Pause_Timer.Set();
        }

        /// <summary>
        /// While paused, the loop blocks on the event, which starts unset, so no polling happens
        /// until MonitorResume is called. Each pass does one temperature read, then one speed read,
        /// then waits about 1 second.
        /// </summary>
        private void MCUTimer()
        {
            while (true)
            {
                //Wait until event trigger and then do something 
                _event_Pause_Timer.WaitOne();

                GetNCTVINTempForMCU();
                GetNCTFanSpeedForMCU();

                // Joining the current thread never completes, so this acts as a 1000 ms sleep.
                Thread.CurrentThread.Join(1000);    //need sleep 1000ms
            }
        }

        /// <summary>
        /// This applies the saved sensor choice first, then writes the same curve to all three fan
        /// banks. Defaults are used when the Mode value is absent. Level values are only read when
        /// Mode exists.
        /// </summary>
        public void InitialFanCruve()
        {
            if(CS_CommonAPI.C_Registry.IsKeyNameExist("Component\\Device\\FAN", "SelectThermal"))
                iSelectThermal = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Device\\FAN", "SelectThermal");

            SelectThermalForMCU(iSelectThermal);


            int[] iLv_Duty = { 20, 40, 60, 100 };
            int[] iLv_Temp = { 37, 51, 72, 81 };
            int iMode = 0x01;
            int iDuty = 0x64;

            if (CS_CommonAPI.C_Registry.IsKeyNameExist("Component\\Device\\FAN", "Mode"))
            {
                for (int i = 0; i < 4; i++)
                {
                    iLv_Duty[i] = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Device\\FAN", string.Format("Level_{0}_D", i + 1));
                    iLv_Temp[i] = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Device\\FAN", string.Format("Level_{0}_T", i + 1));
                }

                iMode = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Device\\FAN", "Mode");

                if (CS_CommonAPI.C_Registry.IsKeyNameExist("Component\\Device\\FAN", "Duty"))
                {
                    iDuty = CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Device\\FAN", "Duty");
                }
            }

            for (int i = 0; i < 3; i++)
            {
                Array.Clear(pReadWrite2, 0, pReadWrite2.Length);

                for (int j = 0; j < 9; j++)
                    pReadWrite2[j] = 0x03;

                Array.Clear(pRegister2, 0, pRegister2.Length);
                Array.Clear(pMask2, 0, pMask2.Length);
                Array.Clear(pvalue2, 0, pvalue2.Length);
                Array.Clear(pdata2, 0, pdata2.Length);

                byte ChipID = 0xA2;

                pRegister2[0] = 0x64;
                // Each fan's curve registers sit 0x10 apart: 0x80 to 0x88 for fan 1, 0x90 for fan
                // 2, 0xA0 for fan 3. Offset 0x84 is skipped.
                pRegister2[1] = (byte)(0x80 + (i * 0x10));
                pRegister2[2] = (byte)(0x81 + (i * 0x10));
                pRegister2[3] = (byte)(0x82 + (i * 0x10));
                pRegister2[4] = (byte)(0x83 + (i * 0x10));
                pRegister2[5] = (byte)(0x85 + (i * 0x10));
                pRegister2[6] = (byte)(0x86 + (i * 0x10));
                pRegister2[7] = (byte)(0x87 + (i * 0x10));
                pRegister2[8] = (byte)(0x88 + (i * 0x10));

                // Register 0x64 is written with 0x07 in each of the three passes.
                pvalue2[0] = 0x07;

                pvalue2[1] = (byte)iLv_Temp[0];
                pvalue2[2] = (byte)iLv_Temp[1];
                pvalue2[3] = (byte)iLv_Temp[2];
                pvalue2[4] = (byte)iLv_Temp[3];

                if (iMode == 1)    //smart mode
                {
                    // This converts percent to 0 to 255 with rounding. For example, 40% gives
                    // (102000+5)/1000 = 102. The +5 is small next to the 1000 divisor, so values
                    // are mostly truncated.
                    pvalue2[5] = (byte)((iLv_Duty[0] * 255f *10f + 5f)/1000f);
                    pvalue2[6] = (byte)((iLv_Duty[1] * 255f * 10f + 5f) / 1000f);
                    pvalue2[7] = (byte)((iLv_Duty[2] * 255f * 10f + 5f) / 1000f);
                    pvalue2[8] = (byte)((iLv_Duty[3] * 255f * 10f + 5f) / 1000f);
                }
                else
                {
                    // In a non-smart mode, all four points get the same fixed duty, so the curve
                    // is flat.
                    for (int j = 5; j < 9; j++)
                        pvalue2[j] = (byte)((iDuty * 255f * 10f + 5f) / 1000f);
                }

                NCT_Control(ChipID, pReadWrite2, 0, pRegister2, pMask2, pvalue2, pdata2);
            }
        }

        /// <summary>
        /// This reads registers 0x68 and 0x69, keeps the bits covered by masks 0x88 and 0x08, and
        /// writes iThermal into the cleared bits. In 0x68 it goes into both nibbles. iThermal is
        /// assumed to fit in 3 bits, because higher bits would spill into the preserved ones.
        /// </summary>
        public void SelectThermalForMCU(int iThermal)
        {
            Array.Clear(pReadWrite3, 0, pReadWrite3.Length);

            for (int i = 0; i < 2; i++)
                pReadWrite3[i] = 0x01;

            Array.Clear(pRegister3, 0, pRegister3.Length);
            Array.Clear(pMask3, 0, pMask3.Length);
            Array.Clear(pvalue3, 0, pvalue3.Length);
            Array.Clear(pdata3, 0, pdata3.Length);

            byte ChipID = 0xA2;

            pRegister3[0] = 0x68;
            pRegister3[1] = 0x69;

            NCT_Control(ChipID, pReadWrite3, 0, pRegister3, pMask3, pvalue3, pdata3);

            byte Smart_Mode_Sensor_Source = pdata3[0];

            byte CPU_Temp_Source = pdata3[1];

            //Temp Source Setting
            Array.Clear(pReadWrite3, 0, pReadWrite3.Length);

            for (int i = 0; i < 2; i++)
                pReadWrite3[i] = 0x03;

            Array.Clear(pRegister3, 0, pRegister3.Length);
            Array.Clear(pMask3, 0, pMask3.Length);
            Array.Clear(pvalue3, 0, pvalue3.Length);
            Array.Clear(pdata3, 0, pdata3.Length);

            ChipID = 0xA2;

            pRegister3[0] = 0x68;
            pRegister3[1] = 0x69;

            Smart_Mode_Sensor_Source &= 0x88;
            CPU_Temp_Source &= 0x08;

            Smart_Mode_Sensor_Source |= (byte)iThermal;
            Smart_Mode_Sensor_Source |= (byte)(iThermal << 4);
            CPU_Temp_Source |= (byte)iThermal;

            pvalue3[0] = Smart_Mode_Sensor_Source;
            pvalue3[1] = CPU_Temp_Source;

            // The selection is stored before the write, so monitoring reports the chosen sensor
            // even if the write fails.
            iSelectThermal = iThermal;

            NCT_Control(ChipID, pReadWrite3, 0, pRegister3, pMask3, pvalue3, pdata3);

            byte[] iMCU_SelectThermal = new byte[1];

            iMCU_SelectThermal[0] = (byte)iThermal;

            Array.Resize(ref DataCenter.CMD_SelectThermal, 2 + iMCU_SelectThermal.Length);

            Array.Copy(iMCU_SelectThermal, 0, DataCenter.CMD_SelectThermal, 2, iMCU_SelectThermal.Length);

            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_SelectThermal);
        }

        /// <summary>
        /// Duty and Temp must each hold at least 4 entries. Temperatures are truncated to a byte,
        /// and duty uses the same percent to 255 rounding as InitialFanCruve. Register 0x64 is not
        /// touched here.
        /// </summary>
        public void Set7802YSmartFanForMCU(int[] Duty, int[] Temp)
        {
            for (int i = 0; i < 3; i++)
            {
                Array.Clear(pReadWrite4, 0, pReadWrite4.Length);

                for (int j = 0; j < 8; j++)
                    pReadWrite4[j] = 0x03;

                Array.Clear(pRegister4, 0, pRegister4.Length);
                Array.Clear(pMask4, 0, pMask4.Length);
                Array.Clear(pvalue4, 0, pvalue4.Length);
                Array.Clear(pdata4, 0, pdata4.Length);

                byte ChipID = 0xA2;

                pRegister4[0] = (byte)(0x80 + (i * 0x10));
                pRegister4[1] = (byte)(0x81 + (i * 0x10));
                pRegister4[2] = (byte)(0x82 + (i * 0x10));
                pRegister4[3] = (byte)(0x83 + (i * 0x10));
                pRegister4[4] = (byte)(0x85 + (i * 0x10));
                pRegister4[5] = (byte)(0x86 + (i * 0x10));
                pRegister4[6] = (byte)(0x87 + (i * 0x10));
                pRegister4[7] = (byte)(0x88 + (i * 0x10));

                for (int j = 0; j < 4; j++)
                {
                    pvalue4[j] = (byte)Temp[j];
                    pvalue4[j + 4] = (byte)((Duty[j] * 255f * 10f + 5f) / 1000f);
                }

                NCT_Control(ChipID, pReadWrite4, 0, pRegister4, pMask4, pvalue4, pdata4);
            }
        }

        #endregion HID utility
    }
}
