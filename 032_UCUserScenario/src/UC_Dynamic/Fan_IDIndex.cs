/*
 * Pairs an integer ID with an integer Index in a plain settable holder.
 */
using CS_CommonAPI;
using System;

#pragma warning disable CA1861, IDE1006 // Avoid constant arrays as arguments, Naming Styles
namespace UC_Dynamic
{
    /// <summary>
    /// Both properties start at zero, and nothing validates them or links them to each other.
    /// </summary>
    public class Fan_IDIndex { public int ID { get; set; } public int Index { get; set; } }
}
#pragma warning restore CA1861, IDE1006 // Avoid constant arrays as arguments, Naming Styles
