/*
 * Downloads a whole table of application rows from a Hub data server and stores it in a local file
 * through Readandparse.保存_加密文件. Both methods post the same JSON body (token, database name, table
 * name) to the 前端读取表所有内容 endpoint and read the reply as a 后台创建数据库解析 envelope; they differ only in
 * where token, database and host come from: the first uses the local authorization and client
 * configuration, the second the official values in GARROLIAInterface. Errors are shown in message
 * boxes and never reach the caller.
 */
using System;
using System.Windows;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using UnrealHub.Interface;
using static UnrealHub.Procedure.Parse;
using System.Windows.Controls;
using Microsoft.Win32;

using Newtonsoft.Json.Linq;

namespace UnrealHub.Procedure
{
    internal class USMyMySql
    {







        #region 读取所有的应用保存本地

        /// <summary>
        /// Being async void, this returns to the caller at the first await and cannot be awaited,
        /// so code reading 数据文件路径 right after the call may run before the file is written.
        /// </summary>
        public async void 读取所有的应用保存本地(string 分类表, string 数据文件路径)
        {
            // 调用 API 读取用户应用
            var spaceData = Readandparse.读取_客户端_授权数据();

            // A null token is sent as an empty string rather than left out.
            string apiToken = spaceData.spaceToken?.ToString() ?? string.Empty;

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // A request that exceeds 15 seconds is cancelled; the resulting exception
                    // lands in the catch below and shows the failure message.
                    client.Timeout = TimeSpan.FromSeconds(15);
                    var requestData = new
                    {
                        Token = apiToken,
                        database_name = Readandparse.读取_客户端_配置().DatabaseName,
                        table_name = 分类表
                    };

                    var jsonContent = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, "application/json");

                    // DataServer is expected as a host without scheme; the endpoint path supplies
                    // the leading "/".
                    var response = await client.PostAsync("http://" + Readandparse.读取_客户端_配置().DataServer + GARROLIAInterface.前端读取表所有内容, jsonContent);
                    var responseContent = await response.Content.ReadAsStringAsync();

                    // PostAsync does not throw on an HTTP error status, so an error body is still
                    // parsed here; text Json.NET cannot read throws into the catch, and an empty
                    // body yields null, which fails at result.success and likewise ends in the
                    // catch.
                    var result = JsonConvert.DeserializeObject<后台创建数据库解析>(responseContent);

                    if (result.success)
                    {
                        string json = result.data;
                        // A message of "1" means data holds table contents; any other message with
                        // success overwrites the file with an empty string, so no earlier copy
                        // survives.
                        if (result.message == "1")
                        {

                            Readandparse.保存_加密文件(json, 数据文件路径);
                        }
                        else
                        {
                            Readandparse.保存_加密文件("", 数据文件路径);
                        }

                    }
                    else
                    {
                        MessageBox.Show($"错误: {result.message}");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"操作失败: {ex.Message}");
            }

        }




        /// <summary>
        /// Same flow as above but with the official token, database name and data host, so no local
        /// authorization or configuration is read.
        /// </summary>
        public async void 读取社区所有的应用保存本地(string 分类表, string 数据文件路径)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);
                    var requestData = new
                    {
                        Token = GARROLIAInterface.官方_Token,
                        database_name = GARROLIAInterface.官方_数据库名字,
                        table_name = 分类表
                    };

                    var jsonContent = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, "application/json");

                    var response = await client.PostAsync("http://" + GARROLIAInterface.官方_数据接口 + GARROLIAInterface.前端读取表所有内容, jsonContent);
                    var responseContent = await response.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<后台创建数据库解析>(responseContent);

                    if (result.success)
                    {
                        string json = result.data;
                        if (result.message == "1")
                        {

                            Readandparse.保存_加密文件(json, 数据文件路径);
                        }
                        else
                        {
                            Readandparse.保存_加密文件("", 数据文件路径);
                        }

                    }
                    else
                    {
                        MessageBox.Show($"错误: {result.message}");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"操作失败: {ex.Message}");
            }

        }
        #endregion
    }
}
