// Stand-in for the host SDK's request record: one command carried from a client to the server.
namespace CS_CommonAPI
{
    public class Struct_RequestData
    {
        /// <summary>Number of the request, counted per client process.</summary>
        public int ID;
        public int SourceID;
        public int DestID;
        public byte[] Data = new byte[0];
    }
}
