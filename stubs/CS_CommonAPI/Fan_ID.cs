// Stand-in for the host SDK's Fan_ID: the fan codes of the board's fan engine (Struct_CC_Engine.CurFanID).
// Callers sort fans by the name's parts (CPU, PUMP, SYS, EXT, W_FLOW, Chipset, MOS, JAF) and
// strip "m_" and '_' for logging names; IDs without a name are skipped. Numbers as the monitor
// plug-in's copy of the codes (012) and the fan pages (4..11 SYS fans, 13 chipset, 14 MOS); EXT
// and the AIO pump have no known number and follow in order.
namespace CS_CommonAPI
{
    public enum Fan_ID
    {
        m_CPU1 = 0x01,
        m_PUMP = 0x02,
        m_PUMP_2 = 0x03,
        m_SYS1 = 0x04,
        m_SYS2 = 0x05,
        m_SYS3 = 0x06,
        m_SYS4 = 0x07,
        m_SYS5 = 0x08,
        m_SYS6 = 0x09,
        m_SYS7 = 0x0A,
        m_SYS8 = 0x0B,
        m_W_FLOW = 0x0C,
        m_Chipset = 0x0D,
        m_MOS = 0x0E,
        m_JAF1 = 0x0F,
        m_JAF2 = 0x10,
        m_EXT1 = 0x11,
        AIO_PUMP = 0x12
    }
}
