/*
 * Lists a type's public static fields, including public static fields inherited from base types,
 * either as their values converted to strings or as their names. GetAllValues skips fields whose
 * value is null or converts to an empty string. Both results are lazy queries, so the fields are
 * read only when the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NB_Support
{
    public static class TypeExtensions
    {
        public static IEnumerable<string> GetAllValues(this System.Type type)
        {
            return

                from field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                let value = field.GetValue(null)?.ToString() ?? ""
                where !string.IsNullOrEmpty(value)
                select value;
        }

        public static IEnumerable<string> GetAllMember(this System.Type type)
        {
            return

                from field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                let value = field.Name
                where !string.IsNullOrEmpty(value)
                select value;
        }
    }
}
