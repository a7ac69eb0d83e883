/*
 * USB event codes; zero is Unknow.
 */
namespace ixleRex
{
    #region ---USB Event---
    public enum USBEventType
    {
        Unknow = 0x0000,
        CreationEvent = 0x0001,
        DeletionEvent = 0x0002
    }
    #endregion
}
