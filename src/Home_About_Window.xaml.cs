using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;
using System.Reflection;


namespace LineArray
{
    /// <summary>
    /// Home_About_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Home_About_Window : Window
    {
        public Home_About_Window()
        {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            lbProduct.Content = FinalConst.Title;
            lbVersion.Content = "Version " + FinalConst.Version;
            lbCopyRight.Content = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
            lbCompany.Content = assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            // AbsoluteUri passes the full address string that the hyperlink's NavigateUri holds.
            Process.Start(new ProcessStartInfo(hyperlink.NavigateUri.AbsoluteUri));
        }
    }
}
