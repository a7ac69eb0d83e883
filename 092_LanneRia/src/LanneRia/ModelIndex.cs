namespace LanneRia
{
    /// <summary>
    /// Monitor models the touch panel's OSD commands treat apart, by the model index the monitor
    /// reports. The knob controller (033) applies the same rules on 63, 100, 128, 133 and 134, the
    /// model index table names 0x3F PS341WU. The other models' indexes are not in the repo: they are
    /// numbered above 255, which no monitor reports, so no monitor is taken for them.
    /// </summary>
    internal enum ModelIndex
    {
        M271UPV = 63,
        PS341WU = 0x3F,
        AGP242UPZ = 100,
        AG273QCX = 128,
        AG245FD = 133,
        AG246FD = 134,
        AG274QX1 = 0x100,
        AG275QX = 0x101,
        AG275QXA = 0x102,
        AG32CQ = 0x103,
        AG324CQ = 0x104,
        AGOP2UP2 = 0x105,
    }
}
