// Part of the stand-in for the host SDK's transport: the loopback endpoint that C_Client and
// C_Server share, and its framing. The port is a setting: the environment variable
// CS_COMMONAPI_PORT, else DefaultPort.
using System;
using System.IO;

namespace CS_CommonAPI
{
    internal static class C_Channel
    {
        internal const int DefaultPort = 47523;

        internal static int Port
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("CS_COMMONAPI_PORT"), out port) ? port : DefaultPort;
            }
        }

        /// <summary>A request: ID, SourceID, DestID, data length, data.</summary>
        internal static void WriteRequest(Stream stream, Struct_RequestData Request)
        {
            var writer = new BinaryWriter(stream);
            writer.Write(Request.ID);
            writer.Write(Request.SourceID);
            writer.Write(Request.DestID);
            writer.Write(Request.Data.Length);
            writer.Write(Request.Data);
            writer.Flush();
        }

        internal static Struct_RequestData ReadRequest(Stream stream)
        {
            var reader = new BinaryReader(stream);
            var request = new Struct_RequestData { ID = reader.ReadInt32(), SourceID = reader.ReadInt32(), DestID = reader.ReadInt32() };
            request.Data = ReadBytes(reader);
            return request;
        }

        /// <summary>A reply: data length, data.</summary>
        internal static void WriteReply(Stream stream, byte[] Reply)
        {
            var writer = new BinaryWriter(stream);
            writer.Write(Reply.Length);
            writer.Write(Reply);
            writer.Flush();
        }

        internal static byte[] ReadReply(Stream stream)
        {
            return ReadBytes(new BinaryReader(stream));
        }

        private static byte[] ReadBytes(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            byte[] data = reader.ReadBytes(length);
            if (data.Length != length)
                throw new EndOfStreamException();
            return data;
        }
    }
}
