using System;
using System.Collections.Generic;

namespace cfos_obj
{
    /// <summary>
    /// Per-program priorities, speed limits and blocks, as the service keeps them. "spd?setting"
    /// reads them all, and each change ("spd?setting add_prio ... -save" and the like) answers with
    /// the whole table again, one "name = value" line an entry:
    ///   prio NAME = TYPE LEVEL DESC          the service's own priority of a program
    ///   user_prio NAME = TYPE LEVEL DESC     a priority the user set
    ///   limit DIRECTION TYPE NAME = LIMIT    a limit in bytes per second (tx or rx)
    ///   block TYPE NAME = 1                  a blocked program
    /// Without a reply the tables stay as they were.
    /// </summary>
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

        public cfos_setting() : base()
        {
            refresh();
        }

        public void refresh()
        {
            cfos_webserver("spd?setting");
            CheckResponse();
        }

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
            Send(string.Format("add_prio {0} {1} \"{2}\" \"{3}\"", sType, iLevel, sName, sDesc));
        }

        public void c_remove_priority(string sName)
        {
            Send(string.Format("del_prio \"{0}\"", sName));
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
            Send(string.Format("add_limit {0} {1} \"{2}\" {3}", sDirection, sType, sName, lLimit));
        }

        public void c_remove_class_filter_limit(string sDirection, string sType, string sName)
        {
            Send(string.Format("del_limit {0} {1} \"{2}\"", sDirection, sType, sName));
        }

        public bool c_get_block_filter_limit(string sType, string sName)
        {
            return hBlockFilter.Contains(sType + " " + sName);
        }

        public void c_add_block_filter_limit(string sType, string sName)
        {
            Send(string.Format("add_block {0} \"{1}\"", sType, sName));
        }

        public void c_remove_block_filter_limit(string sType, string sName)
        {
            Send(string.Format("del_block {0} \"{1}\"", sType, sName));
        }

        /// <summary>
        /// Each change is saved by the service (-save), and its reply refreshes the tables.
        /// </summary>
        private void Send(string sChange)
        {
            cfos_webserver("spd?setting " + sChange + " -save");
            CheckResponse();
        }

        protected void CheckResponse()
        {
            if (sResponseData == "")
            {
                return;
            }
            dSettingPriority.Clear();
            dUserPriority.Clear();
            dClassFilterLimit.Clear();
            hBlockFilter.Clear();
            foreach (string sLine in sResponseData.Split('\n'))
            {
                string sValue = ValueOf(sLine);
                if (sValue == null)
                {
                    continue;
                }
                // The key's last part is the program's name, which may hold spaces.
                string sKey = sLine.Substring(0, sLine.IndexOf('=')).Trim();
                string sKind = sKey.Split(' ')[0].ToLowerInvariant();
                if (sKind == "prio" || sKind == "user_prio")
                {
                    string[] sKeyParts = sKey.Split(new[] { ' ' }, 2);
                    string[] sValueParts = sValue.Split(new[] { ' ' }, 3);
                    int iLevel;
                    if (sKeyParts.Length < 2 || sValueParts.Length < 2 || !int.TryParse(sValueParts[1], out iLevel))
                    {
                        continue;
                    }
                    string sName = sKeyParts[1].Trim();
                    priority p = new priority(sName, sValueParts[0], iLevel, sValueParts.Length > 2 ? sValueParts[2] : sName);
                    (sKind == "prio" ? dSettingPriority : dUserPriority)[sName] = p;
                }
                else if (sKind == "limit")
                {
                    string[] sKeyParts = sKey.Split(new[] { ' ' }, 4);
                    long lLimit;
                    if (sKeyParts.Length < 4 || !long.TryParse(sValue, out lLimit))
                    {
                        continue;
                    }
                    string sName = sKeyParts[3].Trim();
                    if (!dClassFilterLimit.ContainsKey(sName))
                    {
                        dClassFilterLimit[sName] = new limit(-1, -1);
                    }
                    if (string.Equals(sKeyParts[1], cTX, StringComparison.InvariantCultureIgnoreCase))
                    {
                        dClassFilterLimit[sName].iTx = lLimit;
                    }
                    else
                    {
                        dClassFilterLimit[sName].iRx = lLimit;
                    }
                }
                else if (sKind == "block" && sValue == "1")
                {
                    string[] sKeyParts = sKey.Split(new[] { ' ' }, 3);
                    if (sKeyParts.Length == 3)
                    {
                        hBlockFilter.Add(sKeyParts[1] + " " + sKeyParts[2].Trim());
                    }
                }
            }
        }
    }
}
