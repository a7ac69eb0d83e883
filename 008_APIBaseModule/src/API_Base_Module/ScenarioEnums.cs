namespace API_Base_Module
{
    // The numbers the module compares its scenario index and its registry values with. Nothing in
    // the code lists these enums; each number is the one the code's own branches and the Base
    // Module UI (058) use for that mode.

    /// <summary>
    /// Scenario indexes (Scenario_Info.Index, the "n_Scenario" keys): 1 is extreme performance,
    /// whose fan is kept under 1_Scenario; 3 is the scenario that takes the power limits of the
    /// Manual key and the menu fan curve when TDP is supported.
    /// </summary>
    internal enum Scenario
    {
        Intelligent_Mode = 1,
        Turbo_Mode = 3
    }

    /// <summary>
    /// Scenario indexes as the OC and keyboard code names them: 1 writes the High_ presets and
    /// 1_Scenario's fan, 3 is the battery scenario (3_Scenario), 4 turns the keyboard light off in
    /// G mode, 5 is the user scenario with its User_ presets.
    /// </summary>
    internal enum NBScenario
    {
        Default = 1,
        Battery = 3,
        Entertainment = 4,
        User = 5
    }

    /// <summary>
    /// Values of User Scenario\Intelligent: 1 is smart auto (the gaming/creator switch), 2 the
    /// ambient silent mode; super battery follows them.
    /// </summary>
    internal enum NB_IM
    {
        GamingCreatorMode = 1,
        Silent = 2,
        Super_Battery = 3
    }

    /// <summary>
    /// The scenario whose fan the cooler-boost key records: scenario 1 (1_Scenario).
    /// </summary>
    internal enum NB_IMS
    {
        Silent = 1
    }

    /// <summary>
    /// Creator mode (Online_CreatorDataV2.Mode): 1 user priority list, 2 ready (every listed
    /// app), 3 AI, as the Creator Mode page selects its tabs.
    /// </summary>
    internal enum eMethod_Index
    {
        User = 1,
        GetReady = 2,
        AI = 3
    }
}
