using System.Windows;
using System.Windows.Controls;

namespace LineArray
{
    /// <summary>
    /// Home_Mechine2.xaml 的交互逻辑
    /// </summary>
    public partial class Home_Mechine2 : UserControl
    {
        public Home_Mechine2()
        {
            // Named parts like mute_mechine_btn and statusled are null before this runs.
            InitializeComponent();
        }

        private void Mute_mechine_btn_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
