/*
 * Sends text messages to an app service in a fixed companion package over a single cached
 * AppServiceConnection. SendMessageAsync first calls EnsureConnectedAsync, which opens a
 * connection only when none is cached. It then sends a ValueSet with Action, Content and Timestamp
 * keys. The cached connection is disposed and cleared when the service closes, when a send returns
 * Failure or when a send throws, so the next call reconnects. Every outcome is reported as a bool
 * and logged, never thrown.
 */
using System;
using System.Windows;
using CS_CommonAPI;
using System.Threading.Tasks;
using System.Timers;
using Windows.ApplicationModel.AppService;
using Windows.Foundation.Collections;

namespace UC_Utility
{
    internal static class EX_Companion
    {
        /// <summary>
        /// Shared by all callers; only a null check decides whether a new connection is opened.
        /// </summary>
        private static AppServiceConnection _connection;
        private const string TargetPackageFamilyName = "9426SYVANOINTERNATION.PELRAVELGameBar_kzh8wxbdkxb8p";
        private const string TargetAppServiceName = "com.msigamebar.ipc";

        /// <summary>
        /// 確保連線是存在的，如果沒有則建立新連線
        /// </summary>
        private static async Task<bool> EnsureConnectedAsync()
        {
            // 如果已經連線且有效，直接返回
            if (_connection != null)
            {
                // Validity is not probed; a cached connection counts as usable until one of the
                // cleanup paths clears it.
                return true;
            }

            try
            {
                var newConnection = new AppServiceConnection();
                newConnection.AppServiceName = TargetAppServiceName;
                newConnection.PackageFamilyName = TargetPackageFamilyName;

                // 監聽連線關閉事件（例如服務端意外終止）
                newConnection.ServiceClosed += (s, e) =>
                {
                    C_Log.Print("Companion connection lost.");
                    CleanupConnection();
                };

                var status = await newConnection.OpenAsync();

                if (status == AppServiceConnectionStatus.Success)
                {
                    // Cached only on Success, so a failed open leaves the field null and the next
                    // send tries again.
                    _connection = newConnection;
                    C_Log.Print("  Companion is active.");
                    return true;
                }
                else
                {
                    // 連線失敗，確保釋放資源
                    newConnection.Dispose();
                    C_Log.Print($"Companion is not active. Status: {status}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print($"Companion connection exception: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Also called from the ServiceClosed handler, so it can run outside a send.
        /// </summary>
        private static void CleanupConnection()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        public static async Task<bool> SendMessageAsync(string message)
        {
            if (!await EnsureConnectedAsync())
            {
                C_Log.Print("Companion send canceled: Unable to establish connection.");
                return false;
            }

            try
            {
                var messageData = new ValueSet();
                messageData.Add("Action", "DataTransfer");
                messageData.Add("Content", message);
                // Local time as 24-hour hours, minutes and seconds, with no date part.
                messageData.Add("Timestamp", DateTime.Now.ToString("HH:mm:ss"));

                var response = await _connection.SendMessageAsync(messageData);

                if (response.Status == AppServiceResponseStatus.Success)
                {
                    C_Log.Print("Companion Message sent successfully.");
                    return true;
                }
                else
                {
                    C_Log.Print($"Companion Failed to send message. Status: {response.Status}");
                    // 如果是因為連線問題導致失敗，標記為無效以便下次重新連線
                    if (response.Status == AppServiceResponseStatus.Failure)
                    {
                        // Other non-success statuses keep the cached connection for the next send.
                        CleanupConnection();
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                C_Log.Print("Companion Exception occurred while sending message: " + ex.Message);
                CleanupConnection(); // 出錯時清理連線
                return false;
            }
        }
    }
}
