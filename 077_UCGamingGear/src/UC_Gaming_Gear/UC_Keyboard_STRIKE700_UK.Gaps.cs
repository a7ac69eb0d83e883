using System;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK
    {
        /// <summary>
        /// Whether any key of the keyboard's profile (0-3) is bound to the macro in slot macroId.
        /// Reads the first key-info group back from the keyboard, as the profile sync does: 8
        /// pages of 64 bytes, 4 bytes a key at hardware ID × 4. A key whose group starts with 09
        /// is a macro key and its byte 2 names the macro ("09 00 02 00" is macro 2).
        /// </summary>
        private bool CheckProfileForMacroReference(int profileIndex, int macroId)
        {
            byte[] keyInfo = new byte[512];
            for (byte page = 0; page < 8; page++)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.GetAllKeyInfo((byte)profileIndex, page, 0, out byte[] readBuffer);
                if (readBuffer != null && readBuffer.Length >= 65)
                {
                    Array.Copy(readBuffer, 1, keyInfo, page * 64, 64);
                }
            }
            foreach (byte hardwareId in KeyMapping_UK.RawIds)
            {
                int offset = hardwareId * 4;
                if (offset + 3 < keyInfo.Length && keyInfo[offset] == 0x09 && keyInfo[offset + 2] == macroId)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Edits of the keyboard pages' saved JSON files.</summary>
    public static class FileReadManager
    {
        /// <summary>
        /// A profile's JSON with every key bound to macro macroId turned to macro page 0 (the
        /// default): the key's first data group "09 00 {id} 00" becomes "09 00 00 00". Returns the
        /// JSON as UTF-8 bytes; text that is not a profile comes back unchanged.
        /// </summary>
        public static byte[] TextFileReplace(string json, int macroId)
        {
            JObject profile;
            try
            {
                profile = JObject.Parse(json);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return Encoding.UTF8.GetBytes(json ?? "");
            }
            if (profile["Keys"] is JArray keys)
            {
                foreach (JToken key in keys)
                {
                    if (!(key["DataGroups"] is JArray groups) || groups.Count == 0)
                        continue;
                    string[] bytes = ((string)groups[0] ?? "").Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (bytes.Length >= 3 && bytes[0] == "09" && Convert.ToInt32(bytes[2], 16) == macroId)
                    {
                        bytes[2] = "00";
                        groups[0] = string.Join(" ", bytes);
                    }
                }
            }
            return Encoding.UTF8.GetBytes(profile.ToString(Newtonsoft.Json.Formatting.Indented));
        }
    }
}
