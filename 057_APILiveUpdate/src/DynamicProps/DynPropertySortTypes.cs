/*
 * Sort choices for dynamic properties, numbered 0 to 2.
 */
namespace DynamicProps
{
    public enum DynPropertySortTypes
    {
        Default = 0,
        Natural,
        UsePropertySortAttributes
    }
}
