// Stand-in for the host SDK's command server: takes requests from C_Client over the loopback
// channel (C_Channel) and answers each with what the handler returns.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CS_CommonAPI
{
    public static class C_Server
    {
        private static TcpListener _Listener;
        private static DataResponse _Handler;

        public static void Start(DataResponse Handler)
        {
            Stop();
            _Handler = Handler;
            var listener = new TcpListener(IPAddress.Loopback, C_Channel.Port);
            listener.Start();
            _Listener = listener;
            new Thread(() => Accept(listener)) { IsBackground = true, Name = "C_Server" }.Start();
        }

        public static void Stop()
        {
            _Listener?.Stop();
            _Listener = null;
        }

        private static void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    Struct_RequestData request = C_Channel.ReadRequest(stream);
                    byte[] reply = null;
                    try
                    {
                        reply = _Handler(request);
                    }
                    catch (Exception ex)
                    {
                        C_Log.Print($"C_Server: request {request.SourceID} to {request.DestID} failed: {ex.Message}");
                    }
                    C_Channel.WriteReply(stream, reply ?? new byte[0]);
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("C_Server: " + ex.Message);
            }
        }
    }
}
