/*
 * Wraps an audio context-detection SDK so an app can read what the detector supports, start and
 * stop sound detection, and receive detections as .NET events. One background thread waits on an
 * auto-reset event whose native handle is registered with the SDK. Each signal runs ContextQuery,
 * which decodes the detection's user-data bytes into level, threshold and PCM fields and raises
 * AcaEventReceived. The expected order is DetectorGetCaps, then RegisterNotificationHandle and
 * StartSoundDetect, then StopSoundDetect, UnregisterNotificationHandle and Dispose. Exceptions
 * from the SDK calls are caught and reported through ExceptionEvent with the failing command's
 * name instead of being rethrown. Thresholds can also be written to the registry through a
 * named-pipe client that connects once in the constructor.
 */
using System;
using IntelAca.DataTypes; // Required DataTypes to hold Aca Structures
using IntelAcaSdkCommunication; // Required for Communications
using System.Windows;
using Windows.System.Diagnostics;
using Windows.ApplicationModel.Store;
using System.Threading;
using NamedPipeClientLib;


namespace IntelAcaWrapper_UWP
{
    public class IntelAcaWrapper : IDisposable
    {
        public AcaSdkApiWrapper _acaSdkApiWrapper;

        /// <summary>
        /// Holds the status of the last SDK call that returns one. RegisterNotificationHandle,
        /// UnregisterNotificationHandle and StartSoundDetect return true even when this holds a
        /// failure status, so check it for the SDK's own result.
        /// </summary>
        public AcaStatus _acaStatus = (AcaStatus)AcaStatus.AcaSuccess;

        /// <summary>
        /// Filled by DetectorGetCaps; StartSoundDetect reads its first entry.
        /// </summary>
        public AcaSoundList _acaSoundList;

        public uint ApiVersionMajor = 0;
        public uint ApiVersionMinor = 0;

        /// <summary>
        /// Passed to AcaStartSoundDetect; the constructor sets Frequency and Duration to 1.
        /// </summary>
        public AcaPolicy _acaPolicy;
        /// <summary>
        /// Set through the out parameter of StartSoundDetect and passed back to StopSoundDetect.
        /// </summary>
        public uint _requestId = 0;

        public AcaDetection _acaDetection;

        /// <summary>
        /// Decoded detection values, written by ProcressUserData under syncRoot. SetThreshold also
        /// writes _threshold_1 and _threshold_2, so the next detection overwrites what SetThreshold
        /// cached.
        /// </summary>
        public int _level;

        public int _threshold_1 = 0;
        public int _threshold_2 = 0;

        public int _pcm_value = 0;
        public int _db = 0;

        /// <summary>
        /// processId and appId identify this app when the notification handle is registered. appId
        /// alone keys the start, stop, query and unregister calls.
        /// </summary>
        public uint processId;
        public Guid appId;

        public AutoResetEvent _autoResetEvent_AcaNotificationEvent; // Create handle to hold Notification Events

        public AutoResetEvent _autoResetEvent_AppExitEvent; // Create handle to hold Application Exit Events

        /// <summary>
        /// Created in the constructor but started only by RegisterNotificationHandle.
        /// </summary>
        private Thread EventHandlerThread;

        /// <summary>
        /// Loop condition of AcaEventHandler, checked only at the top of each pass. Clearing it
        /// takes effect after the thread next wakes and finishes a ContextQuery.
        /// </summary>
        private bool EventHandlerThread_ControlFlag = false;
        /// <summary>
        /// Result of the single connect attempt made in the constructor; SetThreshold writes to the
        /// registry only when this is true.
        /// </summary>
        private bool ConnectedToAlroVio = false;


        // Singleton
        private static readonly Lazy<IntelAcaWrapper> lazy = new Lazy<IntelAcaWrapper>(() => new IntelAcaWrapper());
        /// <summary>
        /// The shared instance is built on first access, and Lazy's default mode builds it only
        /// once under concurrent access. The constructor is still public, and syncRoot is static,
        /// so every instance shares one lock.
        /// </summary>
        public static IntelAcaWrapper GlobalInstance { get { return lazy.Value; } }
        private static object syncRoot = new Object();

        // Event Arguments
        public class ExceptionEventArgs : EventArgs
        {
            /// <summary>
            /// Name of the wrapper method that reported the failure.
            /// </summary>
            public string Command;
            public Exception Exception { get; set; }
            public string Message { get; set; }
        }

