/*
 * Plain pair of an integer ID and an Index, with no change notification.
 */
namespace UC_Monitor
{
    public class Fan_IDIndex
    {
        public int ID { get; set; }
        public int Index { get; set; }
    }
}
