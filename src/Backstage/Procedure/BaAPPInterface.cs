/*
 * Static helpers that call remote HTTP endpoints and return a string, a bool or null to the
 * caller. Each method creates its own HttpClient and posts one of three body types: a JSON body, a
 * URL-encoded form, or a multipart form. Every body carries a token. Endpoint paths and one fixed
 * token come from static members of GARROLIAInterface. Other tokens and server addresses are read
 * from Readandparse inside each call, so no state is shared between methods. Most methods show a
 * WPF MessageBox on failure and turn every exception into null, false or "0". 创建开发者根文件夹 is the
 * only method that calls other methods here: it can call 递归删除文件夹 and then itself.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Windows.Resources;
using UnrealHub.Procedure;
using Newtonsoft.Json.Serialization;
using static UnrealHub.Procedure.Parse;
using Path = System.IO.Path;
using JsonSerializer = System.Text.Json.JsonSerializer;
using JsonException = System.Text.Json.JsonException;
using UnrealHub.Interface;

namespace UnrealHub.Backstage.Procedure
{
    /// <summary>
    /// Holds only static methods and no fields, so every call reads its configuration afresh and
    /// nothing is cached between requests.
    /// </summary>
    class BaAPPInterface
    {
        /// <summary>
        /// Sends username, password and the static 官方_Token to the login endpoint as JSON. It
        /// returns the raw response text only when the HTTP status is a success and the body's
        /// success flag is true. Every other outcome returns null, usually after a dialog.
        /// </summary>
        public static async Task<string?> 官方_获取授权(string? spacUsername, string? spacPassword)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // System.Text.Json with default options keeps the anonymous member names as
                    // the JSON keys, so the server receives exactly username, password and
                    // apitoken in that casing.
                    var requestData = new
                    {
                        username = spacUsername,
                        password = spacPassword,
                        apitoken = UnrealHub.Procedure.GARROLIAInterface.官方_Token
                    };

                    var content = new StringContent(
                        JsonSerializer.Serialize(requestData),
                        Encoding.UTF8,
                        "application/json"
                    );

                    var response = await client.PostAsync(
                        UnrealHub.Procedure.GARROLIAInterface.开发者登录接口,
                        content
                    );

                    var responseString = await response.Content.ReadAsStringAsync();
                    // Case-insensitive binding lets keys such as "Success" or "MESSAGE" still fill
                    // the ApiResponse members.
                    var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                    // The body is parsed before the status check so that the error branches below
                    // can show the server's own message field.
                    var apiResponse = JsonSerializer.Deserialize<UnrealHub.Procedure.Parse.ApiResponse>(responseString, options);

                    // Every non-success status ends in null. 401 and 400 show the server message.
                    // 403 shows the message and opens a browser page. Any other status returns
                    // without a dialog.
                    if (!response.IsSuccessStatusCode)
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            MessageBox.Show($"登录失败: {apiResponse!.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                            return null;
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                        {
                            MessageBox.Show($"{apiResponse!.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                            
                           // After the 403 dialog, control falls through to the shared return null
                           // below, so the caller gets null here as well.
                           UnrealHub.Procedure.APPInterface.OpenBrowser("https://hub.example/");
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            MessageBox.Show($"请求错误: {apiResponse!.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                            return null;
                        }
                        return null;
                    }

                    // 处理官方服务器响应
                    if (!apiResponse!.success)
                    {
                        MessageBox.Show($"登录失败: {apiResponse.message}", "错误",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }

                    // The caller receives the JSON text unparsed and must deserialize it again to
                    // read the login data.
                    return responseString; // 返回登录成功的响应字符串

                }
            }
            catch (Exception ex)
            {
                // Reached for any exception inside the try, for example an HttpRequestException
                // from the post or a JsonException when the body is not JSON. The exception
                // message is shown and the caller gets null.
                MessageBox.Show($"发生错误: {ex.Message}", "错误",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }
        /// <summary>
        /// Same flow as 官方_获取授权, but the body carries only the static token, under the key apiToken
        /// rather than apitoken. The response is fetched from 获取官方数据接口.
        /// </summary>
        public static async Task<string?> 官方_获取数据()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var requestData = new
                    {
                        apiToken = GARROLIAInterface.官方_Token
                    };

                    var content = new StringContent(
                        JsonSerializer.Serialize(requestData),
                        Encoding.UTF8,
                        "application/json"
                    );

                    var response = await client.PostAsync(
                        UnrealHub.Procedure.GARROLIAInterface.获取官方数据接口,
                        content
                    );

                    var responseString = await response.Content.ReadAsStringAsync();
                    var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                    var apiResponse = JsonSerializer.Deserialize<UnrealHub.Procedure.Parse.ApiResponse>(responseString, options);


                    // Any non-success status returns null. Only 401, 403 and 400 produce a dialog
                    // first; other codes return silently.
                    if (!response.IsSuccessStatusCode)
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            MessageBox.Show($"登录失败: {apiResponse.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                       
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                        {
                            MessageBox.Show($"访问被拒绝: {apiResponse.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                           
                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            MessageBox.Show($"请求错误: {apiResponse.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);
                          
                        }
                        return null;
                    }

                    // 处理官方服务器响应
                    if (!apiResponse.success)
                    {
                        MessageBox.Show($"获取官方基础数据失败: {apiResponse.message}", "错误",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }

                    // On success the whole JSON text is returned, so the caller does its own
                    // parsing.
                    return responseString; // 返回基础数据成功的响应字符串
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"发生错误: {ex.Message}", "错误",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }
        /// <summary>
        /// Reads the developer data from the server named in the client authorization data instead
        /// of from a fixed address. The status and success handling is the same as in 官方_获取数据.
        /// </summary>
        public static async Task<string?> 读取开发者官方配置()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    // The token is taken from 读取_客户端_授权数据().spaceToken, not from the static
                    // GARROLIAInterface token used by the two methods above.
                    var requestData = new
                    {
                        apiToken = Readandparse.读取_客户端_授权数据().spaceToken
                    };

                    var content = new StringContent(
                        JsonSerializer.Serialize(requestData),
                        Encoding.UTF8,
                        "application/json"
                    );

                    var response = await client.PostAsync(
                        "http://" + Readandparse.读取_客户端_授权数据().spaceurl + UnrealHub.Procedure.GARROLIAInterface.获取开发者官方数据接口,
                        content
                    );

                    var responseString = await response.Content.ReadAsStringAsync();
                    var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

                    var apiResponse = JsonSerializer.Deserialize<UnrealHub.Procedure.Parse.ApiResponse>(responseString, options);


                    if (!response.IsSuccessStatusCode)
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            MessageBox.Show($"登录失败: {apiResponse.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);

                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                        {
                            MessageBox.Show($"访问被拒绝: {apiResponse.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);

                        }
                        else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            MessageBox.Show($"请求错误: {apiResponse.message}", "错误",
                                MessageBoxButton.OK, MessageBoxImage.Error);

                        }
                        return null;
                    }

                    // 处理官方服务器响应
                    if (!apiResponse.success)
                    {
                        MessageBox.Show($"登录失败: {apiResponse.message}", "错误",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }

                    // Reached only when the status is a success and the body's success flag is
                    // true.
                    return responseString; // 返回基础数据成功的响应字符串
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"发生错误: {ex.Message}", "错误",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }
        public static async Task<Boolean> 后端_官方修改系统信息(string 内容)
        {
            try
            {
                using (var client = new HttpClient())
                {





                    // 标准URL编码方式
                    var baseUrl = "http://" + GARROLIAInterface.官方_API接口 + GARROLIAInterface.修改系统数据接口;
                    // The form keys token and readdata are sent as written. FormUrlEncodedContent
                    // percent-encodes the values, so 内容 may contain '&' or '=' without splitting
                    // the field.
                    var formData = new Dictionary<string, string>
                    {
                        { "token", GARROLIAInterface.官方_Token },
                        { "readdata", 内容}
                    };

                    var content = new FormUrlEncodedContent(formData);
                    // EnsureSuccessStatusCode below turns a non-2xx status into an
                    // HttpRequestException, which the catch turns into a dialog and false.
                    var response = await client.PostAsync(baseUrl, content);

                    // 处理响应
                    response.EnsureSuccessStatusCode();
                    var responseContent = await response.Content.ReadAsStringAsync();

                    return true;


                }
            }
            catch (Exception ex)
            {
                // Network errors, timeouts and non-2xx statuses all reach this one dialog, and the
                // caller sees only false.
                System.Windows.MessageBox.Show("错误!写入Hub用户信息；联系官方 https://hub.example\n" + ex.Message, "错误");
                return false;
            }
        }

        /// <summary>
        /// Writes one named value for a given user to the server in the 读取_管理_验证文件 configuration.
        /// The configuration is checked before any network traffic. The result is true only on 200
        /// or 207 with the body's success flag true; every other path returns false after a dialog.
        /// </summary>
        public static async Task<Boolean> 后端_开发者修改Hub授权信息(string 名称, string 内容, int 用户ID)
        {
            try
            {
                // Read on every call, so changes to the stored file take effect on the next
                // request.
                var config = UnrealHub.Interface.Readandparse.读取_管理_验证文件();

                // The null-conditional makes a null configuration count as an invalid address,
                // which lets the token check below dereference config directly.
                if (string.IsNullOrWhiteSpace(config?.spaceurl))
                {
                    MessageBox.Show("服务器地址配置无效");
                    return false;
                }

                if (string.IsNullOrWhiteSpace(config.spaceToken))
                {
                    MessageBox.Show("授权令牌无效");
                    return false;
                }

                var url = $"http://{config.spaceurl}{UnrealHub.Procedure.GARROLIAInterface.修改Hub数据接口}";
                // user_id is sent as decimal text; for example, 用户ID 42 becomes "42".
                var formData = new Dictionary<string, string>
                {
                    ["user_id"] = 用户ID.ToString(),
                    ["name"] = 名称,
                    ["token"] = config.spaceToken,
                    ["readdata"] = 内容
                };

                using var httpClient = new HttpClient();
                // A request longer than 30 seconds is cancelled with a TaskCanceledException,
                // which is not an HttpRequestException and so lands in the final catch.
                httpClient.Timeout = TimeSpan.FromSeconds(30); // 添加超时设置

                // 调试输出请求参数
                System.Diagnostics.Debug.WriteLine($"请求参数: 用户ID={用户ID}, 名称={名称}, 内容长度={内容?.Length}");

                // The status is not checked before reading the body; instead, each status is
                // handled separately below.
                var response = await httpClient.PostAsync(url, new FormUrlEncodedContent(formData));
                var responseContent = await response.Content.ReadAsStringAsync();

                System.Diagnostics.Debug.WriteLine($"服务器响应: {responseContent}");

                // Newtonsoft parses into a JToken used through dynamic. A body that is not JSON
                // makes Newtonsoft throw its own reader exception. Because JsonException here is
                // the System.Text.Json type, that exception goes to the last catch, not the
                // JsonException one.
                dynamic result = JsonConvert.DeserializeObject<object>(responseContent);
                // The 401 and 404 branches show fixed texts and ignore the body.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    System.Windows.MessageBox.Show($"授权失败: Token无效");
                   
                    return false;
                 }
                
                else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    System.Windows.MessageBox.Show($"用户不存在");
                
                    return false;
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {

                    // A missing message property reads as null through dynamic, so the fixed
                    // fallback text is shown instead.
                    System.Windows.MessageBox.Show($"参数错误: {result?.message ?? "未知错误"}");
                
                    return false;

                }
                else if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                {

                    System.Windows.MessageBox.Show($"服务器错误: {result?.message ?? "请联系管理员"}");
                
                    return false;

                }
                else if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.MultiStatus)
                {
                    // Comparing with true maps a missing or false flag to false. For example,
                    // {"success":true} gives true, while {} or {"success":"yes"} gives false.
                    var allSuccess = (bool)(result?.success == true);
                    var details = (string)(result?.message ?? "操作完成");

                    // The results array is optional. When it is present, one line per element is
                    // added with that element's Name, success and message members, read exactly as
                    // named.
                    if (result?.results != null)
                    {
                        var failed = new StringBuilder();
                        // Both succeeded and failed items go into the builder, despite its name,
                        // so the dialog lists every element.
                        foreach (var item in result.results)
                        {
                            failed.AppendLine($"{item.Name}: {(item.success == true ? "成功" : "失败")} - {item.message}");
                        }
                        details += $"\n\n详细结果:\n{failed}";
                    }

                    // A fully successful 200 or 207 returns true without any dialog. Partial or
                    // total failure shows the combined details and returns false.
                    if (!allSuccess)
                    {
                        MessageBox.Show(details, "操作未完全成功");
                    }
                    
                    return allSuccess;
                }


                // Any other status, such as 403 or 502, shows the status name and the raw body.
                System.Windows.MessageBox.Show($"未知响应状态: {response.StatusCode}\n{responseContent}");
                return false;
            }
            catch (HttpRequestException httpEx)
            {
                System.Windows.MessageBox.Show($"网络请求失败: {httpEx.Message}");
                return false;
            }
            catch (JsonException jsonEx)
            {
                System.Windows.MessageBox.Show($"响应解析失败: {jsonEx.Message}");
                return false;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"发生错误: {ex.Message}");
                return false;
            }


        }
        /// <summary>
        /// Sends user_id, name, token and 内容 to the fixed address 修改Hub数据_修改系统数据_API接口 rather than
        /// to the configured spaceurl. It returns true for any 2xx status without reading the body.
        /// </summary>
        public static async Task<bool> 后端_开发者修改系统信息(string 名称, string 内容)
        {
            // This read happens outside the try, so an exception thrown by the reader reaches the
            // caller instead of the dialog.
            var config = UnrealHub.Interface.Readandparse.读取_管理_验证文件();


            try
            {
                using (var client = new HttpClient())
                {



                // config is dereferenced inside the try, so a null configuration becomes an
                // exception that the catch turns into a dialog and false.
                var formData = new Dictionary<string, string>
{
    { "user_id", config.user_id.ToString() },
    { "name", 名称},
    { "token", config.spaceToken },
    { "readdata", 内容 }
};

                    var content = new FormUrlEncodedContent(formData);
                    // EnsureSuccessStatusCode below throws for any non-2xx status, and the catch
                    // returns false.
                    var response = await client.PostAsync(GARROLIAInterface.修改Hub数据_修改系统数据_API接口, content);

                    // 处理响应
                    response.EnsureSuccessStatusCode();
                    var responseContent = await response.Content.ReadAsStringAsync();

                    return true;


                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("错误!写入Hub用户信息；联系官方 https://hub.example\n" + ex.Message, "错误");
                return false;
            }
        }

        /// <summary>
        /// Asks the data server to create the folder 官方_根文件夹名字/名字. A data value of "1" means
        /// created and returns true. A value of "2" means the folder already exists and the user is
        /// asked whether to delete it. A false success flag or any other data value falls to the
        /// final return false.
        /// </summary>
        public static async Task<bool> 创建开发者根文件夹(string 名字, string? 数据服务器地址)
        {
            // Both inputs are checked before anything is sent. Whitespace-only values count as
            // empty.
            if (string.IsNullOrWhiteSpace(名字) || string.IsNullOrWhiteSpace(数据服务器地址))
            {
                MessageBox.Show("名称或服务器地址不能为空");
                return false;
            }

            // A missing token becomes an empty string, so the token field is still sent, just
            // blank.
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;

            try
            {
                using (var client = new HttpClient())
                {
                    // The long timeout applies to every multipart call in this class, so a slow
                    // server is awaited for up to 30 minutes.
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent(GARROLIAInterface.官方_根文件夹名字 + "/" +  名字), "path" }
                };

                    var response = await client.PostAsync(
                        $"http://{数据服务器地址}{GARROLIAInterface.创建开发者根目录}",
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    // A non-success status is turned into an exception so that the catch below
                    // shows it and returns false.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    // 后台创建数据库解析 is read with Newtonsoft; its data member is compared as a string,
                    // so the server must send "1" or "2" for those branches to match.
                    var official = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.后台创建数据库解析>(responseString);

                    if (official.success)
                    {
                        if (official.data == "2")
                        {
                            var result = System.Windows.MessageBox.Show("存在相同根文件夹名称！是否确认删除原有数据？", "警告", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                            if (result == MessageBoxResult.Yes)
                            {
                                try
                                {
                                    // Only 名字 is passed, because 递归删除文件夹 adds the same root
                                    // prefix, so both calls target the same server path.
                                    var 删除结果 = await 递归删除文件夹(名字, 数据服务器地址);

                                    if (删除结果)
                                    {
                                        System.Windows.MessageBox.Show("删除成功！");
                                        // Retries by calling itself. If the server again answers
                                        // "2", the prompt appears again, and each Yes repeats the
                                        // delete and the retry.
                                        return await 创建开发者根文件夹(名字, 数据服务器地址);
                                    }
                                    // The delete call already showed its own dialog on an
                                    // exception; a false success flag returns here silently.
                                    return false;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show($"删除失败: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                                    return false;

                                }
                            }

                            // Answering No keeps the existing folder and still reports true, the
                            // same as a fresh creation.
                            return true;
                        }
                        else if (official.data == "1")
                        {

                            return true;
                        }


                    }


                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"创建文件夹失败: {ex.Message}");
                return false;
            }

            // Reached when the success flag is false, or when it is true with a data value other
            // than "1" or "2".
            return false;
        }
        /// <summary>
        /// Deletes 官方_根文件夹名字/路径 on the given data server and returns the body's success flag. 删除文件夹
        /// uses the same endpoint path but posts to API接口 and sends its path unprefixed.
        /// </summary>
        public static async Task<bool> 递归删除文件夹(string 路径, string 数据服务器地址)
        {
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;


            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent(GARROLIAInterface.官方_根文件夹名字 + "/" + 路径), "path" }
                };

                    var response = await client.PostAsync(
                        $"http://{数据服务器地址}{GARROLIAInterface.删除服务器文件夹}",
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    dynamic result = JsonConvert.DeserializeObject(responseString);

                    // A missing success flag, or one with any value other than true, gives false.
                    return (bool)(result.success == true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"删除失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Asks the server under API接口 for the space used under 官方_根文件夹名字/名字. On success it returns
        /// the raw response text; on any failure it returns "0".
        /// </summary>
        public static async Task<string?> 获取用户已使用空间大小(string 名字)
        {
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent(GARROLIAInterface.官方_根文件夹名字 + "/" + 名字), "path" }
                };

                    var response = await client.PostAsync(
                        GARROLIAInterface.API接口 + GARROLIAInterface.获取空间大小,
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    var result = JsonConvert.DeserializeObject(responseString);

                    return responseString;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"获取用户已使用空间大小失败: {ex.Message}");
                // A failure yields the bare string "0" instead of JSON, so callers that parse the
                // result must accept that value too.
                return "0";
            }
        }

        /// <summary>
        /// Deletes one file on the server under API接口. The path is sent exactly as given, with no
        /// root prefix added, and the result is the body's success flag.
        /// </summary>
        public static async Task<bool> 删除文件(string 路径)
        {
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;


            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent(路径), "path" }
                };

                    var response = await client.PostAsync(
                        GARROLIAInterface.API接口 + GARROLIAInterface.删除服务器文件,
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    dynamic result = JsonConvert.DeserializeObject(responseString);

                    return (bool)(result.success == true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"删除失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Uploads one local file as multipart form data to API接口 + 接口, where the caller supplies
        /// the endpoint path and the server-side 路径.
        /// </summary>
        public static async Task<bool> 上传文件(string 接口, string 路径, string 本地文件, string 文件名)
        {
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;


            try
            {
                // The file is opened before any request is sent. A missing or locked file throws
                // here and is caught, so the result is false with an upload-failed dialog.
                using (var client = new HttpClient())
                using (var 文件流 = File.OpenRead(本地文件))
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent(路径), "path" },
                    { new StreamContent(文件流), "file", 文件名 }
                };

                    var response = await client.PostAsync(
                        GARROLIAInterface.API接口 + 接口,
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    dynamic result = JsonConvert.DeserializeObject(responseString);

                    // The file stream stays open until the response has been read and the using
                    // blocks end.
                    return (bool)(result.success == true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"上传失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Deletes a folder through API接口 with the path sent unprefixed. Apart from the base
        /// address and the path, it matches 递归删除文件夹.
        /// </summary>
        public static async Task<bool> 删除文件夹(string 路径)
        {
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;


            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent(路径), "path" }
                };

                    var response = await client.PostAsync(
                        GARROLIAInterface.API接口 + GARROLIAInterface.删除服务器文件夹,
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    dynamic result = JsonConvert.DeserializeObject(responseString);

                    return (bool)(result.success == true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"删除失败: {ex.Message}");
                return false;
            }
        }
        /// <summary>
        /// Reads one named value for a user. Unlike the other readers, it shows no dialog: any
        /// failure, including a non-2xx status or a missing configuration, returns null even though
        /// the declared type is not nullable.
        /// </summary>
        public static async Task<string> 读取_开发者_Hub数据(string 名称, int 用户ID)

        {
            try
            {
                using (var client = new HttpClient())
                {


                    var url = GARROLIAInterface.读取Hub数据_读取系统数据_API接口;

                    var formData = new Dictionary<string, string>
{
    { "user_id", 用户ID.ToString() },  // 从参数获取用户ID
    { "name", 名称 },                   // 从参数获取数据名称
    { "token", Readandparse.读取_管理_验证文件().spaceToken }
};

                    var content = new FormUrlEncodedContent(formData);
                    var response = await client.PostAsync(url, content);

                    // A non-2xx status throws here and is swallowed by the catch, so the caller
                    // cannot tell a server error from a network error.
                    response.EnsureSuccessStatusCode();


                    return await response.Content.ReadAsStringAsync();

                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Asks the server to unpack the archive at 文件路径 into 安装路径. Both paths are sent as given,
        /// and the result is the body's success flag.
        /// </summary>
        public static async Task<bool> 解压网页端文件(string 安装路径, string 文件路径)
        {
            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;


            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
{
    { new StringContent(apiToken), "token" },
    { new StringContent(安装路径), "path" },  // 参数名应为path
    { new StringContent(文件路径), "zipFilePath" }  // 参数名是zipFilePath
};


                    // 添加调试用日志
                    System.Diagnostics.Debug.WriteLine($"正在请求: {GARROLIAInterface.API接口 + GARROLIAInterface.解压网页端文件接口}");
                    var response = await client.PostAsync(
                        GARROLIAInterface.API接口 + GARROLIAInterface.解压网页端文件接口,
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    System.Diagnostics.Debug.WriteLine("收到响应: " + responseString);
                    // A non-success status shows a dialog via the catch, while a 2xx reply with a
                    // false flag returns false silently.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception($"服务器返回错误: {response.StatusCode}");
                    }

                    dynamic result = JsonConvert.DeserializeObject(responseString);

                    return (bool)(result.success == true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                MessageBox.Show($"解压失败: {ex.Message}");
                return false;
            }
        }

     /// <summary>
     /// Checks whether a file exists on the DataServer from 读取_管理_后台配置. It never shows a dialog, so
     /// false covers both "absent" and "request failed".
     /// </summary>
     public static async Task<bool> 判断网络文件是否存在(string 文件名称, string 类型, string 分类文件夹)
        {


            string apiToken = Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;


            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(30);

                    var formData = new MultipartFormDataContent
                {
                    { new StringContent(apiToken), "token" },
                    { new StringContent($"GARROLIA/{Readandparse.读取_管理_后台配置()?.RootDirectory}/{分类文件夹}/{文件名称}."+类型), "path" } ,
                };

                    var response = await client.PostAsync(
                        Readandparse.读取_管理_后台配置()?.DataServer + GARROLIAInterface.服务器文件是否存在,
                        formData
                    );

                    var responseString = await response.Content.ReadAsStringAsync();

                    // 处理HTTP状态码
                    if (!response.IsSuccessStatusCode)
                    {
                        // An error status counts as not existing, without an exception or a
                        // dialog.
                        return false;
                    }

                    dynamic result = JsonConvert.DeserializeObject(responseString);

                    // Only a success flag of exactly true reports the file as present.
                    return (bool)(result.success == true);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("发生异常: " + ex.ToString());
                return false;
            }
        }

    }
}
