/*
 * Polls a local service in a loop and publishes the latest engine snapshots into DataCenter. On
 * each pass with MB support on and the engine ready, it requests JSON data and stores the
 * deserialized result. With VGA support on, it sends a fixed binary command, maps the reply onto a
 * struct, and either stores it or turns VGA polling off. FunTimer blocks its caller until
 * DataCenter.IsRunning turns false.
 */
using CS_CommonAPI.Manager;
using CS_CommonAPI;
using System.Text;
using static CS_CommonAPI.C_TransferStructData;
using System;

namespace UC_Dynamic
{
    internal static class CTimerUpdate
    {
        private static int iRatioCount;
        private static int iFantuneCount;

        internal static void FunTimer()
        {
            while (DataCenter.IsRunning)
            {

                if (DataCenter.SupportMB)
                {
                    if (DataCenter.SM_CC_Engine_Ready)
                    {
                        // Any failure while requesting or deserializing is swallowed, so one bad
                        // reply does not end the polling loop.
                        try
                        {
                            byte[] _tmp = C_Client.SendData(9999, DataCenter.CMD_CC_Engine_Data_Cur);
                            // A reply of one byte or less counts as no data and leaves the
                            // previous SM_CC_Engine in place.
                            if (_tmp.Length > 1)
                            {
                                Struct_CC_Engine _SM_CC_Engine = CS_CommonAPI.EX_JSON.JSONDeSerializer<Struct_CC_Engine>(Encoding.UTF8.GetString(_tmp));
                                if (_SM_CC_Engine != null)
                                {
                                    DataCenter.SM_CC_Engine = _SM_CC_Engine;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }

                if (DataCenter.SupportVGA)
                {

                    System.Threading.Thread.Sleep(1000);
                    byte[] _vga = C_Client.SendData(9999, new byte[] { 5, 3, 1, 8, 2, 0, 0, 1 });
                    if (_vga.Length > 1)
                    {
                        Struct_VGA_Engine _vgaEngine = C_TransferStructData.BytesToStructData<Struct_VGA_Engine>(_vga);
                        // Only counts from 1 to 99 are accepted. A reply with 0 or 100 clears
                        // SupportVGA, so later passes skip this block unless something sets the
                        // flag again.
                        if (_vgaEngine.AdapterCounts < 100 && _vgaEngine.AdapterCounts != 0)
                        {
                            DataCenter.VGA_Engine = _vgaEngine;
                        }
                        else
                        {
                            DataCenter.SupportVGA = false;
                        }
                    }

                }

                // Checked before the trailing sleep so that a stop seen here exits without waiting
                // another second.
                if (!DataCenter.IsRunning) break;

                System.Threading.Thread.Sleep(1000);
            }
        }
    }
}
