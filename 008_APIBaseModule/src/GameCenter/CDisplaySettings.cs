/*
 * Reads and sets display brightness through WMI, and sets the screen's gamma ramp through GDI.
 * Brightness values pass to and from the WmiMonitorBrightness classes, with low readings reported
 * as zero. The gamma ramp holds 768 entries, 256 each for red, green and blue. GetGamma reads it
 * and keeps it as the reset ramp, SetGamma writes one curve to all channels, and SetR, SetG and
 * SetB each replace one channel while keeping the others. SetRGB applies presets through those
 * three, and ResetRGB writes the kept ramp back, so GetGamma must run first for a device ramp to
 * be restored.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using CS_CommonAPI;

namespace GameCenter
{
    internal class CDisplaySettings
    {
        /// <summary>
        /// Holds the success of the last GetDeviceGammaRamp or SetDeviceGammaRamp call made here;
        /// the brightness methods leave it unchanged.
        /// </summary>
        public static bool result;

        /// <summary>
        /// With IntPtr.Zero this returns a device context for the whole screen; each use here
        /// releases it with ReleaseDC right after the gamma call.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetDC")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("User32.dll", EntryPoint = "ReleaseDC")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceGammaRamp")]
        private static extern bool GetDeviceGamma(IntPtr hdc, ushort[] lpRamp);

        [DllImport("gdi32.dll", EntryPoint = "SetDeviceGammaRamp")]
        private static extern bool SetDeviceGamma(IntPtr hdc, ushort[] lpRamp);

        /// <summary>
        /// Filled in place by GetGamma; 768 entries are three channels of 256.
        /// </summary>
        private static ushort[] _RampSaved = new ushort[768];

        /// <summary>
        /// Written back by ResetRGB, and used by SetR, SetG and SetB as their starting ramp when
        /// the current ramp cannot be read.
        /// </summary>
        private static ushort[] ResetRBG_RampSaved = new ushort[768];

        public static int GetBrightnessValue()
        {
            // Both stay 0 if the query throws or finds no instance, so the method then returns 0.
            int brightness_value = 0;
            int brightness_level = 0;
            try
            {
                ManagementObjectSearcher monitor_brightness = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM WmiMonitorBrightness");
                // With several instances, only the values of the last one are kept.
                foreach (ManagementObject item in monitor_brightness.Get())
                {
                    brightness_value = int.Parse(item["CurrentBrightness"].ToString());
                    brightness_level = int.Parse(item["Levels"].ToString());
                }
            }
            catch (ManagementException)
            {
            }

            // Readings at or below a threshold that depends on the level count become 0. For
            // example, Levels 10 with CurrentBrightness 10 returns 0, while 11 returns 11. Other
            // level counts pass the value through unchanged.
            if (brightness_level == 9 && brightness_value <= 20)
            {
                brightness_value = 0;
            }
            else if (brightness_level == 10 && brightness_value <= 10)
            {
                brightness_value = 0;
            }
            else if (brightness_level == 11 && brightness_value <= 9)
            {
                brightness_value = 0;
            }

            return brightness_value;
        }

        public static void SetBrightnessValue(int value)
        {
            try
            {
                ManagementClass monitor_brightness = new ManagementClass("WmiMonitorBrightnessMethods");
                monitor_brightness.Scope = new ManagementScope(@"\\.\root\wmi");
                // Every instance gets the same value with Timeout 0. A ManagementException from
                // any instance ends the loop and is swallowed, so the caller gets no sign that it
                // failed.
                foreach (ManagementObject item in monitor_brightness.GetInstances())
                {
                    ManagementBaseObject parameter_Brightness = item.GetMethodParameters("WmiSetBrightness");
                    parameter_Brightness["Brightness"] = value;
                    parameter_Brightness["Timeout"] = 0;
                    item.InvokeMethod("WmiSetBrightness", parameter_Brightness, null);
                }
            }
            catch (ManagementException)
            {
            }
        }

        public static float[] GetGamma()
        {
            IntPtr hdc = CDisplaySettings.GetDC(IntPtr.Zero);
            result = CDisplaySettings.GetDeviceGamma(hdc, _RampSaved);
            // After this assignment both fields refer to the same array, so later reads into
            // _RampSaved also change what ResetRGB restores.
            ResetRBG_RampSaved = _RampSaved;
            CDisplaySettings.ReleaseDC(IntPtr.Zero, hdc);
            // If the read fails, all three channels are returned as 1.
            float[] gammaValues = new float[3] { 1f, 1f, 1f };
            if (result)
            {
                for (int i = 0; i < 3; i++)
                {
                    float sum = 0f;
                    int count = 0;
                    int start = 256 * i;
                    int j = start;
                    for (int end = start + 256; j < end; j++)
                    {
                        // Each channel's gamma is the average of log(output) / log(input), where
                        // input is j % 256 / 256 and output is the entry / 65536. For example,
                        // entry 128 holding 32768 gives log 0.5 / log 0.5 = 1. Zero entries are
                        // skipped.
                        if (j != 0 && _RampSaved[j] != 0)
                        {
                            double x = (j % 256) / 256.0;
                            float channelGamma = (float)(Math.Log(_RampSaved[j] / 65536.0) / Math.Log(x));
                            sum += channelGamma;
                            count++;
                        }
                    }

                    gammaValues[i] = sum / count;
                }
                return gammaValues;
            }
            return gammaValues;
        }

        public static void SetGamma(float Gamma)
        {
            // Each entry i is (i + 1) / 256 raised to Gamma, scaled to 65535, rounded by adding
            // 0.5 and clamped. With Gamma 1, i = 127 gives 32768, and i = 255 gives 65535.5, which
            // is clamped to 65535. Gamma above 1 darkens midtones and below 1 brightens them.
            ushort[] ramp = new ushort[768];
            int i;
            for (i = 0; i < 256; i++)
            {
                ramp[i] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((i + 1) / 256.0, Gamma) * 65535.0 + 0.5));
                ramp[i + 256] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((i + 1) / 256.0, Gamma) * 65535.0 + 0.5));
                ramp[i + 512] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((i + 1) / 256.0, Gamma) * 65535.0 + 0.5));
            }

            IntPtr devCtx = GetDC(IntPtr.Zero);
            // All three channels change in one call, and the reset ramp is not touched.
            result = SetDeviceGamma(devCtx, ramp);
            ReleaseDC(IntPtr.Zero, devCtx);
        }

        public static void SetR(float R_Gamma)
        {
            ushort[] ramp = new ushort[768];
            // The fresh array starts from the ramp currently on the device, so the loop changes
            // only the red channel and the saved reset ramp is left as it was.
            IntPtr readCtx = GetDC(IntPtr.Zero);
            if (!GetDeviceGamma(readCtx, ramp)) Array.Copy(ResetRBG_RampSaved, ramp, 768);
            ReleaseDC(IntPtr.Zero, readCtx);
            int i;
            for (i = 0; i < 256; i++)
            {
                // Red occupies entries 0 to 255. SetG writes 256 to 511 and SetB writes 512 to 767
                // with the same formula.
                ramp[i] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((i + 1) / 256.0, R_Gamma) * 65535.0 + 0.5));
            }

            IntPtr devCtx = GetDC(IntPtr.Zero);
            result = SetDeviceGamma(devCtx, ramp);
            ReleaseDC(IntPtr.Zero, devCtx);
        }
        /// <summary>
        /// Works like SetR, but the argument is applied to the green channel.
        /// </summary>
        public static void SetG(float R_Gamma)
        {
            ushort[] ramp = new ushort[768];
            IntPtr readCtx = GetDC(IntPtr.Zero);
            if (!GetDeviceGamma(readCtx, ramp)) Array.Copy(ResetRBG_RampSaved, ramp, 768);
            ReleaseDC(IntPtr.Zero, readCtx);
            int i;
            for (i = 0; i < 256; i++)
            {
                ramp[i + 256] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((i + 1) / 256.0, R_Gamma) * 65535.0 + 0.5));
            }

            IntPtr devCtx = GetDC(IntPtr.Zero);
            result = SetDeviceGamma(devCtx, ramp);
            ReleaseDC(IntPtr.Zero, devCtx);
        }
        public static void SetB(float R_Gamma)
        {
            ushort[] ramp = new ushort[768];
            IntPtr readCtx = GetDC(IntPtr.Zero);
            if (!GetDeviceGamma(readCtx, ramp)) Array.Copy(ResetRBG_RampSaved, ramp, 768);
            ReleaseDC(IntPtr.Zero, readCtx);
            int i;
            for (i = 0; i < 256; i++)
            {
                ramp[i + 512] = (ushort)Math.Min(65535.0, Math.Max(0.0, Math.Pow((i + 1) / 256.0, R_Gamma) * 65535.0 + 0.5));
            }

            IntPtr devCtx = GetDC(IntPtr.Zero);
            result = SetDeviceGamma(devCtx, ramp);
            ReleaseDC(IntPtr.Zero, devCtx);
        }
        public static void SetRGB(int index)
        {
            // An index that matches no case leaves the ramp unchanged.
            switch (index)
            {
                case (int)eTrueColorMode.Cool:
                    // Each preset makes three separate SetDeviceGamma calls, one per channel.
                    // Because each call starts from the ramp currently on the device, each one
                    // keeps the channels already set.
                    SetR((float)Convert.ToDecimal(0.97));
                    SetG((float)Convert.ToDecimal(0.97));
                    SetB((float)Convert.ToDecimal(0.97));
                    break;
                case (int)eTrueColorMode.Warm:
                    SetR((float)Convert.ToDecimal(0.99));
                    SetG((float)Convert.ToDecimal(0.99));
                    SetB((float)Convert.ToDecimal(0.99));
                    break;
                case (int)eTrueColorMode.SRGB:
                    SetR((float)Convert.ToDecimal(0.91));
                    SetG((float)Convert.ToDecimal(1.02));
                    SetB((float)Convert.ToDecimal(1.7));
                    break;
                case (int)eTrueColorMode.DCI_DE65:
                    SetR((float)Convert.ToDecimal(0.86));
                    SetG((float)Convert.ToDecimal(0.86));
                    SetB((float)Convert.ToDecimal(0.86));
                    break;
                // For example, a blue exponent of 1.55 puts the midpoint entry at about 0.34 of
                // full scale instead of 0.5, which darkens blue.
                case (int)eTrueColorMode.Adobe_1998:
                    SetR((float)Convert.ToDecimal(1.22));
                    SetG((float)Convert.ToDecimal(1.22));
                    SetB((float)Convert.ToDecimal(1.55));
                    break;
                // An exponent of 0.3 lifts the midpoint entry to about 0.81 of full scale in every
                // channel.
                case (int)eTrueColorMode.XtraLite:
                    SetR((float)Convert.ToDecimal(0.3));
                    SetG((float)Convert.ToDecimal(0.3));
                    SetB((float)Convert.ToDecimal(0.3));
                    break;
            }
        }
        public static void ResetRGB()
        {
            IntPtr devCtx = GetDC(IntPtr.Zero);
            // This writes back whatever ResetRBG_RampSaved currently holds, which is the last
            // ramp read by GetGamma.
            result = SetDeviceGamma(devCtx, ResetRBG_RampSaved);
            ReleaseDC(IntPtr.Zero, devCtx);
        }
    }
}
