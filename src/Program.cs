/*
 * Starts the WPF application after installing an assembly resolver that loads dependencies from
 * resources embedded in this executable.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows;

namespace LineArray
{
    internal class Program
    {
        [STAThread]
        public static void Main()
        {
            // Subscribed before App.Main, so any failed assembly lookup during startup already
            // reaches the handler.
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;     //事件触发
            App.Main();     //调用app的入口函数
        }
        /// <summary>
        /// Maps the requested name to a resource name: Foo becomes Foo.dll, or de-DE\Foo.dll for
        /// the de-DE culture. Returns null when no resource matches, so resolution fails as usual.
        /// </summary>
        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();    //获取本身
            AssemblyName assemblyName = new AssemblyName(args.Name);
            var path = assemblyName.Name + ".dll";      //添加后缀名
            if (assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture) == false)    //判断区域
            {
                path = string.Format(@"{0}\{1}", assemblyName.CultureInfo, path);   //格式换转换
            }

            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                    return null;
                var assemblyRawBytes = new byte[stream.Length];     //字节数组
                stream.Read(assemblyRawBytes, 0, assemblyRawBytes.Length);
                return Assembly.Load(assemblyRawBytes);     //加载程序集
            }
        }
    }
} 
