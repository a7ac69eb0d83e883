/*
 * Serializable named group of icons, identified by ID, that holds its Liberator_Icon entries in
 * Icons.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UC_Liberator
{
    public class Liberator_IconFolder
    {
        [DataMember(Name = "ID")]
        public Guid ID { get; set; }

        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "Icons")]
        public List<Liberator_Icon> Icons { get; set; }
    }
}
