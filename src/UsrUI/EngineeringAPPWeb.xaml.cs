/*
 * Backs one application card in a hub: it reads the card's JSON settings, shows local or remote
 * status on one button, and downloads, unzips, launches or opens the application. The loaded
 * handler parses 数据, fills in paths and the runtime JSON, then runs 初始化数据内容, first through 网络读取
 * when MainWindow.网络 is true. 启动按钮's Content text serves as the card's state. 初始化数据内容,
 * VerifyInstallation and HandleError write it, and 执行按钮Async matches on it, so every label must be
 * spelled the same in each place. A download runs DownloadFileAsync's stages in a fixed order
 * (prepare, fetch, unzip, delete zip, verify), and any exception goes to HandleError.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using Application = System.Windows.Application;

namespace UnrealHub.UsrUI
{
    /// <summary>
    /// EngineeringAPPWeb.xaml 的交互逻辑
    /// </summary>
    public partial class EngineeringAPPWeb : UserControl
    {
        /// <summary>
        /// JSON settings text for this card; the Loaded handler deserializes it, so it must be set
        /// before the control loads.
        /// </summary>
        public string 数据;

        public string 英文名字;
        public string 中文名字;
        public string 版本;
        public string 更新说明;
        public string 软件说明;
        public string 详情页面ID文章;
        public string 备用;
        public string 黑名单用户;
        public string 免费用户;

        public string 图片链接;
        public string 视频链接;
        public string 资源链接;

        public string 开放数据;
        public string 用户数据;
        public string 分类表;
        public string 分类;

        public string 本地封面;
        public string 下载压缩包保存位置;

        public string 解压保存路径;

        public string 本地程序路径;
        public string 本地程序版本文;
        public string 本地程序数据路径;

        public string 网络封面路径;
        public string 网络zip资源路径;
        public string 网络fbx资源路径;
        public string 网络多文件mp4资源路径;
        public string 网络mp4资源路径;
        public string 网络html资源路径;

        public FenLei FenLei;
        /// <summary>
        /// The Loaded handler reads 游客, 网络 and 离线使用 from this without a null check, so it must be
        /// assigned before the control loads.
        /// </summary>
        public MainWindow MainWindow;
        public string 开关;



        public bool 等待初始化 = false;
        /// <summary>
        /// Chooses where the server and key values come from: true takes them from the card's own
        /// JSON, false from the client configuration and authorization data. It must be set before
        /// Loaded.
        /// </summary>
        public bool 社区内容 = false;


        public string 数据API;
        public string 接口API;
        public string 根目录;

        public string APPKEY;
        public string APToken;

        public string 离线使用;
        public string 应用数据;
        public string UsLogo;
        public bool 启动应用退出 = false;

        /// <summary>
        /// Stays false when parsing fails, so a card with bad JSON shows the maintenance text
        /// instead of going on.
        /// </summary>
        public bool 应用开关=false;

        /// <summary>
        /// Picks which logo goes into UsLogo and is also written into the runtime JSON.
        /// </summary>
        public bool 已购买=false;

        //更新功能
        public EngineeringAPPWeb()
        {
            // The button starts disabled with a placeholder label, and only 初始化数据内容 or the
            // download pipeline enables it later.
            InitializeComponent();

            启动按钮.IsEnabled = false;
            启动按钮.Content = "初始化...";
            启动应用退出 = false;
        }

        private void EngineeringAPPWeb_OnLoaded(object sender, RoutedEventArgs e)
        {
            GARROLIAInterface GARROLIA = new GARROLIAInterface();

            // Guests get nothing further, so their button stays disabled with the initializing
            // label.
            if (MainWindow.游客==true)
            {

            }
            else
            {
                try
                {
                    // Any deserialization or read error is caught below and only logged. The
                    // fields keep their defaults and 应用开关 stays false, which sends the flow to the
                    // maintenance branch.
                    Procedure.Parse.应用参数解析参数 json = Newtonsoft.Json.JsonConvert.DeserializeObject<Procedure.Parse.应用参数解析参数>(数据);
                    中文名字 = json.中文名;
                    英文名字 = json.英文名;
                    名字显示.Content = 中文名字;

                    版本 = json.应用版本;
                    更新说明 = json.更新说明;
                    软件说明 = json.软件说明;
                    应用开关 = json.应用开关;
                    详情页面ID文章 = json.应用ID;
                    备用 = json.备用;
                    黑名单用户 = json.黑名单;
                    免费用户 = json.免费用户;



                    版本显示.Content = 版本;

                    //更新应用中心参数
                    if (社区内容)
                    {
                        数据API = json.数据API;
                        接口API = json.数据API;
                        根目录 = json.根目录;
                        分类表 = json.分类表;
                        APToken = json.社区Token;
                        APPKEY = json.社区Key;
                    }
                    else
                    {
                        数据API = Readandparse.读取_客户端_配置().DataServer;
                        接口API = Readandparse.读取_客户端_授权数据().spaceurl;
                        根目录 = Readandparse.读取_客户端_配置().RootDirectory;
                        APToken = Readandparse.读取_客户端_授权数据().spaceToken;
                        APPKEY = Readandparse.读取_客户端_授权数据().spaceKey;
                    }
                }
                catch (Exception ex)
                {
                    // 解析异常处理（例如格式不正确或没有数据）
                    Console.WriteLine("JSON解析失败: " + ex.Message);
                }






                // This branch shows the maintenance label and stops there, so no paths are built
                // and no network check runs.
                if (应用开关 == false)
                {

                    启动按钮.Content = "应用维护中...";
                }
                else
                {

                    // Strips the text "UserData" wherever it appears in the category. For example,
                    // "ToolsUserData" becomes "Tools", and that value is then used in every local
                    // path and URL.
                    分类表 = 分类表.Replace("UserData", string.Empty);
                    进度条.Visibility = Visibility.Hidden;

                    版本显示.Content = 版本;

                    UsLogo = Readandparse.读取_客户端_配置().developerlogo;

                    if (已购买 == true)
                    {
                        UsLogo = Readandparse.读取_客户端_用户数据().user_logo;
                    }



                    // With 分类表 "Tools" and 英文名字 "Demo", this resolves to
                    // <root>\SamplingPacket\Tools\Demo\Demo.exe. The version file and the Data
                    // folder sit beside it under the same Demo folder.
                    本地程序路径 = Path.Combine(GARROLIA.程序根路径, "SamplingPacket", 分类表, 英文名字, 英文名字 + ".exe");
                    本地程序版本文 = Path.Combine(GARROLIA.程序根路径, APPInterface.清除空格(@$"SamplingPacket\{分类表}\{英文名字}\versions\{英文名字}_versions.dll"));
                    本地程序数据路径 = Path.Combine(GARROLIA.程序根路径, "SamplingPacket", 分类表, 英文名字, 英文名字 + "Data", 英文名字 + ".garrolia");
                    下载压缩包保存位置 = Path.Combine(GARROLIA.下载临时文件夹, 英文名字 + ".zip");
                    本地封面 = Path.Combine(GARROLIA.数据文件夹路径, "data", 分类表, 英文名字 + ".jpg");



                    // Empty or null optional texts are replaced with placeholders so the emptiness
                    // check in 网络读取 passes for them. 版本 and 更新说明 get no default, so an empty value
                    // there still triggers that error.
                    if (软件说明 == "" || 软件说明 == null)
                    {
                        软件说明 = "无";
                    }
                    if (免费用户 == "" || 免费用户 == null)
                    {
                        免费用户 = "无";
                    }
                    if (黑名单用户 == "" || 黑名单用户 == null)
                    {
                        黑名单用户 = "无";
                    }
                    if (详情页面ID文章 == "" || 详情页面ID文章 == null)
                    {
                        详情页面ID文章 = "0";
                    }



                    if (备用 == "" || 备用 == null)
                    {
                        备用 = "无";
                    }



                    // Property names, including those taken from local variable names, become the
                    // JSON keys. Renaming one of these variables changes the key written to the
                    // application's data file.
                    var AppRuntimeItemJson = new
                    {
                        中文名字,//程序名字
                        英文名字,//程序英文名字
                        详情页面ID文章,//程序ID
                        版本,//程序版本
                        软件说明,//程序描述
                        应用开关,//程序关闭
                        app_token = APPKEY,//APP开发Key
                        RootDirectory = GARROLIA.程序根路径,//客户端根目录
                        Programclassification = 分类表,//应用分类
                        ClientName = GARROLIA.程序名称,//客户端名称
                        user_name = Interface.Readandparse.读取_客户端_用户数据().user_name,//用户名字
                        user_id = Interface.Readandparse.读取_客户端_用户数据().user_id,//用户ID
                        user_password = Interface.Readandparse.读取_客户端_用户数据().user_password,//用户密码
                        display_name = Interface.Readandparse.读取_客户端_用户数据().display_name,//用户昵称
                        balance = Interface.Readandparse.读取_客户端_用户数据().balance, //用户余额
                        appme = "GARROLIA",//预留
                        智子 = "我爱中国",//预留
                        v1 = "1",//预留
                        v2 = "1",//预留
                        v3 = "1",//预留
                        ownership_status = "GARROLIA",//预留
                        已购买,//判断用户是否购买
                        UsLogo,//返回用户logo
                        已登录 = MainWindow.已登录,//判断用户是否登录
                        spaceurl = Interface.Readandparse.读取_客户端_授权数据().spaceurl,//空间数据API
                        spaceToken = Interface.Readandparse.读取_客户端_授权数据().spaceToken,//空间数据Token
                        
                    };
                    var Serializerjson = new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, Formatting = Newtonsoft.Json.Formatting.None };//使序列化后的 JSON 字符串存储为没有缩进的单行文本
                    // The compact JSON is kept in 应用数据 and only written to disk, encrypted, when
                    // the user presses the button in its "启动" state.
                    应用数据 = APPInterface.清除空格(Newtonsoft.Json.JsonConvert.SerializeObject(AppRuntimeItemJson, Serializerjson)).Replace("\r", "");

                    // Archives unpack into the category folder, so a zip is expected to hold its
                    // own 英文名字 folder for 本地程序路径 to exist afterwards.
                    解压保存路径 = Path.Combine(GARROLIA.程序根路径, "SamplingPacket", 分类表);




                    // 创建目录如果不存在
                    string 数据目录 = Path.Combine(GARROLIA.程序根路径, "SamplingPacket", 分类表, 英文名字, 英文名字 + "Data");

                    // The existence check uses the raw path, while the creation uses the path
                    // passed through APPInterface.清除空格.
                    if (!Directory.Exists(数据目录))
                    {
                        Directory.CreateDirectory(APPInterface.清除空格(数据目录));
                    }




                    // A cached cover is shown at once; 初始化背景 only downloads one when this file is
                    // absent.
                    if (Interface.Readandparse.文件是否存在(本地封面))
                    {
                        背景.Source = APPInterface.加载本地图片(本地封面);
                    }





                    // Without network the URL fields stay null and 网络读取 is skipped. 初始化数据内容 then
                    // relies on local files, on 离线使用, or shows "无网络".
                    if (MainWindow.网络 == false) { _ = 初始化数据内容(); return; }
                    _ = 网络读取();
                }

            }


        }







        #region 应用属性内容

        /// <summary>
        /// Waits a random 1000–2000 ms through 定时器 and goes on only if it returns true. It then
        /// builds the four resource URLs, validates the settings, and starts the background and
        /// status checks without awaiting them.
        /// </summary>
        public async Task 网络读取()
        {
            Interface.Readandparse Readandparse = new Interface.Readandparse();
            if (await Readandparse.定时器(GetRandomNumber()))
            {
                // 在后台线程中加载数据
                await Task.Run(() =>
                {
                    网络封面路径 = $@"http://{数据API}/GARROLIA/{根目录}/{分类表}/{英文名字}.jpg";
                    网络mp4资源路径 = $@"http://{数据API}/GARROLIA/{根目录}/{分类表}/{英文名字}.mp4";
                    网络html资源路径 = $@"http://{数据API}/GARROLIA/{根目录}/{分类表}/{英文名字}/index.html";
                    网络zip资源路径 = $@"http://{数据API}/GARROLIA/{根目录}/{分类表}/{英文名字}.zip";
                });
                // Any setting still empty at this point stops the card with an error dialog before
                // the background or button state is set up.
                if ((详情页面ID文章 == "" || 版本 == "" || 软件说明 == "" || 备用 == "" || 更新说明 == "" || 免费用户 == "") || 黑名单用户 == "")
                {
                    MessageBox.Show("应用属性配置错误请检查应用 属性是否有值，每一个参数不能是空值。比如：详情页面ID文章 软件说明 备用 更新说明 免费用户 黑名单用户", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (APPKEY == "" || APToken == "")
                {
                    MessageBox.Show("APToken 或 APPKEY 为空，每一个参数不能是空值", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // 初始化背景 is async void and 初始化数据内容 is not awaited, so both run on together. 初始化数据内容
                // also waits its own random delay.
                初始化背景();
                初始化数据内容();
            }
        }

        //随机延迟1-2秒 防止同时访问服务器
        private int GetRandomNumber()
        {
            // Random.Next excludes its upper bound, so 2001 makes the delay range 1000 to 2000 ms
            // inclusive.
            Random random = new Random();
            // 生成1000到2000之间的随机整数
            int randomNumber = random.Next(1000, 2001);
            return randomNumber;
        }

        #endregion 应用属性内容



        #region 初始化背景
        //*** 初始化背景函数 ***//
        public async void 初始化背景()
        {
            try
            {
                if (Interface.Readandparse.文件是否存在(本地封面))
                {
                    背景.Source = APPInterface.加载本地图片(本地封面);
                    return;
                }
                // 下载图片
                bool 下载成功 = await APPInterface.下载图片(网络封面路径, 本地封面);
                if (下载成功)
                {
                    背景.Source = APPInterface.加载本地图片(本地封面);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => { });

                }
            }
            catch (Exception ex)
            {

                Application.Current.Dispatcher.Invoke(() => { MessageBox.Show("初始化背景时出错：" + ex.Message); });
            }
        }
        #endregion


        #region 初始化应用内容
        private async Task 初始化数据内容()
        {

            Interface.Readandparse Readandparse = new Interface.Readandparse();
            if (await Readandparse.定时器(GetRandomNumber()))
            {
                // Three outcomes follow. Executable plus version file compares versions.
                // Executable without version file asks for a reinstall. No executable falls back
                // to the offline setting or to remote resource checks.
                if (Interface.Readandparse.文件是否存在(本地程序路径))
                {
                    if (Interface.Readandparse.文件是否存在(本地程序版本文))
                    {
                        if (应用开关 == false)
                        {

                            启动按钮.Content = "应用维护中...";
                            return;
                        }
                        else
                        {
                            版本显示.Content = Interface.Readandparse.直接读取文件内容(本地程序版本文);

                            // The version text read from the file is compared exactly with 版本. For
                            // example, a file holding "1.2" against 版本 "1.3" gives "有更新! 1.3",
                            // which 执行按钮Async matches with Contains.
                            启动按钮.Content = 版本显示.Content.ToString() == 版本 ? "启动" : "有更新! " + 版本;
                            启动按钮.IsEnabled = true;
                        }


                    }
                    else
                    {

                        if (应用开关 == false)
                        {

                            启动按钮.Content = "应用维护中...";
                            return;
                        }
                        else
                        {
                            启动按钮.Content = "需要重装!";
                            启动按钮.IsEnabled = true;
                        }
                    }
                }
                else
                {



                    // In offline mode with no local executable, nothing can be installed, so the
                    // button stays disabled.
                    if (MainWindow.离线使用)
                    {
                        启动按钮.Content = "暂无数据";
                        启动按钮.IsEnabled = false;
                    }
                    else
                    {
                        //线上模式
                        if (MainWindow.网络)
                        {


                            try
                            {
                                // The HTML page takes priority over the zip: if both exist, the
                                // card offers "打开" rather than "下载".
                                bool htmlExists = await APPInterface.判断网络文件是否存在(网络html资源路径);
                                bool zipExists = await APPInterface.判断网络文件是否存在(网络zip资源路径);

                                if (htmlExists)
                                {
                                    if (应用开关 == false)
                                    {

                                        启动按钮.Content = "应用维护中...";
                                        return;
                                    }
                                    启动按钮.Content = "打开";
                                    启动按钮.IsEnabled = true;

                                }
                                else if (zipExists)
                                {
                                    启动按钮.Content = "下载";
                                    启动按钮.IsEnabled = true;

                                }
                                else
                                {
                                    启动按钮.Content = "暂无数据";
                                    启动按钮.IsEnabled = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed remote check leaves the card disabled until it is
                                // loaded again.
                                启动按钮.Content = "检查失败";
                                启动按钮.IsEnabled = false;
                                MessageBox.Show($"检查资源时出错: {ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            启动按钮.Content = "无网络";
                            启动按钮.IsEnabled = false;
                        }
                    }
                }
            }

        }
        #endregion


        /// <summary>
        /// Runs the action named by the current button label, after two gates: the user's
        /// application switch and the hub switch. Both are checked on every press, whatever the
        /// label.
        /// </summary>
        private async Task 执行按钮Async()
        {

            Interface.Readandparse Readandparse = new Interface.Readandparse();
            //权限控制
            if (Interface.Readandparse.读取_客户端_用户数据().user_ApplicationSwitch == false)
            {
                MessageBox.Show("权限不足！");
                return;
            }

            if (Interface.Readandparse.读取_官方_Hub版本信息配置().Switch == false)
            {
                MessageBox.Show("平台维护中。。。。。。");
                return;
            }




            GARROLIAInterface GARROLIA = new GARROLIAInterface();
            if (启动按钮.Content.ToString() == "启动")
            {
                // The bridge file path is the client root plus "\BridgeFilePath.garrolia"; it is
                // passed to 直接写入文本 only when the executable exists.
                string 修正路径 = GARROLIA.程序根路径;


                //创建环境
                Interface.Readandparse.保存_加密文件(应用数据, APPInterface.清除空格(本地程序数据路径));

                //存在ITCG程序
                if (Interface.Readandparse.文件是否存在(本地程序路径))
                {
                    修正路径 += @"\BridgeFilePath.garrolia";
                    Readandparse.直接写入文本(本地程序数据路径, 修正路径);



                    打开程序(本地程序路径);
                }
                else
                {
                    MessageBox.Show("文件不存在或平台内容ID不存在！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else if (启动按钮.Content.ToString() == "下载")
            {
                //下载程序;
                DownloadFileAsync(网络zip资源路径, 下载压缩包保存位置, 进度条, 版本显示); // 调用异步方法
                启动按钮.Content = "正在下载...";
                启动按钮.IsEnabled = false;



            }
            else if (启动按钮.Content.ToString().Contains("有更新") || 启动按钮.Content.ToString().Contains("需要重装"))
            {
                //存在更新程序
                if (MessageBox.Show("有更新！是否更新新版本案例应用！", "更新提示", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    //执行更新
                    DownloadFileAsync(网络zip资源路径, 下载压缩包保存位置, 进度条, 版本显示); // 调用异步方法
                    启动按钮.Content = "正在下载...";
                    启动按钮.IsEnabled = false;

                }
                else
                {
                    // Declining the update relabels the button "启动", even from the reinstall
                    // state, so the next press takes the launch branch with the installed files.
                    启动按钮.Content = "启动";
                    return;
                }



            }
            else if (启动按钮.Content.ToString() == "打开")
            {
                //执行网页程序

                if (MainWindow.网络)
                {
                    // Existence is checked again at click time; the URL opens only if the page
                    // still answers.
                    bool htmlExists = await APPInterface.判断网络文件是否存在(网络html资源路径);

                    if (htmlExists)
                    {


                        // UseShellExecute true hands the URL to the shell, which opens it in the
                        // default browser.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(网络html资源路径) { UseShellExecute = true });


                    }
                    else
                    {
                        MessageBox.Show("无网络！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    启动按钮.Content = "无网络";
                    启动按钮.IsEnabled = false;
                }






            }

        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _ = 执行按钮Async();
        }


        /// <summary>
        /// Returns true only when the file exists and Process.Start returns without throwing.
        /// Disposing the Process object through using releases the handle without ending the
        /// started program.
        /// </summary>
        public static bool 打开程序(string 程序路径)
        {
            bool success = false;
            // 检查文件是否存在
            if (File.Exists(程序路径))
            {
                // 启动程序
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
                {
                    FileName = 程序路径,
                    // 可以添加UseShellExecute = true来让Windows使用默认应用程序打开文件
                };

                // 启动一个新的进程
                using System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo);
                success = true;
            }
            else
            {
                success = false;
            }
            return success;
        }



        /// <summary>
        /// Stages run in order and each one is awaited, so the zip is deleted only after a
        /// successful unzip. Verification happens last. An exception from any stage skips the rest
        /// and goes to HandleError, which resets the button to "下载".
        /// </summary>
        public async Task DownloadFileAsync(string url, string downloadPath, ProgressBar progressBar, Label statusLabel)
        {
            try
            {
                // 初始化UI状态
                await InitializeUI(statusLabel, progressBar, "准备下载主要程序...");

                // 执行下载
                await DownloadFileWithProgress(url, downloadPath, progressBar, statusLabel);

                // 进入安装阶段
                await UpdateStatusWithDelay(statusLabel, progressBar, "准备安装...", 2000);

                // 执行解压安装
                await UnzipAndInstall(downloadPath, 解压保存路径, statusLabel, progressBar);

                // 清理工作
                await CleanupAfterInstall(downloadPath, statusLabel);

                // 验证安装
                await VerifyInstallation(本地程序路径, statusLabel, progressBar);
            }
            catch (Exception ex)
            {
                await HandleError(ex, statusLabel, progressBar);
            }
        }


        #region 辅助方法

        // 初始化UI状态
        private async Task InitializeUI(Label statusLabel, ProgressBar progressBar, string initialMessage)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                启动按钮.IsEnabled = false;
                progressBar.Visibility = Visibility.Visible;
                statusLabel.Content = initialMessage;
            });
            // The half-second pause gives the progress bar time to appear before the download
            // starts.
            await Task.Delay(500); // 给UI一点时间更新
        }

        // 带进度的下载实现
        private async Task DownloadFileWithProgress(string url, string downloadPath, ProgressBar progressBar, Label statusLabel)
        {
            using (HttpClient client = new HttpClient())
            {
                // ResponseHeadersRead lets the body be streamed in 64 KB chunks instead of
                // buffered whole. EnsureSuccessStatusCode turns a non-2xx reply into an exception
                // for HandleError.
                using (HttpResponseMessage response =await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();

                    long? totalBytes = response.Content.Headers.ContentLength;
                    long receivedBytes = 0;
                    byte[] buffer = new byte[65536]; // 使用64KB缓冲区

                    using (Stream contentStream =await response.Content.ReadAsStreamAsync())
                    using (FileStream fileStream = new FileStream(downloadPath, FileMode.Create, FileAccess.Write))
                    {
                        int bytesRead;
                        while ((bytesRead =await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await fileStream.WriteAsync(buffer, 0, bytesRead);
                            receivedBytes += bytesRead;

                            // If the server sends no Content-Length, the file is still written but
                            // the bar and label are not updated during the download.
                            if (totalBytes.HasValue)
                            {
                                // The double cast avoids integer division. For example, 32768 of
                                // 131072 bytes gives 0.25 × 100 = 25.
                                int progress = (int)((double)receivedBytes / totalBytes.Value * 100);
                                await UpdateProgress(progressBar, statusLabel, progress, $"下载进度: {progress}%");
                            }
                        }
                    }
                }
            }
        }

        // 简单的状态更新（带延迟）
        private async Task UpdateStatusWithDelay(Label statusLabel,ProgressBar progressBar, string message, int delayMs = 0, int progressValue=0)
        {
            try
            {
                // 在UI线程上更新UI元素
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // The null checks let callers pass null for a control they do not want
                    // changed, as CleanupAfterInstall does with the progress bar.
                    if (statusLabel != null && !statusLabel.Dispatcher.HasShutdownStarted)
                    {
                        statusLabel.Content = message;
                    }
                    if (progressBar != null && !progressBar.Dispatcher.HasShutdownStarted)
                    {
                        progressBar.Value = progressValue;
                    }
                });

                // 异步延迟（不阻塞当前线程）
                if (delayMs > 0)
                {
                    // ConfigureAwait(false) means the code after this delay may resume off the UI
                    // thread. Later UI work in the pipeline therefore goes through
                    // Dispatcher.InvokeAsync instead of touching controls directly.
                    await Task.Delay(delayMs).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // 异常处理
                System.Diagnostics.Debug.WriteLine("更新状态时出错: " + ex.Message);
            }
        }

        // 解压安装实现
        private async Task UnzipAndInstall(string zipPath, string installPath, Label statusLabel, ProgressBar progressBar)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                statusLabel.Content = "安装中...";
            });

            // Extraction runs on a thread pool thread, so DecompressWithProgress must marshal its
            // progress updates back to the UI with Dispatcher.Invoke.
            await Task.Run(() => DecompressWithProgress(zipPath, installPath, progressBar));
            await UpdateStatusWithDelay(statusLabel, progressBar, "安装完成！", 2000,100);
        }


        void DecompressWithProgress(string zipFilePath, string outputFolderPath, ProgressBar progressBar)
        {
            DirectoryInfo directoryInfo = Directory.CreateDirectory(outputFolderPath);
            string basePath = Path.GetFullPath(directoryInfo.FullName);
            // The trailing separator makes the prefix test exact. Without it, a base of C:\Apps
            // would also accept C:\Apps2\file.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            using (var zipStream = new FileStream(zipFilePath, FileMode.Open))
            using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Read))
            {
                int totalEntries = archive.Entries.Count;
                int processed = 0;

                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string outputPath = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                    // Any entry whose full path resolves outside the install folder, for example
                    // through "..\" segments, throws IOException. That aborts extraction, and the
                    // download ends in HandleError.
                    if (!outputPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("压缩包条目路径超出安装目录: " + entry.FullName);
                    }

                    // Entries with an empty Name are folder entries whose full name ends in a
                    // separator, so only the folder is created.
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(outputPath);
                    }
                    else
                    {
                        string directory = Path.GetDirectoryName(outputPath);
                        if (!Directory.Exists(directory))
                        {
                            Directory.CreateDirectory(directory);
                        }

                        // Overwrite is true so an update can replace files from the installed
                        // version.
                        entry.ExtractToFile(outputPath, true);
                    }

                    processed++;
                    // For example, after 3 of 8 entries the value is 37. With zero entries the
                    // loop never runs, so the division is never reached.
                    int progress = (int)((processed / (double)totalEntries) * 100);
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        progressBar.Value = progress;
                        // Progress text goes to the 说明 label, not to the status label passed into
                        // the pipeline.
                        说明.Content = $"{progress}%";
                    });
                }
            }
        }

        // 安装后清理
        private async Task CleanupAfterInstall(string filePath, Label statusLabel)
        {
            await UpdateStatusWithDelay(statusLabel, null, "清理文件...", 2000);

            try
            {
                // A failed delete is only logged, so a leftover zip does not block verification.
                if (File.Exists(filePath))
                {
                    await Task.Run(() => File.Delete(filePath));
                }
            }
            catch (Exception ex)
            {
                // 清理失败不影响主流程
                System.Diagnostics.Debug.WriteLine("清理文件失败: " + ex.Message);
            }
        }

        // 验证安装结果
        private async Task VerifyInstallation(string appPath, Label statusLabel, ProgressBar progressBar)
        {
            Interface.Readandparse Readandparse = new Interface.Readandparse();
            // Installation counts as valid only if the expected executable exists after unzipping.
            // A zip with a different folder layout fails here.
            bool installationValid = await Task.Run(() => Interface.Readandparse.文件是否存在(appPath));

            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (installationValid)
                {





                    // Writing the current 版本 lets the next 初始化数据内容 find the version file matching
                    // and show "启动".
                    Readandparse.直接写入文本(版本, 本地程序版本文);

                    if (应用开关 == false)
                    {

                        启动按钮.Content = "应用维护中...";
                    }
                    else
                    {
                        启动按钮.Content = "启动";
                        启动按钮.IsEnabled = true;
                        statusLabel.Content = 版本;
                        progressBar.Visibility = Visibility.Hidden;
                    }


                }
                else
                {
                    // Resetting the label to "下载" lets the user retry the same download.
                    MessageBox.Show("下载的内容不是标准应用程序！请联系作者", "错误");
                    启动按钮.Content = "下载";
                    启动按钮.IsEnabled = true;
                    statusLabel.Content = 版本;
                    progressBar.Visibility = Visibility.Hidden;
                }
            });
        }

        // 错误处理
        private async Task HandleError(Exception ex, Label statusLabel, ProgressBar progressBar)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                MessageBox.Show("下载错误！请联系开发者\n" + ex.Message, "错误");
                启动按钮.Content = "下载";
                statusLabel.Content = 版本;
                启动按钮.IsEnabled = true;
                progressBar.Visibility = Visibility.Hidden;
            });
            System.Diagnostics.Debug.WriteLine("下载安装错误: " + ex.ToString());
        }

        // 进度更新方法
        private async Task UpdateProgress(ProgressBar progressBar, Label statusLabel, int progressValue, string progressMessage)
        {
            try
            {
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // Clamping keeps the bar in 0–100, even if more bytes arrive than
                    // Content-Length announced.
                    progressBar.Value = Math.Max(0, Math.Min(100, progressValue)); // 确保值在0-100之间
                    statusLabel.Content = progressMessage;
                });

                // 短暂延迟，不影响主流程
                await Task.Delay(10);
            }
            catch (Exception ex)
            {
                // 异常处理
                System.Diagnostics.Debug.WriteLine("更新进度时出错: " + ex.Message);
            }
        }




        /// <summary>
        /// Starts the same download pipeline as the button. The "正在更新..." label matches no branch
        /// in 执行按钮Async, and the button is disabled anyway until verification or HandleError
        /// relabels it.
        /// </summary>
        public void 确认更新()
        {
            DownloadFileAsync(网络zip资源路径, 下载压缩包保存位置, 进度条, 版本显示); // 调用异步方法
            启动按钮.Content = "正在更新...";
            启动按钮.IsEnabled = false;
        }


        #endregion


        /// <summary>
        /// ShowDialog is modal, so the caller waits until the tooltip closes. The tooltip receives
        /// this control through its EngineeringAPPWeb property.
        /// </summary>
        public void ShowTooltip(string message, string 标题)
        {
            var tooltip = new Tooltips
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                消息 = message,
                标题内容 = 标题,
                EngineeringAPPWeb = this
            };
            tooltip.ShowDialog();
        }

        private void 说明_Click(object sender, RoutedEventArgs e)
        {
            // 软件说明 holds "无" instead of an empty text when the Loaded handler filled in its
            // placeholder.
            ShowTooltip(软件说明, "应用说明");
        }
    }
}
