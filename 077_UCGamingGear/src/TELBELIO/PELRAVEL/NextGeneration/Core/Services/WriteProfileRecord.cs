/*
 * Keeps the last profile bytes seen or sent for each device and profile number, in one
 * process-wide dictionary. DeviceProxyService reads it before writing and updates it after reads
 * and writes.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileRecordModels;
using System.Collections.Concurrent;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Services
{
    public class WriteProfileRecord
    {
        public static WriteProfileRecord Instance = new WriteProfileRecord();

        public ConcurrentDictionary<string, byte[]> DeviceBytesRecord { get; set; } = new ConcurrentDictionary<string, byte[]>();

        public void Update(string deviceId, int profileNum, byte[] bytes)
        {
            // Stores a clone, so later changes to the caller's array do not reach the record; the
            // BytesRecord overload stores whatever array it is given.
            Update(new BytesRecord(deviceId, profileNum), bytes.Clone() as byte[]);
        }

        public void Update(BytesRecord bytesRecord, byte[] bytes)
        {
            DeviceBytesRecord.AddOrUpdate(bytesRecord.UniqueID, bytes, (id, exitsBytes) =>
            {
                return bytes;
            });
        }

        public byte[] Get(string deviceId, int profileNum)
        {
            return Get(new BytesRecord(deviceId, profileNum));
        }

        public byte[] Get(BytesRecord bytesRecord)
        {
            // A missing entry yields a new empty array rather than null; a hit returns the stored
            // array itself.
            if (!DeviceBytesRecord.TryGetValue(bytesRecord.UniqueID, out byte[] bytes))
            {
                return new byte[0];
            }
            return bytes;
        }
    }
}
