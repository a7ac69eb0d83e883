using System.Runtime.CompilerServices;

namespace UC_Gaming_Gear.PELRAVELGamePadModels
{
    /// <summary>
    /// 韌體更新狀態
    /// </summary>
    public enum UpdateState
    {
        /// <summary>
        /// 準備就緒，尚未開始更新韌體
        /// </summary>
        Ready,
        /// <summary>
        /// 更新韌體進行中
        /// </summary>
        Updating,
        /// <summary>
        /// 完成韌體更新
        /// </summary>
        Finished,
        /// <summary>
        /// 韌體更新失敗
        /// </summary>
        Failed
    }
}
