// Stand-in for the vendor main program's performance-shift class (Shift, its namespace left out), which sets the
// firmware's shift mode. No firmware is reached through it: it keeps the mode it is given and the
// resume flags, and starts nothing.
public class Shift
{
    /// <summary>The shift modes, numbered as the scenarios' "Performance" values (callers cast
    /// those numbers; none is named).</summary>
    public enum ShiftType
    {
    }

    public bool m_bIsResuming;

    public bool IsS3;

    /// <summary>The mode last set; the stand-in passes it to no firmware.</summary>
    public ShiftType CurrentShiftType { get; set; }

    /// <summary>Reads the firmware's mode at start or resume; the stand-in reads none.</summary>
    public void InitiateShiftMode(bool isResume)
    {
    }
}
