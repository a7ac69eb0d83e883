/*
 * Sets or reads the state of every radio exposed by a media radio manager, enumerating its radio
 * instances by index. Both methods return the first nonzero code from any interface call, and -1
 * when an exception is thrown.
 */
using API_Base_Module;

namespace OmApSvcBroker.CS
{
    public class RadioManager
    {
        /// <summary>
        /// 設定所有無線裝置的狀態
        /// </summary>
        public static int SetRadioStatus(IMediaRadioManager _IMediaRadioManager, DEVICE_RADIO_STATE RadioState)
        {
            // Radios are switched in order. A failure on one stops the loop, so earlier radios
            // keep the new state and later ones are left untouched; with zero radios the result is
            // 0.
            int ret = 0;
            try
            {
                uint dwRadioCount = 0;
                uint dwCounter = 0;
                IRadioInstanceCollection radioInstance;

                ret = _IMediaRadioManager.GetRadioInstances(out radioInstance);
                if (ret != 0)
                {
                    return ret;
                }

                ret = radioInstance.GetCount(out dwRadioCount);
                if (ret != 0)
                {
                    return ret;
                }
                for (dwCounter = 0; dwCounter < dwRadioCount; dwCounter++)
                {
                    IRadioInstance RadioInterface;
                    ret = radioInstance.GetAt(dwCounter, out RadioInterface);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    ret = RadioInterface.SetRadioState(RadioState, 5u);
                    if (ret != 0)
                    {
                        return ret;
                    }
                }
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        public static int GetRadioStatus(IMediaRadioManager _IMediaRadioManager, out DEVICE_RADIO_STATE RadioState)
        {
            int ret = 0;
            uint dwRadioCount = 0;
            uint dwCounter = 0;
            // With no radios the caller gets DRS_RADIO_ON and a result of 0.
            RadioState = DEVICE_RADIO_STATE.DRS_RADIO_ON;
            try
            {
                IRadioInstanceCollection radioInstance;

                ret = _IMediaRadioManager.GetRadioInstances(out radioInstance);
                if (ret != 0)
                {
                    return ret;
                }

                ret = radioInstance.GetCount(out dwRadioCount);
                if (ret != 0)
                {
                    return ret;
                }
                for (dwCounter = 0; dwCounter < dwRadioCount; dwCounter++)
                {
                    IRadioInstance RadioInterface;
                    ret = radioInstance.GetAt(dwCounter, out RadioInterface);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    // Each radio overwrites RadioState, so the reported value is the last radio's
                    // state. With a first radio off and a second on, DRS_RADIO_ON is reported.
                    ret = RadioInterface.GetRadioState(out RadioState);
                    if (ret != 0)
                    {
                        return ret;
                    }
                }
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }



    }
}
