// Stand-in for the traffic-shaping service's client library: the status of each network connection the
// service shapes. No service answers here, so the list stays empty. Compiled into 035_ALRODEXManager.
using System.Collections.Generic;

namespace cfos_obj
{
    public class cfos_stat_infos : cfos
    {
        public List<stat_info> stat_infos = new List<stat_info>();

        public void refresh()
        {
            stat_infos.Clear();
        }
    }
}
