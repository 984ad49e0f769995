/*
 * Talks to a remote database HTTP service. It checks that the service is reachable, asks whether a
 * table or a column value exists, creates or drops tables, and reads a whole table into a
 * DataTable. Each method builds its own HttpClient with a 15-second timeout and posts one of two
 * bodies: a multipart form for the connection checks, or a JSON body carrying a token, a database
 * name and a table name for the rest. Replies are parsed with Newtonsoft.Json into the Parse
 * types. Most calls take the token from 读取_客户端_授权数据 and the host and database name from
 * 读取_管理_后台配置, while the "官方" methods use GARROLIAInterface settings instead. Exceptions raised
 * inside each try block end in a MessageBox and a false or null result, so false covers both a
 * negative answer and a failed request.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using UnrealHub.Interface;
using UnrealHub.Procedure;


namespace UnrealHub.Backstage.Procedure
{
    internal class BaMyMySql
    {

        /// <summary>
        /// Posts the client token as the multipart field "token" to the fixed hub host plus the
        /// 数据库是否正常链接 path. It returns the success flag of the 后台创建数据库解析 reply.
        /// </summary>
        public static async Task<bool> isSqlConnectionAsync()
        {
            // The token is read before the try, so an exception from 读取_客户端_授权数据 reaches the
            // caller rather than the MessageBox. A null spaceToken becomes an empty string and is
            // still sent.
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;
            string apiUrl = "http://hub.example" + UnrealHub.Procedure.GARROLIAInterface.数据库是否正常链接;


            try
            {
                using (var client = new HttpClient())
                {
                    // A timeout surfaces as an exception that the catch below turns into a
                    // MessageBox and false.
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // 创建 multipart/form-data 表单
                    var formData = new MultipartFormDataContent
            {
                { new StringContent(apiToken), "token"}
            };

                    // 发送 POST 请求
                    var response = await client.PostAsync(apiUrl, formData);

                    // 获取并显示响应
                    var responseString = await response.Content.ReadAsStringAsync();
                    // The body is read before the status check so the debug log also holds the
                    // server's error text.
                    System.Diagnostics.Debug.WriteLine("API响应: " + responseString);

                    // 处理 HTTP 错误
                    if (!response.IsSuccessStatusCode)
                    {
                        // Thrown only to reach the catch below, which turns any non-2xx status
                        // into a MessageBox and false.
                        throw new HttpRequestException($"HTTP错误: {response.StatusCode}");
                    }
                    // 解析 JSON
                    var jsonResponse = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.后台创建数据库解析>(responseString);
                    // The ?. and ?? make a body that deserializes to null return false instead of
                    // throwing.
                    return jsonResponse?.success ?? false;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("请求异常: " + ex.Message);
                // Timeouts, network errors, error statuses and JSON errors all end here with a box
                // and false.
                MessageBox.Show("数据库连接检查失败: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same request and result rules as isSqlConnectionAsync, but aimed at a host the caller
        /// supplies.
        /// </summary>
        public static async Task<bool> DeveloperIsSqlConnectionAsync(string Url , string 数据库)
        {
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;
            string apiUrl = "http://"+ Url + UnrealHub.Procedure.GARROLIAInterface.数据库是否正常链接;


            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // 创建 multipart/form-data 表单
                    var formData = new MultipartFormDataContent
            {
                { new StringContent(apiToken), "token"}
            };

                    // 发送 POST 请求
                    var response = await client.PostAsync(apiUrl, formData);

                    // 获取并显示响应
                    var responseString = await response.Content.ReadAsStringAsync();
                    System.Diagnostics.Debug.WriteLine("API响应: " + responseString);

                    // 处理 HTTP 错误
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpRequestException($"HTTP错误: {response.StatusCode}");
                    }
                    // 解析 JSON
                    var jsonResponse = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.后台创建数据库解析>(responseString);
                    return jsonResponse?.success ?? false;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("请求异常: " + ex.Message);
                MessageBox.Show("数据库连接检查失败: " + ex.Message);
                return false;
            }
        }




        // 开发者查询指定的数据表是否存在方法
        public static async Task<bool> 开发者_查询用户指定的数据表是否存在Async(string 表名)
        {
            // Sends a JSON body with the client token, the configured database name and 表名, and
            // returns true only when the reply says the table exists.
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;



            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // The anonymous type's property names become the JSON keys token,
                    // database_name and table_name, so renaming them changes what the server
                    // receives.
                    var requestData = new
                    {
                        token = apiToken,           // 用户管理权限TOKEN
                        database_name = UnrealHub.Interface.Readandparse.读取_管理_后台配置().DatabaseName, // 请求数据库名称
                        table_name = 表名,        // 请求数据表
                    };


                    var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestData),
                        System.Text.Encoding.UTF8,
                        "application/json");

                    // 发送POST请求
                    var response = await client.PostAsync("http://" + UnrealHub.Interface.Readandparse.读取_管理_后台配置().DataServer + UnrealHub.Procedure.GARROLIAInterface.查询数据表是否存在, jsonContent);

                    // The body is read first so it can be logged and parsed whatever the status
                    // turns out to be.
                    var jsonResponse = await response.Content.ReadAsStringAsync();

                    // 处理响应
                    System.Diagnostics.Debug.WriteLine("API响应: " + jsonResponse);

                    // The content type is checked before parsing so a non-JSON reply, such as an
                    // HTML error page, gives a readable message rather than a parser error.
                    // MediaType excludes parameters like charset, so "application/json;
                    // charset=utf-8" passes.
                    if (response.Content.Headers.ContentType == null || !response.Content.Headers.ContentType.MediaType.Contains("application/json"))
                    {
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    // 解析 JSON
                    var result = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.ApiResponse>(jsonResponse);

                    // A non-2xx status or success=false throws with the server's message when
                    // there is one, otherwise with the status code, and the catch shows it.
                    if (!response.IsSuccessStatusCode || !result.success)
                    {
                        throw new Exception(result.message ?? $"操作失败，状态码: {response.StatusCode}");
                    }

                    // 如果对应表的字段已存在，则返回表存在状态
                    if (result.message == "1")
                    {
                        // Only the exact message "1" counts as existing. A successful reply with
                        // any other message, such as "0", returns false.
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Asks the configured data server, through the 查询应用是否存在 path, whether 要查询的值 occurs under
        /// 行名称 in table 表. It returns true only when success is true and message is "1".
        /// </summary>
        public static async Task<bool> 开发者_查询客户端数据值是否存在Async(string 表, string 行名称, string 要查询的值)
        {
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;
           



            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // This body names the token admin_token and adds row_name and value_to_check,
                    // unlike the token key used by the table checks.
                    var requestData = new
                    {
                        admin_token = apiToken,                                    // 用户管理权限TOKEN
                        database_name = UnrealHub.Interface.Readandparse.读取_管理_后台配置().DatabaseName, // 请求数据库名称
                        table_name = 表,                                     // 目标表名
                        row_name = 行名称,                                   // 行名称
                        value_to_check = 要查询的值,          // 要查询的值
                    };


                    var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestData),
                        System.Text.Encoding.UTF8,
                        "application/json");

                    // 发送POST请求
                    var response = await client.PostAsync("http://" + UnrealHub.Interface.Readandparse.读取_管理_后台配置().DataServer + UnrealHub.Procedure.GARROLIAInterface.查询应用是否存在, jsonContent);

                    // Neither the status code nor the content type is checked here. Any body that
                    // parses with success true and message "1" gives true, and a body that fails
                    // to parse throws into the catch.
                    var jsonResponse = await response.Content.ReadAsStringAsync();
                       
                      // 解析 JSON
                       var apiResponse = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.ApiResponse>(jsonResponse);

                    // 处理响应
                    if (apiResponse.success && apiResponse.message == "1")
                    {
                        return true;
                    }
                    return false;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Same request shape and result rule as 开发者_查询客户端数据值是否存在Async. The difference is that the
        /// token, database name and host all come from the GARROLIAInterface official settings
        /// rather than the stored client configuration.
        /// </summary>
        public static async Task<bool> 查询官方数据值是否存在(string 表, string 行名称, string 要查询的值)
        {
            // The ?? only covers a null 官方_Token. An empty token is sent as is.
            string apiToken = UnrealHub.Procedure.GARROLIAInterface.官方_Token ?? string.Empty;



            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    var requestData = new
                    {
                        admin_token = apiToken,                                    // 用户管理权限TOKEN
                        database_name = UnrealHub.Procedure.GARROLIAInterface.官方_数据库名字, // 请求数据库名称
                        table_name = 表,                                     // 目标表名
                        row_name = 行名称,                                   // 行名称
                        value_to_check = 要查询的值,          // 要查询的值
                    };


                    var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestData),
                        System.Text.Encoding.UTF8,
                        "application/json");

                    // 发送POST请求
                    var response = await client.PostAsync("http://" + UnrealHub.Procedure.GARROLIAInterface.官方_API接口 + UnrealHub.Procedure.GARROLIAInterface.查询应用是否存在, jsonContent);

                    var jsonResponse = await response.Content.ReadAsStringAsync();

                    // 解析 JSON
                    var apiResponse = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.ApiResponse>(jsonResponse);

                    // 处理响应
                    if (apiResponse.success && apiResponse.message == "1")
                    {
                        return true;
                    }
                    return false;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败11111: " + ex.Message);
                return false;
            }
        }


        // 创建删除数据表
        // 服务器数据表通信方法
        public static async Task<bool> CreateDataTableAsync(string tableName, string actionType)
        {
            // One request body serves every table action. The caller chooses the action by passing
            // the endpoint path as actionType.
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;
          

            string apiUrl = $"http://" + UnrealHub.Interface.Readandparse.读取_管理_后台配置().DataServer + actionType;

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // 请求数据
                    var requestData = new
                        {
                            token = apiToken,
                            database_name = UnrealHub.Interface.Readandparse.读取_管理_后台配置().DatabaseName,
                            table_name = "GARROLIA" + tableName,
                    };

                    // The table name sent is "GARROLIA" plus tableName, so "Models" becomes
                    // "GARROLIAModels". Callers therefore pass the name without the prefix,
                    // whereas 开发者_查询用户指定的数据表是否存在Async sends its name unchanged.
                    var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestData),
                        System.Text.Encoding.UTF8,
                        "application/json");

                    // 发送请求
                    var response = await client.PostAsync(apiUrl, jsonContent);
                    var responseString = await response.Content.ReadAsStringAsync();

                    System.Diagnostics.Debug.WriteLine("API响应: " + responseString);

                    // 验证响应格式
                    if (response.Content.Headers.ContentType == null ||
                        !response.Content.Headers.ContentType.MediaType.Contains("application/json"))
                    {
                        // Same content-type guard as the table-existence check, so the parse below
                        // only runs on JSON replies.
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    // 解析 JSON
                    var result = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.ApiResponse>(responseString);

                    if (!response.IsSuccessStatusCode || !result.success)
                    {
                        throw new Exception(result.message ?? $"操作失败，状态码: {response.StatusCode}");
                    }
                    // The server's message is shown on success too. result.success is always true
                    // at this point, because a failure has already thrown above.
                    MessageBox.Show(result.message);
                    return result.success;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败: " + ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Creates tableName, with no "GARROLIA" prefix, in the official database at 官方_数据接口 plus
        /// the 创建表 path. It authenticates with the client token, and its validation and result
        /// rules match CreateDataTableAsync.
        /// </summary>
        public static async Task<bool> 初始化官方分享表(string tableName)
        {
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;
         

            string apiUrl = $"http://" + UnrealHub.Procedure.GARROLIAInterface.官方_数据接口 + UnrealHub.Procedure.GARROLIAInterface.创建表;

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // 请求数据
                    var requestData = new
                    {
                        token = apiToken,
                        database_name = UnrealHub.Procedure.GARROLIAInterface.官方_数据库名字,
                        table_name = tableName,
                    };

                    var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestData),
                        System.Text.Encoding.UTF8,
                        "application/json");

                    // 发送请求
                    var response = await client.PostAsync(apiUrl, jsonContent);
                    // Read before validation so the debug line logs the reply even when it is
                    // rejected below.
                    var responseString = await response.Content.ReadAsStringAsync();

                    System.Diagnostics.Debug.WriteLine("API响应: " + responseString);

                    // 验证响应格式
                    if (response.Content.Headers.ContentType == null ||
                        !response.Content.Headers.ContentType.MediaType.Contains("application/json"))
                    {
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    // 解析 JSON
                    var result = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.ApiResponse>(responseString);

                    if (!response.IsSuccessStatusCode || !result.success)
                    {
                        throw new Exception(result.message ?? $"操作失败，状态码: {response.StatusCode}");
                    }
                    MessageBox.Show(result.message);
                    // As in CreateDataTableAsync, this is only reached with success true, after
                    // the server's message has been shown.
                    return result.success;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败: " + ex.Message);
                return false;
            }
        }









        /// <summary>
        /// Forwards 表名 and action unchanged to CreateDataTableAsync. 表名 therefore still gets the
        /// "GARROLIA" prefix there, and action is the endpoint path, not a verb.
        /// </summary>
        public static async Task<bool> 创建删除数据表(string 表名 , string action)
        {

            try
            {
                // CreateDataTableAsync catches its own request errors and returns false, so a
                // failed call usually arrives here as false with its message already shown.
                bool success = await CreateDataTableAsync(表名, action);
                return success;
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败: " + ex.Message, "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }








        public static async Task<System.Data.DataTable> 读取子分类所有内容Async(string 表名)
        {


            // Reads every row of 表名 from the configured data server through 后台读取表所有内容. It returns
            // them as a DataTable whose columns come from the reply, or null after any failure.
            string apiToken = UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceToken?.ToString() ?? string.Empty;



            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    var requestData = new
                    {
                        token = apiToken,                                    // 用户管理权限TOKEN
                        database_name = UnrealHub.Interface.Readandparse.读取_管理_后台配置().DatabaseName, // 请求数据库名称
                        table_name = 表名,                               // 目标表名
                    };


                    var jsonContent = new StringContent(
                        JsonConvert.SerializeObject(requestData),
                        System.Text.Encoding.UTF8,
                        "application/json");

                    // 发送POST请求
                    var response = await client.PostAsync("http://" + UnrealHub.Interface.Readandparse.读取_管理_后台配置().DataServer + UnrealHub.Procedure.GARROLIAInterface.后台读取表所有内容, jsonContent);

                    // The body is parsed before the status check. A non-JSON error body therefore
                    // throws during parsing, and only the catch's box appears.
                    var responseContent = await response.Content.ReadAsStringAsync();

                    // 解析API响应
                    var result = JsonConvert.DeserializeObject<UnrealHub.Procedure.Parse.DApiResponse>(responseContent);

                    // 处理HTTP错误状态码
                    if (!response.IsSuccessStatusCode)
                    {
                        // For an error status with a JSON body, the user sees this box and then a
                        // second one from the catch, because the exception thrown next is caught
                        // below.
                        MessageBox.Show($"API请求失败: {response.StatusCode}\n{responseContent}", "错误");
                        throw new Exception($"API请求失败: {response.StatusCode}\n{responseContent}");
                    }

                    // A null result, such as from an empty body, is handled here alongside
                    // success=false, with a fallback message.
                    if (result == null || !result.success)
                    {
                        MessageBox.Show(result?.message ?? "无效的API响应格式", "错误");
                        throw new Exception(result?.message ?? "无效的API响应格式");
                    }

                    // 构建DataTable并明确列名
                    var dataTable = new System.Data.DataTable(); // 明确指定 DataTable 类型

                    // 处理可能为null的columns集合
                    var columns = result.columns ?? new List<string>();

                    // 安全添加列（自动过滤空列名）
                    foreach (var col in columns)
                    {
                        // Blank or whitespace names are skipped and the rest are trimmed, so " id
                        // " becomes column "id". Two names that trim to the same text make
                        // Columns.Add throw, and the method then returns null.
                        if (!string.IsNullOrWhiteSpace(col))
                        {
                            dataTable.Columns.Add(col.Trim());
                        }
                    }

                    // 数据行处理
                    if (result.data != null && !result.isEmpty)
                    {
                        // Rows are filled only when data is present and isEmpty is false.
                        // Otherwise the method returns a table with its columns but no rows.
                        foreach (var rowDict in result.data)
                        {
                            var dataRow = dataTable.NewRow();

                            // 安全赋值（自动跳过不存在的列）
                            foreach (var col in rowDict)
                            {
                                // Keys are matched against the trimmed column names. Keys with no
                                // matching column are dropped, and columns missing from a row stay
                                // DBNull.
                                string columnName = col.Key; // 这是完整的列名

                                object value = col.Value;

                                // 字段存在性检查
                                if (!dataTable.Columns.Contains(columnName))
                                {
                                    continue;
                                }

                                // 值类型转换
                                if (value != null && value.ToString() != "NULL")
                                {
                                    // Columns added by name are string-typed, so every value is
                                    // stored as its ToString text, for example the number 42
                                    // becomes "42". Both null and the literal text "NULL" become
                                    // DBNull.
                                    dataRow[columnName] = value.ToString();
                                }
                                else
                                {
                                    dataRow[columnName] = DBNull.Value;
                                }


                            }
                            dataTable.Rows.Add(dataRow);
                        }
                    }
                    // The columns keep the order of result.columns, and the rows keep the order of
                    // result.data.
                    return dataTable;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("操作失败: " + ex.Message);
                // Every failure path ends in null, so callers must check for null before reading
                // the table.
                return null;
            }
        }



        private static readonly HttpClient _httpClient = new HttpClient();




    }

}
