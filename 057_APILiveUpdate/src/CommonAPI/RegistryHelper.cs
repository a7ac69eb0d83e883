using System;
using Microsoft.Win32;

namespace CommonAPI
{
    /// <summary>
    /// Windows Installer facts kept in the registry.
    /// </summary>
    public static class RegistryHelper
    {
        private const string UpgradeCodesKey = @"SOFTWARE\Classes\Installer\UpgradeCodes";

        /// <summary>
        /// The upgrade code of an installed MSI product, null when the product has none. The
        /// installer keeps both codes "packed" (see Pack) under HKLM\SOFTWARE\Classes\Installer\UpgradeCodes.
        /// </summary>
        public static Guid? GetUpgradeCode(Guid productCode)
        {
            string packedProductCode = Pack(productCode);
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey upgradeCodes = baseKey.OpenSubKey(UpgradeCodesKey))
            {
                if (upgradeCodes == null)
                    return null;
                foreach (string packedUpgradeCode in upgradeCodes.GetSubKeyNames())
                {
                    using (RegistryKey products = upgradeCodes.OpenSubKey(packedUpgradeCode))
                    {
                        if (products != null && Array.Exists(products.GetValueNames(), name => name.Equals(packedProductCode, StringComparison.OrdinalIgnoreCase)))
                            return Unpack(packedUpgradeCode);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The installer's packed form of a GUID: the first three groups reversed, then each byte of
        /// the last two groups with its two hex digits swapped, e.g.
        /// {12345678-9ABC-DEF0-1234-56789ABCDEF0} gives 87654321CBA90FED21436587A9CBED0F.
        /// </summary>
        internal static string Pack(Guid guid)
        {
            string hex = guid.ToString("N").ToUpperInvariant();
            char[] packed = new char[32];
            Reverse(hex, packed, 0, 8);
            Reverse(hex, packed, 8, 4);
            Reverse(hex, packed, 12, 4);
            for (int i = 16; i < 32; i += 2)
            {
                packed[i] = hex[i + 1];
                packed[i + 1] = hex[i];
            }
            return new string(packed);
        }

        /// <summary>
        /// Packing is its own inverse; a name that is not 32 hex digits gives null.
        /// </summary>
        internal static Guid? Unpack(string packed)
        {
            if (packed == null || packed.Length != 32 || !Guid.TryParseExact(packed, "N", out Guid asIs))
                return null;
            return Guid.ParseExact(Pack(asIs), "N");
        }

        private static void Reverse(string source, char[] target, int start, int length)
        {
            for (int i = 0; i < length; i++)
                target[start + i] = source[start + length - 1 - i];
        }
    }
}
