/*
 * An empty user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LineArray
{
    public partial class Home_Mechine : UserControl
    {
        public Home_Mechine()
        {
            InitializeComponent();
        }
    }
}
