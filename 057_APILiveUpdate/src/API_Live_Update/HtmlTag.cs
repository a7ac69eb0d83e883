/*
 * Holds one parsed HTML tag: its name, attributes, trailing slash flag and inner text.
 * HasAttribute needs Attributes to be set.
 */
using System.Collections.Generic;

namespace API_Live_Update
{
    public class HtmlTag
    {
        public string Name { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
        public bool TrailingSlash { get; set; }
        public bool HasAttribute(string name)
        {
            return Attributes.ContainsKey(name);
        }
        public string InnerText { get; set; }
    }
}
