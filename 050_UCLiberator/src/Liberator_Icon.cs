/*
 * Serializable record for one icon: its ID, the ID of the icon folder it belongs to, its file path
 * and its list of tags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Controls;

namespace UC_Liberator
{
    public class Liberator_Icon
    {
        [DataMember(Name = "ID")]
        public Guid ID { get; set; }

        [DataMember(Name = "FolderID")]
        public Guid FolderID { get; set; }

        [DataMember(Name = "Path")]
        public string path { get; set; }

        [DataMember(Name = "tag")]
        public List<string> tag { get; set; }
    }

}
