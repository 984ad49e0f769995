/*
 * Signs a developer in, stores what the client and back office read later, then replaces the main
 * window. The order matters. The authorization is saved before the category list is read, because
 * that read takes user_id from the saved file. The new MainWindow opens only after everything is
 * saved, since it reads login state and categories from those files.
 */
using System.Windows;
using Newtonsoft.Json;
using UnrealHub.Backstage.Procedure;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using static UnrealHub.Procedure.Parse;

namespace UnrealHub.UsrUI
{
    /// <summary>
    /// 开发者登录：保存授权、空间配置、官方数据和分类列表，然后以登录状态重开主窗口
    /// </summary>
    public partial class Login : Window
    {
        public Login()
        {
            InitializeComponent();
        }

        private async void 登录_Click(object sender, RoutedEventArgs e)
        {
            // On success the button stays disabled, as the window closes.
            登录按钮.IsEnabled = false;
            string 授权 = await BaAPPInterface.官方_获取授权(用户名.Text, 密码.Password);
            if (授权 == null)
            {
                登录按钮.IsEnabled = true;
                return;
            }

            Readandparse.保存_加密文件(授权, GARROLIAInterface.管理_验证文件);
            Readandparse.保存_加密文件(授权, GARROLIAInterface.客户端_用户数据);

            string 配置 = await BaAPPInterface.读取开发者官方配置();
            Readandparse.保存_加密文件(配置, GARROLIAInterface.客户端_配置);
            Readandparse.保存_加密文件(配置, GARROLIAInterface.管理_后台配置);

            Readandparse.保存_加密文件(await BaAPPInterface.官方_获取数据(), GARROLIAInterface.管理客户端_官方Hub数据);

            string 分类 = await BaAPPInterface.读取_开发者_Hub数据("space_sort", Readandparse.读取_管理_验证文件().user_id);
            if (分类 == null)
            {
                MessageBox.Show("读取分类列表失败！", "错误！");
                登录按钮.IsEnabled = true;
                return;
            }
            Readandparse.保存_加密文件(JsonConvert.DeserializeObject<Hub授权>(分类).spacedata, GARROLIAInterface.客户端_主菜单分类);

            Window 旧窗口 = Owner;
            new MainWindow().Show();
            Close();
            旧窗口.Close();
        }
    }
}
