/*
 * Converts one key's settings block: index, flag byte, turbo speed, an optional dead-zone pair and
 * the mapped key value, for 4 or 6 bytes.
 */
using System.Collections.Generic;
using TELBELIO.PELRAVEL.NextGeneration.Core.Profiles;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models.ProfileModels
{
    public class KeyProfile : ReversibleBaseModel
    {
        public const int PACKET_LENGTH = 4;
        public const int PACKET_LENGTH_WITH_DEAD_MODULE = 6;
        /// <summary>
        /// Parse and Serialize both check this flag. It must be set before Parse and left unchanged
        /// until Serialize, or the byte count (4 or 6) will not match the packet.
        /// </summary>
        public bool EnableDeadModule { get; set; }

        public KeyProfile(string keyName, IEnumerable<byte> rawData, bool autoParse = true) : base(rawData, autoParse)
        {
            KeyName = keyName;
        }

        public string KeyName { get; set; }

        public int Index { get; set; }
        public KeyBasicFlag KeyBasicFlag { get; set; }
        public int TurboSpeed { get; set; }
        public int DeadRange { get; set; }
        public int EdgeDeadRange { get; set; }
        /// <summary>
        /// Written only through Parse or MapKeyName, which stores the index that KeyMapDefine gives
        /// for a key name.
        /// </summary>
        public int MapValue { get; private set; }
        public string MapKeyName
        {
            get => KeyMapDefine.GetKey(MapValue);
            set => MapValue = KeyMapDefine.GetKeyIndex(value);
        }

        public override void Parse()
        {
            Index = TakeAInt();
            // The single flag byte is handed to KeyBasicFlag for bit-level parsing.
            KeyBasicFlag = new KeyBasicFlag(TakeBytes(1));
            TurboSpeed = TakeAInt();
            if (EnableDeadModule)
            {
                DeadRange = TakeAInt();
                EdgeDeadRange = TakeAInt();
            }
            MapValue = TakeAInt();
        }

        public override IEnumerable<byte> Serialize()
        {
            var bytes = new List<byte>() 
            {
                (byte)Index
            };
            bytes.AddRange(KeyBasicFlag.Serialize());
            bytes.Add((byte)TurboSpeed);
            if (EnableDeadModule)
            {
                bytes.Add((byte)DeadRange);
                bytes.Add((byte)EdgeDeadRange);
            }
            // Each field is written as one byte, so values above 255 do not survive the round
            // trip.
            bytes.Add((byte)MapValue);
            return bytes;
        }
    }
}
