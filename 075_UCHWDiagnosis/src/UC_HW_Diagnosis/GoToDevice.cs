/*
 * Marks work as finished and, when a go-to-device request is pending, clears it and forwards it to
 * MainUI.
 */
namespace UC_HW_Diagnosis
{
	class GoToDevice
	{
		internal void Working_End()
		{
			DataCenter.Working = false;
			if (DataCenter.GoToMyDevice)
			{
				DataCenter.GoToMyDevice = false;
				DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_GotoMyDevice);
			}
		}
	}
}
