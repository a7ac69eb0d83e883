using System.Globalization;
using System.Linq;

namespace UC_Dynamic
{
    /// <summary>
    /// The built-in country list, offered when the member service gives none: the English names
    /// of the regions the framework knows, in alphabetical order.
    /// </summary>
    internal static class Country
    {
        internal static readonly string[] _Country = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
            .Select(culture =>
            {
                try
                {
                    return new RegionInfo(culture.Name).EnglishName;
                }
                catch
                {
                    return null;
                }
            })
            .Where(name => !string.IsNullOrEmpty(name))
            .Distinct()
            .OrderBy(name => name)
            .ToArray();
    }
}
