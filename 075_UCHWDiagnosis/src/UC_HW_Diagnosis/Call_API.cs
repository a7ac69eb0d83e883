/*
 * Sends diagnosis commands to the service through CS_CommonAPI.C_Client and keeps the task name,
 * result and times in fields shared between calls. AutoScan only sends the start command. HDMI
 * runs the check, and HDMI_File then writes its log through DataCenter.create_File, so HDMI must
 * run first to set task, result and start. Sleep picks the S3 path or the modern-standby path from
 * the service's answer.
 */
using System;
using System.Text;

namespace UC_HW_Diagnosis
{
	class Call_API
	{
		#region Variable
		internal string task;
		internal string result;
		internal string context;
		internal DateTime start;
		internal DateTime end;
		#endregion

		#region AutoScan
		internal void AutoScan()//一進來就掃描
		{
			task = "AutoScan";
			CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_AutoScan_Start);
		}
		#endregion

		#region HDMI
		/// <summary>
		/// Input 1 sends the HDMI start command and keeps the UTF-8 reply when it is longer than
		/// one byte. Input 3 sets "Cancelled". Any other input, or a short reply, returns the
		/// result left from an earlier call.
		/// </summary>
		internal string HDMI(int input)
		{
			task = "HDMI";
			start = DateTime.Now;

			if (input == 1)
			{
				byte[] Buffer = null;
				Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_HDMI_Start);

				if (Buffer.Length > 1)
					result = System.Text.Encoding.UTF8.GetString(Buffer);
			}
			else if (input == 3)
				result = "Cancelled";

			return result;
		}
		/// <summary>
		/// Input 2 overrides the result with "Failed" and logs a line saying the software check
		/// passed but the user chose fail. Any other input keeps the result and adds no context.
		/// </summary>
		internal void HDMI_File(int input)
		{
			if (input == 2)
			{
				result = "Failed";
				context = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + " SW check pass, but user choose fail.\n";
			}

			else
				context = "";

			end = DateTime.Now;
			DataCenter.create_File.File_Create(task, result, context, start, end);
		}
		#endregion

		#region Sleep

		/// <summary>
		/// Returns "Pass" once the start command for the reported sleep type has been sent. It
		/// returns "Failed" for an unknown type, a reply of one byte or less, a modern-standby
		/// check answer other than "Y" or "N", no "Y" within the wait, or any exception. It also
		/// overwrites the shared result field.
		/// </summary>
		internal string Sleep()
		{
			try
			{
				byte[] Buffer = null;
				Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_Type);

				if (Buffer.Length > 1)
				{
					result = System.Text.Encoding.UTF8.GetString(Buffer);
					//結果回傳S3 OR AoAc
					if (result == "S3")
					{
						Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_S3_Start);
						return "Pass";
					}
					else if (result == "AoAc")
					{
						Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_Modern_Check);
						result = System.Text.Encoding.UTF8.GetString(Buffer);
						if (result == "Y")
						{
							Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_Modern_Start);
							return "Pass";
						}
						else if (result == "N")
						{
							// After the install request, this polls every second until the check
							// answers "Y", for at most 120 s; without a "Y" by then the test fails.
							Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_Modern_Install);
							for (int i = 0; result != "Y" && i < 120; i++)
							{
								Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_Modern_Check);
								result = System.Text.Encoding.UTF8.GetString(Buffer);
								System.Threading.Thread.Sleep(1000);
							}
							if (result != "Y")
								return "Failed";
							Buffer = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.HD_Diag_Sleep_Modern_Start);
							return "Pass";
						}
					}
				}
			}
			catch { }
			return "Failed";
		}
		#endregion
	}
}
