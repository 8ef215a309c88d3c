/*
 * Shows one cabinet as a row inside a Home_Line, reading and writing that cabinet's shared
 * FinalConst.mechine_cg entry through the cg property. Each handler sends a command through
 * Tool_XCoreData, XCoreData or Factory_XCoreData and then stores the new value in cg. Adding and
 * removing cabinets goes through the owner line's setMechineNum, which rebuilds every row. Rename
 * and firmware update call select first, so FinalConst names this cabinet as the current one.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LineArray.Factory;
using LineArray.Tool;

namespace LineArray
{
    /// <summary>
    /// Home_Mechine2.xaml 的交互逻辑
    /// </summary>
    public partial class Home_Mechine2 : UserControl
    {
        /// <summary>
        /// Owning line: its Lay picks the row of mechine_cg, and its setMechineNum rebuilds the
        /// rows.
        /// </summary>
        Home_Line line;
        /// <summary>
        /// Zero-based cabinet index within the line, shown to the user as Mechine + 1.
        /// </summary>
        int Mechine;

        public Home_Mechine2()
        {
            InitializeComponent();
        }

        public Home_Mechine2(Home_Line line, int mechine) : this()
        {
            this.line = line;
            Mechine = mechine;
            // One item per GroupColor entry, so an item's index equals its group number while the
            // label counts from 1.
            for (int i = 0; i < FinalConst.GroupColor.Length; i++)
            {
                comboBox.Items.Add(new ComboBoxItem { Content = i + 1, Background = FinalConst.GroupColor[i] });
            }
            showMechine();
        }

        /// <summary>
        /// Read fresh on every access, so assignments through cg change the shared
        /// FinalConst.mechine_cg entry.
        /// </summary>
        Mechine_Cg cg
        {
            get { return FinalConst.mechine_cg[line.Lay, Mechine]; }
        }

        public void showMechine()
        {
            mechine_Id.Content = Mechine + 1;
            mechine_name.Content = FinalConst.StringRemoveLine(cg.name);
            mechine_versionID.Content = FinalConst.StringRemoveLine(cg.version);
            // When the index changes, this raises comboBox_SelectionChanged, which writes the same
            // group back and colors the box.
            comboBox.SelectedIndex = cg.group;
            // A mute byte of 0 is the switch on, as iRead_miface_line_mute reads it.
            mute_mechine_btn.IsChecked = cg.mute == 0;
            // Lime for a true status, gray otherwise.
            statusled.Background = cg.status ? FinalConst.limegLight : FinalConst.grayLight;
        }

        /// <summary>
        /// Makes this cabinet the current one.
        /// </summary>
        void select()
        {
            FinalConst.Lay = (byte)line.Lay;
            FinalConst.MechinID = (byte)Mechine;
            FinalConst.FactortMechinID = (byte)Mechine;
            FinalConst.GroupValue = cg.group;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The preview event tunnels down before child controls handle the click, so clicking
            // any button in the row first makes this cabinet current.
            base.OnPreviewMouseLeftButtonDown(e);
            select();
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection gives -1, which would index GroupColor out of range and cast to
            // byte 255.
            if (comboBox.SelectedIndex < 0)
                return;
            cg.group = (byte)comboBox.SelectedIndex;
            comboBox.Background = FinalConst.GroupColor[cg.group];
        }

        private void Mute_mechine_btn_Click(object sender, RoutedEventArgs e)
        {
            // Checked maps to 0 and unchecked to 1, matching the line-level mute switch.
            int mute = mute_mechine_btn.IsChecked == true ? 0 : 1;
            Tool_XCoreData.sendCMD_Mechine_Mute(mute, cg.group, line.Lay, Mechine);
            cg.mute = mute;
        }

        private void rename_Click(object sender, RoutedEventArgs e)
        {
            Home_Rename_Window window = new Home_Rename_Window { Owner = Window.GetWindow(this) };
            // Cancel or close leaves the name unchanged.
            if (window.ShowDialog() != true)
                return;
            select();
            // A name holds at most LEN_DeviceName bytes, so it fits its slot in the layout file.
            string name = window.textBox.Text;
            // Trims one character at a time from the end; e.g. with a limit of 16 and two-byte
            // characters, 10 characters (20 bytes) become 8 (16 bytes).
            while (Encoding.Default.GetByteCount(name) > FinalConst.LEN_DeviceName)
                name = name.Substring(0, name.Length - 1);
            Tool_XCoreData.sendCMD_Rename(Encoding.Default.GetBytes(name));
            cg.name = name;
            showMechine();
        }

        private void adddevice_Click(object sender, RoutedEventArgs e)
        {
            // setMechineNum clamps to 0..MAX_MECHINE and rebuilds all rows, so this control is
            // replaced.
            line.setMechineNum(FinalConst.onlineMechineNum[line.Lay] + 1);
        }

        private void removedevice_Click(object sender, RoutedEventArgs e)
        {
            line.setMechineNum(FinalConst.onlineMechineNum[line.Lay] - 1);
        }

        private void removealldevice_Click(object sender, RoutedEventArgs e)
        {
            line.setMechineNum(0);
        }

        /// <summary>
        /// Sends this cabinet's group scene to every other cabinet of the line.
        /// </summary>
        private void copygroupsetting_Click(object sender, RoutedEventArgs e)
        {
            // Only cabinets below the online count are targeted; this cabinet's own index is
            // skipped.
            for (int j = 0; j < FinalConst.onlineMechineNum[line.Lay]; j++)
            {
                if (j != Mechine)
                    XCoreData.sendCMD_User_Presets(line.Lay, line.Lay, cg.group, j);
            }
        }

        /// <summary>
        /// Behind the factory password: sends this cabinet's factory scene to every other cabinet
        /// of the line.
        /// </summary>
        private void copyfactorysetting_Click(object sender, RoutedEventArgs e)
        {
            // Proceeds only when the password dialog returns true.
            if (new Factory_Password { Owner = Window.GetWindow(this) }.ShowDialog() != true)
                return;
            for (int j = 0; j < FinalConst.onlineMechineNum[line.Lay]; j++)
            {
                if (j != Mechine)
                    Factory_XCoreData.sendCMD_FACTORY_PRESETS_WITH_MECHINE_AND_LAY(line.Lay, Mechine, cg.group, line.Lay, j);
            }
        }

        private void firewareupdate_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the hosting window to be a MainWindow.
            select();
            ((MainWindow)Window.GetWindow(this)).showFirmwareWindow();
        }
    }
}
