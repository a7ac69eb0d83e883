/*
 * Sends one message over a local named pipe, building a new client for each call. It makes up to
 * retryCount connection attempts spaced retryDelayMs apart, then does one send-and-receive whose
 * reply is discarded, then disconnects.
 */
namespace UC_Coreliquid
{
    public static class C_OnDemandPipeClient
    {
        public static async System.Threading.Tasks.Task SendAsync(string pipeNamePrefix, string message, int retryCount = 3, int retryDelayMs = 1000)
        {
            C_PipeClient client = null;
            for (int attempt = 1; attempt <= retryCount; attempt++)
            {
                // A failed ConnectAsync has already disposed its stream, so each retry starts from
                // a new client.
                client = new C_PipeClient(pipeNamePrefix);
                if (await client.ConnectAsync())
                    break;

                if (attempt < retryCount)
                {
                    DataCenter.Print($"🔁 連線失敗，{retryDelayMs}ms 後重試...（第 {attempt} 次）");
                    await System.Threading.Tasks.Task.Delay(retryDelayMs);
                }
                else
                    DataCenter.Print("❌ 無法連線至伺服器（已重試多次）");
            }

            // After the last failed attempt the send below goes through its own reconnect check,
            // which opens a fresh stream.
            await client.SendAndReceiveAsync(message);
            client.Disconnect();
        }
    }
}
