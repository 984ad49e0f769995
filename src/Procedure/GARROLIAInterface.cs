using System;

using System.Windows;
using System.Windows.Controls;


using Microsoft.Win32;

using UnrealHub.Interface;
using static UnrealHub.Procedure.Parse;

namespace UnrealHub.Procedure
{
    /// <summary>
    /// Mixes static members, usable without an instance, with instance path fields, which exist
    /// only on an object created with new GARROLIAInterface(); each such object gets its own
    /// copies. All local paths are plain string concatenations onto
    /// AppDomain.CurrentDomain.BaseDirectory without Path.Combine, so they rely on that directory
    /// string ending in a separator.
    /// </summary>
    internal class GARROLIAInterface
    {
        /// <summary>
        /// Launcher version in the three-part dotted form that VersionManagement.自动版本管理 can parse
        /// and increment.
        /// </summary>
        public static string 启动器版本 = "2.7.7";



        #region 官方默认数据接口地址


        /// <summary>
        /// 官方TokenKEY;
        /// </summary>
        public static string 官方_Token = "YOUR_OFFICIAL_TOKEN";
        /// <summary>
        /// 官方Hub根目录
        /// </summary>
        public static string 官方_根文件夹名字 = "GARROLIA";
        /// <summary>
        /// 官方API接口域名地址
        /// </summary>
        public static string 官方_API接口 = "hub.example";
        /// <summary>
        /// 官方数据接口域名地址
        /// </summary>
        public static string 官方_数据接口 = "hub.example";
        /// <summary>
        /// 官方数据库名字
        /// </summary>
        public static string 官方_数据库名字 = "hub_garrolia_cn";
        /// <summary>
        /// 数据库是否正常链接
        /// </summary>
        public static string 数据库是否正常链接 = "/wp-json/hub/api/DBIsData";
        /// <summary>
        /// 删除数据库
        /// </summary>
        public static string 删除数据库 = "/wp-json/hub/api/delete_specified_database";
        /// <summary>
        /// 创建数据库
        /// </summary>
        public static string 创建数据库 = "/wp-json/hub/api/create_database_endpoint";
        /// <summary>
        /// 创建表
        /// </summary>
        public static string 创建表 = "/wp-json/hub/api/create_application_table";
        /// <summary>
        /// 删除表
        /// </summary>
        public static string 删除表 = "/wp-json/hub/api/delete_application_table";
        /// <summary>
        /// 创建应用
        /// </summary>
        public static string 创建应用 = "/wp-json/hub/api/create_application_row";
        /// <summary>
        /// 删除应用
        /// </summary>
        public static string 删除应用 = "/wp-json/hub/api/delete_application_row";
        /// <summary>
        /// 修改应用
        /// </summary>
        public static string 修改应用 = "/wp-json/hub/api/update_application_by_lettername";
        /// <summary>
        /// 查询数据表是否存在
        /// </summary>
        public static string 查询数据表是否存在 = "/wp-json/hub/api/check_table_exists";
        /// <summary>
        /// 读取应用参数
        /// </summary>
        public static string 读取应用参数 = "/wp-json/hub/api/ReadAPPValue";
        /// <summary>
        /// 查询应用是否存在
        /// </summary>
        public static string 查询应用是否存在 = "/wp-json/hub/api/check_application_exists";
        /// <summary>
        /// 后台读取表所有内容
        /// </summary>
        public static string 后台读取表所有内容 = "/wp-json/hub/api/get_table_contents";
        /// <summary>
        /// 前端读取表所有内容
        /// </summary>
        public static string 前端读取表所有内容 = "/wp-json/hub/api/ReadALLContentsTable";
        /// <summary>
        /// 上传图片接口
        /// </summary>
        public static string 上传图片接口 = "/wp-json/hub/api/fileUpload";
        /// <summary>
        /// 官方上传更新接口
        /// </summary>
        public static string 官方上传更新接口 = "/wp-json/hub/api/GFZIPfileUpload";
        /// <summary>
        /// 开发者上传文件接口
        /// </summary>
        public static string 开发者上传文件接口 = "/wp-json/hub/api/ZIPfileUpload";
        /// <summary>
        /// 删除服务器文件
        /// </summary>
        public static string 删除服务器文件 = "/wp-json/hub/api/FileDeleteFile";
        /// <summary>
        /// 删除服务器文件夹
        /// </summary>
        public static string 删除服务器文件夹 = "/wp-json/hub/api/FolderDelete";
        /// <summary>
        /// 解压网页端文件接口
        /// </summary>
        public static string 解压网页端文件接口 = "/wp-json/hub/api/ZipFile";
        /// <summary>
        /// 获取空间大小
        /// </summary>
        public static string 获取空间大小 = "/wp-json/hub/api/getFolderSizeInMB";
        /// <summary>
        /// 创建开发者根目录
        /// </summary>
        public static string 创建开发者根目录 = "/wp-json/hub/api/rootitcg";
        /// <summary>
        /// 服务器文件是否存在
        /// </summary>
        public static string 服务器文件是否存在 = "/wp-json/hub/api/Public_IsAnsi";
        /// <summary>
        /// 开发者登录接口
        /// </summary>
        public static string 开发者登录接口 = "http://hub.example/wp-json/hub/api/developer_login";
        /// <summary>
        /// 用户登录接口
        /// </summary>
        public static string 用户登录接口 = "/wp-json/hub/api/user_login";
        /// <summary>
        /// 获取内容付费接口
        /// </summary>
        public static string 获取内容付费接口 = "/wp-json/hub/api/verify_order";
        /// <summary>
        /// 修改Hub数据接口
        /// </summary>
        public static string 修改Hub数据接口 = "/wp-json/hub/api/authorization";
        /// <summary>
        /// 读取Hub数据接口
        /// </summary>
        public static string 读取Hub数据接口 = "/wp-json/hub/api/get_Hub_Parameter";

