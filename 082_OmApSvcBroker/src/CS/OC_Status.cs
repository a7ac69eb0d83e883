namespace OmApSvcBroker.CS
{
    /// <summary>
    /// What the machine can overclock, as the broker adds it up from the scenario presets: 1 for the
    /// CPU, 2 for the GPU, 3 for both.
    /// </summary>
    public enum OC_Status
    {
        NotSupport = 0,
        CPU = 1,
        GPU = 2,
        CPU_GPU = 3
    }
}
