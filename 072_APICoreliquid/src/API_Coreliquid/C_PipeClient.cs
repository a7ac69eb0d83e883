using System;
using System.IO.Pipes;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DataCenter = API_Coreliquid.DataCenter;

namespace API_Coreliquid
{

    /// <summary>
    /// Sends one text line per request and reads one line back over a two-way pipe on the local
    /// machine. The pipe name is the given prefix plus "_DataPipe".
    /// </summary>
    public class C_PipeClient
    {
        private NamedPipeClientStream _dataClient;
        private StreamReader _dataReader;
        private StreamWriter _dataWriter;
        public bool IsConnected => _dataClient?.IsConnected ?? false;
        private readonly SemaphoreSlim _dataReadLock = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim _dataWriteLock = new SemaphoreSlim(1, 1);
        private string _dataPipeName = "_DataPipe";
        private string _fullPipeName = null;
        public C_PipeClient(string spipename)
        {
            _fullPipeName = spipename + _dataPipeName;
            _dataClient = new NamedPipeClientStream(".", _fullPipeName, PipeDirection.InOut);
        }
        public async Task<bool> ConnectAsync(int timeoutMs = 3000)
        {
            try
            {
                if (_dataClient == null)
                    _dataClient = new NamedPipeClientStream(".", _fullPipeName, PipeDirection.InOut);
                await _dataClient.ConnectAsync(timeoutMs);
                Console.WriteLine("✅ 已成功連線到伺服器的資料管道");
                _dataReader = new StreamReader(_dataClient);
                // With AutoFlush on, each WriteLine reaches the server at once. Otherwise the
                // request could sit in the buffer while the reply read times out.
                _dataWriter = new StreamWriter(_dataClient) { AutoFlush = true };
                return true;
            }
            catch (Exception e)
            {
                // This disposes the pipe stream, and a disposed stream cannot connect again.
                // The next ConnectAsync opens a fresh one in its place.
                Disconnect();
                EX_Log.Print("ConnectAsync : " + e.Message);
                return false;
            }
        }
        /// <summary>
        /// WriteLineAsync on .NET Framework 4.8 takes no CancellationToken, so the timeout races a
        /// Task.Delay. On timeout the write cannot be stopped, so the connection is closed. Cancelling
        /// the token frees the timer once the write wins.
        /// </summary>
        private async Task<bool> WriteLineWithTimeoutAsync(StreamWriter writer, string message, int timeoutMs)
        {
            using (var cts = new CancellationTokenSource())
            {
                var writeTask = writer.WriteLineAsync(message);
                var timeoutTask = Task.Delay(timeoutMs, cts.Token);

                var completed = await Task.WhenAny(writeTask, timeoutTask);
                if (completed == writeTask)
                {
                    cts.Cancel();
                    await writeTask; // 確認是否成功
                    return true;
                }
                else
                {
                    EX_Log.Print("⏰ 發送資料逾時（.NET 4.8 模擬）");
                    Disconnect();
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns null both on timeout and when the server closes the pipe, since ReadLineAsync
        /// gives null at end of stream. A timed-out read closes the connection.
        /// </summary>
        private async Task<string> ReadLineWithTimeoutAsync(StreamReader reader, int timeoutMs)
        {
            using (var cts = new CancellationTokenSource())
            {
                var readTask = reader.ReadLineAsync(); // 實際讀取
                var timeoutTask = Task.Delay(timeoutMs, cts.Token);

                var completed = await Task.WhenAny(readTask, timeoutTask);
                if (completed == readTask)
                {
                    cts.Cancel(); // 讀到了，取消 timeoutTask
                    return await readTask;
                }
                else
                {
                    EX_Log.Print("⏰ 接收資料逾時（.NET 4.8 模擬）");
                    Disconnect();
                    return null;
                }
            }
        }
        public async Task<string> SendAndReceiveAsync(string data, int writeTimeoutMs = 3000, int readTimeoutMs = 3000)
        {
            string response = null;
            // Writing and reading take separate locks, so another caller can send while this one
            // waits for its reply. Replies are taken one line per reader in the order reads begin.
            await _dataWriteLock.WaitAsync();
            try
            {
                if (!IsConnected)
                {
                    EX_Log.Print("❌ 尚未連線，重新連線中...");
                    if (!await ConnectAsync())
                        return null;
                }

                var sent = await WriteLineWithTimeoutAsync(_dataWriter, data, writeTimeoutMs);
                if (!sent)
                    return null;

                EX_Log.Print("📤 資料已發送：" + data);
                await _dataReadLock.WaitAsync();
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                EX_Log.Print("資料發送失敗：" + e.Message);
                Disconnect();
                return null;
            }
            finally
            {
                _dataWriteLock.Release();
            }

            try
            {
                response = await ReadLineWithTimeoutAsync(_dataReader, readTimeoutMs);
                if (response != null)
                    EX_Log.Print("📨 接收到伺服器回應：" + response);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                EX_Log.Print("接收回應失敗：" + e.Message);
            }
            finally
            {
                _dataReadLock.Release();
            }

            return response;
        }
        /// <summary>
        /// Each dispose is wrapped so that one failure does not skip the rest. Only the stream
        /// field is cleared, so that the next ConnectAsync opens a fresh stream.
        /// </summary>
        public void Disconnect()
        {
            try { _dataReader?.Dispose(); } catch { }
            try { _dataWriter?.Dispose(); } catch { }
            try { _dataClient?.Dispose(); } catch { }
            _dataClient = null;
            EX_Log.Print("❎ 已斷開連線");
        }
    }
}
