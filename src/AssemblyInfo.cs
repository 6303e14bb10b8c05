using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using WinForm = System.Windows.Forms;

[assembly: ComVisible(false)]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
