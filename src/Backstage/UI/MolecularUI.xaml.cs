/*
 * A card control for one stored data item in the backstage: it shows the item's names and offers
 * edit and delete actions. Edit opens ADDMolecularUI in edit mode, passing on the item's ID,
 * table, type and folder name. Delete asks for confirmation, then removes the item's row from its
 * category table and its uploaded files and folder, then removes its shared-table entry and
 * refreshes the storage figure. The caller must set the public fields, including BTFenLei and
 * Backstage, before the control is loaded or clicked.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;



using System.IO.Compression;
using System.Net.Http;
using System.Windows.Media.Animation;

using UnrealHub.Procedure;
using System.Windows.Threading;
using UnrealHub.Interface;
using UnrealHub.Backstage.Procedure;
using System.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace UnrealHub.Backstage.UI
{
    /// <summary>
    /// MolecularUI.xaml 的交互逻辑
    /// </summary>
    public partial class MolecularUI : UserControl
    {

        public string 内容;

        public string 类型;
        public int 功能文章页面ID;

        public int 应用ID;

        public int 数据内容ID;
        public string 数据内容字母英文;
        public string 数据内容中文名;
        public string 分类表;

        /// <summary>
        /// List control whose Button_ClickAsync is called to reload the list after a successful
        /// database deletion.
        /// </summary>
        public BTFenLei BTFenLei;

        public BEbackend Backstage;

        public string 版本;
        public MolecularUI()
        {
            InitializeComponent();

        }
        private void MolecularUI_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Fields are read only at load, so later changes to them are not shown.
            名称.Content = 数据内容中文名;
            文件夹.Content = 数据内容字母英文;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ADDMolecularUI ADDMolecularUI = new ADDMolecularUI();

            // Edit mode plus 数据内容ID tells the dialog to update this item, not add one.
            ADDMolecularUI.修改模式 = true;
            ADDMolecularUI.数据内容ID = 数据内容ID;
            ADDMolecularUI.文件夹和数据表名称 = 分类表;

            ADDMolecularUI.菜单分类 = 类型;

            ADDMolecularUI.字母英文 = 数据内容字母英文;

            // The backstage is given the same list control the dialog gets.
            Backstage.BTFenLei = this.BTFenLei;
            ADDMolecularUI.BTFenLei = this.BTFenLei;
            ADDMolecularUI.ShowDialog();
        }
        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            GARROLIAInterface garroliaInterface = new GARROLIAInterface();

            Readandparse readandparse = new Readandparse();//读取和解析

            string 截取公共数据表 = 分类表;

            if (分类表.Contains(garroliaInterface.重复数据表区分符))
            {
               截取公共数据表= readandparse.截取指定字符串内容的前面部分(分类表, garroliaInterface.重复数据表区分符);
            }

            MessageBoxResult result = System.Windows.MessageBox.Show("删除将无法恢复！确定删除分类吗？", "警告！", MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Yes)
            {

                // Removes the row keyed by 数据内容字母英文 from table "GARROLIA"+分类表. The category list
                // is reloaded only when this succeeds.
                if (await Readandparse.删除应用(数据内容字母英文, "http://"+ Readandparse.读取_管理_后台配置().DataServer, "GARROLIA" + 分类表, Readandparse.读取_管理_后台配置().DatabaseName))
                {

                    await BTFenLei.Button_ClickAsync(null, null);
                }

                // Server files are named after 数据内容字母英文 under 官方_根文件夹名字/RootDirectory/分类表; five
                // extensions are tried and then the folder. Each result is ignored, so a missing
                // file does not stop the remaining deletions.
                if (await BaAPPInterface.删除文件(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 分类表 + "/" + 数据内容字母英文 + ".zip"))
                {

                }
                if (await BaAPPInterface.删除文件(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 分类表 + "/" + 数据内容字母英文 + ".jpg"))
                {

                }

                if (await BaAPPInterface.删除文件(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 分类表 + "/" + 数据内容字母英文 + ".mp4"))
                {

                }

                if (await BaAPPInterface.删除文件(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 分类表 + "/" + 数据内容字母英文 + ".3DITCGG"))
                {

                }

                if (await BaAPPInterface.删除文件(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 分类表 + "/" + 数据内容字母英文 + ".3DITCGF"))
                {

                }


                if (await BaAPPInterface.删除文件夹(UnrealHub.Procedure.GARROLIAInterface.官方_根文件夹名字 + "/" + Readandparse.读取_管理_后台配置().RootDirectory + "/" + 分类表 + "/" + 数据内容字母英文))
                {

                }

                // Not awaited, so the storage refresh below does not wait for the shared-table
                // deletion.
                删除共享应用();
                await Backstage.刷新存储空间();

            }

        }
        /// <summary>
        /// Removes the item from the shared table chosen by 菜单ID on the official data server, then
        /// reloads the list on success.
        /// </summary>
        private async void 删除共享应用()
        {

            string 菜单ID = "0";

            // Type maps to menu ID: "3D模型" gives "2", "应用" gives "0", and any other value,
            // including null, gives "1".
            if (类型 == "3D模型")
            {
                菜单ID = "2";
            }
            else if (类型 == "应用")
            {
                菜单ID = "0";
            }
            else
            {
                菜单ID = "1";
            }
            if (await Readandparse.删除应用(数据内容字母英文, "http://"+GARROLIAInterface.官方_数据接口, APPInterface.分享文件夹数据表名称(菜单ID), GARROLIAInterface.官方_数据库名字))
            {

                await BTFenLei.Button_ClickAsync(null, null);
            }

        }



    }
}
