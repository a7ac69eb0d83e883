using System.Collections.Generic;

namespace UC_Utility
{
    /// <summary>
    /// The usage-scenario definition (Define_Category_V1.dat, JSON) that EX_Category.ParseCategoryData
    /// reads: per platform group, its categories and the components each one offers.
    /// </summary>
    internal class CategoryDataV1
    {
        public List<PlatformData> List_PlatformData { get; set; } = new List<PlatformData>();

        internal class PlatformData
        {
            /// <summary>A platform group, matched against the names in PlatformInfo.CategoryType.</summary>
            public string Group { get; set; }
            public List<CategoryData> List_CategoryData { get; set; } = new List<CategoryData>();

            internal class CategoryData
            {
                public string Name { get; set; }
                /// <summary>Text key (T_Utility_Category_ + Display) and image key (PNG_img_features_ + Display).</summary>
                public string Display { get; set; }
                public List<string> List_Component { get; set; } = new List<string>();
            }
        }
    }
}
