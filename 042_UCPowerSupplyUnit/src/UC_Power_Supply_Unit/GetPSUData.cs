namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Reply to "GetPSUData" from the Power Supply Unit SDK plug-in: the plain array of readings.
    /// </summary>
    class GetPSUData
    {
        public double[] _PSU_Data { get; set; }
    }
}
