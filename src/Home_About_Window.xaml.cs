using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;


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
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            // A Hyperlink in a plain Window does not navigate by itself, so the shell opens the
            // URI in the default browser.
            Process.Start(new ProcessStartInfo(hyperlink.NavigateUri.AbsoluteUri));
        }
    }
}
