/*
 * A menu button whose label comes from 按钮内容: it is shown as-is for zh-CN, or mapped to a fixed
 * English label for other values of MainWindow.语言. A click is forwarded to MainWindow.工具菜单按钮 with
 * this button, and the selection indicator starts hidden on load.
 */
using System;
using System.Windows.Controls;
using UnrealHub;
using System.Windows;

using UnrealHub.Procedure;

namespace UnrealHub.UsrUI
{
    public partial class HuButton : UserControl
    {
        public string 按钮内容;
        public MainWindow MainWindow;
        
        public HuButton()
        {
            InitializeComponent();
        }

        private void HuButton_OnLoaded(object sender, RoutedEventArgs e)
        {
            // 初始化 UI 状态
            设置UI状态(false);
        }

        /// <summary>
        /// Must be called after MainWindow and 按钮内容 are set. Any exception is caught and shown in a
        /// message box.
        /// </summary>
        public void 按钮语言设置()
        {
            try
            {
                if (MainWindow.语言 == "zh-CN")
                {
                    按钮.Content = 按钮内容;
                    return;
                }

                // A text with no match here leaves the button's current Content unchanged.
                if (按钮内容 == "我的应用")
                {
                    按钮.Content = "My Apps";
                }
                else if (按钮内容 == "应用首页")
                {
                    按钮.Content = "App Home";
                }
                else if (按钮内容 == "Hub官网")
                {
                    按钮.Content = "Hub Official";
                }
                else if (按钮内容 == "知识库")
                {
                    按钮.Content = "Know ledge Base";
                }
                else if (按钮内容 == "请登录")
                {
                    按钮.Content = "Login Prompt";
                }
                else if (按钮内容 == "SDK下载")
                {
                    按钮.Content = "SDK Download";
                }
                else if (按钮内容 == "用户中心")
                {
                    按钮.Content = "User Center";
                }
                else if (按钮内容 == "社区分享")
                {
                    按钮.Content = "Community Sharing";
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show($"语言设置失败: {ex.GetType().Name}\n{ex.Message}");
            }
        }

        private void 按钮_Click(object sender, RoutedEventArgs e)
        {
            // Passes itself so MainWindow can tell which menu button was pressed.
            MainWindow.工具菜单按钮(this);
            
        }

        public void 设置UI状态(Boolean 选中)
        {
            if (选中)
            {
                按钮状态.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, not Collapsed, keeps the indicator's space reserved in the layout.
                按钮状态.Visibility = Visibility.Hidden;
            }
        }
    }
}
