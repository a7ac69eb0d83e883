/*
 * Command models: an attribute holding a message id, plain holders for device color, mode,
 * battery, triggers and motion readings, and ProfilePacketInfo. ProfilePacketInfo splits a 64-byte
 * incoming report into command id, profile index, offset and payload, or builds an outgoing
 * profile packet from those same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;

public class CommandAttribute(byte messageId) : Attribute
{
    byte MessageID = messageId;
}

public class DeviceConfig
{
    public DeviceColor Color { get; set; }
}

public class DeviceState
{
    public GamepadMode GamepadMode { get; set; }
    public MKeysFunction MKeysFunction { get; set; }
    public int Battery { get; set; }
    public TriggerType LeftTrigger { get; set; }
    public TriggerType RightTrigger { get; set; }
    public DeviceColor Color { get; set; }
}

public class MotionData
{
    public int Gx { get; set; }
    public int Gy { get; set; }
    public int Gz { get; set; }
    public int Ax { get; set; }
    public int Ay { get; set; }
    public int Az { get; set; }
}

public class ProfilePacketInfo
{
    private byte[] rawPacket;
    public CommandType CommandType { get; private set; }
    public int OffsetH { get; private set; }
    public int OffsetL { get; private set; }
    public int PacketLength { get; private set; }
    public int ProfileIndex { get; set; }
    public byte[] ExtraData { get; private set; }

    /// <summary>
    /// The offset is big-endian over two bytes: OffsetH 1 and OffsetL 32 give 288, and with
    /// PacketLength 50, LastByteIndexOfProfile is 337.
    /// </summary>
    public int Offset => OffsetH * 256 + OffsetL;
    public int LastByteIndexOfProfile => Offset + PacketLength - 1;

    public ProfilePacketInfo(byte[] bytes)
    {
        if (bytes.Length != 64)
        {
            throw new ArgumentException("byte array length must be 60");
        }
        CommandType = GetCommandType(bytes[4]);
        rawPacket = bytes;
        if (CommandType == CommandType.ReadRGBStatusAck || CommandType == CommandType.GamepadModeAck)
        {
            ExtraData = bytes.Skip(5).ToArray();
            return;
        }

        ProfileIndex = bytes[5];
        OffsetH = bytes[6];
        OffsetL = bytes[7];
        PacketLength = bytes[8];
        // Take stops at the end of the array, so a length byte above 55 gives fewer bytes than
        // PacketLength.
        ExtraData = bytes.Skip(9).Take(PacketLength).ToArray();
    }


    public ProfilePacketInfo(CommandType commandId, int profileIndex, int offset, int packetLength, byte[] data)
    {
        CommandType = commandId;
        // For example, offset 300 gives OffsetH 1 and OffsetL 44; the offset must be below 65536
        // for OffsetH to fit its byte.
        OffsetH = offset / 256;
        OffsetL = offset % 256;
        PacketLength = packetLength;
        ExtraData = data;
        var newPackets = new List<byte>()
        {
            0x0F, 0x00, 0x00, 0x3C, (byte)commandId, (byte)profileIndex, (byte)OffsetH, (byte)OffsetL, (byte)packetLength
        };
        newPackets.AddRange(data);

        // The packet is the nine header bytes followed by the data, with no padding: 50 bytes of
        // data give a 59-byte packet.
        rawPacket = newPackets.ToArray();
    }

    public byte[] GetRawPacket()
    {
        return rawPacket;
    }

    public static byte[] GetBytes(CommandType commandId, int profileIndex, int offset, int packetLength, byte[] data)
    {
        return new ProfilePacketInfo(commandId, profileIndex, offset, packetLength, data).GetRawPacket();
    }

    public static CommandType GetCommandType(byte msgId)
    {
        // Converts the id byte through its decimal text; Ack is returned when that parse fails.
        if (Enum.TryParse(msgId.ToString(), out CommandType commandType))
        {
            return commandType;
        }

        return CommandType.Ack;
    }
}
