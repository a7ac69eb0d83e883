namespace KnobController
{
    /// <summary>
    /// One installed game found by GameDatas (store, registry key, names, paths, launch link and
    /// the icon made for the knob's screen), in the fields the Gaming Gear page's KC013 view reads.
    /// </summary>
    public class GameData_Common
    {
        public int Bit { get; set; }
        public string KeyPath { get; set; }
        public string DisplayIcon { get; set; }
        public string DisplayName { get; set; }
        public string Execution { get; set; }
        public string InstallLocation { get; set; }
        public string Publisher { get; set; }
        public string CompareData { get; set; }
        public string DisplayIcon_KnobController { get; set; }
    }
}
