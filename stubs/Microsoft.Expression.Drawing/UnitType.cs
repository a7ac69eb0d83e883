// Stand-in for the Blend SDK's Microsoft.Expression.Media.UnitType: how Arc.ArcThickness is read.
namespace Microsoft.Expression.Media
{
    public enum UnitType
    {
        Pixel,
        Percent
    }
}
