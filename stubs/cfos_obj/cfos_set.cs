// Stand-in for the traffic-shaping service's client library: the overall download (rx) and upload (tx)
// limits in bytes per second, -1 for none. No service answers here: the limits keep the values last set.
// Compiled into 035_ALRODEXManager.
namespace cfos_obj
{
    public class cfos_set : cfos
    {
        public long rx_limit { get; protected set; } = -1;
        public long tx_limit { get; protected set; } = -1;

        public void refresh()
        {
        }

        public bool c_rx_limit(long lLimit)
        {
            rx_limit = lLimit;
            return true;
        }

        public bool c_tx_limit(long lLimit)
        {
            tx_limit = lLimit;
            return true;
        }
    }
}
