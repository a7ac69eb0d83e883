using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using UC_System_Restore;
using Xunit;

namespace Suite.Tests
{
    // PluginClass, DataCenter and the pages (list, create, progress, restore, delete, success) need
    // WPF, which Mono lacks, and the restore points are the back-end service's (Windows); they are
    // read through. What runs here is the scan reply the page reads into its restore points.
    public class UCSystemRestore_Tests
    {
        [Fact]
        public void Scan_reply_gives_the_restore_points_with_their_sequence_numbers()
        {
            string reply = "[{\"Date\":\"2024/03/07\",\"Time\":\"10:15:00\",\"Description\":\"Before driver\",\"EventType\":100,"
                + "\"RestorePointType\":10,\"SequenceNumber\":42}]";

            List<CRestorePoint> points;
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(reply)))
            {
                points = (List<CRestorePoint>)new DataContractJsonSerializer(typeof(List<CRestorePoint>)).ReadObject(stream);
            }

            CRestorePoint point = Assert.Single(points);
            Assert.Equal("2024/03/07", point.Date);
            Assert.Equal("Before driver", point.Description);
            Assert.Equal(10, point.RestorePointType);
            Assert.Equal(42, point.SequenceNumber);
        }
    }
}
