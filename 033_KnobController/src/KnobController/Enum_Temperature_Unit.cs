/*
 * Temperature display unit, stored as 0 for Celsius and 1 for Fahrenheit.
 */
namespace KnobController
{
    enum Enum_Temperature_Unit
    {
        Celsius = 0,
        Fahrenheit = 1,
    }
}
