/*
 * Static helpers shared by the client: loading images from disk and the web, checking that a
 * remote file exists, opening a URL in the default browser, and naming the community share table
 * for a menu id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UnrealHub.Procedure
{
    internal class APPInterface
    {
        /// <summary>
        /// 去掉首尾空白，路径中间的空格保留
        /// </summary>
        public static string 清除空格(string 内容)
        {
            return 内容.Trim();
        }

        /// <summary>
        /// 一次读完图片，文件不被占用，之后可以被覆盖或删除
        /// </summary>
        public static ImageSource 加载本地图片(string 路径)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            // The path must be absolute; a relative one makes the Uri constructor throw.
            bitmap.UriSource = new Uri(路径, UriKind.Absolute);
            bitmap.EndInit();
            // Freezing makes the image read-only, so it can be used from threads other than the
            // one that made it.
            bitmap.Freeze();
            return bitmap;
        }

        public static async Task<bool> 下载图片(string 网络路径, string 保存路径)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(15);
                    var response = await client.GetAsync(网络路径);
                    // A failed status returns false without creating the folder or writing a file.
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(保存路径));
                    await File.WriteAllBytesAsync(保存路径, await response.Content.ReadAsByteArrayAsync());
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Timeouts, network errors and write failures all end as false.
                Debug.WriteLine("下载图片失败: " + ex.Message);
                return false;
            }
        }

        public static async Task<bool> 判断网络文件是否存在(string 网络路径)
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(15);
                // Only headers are requested. Unlike 下载图片, network errors and timeouts are not
                // caught here and reach the caller.
                var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, 网络路径));
                return response.IsSuccessStatusCode;
            }
        }

        public static void OpenBrowser(string 网址)
        {
            try
            {
                // Shell execute lets Windows open the URL in the default browser.
                Process.Start(new ProcessStartInfo(网址) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show($"打开网页失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 社区分享表：0 应用，1 案例，2 3D模型
        /// </summary>
        public static string 分享文件夹数据表名称(string 菜单ID)
        {
            if (菜单ID == "0")
            {
                return "GARROLIAShareaAplication";
            }
            else if (菜单ID == "2")
            {
                return "GARROLIAShareModel";
            }
            // Any id other than 0 or 2, including 1 or an empty one, gives the projects table.
            return "GARROLIAShareProjects";
        }
    }
}
