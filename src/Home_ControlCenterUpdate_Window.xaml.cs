/*
 * Drives a firmware update of a CL-4 device over the client connection. Browsing loads a .bin file
 * into blocks in ReadData. Program starts the update either by resetting the device or, in bad-ROM
 * mode, by sending ready-to-program every 500 ms. Replies reach convertData, which switches that
 * timer on or off and, on each DO_PROGRAM request, sends the requested block and advances the
 * progress bar. After the last block it waits for the restart and has the main window update its
 * module. Closing sends update-stop, restarts the main window's acknowledgement timers when
 * connected, and only hides the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using System.IO;
using System.Windows.Controls;
using System.Timers;
using static CommLibrary.NetCilent;

using LineArray.Tool;
using System.Diagnostics;

namespace LineArray
{
    /// <summary>
    /// Home_ControlCenterUpdate_Window.xaml 的交互逻辑
    /// </summary>
    public partial class Home_ControlCenterUpdate_Window : Window
    {
        /// <summary>
        /// Elapsed runs on a thread-pool thread every 500 ms while enabled; it starts disabled and
        /// is enabled by Program in bad-ROM mode or by a RESET reply.
        /// </summary>
        System.Timers.Timer ntimer;

        public Home_ControlCenterUpdate_Window()
        {
            InitializeComponent();
             ntimer = new System.Timers.Timer(500);
             ntimer.AutoReset = true;
             ntimer.Enabled = false;
             ntimer.Elapsed += new System.Timers.ElapsedEventHandler(ntimer_Elapsed);

        }

        /// <summary>
        /// Must be set by the owner before an update reaches its last block or the window closes,
        /// since both use it.
        /// </summary>
        MainWindow parentwindow;
        public MainWindow parentWindow_
        {
            set
            {
                parentwindow = value;
            }
            get
            {
                return parentwindow;
            }
        }
        /// <summary>
        /// Repeats the ready-to-program command with the block count until a READY reply disables
        /// the timer.
        /// </summary>
        void ntimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Tool_XCoreData.sendCMD_ReadyToProgram_CL4(len);
        }

        
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);

        /// <summary>
        /// ReadData holds one firmware block per device request, and len is the block count.
        /// onlineUpdate gates both Program and DO_PROGRAM handling.
        /// </summary>
        byte[][] ReadData;
        Int32 len;
        bool onlineUpdate = false;

        /// <summary>
        /// Resets progress, then UploadFile's out parameters replace ReadData, len and
        /// onlineUpdate, and the text it returns is written to the log.
        /// </summary>
        private void brower_click(object sender, RoutedEventArgs e)
        {

            progress.Value = 0;
            Update update = new Update();
            onlineUpdate = false;
            setLog(update.UploadFile("*.bin|*.bin",out ReadData,out len,out onlineUpdate));
        }

        void setLog(string log)
        {
                ProLog.Items.Add(log);
        }
        /// <summary>
        /// Needs both a loaded file and a connected client; the Bad box chooses the repeating ready
        /// command over a single reset command.
        /// </summary>
        private void Program_Click(object sender, RoutedEventArgs e)
        {
          
            if (onlineUpdate)
            {
                if (XCoreData.gCilent().isConnected())
                {
                    if (Bad.IsChecked == true)
                    {
                        System.Diagnostics.Debug.WriteLine(" ntimer.Start();");
                        setLog("Bad Rom Program...");
                        ntimer.Start();
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine("sendCMD_GoToReset();");
                        Tool_XCoreData.sendCMD_GoToReset_CL4();
                        setLog("Normal Program,Reset.........");
                    }
                }
                else
                {
                    MessageBox.Show("Please connect the device firstly");
                }
            }
            else
            {
                MessageBox.Show("please Input file");
            }
        }

        /// <summary>
        /// Handles one received command code, with Package holding the raw packet that carried it.
        /// </summary>
        public void convertData(List<byte> Package,int CMD)
        {
            switch(CMD)
            {
                case FinalConst.CMD_CL4_TOOL_UPDATE_RESET:
                    System.Diagnostics.Debug.WriteLine("FinalConst.CMD_CL4_TOOL_UPDATE_RESET");
                    ntimer.Enabled = true;
                    break;
                case FinalConst.CMD_CL4_TOOL_UPDATE_READY:
                    System.Diagnostics.Debug.WriteLine("FinalConst.CMD_CL4_TOOL_UPDATE_READY:");
                    ntimer.Enabled = false;
                    break;
                case  FinalConst.CMD_CL4_TOOL_UPDATE_STOP:
                    System.Diagnostics.Debug.WriteLine("FinalConst.CMD_CL4_TOOL_UPDATE_STOP:");
                    Tool_XCoreData.sendCMD_UpdateStop_CL4();
                    break;
                case FinalConst.CMD_CL4_TOOL_DO_PROGRAM:
                   
                    if (onlineUpdate == false) break;
                    System.Diagnostics.Debug.WriteLine("FinalConst.CMD_CL4_TOOL_DO_PROGRAM:");
             
                    // Byte 11 of the packet is the index of the block the device asks for; for
                    // example, with 10 blocks, index 4 shows (4 + 1) / 10 = 50% progress.
                    int index = Package[11];
                    dtInvoke(() =>
                        {
                            progress.Value = ((index + 1) / (double)ReadData.Length) * 100;
                    });

                    // An index at or past len sends nothing, and the 100 ms pause after each block
                    // sent runs on the calling thread.
                    if (index < len)
                    {
                        Tool_XCoreData.sendCMD_UpdateFirmware_CL4(ReadData[index], index);
                        System.Threading.Thread.Sleep(100);
                 
                    }
                    // The request for the last block triggers a 20-second wait dialog for the
                    // restart; ShowDialog blocks inside the dispatched call, so the log entry and
                    // the module update come only after it closes.
                    if ((index + 1) == len)
                    {
                       
                        dtInvoke(() =>
                        {
                            Home_Loadwait waiting = new Home_Loadwait();
                            waiting.maxSec = 20;
                            waiting.longMessage = "The CL-4 is being restarted...";
                            waiting.Left = Width/2;
                            waiting.Top = Top/2;
                            waiting.ShowDialog();
                            setLog("Disconnect...");
                            parentWindow_.updateModule();
                        });
                    }
                    break;
                case FinalConst.CMD_CL4_TOOL_FINISH_PROGRAM:
                    System.Diagnostics.Debug.WriteLine("CMD_CL4_TOOL_FINISH_PROGRAM");
                    dtInvoke(() =>
                        {
                            setLog("has finished to update firmware successfully");
                        });
                    break;
                case FinalConst.CMD_CL4_TOOL_ENTER_BOOT:
                    break;
                    case FinalConst.CMD_CL4_TOOL_UNKNOWED:

                    break;
            }
          
         
        }
        public delegate void updateDo();// 更新界面的委托
        /// <summary>
        /// Queues fdo on the window's dispatcher without waiting, so callers on other threads can
        /// update controls; the work runs later, in order with other queued items.
        /// </summary>
        public void dtInvoke(updateDo fdo)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                fdo();
            }));
        }


        /// <summary>
        /// Sends update-stop, resumes the main window's ack timers only if still connected, and
        /// disables further block handling and the ready timer. It then hides instead of closing so
        /// the window can be shown again.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Tool_XCoreData.sendCMD_UpdateStop_CL4();
            if (XCoreData.gCilent().isConnected())
            {
                parentWindow_.ack_timer.Start();
                parentWindow_.online_ack_timer.Start();
            }
            onlineUpdate = false;
            ntimer.Stop();
            Tool_XCoreData.sendCMD_UpdateStop_CL4();
            Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Clears onlineUpdate when the window loads, so Program refuses to start until a file has
        /// been browsed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            onlineUpdate = false;
        }
    }
}
