/*
 * Three states for hardware monitoring: an unset default, enabled and disabled.
 */
namespace KnobController
{
    enum Enum_HWMonitor_Status
    {
        Default,
        Enable,
        Disable
    }
}
