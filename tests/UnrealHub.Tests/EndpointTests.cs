/*
 * Tests how the API address and the hub-data endpoint are chosen from the encrypted settings
 * files, and what the developer hub-data request sends and returns. Each test starts with no
 * settings files because the class inherits SettingsFiles. The async tests start a local
 * HttpListener, write its address as spaceurl in the manage file, and start the request without
 * awaiting it. They then take the incoming request, answer it with Reply, and only after that
 * await the result.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnrealHub.Backstage.Procedure;
using UnrealHub.Procedure;
using Xunit;

namespace UnrealHub.Tests
{
    public class EndpointTests : SettingsFiles
    {
        [Fact]
        public void ApiAddressComesFromClientFileThenManageFileThenOfficial()
        {
            Assert.Equal("http://hub.example", GARROLIAInterface.API接口);

            Save(GARROLIAInterface.管理_验证文件, "{\"spaceurl\":\"manage.example\"}");
            Assert.Equal("http://manage.example", GARROLIAInterface.API接口);

            // Once the client files exist, their spaceurl wins over the manage file's.
            Save(GARROLIAInterface.客户端_验证文件, "{\"spaceurl\":\"client.example\"}");
            Save(GARROLIAInterface.客户端_授权数据, "{\"spaceurl\":\"client.example\"}");
            Assert.Equal("http://client.example", GARROLIAInterface.API接口);
        }

        /// <summary>
        /// In these cases get_Hub_Parameter is chosen only for host hub.example with user_id 2.
        /// User 1 on that host, or any user on another host, gets get_SystemConfiguration.
        /// </summary>
        [Theory]
        [InlineData("hub.example", 1, "/wp-json/hub/api/get_SystemConfiguration")]
        [InlineData("hub.example", 2, "/wp-json/hub/api/get_Hub_Parameter")]
        [InlineData("space.example", 2, "/wp-json/hub/api/get_SystemConfiguration")]
        public void HubDataEndpointDependsOnSpaceAndUser(string spaceurl, int userId, string path)
        {
            Save(GARROLIAInterface.管理_验证文件, $"{{\"spaceurl\":\"{spaceurl}\"}}");
            Save(GARROLIAInterface.客户端_用户数据, $"{{\"user_id\":{userId}}}");

            Assert.Equal("http://" + spaceurl + path, GARROLIAInterface.读取Hub数据_读取系统数据_API接口);
        }

        [Fact]
        public async Task DeveloperHubDataPostsUserNameAndTokenAndReturnsTheAnswer()
        {
            using var listener = Listen(out string address);
            Save(GARROLIAInterface.管理_验证文件, $"{{\"spaceurl\":\"{address}\",\"spaceToken\":\"SPACE_TOKEN\"}}");

            // The call is started but not awaited, so the listener can receive its request next.
            Task<string> read = BaAPPInterface.读取_开发者_Hub数据("space_sort", 7);
            HttpListenerContext context = await listener.GetContextAsync();
            // The posted form is read before replying, while the request stream is still open.
            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
            Reply(context, 200, "{\"success\":true,\"spacedata\":\"工具,Tools,应用/\"}");

            Assert.Equal("/wp-json/hub/api/get_SystemConfiguration", context.Request.Url.AbsolutePath);
            // Fields arrive in the order user_id, name, token, and token is the manage file's
            // spaceToken.
            Assert.Equal("user_id=7&name=space_sort&token=SPACE_TOKEN", form);
            Assert.Equal("{\"success\":true,\"spacedata\":\"工具,Tools,应用/\"}", await read);
        }

        [Fact]
        public async Task DeveloperHubDataIsNullWhenTheServerFails()
        {
            using var listener = Listen(out string address);
            Save(GARROLIAInterface.管理_验证文件, $"{{\"spaceurl\":\"{address}\",\"spaceToken\":\"BAD\"}}");

            Task<string> read = BaAPPInterface.读取_开发者_Hub数据("space_sort", 7);
            // A 401 answer makes the call return null instead of the body.
            Reply(await listener.GetContextAsync(), 401, "{\"success\":false}");

            Assert.Null(await read);
        }

        private static HttpListener Listen(out string address)
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            address = "127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            var listener = new HttpListener();
            // HttpListener prefixes must end with "/".
            listener.Prefixes.Add("http://" + address + "/");
            listener.Start();
            return listener;
        }

        private static void Reply(HttpListenerContext context, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            // The status is set before the body is written, because writing sends the headers.
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            // Closing the response finishes the request, which lets the awaited call complete.
            context.Response.Close();
        }
    }
}