        public class AcaEventArgs : EventArgs
        {
            public string Message { get; set; }
            /// <summary>
            /// Copy of _level at the moment the event is raised.
            /// </summary>
            public int AcaLevel;
        }

        //Event Handlers

        // Event Handler - for possible exceptions that trickle down through the library/ IntelAudioService / Driver
        public event EventHandler ExceptionEvent;
        /// <summary>
        /// Subscribe before calling any wrapper method: the event is invoked without a null check,
        /// so raising it with no handler attached throws NullReferenceException.
        /// </summary>
        private void OnExceptionEvent(ExceptionEventArgs e)
        {
            ExceptionEvent(this, e);
        }

        // Event Handler - for detections 
        public event EventHandler AcaEventReceived;
        /// <summary>
        /// Raised on whichever thread runs ContextQuery, which for SDK notifications is the
        /// background event thread. UI handlers must therefore marshal to the UI thread. The same
        /// null-handler rule applies.
        /// </summary>
        private void OnAcaEventReceived(AcaEventArgs e)
        {
            AcaEventReceived(this, e);
        }

        //Class Constructor
        public IntelAcaWrapper() // Constructor
        {
            _acaSdkApiWrapper = new AcaSdkApiWrapper();

            // Create Aca Polivy object
            _acaPolicy = new AcaPolicy
            {
                Frequency = 1,
                Duration = 1
            };

            // Get Application ID
            processId = ProcessDiagnosticInfo.GetForCurrentProcess().ProcessId;
            // If reading the store app id throws, Guid.Empty is used, and that value is then sent
            // in every later SDK call.
            try
            {
                appId = CurrentApp.AppId;
            }
            catch (Exception)
            {
                // Working around as CurrentApp.AppId generated exception
                appId = System.Guid.Empty;
            }

            // Create Event Handle(s)
            _autoResetEvent_AcaNotificationEvent = new AutoResetEvent(false);
            _autoResetEvent_AppExitEvent = new AutoResetEvent(false);

            EventHandlerThread = new Thread(() => AcaEventHandler());

            // The connection is not retried later; without it SetThreshold only raises its
            // not-connected event.
            ConnectedToAlroVio = NativeNamedPipeClient.ConnectNamedPipeServer(IntPtr.Zero);
        }

        /// <summary>
        /// Converts the dB value to a linear PCM amplitude and writes it as a decimal string to
        /// value Threshold_1 or Threshold_2 under the service's Parameters key in HKLM. On success
        /// it caches the same number in the matching field. Example: index 2 with 20 dB writes "10"
        /// and sets _threshold_2 to 10. Returns true only when connected, the index is 1 or 2, and
        /// the write succeeds.
        /// </summary>
        public bool SetThreshold(int ThresholdIndex, int ThresholdValueInDB)
        {

            bool b = false;

            if (ConnectedToAlroVio)
            {
                if (ThresholdIndex == 1 || ThresholdIndex == 2)
                {
                    b = NativeNamedPipeClient.WriteRegistry(
                         
                       NativeNamedPipeClient.RegistryRoot.HKEY_LOCAL_MACHINE,    
                            "SYSTEM\\CurrentControlSet\\Services\\IntelAudioService\\Parameters",
                            string.Format("Threshold_{0}", ThresholdIndex),
                            ConvertDbToPCM(ThresholdValueInDB).ToString());
                        
                    if (b)
                    {
                        //Do stuff if registry write succeeds

                        if (ThresholdIndex == 1)
                        {
                            _threshold_1 = ConvertDbToPCM(ThresholdValueInDB);
                        }
                        else if (ThresholdIndex == 2)
                        {
                            _threshold_2 = ConvertDbToPCM(ThresholdValueInDB);
                        }
                    }
                }
            }
            else
            {
                //raise exception
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "SetThreshold",
                    Message = "Did not connect to PELRAVEL service"
                };
                OnExceptionEvent(e);
            }


            // This check runs apart from the connection branch, so with no connection and a bad
            // index both exception events are raised.
            if (ThresholdIndex != 1 && ThresholdIndex != 2)
            {
                //raise exception
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "SetThreshold",
                    Message = "Threshold Index must be 1 or 2"
                };
                OnExceptionEvent(e);
            }
            
