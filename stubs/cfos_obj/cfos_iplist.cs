// Stand-in for the traffic-shaping service's client library: the IP block-list files the service loads.
// No service answers here: the list keeps what was last set. Compiled into 035_ALRODEXManager.
using System.Collections.Generic;

namespace cfos_obj
{
    public class cfos_iplist : cfos
    {
        public List<string> sIplists = new List<string>();

        public void clear()
        {
            sIplists.Clear();
        }

        public void set_iplist_ex(List<string> lIplists)
        {
            sIplists = new List<string>(lIplists);
        }
    }
}
