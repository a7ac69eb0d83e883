namespace UC_OLED_Care
{
    /// <summary>
    /// One entry of the device selector: a support-list model found among the connected monitors.
    /// </summary>
    public class TempModel
    {
        public string ModelName { get; set; }
        public string Platform { get; set; }
    }
}
