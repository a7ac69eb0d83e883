/*
 * Drives and reads a fan self-check through byte 0 of the 0x5B data item, which is exchanged over
 * the WMI2 Get_Data/Set_Data calls, and only does so when isNewEC is true. StartFanCheck sets bit
 * 5 of that byte and writes it back. CheckFanStatus and CheckFanStatusWithoutSetTestResult read
 * the byte again, check bit 4, and pass it to GetGpuFanStatus for bits 3 and 2 and to
 * GetCpuFanStatus for bits 1 and 0. Results go into a FanStatus, whose setters raise
 * PropertyChanged only when a value actually changes. ByteExtensions provides the bit tests that
 * all of these rely on.
 */
using System;
using System.Reflection;

namespace UC_System_Diagnosis
{
    public class FanSmartTest
    {
        /// <summary>
        /// These are static and shared by all callers; only CheckFanSupportAndNumber sets them,
        /// from bits 7 and 6 of the first byte.
        /// </summary>
        public static bool FanSupport = false;
        public static bool FanNumber = false;

        /// <summary>
        /// This static flag is copied into FanStatus.TestResult by CheckFanStatus; no code shown
        /// here assigns it, so it stays false unless other code sets it.
        /// </summary>
        public static bool TestResult = false;
        /// <summary>
        /// Needs at least one byte, since an empty array throws IndexOutOfRangeException. Example:
        /// 0x80 gives FanSupport true and FanNumber false.
        /// </summary>
        public static void CheckFanSupportAndNumber(byte[] result_Value)
        {
            FanSupport = result_Value[0].GetBit(7);
            FanNumber = result_Value[0].GetBit(6);
        }

