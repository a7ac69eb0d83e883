/*
 * Builds and sends a component message made of Type's first two bytes, truncated or zero-padded to
 * two, followed by Device's UTF-8 bytes.
 */
using CS_CommonAPI;
using System;
using System.Text;
using static UC_Liberator.DataCenter;

namespace UC_Liberator
{
    public static class ComponentSync
    {
        public static void SetMysticLightSync(byte[] Type, string Device)
        {
            byte[] Data_D = Encoding.UTF8.GetBytes(Device);
            Array.Resize(ref Type, 2 + Data_D.Length);
            Array.Copy(Data_D, 0, Type, 2, Data_D.Length);
            C_Client.SendData(ComponentID, Type);
        }
    }
}
