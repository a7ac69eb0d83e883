/*
 * A line-based request/response client over a local named pipe whose name is the given prefix plus
 * "_DataPipe". ConnectAsync opens the stream and wraps it in a reader and an auto-flushing writer.
 * SendAndReceiveAsync writes one line and waits for one reply line, each step under its own
 * timeout and lock. A connect failure, a read timeout or a write IOException ends in Disconnect,
 * which disposes the stream and sets it to null. The next send then sees IsConnected as false and
 * reconnects with a new stream.
 */
using System.Threading;

namespace UC_Coreliquid
{
    public class C_PipeClient
    {
        private System.IO.Pipes.NamedPipeClientStream _dataClient = null;
        private System.IO.StreamReader _dataReader = null;
        private System.IO.StreamWriter _dataWriter = null;
        /// <summary>
        /// This is false once Disconnect has released the stream, and that is what makes
        /// SendAndReceiveAsync reconnect.
        /// </summary>
        public bool IsConnected => _dataClient?.IsConnected ?? false;
        private string _dataPipeName = "_DataPipe";
        private string _fullPipeName = null;

        /// <summary>
        /// The write and read phases have separate one-slot gates, so the write gate is already
        /// released while a caller waits for its reply.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _dataReadLock = new System.Threading.SemaphoreSlim(1, 1);
        private readonly System.Threading.SemaphoreSlim _dataWriteLock = new System.Threading.SemaphoreSlim(1, 1);

        public C_PipeClient(string spipename)
        {
            _fullPipeName = spipename + _dataPipeName;
            _dataClient = new System.IO.Pipes.NamedPipeClientStream(".", _fullPipeName, System.IO.Pipes.PipeDirection.InOut);
        }

        public async System.Threading.Tasks.Task<bool> ConnectAsync(int timeoutMs = 3000)
        {
            try
            {
                // Disconnect leaves this field null, so a reconnect needs a new stream object,
                // because a disposed stream cannot be connected again.
                if (_dataClient == null)
                    _dataClient = new System.IO.Pipes.NamedPipeClientStream(".", _fullPipeName, System.IO.Pipes.PipeDirection.InOut);
                // This throws TimeoutException if no server accepts within timeoutMs, and the
                // catch turns that into a disconnect and a false result.
                await _dataClient.ConnectAsync(timeoutMs);
                System.Console.WriteLine("✅ 已成功連線到伺服器的資料管道");

                _dataReader = new System.IO.StreamReader(_dataClient);
                // AutoFlush pushes every written line onto the pipe at once, so the server can
                // read it without waiting for a buffer to fill.
                _dataWriter = new System.IO.StreamWriter(_dataClient) { AutoFlush = true };
                return true;
            }
            catch (System.Exception e)
            {
                Disconnect();
                DataCenter.Print("ConnectAsync : " + e.Message);
                return false;
            }
        }

        private async System.Threading.Tasks.Task<bool> WriteLineWithTimeoutAsync(System.IO.StreamWriter writer, string message, int timeoutMs)
        {
            using (var cts = new System.Threading.CancellationTokenSource())
            {
                var writeTask = writer.WriteLineAsync(message);
                var delayTask = System.Threading.Tasks.Task.Delay(timeoutMs, cts.Token);

                // Whichever task finishes first decides the result, and cancelling the delay
                // afterwards stops its timer.
                var completed = await System.Threading.Tasks.Task.WhenAny(writeTask, delayTask);
                if (completed == writeTask)
                {
                    cts.Cancel(); // 取消 delay Task
                    await writeTask; // 確保正常結束
                    return true;
                }
                else
                {
                    DataCenter.Print("⏰ 發送資料逾時（.NET 4.8 模擬）");
                    return false;
                }
            }
        }

        private async System.Threading.Tasks.Task<string> ReadLineWithTimeoutAsync(System.IO.StreamReader reader, int timeoutMs)
        {
            using (var cts = new System.Threading.CancellationTokenSource())
            {
                var readTask = reader.ReadLineAsync();
                var delayTask = System.Threading.Tasks.Task.Delay(timeoutMs, cts.Token);

                var completed = await System.Threading.Tasks.Task.WhenAny(readTask, delayTask);
                if (completed == readTask)
                {
                    cts.Cancel();
                    return await readTask;
                }
                else
                {
                    DataCenter.Print("⏰ 接收資料逾時（.NET 4.8 模擬）");
                    // A timed-out read drops the connection, so the next SendAndReceiveAsync
                    // reconnects instead of reading on this stream.
                    Disconnect();
                    return null;
                }
            }
        }


        /// <summary>
        /// Returns the reply line, or null in any of these cases: reconnection fails, the write
        /// times out or throws an IOException, the read times out or throws, or the server closes
        /// its end (ReadLineAsync yields null at end of stream).
        /// </summary>
        public async System.Threading.Tasks.Task<string> SendAndReceiveAsync(string data, int writeTimeoutMs = 3000, int readTimeoutMs = 3000)
        {
            string response = null;

            // === 寫入階段 ===
            await _dataWriteLock.WaitAsync();
            try
            {
                if (!IsConnected)
                {
                    DataCenter.Print("❌ 尚未連線，重新連線中...");
                    // A reconnect here opens a fresh stream object if Disconnect has already
                    // released the previous one.
                    if (!await ConnectAsync())
                        return null;
                }

                bool writeOk = await WriteLineWithTimeoutAsync(_dataWriter, data, writeTimeoutMs);
                if (!writeOk)
                    return null;

                DataCenter.Print($"📤 資料已發送：{data}");
            }
            catch (System.IO.IOException ex)
            {
                DataCenter.Print("資料發送失敗：" + ex.Message);
                Disconnect();
                return null;
            }
            finally
            {
                _dataWriteLock.Release();
            }

            // === 讀取階段 ===
            await _dataReadLock.WaitAsync();
            try
            {
                response = await ReadLineWithTimeoutAsync(_dataReader, readTimeoutMs);
                if (response != null)
                    DataCenter.Print($"📨 接收到伺服器回應：{response}");
            }
            catch (System.IO.IOException ex)
            {
                DataCenter.Print("接收回應失敗：" + ex.Message);
            }
            finally
            {
                _dataReadLock.Release();
            }

            return response;
        }

        public void Disconnect()
        {
            try { _dataReader?.Dispose(); } catch { }
            try { _dataWriter?.Dispose(); } catch { }
            try { _dataClient?.Dispose(); } catch { }
            _dataClient = null;
            DataCenter.Print("❎ 已斷開連線");
        }
    }
}
