// Stand-in for the traffic-shaping service's client library: per-program priorities, speed limits and
// blocks. No service answers here: the settings keep what was last set (the service's own priority
// table, dSettingPriority, stays empty). Compiled into 035_ALRODEXManager.
using System.Collections.Generic;

namespace cfos_obj
{
    public class cfos_setting : cfos
    {
        /// <summary>
        /// The priority of one program: iLevel 0..4 within a type; index, iTx and iRx (bytes sent and
        /// received) are kept by the caller.
        /// </summary>
        public class priority
        {
            public string sName;
            public string sType;
            public int iLevel;
            public string sDesc;
            public int index;
            public long iTx;
            public long iRx;

            public priority(string _sName, string _sType, int _iLevel, string _sDesc)
            {
                sName = _sName;
                sType = _sType;
                iLevel = _iLevel;
                sDesc = _sDesc;
            }
        }

        /// <summary>
        /// Transmit and receive limits of one program, -1 for none.
        /// </summary>
        public class limit
        {
            public long iTx;
            public long iRx;

            public limit(long _iTx, long _iRx)
            {
                iTx = _iTx;
                iRx = _iRx;
            }
        }

        public Dictionary<string, priority> dUserPriority = new Dictionary<string, priority>();
        public Dictionary<string, priority> dSettingPriority = new Dictionary<string, priority>();

        private Dictionary<string, limit> dClassFilterLimit = new Dictionary<string, limit>();
        private HashSet<string> hBlockFilter = new HashSet<string>();

        public priority c_get_priority_info(string sName)
        {
            if (dUserPriority.ContainsKey(sName))
            {
                return dUserPriority[sName];
            }
            if (dSettingPriority.ContainsKey(sName))
            {
                return dSettingPriority[sName];
            }
            return null;
        }

        public void c_add_priority(string sType, int iLevel, string sName, string sDesc)
        {
            dUserPriority[sName] = new priority(sName, sType, iLevel, sDesc);
        }

        public void c_remove_priority(string sName)
        {
            dUserPriority.Remove(sName);
        }

        /// <summary>
        /// The limits of a program in thousands of bytes per second (as the page shows them), or null
        /// when it has none.
        /// </summary>
        public limit c_get_class_filter_info(string sName)
        {
            if (!dClassFilterLimit.ContainsKey(sName))
            {
                return null;
            }
            limit l = dClassFilterLimit[sName];
            return new limit(l.iTx < 0 ? -1 : l.iTx / 1000, l.iRx < 0 ? -1 : l.iRx / 1000);
        }

        /// <summary>
        /// Sets one direction's limit (bytes per second) of a program.
        /// </summary>
        public void c_add_class_filter_limit(string sDirection, string sType, string sName, long lLimit)
        {
            if (!dClassFilterLimit.ContainsKey(sName))
            {
                dClassFilterLimit[sName] = new limit(-1, -1);
            }
            if (sDirection == cTX)
            {
                dClassFilterLimit[sName].iTx = lLimit;
            }
            else
            {
                dClassFilterLimit[sName].iRx = lLimit;
            }
        }

        public void c_remove_class_filter_limit(string sDirection, string sType, string sName)
        {
            if (dClassFilterLimit.ContainsKey(sName))
            {
                c_add_class_filter_limit(sDirection, sType, sName, -1);
                if (dClassFilterLimit[sName].iTx == -1 && dClassFilterLimit[sName].iRx == -1)
                {
                    dClassFilterLimit.Remove(sName);
                }
            }
        }

        public bool c_get_block_filter_limit(string sType, string sName)
        {
            return hBlockFilter.Contains(sType + ":" + sName);
        }

        public void c_add_block_filter_limit(string sType, string sName)
        {
            hBlockFilter.Add(sType + ":" + sName);
        }

        public void c_remove_block_filter_limit(string sType, string sName)
        {
            hBlockFilter.Remove(sType + ":" + sName);
        }
    }
}
