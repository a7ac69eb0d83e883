namespace UC_Gaming_Gear
{
    /// <summary>One key drawn on the STRIKE 700 page's key map: place, size, name and raw ID.</summary>
    public class KeyItemData
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public string KeyName { get; set; }

        public byte RawId { get; set; }
    }

    /// <summary>A key of the UK key map; the Enter key may be the ISO (two-row) one.</summary>
    public class KeyItemData_UK : KeyItemData
    {
        public bool IsIsoEnter { get; set; }
    }
}
