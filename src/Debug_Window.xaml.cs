using System.Windows;

namespace LineArray {
    /// <summary>
    ///     Debug_Window의 상호 작용 논리
    /// </summary>
    public partial class Debug_Window : Window {
        public Debug_Window() {
            // Builds the XAML controls; textBox, button and textBox1 stay null until this runs.
            InitializeComponent();
        }
    }
}
