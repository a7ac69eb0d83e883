// Stand-in for the host SDK's command client: sends a command to a component (an SDK plug-in's
// ID, or 9999 for the central server itself) through the server over the loopback channel and
// returns its reply; an empty reply when no server answers.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CS_CommonAPI
{
    public static class C_Client
    {
        /// <summary>The server's own ID.</summary>
        private const int ServerID = 9999;

        /// <summary>Header of the user-action report that the server records.</summary>
        private static readonly byte[] CMD_ActionData = { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x08, 0x01 };

        private static int _RequestCount;

        public static byte[] SendData(int DestID, byte[] Data)
        {
            return SendData(0, DestID, Data);
        }

        public static byte[] SendData(int SourceID, int DestID, byte[] Data)
        {
            var request = new Struct_RequestData
            {
                ID = Interlocked.Increment(ref _RequestCount),
                SourceID = SourceID,
                DestID = DestID,
                Data = Data ?? new byte[0]
            };
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, C_Channel.Port);
                    using (NetworkStream stream = client.GetStream())
                    {
                        C_Channel.WriteRequest(stream, request);
                        return C_Channel.ReadReply(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"C_Client: {SourceID} to {DestID}: {ex.Message}");
                return new byte[0];
            }
        }

        /// <summary>Reports a user action (its name) to the server.</summary>
        public static byte[] SendActionData(string ActionData)
        {
            byte[] text = Encoding.UTF8.GetBytes(ActionData ?? "");
            byte[] command = new byte[CMD_ActionData.Length + text.Length];
            Array.Copy(CMD_ActionData, command, CMD_ActionData.Length);
            Array.Copy(text, 0, command, CMD_ActionData.Length, text.Length);
            return SendData(ServerID, command);
        }

        /// <summary>
        /// Commands for the vendor's system service outside the suite, which is not in this repo:
        /// nothing receives them here, so the reply is empty.
        /// </summary>
        public static byte[] SendOutData(int DestID, byte[] Data)
        {
            C_Log.Print($"C_Client: no outside service for {DestID}.");
            return new byte[0];
        }

        /// <summary>Times one empty round trip to the server and logs it.</summary>
        public static void DetectTransferSpeed()
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            SendData(ServerID, new byte[0]);
            C_Log.Print($"C_Client: round trip {watch.ElapsedMilliseconds} ms.");
        }
    }
}
