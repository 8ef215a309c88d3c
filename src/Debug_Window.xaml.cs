using System;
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

        /// <summary>
        /// Sends the frame typed into textBox, in the dash-separated hex that CMDSender.writebug
        /// prints, e.g. "01-20-03-00-0D-...".
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e) {
            try {
                string[] hex = textBox.Text.Trim().Split('-');
                byte[] frame = new byte[hex.Length];
                for (int i = 0; i < hex.Length; i++) {
                    frame[i] = Convert.ToByte(hex[i].Trim(), 16);
                }
                XCoreData.gCilent().sendByte(frame);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