        /// <summary>
        /// 读取系统数据
        /// </summary>
        public static string 读取系统数据接口 = "/wp-json/hub/api/get_SystemConfiguration";
        /// <summary>
        /// 修改系统数据接口
        /// </summary>
        public static string 修改系统数据接口 = "/wp-json/hub/api/set_SystemConfiguration";
        /// <summary>
        /// 获取开发者官方数据接口
        /// </summary>
        public static string 获取开发者官方数据接口 = "/wp-json/hub/api/Get_GetdeveloperData";
        /// <summary>
        /// 反馈接口
        /// </summary>
        public static string 反馈接口 = "/wp-json/hub/api/feedback";
        /// <summary>
        /// 获取官方Hub数据
        /// </summary>
        public static string 获取官方数据接口 = "http://hub.example/wp-json/hub/api/Get_FficialData";

        #endregion

        #region 官方默认文本数据路径
        /// <summary>
        /// 客户端_验证文件
        /// </summary>
        public static string 客户端_验证文件 = AppDomain.CurrentDomain.BaseDirectory + @"MDete.GARROLIA";
        /// <summary>
        /// 版本路径
        /// </summary>
        public static string 版本路径 = AppDomain.CurrentDomain.BaseDirectory + @"versions\UnrealHub_versions.GARROLIA";
        /// <summary>
        /// 客户端_用户数据
        /// </summary>
        public static string 客户端_用户数据 = AppDomain.CurrentDomain.BaseDirectory + @"Unreal\HUBLogin.GARROLIA";
        /// <summary>
        /// 客户端开发者消息
        /// </summary>
        public static string 客户端_开发者消息 = AppDomain.CurrentDomain.BaseDirectory + @"Unreal\OfficialInformation.GARROLIA";
        /// <summary>
        /// 客户端_授权数据
        /// </summary>
        public static string 客户端_授权数据 = AppDomain.CurrentDomain.BaseDirectory + @"Unreal\DMDete.GARROLIA";
        /// <summary>
        /// 客户端_配置
        /// </summary>
        public static string 客户端_配置 = AppDomain.CurrentDomain.BaseDirectory + @"Unreal\HubDete.GARROLIA";
        /// <summary>
        /// 客户端_主菜单分类
        /// </summary>
        public static string 客户端_主菜单分类 = AppDomain.CurrentDomain.BaseDirectory + @"Unreal\Classification.GARROLIA";
        /// <summary>
        /// 社区分享主菜单分类
        /// </summary>
        public static string 社区分享主菜单分类 = "社区案例,ShareProjects,案例/" + "社区模型,ShareModel,3D模型/" + "社区应用,ShareaAplication,应用/";
        /// <summary>
        /// 游客演示
        /// </summary>
        public static string 游客演示 = "自定义1,ShareProjects,案例/" + "自定义2,ShareModel,3D模型/" + "自定义...,ShareaAplication,应用/";

