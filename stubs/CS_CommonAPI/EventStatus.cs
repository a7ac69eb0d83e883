// Stand-in for the host SDK's EventStatus: the central server's current progress event (two
// numeric IDs and rows of text), sent to UI clients as JSON.
namespace CS_CommonAPI
{
    public class EventStatus
    {
        public int ID_1;
        public int ID_2;
        public string[][] Content;
    }
}
