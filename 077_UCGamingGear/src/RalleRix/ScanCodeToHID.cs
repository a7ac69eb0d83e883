/*
 * Maps keyboard codes between key name, VK, PS2 and HID using a table of KeyboardCode entries read
 * from XML files under the program's base directory. The constructor fills ScanKeys from
 * Device\KeyConfig.txt. LoadXML_German and LoadXML_UK replace the table with a layout file and
 * fall back one step, from German to UK to the default file, when theirs is missing or unreadable.
 * Lookups by PS2, HID or VK scan the table and return the first match, while Transfrom and
 * Transfrom_string index it directly by scan code.
 */
using System;
using System.Xml.Serialization;


namespace RalleRix
{
    public class ScanCodeToHID
    {
        public struct KeyboardCode
        {
            public string KeyName;
            public int VK;
            public int PS2;
            public int HID;
        }


        /// <summary>
        /// Starts as 260 default entries; a successful load replaces the whole array, so its length
        /// becomes whatever the file holds.
        /// </summary>
        public KeyboardCode[] ScanKeys = new KeyboardCode[260];

        public ScanCodeToHID()
        {
            LoadXML();
        }
        /// <summary>
        /// There is no bounds check, so a scan value outside ScanKeys throws
        /// IndexOutOfRangeException. Example: with the initial 260-entry array, scan 300 throws.
        /// </summary>
        public int Transfrom(int scan)
        {
            return ScanKeys[scan].HID;
        }
        /// <summary>
        /// Returns 0 when no entry has that PS2 code, so a miss looks the same as an entry whose
        /// HID is 0.
        /// </summary>
        public int TransfromHID_PS2(int PS2code)
        {
            foreach (KeyboardCode temp in ScanKeys)
            {
                if (temp.PS2 == PS2code)
                {
                    return temp.HID;
                }
            }
            return 0;
        }
        public string Transfrom_string(int scan)
        {
            return ScanKeys[scan].KeyName;
        }

        /// <summary>
        /// Linear search that returns "" when nothing matches. Default entries have a null KeyName,
        /// so matching an entry that was never filled returns null.
        /// </summary>
        public string GetKeyNameFromHid(int hidcode)
        {
            foreach(KeyboardCode temp in ScanKeys)
            {
                if(temp.HID == hidcode)
                {
                    return temp.KeyName;
                }
            }
            return "";
        }
        public string GetKeyNameFromPS2(int PS2code)
        {
            foreach (KeyboardCode temp in ScanKeys)
            {
                if (temp.PS2 == PS2code)
                {
                    return temp.KeyName;
                }
            }
            return "";
        }
        public string GetKeyNameFromVK(int VK)
        {
            foreach (KeyboardCode temp in ScanKeys)
            {
                if (temp.VK == VK)
                {
                    return temp.KeyName;
                }
            }
            return "";
        }
        /// <summary>
        /// Writes to the base directory itself, not to the Device subfolder that LoadXML reads, and
        /// FileMode.Create replaces any existing file there.
        /// </summary>
        public void writeXML()
        {
            string path;
            path = System.AppDomain.CurrentDomain.BaseDirectory + "KeyConfig.txt";

            var serializer = new XmlSerializer(ScanKeys.GetType());
            using (var stream = System.IO.File.Open(path, System.IO.FileMode.Create))
            {
                serializer.Serialize(stream, ScanKeys);
            }

        }

        /// <summary>
        /// Always returns 0. If the file is missing or fails to deserialize, the error is swallowed
        /// and ScanKeys keeps its previous contents.
        /// </summary>
        public int LoadXML()
        {
            try
            {
                string path;
                path = System.AppDomain.CurrentDomain.BaseDirectory + "Device\\KeyConfig.txt";

                var serializer = new XmlSerializer(ScanKeys.GetType());
                using (var stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    ScanKeys = (KeyboardCode[])serializer.Deserialize(stream);
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Falls back to LoadXML when the UK file is absent or fails to load, so the table ends up
        /// with the default layout or is left unchanged.
        /// </summary>
        public int LoadXML_UK()
        {
            try
            {
                string path;
                path = System.AppDomain.CurrentDomain.BaseDirectory + "Device\\KeyConfig_UK.txt";
                if (System.IO.File.Exists(path))
                {
                    var serializer = new XmlSerializer(ScanKeys.GetType());
                    using (var stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        ScanKeys = (KeyboardCode[])serializer.Deserialize(stream);
                    }
                    return 0;
                }
                else
                {
                    LoadXML();
                    return 0;
                }
            }
            catch
            {
                LoadXML();
                return 0;
            }
        }

        /// <summary>
        /// Falls back to LoadXML_UK, which may in turn fall back to LoadXML.
        /// </summary>
        public int LoadXML_German()
        {
            try
            {
                string path;
                path = System.AppDomain.CurrentDomain.BaseDirectory + "Device\\KeyConfig_German.txt";
                if (System.IO.File.Exists(path))
                {
                    var serializer = new XmlSerializer(ScanKeys.GetType());
                    using (var stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        ScanKeys = (KeyboardCode[])serializer.Deserialize(stream);
                    }
                    return 0;
                }
                else
                {
                    LoadXML_UK();
                    return 0;
                }
            }
            catch
            {
                LoadXML_UK();
                return 0;
            }
        }
    }
}
