/*
 * Reads battery data from WMI Win32_Battery. Battery_Test records the start time, stores the
 * charge-state code from Check_Info(1) in check and result, and stores the charge percentage from
 * Check_Info(2) in origin.
 */
using System;
using System.Linq;
using System.Management;

namespace UC_HW_Diagnosis
{
	class Battery
	{
		#region Variable
		internal DateTime start;
		internal int check;
		internal int remain;
		internal int origin;
		internal int result;
		internal DateTime end;
		#endregion
		internal int Battery_Test()
		{
			result = 3;
			start = DateTime.Now;

			// check is a field; Check_Info(1) resets it before computing the sum.
			check = Check_Info(1);
			origin = Check_Info(2);
			result = check;
			return result;
		}
		/// <summary>
		/// Uses only the first battery returned. For input 1, a BatteryStatus of "1" adds 1 and a
		/// charge above 89 or below 16 adds 4, so the codes are 1, 4 or 5, or 2 when neither holds;
		/// for example, status 2 at 50% gives 2. Input 2 returns the percentage. No battery, any
		/// other input, or an error gives 0.
		/// </summary>
		internal int Check_Info(int input)
		{
			try
			{
				ObjectQuery Battery_Object = new ObjectQuery("select BatteryStatus, EstimatedChargeRemaining from Win32_Battery");
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Battery_Object);

				foreach (ManagementObject batteryObject in searcher.Get())
				{
					if (input == 1)
					{
						//是否在充電
						check = 0;
						if (batteryObject["BatteryStatus"].ToString() == "1")
							check = 1;

						remain = Convert.ToInt16(batteryObject["EstimatedChargeRemaining"]);
						if (remain > 89 || remain < 16)
							check = check + 4;

						if (check == 1 || check == 4 || check == 5)
							return check;
						else
							return 2;
					}
					else if (input == 2)
					{
						remain = Convert.ToInt16(batteryObject["EstimatedChargeRemaining"]);
						return remain;
					}
				}
			}
			catch { }
			return 0;
		}
	}
}
