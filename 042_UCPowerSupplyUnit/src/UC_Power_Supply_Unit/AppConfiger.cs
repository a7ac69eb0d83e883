using System;
using System.Collections.Generic;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// Personal Profile Object
    /// </summary>
    public class Profile_CW_Obj
    {
        /// <summary>
        /// Parameterless constructors are kept so JavaScriptSerializer can create these objects
        /// when reading JSON.
        /// </summary>
        public Profile_CW_Obj() { }
        /// <summary>
        /// Leaves currentObj null; with the null-skipping converter that property is then left out
        /// of the saved JSON.
        /// </summary>
        public Profile_CW_Obj(Dictionary<string, ProfileData> _dicProfileData) { dic_profileData = _dicProfileData; }
        public Profile_CW_Obj(CurrentObj _currentObj) { currentObj = _currentObj; }

        #region Property
        /// <summary>
        /// ProfileKey as mode: "Quiet Mode", "Balance Mode", "Turbo Mode" ; value as save ProfileData{ int mode; byte fanDuty;} 
        /// </summary>
        public Dictionary<string, ProfileData> dic_profileData { get; set; }
        /// <summary>
        /// Current data object
        /// </summary>
        public CurrentObj currentObj { get; set; }
        #endregion
    }

    /// <summary>
    /// Profile_CW Object, value of Dictionary (dic_profileData)
    /// </summary>
    public class ProfileData
    {
        /// <summary>
        /// Needed by the deserializer, which sets mode and fanDuty through the setters.
        /// </summary>
        public ProfileData() { }
        public ProfileData(int _fanMode, byte _fanDuty) { mode = _fanMode; fanDuty = _fanDuty; }

        #region Property
        public int mode { get; set; }
        /// <summary>
        /// A byte, so any duty read from JSON has to fall between 0 and 255.
        /// </summary>
        public byte fanDuty { get; set; }
        #endregion
    }

    /// <summary>
    /// Profile_CW Object, CurrentObj
    /// </summary>
    public class CurrentObj
    {
        public CurrentObj() { }
        public CurrentObj(int _index, int _fanMode, byte _fanDuty) { index = _index; mode = _fanMode; fanDuty = _fanDuty; }

        #region Property
        /// <summary>
        /// Property names are written to and read from JSON as they are, so renaming one breaks
        /// files that were already saved.
        /// </summary>
        public int index { get; set; }
        public int mode { get; set; }
        public byte fanDuty { get; set; }
        #endregion
    }
}