        ///////////////////////////////////管理端数据

        /// <summary>
        /// 管理端_语言配置文件
        /// </summary>
        public static string 语言配置文件 = AppDomain.CurrentDomain.BaseDirectory + @"manage\LanguageSettings.GARROLIA";

        /// <summary>
        /// 管理_后台配置
        /// </summary>
        public static string 管理_后台配置 = AppDomain.CurrentDomain.BaseDirectory + @"manage\MD_Admin.GARROLIA";
        /// <summary>
        /// TokenKEY
        /// </summary>
        public static string TokenKEY = AppDomain.CurrentDomain.BaseDirectory + @"manage\TokenKEY.DLK";
        /// <summary>
        /// 管理_验证文件
        /// </summary>
        public static string 管理_验证文件 = AppDomain.CurrentDomain.BaseDirectory + @"manage\Authorization.GARROLIA";
        /// <summary>
        /// 管理端_官方Hub数据
        /// </summary>
        public static string 管理客户端_官方Hub数据 = AppDomain.CurrentDomain.BaseDirectory + @"Unreal\GFHubData.GARROLIA";

        #endregion

        #region 程序默认数据路径
        /// <summary>
        /// 版本更新-程序根路径
        /// </summary>
        public string 程序根路径 = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// 版本更新-程序名称
        /// </summary>
        public string 程序名称 = "UnrealHub.exe";

        /// <summary>
        /// 数据缓存文件夹路径
        /// </summary>
        public string 缓存文件夹 = AppDomain.CurrentDomain.BaseDirectory + @"BufferMemory";


        /// <summary>
        /// 平台Logo路径
        /// </summary>
        public string Logo路径 = AppDomain.CurrentDomain.BaseDirectory + @"BufferMemory\logo.png";

        /// <summary>
        /// 社区Logo路径
        /// </summary>
        public string 社区Logo路径 = AppDomain.CurrentDomain.BaseDirectory + @"BufferMemory";
        /// <summary>
        /// 按钮Logo路径
        /// </summary>
        public string 按钮Logo路径 = AppDomain.CurrentDomain.BaseDirectory + @"BufferMemory\logo_bt.png";


        /// <summary>
        /// 数据文件夹路径
        /// </summary>
        public string 数据文件夹路径 = AppDomain.CurrentDomain.BaseDirectory + @"idata";
        /// <summary>
        /// 下载临时路径
        /// </summary>
        public string 下载临时文件夹 = AppDomain.CurrentDomain.BaseDirectory + @"dow";
        /// <summary>
        /// 更新路径
        /// </summary>
        public string 更新程序路径 = AppDomain.CurrentDomain.BaseDirectory + @"GARROLIAUpdate.exe";


        /// <summary>
        /// 打包临时保存路径
        /// </summary>
        public string 打包保存路径 = AppDomain.CurrentDomain.BaseDirectory + @"pack";
        /// <summary>
        /// 打包文件缓存路径
        /// </summary>
        public string 打包缓存路径 = AppDomain.CurrentDomain.BaseDirectory + @"pack\DiskCache";



        #endregion


        #region 重复数据合并
        /// <summary>
        /// 重复数据表区分符
        /// </summary>
        public string 重复数据表区分符 = "_CF_";
        #endregion

        #region 开发模式

