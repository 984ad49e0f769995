/*
 * Shows a title and message; 标题内容 and 消息 must be set before the window loads, since they are
 * copied to the controls once in Loaded.
 */
using System.Windows;

namespace UnrealHub.UsrUI
{
    /// <summary>
    /// 应用说明窗口
    /// </summary>
    public partial class Tooltips : Window
    {
        public string 消息;
        public string 标题内容;
        public EngineeringAPPWeb EngineeringAPPWeb;

        public Tooltips()
        {
            InitializeComponent();
        }

        private void Tooltips_OnLoaded(object sender, RoutedEventArgs e)
        {
            标题.Content = 标题内容;
            消息内容.Text = 消息;
        }

        private void 关闭_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
