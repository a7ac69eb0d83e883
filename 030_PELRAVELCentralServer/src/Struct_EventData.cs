/*
 * Plain mutable record of one event: a long tick count plus action and target strings.
 */
using System;

namespace PELRAVEL.CentralServer
{
    public class Struct_EventData
    {
        #region "Property"
        public long Ticks { get; set; }
        public string Action { get; set; }
        public string Target { get; set; }
        #endregion
        /// <summary>
        /// Leaves Ticks at zero and Action and Target null until assigned.
        /// </summary>
        public Struct_EventData()
        {

        }
    }
}
