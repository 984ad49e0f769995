/*
 * Shows a space's categories and their contents in the back office. On load it reads the category
 * list from the space's space_sort value and closes if that fails. 加载分类列表 then adds one BTFenLei
 * button per entry, and the content list, add button and storage bar are filled by the other
 * methods. Adding a category creates its table, appends it to space_sort, reads the list back and
 * saves it for the client menu.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using UnrealHub.Backstage.Procedure;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using static UnrealHub.Procedure.Parse;

namespace UnrealHub.Backstage.UI
{
    /// <summary>
    /// 后台：分类列表、分类内容、存储空间和添加分类
    /// </summary>
    public partial class BEbackend : Window
    {
        public BTFenLei BTFenLei;
        public string 菜单分类;
        public string 读取网络存储分类列表;

        public BEbackend()
        {
            InitializeComponent();
        }

        private async void BEbackend_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!await 读取分类列表Async())
            {
                Close();
                return;
            }
            加载分类列表();
            await 刷新存储空间();
        }

        // 读取失败时提示并返回 false，分类列表保持不变
        public async Task<bool> 读取分类列表Async()
        {
            var data = await BaAPPInterface.读取_开发者_Hub数据("space_sort", Readandparse.读取_管理_验证文件().user_id);
            if (data == null)
            {
                MessageBox.Show("读取分类列表失败！", "错误！");
                return false;
            }
            // Kept as raw text of entries 名称,文件夹,类型 each ended by /, for example 游戏,Game,应用/.
            读取网络存储分类列表 = JsonConvert.DeserializeObject<Hub授权>(data).spacedata;
            return true;
        }

        public void 加载分类列表()
        {
            分类列表.Children.Clear();
            内容列表.Children.Clear();
            添加按钮区.Children.Clear();
            // Empty pieces, such as the one after the final /, make no button.
            foreach (string 分类 in 读取网络存储分类列表.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                分类列表.Children.Add(new BTFenLei { 按钮内容 = 分类, Backstage = this });
            }
        }

        public void 加载数据分类功能(DataTable 数据表, string 文件夹, string 类型)
        {
            内容列表.Children.Clear();
            if (数据表 == null)
            {
                return;
            }
            foreach (DataRow 行 in 数据表.Rows)
            {
                内容列表.Children.Add(new MolecularUI
                {
                    数据内容中文名 = 行["应用中文名"].ToString(),
                    数据内容字母英文 = 行["应用英文名"].ToString(),
                    版本 = 行["应用版本"].ToString(),
                    数据内容ID = Convert.ToInt32(行["id"]),
                    分类表 = 文件夹,
                    类型 = 类型,
                    BTFenLei = BTFenLei,
                    Backstage = this
                });
            }
        }

        public void 添加内容按钮(string 名称, string 文件夹, string 类型)
        {
            添加按钮区.Children.Clear();
            Button 添加 = new Button { Content = "添加到 " + 名称, Padding = new Thickness(10, 2, 10, 2) };
            添加.Click += (sender, e) =>
            {
                new ADDMolecularUI { 文件夹和数据表名称 = 文件夹, 菜单分类 = 类型, BTFenLei = BTFenLei }.ShowDialog();
            };
            添加按钮区.Children.Add(添加);
        }

        public async Task 刷新存储空间()
        {
            string 答复 = await BaAPPInterface.获取用户已使用空间大小(Readandparse.读取_管理_后台配置().RootDirectory);
            // An answer of "0" leaves the bar and label as they were.
            if (答复 == "0")
            {
                return;
            }
            // The used size arrives as text in the data field and is parsed with the invariant
            // culture, so 12.50 reads as twelve and a half on any locale.
            double 已使用 = double.Parse(JsonConvert.DeserializeObject<后台创建数据库解析>(答复).data, System.Globalization.CultureInfo.InvariantCulture);
            float 总空间 = Readandparse.读取_管理_验证文件().space_SizeMB;
            存储进度.Maximum = 总空间;
            存储进度.Value = 已使用;
            存储空间.Content = $"{已使用} / {总空间} MB";
        }

        // 新建分类：先建数据表，再把 名称,文件夹,类型/ 加入空间的分类列表，与 BTFenLei 的删除相对
        private async void 添加分类_Click(object sender, RoutedEventArgs e)
        {
            string 名称 = 分类名称.Text.Trim();
            string 文件夹 = 分类文件夹.Text.Trim();
            string 类型 = ((ContentControl)分类类型.SelectedItem).Content.ToString();

            if (Readandparse.包含非法字符(名称) || !Readandparse.仅允许字母和数字(文件夹))
            {
                MessageBox.Show("名称不能包含特殊字符，文件夹只允许字母和数字！", "错误");
                return;
            }
            // Each entry is 名称,文件夹,类型/, so a folder sits between two commas: Game matches ",Game,"
            // in 游戏,Game,应用/ but not in an entry for Games.
            if (读取网络存储分类列表.Contains($",{文件夹},"))
            {
                MessageBox.Show("文件夹已存在！", "错误");
                return;
            }
            if (!await BaMyMySql.创建删除数据表(文件夹, GARROLIAInterface.创建表))
            {
                MessageBox.Show("创建数据表失败！", "错误！");
                return;
            }

            // A list of just / counts as empty, so the first category is stored as 名称,文件夹,类型/ with
            // no leading slash.
            string 分类列表 = 读取网络存储分类列表 == "/" ? "" : 读取网络存储分类列表;
            await BaAPPInterface.后端_开发者修改Hub授权信息("space_sort", 分类列表 + $"{名称},{文件夹},{类型}/", Readandparse.读取_管理_验证文件().user_id);

            if (!await 读取分类列表Async())
            {
                return;
            }
            // The list read back from the server, not the text sent, is saved as the client's main
            // menu categories.
            Readandparse.保存_加密文件(读取网络存储分类列表, GARROLIAInterface.客户端_主菜单分类);
            加载分类列表();
        }
    }
}
