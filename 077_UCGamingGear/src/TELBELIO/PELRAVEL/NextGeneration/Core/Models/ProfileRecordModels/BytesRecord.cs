/*
 * Holds a device's raw profile bytes for one profile number. UniqueID joins the two, so device
 * "dev" with profile 3 gives "dev-3".
 */
namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileRecordModels
{
    public class BytesRecord
    {
        public BytesRecord(string deviceId, int profileNum)
        {
            DeviceId = deviceId;
            ProfileNum = profileNum;
        }
        public string UniqueID => DeviceId + "-" + ProfileNum.ToString();
        public string DeviceId { get; set; }
        public int ProfileNum { get; set; }
        public byte[] Bytes { get; set; }
    }
}
