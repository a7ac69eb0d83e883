/*
 * Loads named sets of voice commands from a JSON data file and looks up the set for a given name.
 * The data contract attributes map the JSON keys Name, Command, Action, Short and Normal onto
 * these properties. VoiceCommandData reads the file when it is constructed. Parse_VoiceCommandData
 * must run before GetCurrent_VC_Data can return anything.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace UC_Dynamic
{
    [DataContract(Name = "StructData_VoiceCommandData")]
    public class StructData_VoiceCommandData
    {
        [DataMember(Name = "Name")]
        public string _Name { get; set; }

        [DataMember(Name = "Command")]
        public List<StructData_Command> _Command { get; set; }

        [DataContract(Name = "Command")]
        public class StructData_Command
        {
            [DataMember(Name = "Action")]
            public string Action { get; set; }
            [DataMember(Name = "Short")]
            public string Short { get; set; }
            [DataMember(Name = "Normal")]
            public string Normal { get; set; }
        }
    }


    public class VoiceCommandData
    {
        //Json Format
        string FileContent = C_File.GetFileContent(DataCenter.PlatformInfo.Path_Root + @"Data\VoiceCommandData.dat");
        public StructData_VoiceCommandData[] structData_VoiceCommandDatas;

        /// <summary>
        /// Start Parse Data
        /// </summary>
        public void Parse_VoiceCommandData()
        {
            // A blank or unreadable file leaves the array null, so every later lookup returns
            // null.
            if (!string.IsNullOrWhiteSpace(FileContent))
            {
                structData_VoiceCommandDatas = EX_JSON.JSONDeSerializer<StructData_VoiceCommandData[]>(FileContent);
            }
        }

        public List<StructData_VoiceCommandData.StructData_Command> GetCurrent_VC_Data(string GName)
        {
            List<StructData_VoiceCommandData.StructData_Command> ReturnInfo = null;
            if (structData_VoiceCommandDatas != null)
            {
                for (int i = 0; i < structData_VoiceCommandDatas.Length; i++)
                {
                    // The loop has no break, so if several entries share a name the last one wins.
                    // The match is case-sensitive, and an entry with a null name throws here.
                    if (structData_VoiceCommandDatas[i]._Name.Equals(GName))
                    {
                        ReturnInfo = structData_VoiceCommandDatas[i]._Command;
                    }
                }

                if (ReturnInfo == null)
                {
                    // A name with no match falls back to the first entry's commands. A parsed but
                    // empty array would throw at this index.
                    ReturnInfo = structData_VoiceCommandDatas[0]._Command;
                }
            }
            return ReturnInfo;
        }
    }
}
