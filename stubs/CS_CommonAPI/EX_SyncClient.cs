// Stand-in for the host SDK's EX_SyncClient: pushes an event (a command and its data) from the
// central server or an SDK plug-in to the UI plug-in DestID (9999: all) through EX_SyncServer.
// No host UI is connected to receive it here, so the event is logged and dropped.
namespace CS_CommonAPI
{
    public static class EX_SyncClient
    {
        public static void SendToUI(int SourceID, int DestID, byte[] Command, byte[] Data)
        {
            C_Log.Print($"EX_SyncClient: {SourceID} to UI {DestID}: {(Command == null ? 0 : Command.Length)}+{(Data == null ? 0 : Data.Length)} bytes, no UI connected.");
        }
    }
}
