// Stand-in for the host SDK's EX_TerminalServer: the terminal server's end of EX_TerminalClient.
// Listens on the loopback port the client uses (EX_TerminalClient.Port); per connection it reads
// one request (Type, then Content, BinaryWriter strings), passes it to the handler and writes the
// handler's reply back as one BinaryWriter string. Requests are answered one at a time, in the
// order they connect.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CS_CommonAPI
{
    public static class EX_TerminalServer
    {
        /// <summary>Starts serving requests on a background thread and returns at once.</summary>
        public static void Start(Func<RequestData_Terminal, string> Handler)
        {
            var listener = new TcpListener(IPAddress.Loopback, EX_TerminalClient.Port);
            listener.Start();
            C_Log.Print($"EX_TerminalServer: listening on port {EX_TerminalClient.Port}.");
            new Thread(() => Serve(listener, Handler)) { IsBackground = true, Name = "EX_TerminalServer" }.Start();
        }

        private static void Serve(TcpListener Listener, Func<RequestData_Terminal, string> Handler)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = Listener.AcceptTcpClient();
                }
                catch (Exception ex)
                {
                    C_Log.Print($"EX_TerminalServer: stopped: {ex.Message}");
                    return;
                }
                Answer(client, Handler);
            }
        }

        private static void Answer(TcpClient Client, Func<RequestData_Terminal, string> Handler)
        {
            using (Client)
            {
                try
                {
                    NetworkStream stream = Client.GetStream();
                    var reader = new BinaryReader(stream, Encoding.UTF8);
                    var request = new RequestData_Terminal { Type = reader.ReadString(), Content = reader.ReadString() };
                    var writer = new BinaryWriter(stream, Encoding.UTF8);
                    writer.Write(Handler(request) ?? "");
                    writer.Flush();
                }
                catch (Exception ex)
                {
                    C_Log.Print($"EX_TerminalServer: {ex.Message}");
                }
            }
        }
    }
}
