/*
 * Sends one message over a named pipe whose name starts with pipeNamePrefix. It tries to connect
 * up to retryCount times, pausing retryDelayMs between tries, then sends, waits for the reply
 * (which it does not return) and disconnects.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace API_Coreliquid
{
    public static class C_OnDemandPipeClient
    {
        public static async Task SendAsync(string pipeNamePrefix, string message, int retryCount = 3, int retryDelayMs = 1000)
        {
            C_PipeClient client = null;
            for (int attempt = 1; attempt <= retryCount; attempt++)
            {
                client = new C_PipeClient(pipeNamePrefix);

                bool connected = await client.ConnectAsync();
                if (connected)
                    break;

                if (attempt < retryCount)
                {
                    DataCenter.Print($"🔁 連線失敗，{retryDelayMs}ms 後重試...（第 {attempt} 次）");
                    await Task.Delay(retryDelayMs);
                }
                else
                {
                    DataCenter.Print($"❌ 無法連線至伺服器（已重試多次）");
                }
            }


            // This also runs when every attempt failed; SendAndReceiveAsync then tries one more
            // connect and returns null if that fails too.
            await client.SendAndReceiveAsync(message);
            client.Disconnect();
        }
    }
}
