/*
 * Represents one outgoing device report with a tracking id, status, send time and resend counter.
 * Build and Immediate put a fixed five-byte header in front of the payload, carrying the command
 * id. Raw uses the given bytes unchanged. IsTimeout measures the time since SentTime against a
 * one-second limit.
 */
using System;
using System.Linq;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models
{
    public class DeviceMessage
    {
        public const int TimeoutMilliseconds = 1000;

        public int InnerId { get; set; }

        public byte[] Data { get; set; }

        public MessageStatus MessageStatus { get; set; }

        public DateTime? SentTime { get; set; }

        public bool IsImmediate { get; set; }

        public int ResendCount { get; set; }


        public bool IsTimeout
        {
            get
            {
                // A message that was never sent cannot time out.
                if (!SentTime.HasValue) return false;
                // For example, a message sent 1200 ms ago gives 1200 > 1000, so it has timed out;
                // at exactly 1000 ms it has not.
                return (DateTime.Now - SentTime.Value).TotalMilliseconds  > TimeoutMilliseconds;
            }
        }

        /// <summary>
        /// This default applies to every construction path, Raw included.
        /// </summary>
        public bool NeedAck { get; set; } = true;

        private DeviceMessage()
        {
        }

        private DeviceMessage(CommandType messageId, params byte[] extraData)
        {
            // The first byte is 15 and does not change with the payload size. Three extra bytes
            // give an 8-byte Data: 15, 0, 0, 0x3C, the command id, then the three bytes.
            var reportLength = (byte) 15;
            var info = (byte) 0x3C;
            var msgId = (byte) messageId;

            Data = new byte[] { reportLength, 0x00, 0x00, info, msgId }.Concat(extraData).ToArray();
        }

        /// <summary>
        /// Build a package
        /// </summary>
        /// <param name="messageId">messageId of Package</param>
        /// <param name="extraData">Package Content</param>
        public static DeviceMessage Build(CommandType messageId, params byte[] extraData)
        {
            var message = new DeviceMessage(messageId, extraData)
            {
                InnerId = ThreadSafeIncrementer.GetNextId()
            };
            return message;
        }

        /// <summary>
        /// Build Raw Message
        /// </summary>
        public static DeviceMessage Raw(params byte[] extraData)
        {
            // Data is the caller's own array, not a copy, so changing that array later changes the
            // message.
            var message = new DeviceMessage
            {
                InnerId = ThreadSafeIncrementer.GetNextId(),
                Data = extraData,
            };
            return message;
        }

        public static DeviceMessage Immediate(CommandType messageId, params byte[] extraData)
        {
            var msg = new DeviceMessage(messageId, extraData);
            // Immediate does not assign InnerId, so it stays 0.
            msg.IsImmediate = true;
            return msg;
        }
    }


}
