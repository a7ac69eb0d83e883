/*
 * Provides a fixed list of two sample driver entries for building or previewing UI without live
 * data. The nested SampleDriverInfo holds only strings and flags: versions and sizes are display
 * text, not parsed values.
 */
using System.Collections.Generic;

namespace UC_Live_Update
{
    // Sample data for 3rd party UI development
    public class SampleDriverViewModel
    {
        public List<SampleDriverInfo> DrvLst_1st_Chip { get; set; }

        public SampleDriverViewModel()
        {
            // The first entry has a newer server version and allows rollback. The second shows the
            // same installed and displayed version with both flags false, so together they cover
            // both states.
            DrvLst_1st_Chip = new List<SampleDriverInfo>
            {
                new SampleDriverInfo
                {
                    IsSelected = true,
                    Category = "顯示卡驅動程式",
                    Name = "NVIDIA GeForce RTX 4090 Driver",
                    InstalledVersion = "525.14",
                    DisplayVersion = "531.79",
                    Size = "8122 MB",
                    ServerHasNewerVersion = true,
                    CanRollbackDriver = true,
                    Description = "這是最新的遊戲就緒驅動程式。"
                },
                new SampleDriverInfo
                {
                    IsSelected = false,
                    Category = "音效卡驅動程式",
                    Name = "Realtek High Definition Audio",
                    InstalledVersion = "6.0.9235.1",
                    DisplayVersion = "6.0.9235.1",
                    Size = "1500 MB",
                    ServerHasNewerVersion = false,
                    CanRollbackDriver = false,
                    Description = "標準高傳真音效驅動程式。"
                },
            };
        }

        public class SampleDriverInfo
        {
            public bool IsSelected { get; set; }

            public string Category { get; set; }

            public string Name { get; set; }

            public string InstalledVersion { get; set; }

            public string DisplayVersion { get; set; }

            public string Size { get; set; }

            /// <summary>
            /// This flag is set on its own. Nothing here compares InstalledVersion with
            /// DisplayVersion to derive it.
            /// </summary>
            public bool ServerHasNewerVersion { get; set; }

            public bool CanRollbackDriver { get; set; }

            public string Description { get; set; }
        }
    }
}
