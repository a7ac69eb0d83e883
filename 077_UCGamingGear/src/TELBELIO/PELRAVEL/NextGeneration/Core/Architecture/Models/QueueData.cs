/*
 * Pairs a device with its queue of pending messages. Device reads the HID stream from DeviceInfo
 * on each access, so DeviceInfo must be set first.
 */
using System.Collections.Concurrent;
using HidSharp;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models
{
    public class QueueData
    {
        public DeviceInfo DeviceInfo { get; set; }
        public HidStream Device => DeviceInfo.HidStream;
        public ConcurrentQueue<DeviceMessage> DeviceMessageQueue { get; set; }
    }
}
