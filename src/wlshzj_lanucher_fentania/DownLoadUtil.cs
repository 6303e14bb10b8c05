/*
 * Checks whether a file exists on the server by sending an HTTP HEAD request for its URL, so the
 * body is never downloaded.
 */
using System.Net;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// 下载相关的工具方法
    /// </summary>
    public static class DownLoadUtil
    {
        /// <summary>
        /// 用HEAD请求检查服务器上是否有该文件，连不上服务器时也返回false
        /// </summary>
        public static bool HttpFileExist(string http_url)
        {
            try
            {
                WebRequest req = WebRequest.Create(http_url);
                req.Method = "HEAD";
                using (HttpWebResponse rsp = (HttpWebResponse)req.GetResponse())
                {
                    // GetResponse throws WebException for codes like 404, caught below, while any
                    // other success code still gives false here.
                    return rsp.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
