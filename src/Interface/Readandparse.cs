/*
 * Reads and writes the program's local data files and calls a remote application-table API. Most
 * stored files hold encrypted text: Encode turns a string into DES-CBC ciphertext in Base64, and
 * Decode reverses it. Both are keyed from GET_Token, which comes from a file or a constant. The
 * 读取_ readers check that a file exists, decrypt it through Decode and deserialize the JSON with
 * Newtonsoft.Json, returning null when the file is absent. The three application calls read
 * spaceToken from the decrypted 授权 data, post JSON to the server and turn every failure into a
 * message box and a false result.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using UnrealHub.Procedure;
using static UnrealHub.Procedure.Parse;
using Console = System.Console;
using MessageBox = System.Windows.MessageBox;

namespace UnrealHub.Interface
{
    /// <summary>
    /// Mixes static helpers with a few instance methods (直接写入文本, 弹窗消息, 定时器, 字符串随机, 截取指定字符串内容的前面部分),
    /// which need an instance to be called.
    /// </summary>
    class Readandparse
    {
        /// <summary>
        /// Returns null only when the file is missing. An empty or undecryptable file makes Decode
        /// throw instead, and malformed JSON throws from Newtonsoft.
        /// </summary>
        public static Hub授权 读取_官方_Hub版本信息配置()
        {
            if (文件是否存在(GARROLIAInterface.管理客户端_官方Hub数据))
            {
               
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.管理客户端_官方Hub数据));
                Hub授权 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<Hub授权>(内容);
                return detail;
            }
            else
            {
               return null;
            }
            
        }

        /// <summary>
        /// Read from disk again on each access, so Encode and Decode each read it twice per call
        /// and pick up a changed key file at once. Text from the file is reversed before use, while
        /// 官方_Token is returned as it stands.
        /// </summary>
        public static string GET_Token
        {
            get
            {
                if (文件是否存在(GARROLIAInterface.TokenKEY))
                {
                    return 字符串反向(File.ReadAllText(GARROLIAInterface.TokenKEY));
                }
                else
                {
                    return GARROLIAInterface.官方_Token;

                }

            }
        }


        /// <summary>
        /// Prefers 客户端_验证文件 and falls back to 管理_验证文件, returning null only when neither exists.
        /// </summary>
        public static Hub授权 读取_客户端_验证文件()
        {
            if (文件是否存在(GARROLIAInterface.客户端_验证文件))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.客户端_验证文件));
                Hub授权 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<Hub授权>(内容);

                return detail;
            }
            else if (文件是否存在(GARROLIAInterface.管理_验证文件))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.管理_验证文件));
                Hub授权 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<Hub授权>(内容);

                return detail;
            }

            else
            {
               return null;
            }
        }

        /// <summary>
        /// The fallback is also 管理_验证文件. The three application calls below depend on this method
        /// for spaceToken.
        /// </summary>
        public static Hub授权 读取_客户端_授权数据()
        {

            if (文件是否存在(GARROLIAInterface.客户端_授权数据))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.客户端_授权数据));

                Hub授权 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<Hub授权>(内容);
                return detail;
            }
            else if (文件是否存在(GARROLIAInterface.管理_验证文件))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.管理_验证文件));
                Hub授权 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<Hub授权>(内容);
                return detail;
            }
            else
            {
                return null;

            }
        }


        /// <summary>
        /// Same read, decrypt and deserialize pattern, but into 系统页面_配置; returns null when the file
        /// is missing.
        /// </summary>
        public static 系统页面_配置 读取_客户端_配置()
        {
            if (文件是否存在(GARROLIAInterface.客户端_配置))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.客户端_配置));
                系统页面_配置 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<系统页面_配置>(内容);
                return detail;
            }
            else
            {
                return null;

            }
        }

        /// <summary>
        /// Reads only the 管理 file, with no client-side fallback.
        /// </summary>
        public static Hub授权 读取_管理_验证文件()
        {
            if (文件是否存在(GARROLIAInterface.管理_验证文件))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.管理_验证文件));
                Hub授权 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<Hub授权>(内容);
                return detail;
            }
            else
            {
                return null;
            }
        }
        public static 系统页面_配置 读取_管理_后台配置()
        {
            if (文件是否存在(GARROLIAInterface.管理_后台配置))
            {
                string 内容 = Decode(File.ReadAllText(GARROLIAInterface.管理_后台配置));
                系统页面_配置 detail = Newtonsoft.Json.JsonConvert.DeserializeObject<系统页面_配置>(内容);
                return detail;
                
            }
            else
            {
                return null;
            }
        }

      

        /// <summary>
        /// Unlike the readers above, it decrypts through 读取_加密文件, which turns an IOException into a
        /// null string instead of throwing.
        /// </summary>
        public static LogonDATA 读取_客户端_用户数据()
        {
            if (文件是否存在(GARROLIAInterface.客户端_用户数据))
            {
                LogonDATA detail = Newtonsoft.Json.JsonConvert.DeserializeObject<LogonDATA>(读取_加密文件(GARROLIAInterface.客户端_用户数据));

                return detail;
            }
            else return null;


        }

        /// <summary>
        /// Placeholders "/", "" and "0" become "无". A missing file gives null from 读取_加密文件, which
        /// matches none of them, so null is returned.
        /// </summary>
        public static string 读取_客户端_主菜单分类()
        {
            string 内容 = 读取_加密文件(GARROLIAInterface.客户端_主菜单分类);
            if (内容 == "/" || 内容 == "" || 内容 == "0")
            {
                内容 = "无";
            }
            return 内容;
        }

        public static void 保存_加密文件(string 内容, string 路径)
        {
            // The old file is deleted first, so saving null or an empty string leaves no file at
            // all, and later readers treat it as absent.
            删除本地文件(路径);
            if (内容 == null || 内容 == "")
            {
                
            }
            else
            {
                string json_content = Encode(内容);
                
                    FileInfo fileInfo = new FileInfo(路径);               
                    StreamWriter streamWriter = fileInfo.CreateText();
                    // WriteLine appends a line break. Decode strips \r and \n before Base64
                    // decoding, so the round trip still works.
                    streamWriter.WriteLine(json_content.Replace("\r\n", string.Empty));
                    streamWriter.Close();
                    streamWriter.Dispose();
                
            }
        }
        /// <summary>
        /// Returns null for a missing file or an IOException. Base64 and cipher failures from
        /// Decode are not caught here and reach the caller as ArgumentException or
        /// SecurityException.
        /// </summary>
        public static string 读取_加密文件(string 路径)
        {
            if (文件是否存在(路径))
            {
                try
                {
                    // 使用File.ReadAllText方法读取文件内容
                   string text = File.ReadAllText(路径);
                    return Decode(text);
                }
                catch (IOException ex)
                {
                    // 如果发生IO异常，打印异常信息
                    Console.WriteLine("读取文件失败: " + ex.Message);
                    return null;
                }
            }
            else return null;


        }
        /// <summary>
        /// Reads with byte-order-mark detection turned off. Any exception, including a missing
        /// file, is swallowed and yields "".
        /// </summary>
        public static string 直接读取文件内容(string 路径)
        {
            string str = "";
            try
            {
                StreamReader streamReader = new StreamReader(路径, false);
                using (streamReader)
                {
                    string text = streamReader.ReadToEnd();
                    str = text ?? "";
                }
            }
            catch (Exception)
            {
            }
            return str;
        }

        public void 直接写入文本(string text, string 路径)
        {        
           // The parent directory is created only when the path has one; a bare file name writes
           // to the working directory.
           string directory = Path.GetDirectoryName(路径);
            if(!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // Overwriting works by deleting the file first and then writing with append set to
            // false.
            删除本地文件(路径);
          
                // Encoding.UTF8 writes a byte order mark at the start of the new file.
                StreamWriter streamWriter = new StreamWriter(路径, false, System.Text.Encoding.UTF8);
                using (streamWriter)
                {
                    
                    streamWriter.Write(text);
                }
            
            
        }

        /// <summary>
        /// Returns true both when the file was deleted and when it never existed, so true means no
        /// file remains. Only an IOException shows a box and returns false; other exceptions, such
        /// as UnauthorizedAccessException, propagate.
        /// </summary>
        public static bool 删除本地文件(string filePath)
        {
            try
            {
                // 检查文件是否存在  
                if (File.Exists(filePath))
                {
                    // 删除文件  
                    File.Delete(filePath);
                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (IOException ex)
            {
                // 捕获并显示IO异常信息  
                MessageBox.Show("删除出错：" + ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Reverses by UTF-16 code unit, for example "abc12" becomes "21cba". Throws on null.
        /// </summary>
        public static string 字符串反向(string inputText)
        {
            char[] array = inputText.ToCharArray();
            Array.Reverse(array);
            string text = new string(array);
            return text;           
        }

        /// <summary>
        /// Null or empty input returns null rather than an empty ciphertext. The key is the ASCII
        /// bytes of GET_Token and the IV is the bytes of the reversed token. DES needs 8-byte
        /// values, so the token must be exactly 8 characters or CreateEncryptor throws.
        /// </summary>
        public static string Encode(string inputText)
        {
            if (string.IsNullOrEmpty(inputText))
            {
                return null;
            }
            byte[] bytes = Encoding.ASCII.GetBytes(GET_Token);
            byte[] iv = Encoding.ASCII.GetBytes(字符串反向(GET_Token));
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (ICryptoTransform transform = des.CreateEncryptor(bytes, iv))
                    {
                        using (CryptoStream target = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
                        {
                            byte[] bytes2 = Encoding.UTF8.GetBytes(inputText);
                            target.Write(bytes2, 0, bytes2.Length);
                            // FlushFinalBlock writes the final PKCS7-padded block before the
                            // buffer is read. Without it, the last block would be missing from the
                            // output.
                            target.FlushFinalBlock();
                            // Length example: 5 input bytes pad to one 8-byte block, which gives
                            // 12 Base64 characters.
                            return Convert.ToBase64String(memoryStream.ToArray());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Decode, null or empty data returns null here instead of throwing. 解密 set to true
        /// decrypts; false encrypts.
        /// </summary>
        public static string 加密解密(string data, bool 解密)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            if (解密)
            {
                return Decode(data);
            }
            else
            return Encode(data);

        }
        public void 弹窗消息(string data)
        {
            MessageBox.Show(data);
        }
        /// <summary>
        /// Uses the same key and IV derivation as Encode, so text encrypted under one token
        /// decrypts only under that token.
        /// </summary>
        public static string Decode(string encryptedText)
        {
            // Blank input throws instead of returning null, so decrypting an empty file raises
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(encryptedText))
            {
                throw new ArgumentException("加密文本不能为空");
            }

            // Padding example: a 10-character input gets two '=' added to reach 12. An input whose
            // length is already a multiple of 4 is left unchanged.
            try
            {
                // 清理输入数据
                string trimmedInput = encryptedText.Trim().Replace(" ", "").Replace("\n", "").Replace("\r", "");

                // 确保Base64字符串长度是4的倍数
                if (trimmedInput.Length % 4 != 0)
                    trimmedInput = trimmedInput.PadRight(trimmedInput.Length + (4 - (trimmedInput.Length % 4)), '=');

                byte[] bytes = Encoding.ASCII.GetBytes(GET_Token);
                byte[] iv = Encoding.ASCII.GetBytes(字符串反向(GET_Token));

                using (DES des = DES.Create())
                {
                    des.Mode = CipherMode.CBC;
                    des.Padding = PaddingMode.PKCS7;

                    using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(trimmedInput)))
                    using (ICryptoTransform transform = des.CreateDecryptor(bytes, iv))
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
                    using (StreamReader reader = new StreamReader(cryptoStream))
                    {
                        // The reader's default UTF-8 decoding matches the UTF8.GetBytes used in
                        // Encode.
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (FormatException ex)
            {
               
                // Bad Base64 is rethrown as ArgumentException naming encryptedText, with the
                // original exception kept as the inner exception.
                throw new ArgumentException("无效的Base64格式字符串", nameof(encryptedText), ex);
            }
            catch (CryptographicException ex)
            {

                // A padding check failure, for example from a different token, surfaces as
                // SecurityException.
                throw new System.Security.SecurityException("解密失败，请检查密钥和IV", ex);
            }
            
            
        }
        //判断是否存在
        public static bool 文件是否存在(string 路径)
        {
            return File.Exists(路径);
        }
        //检查网络
        public static bool 网络(string 地址)
        {
            // Returns true only when a reply with IPStatus.Success arrives.
            bool result = false;
            using Ping ping = new Ping();
            PingReply pingReply = null;
            try
            {

                // The timeout is 1000 ms. A timeout produces a reply with a non-success status,
                // not an exception.
                pingReply = ping.Send(地址, 1000);
                
            }
            catch (ArgumentNullException ex)
            {
                // 处理API服务器地址为空的情况  
                Console.WriteLine("错误：API服务器地址不能为空。");
                Console.WriteLine("详细信息：" + ex.Message);
                MessageBox.Show("详细信息：" + ex.Message);
                // Returning from a catch still runs the finally block, which sees pingReply as
                // null. A throwing ping therefore shows the detail box and then the failure box,
                // and the method returns false.
                return result;
                
            }
            catch (UriFormatException ex)
            {
                // 处理API服务器地址格式不正确的情况  
                Console.WriteLine("错误：API服务器地址格式不正确。请检查地址是否有效。");
                Console.WriteLine("详细信息：" + ex.Message);
                MessageBox.Show("详细信息：" + ex.Message);
                return result;
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // 处理连接API服务器失败的情况（如网络问题、服务器不可用等）  
                Console.WriteLine("错误：无法连接到API服务器。请检查网络连接或确认服务器地址是否正确。");
                Console.WriteLine("详细信息：" + ex.Message);
                MessageBox.Show("详细信息：" + ex.Message);
                return result;
            }
            catch (Exception ex)
            {
                // 处理其他可能的异常  
                Console.WriteLine("错误：发生未知错误，无法完成API服务器地址测试。");
                Console.WriteLine("详细信息：" + ex.Message);
                MessageBox.Show("详细信息：" + ex.Message);
                return result;
            }
            finally
            {
                // 输出最终的API服务器地址测试结果  
                if (pingReply == null || pingReply.Status != IPStatus.Success)
                {
                    Console.WriteLine("API服务器地址测试失败。");
                    // Also reached for a non-success reply such as a timeout, which shows just
                    // this one box.
                    MessageBox.Show("API服务器地址测试失败。");
                    result = false;
                }
                else
                {
                    Console.WriteLine("API服务器地址测试成功。");
                    result = true;

                }
            }

            return result;
        }

        
        /// <summary>
        /// Size is in whole kilobytes by integer division: 1500 bytes gives "1", 1023 gives "0",
        /// and a missing file also gives "0".
        /// </summary>
        public static string 读取本地文件大小(string filePath)
        {
            long num = 0L;
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                num = fileInfo.Length / 1024L;
            }
            return num.ToString();
        }

        // 封装异步等待逻辑的函数，适合纯异步场景
       


       public static async Task<bool> 倒计时Async(int 秒数)
{
    // Zero or negative seconds returns false at once, without waiting.
    if (秒数 <= 0) return false;

    DateTime startTime = DateTime.UtcNow;  // 记录开始时间（UTC时间基准）
    DateTime targetTime = startTime.AddSeconds(秒数);  // 计算目标时间
    
    // 循环直到当前时间超过目标时间
    while (DateTime.UtcNow < targetTime)
    {
        // Polls every 100 ms against UTC, so the wait ends at the first check past the target and
        // can finish up to about one interval late. Three seconds takes about 30 iterations.
        await Task.Delay(100);  // 短间隔延迟，避免阻塞
    }
    
    return true;  // 倒计时完成
}
        


        /// <summary>
        /// Waits 时间 milliseconds through DelayFunction and returns the result of that call.
        /// </summary>
        public async Task<bool> 定时器(int 时间)
        {
            bool result = false;

            bool condition = await DelayFunction(时间);
            if (condition)
            {
                result = true;
                return result;
                
            }
            return result;
            
            
        }

        public static async Task<bool> DelayFunction(int 时间)
        {
           // 时间 is in milliseconds. Task.Delay throws ArgumentOutOfRangeException for negative
           // values other than -1, and -1 waits indefinitely.
           await Task.Delay(时间);
           return true;

        }

        public string 字符串随机(int length)
        {
            // Creates a new Random on each call and draws every character from the 52 ASCII
            // letters. A length of 0 gives "", and a negative length makes Enumerable.Repeat
            // throw.
            Random random = new Random();
            return new string((from s in Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz", length)
                               select s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Each read of this property produces a new six-digit string from the cryptographic
        /// generator. Leading zeros are kept, as in "042817", so handle the value as text.
        /// </summary>
        public static string 验证码生成
        {	
            get
            {
                return new string((from s in Enumerable.Repeat("1234567890", 6)
                                   select s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray());
            }
        }



        public string 截取指定字符串内容的前面部分(string 内容, string 标签)
        {
            // IndexOf(string) here is culture-sensitive. Example: ("abc#def", "#") gives "abc". No
            // match gives "", and an empty 标签 matches at 0, which also gives "".
            int num = 内容.IndexOf(标签);
            if (num >= 0 && num < 内容.Length)
            {
                return 内容.Substring(0, num);

            }
            return string.Empty;

        }

        public static void SwitchLanguage(string cultureCode)
        {
            // 加载指定语言的资源字典
            ResourceDictionary dict = new ResourceDictionary();
            // Example: "en-US" loads Resources/Strings.en-US.xaml relative to the application.
            dict.Source = new Uri($"Resources/Strings.{cultureCode}.xaml", UriKind.Relative);

            // 清除之前的资源，并加载新的资源字典
            Application.Current.Resources.MergedDictionaries.Clear();
            // Clear removes every merged dictionary, not only a previous language, so any other
            // merged resources are gone after a switch.
            Application.Current.Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>
        /// Shape of the JSON reply that the three application calls deserialize. Only success and
        /// message are read.
        /// </summary>
        public class ApiResponse
        {
            public bool success { get; set; }
            public string message { get; set; }
            public string insert_id { get; set; }
        }

        public static async Task<bool> 创建应用(string json, string 文件服务器, string 数据表名称, string 库名字)
        {
            // A missing 授权 file gives an empty token rather than a failure. A file that fails to
            // decrypt throws here, outside the try, so the returned task faults instead of showing
            // a box.
            string token = Readandparse.读取_客户端_授权数据()?.spaceToken?.ToString() ?? string.Empty;

            try
            {
                using (var client = new HttpClient())
                {
                    // A timeout surfaces as TaskCanceledException and ends in the catch like any
                    // other error.
                    client.Timeout = TimeSpan.FromSeconds(15);

                    // The body is {Token, db, table, json_content}. json is serialized as an
                    // escaped string field, not as nested JSON.
                    var requestData = new
                    {
                        Token = token,
                        db = 库名字,
                        table = 数据表名称,
                        json_content = json,
                    };

                    var content = new StringContent(
                        Newtonsoft.Json.JsonConvert.SerializeObject(requestData),
                        Encoding.UTF8,
                        "application/json");

                    var response = await client.PostAsync(文件服务器 + GARROLIAInterface.创建应用, content);

                    // 读取响应内容
                    var responseString = await response.Content.ReadAsStringAsync();
                    System.Diagnostics.Debug.WriteLine($"API响应: {responseString}");

                    // 检查响应内容类型
                    if (response.Content.Headers.ContentType?.MediaType?.Contains("application/json") != true)
                    {
                        // The content type is checked before the status code, so a non-JSON error
                        // page is reported as a format error rather than by its status.
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse>(responseString);

                    // Both HTTP success and the body's success flag must hold. When the server
                    // supplies a message, it is shown in preference to the status code.
                    if (!response.IsSuccessStatusCode || !apiResponse.success)
                    {
                        throw new Exception(apiResponse.message ?? $"操作失败，状态码: {response.StatusCode}");
                    }

                    
  
                    return apiResponse.success;
                   
                }
            }
            catch (Exception ex)
            {
                // Each failure path ends here with one box showing the message and a false result.
                MessageBox.Show($"操作失败: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Same flow as 创建应用, but name is added to the body and the endpoint is
        /// GARROLIAInterface.修改应用.
        /// </summary>
        public static async Task<bool> 修改应用(string json, string name, string 文件服务器, string 数据表名称, string 库名字)
        {
            string token = Readandparse.读取_客户端_授权数据()?.spaceToken?.ToString() ?? string.Empty;

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    var requestData = new
                    {
                        Token = token,
                        db = 库名字,
                        table = 数据表名称,
                        json_content = json,
                        name = name,

                    };

                    var content = new StringContent(
                        Newtonsoft.Json.JsonConvert.SerializeObject(requestData),
                        Encoding.UTF8,
                        "application/json");

                    var response = await client.PostAsync(文件服务器 + GARROLIAInterface.修改应用, content);

                    // 读取响应内容
                    var responseString = await response.Content.ReadAsStringAsync();
                    System.Diagnostics.Debug.WriteLine($"API响应: {responseString}");

                    // 检查响应内容类型
                    if (response.Content.Headers.ContentType?.MediaType?.Contains("application/json") != true)
                    {
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse>(responseString);

                    if (!response.IsSuccessStatusCode || !apiResponse.success)
                    {
                        throw new Exception(apiResponse.message ?? $"操作失败，状态码: {response.StatusCode}");
                    }

                   

                    return apiResponse.success;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"操作失败: {ex.Message}"); 
                return false;
            }
        }

        /// <summary>
        /// Same flow, but the body carries name without json_content and posts to
        /// GARROLIAInterface.删除应用.
        /// </summary>
        public static async Task<bool> 删除应用(string name, string 文件服务器, string 数据表名称, string 库名字)
        {
            string token = Readandparse.读取_客户端_授权数据()?.spaceToken?.ToString() ?? string.Empty;

            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);

                    var requestData = new
                    {
                        Token = token,
                        db = 库名字,
                        table = 数据表名称,
                        name = name,
                    };

                    var content = new StringContent(
                        Newtonsoft.Json.JsonConvert.SerializeObject(requestData),
                        Encoding.UTF8,
                        "application/json");

                    var response = await client.PostAsync(文件服务器 + GARROLIAInterface.删除应用, content);

                    // 读取响应内容
                    var responseString = await response.Content.ReadAsStringAsync();
                    System.Diagnostics.Debug.WriteLine($"API响应: {responseString}");

                    // 检查响应内容类型
                    if (response.Content.Headers.ContentType?.MediaType?.Contains("application/json") != true)
                    {
                        throw new Exception($"无效的响应格式: {response.Content.Headers.ContentType}");
                    }

                    var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse>(responseString);

                    if (!response.IsSuccessStatusCode || !apiResponse.success)
                    {
                        throw new Exception(apiResponse.message ?? $"操作失败，状态码: {response.StatusCode}");
                    }

                    

                    return apiResponse.success;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"操作失败: {ex.Message}"); 
                return false;
            }
        }

        /// <summary>
        /// Returns true when the input holds any character outside this set: CJK U+4E00 to U+9FA5,
        /// ASCII letters, digits, whitespace, the listed full-width punctuation, hyphen and middle
        /// dot. Empty input fails the + quantifier and returns true, and null throws. For example,
        /// "你好 abc" gives false and "a@b" gives true.
        /// </summary>
        public static bool 包含非法字符(string input)
        {
            // 正则表达式，匹配允许的字符
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[\u4e00-\u9fa5a-zA-Z0-9\s，。？！、：“”‘’；…\-·]+$");
            return !regex.IsMatch(input);
        }

        /// <summary>
        /// True only for a non-empty run of ASCII letters and digits. Null throws.
        /// </summary>
        public static bool 仅允许字母和数字(string input)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9]+$");
            return regex.IsMatch(input);
        }
        /// <summary>
        /// Returns the negated match: true when the input is empty or holds anything outside CJK,
        /// ASCII letters and digits. For example, "abc中" gives false and "a b" gives true.
        /// </summary>
        public static bool 仅允许中文字母数字(string input)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[\u4e00-\u9fa5a-zA-Z0-9]+$");
            return !regex.IsMatch(input);
        }

    }
}