           return b;
        }



        /// <summary>
        /// Body of the background thread. Each pass blocks until the SDK signals the notification
        /// event, then pulls the detection with ContextQuery. If WaitOne throws, the exception is
        /// reported and ContextQuery still runs before the loop condition is checked again.
        /// </summary>
        private void AcaEventHandler()
        {           

            while(EventHandlerThread_ControlFlag)
            {
                try
                {
                    _autoResetEvent_AcaNotificationEvent.WaitOne();                    

                }
                catch (Exception ex)
                {
                    // Raise Exception Event
                    ExceptionEventArgs exc = new ExceptionEventArgs
                    {
                        Command = "AcaEventHandler",
                        Exception = ex
                    };
                    OnExceptionEvent(exc);
                }

                // Query for Context Info
                ContextQuery();

            }

        }

        /// <summary>
        /// Asks the SDK which sounds the detector supports, filling _acaSoundList, and returns true
        /// only on AcaSuccess. This must succeed before StartSoundDetect.
        /// </summary>
        public bool DetectorGetCaps()
        {
            try
            {
                _acaStatus = _acaSdkApiWrapper.AcaDetectorGetCaps(ref _acaSoundList);
                if (_acaStatus == AcaStatus.AcaSuccess)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "DetectorGetCaps",
                    Exception = ex
                };
                OnExceptionEvent(e);

                return false;
            }
        }

        public bool RegisterNotificationHandle()
        {
            try
            {
                // Start is attempted only when the thread is neither Running nor WaitSleepJoin.
                // Calling Start on a thread that has already exited throws ThreadStateException,
                // which the catch turns into a reported false result.
                if (EventHandlerThread.ThreadState != System.Threading.ThreadState.Running) 
                {
                    lock (syncRoot)
                    {
                        EventHandlerThread_ControlFlag = true;
                    }

                    if (EventHandlerThread.ThreadState != System.Threading.ThreadState.WaitSleepJoin)
                        EventHandlerThread.Start();
                }
                // Passes the native handle of the auto-reset event so the SDK can signal it
                // directly; true is returned whatever status the SDK gives.
                _acaStatus = _acaSdkApiWrapper.AcaRegisterNotificationHandle(processId, appId , _autoResetEvent_AcaNotificationEvent.Handle);

                return true;
            }
            catch(Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "RegisterNotificationHandle",
                    Exception = ex
                };
                OnExceptionEvent(e);

                return false;
            }
        }

        public bool UnregisterNotificationHandle()
        {
            try
            {

                // Only clears the loop flag. The thread stays blocked in WaitOne until the event
                // is signalled again, then runs one more ContextQuery and exits.
                if (EventHandlerThread.ThreadState != System.Threading.ThreadState.Aborted)
                {
                    lock (syncRoot)
                    {
                        EventHandlerThread_ControlFlag = false;
                    }
                }


                _acaStatus = _acaSdkApiWrapper.AcaUnregisterNotificationHandle(appId);
                return true;
            }
            catch(Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "UnregisterNotificationHandle",
                    Exception = ex
                };
                OnExceptionEvent(e);

                return false;
            }
        }

        public bool StartSoundDetect()
        {
            try
            {
                // Detects the first sound from the DetectorGetCaps list; the request id comes back
                // through _requestId for StopSoundDetect.
                _acaStatus = _acaSdkApiWrapper.AcaStartSoundDetect(appId, _acaSoundList.SoundsList[0].ModuleId, _acaSoundList.SoundsList[0].SoundId, _acaPolicy, out _requestId);
                return true;
            }
            catch(Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "StartSoundDetect",
                    Exception = ex
                };
                OnExceptionEvent(e);

                return false;
            }
        }

        public bool StopSoundDetect()
        {
            try
            {
                // The SDK status is ignored, so true only means no exception occurred.
                _acaSdkApiWrapper.AcaStopSoundDetect(appId, _requestId);
                return true;
            }
            catch(Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "StopSoundDetect",
                    Exception = ex
                };
                OnExceptionEvent(e);
            }

            return false;
        }

        public bool SetLpParam()
        {
            return false;
        }

        public bool GetLpParam()
        {
            return false;
        }

        /// <summary>
        /// Fetches the latest detection for appId. Only when the query succeeds and the user data
        /// holds at least 14 bytes (indexes 0 to 13 are read) are the fields decoded and
        /// AcaEventReceived raised, returning true. Otherwise it returns false with no event.
        /// </summary>
        public bool ContextQuery()
        {
            try
            {
                if (_acaSdkApiWrapper.AcaContextQuery(appId, out _acaDetection) == AcaStatus.AcaSuccess)
                {
                    if (_acaDetection.UserData.Length > 13)
                    {
                        ProcressUserData(_acaDetection.UserData);
                        OnAcaEventReceived(new AcaEventArgs
                        {
                            Message = "AcaDetection.UserData processed",
                            AcaLevel = _level
                        });

                        return true;
                    }
                }
            }
            catch(Exception ex)
            {                
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "ContextQuery",
                    Exception = ex
                };
                OnExceptionEvent(e);
            }


            return false;
        }

        public void GetApiVersion()
        {
            try
            {
                // Fills the public ApiVersionMajor and ApiVersionMinor fields by reference.
                _acaSdkApiWrapper.GetAcaApiVersion(ref ApiVersionMajor, ref ApiVersionMinor);
            }
            catch(Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "GetApiVersion",
                    Exception = ex
                };
                OnExceptionEvent(e);
            }
            
        }

        public string LibraryVersion = "";

        public void GetLibraryVersion()
        {
            try
            {
                // Fills the public LibraryVersion field by reference.
                _acaSdkApiWrapper.GetLibraryVersion(ref LibraryVersion);
            }
            catch(Exception ex)
            {
                ExceptionEventArgs e = new ExceptionEventArgs
                {
                    Command = "GetLibraryVersion",
                    Exception = ex
                };
                OnExceptionEvent(e);
            }
        }

        /// <summary>
        /// Level is a 16-bit little-endian value from bytes 0 and 1. Each 32-bit value is two
        /// little-endian 16-bit halves with the high half first: bytes 2-5 give threshold 1, 6-9
        /// threshold 2, and 10-13 the PCM value. Example: bytes 2..5 = 01 00 02 00 give
        /// (0&lt;&lt;24)+(1&lt;&lt;16)+(0&lt;&lt;8)+2 = 65538.
        /// </summary>
        public void ProcressUserData(byte[] UserData)
        {
            lock(syncRoot) 
            {
                _level = (UserData[1] << 8) + (UserData[0]);

                _threshold_1 = (UserData[3] << 24) + (UserData[2] << 16) + (UserData[5] << 8) + (UserData[4]);

                _threshold_2 = (UserData[7] << 24) + (UserData[6] << 16) + (UserData[9] << 8) + (UserData[8]);

                _pcm_value = (UserData[11] << 24) + (UserData[10] << 16) + (UserData[13] << 8) + (UserData[12]);

                _db = ConvertPcmToDb(_pcm_value);
            }
        }

        /// <summary>
        /// Amplitude ratio 10^(dB/20), rounded to an int. For example, 20 dB gives 10, 30 dB gives
        /// 31.62 and then 32, 0 dB gives 1, and -20 dB gives 0.1 and then 0.
        /// </summary>
        public int ConvertDbToPCM(int db)
        {
            return (int)Math.Round(Math.Pow(10, (double)db / 20));
        }

        /// <summary>
        /// Inverse of ConvertDbToPCM, 20·log10(PCM) rounded: 32 gives 30.1 and then 30, and 100
        /// gives 40. PCM must be positive, since Log10 returns negative infinity for 0 and NaN for
        /// negatives before the int cast.
        /// </summary>
        public int ConvertPcmToDb(int PCM)
        {
            double d = (double)PCM;
            return (int)Math.Round(20 * Math.Log10(d));
        }


        // Dispose Section ***
        bool disposed = false;
        /// <summary>
        /// Clearing the flag alone cannot end a thread blocked in WaitOne, because the event is
        /// closed here and never signalled again. For that reason a blocked thread is aborted, and
        /// any exception from Abort is swallowed. Dispose(true) then disposes both events, and
        /// finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            // Stop the event handler thread and dispose.
            if(EventHandlerThread_ControlFlag)
            {
                lock (syncRoot)
                {
                    EventHandlerThread_ControlFlag = false;
                }
            }

            _autoResetEvent_AcaNotificationEvent.Close();
            _autoResetEvent_AcaNotificationEvent.Dispose();

            if (EventHandlerThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
            {
                try
                {
                    EventHandlerThread.Abort();
                }
                catch (Exception)
                {
                }

            }

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing; the events are disposed only when
        /// called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _autoResetEvent_AcaNotificationEvent.Dispose();
                    _autoResetEvent_AppExitEvent.Dispose();
                }
                disposed = true;
            }
        }
    }
}
