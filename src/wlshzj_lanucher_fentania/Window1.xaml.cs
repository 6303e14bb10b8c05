/*
 * Finds the newest remote version file, downloads it, records its zip version and rewrites the
 * local copy in encrypted form, then hands off to MainWindow. Control runs from Init to
 * LoadGameConfig and GetRemoteVerPath, then to DownloadHttpFile, whose callback OnIniDownLoad
 * stores the version before calling StartGame. A missing remote file, a failed request or
 * unreadable data skips straight to StartGame. StartGame builds the argument string for
 * MainWindow, and this window closes once MainWindow has begun launching. The download uses a
 * blocking request.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Net;
using System;
using System.Text;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// Window1.xaml 的交互逻辑
    /// </summary>
    public partial class Window1 : Window
    {
        private const string preFix = "RalnoDorLoader=1";
        private const string channelID = "pd2";
        /// <summary>
        /// The template has one placeholder, {0}, which is filled with a version number counting
        /// down from maxCheckVer to 1.
        /// </summary>
        private const string remoteIniPath = "http://cdn.launcher.example/tt06/yy/pc/fentania/fentania_ver_{0}.txt";
        private const string originIniPath= "http://cdn.launcher.example/tt06/yy/pc/fentania/fentania_ver.txt";
        private const string verFileName = "fentania_ver.txt";
        /// <summary>
        /// Each candidate version costs one existence check, so up to ten probes are made before
        /// falling back to originIniPath.
        /// </summary>
        private const int maxCheckVer = 10;
        private const string signKey = "YOUR_SIGN_KEY";

        public Window1()
        {
            InitializeComponent();
        }

        public void Init()
        {
            LoadGameConfig();
        }

        private void LoadGameConfig()
        {
            string localIniPath = System.AppDomain.CurrentDomain.BaseDirectory + verFileName;
            string remoteIniPath = GetRemoteVerPath();//网络版本配置
            // The path is checked again here because GetRemoteVerPath returns originIniPath
            // without testing it when no numbered file exists.
            if(DownLoadUtil.HttpFileExist(remoteIniPath))
            {
                DownloadHttpFile(remoteIniPath, localIniPath, OnIniDownLoad);
            }
            else
            {
                StartGame();
            }
        }

        /// <summary>
        /// 获取版本配置路径，从最大版本号开始检查，存在则返回该路径，
        /// 都不存在时返回原有路径originIniPath
        /// </summary>
        /// <returns></returns>
        private string GetRemoteVerPath()
        {
            string remoteIniPath = "";
            // Counting down means the first hit is the highest version. With files 3 and 7
            // present, version 7 is returned after probing 10, 9 and 8.
            for (int i = maxCheckVer; i > 0; i--)
            {
                remoteIniPath = string.Format(Window1.remoteIniPath, i);
                if (DownLoadUtil.HttpFileExist(remoteIniPath))
                {
                    return remoteIniPath;
                }
            }
            return originIniPath;
        }

        private void OnIniDownLoad()
        {
            string localIniPath = System.AppDomain.CurrentDomain.BaseDirectory + verFileName;
            // Only the first slot is assigned, so the second element passed to InitVersion stays
            // 0.
            int[] vers = new int[2];
            string value = "";
            VersionData data = JsonHelper.ReadJson(localIniPath, out value);
            // A null result skips the version update, and the downloaded file is left on disk as
            // it was received.
            if (data == null)
            {
                StartGame();
                return;
            }
            vers[0] = data.zipVer;

            // The encrypted text then replaces the downloaded contents, because the StreamWriter
            // overwrites the file.
            string encrypVerStr = DESCrypter.Encrypt(value, signKey);

            using (StreamWriter sw = new StreamWriter(localIniPath))
            {
                sw.WriteLine(encrypVerStr);
            }
            VersionCheck.InitVersion(vers);//更新本地的解压版本							  
            StartGame();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void StartGame()
        {
            //设定一定要传入前缀
            StringBuilder sb = new StringBuilder();
            // With the current constants, the finished string is RalnoDorLoader=1;channelID=pd2&.
            sb.Append(preFix);
            //添加渠道ID
            sb.Append(";channelID=");
            sb.Append(channelID);
            sb.Append("&");
            ShowMainWindow(sb.ToString());
        }
        /// <summary>
        /// 显示主窗口，启动游戏！
        /// </summary>
        private void ShowMainWindow(string args)
        {
             MainWindow mainWindow = new MainWindow(args);
             mainWindow.Show();
             mainWindow.StartLaunch();
             // This window closes only after MainWindow is shown and StartLaunch has returned.
             this.Close();
        }

        public void DownloadHttpFile(string http_url, string save_url, Action OnFileDown)
        {
            WebResponse rsp = null;
            try
            {
                rsp = WebRequest.Create(http_url).GetResponse();
            }
            catch (WebException)
            {
                // A failed request still launches the game, but OnFileDown is skipped, so no
                // version is recorded.
                StartGame();
                return;
            }

            if (rsp == null)
            {
                return;
            }

            using (rsp)
            using (Stream httpStream = rsp.GetResponseStream())
            using (Stream fileStream = new FileStream(save_url, FileMode.Create))
            {
                byte[] fileBuffer = new byte[1024];
                // The response is copied in chunks of up to 1024 bytes until Read returns 0.
                int readed = httpStream.Read(fileBuffer, 0, fileBuffer.Length);
                while (readed > 0)
                {
                    fileStream.Write(fileBuffer, 0, readed);
                    readed = httpStream.Read(fileBuffer, 0, fileBuffer.Length);
                }
            }
            // The callback runs after all three streams are disposed, so OnIniDownLoad can reopen
            // the saved file.
            if(OnFileDown != null)
            {
                OnFileDown();
            }
        }
    }
}
