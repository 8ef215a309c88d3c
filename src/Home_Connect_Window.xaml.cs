/*
 * Discovers devices on the local networks and lets the user pick one to connect to. A button click
 * reads the first gateway of each Ethernet or Wi-Fi adapter on a worker task. Back on the UI
 * thread, each gateway is cut to its first three octets, hosts 0 to 254 in each such subnet are
 * pinged, and a one-second timer starts. When every pinger has finished, that timer opens a TCP
 * attempt to port 5000 on each replying host and hands over to a second timer. That timer waits
 * until every attempt has a result, lists the hosts that accepted with their MAC addresses, and
 * closes the sockets. Picking a listed address fills the address fields, and double-clicking one
 * connects through netCilent with the typed port.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Windows.Threading;

using static CommLibrary.NetCilent;

using System.Windows.Input;

namespace LineArray
{
    public partial class Home_Connect_Window : Window
    {

        /// <summary>
        /// The two one-second timers run the scan stages in turn: Check_IP_Time polls the pingers,
        /// then Check_IP_TCP_Connect_Timer polls the TCP probes, and each stops itself once its
        /// stage is done.
        /// </summary>
        DispatcherTimer Check_IP_Time;
        DispatcherTimer Check_IP_TCP_Connect_Timer;

        /// <summary>
        /// Probes for the current scan; after results are listed, and at the start of each new
        /// scan, each one is closed and the list is emptied.
        /// </summary>
        public List<TCP_Comm_Client> TCP_Comm_Clients = new List<TCP_Comm_Client>();

        /// <summary>
        /// Hosts that accepted a TCP connection on port 5000, as address strings; filled by the
        /// connect timer once every probe has a result.
        /// </summary>
        public List<String> Second_List_IP = new List<string>();
        public int Second_Connect_Num = 0;
        public Boolean Tcp_Connect_Success = false;

        /// <summary>
        /// Every address that answered a ping, gathered from all pingers once they have all
        /// finished.
        /// </summary>
        public List<String> First_List_IP = new List<string>();
        /// <summary>
        /// One pinger per distinct subnet prefix of the current scan.
        /// </summary>
        List<Check_Net_Ping> check_Net_Pings = new List<Check_Net_Ping>();
        public Home_Connect_Window()
        {
            InitializeComponent();

            Check_IP_Time = new DispatcherTimer();
            Check_IP_Time.Interval = new TimeSpan(0, 0, 1);
            Check_IP_Time.Tick += Check_IP_Time_Event;

            Check_IP_TCP_Connect_Timer = new DispatcherTimer();
            Check_IP_TCP_Connect_Timer.Interval = new TimeSpan(0, 0, 1);
            Check_IP_TCP_Connect_Timer.Tick += Check_IP_TCP_Connect_Timer_Event;
        }

        /// <summary>
        /// Waits until every pinger reports IS_Over, then merges their replies in list order,
        /// creates one probe per replying address and hands off to the connect timer. With no
        /// pingers, for example when no adapter has a gateway, allOver stays true on the first
        /// tick, so the scan moves on with empty lists and the connect timer ends it at once.
        /// </summary>
        private void Check_IP_Time_Event(object sender, EventArgs e)
        {
            Boolean allOver=true;
            foreach (Check_Net_Ping check_net_ping in check_Net_Pings)
            {
                if (!check_net_ping.IS_Over)
                {
                    allOver = false;
                }
            }
            if (allOver)
            {
                // Stopped before merging so a later tick cannot add the same replies a second
                // time.
                Check_IP_Time.Stop();
                foreach (Check_Net_Ping check_net_ping in check_Net_Pings)
                {
                    First_List_IP.InsertRange(First_List_IP.Count, check_net_ping.IP_List);
                }
                foreach (String string_ in First_List_IP)
                {
                    // The constructor starts connecting at once, so all probes run in parallel;
                    // port 5000 matches the " : 5000" suffix shown beside each MAC.
                    TCP_Comm_Client tccc = new TCP_Comm_Client(System.Net.IPAddress.Parse(string_), 5000);
                    TCP_Comm_Clients.Add(tccc);
                }
                Check_IP_TCP_Connect_Timer.Start();    
            }
        }
        /// <summary>
        /// Waits until no probe still has an empty Connect_Success. Each probe's own fallback
        /// writes "Can't Connnect" after Connect_Over_Time if nothing else has, so this stage ends
        /// about a second after the probes start, even when hosts never answer.
        /// </summary>
        private void Check_IP_TCP_Connect_Timer_Event(object sender, EventArgs e)
        {
            Boolean allOver = true;
            foreach (TCP_Comm_Client tccc in TCP_Comm_Clients)
            {
                if (tccc.Connect_Success == "")
                    allOver = false;
            }

            if (allOver)
            {
                // Stopped before processing so the same results are not listed again on the next
                // tick.
                Check_IP_TCP_Connect_Timer.Stop();
                foreach (TCP_Comm_Client tccc in TCP_Comm_Clients)
                {
                    // Only the exact "Connected Serve" text counts as success; the socket is
                    // closed either way because only the address is kept.
                    if (tccc.Connect_Success == "Connected Serve")
                    {
                        Second_List_IP.Add(tccc.TcpClient_IPAddress.ToString());
                    }
                    tccc.TCP_Close();
                }
                foreach (String ss in Second_List_IP)
                {
                    // A non-null MAC shorter than five characters drops the host from the list,
                    // while a null MAC still lists it with "a" in the MAC column.
                    string mac = FinalConst.getMacByIp(ss);
                    if (mac != null)
                    {
                        if (mac.Length >= 5)
                            AddNewList(ss, mac);
                    }
                    else
                    {
                        AddNewList(ss, "a");
                    }
                }

                // With the probes cleared here, a later scan has no old sockets to close; the
                // progress bar stops spinning to show the scan is over.
                TCP_Comm_Clients.Clear();
                ProgressBar.IsIndeterminate = false;
            }
        }

        /// <summary>
        /// Closing only hides the window: the close is cancelled, so the lists and timers survive
        /// and the window can be shown again.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            e.Cancel = true;
        } 

        /// <summary>
        /// Starts a new scan. It closes and drops the previous probes, stops both timers and
        /// empties every list before any new stage starts, so ticks from the last scan cannot mix
        /// with this one.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
           ProgressBar.IsIndeterminate = true;

           ip_list.Items.Clear();
           mac_list.Items.Clear();

           foreach (TCP_Comm_Client tccc in TCP_Comm_Clients)
           {
               tccc.TCP_Close();
           }

           TCP_Comm_Clients.Clear();
           check_Net_Pings.Clear();


           Check_IP_TCP_Connect_Timer.Stop();
           Check_IP_Time.Stop();

           First_List_IP.Clear();
           check_Net_Pings.Clear();
           Second_List_IP.Clear();

           // Filled by the worker task and read only by the continuation, which runs after the
           // task has completed.
           List<String> NET_Card_IP_List = new List<String>();

           Task.Factory.StartNew(() =>
           {
               NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
               foreach (var networkInterface in allNetworkInterfaces)
               {
                   // Only Wi-Fi and Ethernet adapters are scanned; an adapter with no gateway
                   // throws on the [0] index and is skipped by the empty catch.
                   if(networkInterface.NetworkInterfaceType==NetworkInterfaceType.Wireless80211 || networkInterface.NetworkInterfaceType==NetworkInterfaceType.Ethernet)
                   {
                       IPInterfaceProperties iPInterfaceProperties = networkInterface.GetIPProperties();
                       try
                       {
                                   NET_Card_IP_List.Add(iPInterfaceProperties.GatewayAddresses[0].Address.ToString());
                       }
                       catch (Exception ex)
                       {
                          
                       }
                      
                   }
               }
           }).ContinueWith(_ =>
           {
               int IP_point = 0;
               for (int i = 0; i < NET_Card_IP_List.Count; i++)
               {
                   for (int j = 0; j < NET_Card_IP_List[i].Length; j++)
                   {
                       if (NET_Card_IP_List[i][j] == '.')
                           IP_point++;
                       if (IP_point == 3)
                       {
                           NET_Card_IP_List[i] = NET_Card_IP_List[i].Substring(0, j + 1);
                           IP_point = 0;
                       }
                   }
               }

               //remove the same item

               for (int i = 0; i < NET_Card_IP_List.Count; i++)
               {
                   string compre_item = NET_Card_IP_List[i];
                   for (int j = i + 1; j < NET_Card_IP_List.Count; j++)
                   {
                       if (compre_item == NET_Card_IP_List[j])
                       {
                           NET_Card_IP_List.RemoveAt(j);
                           // Stepping j back makes the entry that moved into slot j get compared
                           // too, instead of being skipped.
                           j--;
                       }
                   }
               }

               // Runs on the UI thread because the continuation uses its synchronization context,
               // so the pingers and the timer are started from the thread that owns the timer.
               for (int i = 0; i < NET_Card_IP_List.Count; i++)
               {
                   Check_Net_Ping check_net_ping = new Check_Net_Ping();
                   check_Net_Pings.Add(check_net_ping);
                   check_net_ping.EnumCompers(NET_Card_IP_List[i]);
               }

               Check_IP_Time.Start();

           }, TaskScheduler.FromCurrentSynchronizationContext());

        }


        /// <summary>
        /// Pings one address prefix: EnumCompers sends 255 asynchronous pings with a two-second
        /// timeout, and PingOver records each successful reply and counts completions. IS_Over
        /// becomes true once 255 completions, successful or not, have been counted, and this is the
        /// flag the window's first timer polls.
        /// </summary>
        public class Check_Net_Ping
        {
            public List<String> IP_List = new List<String>();
            public int count = 0;
            public Boolean IS_Over = false;
            public void EnumCompers(String NET_IP)
            {
                try
                {
                    for (int i = 0; i < 255; i++)
                    {
                        Ping ping = new Ping();
                        ping.PingCompleted += PingOver;
                        string IP = NET_IP + i.ToString();
                        ping.SendAsync(IP, 2000, null);
                    }
                }
                catch
                {
                }
            }
            private void PingOver(object sender, PingCompletedEventArgs e)
            {
                ((Ping)sender).Dispose();
                if (e.Reply != null && e.Reply.Status == IPStatus.Success)
                {
                    IP_List.Add(e.Reply.Address.ToString());
                }
                // Timeouts and errors still count toward the 255 but add no address.
                count++;
                if (count >= 255)
                {
                    IS_Over = true;
                }

            }
        }

        /// <summary>
        /// Adds an address and its MAC to the two parallel lists at the same index, ignoring
        /// strings under five characters and addresses already listed. The newly added address is
        /// also split into the four address fields, so after a scan they hold the last host added.
        /// </summary>
        private void AddNewList(String ipX, string mac)
        {
            lock(ip_list)
            {
                if (ipX.Length < 5)
                    return;
                for (int i = 0; i < ip_list.Items.Count; i++)
                    if (ipX == ip_list.Items[i].ToString()) return;
                ip_list.Items.Add(ipX);
                mac_list.Items.Add(mac+" : 5000");
                String[] strip = ip_list.Items[ip_list.Items.Count - 1].ToString().Split('.');
                if (strip.Length < 4)
                    return;
                ip.FirstByte = strip[0];
                ip.SecondByte = strip[1];
                ip.ThirdByte = strip[2];
                ip.FourthByte = strip[3];
                
          }
        }
        /// <summary>
        /// Makes one TCP connection attempt and reports the outcome as text in Connect_Success:
        /// empty while pending, "Connected Serve" on success, and "Can't Connnect" on failure or
        /// after Connect_Over_Time milliseconds. On success it starts a receive loop that raises
        /// Rec_Data_Handle with each chunk received.
        /// </summary>
        public class TCP_Comm_Client
        {
            public delegate void Handle(byte[] Rec_Data);

            private Socket TcpClient;
            public IPAddress TcpClient_IPAddress;
            private int Port;
            EndPoint End_Point;
            private int Re_Connect_Count;
            private byte[] Rec_Buffer = new byte[1024];

            /// <summary>
            /// A failed connect is retried while Re_Connect_Times exceeds Re_Connect_Count; since
            /// Re_Connect_Times starts at 0, a failure is by default not retried.
            /// </summary>
            public int Re_Connect_Times=0;
            public string Connect_Success="";

            /// <summary>
            /// Milliseconds the constructor's fallback task sleeps before marking a still-pending
            /// attempt as failed.
            /// </summary>
            public int Connect_Over_Time = 1000;

            public TCP_Comm_Client(System.Net.IPAddress TcpClient_IP_Address, int PORT)
            {
                if (TcpClient != null) TcpClient.Close();
                TcpClient_IPAddress = TcpClient_IP_Address;
                Port = PORT;
                TcpClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
             
             
               
                End_Point = new System.Net.IPEndPoint(TcpClient_IP_Address, PORT);
                TcpClient.BeginConnect(End_Point, new AsyncCallback(Get_ServerSocket), null);
                Re_Connect_Count = 0;
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(Connect_Over_Time);
                    // CompareExchange writes the failure text only if Connect_Success is still
                    // empty, so a result already set by the connect callback is kept.
                    Interlocked.CompareExchange(ref Connect_Success, "Can't Connnect", "");
                });
            }

            /// <summary>
            /// Replaces the socket with a fresh one and starts another connect to the same address
            /// and port.
            /// </summary>
            private void RE_Connect()
            {
                if (TcpClient != null) TcpClient.Close();
                TcpClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                End_Point = new System.Net.IPEndPoint(TcpClient_IPAddress, Port);
                TcpClient.BeginConnect(End_Point, new AsyncCallback(Get_ServerSocket), TcpClient);     
            }

            public void Send(Byte[] Send_Data)
            {
                if (TcpClient != null) TcpClient.SendTo(Send_Data, End_Point);
            }

            public void Begin_Receive()
            {
                if (TcpClient != null)
                {
                    TcpClient.BeginReceive(Rec_Buffer, 0, Rec_Buffer.Length, SocketFlags.None, new AsyncCallback(Rec_Data_Callback), TcpClient);
                }
            }

            public event Handle Rec_Data_Handle;

            /// <summary>
            /// Copies only the received bytes out of the shared 1024-byte buffer before the event,
            /// then starts the next receive. A zero-byte receive (the server closed) or an exception,
            /// for example after TCP_Close, ends the loop.
            /// </summary>
            private void Rec_Data_Callback(IAsyncResult Result)
            {
                try
                {
                    int Rec_Data_Long = TcpClient.EndReceive(Result);
                    if (Rec_Data_Long == 0) return;
                    Byte[] Rec_Data = new byte[Rec_Data_Long];
                    Array.Copy(Rec_Buffer, 0, Rec_Data, 0, Rec_Data_Long);
                    if (Rec_Data_Handle != null) Rec_Data_Handle(Rec_Data);
                    TcpClient.BeginReceive(Rec_Buffer, 0, Rec_Buffer.Length, SocketFlags.None, new AsyncCallback(Rec_Data_Callback), TcpClient);                 
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Server Disconnected");
                }
            }

            /// <summary>
            /// Connect callback, where the socket's Connected state decides the outcome. On failure
            /// it either retries or records "Can't Connnect". On success it completes the connect,
            /// records "Connected Serve" and starts the receive loop.
            /// </summary>
            private void Get_ServerSocket(IAsyncResult Result)
            {
                if (!TcpClient.Connected)
                {
                    if (Re_Connect_Times > Re_Connect_Count)
                    {
                        Console.WriteLine("Connect Unsuccess , Reconnect");
                        RE_Connect();
                        Re_Connect_Count++;
                    }
                    else
                    {
                        Console.WriteLine("Can't Connnect");
                        Connect_Success = "Can't Connnect";
                    } 
                }
                else
                {
                    TcpClient.EndConnect(Result);
                    Console.WriteLine("Connected Serve");
                    Connect_Success = "Connected Serve";
                    Begin_Receive();
                    
                }
            }

            /// <summary>
            /// Closing the socket makes any pending receive end in its callback's catch.
            /// </summary>
            public void TCP_Close()
            {
                TcpClient.Close();
            }
        }

        public string get_ip_fromtext()
        {
            return ip.FirstByte + "." + ip.SecondByte + "." + ip.ThirdByte + "." + ip.FourthByte;
        }

        /// <summary>
        /// True only when all four fields are non-empty; their content is not checked beyond that.
        /// </summary>
        public bool check_ip()
        {
            if (ip.FirstByte == "" || ip.SecondByte == "" || ip.ThirdByte == "" || ip.FourthByte == "")
                return false;
            else
                return true;
        }

        /// <summary>
        /// Connects to the typed address with the typed port, and records it in FinalConst.IP only
        /// if both Convert.ToInt32 and connect succeed. Any exception shows its message, and once
        /// the empty-field check passes, the window closes (hides) in every case.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (!check_ip())
            {
                MessageBox.Show("IP不能为空");
                return;
            }
            try
            {
                netCilent.connectPort = Convert.ToInt32(port.Text);
                netCilent.connect(get_ip_fromtext());
                FinalConst.IP = get_ip_fromtext();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.Close();
            }
        }
       
        /// <summary>
        /// Copies the selected address into the four fields; entries with fewer than four
        /// dot-separated parts are ignored.
        /// </summary>
        private void ip_list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ip_list.SelectedIndex >= 0)
            {
                String[] strip = ip_list.Items[ip_list.SelectedIndex].ToString().Split('.');
                if (strip.Length < 4)
                    return;
                ip.FirstByte = strip[0];
                ip.SecondByte = strip[1];
                ip.ThirdByte = strip[2];
                ip.FourthByte = strip[3];
            }
        }

        /// <summary>
        /// Strips every character that is not a digit, a control character or the first dot, then
        /// puts the caret back at its old place or at the end of the shorter text. For example,
        /// "50x0" with the caret at 4 becomes "500" with the caret at 3.
        /// </summary>
        private void port_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox oTxt = sender as TextBox;//获取输入端口
            int iPos = oTxt.SelectionStart;//选择光标位置
            int sLen = oTxt.SelectionLength;//选择选中的文本长度
            string sReturn = string.Empty;
            int iPoint = 0;//点的个数限制
            string sOrigin = oTxt.Text;//当前文本框的输入值
            for (int i = 0; i < sOrigin.Length; i++)
            {
                char sChar = sOrigin[i];
                if ((char.IsDigit(sChar) || char.IsControl(sChar)) || (sChar == '.' && iPoint == 0))
                {
                    sReturn += sChar;
                    if (sChar == '.') iPoint++;
                }
            }
            oTxt.Text = sReturn;
            //设置光标
            oTxt.SelectionStart = iPos <= oTxt.Text.Length ? iPos : oTxt.Text.Length;
        }

        /// <summary>
        /// Connects straight to the clicked entry and records it in FinalConst.IP. With nothing
        /// selected, the indexer throws inside the try and its message is shown.
        /// </summary>
        private void IP_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                netCilent.connectPort = Convert.ToInt32(port.Text);
                netCilent.connect(ip_list.Items[ip_list.SelectedIndex].ToString());
                FinalConst.IP = ip_list.Items[ip_list.SelectedIndex].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.Close();
            }
        }
    }
}
