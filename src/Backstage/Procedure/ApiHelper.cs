/*
 * Sends a database action to a remote HTTP endpoint and shows the outcome to the user.
 * CallDatabaseApiAsync posts the stored token and a database name as JSON. It checks that the
 * reply is JSON, deserializes it into ApiResponse and shows its message. Any failure along the way
 * lands in one catch block, which decides the returned flag.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using Newtonsoft.Json;

using UnrealHub.Interface;

namespace UnrealHub.Backstage.Procedure
{
    class ApiHelper
    {
        private static readonly HttpClient _httpClient = new HttpClient();
        public static async Task<bool> CallDatabaseApiAsync(string uri, string dbName, string actionType)
        {
            try
            {
                // A missing spaceToken becomes an empty string, so the request is still sent, just
                // with an empty token.
                var token = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;
                var apiUrl = $"http://{uri}/{actionType}";

                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    var request = new { token, dbName };
                    var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                    var response = await client.PostAsync(apiUrl, content);
                    var responseBody = await response.Content.ReadAsStringAsync();

                    Debug.WriteLine($"API响应: {responseBody}");

                    // The content type is checked before parsing, so a non-JSON reply such as an
                    // HTML error page fails here and its content type appears in the message.
                    if (response.Content.Headers.ContentType?.MediaType?.Contains("application/json") != true)
                    {
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    var result = JsonConvert.DeserializeObject<ApiResponse>(responseBody);

                    if (!response.IsSuccessStatusCode || !result.Success)
                    {
                        throw new Exception(result.Message ?? $"操作失败，状态码: {response.StatusCode}");
                    }
                    MessageBox.Show(result.Message);
                    return result.Success;
                }
            }
            catch (Exception ex)
            {
                // An error whose message contains this text counts as success and shows no error
                // box.
                if (ex.Message.Contains("数据库已存在"))
                {
                    return true;
                }
                MessageBox.Show("操作失败: " + ex.Message);
                return false;
            }
        }

        public class ApiResponse
        {
            public bool Success { get; set; }
            public string Message { get; set; }
            public string ErrorCode { get; set; }
        }
    }
}
