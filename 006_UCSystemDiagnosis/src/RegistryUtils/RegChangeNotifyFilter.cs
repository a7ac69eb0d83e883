/*
 * Bit flags naming kinds of registry change, combinable with bitwise OR.
 */
using System;

namespace RegistryUtils
{
    [Flags()]
    public enum RegChangeNotifyFilter
    {
        Key=0x1,
        Attribute=0x2,
        /// <summary>
        /// Each member is a distinct bit, so Key | Value equals 5.
        /// </summary>
        Value=4,
        Security=8
    }
}
