/*
 * Plain holder for one restore point: date, time and description as text; event, type and sequence
 * number as integers.
 */
namespace UC_System_Restore
{
    public class CRestorePoint
    {
        public string Date { get; set; }
        public string Time { get; set; }
        public string Description { get; set; }
        public int EventType { get; set; }
        public int RestorePointType { get; set; }
        public int SequenceNumber { get; set; }
    }
}