        /// <summary>
        /// Backing field of 开发模式; being static, one flag is shared by the whole process and starts
        /// as false.
        /// </summary>
        private static bool 测试 = false;

        /// <summary>
        /// 开发模式
        /// </summary>
        public static bool 开发模式
        {
            get { return 测试; }
            set { 测试 = value; }
        }

        #endregion


        #region API

        public static string API接口
        {
            get
            {
                string API;


                // Precedence is client verification file, then management verification file, then
                // the built-in host; when both files exist the client data wins. The existence
                // check is on 客户端_验证文件, but the value comes from 读取_客户端_授权数据.
                if (UnrealHub.Interface.Readandparse.文件是否存在(GARROLIAInterface.客户端_验证文件))
                {
                    API = "http://" + UnrealHub.Interface.Readandparse.读取_客户端_授权数据().spaceurl;
                }
                else if (UnrealHub.Interface.Readandparse.文件是否存在(GARROLIAInterface.管理_验证文件))
                {
                    API = "http://" + UnrealHub.Interface.Readandparse.读取_管理_验证文件().spaceurl;
                }
                else
                {
                    // Fallback when neither verification file is present.
                    API = $"http://{官方_API接口}";
                }
                return API;
            }
        }


        /// <summary>
        /// Picks the read endpoint: official space and user id 1 gives the system-configuration
        /// read; official space with any other user gives the Hub-data read; any other space gives
        /// the system-configuration read. Example: spaceurl equal to 官方_API接口 and user_id 7 returns
        /// API接口 + 读取Hub数据接口.
        /// </summary>
        public static string 读取Hub数据_读取系统数据_API接口
        {
            get
            {
                string API;

                Hub授权 授权Data = null;

                if (UnrealHub.Interface.Readandparse.文件是否存在(GARROLIAInterface.客户端_验证文件))
                {
                    授权Data = UnrealHub.Interface.Readandparse.读取_客户端_授权数据();
                }
                else
                {
                    // Unlike API接口 there is no third branch: without the client verification file
                    // the management data is read whether or not that file exists, and 授权Data must
                    // be non-null for the comparison that follows.
                    授权Data = UnrealHub.Interface.Readandparse.读取_管理_验证文件();
                }

                // Exact, case-sensitive comparison, so the stored spaceurl must equal the text of
                // 官方_API接口 with no scheme or trailing slash to count as the official space.
                if (授权Data.spaceurl == 官方_API接口)
                {
                    // The user id always comes from the client user data, even when the
                    // authorization was taken from the management file.
                    if (UnrealHub.Interface.Readandparse.读取_客户端_用户数据().user_id == 1)
                    {
                        API = API接口 + 读取系统数据接口;
                    }
                    else
                    {
                        API = API接口 + 读取Hub数据接口;
                    }
                }
                else
                {
                    API = API接口 + 读取系统数据接口;
                }



                return API;
            }
        }

        /// <summary>
        /// Write counterpart of the getter above with the same branches: it returns 修改系统数据接口 where
        /// that one returns 读取系统数据接口 and 修改Hub数据接口 where it returns 读取Hub数据接口, so changes to one
        /// selection rule need the same change in the other.
        /// </summary>
        public static string 修改Hub数据_修改系统数据_API接口
        {
            get
            {
                string API;


                Hub授权 授权Data = null;

                if (UnrealHub.Interface.Readandparse.文件是否存在(GARROLIAInterface.客户端_验证文件))
                {
                    授权Data = UnrealHub.Interface.Readandparse.读取_客户端_授权数据();
                }
                else
                {
                    授权Data = UnrealHub.Interface.Readandparse.读取_管理_验证文件();
                }

                if (授权Data.spaceurl == 官方_API接口)
                {
                    if (UnrealHub.Interface.Readandparse.读取_客户端_用户数据().user_id == 1)
                    {
                        API = API接口 + 修改系统数据接口;
                    }
                    else
                    {
                        API = API接口 + 修改Hub数据接口;
                    }
                }
                else
                {
                    API = API接口 + 修改系统数据接口;
                }



                return API;
            }
        }

        #endregion

    }
}
