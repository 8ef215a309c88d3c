// Stand-in for the outside IPtextbox assembly (no registry serves it): an IPv4 address typed into
// four octet boxes, read and written through FirstByte ... FourthByte as Home_Connect_Window does.
using System.Windows.Controls;

namespace IPtextbox
{
    public class IPTextBox : UserControl
    {
        private readonly TextBox[] octets = new TextBox[4];

        public IPTextBox()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            for (int i = 0; i < octets.Length; i++)
            {
                if (i > 0)
                    panel.Children.Add(new TextBlock { Text = "." });
                octets[i] = new TextBox { Width = 36, MaxLength = 3 };
                panel.Children.Add(octets[i]);
            }
            Content = panel;
        }

        public string FirstByte { get { return octets[0].Text; } set { octets[0].Text = value; } }
        public string SecondByte { get { return octets[1].Text; } set { octets[1].Text = value; } }
        public string ThirdByte { get { return octets[2].Text; } set { octets[2].Text = value; } }
        public string FourthByte { get { return octets[3].Text; } set { octets[3].Text = value; } }
    }
}
