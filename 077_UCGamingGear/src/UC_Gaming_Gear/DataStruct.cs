/*
 * Declares an empty public class with no fields or methods.
 */
namespace UC_Gaming_Gear
{
    public class DataStruct
    {
    }
}
