/*
 * A category button control: when it loads, it splits 按钮内容 into a display name, a table name and a
 * type, and builds the path of the table's local .appdata file. Depending on MainWindow's guest
 * and offline flags, it then does nothing, processes an existing local file, or has USMyMySql save
 * the table's rows locally. A click awaits MainWindow.加载数据分类功能Async for this category and then
 * calls MainWindow.UI状态设置. MainWindow must be assigned before Loaded or Click fire, because both
 * dereference it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;

using UnrealHub.Interface;
using UnrealHub.Procedure;

namespace UnrealHub.UsrUI
{
    public partial class FenLei : UserControl
    {
        public int 应用ID;
        /// <summary>
        /// Must have at least three comma-separated parts: the display name, then the table name,
        /// then the type.
        /// </summary>
        public string 按钮内容;
        public string 中文名字;
        public string 英文名字;
        public string 表名字;
        public string 类型;
        public string 数据文件路径;
        public MainWindow MainWindow;
        /// <summary>
        /// Picks the community read in 所有应用保存本地, and is passed on to the category loader.
        /// </summary>
        public Boolean 社区 = false;
        public Boolean 初始化按钮 = false;

        public FenLei()
        {
            InitializeComponent();
        }

        /// <summary>
        /// async void event handler: guests return before any loading or state change.
        /// </summary>
        public async void 按钮_Click(object sender, RoutedEventArgs e)
        {
            // 先执行所有操作，再更新UI

            if (MainWindow.游客) return;

            if (初始化按钮)
            {
                await 初始化加载();
            }
            else
            {
                await MainWindow.加载数据分类功能Async(表名字, 类型, 社区, this);
            }
            
            // Runs only after the awaited load finishes, so the selection state is set after the
            // data is in.
            MainWindow.UI状态设置(this);
            
        }

        public void 设置UI状态(Boolean 选中)
        {
            
            if (选中)
            {
                按钮状态.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the indicator's layout space, so the button does not shift when
                // deselected.
                按钮状态.Visibility = Visibility.Hidden;
            }
        }
        
        private void FenLei_OnLoaded(object sender, RoutedEventArgs e)
        {
            var garroliaInterface = new GARROLIAInterface();

            // Example: "应用,GameUserData,应用" gives 中文名字 "应用", 英文名字 "Game", 表名字 "GameUserData" and
            // 类型 "应用". Fewer than three parts throws IndexOutOfRangeException.
            var parts = 按钮内容.Split(',');               // 按逗号分割字符串
            中文名字 = parts[0];                          // 获取第一个部分 (中文)
            英文名字 = parts[1].Replace("UserData", ""); // 获取第二个部分，并去掉 "UserData"
            表名字 = parts[1];                            // 获取第二个部分，表名字
            类型 = parts[2];                          // 获取第三个部分 (类型)
        
            按钮.Content = 中文名字;
                    
            // For the example above this is the data folder path followed by
            // \GameUserData.appdata.
            数据文件路径 = garroliaInterface.数据文件夹路径 + "\\" + 表名字 + ".appdata";

            // Guests get no local file work at all.
            if (MainWindow.游客)
            {

            }
            else if (MainWindow.离线使用)
            {
                // Offline mode only works with a file already on disk and never fetches one.
                if (Readandparse.文件是否存在(数据文件路径))
                {
                    读取加密();
                }
            }
            else
            {
                所有应用保存本地();
            }
            
        }

        /// <summary>
        /// The app shuts down only if the awaited 定时器 returns true.
        /// </summary>
        public async Task 退出程序(int 定时)
        {
            Readandparse Readandparse = new Readandparse();
            Boolean 退出 = await Readandparse.定时器(定时);
            
            if (退出)
            {
                Application.Current.Shutdown();
            }
        }

        public async Task 初始化加载()
        {
            await MainWindow.加载数据分类功能Async(表名字, 类型, 社区, this);
            
        }

        /// <summary>
        /// Writes to the same path as 数据文件路径, rebuilt here from 表名字.
        /// </summary>
        public void 所有应用保存本地()
        {
            var garroliaInterface = new GARROLIAInterface();
            var usmySql = new USMyMySql();

            // 加载数据源
            if (社区)
            {
                 usmySql.读取社区所有的应用保存本地(表名字,garroliaInterface.数据文件夹路径 + "\\" + 表名字 + ".appdata");
            }
            else
                 usmySql.读取所有的应用保存本地(表名字 ,garroliaInterface.数据文件夹路径 + "\\" + 表名字 + ".appdata");

        }

        public void 读取加密()
        {
            
            var garroliaInterface = new GARROLIAInterface();
            

            // The text read through 读取_加密文件 is written back to the same path with 保存_加密文件.
            string 解密文件 = Readandparse.读取_加密文件(数据文件路径);
            
            Readandparse.保存_加密文件(解密文件, 数据文件路径);
                
            // "应用" and "案例" get a folder under the program root, and "3D模型" gets one under the
            // data folder. Any other type gets only the data folder below.
            if (类型 == "应用" || 类型 == "案例")
            {
                if (!System.IO.Directory.Exists(garroliaInterface.程序根路径 + "\\SamplingPacket\\" + 英文名字))
                {
                    System.IO.Directory.CreateDirectory(garroliaInterface.程序根路径 + "\\SamplingPacket\\" + 英文名字);
                }    
            }
            else if (类型 == "3D模型")
            {
                if (!System.IO.Directory.Exists(garroliaInterface.数据文件夹路径 + "\\3DMode\\" + 英文名字))
                {
                    System.IO.Directory.CreateDirectory(garroliaInterface.数据文件夹路径 + "\\3DMode\\" + 英文名字);
                } 
            }

            // The existence checks mean repeated loads leave existing folders alone.
            if (!System.IO.Directory.Exists(garroliaInterface.数据文件夹路径 + "\\data\\" + 英文名字))
            {
                System.IO.Directory.CreateDirectory(garroliaInterface.数据文件夹路径 + "\\data\\" + 英文名字);
            }
                

        }
    }
}
