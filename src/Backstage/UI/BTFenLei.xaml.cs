/*
 * Represents one category button on the backstage page. Its text holds a comma-separated name,
 * folder and type. On load and on every click it parses that text, fills its labels, reads the
 * folder's table and hands the rows to the shared backend object. Deleting asks for confirmation,
 * drops the table, writes the shortened remote category list back, removes the remote folder, then
 * saves the refreshed list locally and rebuilds the buttons.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UnrealHub.Backstage.Procedure;
using UnrealHub.Procedure;

namespace UnrealHub.Backstage.UI
{
    public partial class BTFenLei : UserControl
    {
        // 分类按钮类型
        public int 应用ID;
        /// <summary>
        /// Expected as "name,folder,type" and set before the control loads.
        /// </summary>
        public string? 按钮内容;
        public string? 类型;
        public BEbackend Backstage;

        public BTFenLei()
        {
            InitializeComponent();
        }

        public async Task Button_ClickAsync(object sender, RoutedEventArgs e)
        {
            // Delete starts disabled and is re-enabled only when the table comes back empty, so
            // every early return or error leaves it disabled.
            删除按钮.IsEnabled = false;
            // 按逗号分割按钮内容，并分配给名称、类型等
            if (string.IsNullOrEmpty(按钮内容))
            {
                MessageBox.Show("按钮内容为空，无法加载分类！", "错误");
                return;
            }

            // With a limit of three, commas after the second stay in the type, so "A,b,c,d" gives
            // type "c,d". Empty pieces are dropped before counting, so "A,,b" yields two parts and
            // is rejected.
            string[] 解析完成 = 按钮内容.Split(new char[] { ',' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (解析完成.Length < 3)
            {
                MessageBox.Show($"按钮内容格式错误，应为：名称,文件夹,类型\n当前内容：{按钮内容}", "错误");
                return;
            }

            名称.Content = 解析完成[0];
            文件夹.Content = 解析完成[1];
            类型 = 解析完成[2];

            try
            {
                // Marks this button as the backend's current category before its data is loaded.
                Backstage.BTFenLei = this;
                // The table name is "GARROLIA" plus the folder, e.g. "news" gives "ITCGnews".
                string 数据库表名 = $"GARROLIA" + 解析完成[1];
                DataTable 数据表 = await UnrealHub.Backstage.Procedure.BaMyMySql.读取子分类所有内容Async(数据库表名);

                // 如果有数据，那么禁用删除按钮，如果没有数据，那么启用删除按钮
                if (数据表 is { Rows.Count: > 0 })
                {
                    删除按钮.IsEnabled = false;
                }
                else // 如果为空行的数据，那么解除按钮
                {
                    删除按钮.IsEnabled = true;
                }

                // Rows and type go in first, then the menu category and content button are set
                // from the same parsed parts.
                Backstage.加载数据分类功能(数据表, 解析完成[1], 类型);
                Backstage.菜单分类 = 解析完成[2];
                Backstage.添加内容按钮(解析完成[0], 解析完成[1], 解析完成[2]);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"加载分类时出错：{ex.Message}", "错误");
            }
        }


        private async void BTFenLei_OnLoaded(object sender, RoutedEventArgs e)
        {
            char[] 分割中文和字母名称 = new char[] { ',' };
            string[] 解析完成 = 按钮内容.Split(分割中文和字母名称);
            名称.Content = 解析完成[0];
            文件夹.Content = 解析完成[1];
            // The sender and args are passed as null, which the load method never reads.
            await Button_ClickAsync(null, null);

        }

        // 分类按钮调用
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            await Button_ClickAsync(sender, e);
        }

        // 删除分类按钮
        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("删除将无法恢复！确定删除分类吗？", "警告！", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            // 如果点击了是按钮
            if (result == MessageBoxResult.Yes)
            {
                // 再次获取一次远程数据
                if (!await Backstage.读取分类列表Async())
                {
                    return;
                }

                // 去掉即将删除的项目
                string 去掉要删除的项目 = Backstage.读取网络存储分类列表.Replace($"{按钮内容}/", "");

                // 在这里先删除数据库
                if (!await BaMyMySql.创建删除数据表((文件夹.Content).ToString(), GARROLIAInterface.删除表))
                {
                    // 如果没有存在，显示报错.
                    MessageBox.Show("删除数据表失败！", "错误！");
                    return;
                }
                else
                {
                    // 如果数据库已经删除了，那么更新分类列表
                    // 如果要更新的内容为空，或者为0.那么把标准分类加入到客户端，并且默认用/分割
                    if (string.IsNullOrEmpty(去掉要删除的项目) || 去掉要删除的项目 == "0" || 去掉要删除的项目 == "无")
                    {
                        // An empty, "0" or "无" remainder counts as no categories, and the stored
                        // list is reset to "/".
                        await BaAPPInterface.后端_开发者修改Hub授权信息("space_sort", "/", Interface.Readandparse.读取_管理_验证文件().user_id);
                        Backstage.读取网络存储分类列表 = "/";
                    }
                    else
                    {
                        await BaAPPInterface.后端_开发者修改Hub授权信息("space_sort", 去掉要删除的项目, Interface.Readandparse.读取_管理_验证文件().user_id);
                    }
                }

                // 删除新生的文件夹
                await UnrealHub.Backstage.Procedure.BaAPPInterface.删除文件夹(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Interface.Readandparse.读取_管理_后台配置().RootDirectory + "/" + (文件夹.Content).ToString());

                // Re-reads the list so the locally saved copy and rebuilt buttons match what the
                // server now holds.
                if (!await Backstage.读取分类列表Async())
                {
                    return;
                }
                Interface.Readandparse.保存_加密文件(Backstage.读取网络存储分类列表, GARROLIAInterface.客户端_主菜单分类);
                Backstage.加载分类列表();

            }
        }
    }
}
