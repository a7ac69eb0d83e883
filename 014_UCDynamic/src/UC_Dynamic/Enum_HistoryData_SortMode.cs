/*
 * Sort modes for history data, by date or by item.
 */
namespace UC_Dynamic
{
    public enum Enum_HistoryData_SortMode
    {
        ByDate,
        ByItem,
    }
}
