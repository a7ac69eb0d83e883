/*
 * Gives the control a byte-backed enum that names the media-key actions, each member holding that
 * action's one-byte code.
 */
using HidSharp;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_GM41W_New : UserControl
    {
        /// <summary>
        /// The byte backing lets each member cast directly to a single byte with no truncation.
        /// </summary>
        public enum Function_Media : byte
        {
            Track_Next = 0xb5,  // 下一首歌
            Track_Pre = 0xb6,   // 上一首歌
            Stop = 0xb7,    // Stop
            Play_Pause = 0xcd,  // 播放暂停
            Mute = 0xe2,    // 靜音
            Vol_Inc = 0xe9, // 增加音量
            Vol_Dec = 0xea, // 降低音量
        }
    }
}
