using System;

namespace cfos_obj
{
    /// <summary>
    /// The overall download (rx) and upload (tx) limits in bytes per second, -1 for none. "spd?set"
    /// reads them and "spd?set rx_limit N -save" sets one; the reply holds "rx_limit = N" and
    /// "tx_limit = N" lines. A limit the reply does not hold keeps its value.
    /// </summary>
    public class cfos_set : cfos
    {
        public cfos_set() : base()
        {
            rx_limit = -1;
            tx_limit = -1;

            refresh();
        }

        public long rx_limit { get; protected set; }
        public long tx_limit { get; protected set; }

        public void refresh()
        {
            cfos_webserver("spd?set");
            CheckResponse();
        }

        /// <summary>
        /// True when the service answered.
        /// </summary>
        public bool c_rx_limit(long lLimit)
        {
            cfos_webserver("spd?set rx_limit " + lLimit + " -save");
            CheckResponse();
            return sResponseData != "";
        }

        public bool c_tx_limit(long lLimit)
        {
            cfos_webserver("spd?set tx_limit " + lLimit + " -save");
            CheckResponse();
            return sResponseData != "";
        }

        protected void CheckResponse()
        {
            foreach (string sLine in sResponseData.Split('\n'))
            {
                long lValue;
                if (!long.TryParse(ValueOf(sLine), out lValue))
                {
                    continue;
                }
                if (sLine.IndexOf("rx_limit ", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    rx_limit = lValue;
                }
                else if (sLine.IndexOf("tx_limit ", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    tx_limit = lValue;
                }
            }
        }
    }
}
