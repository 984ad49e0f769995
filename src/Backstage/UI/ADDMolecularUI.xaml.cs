/*
 * Lets the back office add or edit one item of a category. In edit mode the loaded handler fills
 * the form from the category's table. 选择应用 zips a chosen folder, uploads it and has the server
 * unpack web apps. 选择封面 uploads a cover. 保存 writes the row and can copy it to the community share
 * table. 文件夹和数据表名称 names both the server folder and, prefixed with GARROLIA, the data table. 已上传新包
 * carries a successful upload over to 保存.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Newtonsoft.Json;
using UnrealHub.Backstage.Procedure;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using static UnrealHub.Procedure.Parse;

namespace UnrealHub.Backstage.UI
{
    /// <summary>
    /// 添加或修改分类里的一项：打包上传应用、上传封面、保存数据行并可分享到社区
    /// </summary>
    public partial class ADDMolecularUI : Window
    {
        public bool 修改模式 = false;
        public int 数据内容ID;
        public string 文件夹和数据表名称;
        public string 菜单分类;
        public string 字母英文;
        public BTFenLei BTFenLei;

        /// <summary>
        /// Raised after any successful package upload in this window and never lowered, even if a
        /// later upload fails; 保存 reads it to decide whether to move the version on.
        /// </summary>
        private bool 已上传新包 = false;

        public ADDMolecularUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Built from 官方_根文件夹名字, the admin config's RootDirectory and the category folder. The
        /// config is read again on every access.
        /// </summary>
        private string 服务器文件夹
        {
            get { return GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 文件夹和数据表名称; }
        }

        private async void ADDMolecularUI_OnLoaded(object sender, RoutedEventArgs e)
        {
            选择应用.Content = Interface.Language.T("SELECTFILE");
            选择封面.Content = Interface.Language.T("PleaseUploadTheCover");
            状态.Content = Interface.Language.T("UploadApplication");
            if (!修改模式)
            {
                return;
            }

            应用英文名.Text = 字母英文;
            // The English name is the key the row is updated by, and uploaded folders must match
            // it, so it cannot be changed while editing.
            应用英文名.IsEnabled = false;
            DataTable 数据表 = await BaMyMySql.读取子分类所有内容Async("GARROLIA" + 文件夹和数据表名称);
            if (数据表 == null)
            {
                return;
            }
            foreach (DataRow 行 in 数据表.Rows)
            {
                if (行["id"].ToString() != 数据内容ID.ToString())
                {
                    continue;
                }
                应用中文名.Text = 行["应用中文名"].ToString();
                应用版本.Text = 行["应用版本"].ToString();
                更新说明.Text = 行["更新说明"].ToString();
                软件说明.Text = 行["软件说明"].ToString();
                应用ID.Text = 行["应用ID"].ToString();
                备用.Text = 行["备用"].ToString();
                黑名单.Text = 行["黑名单"].ToString();
                免费用户.Text = 行["免费用户"].ToString();
                // A box is ticked only when the stored text equals "True" exactly; "true", "1" or
                // an empty value leave it clear.
                应用开关.IsChecked = 行["应用开关"].ToString() == bool.TrueString;
                分享.IsChecked = 行["分享"].ToString() == bool.TrueString;
            }
        }

        // 应用文件夹以应用英文名命名，顶层有 .exe（PC应用）或 .html（Web应用）
        private async void 选择应用_Click(object sender, RoutedEventArgs e)
        {
            OpenFolderDialog dialog = new OpenFolderDialog();
            if (dialog.ShowDialog() != true)
            {
                状态.Content = Interface.Language.T("UploadCancelledRetry");
                return;
            }

            ZipHelper zipHelper = new ZipHelper();
            GARROLIAInterface garroliaInterface = new GARROLIAInterface();
            string 路径 = dialog.FolderName;
            string 名字 = new DirectoryInfo(路径).Name;
            // A folder holding both .html and .exe files is treated as a web application.
            bool 网页 = zipHelper.文件夹内是否包含指定的文件类型(路径, ".html");
            if (!网页 && !zipHelper.文件夹内是否包含指定的文件类型(路径, ".exe"))
            {
                MessageBox.Show("文件夹内没有 .exe 或 .html 文件！", "错误");
                return;
            }
            // In edit mode the folder must carry the item's existing English name, so editing Demo
            // rejects a folder named Demo2.
            if (!Readandparse.仅允许字母和数字(名字) || (修改模式 && 名字 != 字母英文))
            {
                MessageBox.Show("文件夹名称必须是应用英文名，只允许字母和数字！", "错误");
                return;
            }

            应用英文名.Text = 名字;
            选择应用.IsEnabled = false;
            进度条.IsIndeterminate = true;
            状态.Content = Interface.Language.T(网页 ? "UploadingWebApplication" : "UploadingPCApplication");

            string 压缩包 = garroliaInterface.打包保存路径 + "\\" + 名字 + ".zip";
            Readandparse.删除本地文件(压缩包);
            await zipHelper.ZipDirectory(路径, garroliaInterface.打包保存路径, "", 进度条, 状态);

            bool 成功 = await BaAPPInterface.上传文件(GARROLIAInterface.开发者上传文件接口, 服务器文件夹, 压缩包, 名字 + ".zip");
            // Web apps are also unpacked on the server beside the uploaded zip; a failed upload
            // skips this step and is reported as failed.
            if (成功 && 网页)
            {
                状态.Content = Interface.Language.T("deploying");
                成功 = await BaAPPInterface.解压网页端文件(服务器文件夹, 服务器文件夹 + "/" + 名字 + ".zip");
            }

            进度条.IsIndeterminate = false;
            选择应用.IsEnabled = true;
            已上传新包 = 已上传新包 || 成功;
            状态.Content = Interface.Language.T(成功 ? "FileUploadCompleted" : "UploadFaileDretry");
            选择应用.Content = Interface.Language.T("reselect");
        }

        // 封面保存为 应用英文名.jpg，客户端按这个名字读取
        private async void 选择封面_Click(object sender, RoutedEventArgs e)
        {
            if (!Readandparse.仅允许字母和数字(应用英文名.Text))
            {
                MessageBox.Show("请先填写应用英文名，只允许字母和数字！", "错误");
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog { Filter = "JPG|*.jpg" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            状态.Content = Interface.Language.T("UploadingFiles");
            bool 成功 = await BaAPPInterface.上传文件(GARROLIAInterface.上传图片接口, 服务器文件夹, dialog.FileName, 应用英文名.Text + ".jpg");
            状态.Content = Interface.Language.T(成功 ? "UploadCompleted" : "UploadFaileDretry");
        }

        private async void 保存_Click(object sender, RoutedEventArgs e)
        {
            string 英文名 = 应用英文名.Text.Trim();
            if (!Readandparse.仅允许字母和数字(英文名) || Readandparse.包含非法字符(应用中文名.Text))
            {
                MessageBox.Show("应用英文名只允许字母和数字，应用中文名不能包含特殊字符！", "错误");
                return;
            }
            if (string.IsNullOrWhiteSpace(应用版本.Text) || string.IsNullOrWhiteSpace(更新说明.Text))
            {
                MessageBox.Show("应用版本和更新说明不能为空！", "错误");
                return;
            }
            // Only an edit that uploaded a new package here gets its version moved on by 自动版本管理;
            // new items keep the typed version.
            if (修改模式 && 已上传新包)
            {
                应用版本.Text = VersionManagement.自动版本管理(应用版本.Text);
            }

            系统页面_配置 配置 = Readandparse.读取_管理_后台配置();
            string 数据表 = "GARROLIA" + 文件夹和数据表名称;
            string 数据服务器 = "http://" + 配置.DataServer;
            var 行 = new Dictionary<string, object>
            {
                ["应用英文名"] = 英文名,
                ["应用中文名"] = 应用中文名.Text,
                ["应用版本"] = 应用版本.Text,
                ["更新说明"] = 更新说明.Text,
                ["软件说明"] = 软件说明.Text,
                ["应用开关"] = 应用开关.IsChecked == true,
                ["应用ID"] = 应用ID.Text,
                ["备用"] = 备用.Text,
                ["黑名单"] = 黑名单.Text,
                ["免费用户"] = 免费用户.Text,
                ["分享"] = 分享.IsChecked == true
            };

            状态.Content = Interface.Language.T("UploadingData");
            bool 成功;
            // An edit updates the row found by English name. Adding first checks that the name is
            // free in this table and stops with a message if it is taken.
            if (修改模式)
            {
                成功 = await Readandparse.修改应用(JsonConvert.SerializeObject(行), 英文名, 数据服务器, 数据表, 配置.DatabaseName);
            }
            else if (await BaMyMySql.开发者_查询客户端数据值是否存在Async(数据表, "应用英文名", 英文名))
            {
                MessageBox.Show("应用英文名已存在！", "错误");
                return;
            }
            else
            {
                成功 = await Readandparse.创建应用(JsonConvert.SerializeObject(行), 数据服务器, 数据表, 配置.DatabaseName);
            }

            // Sharing runs only after the local save succeeded. Its result replaces 成功, so a
            // failed share shows as a failure and keeps the window open although the local row was
            // saved.
            if (成功 && 分享.IsChecked == true)
            {
                成功 = await 分享到社区(行, 英文名, 配置);
            }

            状态.Content = Interface.Language.T(成功 ? "complete" : "UploadFaileDretry");
            if (成功)
            {
                await BTFenLei.Button_ClickAsync(null, null);
                Close();
            }
        }

        // 社区表在官方服务器上，行里带上读取本空间文件所需的地址和令牌
        private async System.Threading.Tasks.Task<bool> 分享到社区(Dictionary<string, object> 行, string 英文名, 系统页面_配置 配置)
        {
            Hub授权 授权 = Readandparse.读取_客户端_授权数据();
            // 3D模型 gives 2, 应用 gives 0, any other type 1; 分享文件夹数据表名称 then picks the table, so an
            // 应用 category shares into GARROLIAShareaAplication.
            string 菜单ID = 菜单分类 == "3D模型" ? "2" : 菜单分类 == "应用" ? "0" : "1";
            string 分享表 = APPInterface.分享文件夹数据表名称(菜单ID);
            string 官方服务器 = "http://" + GARROLIAInterface.官方_数据接口;

            // These keys go into the caller's dictionary after the local row was serialized, so
            // only the community copy carries the data server, space URL, root, category table,
            // token and key.
            行["数据API"] = 配置.DataServer;
            行["接口API"] = 授权.spaceurl;
            行["根目录"] = 配置.RootDirectory;
            行["分类表"] = 文件夹和数据表名称;
            行["社区Token"] = 授权.spaceToken;
            行["社区Key"] = 授权.spaceKey;
            string json = JsonConvert.SerializeObject(行);

            // An existing entry with this English name is updated and otherwise one is created, so
            // sharing the same item again changes a single entry.
            await BaMyMySql.初始化官方分享表(分享表);
            if (await BaMyMySql.查询官方数据值是否存在(分享表, "应用英文名", 英文名))
            {
                return await Readandparse.修改应用(json, 英文名, 官方服务器, 分享表, GARROLIAInterface.官方_数据库名字);
            }
            return await Readandparse.创建应用(json, 官方服务器, 分享表, GARROLIAInterface.官方_数据库名字);
        }
    }
}
