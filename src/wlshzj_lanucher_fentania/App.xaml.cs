/*
 * Starts the application by hooking assembly resolution, so dependencies not found beside the
 * executable can be loaded from data embedded in it. It then opens Window1 and calls its Init
 * after the window is shown. The handler is registered before Window1 is constructed, so loads
 * triggered by that window go through it.
 */
using System;
using System.Windows;
using System.IO;
using wlshzj_lanucher_fentania.Properties;
using System.Reflection;

namespace wlshzj_lanucher_fentania
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 加载额外非主程序dll依赖的解决方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly exeAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = exeAssembly.GetName();
            string resourceName = assemblyName.Name + ".resources";
            AssemblyName libName = new AssemblyName(args.Name);
            string dllName = "";
            // When the runtime asks for the application's own satellite resources assembly, the
            // request is mapped to the embedded .g.resources stream instead of to a DLL.
            if (resourceName == libName.Name)
            {
                dllName = assemblyName.Name + ".g.resources";
            }
            else
            {
                dllName = libName.Name + ".dll";
                if (!libName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture))
                {
                    // Non-neutral cultures get a folder prefix, so a request for Foo in culture
                    // zh-CN becomes zh-CN\Foo.dll.
                    dllName = string.Format(@"{0}\{1}", libName.CultureInfo, dllName);
                }
                if (dllName == "ICSharpCode.SharpZipLib.dll")
                {
                    // SharpZipLib is loaded from the typed Resources property rather than a
                    // manifest stream. Only a neutral-culture request reaches this branch, because
                    // a culture prefix changes dllName.
                    return Assembly.Load(global::wlshzj_lanucher_fentania.Properties.Resources.ICSharpCode_SharpZipLib);
                }
            }
            using (Stream stream = exeAssembly.GetManifestResourceStream(dllName))
            {
                // Returning null tells the runtime that this handler could not supply the
                // assembly.
                if (stream == null)
                    return null;
                byte[] assemblyData = new byte[stream.Length];
                // The buffer is sized to the full stream length and filled with a single Read
                // call.
                stream.Read(assemblyData, 0, assemblyData.Length);
                return Assembly.Load(assemblyData);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;

            Window1 win = new Window1();
            win.Show();

            // Init runs after Show, so the window is already shown while the version checks in
            // LoadGameConfig run.
            win.Init();
        }
    }
}
