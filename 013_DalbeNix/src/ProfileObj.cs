/*
 * Plain data holders for fan profiles. ProfileObj carries either a dictionary of named ProfileData
 * entries or a CurrentObj, and each constructor sets only one of the two. ProfileData and
 * CurrentObj hold a mode and four fan values as strings, and CurrentObj adds an integer index. The
 * parameterless constructors leave every reference property null, so a serializer can fill them
 * in.
 */
using System;
using System.Collections.Generic;

namespace DalbeNix
{
    public class ProfileObj
    {
        public ProfileObj()
        {
        }

        /// <summary>
        /// The dictionary reference is stored rather than copied, so later changes the caller makes
        /// to it show through dic_profileData.
        /// </summary>
        public ProfileObj(Dictionary<String, ProfileData> _dicProfileData)
        {
            dic_profileData = _dicProfileData;
        }

        public ProfileObj(CurrentObj _currentObj)
        {
            currentObj = _currentObj;
        }

        public Dictionary<String,ProfileData> dic_profileData { get; set; }
        public CurrentObj currentObj { get; set; }
    }

    public class ProfileData
    {
        public ProfileData()
        {
        }

        public ProfileData(string _mode, string _fan0, string _fan1, string _fan2, string _fan3)
        {
            mode = _mode;
            fan0 = _fan0;
            fan1 = _fan1;
            fan2 = _fan2;
            fan3 = _fan3;
        }

        public String mode { get; set; }
        public String fan0 { get; set; }
        public String fan1 { get; set; }
        public String fan2 { get; set; }
        public String fan3 { get; set; }

        /// <summary>
        /// Null fields print as empty text, because string concatenation treats null as "".
        /// </summary>
        public override String ToString()
        {
            return "mode: " + mode + ", Fan0: " + fan0 + ", Fan1: " + fan1 + ", Fan2: " + fan2 + ", Fan3: " + fan3;

        }
    }

    public class CurrentObj
    {
        public CurrentObj()
        {
        }

        public CurrentObj(string _mode, string _fan0, string _fan1, string _fan2, string _fan3)
        {
            mode = _mode;
            fan0 = _fan0;
            fan1 = _fan1;
            fan2 = _fan2;
            fan3 = _fan3;
        }

        /// <summary>
        /// Leaves mode and all fan values null; the five-string constructor instead leaves index at
        /// 0.
        /// </summary>
        public CurrentObj(int _index)
        {
            index = _index;
        }

        public int index { get; set; }
        public String mode { get; set; }
        public String fan0 { get; set; }
        public String fan1 { get; set; }
        public String fan2 { get; set; }
        public String fan3 { get; set; }

        public override string ToString()
        {
            // Example: index 2 with mode "Silent" and fans "30", "40", "50", "60" gives
            // "Index=2,Mode=Silent,Fan0=30,Fan1=40,Fan2=50,Fan3=60".
            return String.Format("Index={0},Mode={1},Fan0={2},Fan1={3},Fan2={4},Fan3={5}", index, mode, fan0, fan1, fan2, fan3);
        }
    }
}
