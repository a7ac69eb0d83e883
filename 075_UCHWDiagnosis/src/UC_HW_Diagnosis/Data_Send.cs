/*
 * Sends an action string to the service. Its UTF-8 bytes go after the first eight bytes of the
 * shared DataCenter.CMD_ActionData buffer, which is resized to fit, and the input is echoed to the
 * console when the reply is a single byte 1.
 */
using System;
using System.Text;

namespace UC_HW_Diagnosis
{
	class Data_Send
	{
		private Byte[] Bytes_SendDuetAction;
		internal void Data_ActionData(String input)
		{
			Bytes_SendDuetAction = Encoding.UTF8.GetBytes(input);
			Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendDuetAction.Length);
			Array.Copy(Bytes_SendDuetAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendDuetAction.Length);
			byte[] ack = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);

			if (ack.Length == 1 && ack[0] == 1)
			{
				Console.WriteLine(input) ;
			}
		}
	}
}
