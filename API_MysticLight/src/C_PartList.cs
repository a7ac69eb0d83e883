using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CS_CommonAPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace API_Mystic_Light
{
    /// <summary>
    /// The lighting parts as the page edits them (039's Struct_PartItem, kept as JSON objects so that
    /// every field the page sends comes back as it was): the list the page last uploaded, saved to
    /// PartItem.json beside the plug-in when the page saves, read back at the start. The page is
    /// given the parts whose devices are present.
    /// </summary>
    internal static class C_PartList
    {
        private static readonly object Lock = new object();
        private static JArray Items = new JArray();

        private static string FilePath => Path.Combine(Path.GetDirectoryName(typeof(C_PartList).Assembly.Location), "PartItem.json");

        /// <summary>Reads the saved list; none (or an unreadable one) gives an empty list.</summary>
        internal static void Load()
        {
            JArray Saved = new JArray();
            try
            {
                if (File.Exists(FilePath))
                {
                    Saved = JArray.Parse(File.ReadAllText(FilePath));
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Mystic Light: the saved part list is not readable: " + ex.Message);
            }
            lock (Lock)
            {
                Items = Saved;
            }
        }

        /// <summary>
        /// Takes the page's list (a JSON array of part items), which holds only the parts it was given,
        /// those of present devices: the kept parts of the devices not present and not in it stay after
        /// it. False when it is not such a list.
        /// </summary>
        internal static bool Upload(string Json)
        {
            try
            {
                JArray List = JArray.Parse(Json);
                if (List.Any(x => x.Type != JTokenType.Object))
                {
                    return false;
                }
                lock (Lock)
                {
                    var Given = new HashSet<string>(List.Select(x => (string)x["MainDevice"]));
                    Items = new JArray(List.Concat(Items.Where(x => !Given.Contains((string)x["MainDevice"]) && !C_LightDevices.IsPresent((string)x["MainDevice"]))));
                }
                return true;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        /// <summary>Writes the list the page last uploaded to the saved list.</summary>
        internal static bool Save()
        {
            try
            {
                string Text;
                lock (Lock)
                {
                    Text = Items.ToString(Formatting.None);
                }
                File.WriteAllText(FilePath, Text);
                return true;
            }
            catch (Exception ex)
            {
                C_Log.Print("Mystic Light: the part list was not saved: " + ex.Message);
                return false;
            }
        }

        /// <summary>The parts whose devices are present, in the list's order.</summary>
        internal static JArray Present()
        {
            lock (Lock)
            {
                return new JArray(Items.Where(x => C_LightDevices.IsPresent((string)x["MainDevice"])).Select(x => x.DeepClone()));
            }
        }

        /// <summary>The present part whose Index is this, or null.</summary>
        internal static JObject Find(int Index) => Present().OfType<JObject>().FirstOrDefault(x => (int?)x["Index"] == Index);

        /// <summary>The present part of this device with this Index, or null.</summary>
        internal static JObject Find(string MainDevice, int Index)
        {
            JObject Item = Find(Index);
            return Item != null && (string)Item["MainDevice"] == MainDevice ? Item : null;
        }
    }
}
