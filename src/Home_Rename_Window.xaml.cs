using System.Windows;

namespace LineArray
{
	public partial class Home_Rename_Window : Window
	{
		public Home_Rename_Window()
		{
			InitializeComponent();
			// Puts the caret in the name box so typing can start at once.
			this.textBox.Focus();
		}

		private void button_Click(object sender, RoutedEventArgs e)
		{
			// Closes the dialog; ShowDialog then returns true.
			DialogResult = true;
		}
	}
}
