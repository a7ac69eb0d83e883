/*
 * Declares the radio state values and a COM interface for a radio manager, with an empty
 * RadioManager class beside them.
 */
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace API_Base_Module
{
    class RadioManager
    {

	}

	#region  WLAN
	public enum DEVICE_RADIO_STATE
	{
		DRS_RADIO_ON = 0,
		DRS_SW_RADIO_OFF = 1,
		DRS_HW_RADIO_OFF = 2,
		DRS_SW_HW_RADIO_OFF = 3,
		DRS_HW_RADIO_ON_UNCONTROLLABLE = 4,
		DRS_RADIO_INVALID = 5,
		DRS_HW_RADIO_OFF_UNCONTROLLABLE = 6,
		/// <summary>
		/// Shares the value 6 with DRS_HW_RADIO_OFF_UNCONTROLLABLE, marking the top of the range
		/// rather than a separate state.
		/// </summary>
		DRS_RADIO_MAX = 6,
	};

	[ComImport]
    [Guid("6CFDCAB5-FC47-42A5-9241-074B58830E73")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaRadioManager
    {
        int GetRadioInstances([MarshalAs(UnmanagedType.Interface)] out IRadioInstanceCollection ppCollection);

        int OnSystemRadioStateChange(SYSTEM_RADIO_STATE sysRadioState, uint uTimeoutSec);
    }
    #endregion

}
