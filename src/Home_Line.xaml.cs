using System.Windows;
using System.Windows.Controls;

namespace LineArray
{
    public partial class Home_Line : UserControl
    {
        public Home_Line()
        {
            // Named elements such as gridc and allmutebtn are null until this runs.
            InitializeComponent();
        }
    }
}
