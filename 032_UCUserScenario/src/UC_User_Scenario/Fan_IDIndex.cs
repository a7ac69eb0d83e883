/*
 * Holds a mutable pair of integers, ID and Index, both defaulting to zero.
 */
using System;

namespace UC_User_Scenario
{
    public class Fan_IDIndex
    {
        public int ID { get; set; }
        public int Index { get; set; }
    }
}
