/*
 * Reads and writes a controller profile as a flat byte sequence. ReversibleBaseModel keeps a read
 * cursor over the raw bytes, and each subclass's Parse takes its fields in a fixed order and
 * width; its Serialize writes the same fields back in that order. ProfileInfo walks the top-level
 * layout and hands each fixed-size slice to a nested model, which parses that slice with its own
 * cursor starting at 0. Trigger profiles in turn embed a six-byte key profile and a five-byte
 * linear module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Profiles;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels;

public class ProfileInfo : ReversibleBaseModel
{
    /// <summary>
    /// This order is the order of the 16 four-byte key slots in the profile; both Parse and
    /// Serialize walk it.
    /// </summary>
    public static readonly string[] NORMAL_KEYS = ["Up", "Down", "Left", "Right", "L1", "R1", "L3", "R3", "CRO", "CIR", "SQU", "TRI", "HOME", "SEL", "STA", "Camera"];

    public ProfileInfo(IEnumerable<byte> rawData)
        : base(rawData)
    {

    }


    /// <summary>
    /// M1, M2, L2 and R2 return their embedded basic key profile; any other name is searched in
    /// KeyProfiles, giving null when it is not there.
    /// </summary>
    public KeyProfile this[string keyName]
    {
        get
        {
            if (keyName == "M1")
            {
                return M1.BasicKeyProfile;
            }
            else if (keyName == "M2")
            {
                return M2.BasicKeyProfile;
            }
            else if (keyName == "L2")
            {
                return L2.BasicKeyProfile;
            }
            else if (keyName == "R2")
            {
                return R2.BasicKeyProfile;
            }
            return KeyProfiles.FirstOrDefault(x => x.KeyName == keyName);
        }
    }

    public static int GetProfilePacketLength()
    {
        // Sums the slices Parse takes: 58 bytes of leading fields (32+1+1+2+5+10+2+5), 16 keys × 4
        // = 64, two function keys, 11 each for L2 and R2 = 22, and 16 each for the sticks = 32.
        // That makes 176 plus twice the function key length.
        return 58 + (NORMAL_KEYS.Length * 4) + (FunctionKeyProfile.GetPacketLength() * 2) + 22 + 32;
    }

    public IEnumerable<byte> CustomData { get; set; }
    public bool LiftToWakeupEn { get; set; }

    public byte ReportRate { get; set; }
    public MotorModule MotorModule { get; set; }
    public AudioModule AudioModule { get; set; }
    public SensorModule SensorModule { get; set; }
    public ShiftModule ShiftModule { get; set; }
    public ExtendModule ExtendModule { get; set; }
    public IEnumerable<KeyProfile> KeyProfiles { get; set; }
    public FunctionKeyProfile M1 { get; set; }
    public FunctionKeyProfile M2 { get; set; }
    public TriggerKeyProfile L2 { get; set; }
    public TriggerKeyProfile R2 { get; set; }
    public StickKeyProfile LeftStick { get; set; }
    public StickKeyProfile RightStick { get; set; }
    public LightProfile Light { get; set; }
    public ExtendModule1 ExtendModule1 { get; set; }

    /// <summary>
    /// Fields are read strictly in byte order. Changing an order or a width shifts every later
    /// field, so the change must be mirrored in Serialize and GetProfilePacketLength.
    /// </summary>
    public override void Parse()
    {
        CustomData = TakeBytes(32);
        // Stored inverted: a raw 1 means off and any other byte means on. A raw 0 reads as
        // LiftToWakeupEn true, and Serialize writes it back as 0.
        LiftToWakeupEn = !TakeABool();
        ReportRate = TakeAByte();
        MotorModule = new(TakeBytes(2));
        AudioModule = new(TakeBytes(5));
        SensorModule = new(TakeBytes(10));
        ShiftModule = new(TakeBytes(2));
        ExtendModule = new(TakeBytes(5));

        var keyList = new List<KeyProfile>();
        foreach (var k in NORMAL_KEYS)
        {
            keyList.Add(new KeyProfile(k, TakeBytes(4), true));
        }
        KeyProfiles = keyList;
        // M2's bytes come before M1's, and Serialize keeps the same order.
        M2 = new FunctionKeyProfile(nameof(M2), TakeBytes(FunctionKeyProfile.GetPacketLength()));
        M1 = new FunctionKeyProfile(nameof(M1), TakeBytes(FunctionKeyProfile.GetPacketLength()));
        L2 = new TriggerKeyProfile(nameof(L2), TakeBytes(11));
        R2 = new TriggerKeyProfile(nameof(R2), TakeBytes(11));
        LeftStick = new StickKeyProfile(nameof(LeftStick), TakeBytes(16));
        RightStick = new StickKeyProfile(nameof(RightStick), TakeBytes(16));
    }

    public override IEnumerable<byte> Serialize()
    {
        List<byte> list = new();
        list.AddRange(CustomData);
        list.Add(Convert.ToByte(!LiftToWakeupEn));
        list.Add(ReportRate);
        list.AddRange(MotorModule.Serialize());
        list.AddRange(AudioModule.Serialize());
        list.AddRange(SensorModule.Serialize());
        list.AddRange(ShiftModule.Serialize());
        list.AddRange(ExtendModule.Serialize());
        foreach (var key in NORMAL_KEYS)
        {
            // Keys are written in NORMAL_KEYS order, whatever order KeyProfiles holds; First
            // throws if a key name is missing.
            list.AddRange(KeyProfiles.First(x => x.KeyName == key).Serialize());
        }
        list.AddRange(M2.Serialize());
        list.AddRange(M1.Serialize());
        list.AddRange(L2.Serialize());
        list.AddRange(R2.Serialize());
        list.AddRange(LeftStick.Serialize());
        list.AddRange(RightStick.Serialize());
        return list;
    }
}

/// <summary>
/// Base for models that map a byte slice to properties and back. ReadOffset is the cursor shared by
/// all the Take and Read helpers and starts at 0.
/// </summary>
public abstract class ReversibleBaseModel
{
    private IEnumerable<byte> RawData { get; set; }
    private int ReadOffset { get; set; }

    /// <summary>
    /// With autoParse, Parse runs inside this base constructor, before the derived constructor
    /// body. A subclass whose Parse needs values set in its own constructor passes false and calls
    /// Parse itself.
    /// </summary>
    public ReversibleBaseModel(IEnumerable<byte> rawData, bool autoParse = true)
    {
        RawData = rawData;
        if (autoParse)
            Parse();
    }

    protected byte TakeAByte()
    {
        // ElementAt throws ArgumentOutOfRangeException when the cursor is past the end of the raw
        // data.
        return RawData.ElementAt(ReadOffset++);
    }

    /// <summary>
    /// Reads a single byte widened to int, so the value is 0–255.
    /// </summary>
    protected int TakeAInt()
    {
        return RawData.ElementAt(ReadOffset++);
    }
    protected bool TakeABool()
    {
        // Only a byte of exactly 1 reads as true; 2 or 255 read as false.
        return RawData.ElementAt(ReadOffset++) == 1;
    }
    /// <summary>
    /// Tests one bit of the current byte without moving the cursor, so several bits can be read
    /// from one byte before MoveToNext.
    /// </summary>
    protected bool ReadABit(int bitIndex)
    {
        return RawData.ElementAt(ReadOffset).IsBitSet(bitIndex);
    }

    protected void MoveToNext()
    {
        ReadOffset++;
    }

    protected IEnumerable<byte> GetRawData()
    {
        return RawData;
    }

    protected IEnumerable<byte> TakeBytes(int countOfBytes)
    {
        // Skip and Take are deferred: the offset is fixed now, but the bytes are taken from
        // RawData whenever the result is enumerated. The cursor moves by the full count even when
        // fewer bytes remain.
        var data = RawData.Skip(ReadOffset).Take(countOfBytes);
        ReadOffset += countOfBytes;
        return data;
    }
    public abstract IEnumerable<byte> Serialize();
    public abstract void Parse();
}

public class SensorModule : ReversibleBaseModel
{
    public const int PACKET_LENGTH = 10;
    public SensorModule(IEnumerable<byte> rawData) : base(rawData, true)
    {
    }

    public byte ModuleFlag { get; set; }
    public bool SensorSwitch { get; set; }
    public int QuickKey { get; set; }
    public int Sensitivity { get; set; }
    public int AntiDeadzone { get; set; }
    public int OriginalData1 { get; set; }
    public int TargetData1 { get; set; }
    public int OriginalData2 { get; set; }
    public int TargetData2 { get; set; }
    public int MapSelection { get; set; }

    /// <summary>
    /// Ten single bytes, one per property, matching PACKET_LENGTH; Serialize casts each int back to
    /// a byte, so 300 would be written as 44.
    /// </summary>
    public override void Parse()
    {
        ModuleFlag = TakeAByte();
        SensorSwitch = TakeABool();
        QuickKey = TakeAInt();
        Sensitivity = TakeAInt();
        AntiDeadzone = TakeAInt();
        OriginalData1 = TakeAInt();
        TargetData1 = TakeAInt();
        OriginalData2 = TakeAInt();
        TargetData2 = TakeAInt();
        MapSelection = TakeAInt();
    }

    public override IEnumerable<byte> Serialize()
    {
        return [
            ModuleFlag,
            Convert.ToByte(SensorSwitch),
            (byte)QuickKey,
            (byte)Sensitivity,
            (byte)AntiDeadzone,
            (byte)OriginalData1,
            (byte)TargetData1,
            (byte)OriginalData2,
            (byte)TargetData2,
            (byte)MapSelection];
    }
}
public class ShiftModule : ReversibleBaseModel
{
    public const int PACKET_LENGTH = 2;
    public ShiftModule(IEnumerable<byte> rawData) : base(rawData, true)
    {

    }

    public bool ShiftEn { get; set; }

    public int ShiftValue { get; set; }

    public override void Parse()
    {
        // Two bytes: the enable flag, then the shift value.
        ShiftEn = TakeABool();
        ShiftValue = TakeAInt();
    }
    public override IEnumerable<byte> Serialize()
    {
        return [Convert.ToByte(ShiftEn), (byte)ShiftValue];
    }
}
public class StickKeyProfile : ReversibleBaseModel
{
    public const int PACKET_LENGTH = 16;
    public StickKeyProfile(string keyName, IEnumerable<byte> rawData) : base(rawData, true)
    {
        KeyName = keyName;
    }

    public string KeyName { get; set; }
    public bool StickEn { get; set; }
    public bool DeadzoneEn { get; set; }

    public int Deadzone { get; set; }

    public bool MapEn { get; set; }
    public bool FlipX { get; set; }

    public bool FlipY { get; set; }

    public int MapValue { get; private set; }

    /// <summary>
    /// Converts to and from MapValue through KeyMapDefine; since MapValue has no public setter, it
    /// changes only here or in Parse.
    /// </summary>
    public string MapKeyName
    {
        get { return KeyMapDefine.GetKey(MapValue); }
        set { MapValue = KeyMapDefine.GetKeyIndex(value); }
    }

    public bool TargetEn { get; set; }

    public int TargetValue { get; set; }

    public bool EdgeDeadzoneEn { get; set; }

    public int EdgeDeadzone { get; set; }

    public LinearModule LinearModule { get; set; }

    public override void Parse()
    {
        // Eleven single bytes followed by a five-byte linear module, the 16 bytes of
        // PACKET_LENGTH.
        StickEn = TakeABool();
        DeadzoneEn = TakeABool();
        Deadzone = TakeAInt();
        MapEn = TakeABool();
        FlipX = TakeABool();
        FlipY = TakeABool();
        MapValue = TakeAInt();
        TargetEn = TakeABool();
        TargetValue = TakeAInt();
        EdgeDeadzoneEn = TakeABool();
        EdgeDeadzone = TakeAInt();
        LinearModule = new(TakeBytes(5));
    }

    public override IEnumerable<byte> Serialize()
    {
        var list = new List<byte>([
            Convert.ToByte(StickEn),
            Convert.ToByte(DeadzoneEn),
            (byte)Deadzone,
            Convert.ToByte(MapEn),
            Convert.ToByte(FlipX),
            Convert.ToByte(FlipY),
            (byte)MapValue,
            Convert.ToByte(TargetEn),
            (byte)TargetValue,
            Convert.ToByte(EdgeDeadzoneEn),
            (byte)EdgeDeadzone]);
        list.AddRange(LinearModule.Serialize());
        return list;
    }
}

public class TriggerKeyBasicFlag : ReversibleBaseModel
{
    public const int PACKET_LENGTH = 1;
    public TriggerKeyBasicFlag(IEnumerable<byte> rawData) : base(rawData, true)
    {
    }

    public bool KeyTurboEn { get; set; }
    public bool KeyDeadEn { get; set; }
    public bool KeyMapEn { get; set; }
    public bool KeyLinearEn { get; set; }
    public bool Reserve1 { get; set; }
    public bool Reserve2 { get; set; }
    public bool Reserve3 { get; set; }
    public bool Reserve4 { get; set; }

    public override void Parse()
    {
        // All eight flags are bits of the one byte at the cursor; the cursor is not advanced
        // because the model holds a single byte.
        KeyTurboEn = ReadABit(0);
        KeyDeadEn = ReadABit(1);
        KeyMapEn = ReadABit(2);
        KeyLinearEn = ReadABit(3);
        Reserve1 = ReadABit(4);
        Reserve2 = ReadABit(5);
        Reserve3 = ReadABit(6);
        Reserve4 = ReadABit(7);
    }

    public override IEnumerable<byte> Serialize()
    {
        // The flags are listed in reverse of their Parse bit order before BoolsToByte packs them
        // into one byte.
        return [new bool[] {
            Reserve4, Reserve3, Reserve2, Reserve1,
            KeyLinearEn, KeyMapEn, KeyDeadEn, KeyTurboEn
        }.BoolsToByte()];
    }
}
/// <summary>
/// 6 bytes for key basic flag, index 5 bytes include function flag, turbo value etc...
/// 5 bytes for linear module
/// </summary>
public class TriggerKeyProfile : ReversibleBaseModel
{
    public const int PACKET_LENGTH = 11;
    /// <summary>
    /// Passes false to the base so that Parse runs after KeyName is set, because Parse gives the
    /// embedded key profile that name.
    /// </summary>
    public TriggerKeyProfile(string keyName, IEnumerable<byte> rawData) : base(rawData, false)
    {
        KeyName = keyName;
        Parse();
    }

    public string KeyName { get; set; }
    public KeyProfile BasicKeyProfile { get; set; }
    public LinearModule LinearModule { get; set; }

    public override void Parse()
    {
        // Parse is called after the initializer, so EnableDeadModule is already true while the six
        // bytes are read.
        BasicKeyProfile = new(KeyName, TakeBytes(6), false)
        {
            EnableDeadModule = true
        };
        BasicKeyProfile.Parse();
        LinearModule = new(TakeBytes(5));
    }

    public override IEnumerable<byte> Serialize()
    {
        var list = new List<byte>();
        list.AddRange(BasicKeyProfile.Serialize());
        list.AddRange(LinearModule.Serialize());
        return list;
    }
}
