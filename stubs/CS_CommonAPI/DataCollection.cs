// Stand-in for the host SDK's usage-data record; the vendor's collection service is not reached
// from here, so the record goes to the log.
namespace CS_CommonAPI
{
    public static class DataCollection
    {
        public static void DataCollectionSave(string Code, string Value)
        {
            C_Log.Print($"DataCollection: {Code} {Value}");
        }
    }
}
