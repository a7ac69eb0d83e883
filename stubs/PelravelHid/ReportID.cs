// Stand-in for the vendor HID library's report IDs (PelravelHid.ReportID): the ID byte that opens
// an input or output report. Only the ID its callers use is declared.
namespace PelravelHid
{
    public enum ReportID : byte
    {
        ID_01 = 0x01
    }
}
