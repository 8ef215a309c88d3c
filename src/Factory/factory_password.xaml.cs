/*
 * Modal password prompt: the OK button or the Return key compares the typed text with the
 * FactoryPassword app setting. A match sets DialogResult to true, which closes a window opened
 * with ShowDialog, while a mismatch shows an error and leaves the dialog open.
 */
using System.Configuration;
using System.Windows;
using System.Windows.Input;

namespace LineArray.Factory
{
    /// <summary>
    /// Interaction logic for Factory_Password.xaml
    /// </summary>
    public partial class Factory_Password : Window
    {
        public Factory_Password()
        {
            InitializeComponent();
            // Focusing the box here lets the user type without clicking first.
            password.Focus();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (password.Text == ConfigurationManager.AppSettings["FactoryPassword"])
                DialogResult = true;
            else
            {
                waring.Content = "Password err!";
                // Refocus so the user can retype straight away.
                password.Focus();
            }
        }

        private void password_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every keystroke clears the previous error message before the Return check.
            waring.Content = "";
            if (e.Key == Key.Return)
            {
                if (password.Text == ConfigurationManager.AppSettings["FactoryPassword"])
                    DialogResult = true;
                else
                    waring.Content = "Password err!";
            }
        }
    }
}
