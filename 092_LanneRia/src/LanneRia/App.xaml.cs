/*
 * Counts TCP bytes received and sent per process name by listening to kernel network events, and
 * holds the data types the counts are moved around in. Create builds a NetworkPerformanceReporter
 * and starts a background task that opens the event session and blocks on it. That task's event
 * handlers add each packet's size to m_Counters under locker. GetNetworkPerformanceData hands out
 * that same dictionary, and Dispose closes the session, which ends the background task.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Diagnostics.Tracing.Parsers;
using Microsoft.Diagnostics.Tracing.Parsers.Kernel;
using Microsoft.Diagnostics.Tracing.Session;

namespace LanneRia
{
    /// <summary>
    /// The program's start: it creates the (hidden) main window, which opens the touch panel and
    /// runs it; the other classes reach the panel through App.mainWindow.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until Application_Startup has run, and assigned only there.
        /// </summary>
        internal static MainWindow mainWindow;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The knob controller's hardware monitor (033), which the window starts, logs through
            // Class_Log, which throws until its file is set: LanneRia's log, as C_Log writes it.
            Class_API.Class_Log.Class_Log_Init(C_API.C_Log.Log_FilePath);
            mainWindow = new MainWindow();
        }
    }

    public class NetworkPerformanceReporter : IDisposable
    {
        public DateTime m_EtwStartTime;
        TraceEventSession m_EtwSession;
        public readonly object locker = new object();
        /// <summary>
        /// Inside this class the name Counters resolves to the nested class below, so the
        /// dictionary holds NetworkPerformanceReporter.Counters and not the outer LanneRia.Counters
        /// used by DataObj.
        /// </summary>
        public Dictionary<string, Counters> m_Counters = new Dictionary<string, Counters>();

        private NetworkPerformanceReporter()
        {

        }

        /// <summary>
        /// Returns right away because Initialise only queues the session on the thread pool, so the
        /// counts stay empty until that task has opened the session and events start to arrive.
        /// </summary>
        public static NetworkPerformanceReporter Create()
        {
            NetworkPerformanceReporter reporter = new NetworkPerformanceReporter();
            reporter.Initialise();
            return reporter;
        }
        private void Initialise()
        {
            Task.Run(() => this.StartEtwSession());
        }

        private void StartEtwSession()
        {
            try
            {
                // The using block disposes the session once Process returns, which is after
                // Dispose has stopped it.
                using (m_EtwSession = new TraceEventSession("AppNetTraffic"))
                {
                    m_EtwSession.EnableKernelProvider(KernelTraceEventParser.Keywords.NetworkTCPIP);
                    // The first event for a process creates its entry, and later events add to it:
                    // a 1500-byte receive for "x" gives Received 1500 and Sent 0, and a 200-byte
                    // send after it makes Sent 200.
                    m_EtwSession.Source.Kernel.TcpIpRecv += delegate (TcpIpTraceData data)
                    {
                        if (m_Counters.ContainsKey(data.ProcessName))
                        {
                            lock (locker)
                            {
                                m_Counters[data.ProcessName].Received += data.size;
                            }
                        }
                        else
                        {
                            lock (locker)
                            {
                                Counters counter = new Counters();
                                counter.Received = data.size;

                                m_Counters.Add(data.ProcessName, counter);
                            }
                        }
                    };
                    m_EtwSession.Source.Kernel.TcpIpSend += delegate (TcpIpSendTraceData data)
                    {
                        if (m_Counters.ContainsKey(data.ProcessName))
                        {
                            lock (locker)
                            {
                                m_Counters[data.ProcessName].Sent += data.size;
                            }
                        }
                        else
                        {
                            lock (locker)
                            {
                                Counters counter = new Counters();
                                counter.Sent = data.size;
                                m_Counters.Add(data.ProcessName, counter);
                            }
                        }
                    };
                    // Keeps the background task inside this call for as long as the session runs,
                    // so the handlers fire on that task's thread.
                    m_EtwSession.Source.Process(); // Blocking
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hands out the live dictionary, not a copy; a caller that enumerates it can hold locker
        /// to keep the handlers' writes out meanwhile.
        /// </summary>
        public Dictionary<string, Counters> GetNetworkPerformanceData()
        {
            return m_Counters;
        }

        public void Dispose()
        {
            // The session is null if the background task has not yet reached its constructor.
            if (this.m_EtwSession != null)
            {
                m_EtwSession.Dispose();
            }
        }

        public class Counters
        {
            public long Received;
            public long Sent;

            public Counters()
            {
                Received = 0;
                Sent = 0;
            }
        }

    }

    /// <summary>
    /// A separate type from NetworkPerformanceReporter.Counters, which has fields and no speed or
    /// calc members.
    /// </summary>
    public class Counters
    {
        public long Received { get; set; }
        public long Sent { get; set; }

        public double calcReceived { get; set; }
        public double calcSent { get; set; }
        public int ReceivedSpeed { get; set; }
        public int SentSpeed { get; set; }

    }

    public class DataObj
    {

        /// <summary>
        /// A serializer such as JavaScriptSerializer builds the object through this constructor and
        /// then fills data and counters through their setters.
        /// </summary>
        public DataObj()
        {

        }

        public DataObj(Dictionary<string, Counters> _data)
        {
            data = _data;
        }

        public Dictionary<string, Counters> data { get; set; }
        public Counters counters { get; set; }
    }
}
