/*
 * Copies a fixed set of knob settings between the registry and a JSON profile file. SaveProfile
 * reads the interface language value from the application key, and the animation, macro-path and
 * enable values from the device key, into a Class_Profile_KC013 object. It serializes that object
 * to DataCenter.Path_Profille. LoadProfile does the reverse: it deserializes the file and writes
 * each field back under the same value names, as DWords for the numeric fields and strings for the
 * rest. Both methods log their progress and report failure by returning false rather than
 * throwing.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace KnobController
{
    public class Class_Profile
    {
        public static bool SaveProfile()
        {
            try
            {
                Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Begin.");
                Class_Profile_KC013 dataInfo = new Class_Profile_KC013();
                dataInfo.LCID_UI = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KnobController, "LCID_UI");
                dataInfo.S3Animation = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "S3Animation");
                dataInfo.Animation_Disable = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Disable");
                dataInfo.Animation_Onboard = Common_API.GetRegKey_Int(DataCenter.Path_Reg_KC013, "Animation_Onboard");
                // Both upload-animation fields are saved as the constant 2 rather than read from
                // the registry, so a later LoadProfile writes 2 into both registry values whatever
                // they held when the profile was saved.
                dataInfo.Animation_UploadAnimationDefault = 2;
                dataInfo.Animation_UploadAnimationUser = 2;
                dataInfo.MacroKeyPath1 = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "MacroKeyPath1");
                dataInfo.MacroKeyPath2 = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "MacroKeyPath2");
                dataInfo.MacroKeyPath3 = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "MacroKeyPath3");
                dataInfo.MacroKeyPath4 = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "MacroKeyPath4");
                dataInfo.MacroKeyPath5 = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "MacroKeyPath5");
                dataInfo.EnableData = Common_API.GetRegKey_String(DataCenter.Path_Reg_KC013, "EnableData");

                // 確認Profile存放資料夾是否存在
                if (!Directory.Exists(Directory.GetParent(DataCenter.Path_Profille).FullName))
                {
                    // The parent folder has to exist first because File.WriteAllText does not
                    // create missing directories; without this step the write would throw and the
                    // method would return false.
                    Directory.CreateDirectory(Directory.GetParent(DataCenter.Path_Profille).FullName);
                }

                // The whole profile file is replaced on each save, so only the latest snapshot of
                // these registry values is ever kept.
                File.WriteAllText(DataCenter.Path_Profille, Class_API.Class_Json.Serialize(dataInfo));
                Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Successfully.");
                return true;
            }
            catch (Exception err)
            {
                // Any exception from reading the registry, serializing or writing the file ends up
                // here; the method then falls through to the "Fail." log and returns false.
                Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + err.ToString());
            }
            Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Fail.");
            return false;
        }

        public static bool LoadProfile()
        {
            try
            {
                // A missing profile is logged and reported as false without touching the registry,
                // so existing settings stay as they are.
                if (File.Exists(DataCenter.Path_Profille))
                {
                    Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Begin.");
                    string tmpContent = File.ReadAllText(DataCenter.Path_Profille);
                    // If deserialization gives back null, the first field access below throws and
                    // is caught, so the method returns false without writing anything.
                    Class_Profile_KC013 dataInfo = Class_API.Class_Json.Deserialize<Class_Profile_KC013>(tmpContent);
                    // Values are written one at a time with no rollback. An exception partway
                    // through leaves the earlier values already changed and the later ones
                    // untouched.
                    Common_API.SetRegKey(DataCenter.Path_Reg_KnobController, "LCID_UI", dataInfo.LCID_UI, RegistryValueKind.DWord);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "S3Animation", dataInfo.S3Animation, RegistryValueKind.DWord);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Disable", dataInfo.Animation_Disable, RegistryValueKind.DWord);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_Onboard", dataInfo.Animation_Onboard, RegistryValueKind.DWord);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationDefault", dataInfo.Animation_UploadAnimationDefault, RegistryValueKind.DWord);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "Animation_UploadAnimationUser", dataInfo.Animation_UploadAnimationUser, RegistryValueKind.DWord);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath1", dataInfo.MacroKeyPath1, RegistryValueKind.String);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath2", dataInfo.MacroKeyPath2, RegistryValueKind.String);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath3", dataInfo.MacroKeyPath3, RegistryValueKind.String);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath4", dataInfo.MacroKeyPath4, RegistryValueKind.String);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "MacroKeyPath5", dataInfo.MacroKeyPath5, RegistryValueKind.String);
                    Common_API.SetRegKey(DataCenter.Path_Reg_KC013, "EnableData", dataInfo.EnableData, RegistryValueKind.String);

                    // The condition never becomes true, so SpinUntil just waits out its full 100
                    // ms timeout before the method reports success.
                    SpinWait.SpinUntil(() => { return false; }, 100);
                    Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Successfully.");
                    return true;
                }
                else
                {
                    Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " File doesn't exist");
                }
            }
            catch (Exception err)
            {
                Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Error : " + err.ToString());
            }
            Class_API.Class_Log.Print(MethodBase.GetCurrentMethod().Name + " Fail.");
            return false;
        }
    }
}
