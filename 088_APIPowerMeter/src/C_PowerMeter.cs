/*
 * Samples the hardware engine and keeps a running energy profile. The constructor records power
 * flags in the registry, polls the engine once through DataCenter.Transfer_ToAPI and, if that poll
 * sets bInit, starts two static timers. The one-second monitor timer refreshes DataCenter.SM_Cur,
 * sends DC_Launch when the snapshot reports no support or its tick counter stops changing, and
 * adds each rounded total-power reading to MinutePower. The one-minute profile timer reloads the
 * stored profile, folds MinutePower and 60 seconds into it and writes it back. lockObject
 * serializes profile reloads and writes in the two ticks and DeleteRecord.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using System.Timers;
using static API_Power_Meter.CJon_Profile;

namespace API_Power_Meter
{
    internal class C_PowerMeter
    {
        /// <summary>
        /// Set only by Initialization, from OtherStatus[15], when the engine reports MBSupport
        /// above 0; PluginClass reads it to decide whether the plugin started and whether timers
        /// need stopping or restarting.
        /// </summary>
        internal bool bInit;

        private byte[] ByteBuffer;

        private byte[] CMD_CC_Engine_GetCurData = new byte[8] { 5, 3, 1, 8, 1, 0, 0, 1 };

        /// <summary>
        /// Static, so all instances share one monitor and one profile timer; StopCleanTimer nulls
        /// both so the next CheckTimer builds fresh ones.
        /// </summary>
        private static System.Timers.Timer _timerMonitor;

        private static System.Timers.Timer _timerProfile;

        /// <summary>
        /// Counters loaded through CJon_Profile.RecordRead; the profile tick expects Time_Year,
        /// Wattage_Total, Time_Daily, Time_Total and Pre_Wattage_Total, and adds per-day keys in
        /// MM-dd_Power and MM-dd_Seconds form.
        /// </summary>
        public Dictionary<string, long> Profile_Data;
        private string strWindir = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows));

        private object lockObject = new object();

        private DateTime _dateTime = DateTime.Now;

        private CJon_Profile jon_Profile = new CJon_Profile();

        private Profile _Profile = new Profile();
        /// <summary>
        /// Sum of rounded CurTotalPower readings since the last profile tick, one per second: a
        /// steady 25.4 rounds to 25 on each of 60 ticks, adding 1500 to Wattage_Total.
        /// </summary>
        private int MinutePower = 0;

        /// <summary>
        /// Stall state for UpdateMonitor: oldtick is the CurrentTick from the last poll, 0 until
        /// the first successful one, and icount counts consecutive polls on which it did not
        /// change.
        /// </summary>
        private ulong oldtick = 0;
        private int icount = 0;

        internal C_PowerMeter()
        {
            C_PowerPlan.ListPowerPlan();
            DataCenter.bS0ix = C_Registry.GetExternKeyIntValue("SYSTEM\\CurrentControlSet\\Control\\Power\\ModernSleep", "EnabledActions") == 7;
            // The S0ix result is mirrored into the Mobile value as 1 or 0; the power-saver flag is
            // reset to 0 on every construction and raised below only when initialization succeeds
            // and the plan number is 4.
            C_Registry.SetKeyValue("Component\\Power Meter", "Mobile", DataCenter.bS0ix ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
            C_Registry.SetKeyValue("Component\\Power Meter", "PELRAVEL Power Saver", 0, Microsoft.Win32.RegistryValueKind.DWord);
            if (Initialization())
            {
                DataCenter.Print("Initialization");
                CheckTimer();
                DataCenter.Print("CheckTimer");
                MinutePower = Convert.ToInt32(Math.Round(DataCenter.SM_Cur.CurTotalPower));
                // Record date holds DateTime ticks as a QWORD; it is written here only when
                // missing or not positive, and DeleteRecord overwrites it.
                if(C_Registry.GetKeyLongValue("Component\\Power Meter", "Record date") <= 0)
                {
                    C_Registry.SetKeyValue("Component\\Power Meter", "Record date", DateTime.Now.Ticks, Microsoft.Win32.RegistryValueKind.QWord);
                }
                if(C_PowerPlan.GetPowerPlan() == 4)
                {
                    C_Registry.SetKeyValue("Component\\Power Meter", "PELRAVEL Power Saver", 1, Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Runs one engine poll and returns bInit. Bad JSON or a missing or too short OtherStatus
        /// is caught and logged, and a reply with MBSupport of 0 or less leaves bInit unchanged, so
        /// in those cases the previous value, false on first use, is returned.
        /// </summary>
        internal bool Initialization()
        {
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                Array.Clear(ByteBuffer, 0, ByteBuffer.Length);
            }
            ByteBuffer = DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_GetCurData);
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                string str = Encoding.UTF8.GetString(ByteBuffer);
                try
                {
                    DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(str);
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        bInit = DataCenter.SM_Cur.OtherStatus[15] > 0;
                        if(C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        {
                            DataCenter.Print("SM_Cur : null");
                        }
                    }
                    else if (DataCenter.SM_Cur == null)
                    {
                        DataCenter.Print("SM_Cur : null");
                    }
                }
                catch(Exception ex)
                {
                    DataCenter.Print(ex.Message);
                }
            }
            else if(ByteBuffer == null)
            {
                DataCenter.Print("ByteBuffer : null");
            }
            else
            {
                DataCenter.Print("ByteBuffer Length : " + ByteBuffer.Length.ToString());
            }
            return bInit;
        }
        /// <summary>
        /// Enables both timers, creating them first when they are null; SetTimer only builds null
        /// timers, so its second call here does nothing new. Profile_Data is reloaded before the
        /// profile timer starts.
        /// </summary>
        public void CheckTimer()
        {
            DataCenter.Print("Start to read Power Meter info.");
            if (_timerMonitor != null)
            {
                _timerMonitor.Enabled = true;
            }
            else
            {
                SetTimer();
                _timerMonitor.Enabled = true;
            }

            DataCenter.Print("Start to record the profile.");
            this.Profile_Data = jon_Profile.RecordRead();
            if (_timerProfile != null)
            {
                _timerProfile.Enabled = true;
            }
            else
            {
                SetTimer();
                _timerProfile.Enabled = true;
            }
        }
        /// <summary>
        /// Creates each missing timer with AutoReset so it repeats, at 1000 ms for monitoring and
        /// 60 * 1000 = 60000 ms for the profile; a handler is attached only when its timer is
        /// created, so no timer gets it twice.
        /// </summary>
        public void SetTimer()
        {
            if (_timerMonitor == null)
            {
                _timerMonitor = new System.Timers.Timer(1000);
                _timerMonitor.Elapsed += new ElapsedEventHandler(_timerMonitor_Tick);
                _timerMonitor.AutoReset = true;
            }
            if (_timerProfile == null)
            {
                _timerProfile = new System.Timers.Timer(60 * 1000);
                _timerProfile.Elapsed += new ElapsedEventHandler(_timerProfile_Tick);
                _timerProfile.AutoReset = true;
            }
        }
        public void StopCleanTimer()
        {
            if (_timerMonitor != null)
            {
                _timerMonitor.Enabled = false;
                _timerMonitor = null;
                DataCenter.Print("Stop Timer Monitor");
            }
            if (_timerProfile != null)
            {
                _timerProfile.Enabled = false;
                _timerProfile = null;
                DataCenter.Print("Stop Timer Profile");
            }
        }
        /// <summary>
        /// ClearCachedData makes DateTime.Now reflect any time-zone change before the day
        /// comparison; when the local date differs from _dateTime, Profile_Data is reloaded under
        /// lockObject and the new date is kept.
        /// </summary>
        private void _timerMonitor_Tick(object sender, EventArgs e)
        {
            TimeZoneInfo.ClearCachedData();
            DateTime dtNow = DateTime.Now;
            UpdateMonitor();
            MinutePower += Convert.ToInt32(Math.Round(DataCenter.SM_Cur.CurTotalPower));
            if (_dateTime.Date != dtNow.Date)
            {
                lock (lockObject)
                {
                    this.Profile_Data = jon_Profile.RecordRead();
                    _dateTime = dtNow;
                    DataCenter.Print("Date has different. Update profile.");
                }
            }
        }
        /// <summary>
        /// Each minute: reload the profile, add MinutePower to Wattage_Total, add 60 to Time_Daily
        /// and Time_Total, zero MinutePower, then store Wattage_Total minus Pre_Wattage_Total and
        /// Time_Daily under today's MM-dd keys and write it back. Example: Wattage_Total 8500 plus
        /// 1500 gives 10000, and with Pre_Wattage_Total 8500 the day's power key gets 1500. A
        /// missing Wattage_Total, Time_Daily or Time_Total key throws KeyNotFoundException before
        /// MinutePower is zeroed, so the error is logged and the sum carries into the next minute.
        /// </summary>
        private void _timerProfile_Tick(object sender, EventArgs e)
        {
            try
            {
                lock (lockObject)
                {
                    this.Profile_Data = jon_Profile.RecordRead();
                    TimeZoneInfo.ClearCachedData();
                    DateTime dtNow = DateTime.Now;

                    Profile_Data["Time_Year"] = dtNow.Year;

                    Profile_Data["Wattage_Total"] += MinutePower;
                    Profile_Data["Time_Daily"] += 60;
                    Profile_Data["Time_Total"] += 60;
                    MinutePower = 0;

                    long dayPower = Profile_Data["Wattage_Total"] - Profile_Data["Pre_Wattage_Total"];

                    Profile_Data[dtNow.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Power"] = dayPower;
                    Profile_Data[dtNow.ToString("MM-dd", CultureInfo.InvariantCulture) + "_Seconds"] = Profile_Data["Time_Daily"];

                    jon_Profile.RecordWriter(Profile_Data);
                }
            }
            catch(Exception ex)
            {
                DataCenter.Print("Record profile error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Under lockObject, deletes the stored record, zeros MinutePower and restarts both timers,
        /// which reloads Profile_Data through RecordRead; the Record date reset sits after the try
        /// block, so it is written even when the restart throws.
        /// </summary>
        public void DeleteRecord()
        {
            try
            {
                lock (lockObject)
                {
                    DataCenter.Print("DeleteRecord");
                    jon_Profile.DeleteRecord();
                    MinutePower = 0;
                    StopCleanTimer();
                    CheckTimer();
                    DataCenter.Print("CheckTimer");
                }
            }
            catch (Exception ex)
            {
                DataCenter.Print("Record profile error: " + ex.ToString());
            }
            C_Registry.SetKeyValue("Component\\Power Meter", "Record date", DateTime.Now.Ticks, Microsoft.Win32.RegistryValueKind.QWord);
        }

        /// <summary>
        /// Same request as Initialization but bInit is not touched; the branches decide whether to
        /// send DC_Launch. With MBSupport 2 it is sent when HWCPUClock is 0 or OtherStatus[2] is
        /// not 1; with another positive value, when MBSupport is 1 or OtherStatus[2] is not 1; with
        /// 0, on every poll; a negative value sends nothing.
        /// </summary>
        public void UpdateMonitor()
        {
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                Array.Clear(ByteBuffer, 0, ByteBuffer.Length);
            }
            ByteBuffer = DataCenter.Transfer_ToAPI("Engine", CMD_CC_Engine_GetCurData);
            if (ByteBuffer != null && ByteBuffer.Length > 1)
            {
                string str = Encoding.UTF8.GetString(ByteBuffer);
                try
                {
                    DataCenter.SM_Cur = EX_JSON.JSONDeSerializer<Struct_CC_Engine>(str);
                    if (DataCenter.SM_Cur != null && DataCenter.SM_Cur.MBSupport > 0)
                    {
                        if (DataCenter.SM_Cur.MBSupport == 2)
                        {
                            if(DataCenter.SM_Cur.HWCPUClock == 0 || (DataCenter.SM_Cur.OtherStatus != null && DataCenter.SM_Cur.OtherStatus[2] != 1))
                            {
                                if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                                {
                                    DataCenter.Print("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString());
                                }
                                Define_Dll.SendCommand("DC_Launch");
                            }
                        }
                        else if(DataCenter.SM_Cur.MBSupport == 1 || (DataCenter.SM_Cur.OtherStatus != null && DataCenter.SM_Cur.OtherStatus[2] != 1))
                        {
                            if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                            {
                                DataCenter.Print("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString());
                            }
                            Define_Dll.SendCommand("DC_Launch");
                        }
                        if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        {
                            DataCenter.Print("CurFreqency : " + DataCenter.SM_Cur.CurFreqency.ToString());
                            if (DataCenter.SM_Cur.TemperatureValue != null)
                            {
                                DataCenter.Print("TemperatureValue : " + DataCenter.SM_Cur.TemperatureValue[0].ToString());
                            }
                        }
                        // The first successful poll sends DC_Launch once; afterwards each
                        // unchanged CurrentTick raises icount, and once icount is 7 the next
                        // unchanged poll sends DC_Launch and resets it, which is the eighth
                        // unchanged poll in a row, about eight seconds at the one-second interval.
                        // Any change resets the count.
                        if(oldtick == 0)
                        {
                            Define_Dll.SendCommand("DC_Launch");
                            oldtick = DataCenter.SM_Cur.CurrentTick;
                        }
                        else if(oldtick == DataCenter.SM_Cur.CurrentTick)
                        {
                            if(icount > 6)
                            {
                                Define_Dll.SendCommand("DC_Launch");
                                icount = 0;
                            }
                            else
                            {
                                icount += 1;
                            }   
                        }
                        else
                        {
                            icount = 0;
                        }
                        oldtick = DataCenter.SM_Cur.CurrentTick;
                    }
                    else if (DataCenter.SM_Cur == null)
                    {
                        DataCenter.Print("SM_Cur : null");
                    }
                    else if (DataCenter.SM_Cur.MBSupport == 0)
                    {
                        if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
                        {
                            DataCenter.Print("MBSupport : " + DataCenter.SM_Cur.MBSupport.ToString());
                        }
                        Define_Dll.SendCommand("DC_Launch");
                    }
                }
                catch (Exception ex)
                {
                    DataCenter.Print(ex.Message);
                }
            }
            else
            {
                if (ByteBuffer == null)
                {
                    DataCenter.Print("ByteBuffer : null");
                }
                else
                {
                    DataCenter.Print("ByteBuffer Length : " + ByteBuffer.Length.ToString());
                }
            }
        }
    }
}
