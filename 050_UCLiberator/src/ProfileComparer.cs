/*
 * Finds a profile whose button macros match a given one. CompareWithAll walks
 * Liberator_Folder_List_D1 and tests each profile with AreMacrosEqual, which compares the left,
 * middle and right macro lists element by element. Profile IDs and names play no part in the
 * match, and each comparison is written to EX_Log.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

//Json.NET
using Newtonsoft.Json;
using System.Runtime.Versioning;

namespace UC_Liberator
{
    public class ProfileComparer
    {
        public static (Guid, Liberator_Profile) CompareWithAll(Liberator_Profile Targetprofile)
        {
            if (DataCenter.Liberator_Folder_List_D1 != null && DataCenter.Liberator_Folder_List_D1.Count > 0)
            {
                foreach (var f in DataCenter.Liberator_Folder_List_D1)
                {
                    if (f.ProfileList != null && f.ProfileList.Count > 0)
                    {
                        foreach (var p in f.ProfileList)            //比較is相同
                        {
                            if (AreMacrosEqual(p, Targetprofile))
                            {
                                // The first match in folder and list order wins, so duplicates in
                                // later folders are never returned.
                                return (f.FolderID, p);
                            }
                        }
                    }
                }
            }

            // With no match or no folders, the result is Guid.Empty paired with a newly
            // constructed Liberator_Profile, never null.
            return (Guid.Empty, new Liberator_Profile());
        }
        public static bool AreMacrosEqual(Liberator_Profile profileA, Liberator_Profile profileB)
        {
            EX_Log.Print("Compare Profile " + profileA.ProfileID.ToString() + " with Profile " + profileB.ProfileID.ToString());
            return AreMacroListsEqual(profileA.LeftButtonMacro, profileB.LeftButtonMacro) &&
                   AreMacroListsEqual(profileA.MiddleButtonMacro, profileB.MiddleButtonMacro) &&
                   AreMacroListsEqual(profileA.RightButtonMacro, profileB.RightButtonMacro);
        }
        static bool AreMacroListsEqual(List<Liberator_MacroItem> listA, List<Liberator_MacroItem> listB)
        {
            // A null listA equals only a null listB; when listA is non-null, the next check
            // returns false if listB is null.
            if (listA == null)
            {
                EX_Log.Print("listA null");
                return listA == listB; // 如果 listA 為 null，則只有當 listB 也為 null 時才相等
            }

            if (listA == null || listB == null)
            {
                EX_Log.Print("listB null");
                return listA == listB;
            }

                if (listA.Count != listB.Count)
            {
                EX_Log.Print("listA.Count != listB.Count");
                return false;
            }

            // Items are compared by position, so the same macros in another order do not match.
            for (int i = 0; i < listA.Count; i++)
            {
                if (!AreMacrosEqual(listA[i], listB[i]))
                {
                   return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Only Page, Key_1, Key_2 and KeyType decide equality; any other fields of the item are
        /// ignored.
        /// </summary>
        static bool AreMacrosEqual(Liberator_MacroItem itemA, Liberator_MacroItem itemB)
        {
            EX_Log.Print("Page  : " + itemA.Page.ToString() + " | " + itemB.Page.ToString() + "/t" + "Key_1  : " + itemA.Key_1.ToString() + " | " + itemB.Key_1.ToString() + "/t" + "Key_2  : " + itemA.Key_2.ToString() + " | " + itemB.Key_2.ToString() + "/t" + "KeyType  : " + itemA.KeyType.ToString() + " | " + itemB.KeyType.ToString() + "/t" + (itemA.Page == itemB.Page && itemA.Key_1 == itemB.Key_1 && itemA.Key_2 == itemB.Key_2 && itemA.KeyType == itemB.KeyType).ToString());
            return itemA.Page == itemB.Page &&
                   itemA.Key_1 == itemB.Key_1 &&
                   itemA.Key_2 == itemB.Key_2 &&
                   itemA.KeyType == itemB.KeyType;
        }
    }
}
