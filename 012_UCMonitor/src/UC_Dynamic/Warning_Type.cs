/*
 * Categories of hardware warning: none, voltage, fan or temperature.
 */
namespace UC_Dynamic
{
    public enum Warning_Type
    {
        None,
        Voltage,
        FAN,
        Temperature
    }
}
