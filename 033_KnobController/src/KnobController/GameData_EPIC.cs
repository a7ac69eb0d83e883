namespace KnobController
{
    /// <summary>
    /// The fields GameDatas reads from an Epic Games launcher manifest (Manifests\*.item).
    /// </summary>
    public class GameData_EPIC
    {
        public string AppName { get; set; }
        public string DisplayName { get; set; }
        public string InstallLocation { get; set; }
        public string LaunchExecutable { get; set; }
        public string MainGameAppName { get; set; }
        public string MainGameCatalogNamespace { get; set; }
        public string MainGameCatalogItemId { get; set; }
    }
}
