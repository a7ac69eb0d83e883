/*
 * Sits between the UI and one bound controller. Public methods turn requests into messages pushed
 * onto the shared CommandQueue for DeviceInfo, and ReceiveData decodes each 64-byte report coming
 * back, updating DeviceInfo or DeviceState and raising the matching event. Profiles move in chunks
 * of at most 55 bytes; reads are reassembled in ProfileBytes until the chunk holding the last byte
 * arrives, then parsed and stored. Writes go through WriteProfileToRAM, which compares against the
 * bytes WriteProfileRecord last saw for that device and profile and sends only the changed span.
 * BindDevice has to run before any method that pushes a command and before profile replies are
 * handled, since those dereference DeviceInfo.
 */
using HidSharp;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Logs;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static System.Diagnostics.Debug;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.CommandModels;
using TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Services
{
    public class DeviceProxyService : BaseModel
    {
        #region Members
        /// <summary>
        /// Payload bytes per profile packet: a 64-byte write command spends bytes 0 to 8 on its
        /// header, leaving 9 + 55 = 64. Reads also request at most this many bytes per command.
        /// </summary>
        public const int SINGLE_HID_PACKET_LENGTH = 55;
        /// <summary>
        /// Profiles are numbered 1 to TotalProfile on the device; LoadProfile requests numbers 1, 2
        /// and 3.
        /// </summary>
        public const int TotalProfile = 3;
        private int? lastWriteTicks = null;
        private int tempProfileIndex = 0;
        /// <summary>
        /// Set by LoadProfile and cleared by ReadCurrentProfileAck, by completion of a reload after
        /// ProfileChangeNotice, or by SwitchProfileIndex; finishing an ordinary profile read does
        /// not clear it.
        /// </summary>
        private bool isProfileLoading = false;
        public bool IsProfileLoading
        {
            get { return isProfileLoading; }
            set { SetProperty(ref isProfileLoading, value); }
        }
        public DeviceInfo DeviceInfo { get; set; }
        /// <summary>
        /// One reassembly buffer shared by every profile read. Each ReadProfileAck chunk is copied
        /// in at its offset, and the whole buffer is parsed when the final byte arrives, so chunks
        /// of one profile have to land before those of the next. WriteProfileRecord stores a clone
        /// of it, so later reads do not alter that record.
        /// </summary>
        private byte[] ProfileBytes = new byte[ProfileInfo.GetProfilePacketLength()];
        public DeviceState DeviceState { get; set; } = new DeviceState();
        #endregion

        #region RGB Events
        public event Action<KeyframeProfile> OnRgbUpdated;
        #endregion

        #region Gamepad Events
        public event Action<DeviceState> OnGamepadStateUpdated;
        #endregion

        #region Calibration Events
        public event Action<CalibrationInfo> OnCalibrationInfoChanged;
        #endregion

        #region Motion Events
        public event Action<MotionData> OnMotionDataUpdated;
        #endregion

        #region Profile Management Events
        /// <summary>
        /// Raised without arguments; subscribers read the results from DeviceInfo.
        /// </summary>
        public event Action OnProfileLoaded;
        public void BindDevice(DeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }

        /// <summary>
        /// Queues full reads of profiles 1 to 3 and returns at once. Replies are handled in
        /// ReceiveData, which appends each finished profile to DeviceInfo.Profiles in the order
        /// they complete.
        /// </summary>
        public void LoadProfile()
        {
            IsProfileLoading = true;
            tempProfileIndex = 0;
            for (int i = 0; i < TotalProfile; i++)
            {
                CommandQueue.Instance.Push(DeviceInfo, GetReadProfileCommand(i + 1));
            }
        }
        /// <summary>
        /// Only writes the current profile to device RAM through PreviewProfile; SyncToROM is a
        /// separate command.
        /// </summary>
        public void SaveProfile()
        {
            PreviewProfile();
        }
        public void PreviewProfile()
        {
            Logger.Debug(JsonUtil.Serialize(DeviceInfo.CurrentProfile));
            // Writes without override, so a profile identical to what was last recorded sends
            // nothing.
            WriteProfileToRAM(DeviceInfo.CurrentProfileIndex, DeviceInfo.CurrentProfile.Serialize());
        }

        public void SyncToROM()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Build(CommandType.SyncToROM));
        }
        public void RestoreFromROM()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Build(CommandType.RestoreFromROM));
        }
        public void SyncRGB()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.SyncRGB));
        }
        #endregion

        #region Motion Event
        public void SetMotionStatus(bool ifNeedUploadMotionData)
        {
            // The flag travels as a single byte, 1 to start uploads and 0 to stop.
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.SetMotionStatus, new byte[] { (byte)(ifNeedUploadMotionData ? 1 : 0) }));
        }
        #endregion

        #region Light Control
        public void SetLightState(bool isPlay, int playFrameIndex)
        {
            // playFrameIndex is cast to a byte, so only its low eight bits are sent; 256 arrives
            // as 0.
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.RGBControl, new byte[] { (byte)(isPlay ? 1 : 0), (byte)playFrameIndex }));
        }
        #endregion

        #region XInput
        public void GoToXInputMode()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.ExitProfileConfig));
            Logger.Info(null);
        }
        /// <summary>
        /// Sends only the span that differs from the bytes recorded for this device and profile.
        /// For example, if the first and last differing indices are 10 and 70, data holds those 61
        /// bytes, and GetWriteProfileCommand splits them into a 55-byte packet at offset 10 and a
        /// 6-byte packet at offset 65. The record is updated when the commands are queued, not when
        /// the device confirms them, so later calls diff against what was sent.
        /// </summary>
        public void WriteProfileToRAM(int profileNum, IEnumerable<byte> bytes, bool @override = false)
        {
            Logger.Debug((@override ? "[Override]" : string.Empty) + BitConverter.ToString(bytes.ToArray()));
            var lastWrittenBytes = WriteProfileRecord.Instance.Get(DeviceInfo.DeviceId, profileNum);
            Logger.Debug("lastWrittenBytes:" + BitConverter.ToString(lastWrittenBytes));

            // With override set, equal bytes do not cause an early return, and execution continues
            // to the diff.
            if (!@override && bytes.SequenceEqual(lastWrittenBytes))
            {
                Logger.Debug("Noting to change");
                return;
            }

            var result = BytesCompare.Diff(bytes, lastWrittenBytes);
            // EndDiffIndex is inclusive, hence the + 1.
            var data = new byte[result.EndDiffIndex + 1 - result.StartDiffIndex];
            Array.Copy(bytes.ToArray(), result.StartDiffIndex, data, 0, data.Length);
            var commands = GetWriteProfileCommand(data, profileNum, result.StartDiffIndex);
            CommandQueue.Instance.Push(DeviceInfo, commands);
            WriteProfileRecord.Instance.Update(DeviceInfo.DeviceId, profileNum, bytes.ToArray());
            lastWriteTicks = Environment.TickCount;
        }


        public static CommandType Analysis(ProfilePacketInfo profilePacketInfo)
        {
            return profilePacketInfo.CommandType;
        }
        /// <summary>
        /// Copies PacketLength bytes of the reply's payload to the reply's Offset within
        /// ProfileBytes; an offset or length past the end of the buffer makes Array.Copy throw.
        /// </summary>
        private void PutDataToProfile(ProfilePacketInfo packetInfo)
        {
            Array.Copy(packetInfo.ExtraData, 0, ProfileBytes, packetInfo.Offset, packetInfo.PacketLength);
        }

        /// <summary>
        /// Completion is keyed to the chunk that ends on the last profile byte, not to a count of
        /// received chunks.
        /// </summary>
        private static bool IsReadProfileComplete(ProfilePacketInfo packetInfo)
        {
            return packetInfo.LastByteIndexOfProfile == ProfileInfo.GetProfilePacketLength() - 1;
        }

        /// <summary>
        /// Anything other than exactly 64 bytes is dropped silently. The command type picks one
        /// branch, and several branches read fixed positions of the raw report, such as bytes 5 and
        /// 6, instead of the parsed payload.
        /// </summary>
        public void ReceiveData(byte[] data)
        {
            if (data.Length != 64)
            {
                return;
            }

            ProfilePacketInfo profilePacket = new ProfilePacketInfo(data);
            var commandType = Analysis(profilePacket);

            if (commandType == CommandType.ReadProfileAck)
            {
                PutDataToProfile(profilePacket);
                if (IsReadProfileComplete(profilePacket))
                {
                    // ProfileIndex is the device's 1-based profile number, so the reload branch
                    // stores it at index - 1.
                    var index = profilePacket.ProfileIndex;
                    WriteProfileRecord.Instance.Update(DeviceInfo.DeviceId, index, ProfileBytes);
                    var profileInfo = new ProfileInfo(ProfileBytes);
                    DeviceInfo.IsLoadingProfile = false;
                    Logger.Info($"Parse result: {JsonUtil.Serialize(profileInfo)}");
                    // A reload, started by ProfileChangeNotice, replaces the existing entry and
                    // ends loading. An initial read appends instead and leaves IsProfileLoading
                    // set.
                    if (IsReLoadProfile)
                    {
                        DeviceInfo.Profiles[index - 1] = profileInfo;
                        IsReLoadProfile = false;
                        IsProfileLoading = false;
                        OnProfileLoaded?.Invoke();
                    }
                    else
                    {
                        DeviceInfo.Profiles.Add(profileInfo);
                    }

                }
            }
            else if (commandType == CommandType.ReadCurrentProfileAck)
            {
                IsProfileLoading = false;
                OnProfileLoaded?.Invoke();
            }
            else if (commandType == CommandType.ReadRGBStatusAck)
            {
                var frame = ParseLightFrame(profilePacket.ExtraData);
                OnRgbUpdated?.Invoke(frame);
            }
            else if (commandType == CommandType.CalibrationAck)
            {
                // Byte 5 equal to 1 means calibration mode is on. Byte 6 is kept whole in
                // CalStatus, and its bits 0 to 4 flag LT, RT, LS, RS and Motion in turn.
                var calibrationInfo = new CalibrationInfo()
                {
                    IsCalibrationMode = data[5] == 0x01,
                    CalStatus = data[6],
                    LT = BitCalc.IsBitSet(data[6], 0),
                    RT = BitCalc.IsBitSet(data[6], 1),
                    LS = BitCalc.IsBitSet(data[6], 2),
                    RS = BitCalc.IsBitSet(data[6], 3),
                    Motion = BitCalc.IsBitSet(data[6], 4),
                };

                OnCalibrationInfoChanged?.Invoke(calibrationInfo);
            }
            else if (commandType == CommandType.GamepadModeAck)
            {
                GamepadMode gamepadMode;
                // Each byte is parsed through its decimal text. Both values are checked before
                // either is stored, so a failure on the second leaves DeviceState unchanged and
                // raises no event.
                if (!Enum.TryParse(profilePacket.ExtraData[0].ToString(), out gamepadMode))
                {
                    Logger.Warn($"Unkown gamepad mode: ${profilePacket.ExtraData[0]}");
                    return;
                }
                MKeysFunction MKeysFunction;
                if (!Enum.TryParse(profilePacket.ExtraData[1].ToString(), out MKeysFunction))
                {
                    Logger.Warn($"Unkown MKeysFunction: ${profilePacket.ExtraData[1]}");
                    return;
                }
                Logger.Info($"Device state changed: {gamepadMode}, {MKeysFunction}");
                DeviceState.GamepadMode = gamepadMode;
                DeviceState.MKeysFunction = MKeysFunction;
                OnGamepadStateUpdated?.Invoke(DeviceState);
            }
            else if (commandType == CommandType.ReadDeviceStateAck)
            {
                // Battery is byte 5 of the raw report; in byte 6, bit 0 marks the left trigger
                // connected and bit 4 the right.
                DeviceState.Battery = profilePacket.GetRawPacket()[5];
                var triggerBits = profilePacket.GetRawPacket()[6];

                DeviceState.LeftTrigger = BitCalc.IsBitSet(triggerBits, 0) ? TriggerType.Connected : TriggerType.Disconnected;
                DeviceState.RightTrigger = BitCalc.IsBitSet(triggerBits, 4) ? TriggerType.Connected : TriggerType.Disconnected;
                OnGamepadStateUpdated?.Invoke(DeviceState);
            }
            else if (commandType == CommandType.MotionDataAck)
            {
                // Each axis is a 16-bit signed value read with BitConverter: gyro X, Y, Z from
                // bytes 5, 7 and 9, and accelerometer X, Y, Z from bytes 11, 13 and 15. Adding
                // 32768 shifts the range -32768..32767 onto 0..65535, so a raw -100 becomes 32668
                // and a raw 0 becomes 32768.
                const int int16MaxValue = 32768;
                int Gx = BitConverter.ToInt16(data, 5) + int16MaxValue;
                int Gy = BitConverter.ToInt16(data, 7) + int16MaxValue;
                int Gz = BitConverter.ToInt16(data, 9) + int16MaxValue;
                int Ax = BitConverter.ToInt16(data, 11) + int16MaxValue;
                int Ay = BitConverter.ToInt16(data, 13) + int16MaxValue;
                int Az = BitConverter.ToInt16(data, 15) + int16MaxValue;
                OnMotionDataUpdated?.Invoke(new MotionData()
                {
                    Ax = Ax,
                    Ay = Ay,
                    Az = Az,
                    Gx = Gx,
                    Gy = Gy,
                    Gz = Gz,
                });
            }
            else if (commandType == CommandType.ReadDeviceConfig)
            {
                DeviceState.Color = (DeviceColor)data[5];
                OnGamepadStateUpdated?.Invoke(DeviceState);
            }
            else if (commandType == CommandType.ProfileChangeNotice)
            {
                // Byte 5 names the profile that changed. A full re-read of it is queued, and the
                // flag makes its completion replace that profile rather than append it.
                var profileIndex = profilePacket.GetRawPacket()[5];

                var commands = GetReadProfileCommand(profileIndex);
                CommandQueue.Instance.Push(DeviceInfo, commands);
                IsReLoadProfile = true;
            }
        }

        public bool IsReLoadProfile { get; set; }
        #endregion

        #region RGB
        /// <summary>
        /// Reads nine colours from the first 27 payload bytes, three bytes each at offsets 0, 3,
        /// ..., 24.
        /// </summary>
        private KeyframeProfile ParseLightFrame(byte[] bytes)
        {
            var frame = new KeyframeProfile();
            var rgbs = new List<KeyframeRGB>();
            var offset = 0;
            for (int i = 0; i < 9; i++)
            {
                rgbs.Add(new KeyframeRGB(bytes.Skip(offset).Take(3)));
                offset += 3;
            }
            frame.RGBs = rgbs;
            return frame;
        }
        #endregion

        #region Fixed Command
        #region Profile

        /// <summary>
        /// Builds one 64-byte command per chunk of up to 55 bytes. Bytes 0 to 4 are a fixed header,
        /// byte 5 holds the profile number, bytes 6 and 7 hold the chunk's absolute offset high
        /// byte first, byte 8 holds its length, and the payload starts at byte 9. For offset 300,
        /// byte 6 is 1 and byte 7 is 44. Empty data gives an empty list.
        /// </summary>
        private List<byte[]> GetWriteProfileCommand(byte[] data, int profileNum, int offset)
        {
            var result = new List<byte[]>();
            int step = SINGLE_HID_PACKET_LENGTH;
            int currentDataRemainLength = data.Length;
            int count = (int)Math.Ceiling((float)currentDataRemainLength / step);
            for (int i = 0; i < count; i++)
            {
                int cmdOffset = offset + i * step;
                byte[] command = new byte[64];
                int dataLength = currentDataRemainLength > step ? step : currentDataRemainLength;

                command[0] = 0x0F;
                command[1] = 0x00;
                command[2] = 0x00;
                command[3] = 0x3C;
                command[4] = 0x03;
                command[5] = (byte)profileNum;
                command[6] = (byte)(cmdOffset / 256);
                command[7] = (byte)(cmdOffset % 256);
                command[8] = (byte)dataLength;
                // data.Length - currentDataRemainLength is this chunk's start within data. The
                // remainder can go negative after the last chunk, but by then the loop has already
                // run count times.
                Array.Copy(data, data.Length - currentDataRemainLength, command, 9, dataLength);
                currentDataRemainLength -= SINGLE_HID_PACKET_LENGTH;
                result.Add(command);
            }
            return result;
        }

        public List<byte[]> GetReadProfileCommand(int profileIndex)
        {
            return GetReadProfileCommand(profileIndex, 0, ProfileInfo.GetProfilePacketLength() - 1);
        }

        /// <summary>
        /// Splits the inclusive byte range start..end into read requests of at most 55 bytes. For
        /// start 0 and end 109, the 110 bytes give two requests of 55 bytes each, at offsets 0 and
        /// 55; when end is below start, no request is built.
        /// </summary>
        public List<byte[]> GetReadProfileCommand(int profileIndex, int start, int end)
        {
            var result = new List<byte[]>();
            int step = SINGLE_HID_PACKET_LENGTH;
            int totalRemainLength = end - start + 1;
            int count = (int)Math.Ceiling((float)totalRemainLength / step);
            for (int i = 0; i < count; i++)
            {
                int dataLength = totalRemainLength > step ? step : totalRemainLength;

                byte[] command = ProfilePacketInfo.GetBytes(CommandType.ReadProfile, profileIndex, start + i * step, dataLength, new byte[] { });

                totalRemainLength -= SINGLE_HID_PACKET_LENGTH;
                result.Add(command);
            }
            return result;
        }
        #endregion

        #region Calibration

        public void SetCalibrationState(CalibrationMode calibrationState)
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.CalibrationControl, new byte[] { (byte)calibrationState }));
        }
        #endregion  
        #endregion



        #region Misc Action
        public void ReadCurrentMode()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.ReadGamepadMode));
        }

        public void ReadDeviceState()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.ReadDeviceState));
        }

        public void ReadCurrentProfile()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Build(CommandType.ReadCurrentProfile));
        }

        public void GetDeviceColor()
        {
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.ReadDeviceConfig));
        }
        #endregion

        #region Profile Switch
        /// <summary>
        /// Updates the local index and raises OnProfileLoaded straight away, without waiting for a
        /// reply from the device.
        /// </summary>
        public void SwitchProfileIndex(int profileIndex)
        {
            Logger.Info($"{profileIndex}");
            DeviceInfo.CurrentProfileIndex = profileIndex;
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.SwitchProfile, new byte[] { (byte)profileIndex }));
            IsProfileLoading = false;
            OnProfileLoaded?.Invoke();
        }
        #endregion

        public void GotoUDiskMode()
        {
            Logger.Info(null);
            // Sent as a fixed raw packet instead of a message built from a CommandType.
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Raw(new byte[] { 0x0f, 0x17, 0x55, 0x88 }));
        }

        #region Gamepad Function

        public void SwitchGamepadMode(GamepadMode mode, MKeysFunction mKeysFunction)
        {
            Logger.Info($"{mode},{mKeysFunction}");
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.SwitchMode, new byte[] { (byte)mode, (byte)mKeysFunction }));
            // The mode read is queued right after the switch, in that order.
            ReadCurrentMode();
        }

        public void SetFeatureState(bool isEnable)
        {
            Logger.Info(isEnable);
            // The byte is inverted: enabling sends 0 and disabling sends 1.
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.SetFeatureState, new byte[] { (byte)(isEnable ? 0 : 1) }));
        }

        public void SetDeviceState(bool isDisable)
        {
            Logger.Info(isDisable);
            // Unlike SetFeatureState, true here sends 1.
            CommandQueue.Instance.Push(DeviceInfo, DeviceMessage.Immediate(CommandType.DisableDevice, new byte[] { (byte)(isDisable ? 1 : 0) }));
        }
        #endregion
    }
}