        public static void StartFanCheck(bool isNewEC)
        {
            if (isNewEC)
            {
                bool success = false;
                // This is a read-modify-write: the current byte is fetched first so that setting
                // bit 5 leaves the other seven bits as they were read. When success is false,
                // nothing is written.
                byte[] value = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0x5B, ref success);

                if (success)
                {
                    // Example: a read value of 0x0C becomes 0x2C.
                    value[0] = value[0].SetBit(5, true);
                    NamedPipeClientLib.NativeNamedPipeClient.WMI2.Set_Data(0x5B, value);
                }
            }
        }
        public static string CheckFanStatus(bool isNewEC, FanStatus fanStatus)
        {
            string result = "";
            // Any exception during the read or the decoding, including one from an empty returned
            // array, is turned into an "Error: " message instead of propagating.
            try
            {
                if (isNewEC)
                {
                    bool success = false;
                    byte[] value = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0x5B, ref success);

                    if (success)
                    {
                        // When bit 4 is clear, only TestResult is copied and result stays empty,
                        // so the caller gets an empty string. When bit 4 is set, the GPU and CPU
                        // fields are decoded and logged.
                        if (!value[0].GetBit(4))
                        {
                            fanStatus.TestResult = TestResult;
                        }
                        else
                        {
                            fanStatus.TestResult = TestResult;
                            string gpuFanStatus = GetGpuFanStatus(value).Item1;
                            string gpuFanStatus2 = GetGpuFanStatus(value).Item2;
                            string cpuFanStatus = GetCpuFanStatus(value).Item1;
                            string cpuFanStatus2 = GetCpuFanStatus(value).Item2;
                            string log = $"Test Result: {(fanStatus.TestResult ? "結果錯誤;1" : "結果正常;0")}\nGPU Fan Status: {gpuFanStatus} (Code: {gpuFanStatus2})\nCPU Fan Status: {cpuFanStatus} (Code: {cpuFanStatus2})";
                            PluginClass.WriteLog(Assembly.GetExecutingAssembly().GetName().Name, "Log", MethodBase.GetCurrentMethod().Name, log);
                            // The three checks are not exclusive and run in order, so the last
                            // match wins: GPU Healthy with CPU code 11 ends as RecommendedHighly.
                            // If neither side matches, for example GPU bits 00 and CPU code 00,
                            // result stays empty.
                            if (gpuFanStatus2 == "Healthy" || cpuFanStatus2 == "01")
                            {
                                result = "Healthy";
                            }
                            if (gpuFanStatus2 == "Recommended" || cpuFanStatus2 == "10")
                            {
                                result = "Recommended";
                            }
                            if (gpuFanStatus2 == "RecommendedHighly" || cpuFanStatus2 == "11")
                            {
                                result = "RecommendedHighly";
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = $"Error: {ex.Message}";
            }

            return result;
        }

        /// <summary>
        /// Does the same read as CheckFanStatus, but copies bit 4 straight into
        /// fanStatus.TestResult instead of the static flag. It returns nothing and does not catch
        /// exceptions.
        /// </summary>
        public static void CheckFanStatusWithoutSetTestResult(bool isNewEC, FanStatus fanStatus)
        {
            if (isNewEC)
            {
                bool success = false;
                byte[] value = NamedPipeClientLib.NativeNamedPipeClient.WMI2.Get_Data(0x5B, ref success);

                if (success)
                {
                    fanStatus.TestResult = value[0].GetBit(4);
                    string gpuFanStatus = GetGpuFanStatus(value).Item1;
                    string gpuFanStatus2 = GetGpuFanStatus(value).Item2;
                    string cpuFanStatus = GetCpuFanStatus(value).Item1;
                    string cpuFanStatus2 = GetCpuFanStatus(value).Item2;
                    string log = $"Test Result: {(fanStatus.TestResult ? "結果錯誤;1" : "結果正常;0")}\nGPU Fan Status: {gpuFanStatus} (Code: {gpuFanStatus2})\nCPU Fan Status: {cpuFanStatus} (Code: {cpuFanStatus2})";

                }
            }
        }

        /// <summary>
        /// Decodes bit 3 (high) and bit 2 (low) of the first byte into a message and a status key.
        /// For example, 0x08 gives key Recommended, 0x04 gives Healthy, 0x0C gives
        /// RecommendedHighly, and both bits clear give an empty key.
        /// </summary>
        public static (string,string) GetGpuFanStatus(byte[] result_Value)
        {
            
            if (result_Value[0].GetBit(3) && result_Value[0].GetBit(2))
            {
                return ("請盡速至維修站清灰", "RecommendedHighly");
            }
            else if (!result_Value[0].GetBit(3) && result_Value[0].GetBit(2))
            {
                return ("OK", "Healthy");
            }
            else if (result_Value[0].GetBit(3) && !result_Value[0].GetBit(2))
            {
                return ("請撥空至維修站清灰", "Recommended");
            }
            else if (!result_Value[0].GetBit(3) && !result_Value[0].GetBit(2))
            {
                return ("不做事", "");
            }
            else
            {
                return ("異常狀況", "");
            }

        }
        /// <summary>
        /// Decodes bits 1 and 0 the same way, but the key is the two bits as text, high bit first:
        /// 0x03 gives "11", 0x01 gives "01" and 0x02 gives "10".
        /// </summary>
        public static (string, string) GetCpuFanStatus(byte[] result_Value)
        {
            if (result_Value[0].GetBit(1) && result_Value[0].GetBit(0))
            {
                return ("請盡速至維修站清灰", "11");
            }
            else if (!result_Value[0].GetBit(1) && result_Value[0].GetBit(0))
            {
                return ("OK", "01");
            }
            else if (result_Value[0].GetBit(1) && !result_Value[0].GetBit(0))
            {
                return ("請撥空至維修站清灰", "10");
            }
            else if (!result_Value[0].GetBit(1) && !result_Value[0].GetBit(0))
            {
                return ("不做事", "00");
            }
            else
            {
                return ("異常狀況", "00");
            }

        }
    }

    public static class ByteExtensions
    {
        /// <summary>
        /// Masks a single bit and tests it for nonzero. Example: 0x0C with bitNumber 3 gives 0x0C
        /// &amp; 0x08 = 0x08, so the result is true.
        /// </summary>
        public static bool GetBit(this byte b, int bitNumber)
        {
            return (b & (1 << bitNumber)) != 0;
        }
        /// <summary>
        /// Returns a new byte; the argument is a value copy, so callers must assign the result, as
        /// StartFanCheck does. Example: 0x0C with pos 5 and true gives 0x2C, and with pos 2 and
        /// false gives 0x08.
        /// </summary>
        public static byte SetBit(this byte aByte, int pos, bool value)
        {
            if (value)
                aByte = (byte)(aByte | (1 << pos));
            else
                aByte = (byte)(aByte & ~(1 << pos));

            return aByte;
        }

    }


    /// <summary>
    /// A bindable holder for fan state. Each setter compares before assigning, so PropertyChanged
    /// fires only on a real change, and the name it passes must match the property name for
    /// bindings to refresh.
    /// </summary>
    public class FanStatus : NotifyPropertyChangedBase
    {
        private bool _fanSupport;
        private bool _fanNumber;
        private bool _testResult;

        public bool FanSupport
        {
            get { return _fanSupport; }
            set
            {
                if (_fanSupport != value)
                {
                    _fanSupport = value;
                    OnPropertyChanged("FanSupport");
                }
            }
        }

        public bool FanNumber
        {
            get { return _fanNumber; }
            set
            {
                if (_fanNumber != value)
                {
                    _fanNumber = value;
                    OnPropertyChanged("FanNumber");
                }
            }
        }

        public bool TestResult
        {
            get { return _testResult; }
            set
            {
                if (_testResult != value)
                {
                    _testResult = value;
                    OnPropertyChanged("TestResult");
                }
            }
        }
    }

    public class NotifyPropertyChangedBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(System.String propertyName)
        {
            // The null-conditional invoke skips raising the event when no handler is attached.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
