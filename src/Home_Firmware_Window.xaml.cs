/*
 * Loads a .LMCU firmware file as an array of chunks and sends it to the connected machine, one
 * chunk each time the machine asks for it. A file is loaded through the browse button or the combo
 * box, which fills ReadData, len and onlineUpdate. Program_Click then either starts ntimer, which
 * repeats the ready-to-program command every 500 ms, or sends a reset. convertData handles the
 * machine's replies: READY stops the timer, RESET starts it, and each DO_PROGRAM names the next
 * chunk index to send. The progress bar and the wait dialog are updated on the UI thread through
 * dtInvoke. Closing the window sends a stop and only hides it.
 */
using LineArray.Tool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LineArray
{
    /// <summary>
    /// Home_Firmware_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Home_Firmware_Window : Window
    {

        /// <summary>
        /// Set only by a file load; Program_Click and the DO_PROGRAM case refuse to act while it is
        /// false.
        /// </summary>
        private bool onlineUpdate = false;
        private bool updating = false;

        /// <summary>
        /// Folder searched for the file named by the combo box selection.
        /// </summary>
        public string P_Path = "";

        System.Timers.Timer ntimer;
        /// <summary>
        /// ReadData holds the firmware split into chunks indexed by the machine's requests; len is
        /// the chunk count sent in the ready command and used to find the last chunk.
        /// </summary>
        byte[][] ReadData;
        int len;
        private MainWindow parentwindow;

        public Home_Firmware_Window()
        {

              InitializeComponent();

  
            // Created stopped; it is started by Program_Click or a RESET reply and stopped by a
            // READY reply or by closing the window.
            ntimer = new System.Timers.Timer(500);
            ntimer.AutoReset = true;
            ntimer.Enabled = false;
            ntimer.Elapsed += Ntimer_Elapsed;
        }

        private void Ntimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread every 500 ms and keeps announcing the chunk count until
            // the machine answers READY.
            Tool.Tool_XCoreData.sendCMD_ReadyToProgram_Mechine(len);

        }

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll")]

        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);


        [System.Runtime.InteropServices.DllImport("User32.dll")]

        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);


        private void brower_click(object sender, RoutedEventArgs e)
        {
            this.progress.Value = 0;
            Update update = new Update();
            onlineUpdate = false;
            // Clears the flag first, then lets UploadFile fill the chunk array, count and flag
            // from the chosen file; the text it returns goes into the log list.
            setLog(update.UploadFile("*.LMCU|*.LMCU", out ReadData, out len, out onlineUpdate));
        }

        private void setLog(String log)
        {
            this.ProLog.Items.Add(log);
        }

        /// <summary>
        /// 获取设置父窗体
        /// </summary>
        public MainWindow parentWindow_
        {
            get { return this.parentwindow; }
            set { this.parentwindow = value; }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Tool.Tool_XCoreData.sendCMD_UpdateStop_Mechine();
            if (XCoreData.gCilent().isConnected())
            {

                // Resumes the parent window's acknowledgement timers only while the client is
                // still connected.
                parentWindow_.ack_timer.Start();
                parentWindow_.online_ack_timer.Start();
            }
            onlineUpdate = false;
            Tool.Tool_XCoreData.sendCMD_UpdateStop_Mechine();
            ntimer.Stop();
            // Cancelling the close and hiding keeps this instance alive, so the same window can be
            // shown again with its log and loaded file.
            this.Hide();
            e.Cancel = true;//点击退出按钮
        }


        //重新下载程序
        private void Program_Click(object sender, RoutedEventArgs e)
        {
            // onlineUpdate becomes true only through the out parameter of a file load.
            if (onlineUpdate)
            {
                if (XCoreData.gCilent().isConnected())
            {
                    updating = true;
                    
                    // The ROM model of the selected machine picks the path: model 1 starts the
                    // polling timer at once, while any other value sends a reset and waits for the
                    // machine's RESET reply to start it.
                    if (FinalConst.mechine_cg[FinalConst.Lay,FinalConst.MechinID].RomModel == 1)
                    {
                        Debug.WriteLine(" ntimer.Start();");
                    setLog("Bad Rom Program...");
                    ntimer.Start();
                }else
                {

                    Debug.WriteLine("sendCMD_GoToReset();");
                    Tool.Tool_XCoreData.sendCMD_GoToReset_Mechine();
                    setLog("Normal Program,Reset.........");
                }
            }else
            {
                    MessageBox.Show("Please connect the device firstly");//请先连接设备
            }
        }else
        {
                MessageBox.Show("please Input file");//请先输入文件
        }
    }
    public delegate void updateDo();

    public void dtInvoke(updateDo fdo)
    {
        // BeginInvoke queues fdo on the window's dispatcher and returns at once, so UI changes
        // from convertData run later on the UI thread.
        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
        {
            fdo();
        }));
    }


        public void convertData(List<byte> Package, int CMD)
        {

            // CMD selects the reply to handle; commands not listed fall through and are ignored.
            switch (CMD)
            {

                case FinalConst.CMD_MECHINE_TOOL_UPDATE_READY:
                    {
                        Debug.WriteLine("FinalConst.CMD_TOOL_UPDATE_READY:");
                        ntimer.Enabled = false;
                        break;
                    }
                case FinalConst.CMD_MECHINE_TOOL_UPDATE_RESET:

                    {
                        Debug.WriteLine("FinalConst.CMD_TOOL_UPDATE_RESET:");
                        ntimer.Enabled = true;
                        break;
                    }


                case FinalConst.CMD_MECHINE_TOOL_UPDATE_STOP:
                    {
                        Debug.WriteLine("FinalConst.CMD_TOOL_UPDATE_STOP:");
                        // A STOP from the machine is answered with a stop command.
                        Tool.Tool_XCoreData.sendCMD_UpdateStop_Mechine();

                        break;
                    }

                case FinalConst.CMD_MECHINE_TOOL_DO_PROGRAM:
                    {
                        if (!onlineUpdate) return;
                        Debug.WriteLine("FinalConst.CMD_TOOL_DO_PROGRAM:");
                        // Byte 11 of the package is the chunk index the machine asks for, so at
                        // most 256 chunks can be addressed.
                        int xindex = Package[11];
                        dtInvoke(() =>
                        {
                            // For example, with 10 chunks a request for index 4 shows 50 percent.
                            this.progress.Value = ((xindex + 1) / (double)ReadData.Length) * 100;
                        });


                        if (xindex < len)
                        {
                            Tool.Tool_XCoreData.sendCMD_UpdateFirmware_Mechine(ReadData[xindex], xindex);
                            // Blocks the calling thread for 100 ms after each chunk before the
                            // next reply is handled.
                            System.Threading.Thread.Sleep(100);
                        }


                        // After the last chunk, for example index 9 of 10, a modal wait dialog is
                        // centred horizontally on this window; ShowDialog runs inside the
                        // dispatched action.
                        if ((xindex + 1) == len)
                        {
                            dtInvoke(() =>
                            {
                                Home_Loadwait window = new Home_Loadwait();
                                window.Left = this.Left + (this.Width - window.Width) / 2;
                                window.Top = this.Top / 2;
                                window.ShowDialog();


                            });

                        }
                        break;
                    }


                case FinalConst.CMD_MECHINE_TOOL_FINISH_PROGRAM:
                    {

                        Debug.WriteLine("CMD_TOOL_FINISH_PROGRAM");

                        dtInvoke(() =>
                        {
                            setLog("has finished to update firmware successfully");
                        });
                        
                        break;
                    }
                case FinalConst.CMD_MECHINE_TOOL_GETADDRS_RECALL:
                    {

                        dtInvoke(() =>
                        {
                            setLog("GETADDR-----------");
                        });
                        Debug.WriteLine("CMD_TOOL_GETADDRS_RECALL");
                        
                        // An address recall from the machine is answered with a GET_ADDR request.
                        CMDSender.sendCMD_GET_ADDR();

                        break;
                    }
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With nothing selected no file is loaded, so programming stays disabled.
            if (Firmware_Select_Cbx.SelectedIndex == -1)
            {
                onlineUpdate = false;
            }
        }

        private void Firmware_Select_Cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Firmware_Select_Cbx.SelectedIndex != -1)
            {
                this.progress.Value = 0;
                Update update = new Update();
                onlineUpdate = false;
                // Builds the path from P_Path, the selected value and the .LMCU extension, so a
                // value A1 gives P_Path\A1.LMCU, then loads that file the same way the browse
                // button does.
                setLog(update.UploadFile1(P_Path + "\\" + Firmware_Select_Cbx.SelectedValue+".LMCU", out ReadData, out len, out onlineUpdate));
            }
        }
    }
}
