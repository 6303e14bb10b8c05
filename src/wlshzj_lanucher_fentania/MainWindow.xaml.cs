/*
 * A WPF window that keeps the argument string it was created with and, when StartLaunch is called,
 * starts fentania.exe from the application's base directory with those arguments.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private const string gameExeName = "fentania.exe";
        private string args;

        public MainWindow(string args)
        {
            InitializeComponent();
            this.args = args;
        }

        /// <summary>
        /// 启动游戏客户端，传入启动参数
        /// </summary>
        public void StartLaunch()
        {
            // Process.Start returns without waiting for the game to exit.
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + gameExeName, args);
        }
    }
}
