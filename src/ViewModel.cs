/*
 * Holds small WPF helpers and a fixed-layout parameter buffer. My_Command and EventCommand let a
 * XAML event trigger run code held as delegates. Home_Loadwait shows a countdown bar and closes
 * itself after maxSec seconds. Load_preset_parameter packs line, machine and drawing settings into
 * one 3000-byte array at fixed offsets. BuilderFace writes settings in and PresetrFace reads them
 * back out, exchanging them with FinalConst.mechine_cg or with caller arrays; getDATA and setDATA
 * move the raw bytes.
 */
using System;
using System.Windows.Input;
using System.Timers;
using System.Windows.Interactivity;
using System.Windows;
using System.Windows.Controls;

namespace LineArray
{
    /// <summary>
    /// Wraps an Action as the command body and an optional Func&lt;bool&gt; as its enabled test.
    /// </summary>
    public class My_Command : ICommand     //一个简易的ICommand的实现
    {
        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested only if Func_Command is
        /// already set when they subscribe. Assign Func_Command before the command is bound, or WPF
        /// will not requery it.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (Func_Command != null)
                    CommandManager.RequerySuggested += value;
            }
            remove
            {
                if (Func_Command != null)
                    CommandManager.RequerySuggested -= value;
            }
        }
        /// <summary>
        /// With no predicate the command counts as always executable; otherwise the predicate's
        /// result decides.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return Func_Command == null || Func_Command();
        }
        public void Execute(object parameter)
        {
            // Does nothing when no action is assigned.
            Action_Command?.Invoke();
        }
        public Action Action_Command;
        public Func<bool> Func_Command;
    }
    /// <summary>
    /// When its trigger fires, Invoke receives the trigger's argument, such as the event args of an
    /// EventTrigger.
    /// </summary>
    public class EventCommand : TriggerAction<DependencyObject>     //用于串联ICommand与事件
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(EventCommand), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventCommand), new PropertyMetadata(null));

        protected override void Invoke(object parameter)
        {
            // A non-null CommandParameter replaces the trigger's argument; when it is null, the
            // trigger's argument is passed on.
            if (CommandParameter != null)
            {
                parameter = CommandParameter;
            }

            // Only a null command is skipped; CanExecute is not consulted before Execute.
            if (Command != null)
            {

                Command.Execute(parameter);
            }
        }
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }
    public partial class Home_Loadwait : Window     //用于等待窗口
    {
        public Timer timer;     //计时器
        /// <summary>
        /// Read only in Label_Loaded, so a change made after the label has loaded does not affect
        /// the running countdown.
        /// </summary>
        public int maxSec = 5;     //最大等待时间=5s
        public string longMessage = "The Mechine is being restarted...";      //消息
        /// <summary>
        /// Incremented on the timer's thread and reset inside the dispatcher callback.
        /// </summary>
        private int number;     //计数值
        /// <summary>
        /// Total tick count, maxSec * 20, because each tick is 50 ms; 5 s gives 100 ticks.
        /// </summary>
        private int maxNumber;      //计数终值
        public Home_Loadwait()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Timer.Elapsed runs on a pool thread, so only the counter changes here and every control
        /// update is marshalled to the dispatcher.
        /// </summary>
        private void updatelabel(object sender, System.Timers.ElapsedEventArgs e)
        {
            number++;
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                // Once the count reaches maxNumber, the bar is reset, the timer is released and
                // the window closes.
                if (number >= maxNumber)
                {
                    this.progress.Value = 0;
                    number = 0;
                    timer.Close();
                    this.Close();
                }
                // With maxSec 5, tick 40 gives 100 * 40 / 100 = 40 percent and a label of 5 - 40 /
                // 20 = 3s. Integer division makes the seconds drop once every 20 ticks.
                this.progress.Value = 100 * (number) / maxNumber;
                this.LabelTimer.Content = (maxSec - (number / 20)) + "s";
            }));
        }
        /// <summary>
        /// Starting the countdown when the label loads, not in the constructor, lets a caller set
        /// maxSec and longMessage after construction and before showing the window.
        /// </summary>
        private void Label_Loaded(object sender, RoutedEventArgs e)
        {
            maxNumber = maxSec * 20;
            this.message.Content = longMessage;
            timer = new System.Timers.Timer();
            // 50 ms gives 20 ticks per second, matching the factor 20 used in maxNumber and in the
            // seconds label.
            timer.Interval = 50;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(updatelabel);
            timer.Start();
        }
    }
    /// <summary>
    /// Per-machine fields interleave at byte start + base + Line * 4, so neighbouring Line values
    /// are 4 bytes apart and start picks a byte within that step.
    /// </summary>
    internal class Load_preset_parameter
    {
        /// <summary>
        /// Returns the internal array itself, so a caller writing into it changes this object's
        /// buffer.
        /// </summary>
        public byte[] getDATA()
        {
            return IOMParam;
        }
        /// <summary>
        /// Writes frame and machine counts from Frame and MENum for each row, plus each machine's
        /// group, mute, name and version taken from FinalConst.mechine_cg.
        /// </summary>
        public void BuilderFace(int[] Frame, int[] MENum, LineMCStatus[][] MType, Mechine_Cg[,] MStatus, LBRectMSG[] MSG, CenterMSG[] cmsg, TerminalMSG[] rmsg, byte[][] Linename)
        {

            for (int i = 0; i < FinalConst.MAX_LAY; i++)
            {
                SetFrameNum(i, Frame[i]);
                SetMechineNum(i, MENum[i]);
                for (int j = 0; j < FinalConst.MAX_MECHINE; j++)
                {
                    // Machine fields use start i + 1 while the counts use i. PresetrFace reads
                    // back with the same i + 1, so the two stay symmetric.
                    SetMechineGroup(i + 1, j, FinalConst.mechine_cg[i, j].group);
                    SetMechinemute(i + 1, j, FinalConst.mechine_cg[i, j].mute);
                    // A name whose Encoding.Default bytes exceed 17 makes SetMechineName throw, as
                    // does a version over 10 bytes.
                    SetMechineName(i + 1, j, System.Text.Encoding.Default.GetBytes(FinalConst.mechine_cg[i, j].name));
                    SetMechineVersion(i + 1, j, System.Text.Encoding.Default.GetBytes(FinalConst.mechine_cg[i, j].version));
                }
            }
        }
        /// <summary>
        /// Inverse of BuilderFace: loads the buffer from data, then fills MENum and each machine's
        /// entry in FinalConst.mechine_cg. A data array longer than 3000 bytes throws; a shorter
        /// one leaves the remaining bytes as they were.
        /// </summary>
        public void PresetrFace(byte[] data, out int[] MENum)
        {
            data.CopyTo(IOMParam, 0);
            MENum = new int[FinalConst.MAX_LAY];
            for (int i = 0; i < FinalConst.MAX_LAY; i++)
            {
                MENum[i] = GetMechineNum(i);
                for (int j = 0; j < FinalConst.MAX_MECHINE; j++)
                {
                    FinalConst.mechine_cg[i, j].group = (byte)GetMechineGroup(i + 1, j);
                    FinalConst.mechine_cg[i, j].mute = GetMechinemute(i + 1, j);
                    // The decoded string keeps the field's zero padding, so a short name comes
                    // back with trailing NUL characters.
                    FinalConst.mechine_cg[i, j].name = System.Text.Encoding.Default.GetString(GetMechineName(i + 1, j));
                    FinalConst.mechine_cg[i, j].version = System.Text.Encoding.Default.GetString(GetMechineVersion(i + 1, j));
                }
            }
        }
        /// <summary>
        /// Performs the same copy as the first PresetrFace but decodes nothing and leaves
        /// FinalConst untouched.
        /// </summary>
        public void setDATA(byte[] data)
        {
            data.CopyTo(IOMParam, 0);
        }
		/// <summary>
		/// Reads the current buffer without loading it, so setDATA must run first. MENum and Frame
		/// are filled at indexes 1 to 5 from rows 0 to 4, and MENum[0] stays 0. Frame needs at
		/// least 6 entries; MSG, cmsg, rmsg and Linename need at least 5.
		/// </summary>
		public void PresetrFace(int [] Frame,out int[] MENum, LineMCStatus[][] MType, Mechine_Cg[][] MStatus, LBRectMSG[] MSG, CenterMSG[] cmsg, TerminalMSG[] rmsg, byte[][] Linename)
        {
            MENum = new int[6];
            for (int i = 0; i < 5; i++)
            {
                MENum[i+1] = GetMechineNum(i);
				Frame[i+1] = GetFrameNum(i);
				GetPaintmsg(i, ref MSG[i], ref cmsg[i], ref rmsg[i]);
                Linename[i] = GetLinename(i);
            }
            // Machine details fill rows 1 to 4 of MType and MStatus; row 0 is left as it is. Type
            // is read with start i + 1, while group, mute, name and version use start i.
            for (int i = 1; i < 5; i++)
            {
                for (int j = 0; j < FinalConst.MAX_MECHINE; j++)
                {
                    MType[i][j].MechType = GetMechineType(i + 1, j);
                    MStatus[i][j].group = (byte)GetMechineGroup(i, j);
                    MStatus[i][j].mute = GetMechinemute(i, j);
                    MStatus[i][j].name = System.Text.Encoding.Default.GetString(GetMechineName(i, j));
                    MStatus[i][j].version = System.Text.Encoding.Default.GetString(GetMechineVersion(i, j));
                }
            }
        }
		
		
		   /// <summary>
		   /// Counts sit every 5 bytes from offset 1: row 0 at byte 1, row 2 at byte 11.
		   /// </summary>
		   private void SetMechineNum(int Line, int Num)
        {
            IOMParam[1 + Line * 5] = (byte)(Num);
        }
        private void SetMechineType(int start, int Line, int Type)
        {
            IOMParam[start + Line * 5] = (byte)Type;
        }
        private void SetMechineGroup(int start, int Line, int Group)
        {
            IOMParam[start + 70 + Line * 4] = (byte)Group;
        }
        private void SetMechinemute(int start, int Line, int mute)
        {
            IOMParam[start + 125 + Line * 4] = (byte)(mute);
        }
        private void SetMechineMIFMute(int start, int Line, int MIFMute)
        {
            IOMParam[start + 180 + Line * 4] = (byte)(MIFMute);
        }
        /// <summary>
        /// Writes the same byte as SetMechineMIFMute, storing the flag as 1 or 0.
        /// </summary>
        private void SetMechinestatus(int start, int Line, bool status)
        {
            IOMParam[start + 180 + Line * 4] = (byte)(status ? 1 : 0);
        }
        private void SetMechineRomModel(int start, int Line, int RomModel)
        {
            IOMParam[start + 235 + Line * 4] = (byte)RomModel;
        }
        private void SetMechineName(int start, int Line, byte[] name)
        {
            byte[] name_t = new byte[17];
            name.CopyTo(name_t, 0);
            for (int i = 0; i < 17; i++)
            {
                IOMParam[start + 290 + i * 4 + Line * 4 * 17] = name_t[i];
            }
        }
		
		/// <summary>
		/// Each frame count takes one byte from offset 1200, indexed directly by start.
		/// </summary>
		private void SetFrameNum(int start, int Num)
        {
            IOMParam[1200 + start] = (byte)(Num);
        }
		/// <summary>
		/// Each row owns a 32-byte block from 1210, so row 1 starts at 1242. Coordinates are split
		/// into value % 100 and value / 100, so 1234 is stored as 34 then 12. Flags are stored as 1
		/// or 0.
		/// </summary>
		private void SetPaintmsg(int start,LBRectMSG MSG,CenterMSG cmsg,TerminalMSG rmsg)
		{
			IOMParam[1210+start*32] = (byte)MSG.Number;
			IOMParam[1211+start*32] = (byte)((MSG.MainX)%100);
			IOMParam[1212+start*32] = (byte)((MSG.MainX)/100);
			IOMParam[1213+start*32] = (byte)((MSG.MainY)%100);
			IOMParam[1214+start*32] = (byte)((MSG.MainY)/100);
			IOMParam[1215+start*32] = (byte)((MSG.SecX)%100);
			IOMParam[1216+start*32] = (byte)((MSG.SecX)/100);
			IOMParam[1217+start*32] = (byte)((MSG.SecY)%100);
			IOMParam[1218+start*32] = (byte)((MSG.SecY)/100);
			IOMParam[1219+start*32] = (byte)MSG.Mtype;
			IOMParam[1220+start*32] = (byte)MSG.Sectype;
			IOMParam[1221+start*32] = (byte)MSG.MID;
			IOMParam[1222+start*32] = (byte)MSG.SecID;
			IOMParam[1223+start*32] = (byte)(MSG.MdrawLine?1:0);
			IOMParam[1224+start*32] = (byte)(MSG.SecdrawLine?1:0);
			IOMParam[1225+start*32] = (byte)(MSG.visible?1:0);
			IOMParam[1226+start*32] = (byte)((cmsg.centerX)%100);
			IOMParam[1227+start*32] = (byte)((cmsg.centerX)/100);
			IOMParam[1228+start*32] = (byte)((cmsg.centerY)%100);
			IOMParam[1229+start*32] = (byte)((cmsg.centerY)/100);
			IOMParam[1230+start*32] = (byte)cmsg.centerid;
			IOMParam[1231+start*32] = (byte)cmsg.centerParenid;
			IOMParam[1232+start*32] = (byte)(cmsg.create?1:0);
			IOMParam[1233+start*32] = (byte)((rmsg.TerminalX)%100);
			IOMParam[1234+start*32] = (byte)((rmsg.TerminalX)/100);
			IOMParam[1235+start*32] = (byte)((rmsg.TerminalY)%100);
			IOMParam[1236+start*32] = (byte)((rmsg.TerminalY)/100);
			IOMParam[1237+start*32] = (byte)rmsg.Terminalid;
			IOMParam[1238+start*32] = (byte)rmsg.TerminalidParenid;
			IOMParam[1239+start*32] = (byte)(rmsg.create?1:0);
			IOMParam[1240+start*32] = (byte)cmsg.sundry;
			IOMParam[1241+start*32] = (byte)rmsg.sundry;
		}
        /// <summary>
        /// The version is padded to 10 bytes, and a longer one throws. Each cabinet advances 40
        /// bytes, so for start 1 and Line 0 the bytes land at 1441, 1445, and so on up to 1477.
        /// </summary>
        private void SetMechineVersion(int start, int Line, byte[] version)
        {
            byte[] version_t = new byte[10];
            version.CopyTo(version_t, 0);
            for (int i = 0; i < 10; i++)
            {
                IOMParam[start + 1440 + i * 4 + Line * 4 * 10] = version_t[i];
            }
        }

        private void SetLinename(int Line, byte[] name)
        {
            for (int i = 0; i < 10; i++)
            {
                IOMParam[2000 + Line * 10 + i] = name[i];
            }
        }
		
		private int GetFrameNum(int start)
        {
			return IOMParam[1200+start] ;
        }
		
		private int GetMechineNum(int Line)
        {
            return IOMParam[1 + Line * 5];
        }
        private int GetMechineType(int start, int Line)
        {
            return IOMParam[start + Line * 5];
        }
        private int GetMechineGroup(int start, int Line)
        {
            return IOMParam[start + 70 + Line * 4];
        }
        private int GetMechinemute(int start, int Line)
        {
            return IOMParam[start + 125 + Line * 4];
        }
        /// <summary>
        /// Reads the same byte as GetMechinestatus, and both return the raw value.
        /// </summary>
        private int GetMechineMIFMute(int start, int Line)
        {
            return IOMParam[start + 180 + Line * 4];
        }
        private int GetMechinestatus(int start, int Line)
        {
            return IOMParam[start + 180 + Line * 4];
        }
        private int GetMechineRomModel(int start, int Line)
        {
            return IOMParam[start + 235 + Line * 4];
        }
        /// <summary>
        /// Gathers the 17 bytes laid out by SetMechineName, padding included, into a new array.
        /// </summary>
        private byte[] GetMechineName(int start, int Line)
        {
            byte[] name_t = new byte[17];
            for (int i = 0; i < 17; i++)
            {
                name_t[i] = IOMParam[start + 290 + i * 4 + Line * 4 * 17];
            }
            return name_t;
        }
        /// <summary>
        /// Reads the 10 bytes with the same 4-byte spacing and 40-byte stride per Line that
        /// SetMechineVersion uses.
        /// </summary>
        private byte[] GetMechineVersion(int start, int Line)
        {
            byte[] version_t = new byte[10];
            for (int i = 0; i < 10; i++)
            {
                version_t[i] = IOMParam[start + 1440 + i * 4 + Line * 4 * 10];
            }
            return version_t;
        }
        
		/// <summary>
		/// Rebuilds each coordinate as low + high * 100, so the bytes 34 and 12 give back 1234. The
		/// structs are passed by ref, so the caller's MSG, cmsg and rmsg are changed.
		/// </summary>
		private void GetPaintmsg(int start,ref LBRectMSG MSG,ref CenterMSG cmsg,ref TerminalMSG rmsg)
		{
			MSG.Number = IOMParam[1210+start*32] ;
			MSG.MainX = (IOMParam[1211+start*32] + (IOMParam[1212+start*32])*100);
			MSG.MainY = (IOMParam[1213+start*32] + (IOMParam[1214+start*32])*100);
			MSG.SecX = (IOMParam[1215+start*32] + (IOMParam[1216+start*32])*100);
			MSG.SecY = (IOMParam[1217+start*32] + (IOMParam[1218+start*32])*100);
			MSG.Mtype = IOMParam[1219+start*32] ;
			MSG.Sectype = IOMParam[1220+start*32] ;
			MSG.MID = IOMParam[1221+start*32] ;
			MSG.SecID = IOMParam[1222+start*32] ;
			MSG.MdrawLine = IOMParam[1223+start*32] != 0;
			MSG.SecdrawLine = IOMParam[1224+start*32] != 0;
			MSG.visible = IOMParam[1225+start*32] != 0;
			cmsg.centerX = (IOMParam[1226+start*32] + (IOMParam[1227+start*32])*100);
			cmsg.centerY = (IOMParam[1228+start*32] + (IOMParam[1229+start*32])*100);
			cmsg.centerid = IOMParam[1230+start*32];
			cmsg.centerParenid = IOMParam[1231+start*32] ;
			cmsg.create = IOMParam[1232+start*32] != 0;
			rmsg.TerminalX = (IOMParam[1233+start*32] + (IOMParam[1234+start*32])*100);
			rmsg.TerminalY = (IOMParam[1235+start*32] + (IOMParam[1236+start*32])*100);
			rmsg.Terminalid = IOMParam[1237+start*32];
			rmsg.TerminalidParenid = IOMParam[1238+start*32];
			rmsg.create = IOMParam[1239+start*32] != 0;
			cmsg.sundry = IOMParam[1240+start*32];
			rmsg.sundry = IOMParam[1241+start*32];
		}
        /// <summary>
        /// Returns a new array, so changing it leaves the buffer unchanged.
        /// </summary>
        private byte[] GetLinename(int Line)
        {
            byte[] name_t = new byte[10];
            for (int i = 0; i < 10; i++)
            {
                name_t[i] = IOMParam[2000 + Line * 10 + i];
            }
            return name_t;
        }
		
        /// <summary>
        /// The backing store for every accessor. setDATA and the byte-array PresetrFace replace its
        /// contents, and getDATA hands it out by reference.
        /// </summary>
        private byte[] IOMParam = new byte[3000];       //数据对象
    }
}
