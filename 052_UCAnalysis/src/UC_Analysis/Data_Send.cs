/*
 * Sends a UTF-8 text action over CS_CommonAPI.C_Client and echoes it to the console when the reply
 * is the single byte 1.
 */
using System;
using System.Text;

namespace UC_Analysis
{
    class Data_Send
    {
        byte[] Bytes_SendDuetAction;

        internal void Data_send(string input)
        {
            //Duet Action
            Bytes_SendDuetAction = Encoding.UTF8.GetBytes(input);
            // Array.Resize keeps the first 8 bytes of CMD_ActionData as they were and the text
            // goes after them, e.g. "ab" gives a 10-byte array.
            Array.Resize(ref DataCenter.CMD_ActionData, 8 + Bytes_SendDuetAction.Length);
            Array.Copy(Bytes_SendDuetAction, 0, DataCenter.CMD_ActionData, 8, Bytes_SendDuetAction.Length);
            byte[] result = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
            if (result.Length == 1 && result[0] == 1)
            {
                Console.WriteLine(input);
            }
        }
    }
}
