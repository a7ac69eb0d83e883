/*
 * Sends one line of text over a local named pipe and waits for one reply line. The constructor
 * only creates the pipe stream, named as the given name plus "_DataPipe". ConnectAsync opens that
 * stream and wraps it in a reader and an auto-flushing writer. SendAndReceiveAsync reconnects on
 * demand when the link is down. Timeouts and failures call Disconnect, which disposes all three
 * streams and nulls the pipe so the next ConnectAsync builds a fresh one.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace UC_EZ_Display
{
    public class C_PipeClient
    {
        /// <summary>
        /// Null after Disconnect; ConnectAsync recreates it from _pipeName and _dataPipeName.
        /// </summary>
        private NamedPipeClientStream _dataClient;
        private StreamReader _dataReader;
        private StreamWriter _dataWriter;

        public bool IsConnected
        {
            // False both when the pipe is null after Disconnect and when it exists but has not
            // connected yet.
            get { return _dataClient?.IsConnected ?? false; }
        }

        private string _pipeName;
        /// <summary>
        /// Appended to the caller's name, so a name of "X" connects to the pipe "X_DataPipe" on the
        /// local machine (".").
        /// </summary>
        private string _dataPipeName = "_DataPipe";
        private readonly SemaphoreSlim _dataReadLock = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim _dataWriteLock = new SemaphoreSlim(1, 1);

        public C_PipeClient(string spipename)
        {
            _pipeName = spipename;
            _dataClient = new NamedPipeClientStream(".", spipename + _dataPipeName, PipeDirection.InOut);
        }

        public async Task<bool> ConnectAsync(int timeoutMs = 3000)
        {
            try
            {
                if (_dataClient == null)
                {
                    _dataClient = new NamedPipeClientStream(".", _pipeName + _dataPipeName, PipeDirection.InOut);
                }
                // Throws if no server accepts within timeoutMs; the catch then disposes everything
                // and reports false, and the reader and writer are only created after a successful
                // connect.
                await _dataClient.ConnectAsync(timeoutMs);
                Console.WriteLine("✅ 已成功連線到伺服器的資料管道");
                _dataReader = new StreamReader(_dataClient);
                // AutoFlush pushes each line onto the pipe at once, so the server sees the request
                // without waiting for a buffer to fill.
                _dataWriter = new StreamWriter(_dataClient) { AutoFlush = true };
                return true;
            }
            catch (Exception ex)
            {
                // Resets to the null state so a later call starts over with a new pipe stream.
                Disconnect();
                DataCenter.Print("ConnectAsync : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The timeout only stops waiting; the write itself is not cancelled, so the connection is
        /// dropped if the delay wins.
        /// </summary>
        private async Task<bool> WriteLineWithTimeoutAsync(StreamWriter writer, string message, int timeoutMs)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                Task writeTask = writer.WriteLineAsync(message);
                Task delayTask = Task.Delay(timeoutMs, cts.Token);
                if (await Task.WhenAny(writeTask, delayTask) == writeTask)
                {
                    cts.Cancel();
                    // Awaiting the finished task rethrows any write error, which
                    // SendAndReceiveAsync catches when it is an IOException.
                    await writeTask;
                    return true;
                }
                DataCenter.Print("⏰ 發送資料逾時（.NET 4.8 模擬）");
                Disconnect();
                return false;
            }
        }

        private async Task<string> ReadLineWithTimeoutAsync(StreamReader reader, int timeoutMs)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                Task<string> readTask = reader.ReadLineAsync();
                Task delayTask = Task.Delay(timeoutMs, cts.Token);
                // With the default 3000 ms, a reply arriving after 3 s loses the race, the pipe is
                // torn down and null comes back; the pending read is not cancelled.
                if (await Task.WhenAny(readTask, delayTask) == readTask)
                {
                    cts.Cancel();
                    return await readTask;
                }
                DataCenter.Print("⏰ 接收資料逾時（.NET 4.8 模擬）");
                Disconnect();
                return null;
            }
        }

        /// <summary>
        /// Null means not connected and reconnect failed, write timed out or failed, or no reply
        /// arrived in time. The write lock is held through the read, so each caller gets its own
        /// reply.
        /// </summary>
        public async Task<string> SendAndReceiveAsync(string data, int writeTimeoutMs = 3000, int readTimeoutMs = 3000)
        {
            string response = null;
            bool sent = false;

            // Only one caller at a time may reconnect and write.
            await _dataWriteLock.WaitAsync();
            try
            {
                if (!IsConnected)
                {
                    DataCenter.Print("❌ 尚未連線，重新連線中...");
                    if (!await ConnectAsync(3000))
                    {
                        return null;
                    }
                }
                if (!await WriteLineWithTimeoutAsync(_dataWriter, data, writeTimeoutMs))
                {
                    return null;
                }
                DataCenter.Print("📤 資料已發送：" + data);
                sent = true;
            }
            catch (IOException ex)
            {
                DataCenter.Print("資料發送失敗：" + ex.Message);
                // A write IOException or a timeout drops the connection; a read IOException keeps it
                // and just returns null.
                Disconnect();
                return null;
            }
            finally
            {
                // Any exit before the write succeeds releases the write lock here; once sent is
                // true it stays held until the reply has been read.
                if (!sent) _dataWriteLock.Release();
            }

            // Taken while the write lock is still held, so the order is always write lock then
            // read lock.
            await _dataReadLock.WaitAsync();
            try
            {
                // Null on timeout, and also when ReadLineAsync reaches the end of the stream.
                response = await ReadLineWithTimeoutAsync(_dataReader, readTimeoutMs);
                if (response != null)
                {
                    DataCenter.Print("📨 接收到伺服器回應：" + response);
                }
            }
            catch (IOException ex)
            {
                DataCenter.Print("接收回應失敗：" + ex.Message);
            }
            finally
            {
                _dataReadLock.Release();
                // Releases the write lock taken before sending, letting the next queued request go
                // out.
                _dataWriteLock.Release();
            }

            return response;
        }

        public void Disconnect()
        {
            // Each dispose is wrapped on its own so one failure does not skip the rest; disposing
            // the reader also closes the pipe stream, so any error from the later calls is
            // swallowed.
            try { _dataReader?.Dispose(); } catch { }
            try { _dataWriter?.Dispose(); } catch { }
            try { _dataClient?.Dispose(); } catch { }
            // IsConnected reads false from here on, and ConnectAsync will build a new stream.
            _dataClient = null;
            DataCenter.Print("❎ 已斷開連線");
        }
    }
}
