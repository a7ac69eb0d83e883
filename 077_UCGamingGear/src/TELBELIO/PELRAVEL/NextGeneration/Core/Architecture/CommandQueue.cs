/*
 * Sends byte commands to each device one at a time and in order. Push either writes an immediate
 * message straight away or puts it on that device's queue. A 4 ms timer moves every device's queue
 * forward by one step per pass, and replies raised by AppServices mark the message at the head as
 * acknowledged. A head message that is Waiting is written, a Sent one waits for a reply or is
 * resent once it times out, and an Ack one is dequeued on a later pass so the next message can go.
 * The timer pass and the receive handler change the same head message and may run on different
 * threads; only the timer pass dequeues.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;

using System.Collections.Concurrent;
using System.Timers;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture;

public class CommandQueue
{
    /// <summary>
    /// Used as the timer interval in milliseconds, since System.Timers.Timer takes milliseconds, so
    /// a pass runs about every 4 ms while work is queued.
    /// </summary>
    private const int DelayTimeAfterDequeue = 4;
    /// <summary>
    /// Once ResendCount reaches this value, the next timeout pushes a reset instead of another
    /// resend.
    /// </summary>
    private const int MaxResendCount = 5;
    private System.Timers.Timer timer;
    private readonly AutoResetEvent dataAvailable;
    private static readonly object locker = new();
    private static CommandQueue _instance = null;
    /// <summary>
    /// Lazily created with double-checked locking. The outer null test skips the lock once the
    /// queue exists, and the inner test stops two threads that both saw null from building two
    /// queues. The constructor is public, so further instances can be made, each with its own timer
    /// and subscription.
    /// </summary>
    public static CommandQueue Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (locker)
                {
                    if (_instance == null)
                    {
                        _instance = new CommandQueue();
                    }
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// Holds one QueueData per device id, with that device's message queue and DeviceInfo. Push
    /// creates entries, RemoveDevice drops them, and both the timer pass and the receive handler
    /// read them.
    /// </summary>
    private ConcurrentDictionary<string, QueueData> DeviceInfo = new();

    public CommandQueue()
    {
        // Starts unsignalled; Push sets it after each enqueue to wake the timer pass out of its
        // idle wait early.
        dataAvailable = new AutoResetEvent(false);
        AppServices.Instance.OnReceiveMessage += Instance_OnReceiveMessage;
        timer = new(DelayTimeAfterDequeue);
        timer.Elapsed += Timer_Elapsed;
        timer.Start();

    }

    private void Timer_Elapsed(object? sender, ElapsedEventArgs e)
    {
        try
        {
            // The timer is stopped for the whole pass and restarted in finally. The 4 ms timer
            // therefore cannot start an overlapping pass while this one waits or writes, and the
            // next pass still runs after an exception.
            timer.Stop();
            // Idles while no device has a queued message, waking on Push's signal or every second
            // to check again.
            while (DeviceInfo.Count == 0 || DeviceInfo.All(x => x.Value.DeviceMessageQueue.Count == 0))
            {
                if (dataAvailable.WaitOne(1000))
                {
                    break;
                }
            }

            // Each device gets one step per pass, so a device waiting for a slow reply does not
            // hold back the others.
            foreach (var kv in DeviceInfo)
            {
                ProcessQueue(kv.Key, kv.Value);
            }
        }
        catch (Exception ex)
        {
            Logger.Error("ProcessQueue error: " + ex);
        }
        finally
        {
            timer.Start();
        }
    }

    private void ProcessQueue(string deviceId, QueueData queueData)
    {
        if (queueData?.DeviceMessageQueue?.Count == 0)
        {
            return;
        }

        // Looked up again because RemoveDevice may have dropped the entry since the enumeration
        // returned it; with no Device there is nothing to write to.
        if (!DeviceInfo.TryGetValue(deviceId, out var state) || state.Device == null)
        {
            Logger.Warn("Device " + deviceId + " is no longer available");
            return;
        }

        // Only the head is handled; later messages wait until it is dequeued, which keeps each
        // device's commands in order.
        var data = queueData.DeviceMessageQueue.First();
        if (data == null) return;
        if (data.MessageStatus == MessageStatus.Waiting)
        {
            try
            {
                if (state.Device != null)
                    state.Device.Write(data.Data);
            }
            catch (IOException e)
            {
                Logger.Error(e);
                // After a failed write the message stays Waiting, so the next pass tries the same
                // write again.
                return;
            }
            data.MessageStatus = MessageStatus.Sent;
            data.SentTime = DateTime.Now;
            // Messages that expect no reply count as acknowledged right after the write. For
            // example, one written on pass n is dequeued on pass n+1, and the message behind it is
            // written on pass n+2.
            if (!data.NeedAck)
            {
                data.MessageStatus = MessageStatus.Ack;
            }
            Logger.Debug($"Sent({data.InnerId}): {BitConverter.ToString(data.Data)}");
        }
        else if (data.MessageStatus == MessageStatus.Ack)
        {
            if (queueData.DeviceMessageQueue.Count > 0)
            {
                queueData.DeviceMessageQueue.TryDequeue(out DeviceMessage deviceMessage);
                Logger.Debug($"Dequeue({data.InnerId}): {BitConverter.ToString(deviceMessage.Data)}");
            }
        }
        else if (data.MessageStatus == MessageStatus.Sent && data.IsTimeout)
        {
            // Each timeout rewrites the head until ResendCount reaches 5. Setting the head back to
            // Waiting makes the following pass write it again as a fresh send.
            if (data.ResendCount >= MaxResendCount)
            {
                Logger.Warn("The device is unresponsive, try to reset");
                if (state.DeviceInfo != null)
                    Push(state.DeviceInfo, DeviceMessage.Immediate(CommandType.ResetDevice));

                data.MessageStatus = MessageStatus.Waiting;
            }
            else
            {
                if (state.Device != null)
                    state.Device.Write(data.Data);
                // SentTime is renewed so that IsTimeout is measured from this resend.
                data.SentTime = DateTime.Now;
                data.ResendCount++;
                Logger.Debug($"Resend({data.InnerId}): {BitConverter.ToString(data.Data)}");
            }
        }
    }

    private void Instance_OnReceiveMessage(DeviceInfo device, byte[] data)
    {
        if (device == null || !DeviceInfo.TryGetValue(device.DeviceId, out var state) || state.DeviceMessageQueue.Count == 0)
        {
            return;
        }

        if (!state.DeviceMessageQueue.Any())
        {
            return;
        }

        // Replies whose byte 4 is one of these ack ids are ignored here and never complete the
        // head message.
        if (data[4] == (byte)CommandType.SetProfileAck)
        {
            return;
        }

        if (data[4] == (byte)CommandType.TriggerAdvancedSetting)
        {
            return;
        }
        if (data[4] == (byte)CommandType.MotionCalibrationAck)
        {
            return;
        }
        if (data[4] == (byte)CommandType.CalibrationModeLEDAck)
        {
            return;
        }
        if (data[4] == (byte)CommandType.Ack)
        {
            return;
        }
        // Any other reply is taken as the ack for the head message once it has been sent, without
        // checking which command it answers.
        var lastData = state.DeviceMessageQueue.FirstOrDefault()!;
        // A head still Waiting, not yet written, is left unchanged by a reply.
        if (lastData is not null && lastData.MessageStatus == MessageStatus.Sent)
        {
            lastData.MessageStatus = MessageStatus.Ack;
        }
    }

    /// <summary>
    /// Drops the device's whole queue; a pass already holding the entry finds it missing at its
    /// second lookup and stops.
    /// </summary>
    public void RemoveDevice(string instanceId)
    {
        DeviceInfo.TryRemove(instanceId, out _);
    }

    public void Push(DeviceInfo device, IEnumerable<byte[]> data)
    {
        // Each array becomes its own raw message and is pushed in order, so each one goes through
        // filtering, the duplicate check and queuing separately.
        data.ToList().ForEach(x => Push(device, x));
    }

    public void Push(DeviceInfo device, params byte[] data)
    {
        if (!data.Any())
        {
            throw new ArgumentException("push data cannot be empty");
        }
        Push(device, DeviceMessage.Raw(data));
    }

    public void Push(DeviceInfo device, DeviceMessage message)
    {
        if (device == null)
        {
            throw new ArgumentNullException("push device cannot be null");
        }
        // Messages refused by IsShownCommand are dropped here, before any device entry is created.
        if (!IsShownCommand(message.Data))
        {
            return;
        }
        if (!DeviceInfo.ContainsKey(device.DeviceId))
        {
            // If another thread adds this id first, TryAdd fails and the TryGetValue below returns
            // that thread's entry.
            DeviceInfo.TryAdd(device.DeviceId, new QueueData
            {
                DeviceMessageQueue = [],
                DeviceInfo = device
            });
        }
        // This can still fail if RemoveDevice runs between the add and this lookup.
        if (!DeviceInfo.TryGetValue(device.DeviceId, out var state))
        {
            Logger.Warn("Device " + device.DeviceId + " was removed during operation");
            return;
        }
        // Immediate messages skip the queue, the duplicate check and ack tracking; a failed write
        // is only logged and the message is not kept.
        if (message.IsImmediate)
        {
            try
            {
                if (state.Device != null)
                {
                    state.Device.Write(message.Data);
                    Logger.Debug("Write: " + BitConverter.ToString(message.Data));
                }
            }
            catch (IOException ex)
            {
                Logger.Warn($"The device is not connected: {ex}");
            }
            return;
        }


        if (HasSameMessage(state.DeviceMessageQueue, message.Data))
        {
            Logger.Warn($"existed message({message.InnerId}): {BitConverter.ToString(message.Data)}");
            return;
        }
        state.DeviceMessageQueue.Enqueue(message);
        // Wakes the timer pass if it is idling in its wait.
        dataAvailable.Set();
        Logger.Debug($"Enqueue({message.InnerId}): {BitConverter.ToString(message.Data)}");
    }

    /// <summary>
    /// Shared by all instances and locked because IsShownCommand is static and may be called from
    /// several threads.
    /// </summary>
    private static readonly HashSet<byte> refusedIds = new();

    /// <summary>
    /// Whether the message's id (byte 4) is one whose bytes the code shows: only the profile write
    /// (0x03, DeviceProxyService's profile packets). The other ids of CommandType are placeholders
    /// that no file shows, so those messages never reach the pad; each id is logged once.
    /// </summary>
    public static bool IsShownCommand(byte[] data)
    {
        if (data != null && data.Length > 4 && data[4] == (byte)CommandType.SetProfile)
        {
            return true;
        }
        // Null or too-short data is counted under id 0.
        byte id = data != null && data.Length > 4 ? data[4] : (byte)0;
        lock (refusedIds)
        {
            if (!refusedIds.Add(id))
            {
                return false;
            }
        }
        Logger.Warn($"Command 0x{id:X2} not sent: its id is not shown for this pad");
        return false;
    }

    private bool HasSameMessage(ConcurrentQueue<DeviceMessage> queue, byte[] aMsgToSend)
    {
        // Only messages still Waiting are compared. Two pushes of the same bytes before the timer
        // writes them leave one queued copy, but the same bytes can be queued again once the first
        // copy has been sent.
        return queue.Any(x => x.MessageStatus == MessageStatus.Waiting && x.Data.SequenceEqual(aMsgToSend));
    }
}
