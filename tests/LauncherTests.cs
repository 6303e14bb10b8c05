/*
 * xUnit tests for the launcher: they compare the embedded SharpZipLib resource with the package
 * DLL, run HttpFileExist against a local HttpListener, and check JSON reading, DES round-tripping
 * and the version file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using wlshzj_lanucher_fentania;
using Xunit;

public class LauncherTests
{
    /// <summary>
    /// Goes four levels up from the test output folder to the repository root, which the paths
    /// below are relative to.
    /// </summary>
    private static readonly string root = AppContext.BaseDirectory + "../../../../";

    [Fact]
    public void ResourcesServeSharpZipLib()
    {
        // Loads the built launcher assembly so its resource class can be read by reflection.
        Assembly exe = Assembly.LoadFrom(root + "src/wlshzj_lanucher_fentania/bin/Debug/net48/wlshzj_lanucher_fentania.exe");
        // The generated resource property is static and non-public, hence these binding flags and
        // the null target.
        byte[] bytes = (byte[])exe.GetType("wlshzj_lanucher_fentania.Properties.Resources")
            .GetProperty("ICSharpCode_SharpZipLib", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        Assert.Equal(File.ReadAllBytes(root + "packages/sharpziplib/1.3.2/lib/net45/ICSharpCode.SharpZipLib.dll"), bytes);
        // Loading the bytes as an assembly shows that the resource is a usable SharpZipLib
        // assembly and not just a copied file.
        Assert.Equal("ICSharpCode.SharpZipLib", Assembly.Load(bytes).GetName().Name);
    }

    [Fact]
    public void HttpFileExistAsksTheServer()
    {
        // Binding to port 0 lets the OS pick a free port, which is released at once so
        // HttpListener can use it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Only /fentania_ver_3.txt answers 200, and every other path answers 404.
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/fentania_ver_3.txt" ? 200 : 404;
                    context.Response.Close();
                }
            });

            Assert.True(DownLoadUtil.HttpFileExist(prefix + "fentania_ver_3.txt"));
            Assert.False(DownLoadUtil.HttpFileExist(prefix + "fentania_ver_4.txt"));
        }
        // Once the listener is disposed nothing answers on the port, so the connection failure
        // also yields false.
        Assert.False(DownLoadUtil.HttpFileExist(prefix + "fentania_ver_3.txt"));
    }

    [Fact]
    public void ReadJsonGivesVersionAndText()
    {
        string path = Path.GetTempFileName();
        string value;
        // The extra "other" member shows that unknown fields don't stop parsing.
        File.WriteAllText(path, "{\"zipVer\":7,\"other\":\"x\"}");
        Assert.Equal(7, JsonHelper.ReadJson(path, out value).zipVer);
        Assert.Equal("{\"zipVer\":7,\"other\":\"x\"}", value);

        File.WriteAllText(path, "not json");
        // Text that isn't JSON makes the serializer throw SerializationException, which ReadJson
        // turns into null.
        Assert.Null(JsonHelper.ReadJson(path, out value));
    }

    [Fact]
    public void EncryptDecryptsWithTheKeysFirstEightBytes()
    {
        byte[] data = Convert.FromBase64String(DESCrypter.Encrypt("{\"zipVer\":7}", "YOUR_SIGN_KEY"));
        using (DES des = DES.Create())
        {
            // The first 8 UTF-8 bytes of "YOUR_SIGN_KEY" are "YOUR_SIG", so this key and IV must
            // undo the encryption.
            des.Key = des.IV = Encoding.UTF8.GetBytes("YOUR_SIG");
            Assert.Equal("{\"zipVer\":7}", Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length)));
        }
    }

    [Fact]
    public void InitVersionOverwritesOneNumberALine()
    {
        // Writing three lines and then two proves the file is replaced rather than appended to or
        // partly kept.
        VersionCheck.InitVersion(new[] { 9, 9, 9 });
        VersionCheck.InitVersion(new[] { 7, 0 });
        Assert.Equal(new[] { "7", "0" }, File.ReadAllLines(AppContext.BaseDirectory + "fentania_unzip_ver.txt"));
    }
}
