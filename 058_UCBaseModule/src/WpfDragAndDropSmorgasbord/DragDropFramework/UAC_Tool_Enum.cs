using System;

namespace WpfDragAndDropSmorgasbord.DragDropFramework
{
    /// <summary>
    /// Specifies the actions that can be performed by the consumer of the dragged data.
    /// </summary>
    [Flags]
    public enum DataConsumerActions
    {

        /// <summary>
        /// Each event has its own bit, so AllowDropMask (0xF) is all four OR'd together.
        /// </summary>
        DragEnter = 0x1,
        DragOver = 0x2,
        Drop = 0x4,
        DragLeave = 0x8,

        /// <summary>
        /// None is zero, so it cannot be found with HasFlag and needs an equality check.
        /// </summary>
        None = 0x0,
        AllowDropMask = 0xF,
    }

    /// <summary>
    /// Specifies the actions that can be performed by the provider of the dragged data.
    /// </summary>
    [Flags]
    public enum DataProviderActions
    {
        /// <summary>
        /// Separate bits let a provider report any mix of these callbacks; None means no bits are
        /// set.
        /// </summary>
        QueryContinueDrag = 0x0001,
        GiveFeedback = 0x0002,
        DoDragDrop_Done = 0x0004,
        None = 0x0,
    }
}
