/*
 * Models a folder of Liberator profiles: its identity, name, link, creator, timestamps and profile
 * list, with DataMember names for serialization. The setter methods check their input and log
 * instead of throwing, so a rejected value leaves the old one in place. The list methods create
 * ProfileList when it is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace UC_Liberator
{
    public class Liberator_Folder
    {
        [DataMember(Name = "FolderID")]
        public Guid FolderID { get; set; }

        [DataMember(Name = "TargetDeviceUUID")]
        public string TargetDeviceUUID { get; set; }

        [DataMember(Name = "FolderName")]
        public string FolderName { get; set; }

        [DataMember(Name = "Folder_Link")]
        public string FolderLink { get; set; }

        [DataMember(Name = "founder")]
        public string founder { get; set; }

        [DataMember(Name = "buildtime")]
        public DateTime buildtime { get; set; }

        [DataMember(Name = "Modifiedtime")]
        public DateTime Modifiedtime { get; set; }

        [DataMember(Name = "ProfileList")]
        public List<Liberator_Profile> ProfileList { get; set; }

        [DataMember(Name = "IsDefault")]
        public bool IsDefault { get; set; } = false;

        /// <summary>
        /// Set New Folder ID 
        /// </summary>
        public Guid SetFolder_NewID(Guid guid)
        {
            try
            {
                // Guid.Empty asks for a fresh ID from Guid.NewGuid; any other value is kept as
                // given and returned.
                if (guid == Guid.Empty)
                    guid = Guid.NewGuid();

                FolderID = guid;

                return FolderID;
            }
            catch (Exception ex)
            {
                EX_Log.Print("SetFolder_NewID", ex);

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Set New Folder Name
        /// </summary>
        public void SetFolder_FolderName(string Newname)
        {
            try
            {
                // IsNullOrWhiteSpace alone covers both checks; a blank name such as "   " is
                // logged and the old FolderName is kept.
                if (!string.IsNullOrEmpty(Newname) && !string.IsNullOrWhiteSpace(Newname))
                {
                    FolderName = Newname;
                }
                else
                {
                    EX_Log.Print($"SetFolder_FolderName\nNew name is empty or whitespace");
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SetFolder_FolderName", ex);
            }
        }

        /// <summary>
        /// Set New Folder Link
        /// </summary>
        public void SetFolder_Link(string Link)
        {
            try
            {
                if (!string.IsNullOrEmpty(Link) && !string.IsNullOrWhiteSpace(Link))
                {
                    // File.Exists is false for directories and missing paths, so only an existing
                    // file is stored; otherwise the old FolderLink stays.
                    if (System.IO.File.Exists(Link))
                    {
                        FolderLink = Link;
                    }
                    else
                    {
                        EX_Log.Print($"SetFolder_FolderName\nLink not exists");
                    }
                }
                else
                {
                    // A blank link clears FolderLink to an empty string instead of leaving it
                    // unchanged.
                    FolderLink = "";

                    EX_Log.Print($"SetFolder_Link\nLink is empty or whitespace");
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SetFolder_Link", ex);
            }
        }

        /// <summary>
        /// Set New Folder founder
        /// </summary>
        public void SetFolder_founder(string Newfounder)
        {
            try
            {
                // Only null or "" is rejected, so a whitespace-only founder is accepted here,
                // unlike in the name and link setters.
                if (!string.IsNullOrEmpty(Newfounder))
                {
                    founder = Newfounder;
                }
                else
                {
                    EX_Log.Print($"SetFolder_founder\nLink is empty or whitespace");
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("SetFolder_founder", ex);
            }
        }
        public void UpdateFolder_Buildtime(DateTime Buildtime)
        {
            try
            {
                // Stored as given, with no conversion to UTC, while UpdateFolder_Modifiedtime
                // always stores UTC.
                buildtime = Buildtime;
            }
            catch (Exception ex)
            {
                EX_Log.Print("UpdateFolder_Buildtime", ex);
            }
        }
        public void UpdateFolder_Modifiedtime()
        {
            try
            {
                // DateTime.Now.ToUniversalTime() gives the current instant with Kind set to Utc.
                Modifiedtime = DateTime.Now.ToUniversalTime();
            }
            catch (Exception ex)
            {
                EX_Log.Print("UpdateFolder_Modifiedtime", ex);
            }
        }

        public void Update_Folder_ProfileList(List<Liberator_Profile> NewProfileList)
        {
            try
            {
                // Clears the existing list in place rather than replacing it, so other holders of
                // the same list see the change; a null ProfileList is created first, and if
                // NewProfileList is null the list is left empty.
                if (ProfileList == null)
                {
                    ProfileList = new List<Liberator_Profile>();
                }
                ProfileList.Clear();

                foreach (var profile in NewProfileList)
                {
                    ProfileList.Add(profile);
                }
            }
            catch (Exception ex)
            {
                EX_Log.Print("Update_Folder_ProfileList", ex);
            }
        }

        public void Add_Folder_ProfileListItem(Liberator_Profile Profile)
        {
            try
            {
                if (ProfileList == null)
                {
                    ProfileList = new List<Liberator_Profile>();
                }
                // There is no duplicate check, so the same profile can be added more than once.
                ProfileList.Add(Profile);
            }
            catch (Exception ex)
            {
                EX_Log.Print("Add_Folder_ProfileListItem", ex);
            }
        }

        public void Remove_Folder_ProfileListItem(Liberator_Profile Profile)
        {
            try
            {
                // Matches on ProfileID rather than on reference and removes only the first match.
                // If nothing matches or ProfileList is null, the exception is logged and the list
                // is unchanged.
                ProfileList.Remove(ProfileList.Where(w => w.ProfileID == Profile.ProfileID).First());
            }
            catch (Exception ex)
            {
                EX_Log.Print("Remove_Folder_ProfileListItem", ex);
            }
        }

    }
}
