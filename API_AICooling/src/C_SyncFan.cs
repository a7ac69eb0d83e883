using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using CS_CommonAPI;

namespace API_AI_Cooling
{
    /// <summary>
    /// The fan sync: while Setting\GPU Sync Fan "Control" is 1, every two seconds each fan group's
    /// duty is taken from its CPU curve at the CPU temperature and its GPU curve at the graphics
    /// card's temperature, the higher of the two, and set on the group's system fans through the
    /// engine plug-in (016, "SetManualFAN;&lt;fan&gt;;&lt;duty&gt;;"). In Manual mode the group is the
    /// one the page applied last; otherwise the page's stored groups (Block1-4).
    /// </summary>
    internal static class C_SyncFan
    {
        /// <summary>System fans by their index in the engine's fan list, and the two curves as temperature-duty points.</summary>
        internal class FanGroup
        {
            internal List<int> Fans = new List<int>();
            internal List<int[]> CPU = new List<int[]>();
            internal List<int[]> GPU = new List<int[]>();
        }

        /// <summary>The profile list the page saves, by its JSON names (015's StructData_SyncFan).</summary>
        [DataContract]
        internal class Profiles
        {
            [DataMember(Name = "Profile")] internal int Profile;
            [DataMember(Name = "Content")] internal List<Content> List;
        }

        [DataContract]
        internal class Content
        {
            [DataMember(Name = "Mode")] internal int Mode;
            [DataMember(Name = "Enabled")] internal int Enabled;
            [DataMember(Name = "SYSFan")] internal int[] SYSFan;
            [DataMember(Name = "CPU_Level_T")] internal int[] CPU_Level_T;
            [DataMember(Name = "CPU_Level_D")] internal int[] CPU_Level_D;
            [DataMember(Name = "GPU_Level_T")] internal int[] GPU_Level_T;
            [DataMember(Name = "GPU_Level_D")] internal int[] GPU_Level_D;
        }

        internal static FanGroup ManualGroup;
        private static Timer SyncTimer;
        /// <summary>The duty last set on each fan ID, so an unchanged duty is not sent again.</summary>
        private static readonly Dictionary<int, int> LastDuty = new Dictionary<int, int>();

        /// <summary>"FanGroup;&lt;fan&gt;;...CPU;t,d,t,d,...GPU;t,d,...", as the page's Apply sends it.</summary>
        internal static FanGroup ParseApply(string Text)
        {
            FanGroup Group = new FanGroup();
            Dictionary<string, List<int>> Parts = new Dictionary<string, List<int>> { { "FanGroup", Group.Fans }, { "CPU", new List<int>() }, { "GPU", new List<int>() } };
            List<int> Part = null;
            // The curves' points end with ',' and the next name follows it, so both split.
            foreach (string Token in Text.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Parts.ContainsKey(Token))
                {
                    Part = Parts[Token];
                }
                else if (Part != null)
                {
                    Part.Add(int.Parse(Token, CultureInfo.InvariantCulture));
                }
            }
            for (int i = 0; i + 1 < Parts["CPU"].Count; i += 2)
            {
                Group.CPU.Add(new[] { Parts["CPU"][i], Parts["CPU"][i + 1] });
            }
            for (int i = 0; i + 1 < Parts["GPU"].Count; i += 2)
            {
                Group.GPU.Add(new[] { Parts["GPU"][i], Parts["GPU"][i + 1] });
            }
            return Group;
        }

        /// <summary>The group of a saved profile: its checked system fans and its three-point curves.</summary>
        internal static FanGroup FromProfile(Content Item)
        {
            FanGroup Group = new FanGroup();
            for (int i = 0; Item.SYSFan != null && i < Item.SYSFan.Length; i++)
            {
                if (Item.SYSFan[i] == 1)
                {
                    Group.Fans.Add(i);
                }
            }
            for (int i = 0; Item.CPU_Level_T != null && i < Item.CPU_Level_T.Length && i < Item.CPU_Level_D.Length; i++)
            {
                Group.CPU.Add(new[] { Item.CPU_Level_T[i], Item.CPU_Level_D[i] });
            }
            for (int i = 0; Item.GPU_Level_T != null && i < Item.GPU_Level_T.Length && i < Item.GPU_Level_D.Length; i++)
            {
                Group.GPU.Add(new[] { Item.GPU_Level_T[i], Item.GPU_Level_D[i] });
            }
            return Group;
        }

        /// <summary>The page's stored groups that are switched on (Block&lt;n&gt; 1).</summary>
        internal static List<FanGroup> StoredGroups()
        {
            List<FanGroup> Groups = new List<FanGroup>();
            for (int n = 1; n <= 4; n++)
            {
                if (C_Registry.GetKeyIntValue(DataCenter.SettingPath, "Block" + n) != 1)
                {
                    continue;
                }
                string Block = DataCenter.SettingPath + "\\Block" + n;
                FanGroup Group = new FanGroup();
                foreach (string Fan in C_Registry.GetKeyValue(Block, "FanGroup").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int Index;
                    if (int.TryParse(Fan, out Index))
                    {
                        Group.Fans.Add(Index);
                    }
                }
                for (int i = 1; C_Registry.IsKeyNameExist(Block + "\\CPU", "Level_" + i + "_T"); i++)
                {
                    Group.CPU.Add(new[] { C_Registry.GetKeyIntValue(Block + "\\CPU", "Level_" + i + "_T"), C_Registry.GetKeyIntValue(Block + "\\CPU", "Level_" + i + "_D") });
                }
                for (int i = 1; C_Registry.IsKeyNameExist(Block + "\\GPU", "Level_" + i + "_T"); i++)
                {
                    Group.GPU.Add(new[] { C_Registry.GetKeyIntValue(Block + "\\GPU", "Level_" + i + "_T"), C_Registry.GetKeyIntValue(Block + "\\GPU", "Level_" + i + "_D") });
                }
                Groups.Add(Group);
            }
            return Groups;
        }

