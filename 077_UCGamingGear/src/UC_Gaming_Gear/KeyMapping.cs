using System.Linq;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// The STRIKE 700's US (ANSI) key table: the UK table without the ISO key beside left Shift
    /// (raw ID 0x0A), and "\|" where the UK layout has "~#". 68 keys, in the UK table's order.
    /// </summary>
    public static class KeyMapping
    {
        public const int TotalKeys = 68;

        private const byte IsoKeyRawId = 0x0A;

        private static readonly int IsoIndex = System.Array.IndexOf(KeyMapping_UK.RawIds, IsoKeyRawId);

        public static readonly byte[] RawIds = Without(KeyMapping_UK.RawIds);

        public static readonly string[] KeyNames = Without(KeyMapping_UK.KeyNames).Select(n => n == "~#" ? "\\|" : n).ToArray();

        public static readonly double[] KeyXPositions = Without(KeyMapping_UK.KeyXPositions);

        public static readonly double[] KeyYPositions = Without(KeyMapping_UK.KeyYPositions);

        public static readonly double[] KeyWidths = Without(KeyMapping_UK.KeyWidths);

        public static readonly double[] KeyHeights = Without(KeyMapping_UK.KeyHeights);

        private static T[] Without<T>(T[] uk)
        {
            return uk.Where((_, i) => i != IsoIndex).ToArray();
        }
    }

    /// <summary>A key offered in the combo-key and DKS lists.</summary>
    public class ComboKeyItem
    {
        public string KeyName { get; set; }

        public byte RawId { get; set; }
    }

    /// <summary>
    /// The keys a combo key or DKS step can send (US layout): the snap-key list, whose raw tags
    /// are the keys' raw IDs.
    /// </summary>
    public static class ComboKeyMapping
    {
        public static readonly string[] KeyNames = RalleRix.SnapKeyMapping.KeyNames;

        public static readonly byte[] RawIds = RalleRix.SnapKeyMapping.RawTags.Select(t => System.Convert.ToByte(t, 16)).ToArray();
    }

    /// <summary>The same for the UK layout, from the UK snap-key list.</summary>
    public static class ComboKeyMapping_UK
    {
        public static readonly string[] KeyNames = SnapKeyMapping_UK.KeyNames;

        public static readonly byte[] RawIds = SnapKeyMapping_UK.RawTags.Select(t => System.Convert.ToByte(t, 16)).ToArray();
    }
}
