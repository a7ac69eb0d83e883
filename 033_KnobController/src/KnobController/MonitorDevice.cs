/*
 * Describes one opened HID monitor: its handle, the model index and ID read from it, its
 * enumeration slot, and whether opening and both queries succeeded; the parameterless constructor
 * makes an entry marked not initialized with a zero handle.
 */
using System;

namespace KnobController
{
    public class MonitorDevice
    {
        public bool InitStatus;
        public IntPtr Handle;
        public byte ModelIndex;
        public int ID;
        public int Index;

        public MonitorDevice()
        {
            InitStatus = false;
            Handle = IntPtr.Zero;
            ModelIndex = 0;
            ID = 0;
            Index = 0;
        }

        public MonitorDevice(IntPtr Handle, byte ModelIndex, int ID, int Index)
        {
            this.InitStatus = true;
            this.Handle = Handle;
            this.ModelIndex = ModelIndex;
            this.ID = ID;
            this.Index = Index;
        }
        
    }
}
