/*
 * Main client window. The constructor makes the local working folders and sets login and network
 * state from saved user data and a loopback check. It also adds the tool menu, whose first button
 * is selected once the window has rendered. A tool button either loads the category menu from a
 * saved category list or opens a window or page. A category button then fills the application list
 * through 加载数据分类功能Async from that category's encrypted data file.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using UnrealHub.Backstage.UI;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using UnrealHub.UsrUI;
using static UnrealHub.Procedure.Parse;

namespace UnrealHub
{
    /// <summary>
    /// 客户端主窗口：工具菜单、分类菜单和应用列表
    /// </summary>
    public partial class MainWindow : Window
    {
        public bool 游客;
        public bool 已登录;
        public bool 网络;
        public bool 离线使用;
        public string 语言;

        public MainWindow()
        {
            语言 = Interface.Language.读取语言;
            InitializeComponent();

            GARROLIAInterface garroliaInterface = new GARROLIAInterface();
            foreach (string 文件夹 in new[] { "Unreal", "manage", "idata", "dow", "pack", "BufferMemory" })
            {
                // 程序根路径 is joined without a separator, so it must end with one; folders that
                // already exist are left as they are.
                Directory.CreateDirectory(garroliaInterface.程序根路径 + 文件夹);
            }

            // Any saved user data counts as logged in; otherwise the window runs as a guest.
            已登录 = Readandparse.读取_客户端_用户数据() != null;
            游客 = !已登录;
            网络 = new NetWorkControl().NetworkInterfaceLoopback() != "";
            离线使用 = !网络;

            // The last button depends on login state, and each button's text decides what 工具菜单按钮
            // does with it.
            foreach (string 按钮内容 in new[] { "我的应用", "应用首页", "社区分享", "Hub官网", "知识库", "SDK下载", 已登录 ? "用户中心" : "请登录" })
            {
                HuButton huButton = new HuButton { 按钮内容 = 按钮内容, MainWindow = this };
                工具菜单.Children.Add(huButton);
                huButton.按钮语言设置();
            }
        }

        // 所有按钮加载完成后再选中“我的应用”，否则按钮加载时会清掉选中状态
        private void MainWindow_OnContentRendered(object sender, System.EventArgs e)
        {
            工具菜单按钮((HuButton)工具菜单.Children[0]);
        }

        public void 工具菜单按钮(HuButton 按钮)
        {
            foreach (HuButton item in 工具菜单.Children)
            {
                item.设置UI状态(item == 按钮);
            }

            系统页面_配置 配置 = Readandparse.读取_客户端_配置();
            switch (按钮.按钮内容)
            {
                case "我的应用":
                    // Guests see the built-in demo list instead of the saved category list.
                    加载分类菜单(游客 ? GARROLIAInterface.游客演示 : Readandparse.读取_客户端_主菜单分类(), false);
                    break;
                case "社区分享":
                    加载分类菜单(GARROLIAInterface.社区分享主菜单分类, true);
                    break;
                case "请登录":
                    // Login closes its Owner after opening a fresh MainWindow, so Owner must be
                    // this window.
                    new Login { Owner = this }.ShowDialog();
                    break;
                case "用户中心":
                    new BEbackend().Show();
                    break;
                case "Hub官网":
                    APPInterface.OpenBrowser("https://hub.example/");
                    break;
                case "应用首页":
                    // With no saved client config these links are null.
                    APPInterface.OpenBrowser(配置?.Huburl);
                    break;
                case "知识库":
                    APPInterface.OpenBrowser(配置?.url1);
                    break;
                case "SDK下载":
                    APPInterface.OpenBrowser(配置?.url2);
                    break;
            }
        }

        /// <summary>
        /// 分类列表为 名称,文件夹,类型/ 连接的文本，每个完整的项目生成一个分类按钮
        /// </summary>
        private void 加载分类菜单(string 分类列表, bool 社区)
        {
            分类菜单.Children.Clear();
            应用列表.Children.Clear();
            foreach (string 分类 in (分类列表 ?? "").Split('/'))
            {
                // Entries with fewer than three comma parts are skipped, such as the empty piece
                // after the final /.
                if (分类.Split(',').Length < 3)
                {
                    continue;
                }
                分类菜单.Children.Add(new FenLei { 按钮内容 = 分类, MainWindow = this, 社区 = 社区 });
            }
        }

        public void UI状态设置(FenLei 分类按钮)
        {
            foreach (FenLei item in 分类菜单.Children)
            {
                item.设置UI状态(item == 分类按钮);
            }
        }

        public async Task 加载数据分类功能Async(string 表名字, string 类型, bool 社区, FenLei 分类按钮)
        {
            应用列表.Children.Clear();
            // The encrypted file is read on a worker thread; an empty result leaves the list
            // empty.
            string 内容 = await Task.Run(() => Readandparse.读取_加密文件(分类按钮.数据文件路径));
            if (string.IsNullOrEmpty(内容))
            {
                return;
            }

            foreach (Dictionary<string, object> 行 in JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(内容))
            {
                应用列表.Children.Add(new EngineeringAPPWeb
                {
                    数据 = JsonConvert.SerializeObject(应用参数解析参数.从字典解析(行)),
                    分类表 = 表名字,
                    分类 = 类型,
                    社区内容 = 社区,
                    FenLei = 分类按钮,
                    MainWindow = this
                });
            }
        }
    }
}
