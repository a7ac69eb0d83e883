/*
 * Carries one package's processing state as plain settable properties, so a new instance starts
 * with empty strings, status None, and zero rate and time.
 */
namespace PELRAVEL.TerminalServer
{
    public class API_ProcessData
    {
        public int _Index { get; set; } = 0;
        /// <summary>
        /// Starts as an empty string rather than null, as does _DependentCRC.
        /// </summary>
        public string _DependentFile { get; set; } = "";
        public string _DependentCRC { get; set; } = "";

        public string Component { get; set; } = "";
        public Enum_ProgressStatus ProgressStatus { get; set; } = Enum_ProgressStatus.None;
        public int ProgressRate { get; set; } = 0; // Current Package progress rate
        public double ProcessTime { get; set; } = 0; // Package process time
        public bool IsChanged { get; set; } = false; // status Changed
    }
}