        /// <summary>
        /// The duty of a curve at a temperature: the first point's duty below it, the last's above
        /// it, a straight line between two points; 0 for no curve.
        /// </summary>
        internal static int Duty(List<int[]> Curve, int Temperature)
        {
            if (Curve.Count == 0)
            {
                return 0;
            }
            List<int[]> Points = Curve.OrderBy(x => x[0]).ToList();
            if (Temperature <= Points[0][0])
            {
                return Points[0][1];
            }
            for (int i = 1; i < Points.Count; i++)
            {
                if (Temperature <= Points[i][0])
                {
                    int[] A = Points[i - 1];
                    int[] B = Points[i];
                    return B[0] == A[0] ? B[1] : A[1] + (B[1] - A[1]) * (Temperature - A[0]) / (B[0] - A[0]);
                }
            }
            return Points[Points.Count - 1][1];
        }

        /// <summary>
        /// The duty of each fan ID: for each group the higher of its CPU and GPU curves, and for a
        /// fan in several groups the highest. Fan indexes without an ID in the engine's list are
        /// left out.
        /// </summary>
        internal static Dictionary<int, int> Duties(int[] FanIDs, int CPU_Temp, int GPU_Temp, IEnumerable<FanGroup> Groups)
        {
            Dictionary<int, int> Result = new Dictionary<int, int>();
            foreach (FanGroup Group in Groups)
            {
                int GroupDuty = Math.Max(Duty(Group.CPU, CPU_Temp), Duty(Group.GPU, GPU_Temp));
                foreach (int Fan in Group.Fans)
                {
                    if (FanIDs == null || Fan < 0 || Fan >= FanIDs.Length || FanIDs[Fan] <= 0)
                    {
                        continue;
                    }
                    int Current;
                    Result[FanIDs[Fan]] = Result.TryGetValue(FanIDs[Fan], out Current) ? Math.Max(Current, GroupDuty) : GroupDuty;
                }
            }
            return Result;
        }

        /// <summary>Starts or stops the sync as "Control" now stands.</summary>
        internal static void Update()
        {
            lock (LastDuty)
            {
                bool On = C_Registry.GetKeyIntValue(DataCenter.SettingPath, "Control") == 1;
                if (On && SyncTimer == null)
                {
                    SyncTimer = new Timer(x => Tick(), null, 0, 2000);
                }
                else if (!On && SyncTimer != null)
                {
                    SyncTimer.Dispose();
                    SyncTimer = null;
                    LastDuty.Clear();
                    // The engine sets the fans back to the saved cooling profile.
                    if (DataCenter.Transfer_ToAPI != null)
                    {
                        DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CoolingWizardUpdate);
                    }
                }
            }
        }

        internal static void Stop()
        {
            lock (LastDuty)
            {
                if (SyncTimer != null)
                {
                    SyncTimer.Dispose();
                    SyncTimer = null;
                }
            }
        }

        /// <summary>One round: temperatures and fans from the engine, then the changed duties to it.</summary>
        internal static void Tick()
        {
            try
            {
                Struct_CC_Engine Board = Engine<Struct_CC_Engine>(DataCenter.CMD_CC_Engine_Data_Cur);
                if (Board == null || Board.TemperatureValue == null || Board.TemperatureValue.Length == 0)
                {
                    return;
                }
                List<Struct_VGA_EngineV2> Cards = Engine<List<Struct_VGA_EngineV2>>(DataCenter.CMD_VGA_Engine_GetCurDataV2);
                int GPU_Temp = Cards == null || Cards.Count == 0 ? 0 : Cards.Max(x => x.Temp_C);
                List<FanGroup> Groups = C_Registry.GetKeyValue(DataCenter.SettingPath, "Mode") == "Manual" && ManualGroup != null
                    ? new List<FanGroup> { ManualGroup }
                    : StoredGroups();
                foreach (KeyValuePair<int, int> Fan in Duties(Board.CurFanID, Board.TemperatureValue[0], GPU_Temp, Groups))
                {
                    int Last;
                    lock (LastDuty)
                    {
                        if (LastDuty.TryGetValue(Fan.Key, out Last) && Last == Fan.Value)
                        {
                            continue;
                        }
                        LastDuty[Fan.Key] = Fan.Value;
                    }
                    byte[] Text = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "SetManualFAN;{0};{1};", Fan.Key, Fan.Value));
                    DataCenter.Transfer_ToAPI("Kernel", DataCenter.CMD_CC_Engine_TransferCMD.Concat(Text).ToArray());
                }
            }
            catch (Exception Exp)
            {
                C_Log.Print("AI Cooling sync : " + Exp.Message);
            }
        }

        private static T Engine<T>(byte[] Command) where T : class
        {
            byte[] Reply = DataCenter.Transfer_ToAPI != null ? DataCenter.Transfer_ToAPI("Kernel", Command) : null;
            return Reply == null || Reply.Length == 0 ? null : EX_JSON.JSONDeSerializer<T>(Encoding.UTF8.GetString(Reply));
        }
    }
}
