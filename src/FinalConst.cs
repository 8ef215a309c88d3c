/*
 * Holds the program's shared constants and global state: limits for lays, machine types and
 * ratios, command codes and window message codes, table lengths, and lookup tables for EQ gain
 * steps, frequency ratios, default frequencies and filter names. It also holds brushes and styles.
 * The mutable static fields (Lay, MechinID, GroupValue, IP, line_mute and others) are process-wide
 * globals with no locking here, so every reader sees the last write. The styles and brushes are
 * read from a XAML resource dictionary the first time the class is touched, so that resource must
 * load at that point. A few helpers clamp integers, copy a byte list into an array, cut a string
 * at its first null character, and find the MAC address for an IP by running "arp -a" and parsing
 * its output with a regular expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using CommLibrary;
using System.Windows.Interactivity;
using System.Windows.Controls;
using FFT;

using System.Diagnostics;
using System.Net.NetworkInformation;

using System.Windows.Shapes;


using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.ComponentModel;
using System.Xml.Xsl;
namespace LineArray
{
    /// 所有矩阵数据都按列存储

    public class FinalConst
    {
        /// <summary>
        /// 系统能配置的最大机型数量
        /// </summary>

        public const Int32 MaxVersion = 119;
        /// <summary>
        /// 当前版本号
        /// </summary>

        public const string Version = "4.0.13";

        /// <summary>
        /// 当前本Visul studio工程的命名空间
        /// </summary>
        public const string NameSpace = "LineArray";
        /// <summary>
        /// 在开设程序标题栏上，显示的字符串
        /// </summary>
        public const string Title = "Line Array Editor " + Version;
        /// <summary>
        /// Starts at 0xFF (255), well above MAX_LAY (4) and MAX_MECHINE (12), so it cannot match a
        /// real lay or machine index until something assigns it.
        /// </summary>
        public static byte MetterLay = 0xFF;
        public static byte MetterMechine = 0xFF;
        /// <summary>
        /// 应用程序启动是否要启动时从SIGMA硬件Recall一下的标志
        /// </summary>
        public static Boolean NeedRecall = true;
        /// <summary>
        /// 系统允许的最大声道数量
        /// </summary>

        public const Int32 MAX_LAY = 4;
        /// <summary>
        /// SIGMA模块支持的最大款型版本数量
        /// </summary>

        public const Int32 MAX_MECHINE = 12;
        /// <summary>
        /// 系统支持的最大频率比数量
        /// </summary>
        public const Int32 MAX_RADIO = 22;
        /// <summary>
        /// Kept separate from MAX_RADIO (22). FRadio holds 23 values, one more than MAX_RADIO, so
        /// indexes 0 through MAX_RADIO are all valid there. inital_freq_ary holds 10 values.
        /// </summary>
        public const Int32 RATIO_Max = 9;
        /// <summary>
        /// 设置GrpColor；默认的颜色;
        /// </summary>
        public static SolidColorBrush Red_Brush = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0, 0));
        /// <summary>
        /// Opaque (alpha 0xFF) light grey made from 0xD4, 0xD0, 0xC8. It sits next to Red_Brush,
        /// which is opaque pure red.
        /// </summary>
        public static SolidColorBrush Normal_Brush = new SolidColorBrush(Color.FromArgb(0xff, 0xD4, 0xD0, 0xC8));
        /// <summary>
        /// 设置GrpColor；多组时 ；颜色的选择
        /// </summary>
        public static Brush[] GroupColor = new Brush[]{
                                                        Brushes.LightGray,
                                                        Brushes.Yellow,
                                                        Brushes.Red,
                                                        Brushes.Maroon,
                                                        Brushes.Green,
                                                        Brushes.Olive,
                                                        Brushes.Navy,
                                                        Brushes.Purple,
                                                        Brushes.Teal,
                                                        Brushes.Orange,
                                                        Brushes.Blue,
                                                        Brushes.Fuchsia,
                                                        Brushes.Aqua,
                                                        Brushes.GreenYellow,
                                                        Brushes.Lime,
                                                        Brushes.SkyBlue
                                                      };
        /// <summary>
        /// Two entries. Index 0 is an opaque grey of 180 on each channel. Index 1 is lime, copied
        /// channel by channel from the System.Drawing colour into a WPF Color, because the two
        /// colour types are not interchangeable.
        /// </summary>
        public static SolidColorBrush[] BorderColor = new SolidColorBrush[] { new SolidColorBrush(Color.FromArgb(0xff, 180, 180, 180)), 
            new SolidColorBrush(Color.FromArgb(0xff, System.Drawing.Color.Lime.R, System.Drawing.Color.Lime.G, System.Drawing.Color.Lime.B)) };
       
        /// <summary>
        /// Static fields initialise in textual order, so this dictionary is loaded before the style
        /// and brush fields below read from it. If the XAML cannot be loaded, the type initializer
        /// throws, and every later use of FinalConst fails with a TypeInitializationException.
        /// </summary>
        static ResourceDictionary myResourceDictionary = new ResourceDictionary { Source = new Uri("Style_Dictionary.xaml", UriKind.RelativeOrAbsolute) };
        /// <summary>
        /// The cast uses "as", so the field is left null if the entry under this key is not a
        /// Style.
        /// </summary>
        public static Style onlight = myResourceDictionary["ledlime"] as Style;
        public static Style offlight = myResourceDictionary["ledgray"] as Style;
        /// <summary>
        /// Same lookup pattern as the styles above: a key whose entry is not a LinearGradientBrush
        /// leaves the field null.
        /// </summary>
        public static LinearGradientBrush onBigLight = myResourceDictionary["ledlime2"] as LinearGradientBrush;
        public static LinearGradientBrush offBigLight = myResourceDictionary["ledgray2"] as LinearGradientBrush;

        /// <summary>
        /// These four machine LED brushes (grey, lime, red and yellow) are fetched by key in the
        /// same way, and each is null if its entry has a different type.
        /// </summary>
        public static LinearGradientBrush grayLight = myResourceDictionary["mechine_ledlgray"] as LinearGradientBrush;
        public static LinearGradientBrush limegLight = myResourceDictionary["mechine_ledllime"] as LinearGradientBrush;
        public static LinearGradientBrush redLight = myResourceDictionary["mechine_ledlred"] as LinearGradientBrush;
        public static LinearGradientBrush yellowLight = myResourceDictionary["mechine_ledlyellow"] as LinearGradientBrush;


        /// <summary>
        /// 默认的Recall命令延迟时间，75毫秒
        /// </summary>
        public const Int32 DefaultDelay = 75;
        /// <summary>
        /// 默认{未插}音频线的标志
        /// </summary>
        public const Int32 CLIPLED = 0;

        /// <summary>
        /// Has no initializer, so this two-dimensional array stays null until some code assigns it.
        /// Indexing it before that throws a NullReferenceException.
        /// </summary>
        public static Mechine_Cg[,] mechine_cg;
        ////// 命令字符串
        /// <summary>
        /// 设备电平
        /// </summary>
        public const Int32 CMD_Gain = 0x42;
        /// <summary>
        /// 用户Delay控制；因为这个命令字符比较特殊，用‘J,K,L， ’等字母，表示滤波器。两个字节组成携带了多个通道和多个振膜命令字
        /// </summary>
        public const Int32 CMD_UserDelay = 0X4A;
        /// <summary>
        /// 出厂Delay控制；因为这个命令字符比较特殊，用‘J,K,L， ’等字母，表示滤波器。两个字节组成携带了多个通道和多个振膜命令字
        /// </summary>
        public const Int32 CMD_FacotryDelay = 0x0F;
        /// <summary>
        /// 用高低通滤波
        /// </summary>
        public const Int32 CMD_HLP = 0x07;
        /// <summary>
        /// 设置振膜保护的阈值；
        /// </summary>
        public const Int32 CMD_Limiter = 0x05;

        /// <summary>
        /// 反向
        /// </summary>
        public const Int32 CMD_Invert = 0x4D;
        /// <summary>
        /// 振膜频率均衡矩阵设置；
        /// </summary>
        public const Int32 CMD_EQ_Flat = 0x54;
        /// <summary>
        /// 旁路所有高低通
        /// </summary>
        public const Int32 CMD_HLP_ALL_Bypass = 0x08;
        /// <summary>
        /// 旁路所有均衡器
        /// </summary>
        public const Int32 CMD_EQ_ALL_Bypass = 0x09;
        /// <summary>
        /// 静音,机芯是关断通道信号；同时；编辑界面或本界面，对应解除均衡发射光标变红；
        /// </summary>
        public const Int32 CMD_Mute = 101;
        /// <summary>
        /// 从指定的模块装载所有方案参数。
        /// </summary>
        public const Int32 CMD_Recall = 0x5C;
        /// <summary>
        /// 将方案参数文件装载到设备--高频闪耀功能，需谨慎使用；
        /// </summary>
        public const Int32 CMD_LoadFile_ToDevice = 0x5D;

        /// <summary>
        /// 请求振膜的电平表读数
        /// </summary>
        public const Int32 CMD_Meter = 0x0C;
        /// <summary>
        /// 请求振膜的功率表读数
        /// </summary>
        public const Int32 CMD_PowerMeter = 0x0D;

        /// <summary>
        /// 恢复设备每一个通道的最大的工作电平
        /// </summary>
        public const Int32 CMD_factoryDelay = 0x0F;
        /// <summary>
        /// Comes right after 0x0F. That value is held by both CMD_FacotryDelay and
        /// CMD_factoryDelay, so a switch over these constants can use only one of those two names
        /// as a case label.
        /// </summary>
        public const Int32 CMD_Save_Preset = 0x10;


        public const Int32 CMD_Load_Preset_OnDevList = 0x11;

        /// <summary>
        /// A char literal converts implicitly to Int32, so this holds the character code of 'R'
        /// (0x52). CMD_Delete_Preset casts 'b' explicitly and CMD_Change_Serial_Number relies on
        /// the implicit conversion of 'k'; the result is the same either way.
        /// </summary>
        public const Int32 CMD_Get_ACK = 'R';
        //已经存在方案删除。Delete aready Preset
        public const Int32 CMD_Delete_Preset = (int)'b';
        public const Int32 CMD_Change_Serial_Number = 'k';
        /// <summary>
        /// Write and read device-info codes are adjacent values, 0x58 and 0x59; the trailing 88 is
        /// the decimal form of 0x58.
        /// </summary>
        public const Int32 CMD_WrDevInfo = 0x58;// 88;
        public const Int32 CMD_RdDevInfo = 0x59;


        /// <summary>
        /// 每个振膜通道对外发射的正弦和类白噪声声波强度
        /// </summary>
        public const Int32 CMD_LINEACK = 0x1F; //31
        /// <summary>
        /// 0x24 is 36, kept apart from CMD_LINEACK at 0x1F (31).
        /// </summary>
        public const Int32 CMD_OOLINE_LINEACK =0x24; //让锥盘对外发射，或停止发射 声波强度，声波频率

      
        /// <summary>
        /// 向子阵系统的模块发送上线指令--用于定位（MAC地址和IP地址对应关系及状态、名称、编号、）子阵的所有模块，
        /// </summary>
        public const Int32 CMD_GET_ADDR = 12;


        /// <summary>
        /// The user-side codes are small decimal numbers. Some of them equal other constants in
        /// this class: CMD_GET_ADDR and CMD_Meter are both 12, and CMD_USER_GAIN_MUTE (16) equals
        /// CMD_Save_Preset (0x10). Dispatch code can only tell such pairs apart by the context each
        /// code is used in.
        /// </summary>
        public const Int32 CMD_USER_GAIN = 1;
        public const Int32 CMD_USER_DELAY = 2;
        public const Int32 CMD_USER_EQ = 3;
        public const Int32 CMD_USER_HPFLPF = 4;
        public const Int32 CMD_USER_LINE_INV = 6;
        public const Int32 CMD_USER_FLAT = 7;
        public const Int32 CMD_USER_HLPF_BPASS = 8;
        public const Int32 CMD_USER_EQ_ALL_BPASS = 9;
        /// <summary>
        /// Has the value 10, the same as CMD_FACTORY_HL_MUTE.
        /// </summary>
        public const Int32 CMD_GROUP_MUTE = 10;
        public const Int32 CMD_USER_GAIN_MUTE = 16; //退出时，增益电平全部降为0FF
        public const Int32 CMD_USER_RECALL = 13;
        /// <summary>
        /// Written in hex: 0x12 is 18, which is not the same as 12 (CMD_GET_ADDR).
        /// </summary>
        public const Int32 CMD_LINEGROUP = 0X12;
        /// <summary>
        /// 0x0B is 11, the same value as CMD_COPY_GROUP_SUCCESSFULLY.
        /// </summary>
        public const Int32 CMD_USER_LOAD_PRESET = 0x0B;//装载用户方案
        /// <summary>
        /// C# names are case-sensitive, so CMD_METER (15) and CMD_Meter (0x0C, which is 12) are
        /// separate constants with different values.
        /// </summary>
        public const Int32 CMD_METER = 15; // 15
        /// <summary>
        /// The factory series uses 20 to 28 and then 35. CMD_FACTORY_LOAD_PRESET (28) has the same
        /// value as CMD_COPY_FACTORY_SUCCESSFULLY.
        /// </summary>
        public const Int32 CMD_FACTORY_RECALL = 27;
        public const Int32 CMD_FACTORY_LOAD_PRESET = 28;
        public const Int32 CMD_FACTORY_EQ = 22;
        public const Int32 CMD_FACTORY_HL_MUTE = 10;
        public const Int32 CMD_FACTORY_HPLP = 23;
        public const Int32 CMD_FACTORY_GAIN = 20;
        public const Int32 CMD_FACTORY_DELAY = 21;
        public const Int32 CMD_FACTORY_LINE_INV = 25;
        public const Int32 CMD_FACTORY_LIMITER = 24;
        public const Int32 CMD_FACTORY_LIMITER_BYPASS = 26;
        public const Int32 CMD_FACTORY_CLIP_LED = 35;

        /// <summary>
        /// Machine mute is 30 and line mute is 37; neither value is used by the factory series.
        /// </summary>
        public const Int32 CMD_MIFACE_MECHINE_MUTE = 30;
        public const Int32 CMD_MIFACE_LINE_MUTE = 37;

       
        //升级固件把一个SIGMA固件复制到另一个的命令字符串，具体跳转阶段和过程一致，刷新本地数据。
        public const Int32 CMD_MECHINE_TOOL_UPDATE_RESET = 0xEE;
        /// <summary>
        /// The machine update codes are 0xE0, 0xEE, 0xEF, 0xF0 and 0xF1, with
        /// CMD_MECHINE_TOOL_GETADDRS_RECALL at 0x21, far below the others.
        /// </summary>
        public const Int32 CMD_MECHINE_TOOL_UPDATE_READY = 0xEF;
        public const Int32 CMD_MECHINE_TOOL_DO_PROGRAM = 0xF0;
        public const Int32 CMD_MECHINE_TOOL_UPDATE_STOP = 0xE0;
        public const Int32 CMD_MECHINE_TOOL_GETADDRS_RECALL = 0x21;
        public const Int32 CMD_MECHINE_TOOL_FINISH_PROGRAM = 0xF1;
        //cl4 升级固件把一个SIGMA固件复制到另一个的命令字符串，具体跳转阶段和过程一致，刷新本地数据。
        public const Int32 CMD_CL4_TOOL_UPDATE_RESET = 0xEC;
        public const Int32 CMD_CL4_TOOL_UPDATE_READY = 0xED;
        public const Int32 CMD_CL4_TOOL_UPDATE_STOP = 0xE0; //和机头的升级总停止命令一致
        public const Int32 CMD_CL4_TOOL_DO_PROGRAM = 0xF0; //和机头的升级总执行命令一致
        public const Int32 CMD_CL4_TOOL_FINISH_PROGRAM = 0xF1; //和机头的升级总装载对应命令一致
        /// <summary>
        /// The codes specific to CL4 are 0xEA to 0xED, just below the machine reset and ready codes
        /// (0xEE, 0xEF), so the two reset/ready pairs can be told apart by value.
        /// </summary>
        public const Int32 CMD_CL4_TOOL_ENTER_BOOT = 0xEB;
        public const Int32 CMD_CL4_TOOL_UNKNOWED = 0xEA;

        /// <summary>
        /// 29 falls between CMD_FACTORY_LOAD_PRESET (28) and CMD_MIFACE_MECHINE_MUTE (30).
        /// </summary>
        public const Int32 CMD_TOOL_RENAME = 29;
        //复制声道成功。
        public const Int32 CMD_COPY_FACTORY_SUCCESSFULLY = 28;
        //复制组数据成功。
        public const Int32 CMD_COPY_GROUP_SUCCESSFULLY = 11;


        /// <summary>
        /// 用户EQ，长度
        /// </summary>
        public const Int32 LENTH_USER_EQ = 21;
        /// <summary>
        /// 出厂EQ，长度
        /// </summary>
        public const Int32 LENTH_FACTORY_EQ = 22;
        public const Int32 LENTH_FACTORY_EQHLPF = 20;

        /// <summary>
        /// The preset lengths (95 user, 159 factory) are separate from the scene lengths
        /// LEN_SCENE_User (72) and LEN_SCENE_Factory (140).
        /// </summary>
        public const Int32 LENTH_USER_PRESET = 95;
        public const Int32 LENTH_FACTORY_PRESET = 159;

        // UI comunicate with Main Window
        public const Int32 MSG_CHANGE_GROUP = 0xF5;
        /// <summary>
        /// The window message codes fall between 0xF3 and 0xF8, above the update-tool codes (0xE0
        /// to 0xF1), so their values do not collide with those codes.
        /// </summary>
        public const Int32 MSG_GAIN_MUTE = 0xF3;
        public const Int32 MSG_DISCONNECT = 0xF8;
        public const Int32 MSG_STOP_UPDATE = 0xF6;


        public const Int32 ID_MACHINE = 22;//整机 对单板才时，有用
        /// <summary>
        /// 4096 is 0x1000.
        /// </summary>
        public const Int32 ID_LOCAL = 4096;//终端

        /// <summary>
        /// Has one flag per lay, MAX_LAY (4) of them, all false at start because that is the
        /// default for bool. Valid indexes are 0 to 3.
        /// </summary>
        public static bool[] line_mute = new bool[MAX_LAY];
        /// <summary>
        /// 当前通道单元
        /// </summary>
        public static byte Lay = 0;
        /// <summary>
        /// 当前机型模板
        /// </summary>
        public static byte MechinID = 0;
        /// <summary>
        /// Kept separately from MechinID; both start at 0.
        /// </summary>
        public static byte FactortMechinID = 0;
        /// <summary>
        /// 当前音频组（SIGMA单元能识别16组音频GROUP
        /// </summary>
        public const byte Group_Default = 0;
        /// <summary>
        /// Starts at 0, the same value as Group_Default. GroupColor holds 16 brushes, so indexing
        /// it with GroupValue stays in range only for values 0 to 15.
        /// </summary>
        public static byte GroupValue = 0;
        public static Boolean GroupBool = true;
        /// <summary>
        /// 缺省的数据包长度
        /// </summary>
        public const Int32 MIN_LEN_PACK = 13;
        /// <summary>
        /// 当前单板对应的IP地址
        /// </summary>
        public static string IP = null;
        public static bool isReady = false;
        /// <summary>
        /// Has one counter per lay (MAX_LAY entries), all 0 at start.
        /// </summary>
        public static int[] onlineMechineNum = new int[MAX_LAY];
        /// <summary>
        /// 缺省的通道单元编号
        /// </summary>
        public const Int32 DefaultChanel = 0;
        /// <summary>
        /// 用户场景列表
        ///为了与出厂方案相映配，每个场景加大到100字节，
        ///第0字节用非法序列号，表示没有场记录
        /// </summary>
        public const Int32 Len_preset_Num = 10;
        public const Int32 LEN_DeviceName = 16;
        /// <summary>
        /// Equals BANDCOUNT_10. The factory limit is 8.
        /// </summary>
        public const Int32 USER_EQ_Max = 10;//用户方案E了段，EQ编辑区适应 
        public const Int32 FACTORY_EQ_Max = 8;//用户方案E了段，EQ编辑区适应 
        /// <summary>
        /// 每个通道CHEdit的EQ段数
        /// </summary>
        public const Int32 BANDCOUNT_10 = 10;


        /// <summary>
        /// 频率比计算上限频率；
        /// </summary>
        public const Int32 MAX_Delay = 15000;
        /// <summary>
        /// 电平表取值的公式中，电平表发生过衰减的两个区间的折半点，分别设置固定值：
        /// 初始化 Lay_lay[] 结构数据时，电平表各比例值 Inital_Gain_index；
        /// </summary>
        public const Int32 Inital_Gain_index = 48;
        /// <summary>
        /// 恢复均衡器缺省值或极左位置；
        /// </summary>
        public const Int32 Inital_QV_index = 35;
        /// <summary>
        /// Holds 97 steps: index i maps to -24 + 0.5 * i dB, and a gain g maps back to index (g +
        /// 24) * 2. For example, index 48 (the value of Inital_Gain_index) is 0 dB, index 52 is 2
        /// dB, and index 96 is the last entry, +24 dB. Any index outside 0 to 96 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static double[] EqGain = new Double[] { //从-24~~+24，变化0.5dB
                                                             -24,-23.5,-23,-22.5,-22,-21.5,-21,-20.5,
                                                            -20,-19.5,-19,-18.5,-18,-17.5,-17,-16.5,   
                                                            -16,-15.5,-15,-14.5,-14,-13.5,-13,-12.5,   
                                                            -12, -11.5,-11,-10.5, -10,-9.5,-9,-8.5,   
                                                             -8,-7.5,-7,-6.5,-6,-5.5, -5,-4.5,   
                                                             -4,-3.5,-3,-2.5,-2,-1.5,-1,-0.5,  
                                                            0,.5,1,1.5,2,2.5,3,3.5,   
                                                             4,4.5, 5,5.5,6,6.5,7,7.5,   
                                                             8,8.5, 9,9.5,10,10.5,11,11.5,  
                                                             12,12.5,13,13.5,14,14.5,15,15.5,  
                                                            16,16.5,17,17.5,18, 18.5, 19,19.5,  
                                                             20,20.5,21,21.5,22,22.5,23,23.5,  
                                                             24
                                                        };
        /// <summary>
        /// 静音时，恢复出厂值RECALL 时，缺省的 HC 频率比频率数组序列；
        /// </summary>
        public readonly static double[] FRadio = new Double[] { 1, 1.18, 1.28, 1.47, 1.67, 2, 2.17,
                                              2.23, 2.71, 3.03, 3.29, 3.48, 3.89, 4.59,
                                              4.99, 6.06, 6.96, 7.78, 8.22, 8.69, 9.71, 10.85, 100 };
        /// <summary>
        ///静音时，恢复出厂值RECALL 时，HC 缺省的 频率
        /// </summary>
        public static Int32[] inital_freq_ary =           new Int32[]{  55,   111,  222,   445,   1000,   1700,  3570,  7130, 20, 14260 };
        /// <summary>
        ///静音时，恢复出厂值RECALL 时，HC缺省，频率比
        /// </summary>
        public const Int32 Initial_FactoryGainIndex = 0x79;
        /// <summary>
        /// 静音时，恢复出厂值RECALL 时，缺省 Delay 起始值
        /// </summary>
        public const Int32 Initial_FactoryDelayIndex = 0x00;
        /// <summary>
        /// 用户Delay起始值
        /// </summary>
        public const Int32 Initial_UserDelayIndex = 0x00;
        /// <summary>
        /// 用户初始化的电平值
        /// </summary>
        public const Int32 Initial_UserGainIndex = 0x3D;
        /// <summary>
        ///场景存储一个场景，都是长度，场景表，都是字符数组
        /// </summary>
        public const Int32 LEN_SCENE_User = 72;
        public const Int32 LEN_SCENE_Factory = 140;//150改为140是因为简易EQ改16个增益值减少10个增益值
        /// <summary>
        /// Holds 21 names. Index 0 is "Bypass". As the index grows, the numeric suffix rises from 6
        /// to 48 in steps of 6, and an LK entry appears only at 12, 24, 36 and 48.
        /// </summary>
        public static string[] strHL_FILTER = new String[]
           { "Bypass", "BW6", "BES6", "BW12", "BES12", "LK12", "BW18",
            "BES18", "BW24", "BES24", "LK24", "BW30","BES30",
            "BW36",   "BES36", "LK36",  "BW42","BES42", "BW48",
             "BES48", "LK48" };
        /// <summary>
        ///场景存储一个场景，都是长度，场景表，都是字符数组
        /// </summary>
        public const String FactoryUpdateClass = "FacotryWindow"; //工厂出厂同步数据命令
        /// <summary>
        ///场景存储一个场景，都是长度，场景表，都是字符数据
        /// </summary>
        public const Int32 Facotry_MSG_Transfer = 1033; //工厂出厂同步数据命令

        /// <summary>
        /// 0x99 is 153.
        /// </summary>
        public const Int32 FMSG_RecallFinish = 0x99;// 153; //工厂出厂同步数据命令 Recall 方法重新装载新数据

        /// <summary>
        /// Hex literal: 0x100 is 256, not 100. The FMSG codes that follow run from 0x100 to 0x109
        /// (256 to 265), so they do not continue from 0x99.
        /// </summary>
        public const Int32 FMSG_LoadFinish = 0x100; // 工厂出厂同步数据命令 装载新方案

        public const Int32 FMSG_ChanelMute = 0x101;  //工厂出厂静音方式下和出厂同步数据命令（所有命令）
        public const Int32 FMSG_EQ = 0x102;
        public const Int32 FMSG_HLPF = 0x103;
        public const Int32 FMSG_Compressor = 0x104;
        public const Int32 FMSG_ChanelGain = 0x105;
        public const Int32 FMSG_ChanelDelay = 0x106;
        public const Int32 FMSG_ChanelPhase = 0x107;
        public const Int32 FMSG_ChanelMeter = 0x108;
        public const Int32 FMSG_PowerChanelMeter = 0x109;

        /// <summary>
        ///控制每个振膜包围的矩形面板，宽度一个常数,图元的画法统一认为：（0，0）是画图坐标的原点
        /// </summary>
        public const double CWidth_Module = 142;
        /// <summary>
        /// Clamps mvalue into the range from min to max. For example, (15, 0, 10) gives 10 and (-3,
        /// 0, 10) gives 0. Because Math.Max is applied last, the result is never below min; if min
        /// is greater than max, min wins, so (5, 10, 0) gives 10.
        /// </summary>
        public static int LimitValueByBounds(int mvalue, int min, int max)
        {

            return Math.Max(min, Math.Min(max, mvalue));

        }

        /// <summary>
        /// Copies the list element by element into a new array of the same length, so an empty list
        /// gives an empty array. Later changes to the list do not affect the returned array.
        /// </summary>
        public static byte[] list_to_byte(List<byte> lb)
        {
            int len = lb.Count();
            byte[] cmd = new byte[len];
            for (int i = 0; i < len; i++)
            {
                cmd[i] = lb[i];
            }
            return cmd;

        }

        /// <summary>
        /// Runs a full arp query on every call. It compares the IP text exactly as printed by arp,
        /// takes the first matching entry, and upper-cases its MAC; hex letters become capitals and
        /// hyphens are kept.
        /// </summary>
        public static String getMacByIp(string ip)
        {
            List<MacIpPair> MIPList = GetAllMacAddressesAndIppairs();
            int index = MIPList.FindIndex(x => x.IpAddress == ip);
            // FindIndex returns -1 when no pair has this IP, which includes the case where the arp
            // output gave no pairs at all.
            if (index < 0)
            {
                return null;
            }
            {
                // Reached only when a match exists, because the branch above returns; the bare
                // braces add no condition.
                return MIPList[index].MacAddress.ToUpper();
            }
        }
        /// <summary>
        /// Starts "arp -a" and blocks until it exits, then turns each IP/MAC pair in its text
        /// output into a MacIpPair. Pairs keep the order in which they appear in the output.
        /// </summary>
        public  static  List<MacIpPair> GetAllMacAddressesAndIppairs()
        {
            List<MacIpPair> mip = new List<MacIpPair>();

            Process p = new Process();
            p.StartInfo.FileName = "arp";//指定需要执行的文件
            p.StartInfo.Arguments = "-a ";//设置命令行传入的参数  
            // Redirecting standard output requires UseShellExecute to be false; with true, Start
            // throws.
            p.StartInfo.UseShellExecute = false;//不使用shell  
            p.StartInfo.RedirectStandardOutput = true;//定向输出 
            p.StartInfo.CreateNoWindow = true;//true不创建新窗口  
            p.Start();//启动程序  

            //读取输出流  
            string strOuput = p.StandardOutput.ReadToEnd();
            // Called after ReadToEnd has drained the pipe. Waiting before reading could hang if
            // the child process filled the output buffer and blocked.
            p.WaitForExit();
            p.Close();
            //定义正则
            string pattern = @"(?<ip>([0-9]{1,3}\.?){4})\s*(?<mac>([a-f0-9]{2}-?){6})";
            //定义一个Regex对象实例
            Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
            //定义一个Match对象实例，注意此对象必须由正则对象产生
            foreach (Match mc in r.Matches(strOuput))
            {

                //遍历查询到的ip和Mac地址并存入返回值变量
                MacIpPair mp = new MacIpPair();
                // The regex requires four runs of one to three digits for the IP and six hex pairs
                // for the MAC, with optional dots and hyphens, ignoring case. Captured text is
                // stored as printed, so separators and letter case follow the arp output.
                mp.MacAddress = mc.Groups["mac"].Value;
                mp.IpAddress = mc.Groups["ip"].Value;
                // Duplicates are kept. If an IP is listed under several interfaces it appears more
                // than once, and getMacByIp uses the first one.
                mip.Add(mp);

            }

            // Empty when nothing in the output matched the pattern.
            return mip;
        }

        /// <summary>
        /// A null argument throws NullReferenceException at IndexOf. An empty string contains no
        /// '\0', so it comes back as an empty string.
        /// </summary>
        public static string StringRemoveLine(String str)
        {
            int nullIndex = str.IndexOf('\0');
            // -1 means there is no '\0', and the same string instance is returned.
            if (nullIndex == -1)
                return str;
            // The first '\0' through the end of the string is replaced by one space, so "AB\0xy"
            // becomes "AB " and a string without '\0' comes back unchanged. Because nullIndex is the
            // first '\0', that tail cannot also occur earlier, so nothing before nullIndex is touched.
            return str.Replace(str.Substring(nullIndex), " ");


        }

        /// <summary>
        /// Value type holding the two strings captured by the arp regex; both fields are null in a
        /// default instance. Reading MIPList[index] returns a copy, so changing that copy's fields
        /// leaves the list unchanged.
        /// </summary>
        public struct MacIpPair
        {
            public string MacAddress;
            public string IpAddress;
        }
    }
}
