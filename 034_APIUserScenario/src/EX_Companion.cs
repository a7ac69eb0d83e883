/*
 * Sends commands to a companion HTTP service on the local machine. A single HttpClient is shared
 * by every call, and each failure comes back as a small JSON error string instead of an exception.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace API_User_Scenario
{
    public static class EX_Companion
    {
        private static readonly HttpClient _httpClient;

        static EX_Companion()
        {
            // One client, created once and reused for every request. Its 60-second timeout
            // surfaces as the TaskCanceledException caught below.
            _httpClient = new HttpClient
            {
                BaseAddress = new Uri("http://127.0.0.1:55005/"),
                Timeout = TimeSpan.FromSeconds(60)
            };
        }

        public static async Task<string> SendCommandAsync(string endpoint, string payload = "", CancellationToken cancellationToken = default)
        {
            try
            {
                var content = new StringContent(payload, Encoding.UTF8, "application/json");
                // Trims the leading slash so the endpoint resolves under the base address path
                // instead of replacing it.
                string targetUrl = endpoint.TrimStart('/');

                HttpResponseMessage response = await _httpClient.PostAsync(targetUrl, content, cancellationToken).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }

                // A non-success status gives, for example, {"error": "HTTP 404"}, so callers must
                // inspect the returned text.
                return $"{{\"error\": \"HTTP {(int)response.StatusCode}\"}}";
            }
            catch (TaskCanceledException)
            {
                return "{\"error\": \"Timeout or Canceled\"}";
            }
            catch (Exception ex)
            {
                return $"{{\"error\": \"{ex.Message}\"}}";
            }
        }
    }
}
