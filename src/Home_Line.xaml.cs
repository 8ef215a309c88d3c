using System;
using System.Windows;
using System.Windows.Controls;
using LineArray.Tool;

namespace LineArray
{
    public partial class Home_Line : UserControl
    {
        /// <summary>
        /// The line this control shows, 0 to FinalConst.MAX_LAY - 1.
        /// </summary>
        public int Lay;

        public Home_Line()
        {
            // Named elements such as gridc and allmutebtn are null until this runs.
            InitializeComponent();
        }

        public Home_Line(int lay) : this()
        {
            Lay = lay;
            head.Text = "Line";
            LayLable.Content = lay + 1;
            showMechines();
        }

        /// <summary>
        /// One Home_Mechine2 row for each of the line's FinalConst.onlineMechineNum cabinets.
        /// </summary>
        public void showMechines()
        {
            gridc.Children.Clear();
            gridc.RowDefinitions.Clear();
            int count = Math.Min(FinalConst.onlineMechineNum[Lay], FinalConst.MAX_MECHINE);
            for (int j = 0; j < count; j++)
            {
                Home_Mechine2 mechine = new Home_Mechine2(this, j);
                gridc.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid.SetRow(mechine, j);
                gridc.Children.Add(mechine);
            }
        }

        /// <summary>
        /// Shows a cabinet's mechine_cg again, if the line shows that cabinet.
        /// </summary>
        public void showMechine(int Mechine)
        {
            if (Mechine >= 0 && Mechine < gridc.Children.Count)
                ((Home_Mechine2)gridc.Children[Mechine]).showMechine();
        }

        public void setMechineNum(int num)
        {
            FinalConst.onlineMechineNum[Lay] = FinalConst.LimitValueByBounds(num, 0, FinalConst.MAX_MECHINE);
            showMechines();
        }

        private void SVCM_Click(object sender, RoutedEventArgs e)
        {
            setMechineNum(Convert.ToInt32(((MenuItem)sender).Header));
        }

        /// <summary>
        /// The switch on is a mute byte of 0, as iRead_miface_line_mute reads it.
        /// </summary>
        private void allmutebtn_Click(object sender, RoutedEventArgs e)
        {
            bool mute = allmutebtn.IsChecked == true;
            FinalConst.Lay = (byte)Lay;
            Tool_XCoreData.sendCMD_MiFace_LineMute(mute ? 0 : 1);
            FinalConst.line_mute[Lay] = mute;
        }

        public void setLineMute(bool mute)
        {
            allmutebtn.IsChecked = mute;
            FinalConst.line_mute[Lay] = mute;
        }
    }
}
