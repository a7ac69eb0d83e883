// Stand-in for the host SDK's EX_TerminalClient: sends one request to the suite's terminal server
// (017_PELRAVELTerminalServer, which answers through EX_TerminalServer.Start(handler)) over a
// loopback TCP connection and returns its text reply.
// The exchange, one connection per request: the client writes Type then Content, the server
// writes the reply, each as a BinaryWriter string (UTF-8, length-prefixed). The port is the
// environment variable CS_COMMONAPI_TERMINAL_PORT, else DefaultPort.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace CS_CommonAPI
{
    public static class EX_TerminalClient
    {
        internal const int DefaultPort = 47524;

        internal static int Port
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("CS_COMMONAPI_TERMINAL_PORT"), out port) ? port : DefaultPort;
            }
        }

        /// <summary>The terminal server's reply to Request; "" when no server answers.</summary>
        public static string SendContent(RequestData_Terminal Request)
        {
            if (Request == null)
                return "";
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, Port);
                    using (NetworkStream stream = client.GetStream())
                    {
                        var writer = new BinaryWriter(stream, Encoding.UTF8);
                        writer.Write(Request.Type ?? "");
                        writer.Write(Request.Content ?? "");
                        writer.Flush();
                        return new BinaryReader(stream, Encoding.UTF8).ReadString() ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"EX_TerminalClient: {Request.Type}: {ex.Message}");
                return "";
            }
        }
    }
}
