/*
 * Plain data holder for one profile entry: an application path name, four bool switches, a DSCP
 * action, a priority value and a throttle rate.
 */
namespace ALRODEX_Manager
{
   public class ProfileJson
    {
        public string appPathName { get; set; }
        public bool bAuto { get; set; }
        public bool bDSCP { get; set; }
        public bool bPriority { get; set; }
        public bool bSpeed { get; set; }
        public int dscpAction { get; set; }
        public ulong priorityValue8021Action { get; set; }
        public ulong throttleRateActionBitsPerSecond { get; set; }
    }
}
