/*
 * Keeps the factory settings of every line array channel in one static table and moves them
 * between that table, the EQ display and the device. The table is indexed by lay, machine and
 * channel, and the constructor fills it with flat EQ and writes the fixed header bytes of the two
 * reused EQ and filter frames, so shareData must run before any static send or scene builder
 * touches it. Incoming frames go through the iRead_ handlers, which take the lay from byte 7 and
 * the machine from byte 8. The sendCMD_ methods pack stored values either into the prebuilt frames
 * with an XOR checksum or as short payloads for CMDSender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Resources;
using System.Collections.Generic;   
using System.Diagnostics;

using CommLibrary;  

using LineArray.FFTControl;

using FFT;

using Lib.Controls;

namespace LineArray.Factory
{
    /// <summary>
    /// Used as a lazy singleton through shareData; all channel state lives in static fields, so
    /// constructing a second instance resets every slot and both frame headers.
    /// </summary>
    class Factory_XCoreData
    {
        /// <summary>
        /// Q drawn for the two filter slots (index CEQ_MAX - 2 and above) in place of a
        /// QVFactorTable lookup.
        /// </summary>
        public const double DefaultQfactor = 0.05;

        static public Factory_XCoreData coreData = null;

        /// <summary>
        /// Slots stay null until the constructor fills them. Indexes are [lay, machine 0-23,
        /// channel 0-1], and each CHEdit holds BANDCOUNT_10 bands, where bands 0-7 are parametric
        /// EQ and bands 8 and 9 are the high and low pass slots of EQType.
        /// </summary>
        public static CHEdit[,,] m_chEdit = new CHEdit[FinalConst.MAX_LAY, 24, 2];
        public static byte[,] userPresetName = new byte[16, 10];


        public static byte[,] factory_PresetNameL = new byte[8, 10];
        public static byte[,] factory_PresetNameR = new byte[8, 10];
        public static byte[] chanlMeter = new byte[2];

        public static bool isNeedRecall = false;// 是否发送recall命令
        public static CommLibrary.Device_AccesType acilentType = Device_AccesType.Device_Com;

        public static byte[] aryFactoryPreset = new byte[128 + 2+8 + 2]; //uint8_t sendBuf[140] 
        /// <summary>
        /// Reused EQ command frame. Its header is set once in the constructor, each
        /// sendCMD_FACTORY_EQ rewrites bytes 7-8 and 11-20, and byte 21 stays fixed and is folded
        /// into the checksum, so the length must be at least 22.
        /// </summary>
        static byte[] eqq = new byte[FinalConst.LENTH_FACTORY_EQ];
        /// <summary>
        /// Reused 22-byte high/low pass frame. sendCMD_FACTORY_HLPF rewrites bytes 7-8 and 11-18,
        /// byte 19 stays fixed and is part of the checksum, and bytes 20-21 stay zero.
        /// </summary>
        static byte[] eqhlpf = new byte[22];
               
        /// <summary>
        /// Fills every slot of the shared table with a new CHEdit at flat EQ, then writes the
        /// constant header bytes of both frames; the send methods later overwrite only address,
        /// payload and checksum bytes.
        /// </summary>
        public Factory_XCoreData()
        {
            for (int i = 0; i < FinalConst.MAX_LAY; i++)
            {
                for (int j = 0; j < 24; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        m_chEdit[i, j, k] =new CHEdit(FinalConst.BANDCOUNT_10);

                        setUser_EQFlat(i, j, k);

                    }
                }
            }

            // The sends never rewrite header bytes 0-6, 9-10 or the trailer at 21, so a change
            // here changes every EQ frame sent afterwards.
            eqq[0] = 0x01;
            eqq[1] = 32;
            eqq[2] = 0x03;
            eqq[3] = 0x00;
            eqq[4] = 0x16;
            eqq[5] = 0x00;
            eqq[6] = 0x02;
            eqq[7] = 0x00;
            eqq[8] = 0x01;
            eqq[9] = 0x00;
            eqq[10] = 0x16;
            eqq[21] = 0x40;

            // Same header pattern for the filter frame, whose fixed trailer sits at byte 19
            // instead of 21.
            eqhlpf[0] = 0x01;
            eqhlpf[1] = 32;
            eqhlpf[2] = 0x03;
            eqhlpf[3] = 0x00;
            eqhlpf[4] = 0x14;
            eqhlpf[5] = 0x00;
            eqhlpf[6] = 0x002;
            eqhlpf[7] = 0x00;
            eqhlpf[8] = 0x01;
            eqhlpf[9] = 0x00;
            eqhlpf[10] = 0x17;
            eqhlpf[19] = 0x40;

        }
      
        static public Cilent gCilent()
        {
            // Returns the shared CommLibrary.NetCilent.netCilent instance; no new client is
            // created here.
            return CommLibrary.NetCilent.netCilent;
        }

        static public Factory_XCoreData shareData()
        {
            // Creates the instance on the first call and returns the same one afterwards; that
            // first call is what populates m_chEdit and both frame headers.
            if (coreData == null)
            {
                coreData = new Factory_XCoreData();

            }
            return coreData;
        }
        /// <summary>
        /// 链接列阵获取每个通道的参数
        /// </summary>
        public int APP_ID
        {
            get;
            set;
        }

        /// <summary>
        /// 链接通道对应的网口,0,1,2
        /// </summary>
        public int Device_ID
        {
            get;
            set;
        }
        /// <summary>
        /// 当前链接的Device IP
        /// </summary>
        public string CDeviceIP
        {
            get;
            set;
        }

        public void clearUserChedit(){
            // Resets only slot [0, 0, 0]; every other lay, machine and channel keeps its values.
            setUser_EQFlat(0, 0, 0);   

        }

        public void setUser_AllByPass(byte bva,int Lay,int mechine,int chindex)
        {
           
                // Stores the all-bypass flag on one channel only; nothing is sent to the device
                // here.
                m_chEdit[Lay, mechine, chindex].eqAllBypas = bva;
           

        }

        public bool isEQCanDrag(int eindex,int Lay, int mechine, int chindex)
        {
            // Bands 0-7 can be dragged while not bypassed (eq_byPass 0); the two filter slots
            // instead need a filter chosen (eq_Filterindex above 0), whatever their bypass byte
            // says.
            bool bva=m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_byPass == 0x00;
            if (eindex == (int)EQType.dynamicHpf || eindex == (int)EQType.dynamicLpf)
                bva = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_Filterindex > 0;
                
            return bva;
        }

        /// <summary>
        /// 初始平坦的EQ
        /// </summary>
        public void setUser_EQFlat(int Lay, int mechine, int chindex)
        {
            // Each band gets its default frequency from inital_freq_ary by band index, filter
            // index 0, bypass off and the initial gain and Q. After the loop, mute, delay, channel
            // gain and LED level are reset too, while phase and limiter settings keep their
            // values.
            int eqnum = FinalConst.BANDCOUNT_10;
            for (byte eqindex = 0; eqindex < eqnum; eqindex++)
            {
                m_chEdit[Lay, mechine, chindex].ma_eqEdit[eqindex].eq_byPass = 0x00;
                m_chEdit[Lay, mechine, chindex].ma_eqEdit[eqindex].eq_Filterindex = 0;
                m_chEdit[Lay, mechine, chindex].ma_eqEdit[eqindex].eq_freqindex = FinalConst.inital_freq_ary[eqindex];
                m_chEdit[Lay, mechine, chindex].ma_eqEdit[eqindex].eq_gainindex = FinalConst.Inital_Gain_index;
                m_chEdit[Lay, mechine, chindex].ma_eqEdit[eqindex].eq_qfactorindex = FinalConst.Inital_QV_index;


            }

            m_chEdit[Lay, mechine, chindex].chanelMute = 0x00;
            m_chEdit[Lay, mechine, chindex].channelDelay = 0x00;
            m_chEdit[Lay, mechine, chindex].chanelGain = FinalConst.Initial_FactoryGainIndex;
            m_chEdit[Lay, mechine, chindex].ledLevel = 0x00;
        }

        /// <summary>
        /// 获取一个平坦线的参数
        /// </summary>
        /// <param name="eindex"></param>
        /// <returns></returns>
        public EQParam paramOfFlatEQ(int eindex, int Lay, int mechine, int chindex)
        {
            // Builds the curve of a band as if its gain were flat: frequency, Q, filter type and
            // bypass come from the stored slot, but the gain is always EqGain at
            // Inital_Gain_index.
            EQParam eqp = new EQParam();


            // The stored frequency index goes into Freq as it is, with no table lookup.
            int freqi = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_freqindex;
            int gaini = FinalConst.Inital_Gain_index;

            eqp.Freq = freqi;
            eqp.Gain = FinalConst.EqGain[gaini];

            int qindex = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_qfactorindex;
            // Filter slots use the fixed DefaultQfactor, so their stored Q index is not used for
            // the curve.
            if (eindex >= Lib.Controls.FFTConstaint.CEQ_MAX - 2)//两条Filter曲线
                eqp.QValue = DefaultQfactor;
            else
                eqp.QValue = StrValueTables.QVFactorTable[qindex];


            int typefilter = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_Filterindex;
            // Bands map stored filter index n to TypeFilter n + 1, so index 2 gives 3. Filter
            // slots are instead cast to XoverType and translated by getFilterWithType.
            if (eindex >= 0 && eindex < Lib.Controls.FFTConstaint.CEQ_MAX - 2)
                eqp.TypeFilter = typefilter + 1;//10 EQ的Filter，iindex=0,对应 (int)FFT_EQ.TYPE_NONE;
            else
            {
                Lib.Controls.FFTConstaint.XoverType xt = (Lib.Controls.FFTConstaint.XoverType)typefilter;
                typefilter = Lib.Controls.FFTConstaint.getFilterWithType(xt);
                eqp.TypeFilter = typefilter;
            }

            byte bytebypass = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_byPass;
            eqp.ByPass = bytebypass;


            return eqp;

        }
        public EQParam paramOfFlatEQ_bypass(int eindex,int mechine, int Lay, int chindex)
        {
            // Same result as paramOfFlatEQ except that ByPass is forced to 1. The argument order
            // is (eindex, mechine, Lay, chindex), machine before lay, unlike the other paramOf
            // methods, so callers must swap accordingly.
            EQParam eqp = new EQParam();


            int freqi = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_freqindex;
            int gaini = FinalConst.Inital_Gain_index;

            eqp.Freq = freqi;
            eqp.Gain = FinalConst.EqGain[gaini];

            int qindex = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_qfactorindex;
            if (eindex >= Lib.Controls.FFTConstaint.CEQ_MAX - 2)//两条Filter曲线
                eqp.QValue = DefaultQfactor;
            else
                eqp.QValue = StrValueTables.QVFactorTable[qindex];


            int typefilter = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_Filterindex;
            if (eindex >= 0 && eindex < Lib.Controls.FFTConstaint.CEQ_MAX - 2)
                eqp.TypeFilter = typefilter + 1;//10 EQ的Filter，iindex=0,对应 (int)FFT_EQ.TYPE_NONE;
            else
            {
                Lib.Controls.FFTConstaint.XoverType xt = (Lib.Controls.FFTConstaint.XoverType)typefilter;
                typefilter = Lib.Controls.FFTConstaint.getFilterWithType(xt);
                eqp.TypeFilter = typefilter;
            }
            eqp.ByPass = 1;


            return eqp;

        }
        /// <summary>
        /// 获取参数EQ的参数
        /// </summary>
        /// <param name="eindex"></param>
        /// <returns></returns>
        public EQParam paramOfEQ(int eindex, int Lay, int mechine, int chindex)
        {
            // Unlike paramOfFlatEQ, the gain comes from the stored gain index through
            // FinalConst.EqGain, so the curve shows the band's real boost or cut.
            EQParam eqp = new EQParam();


            int freqi = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_freqindex;
            int gaini = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_gainindex;

            eqp.Freq = freqi;
            eqp.Gain = FinalConst.EqGain[gaini];

            int qindex = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_qfactorindex;
            if (eindex >= Lib.Controls.FFTConstaint.CEQ_MAX - 2)//两条Filter曲线
                eqp.QValue = DefaultQfactor;
            else
                eqp.QValue = StrValueTables.QVFactorTable[qindex];


            int typefilter = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_Filterindex;
            if (eindex >= 0 && eindex < Lib.Controls.FFTConstaint.CEQ_MAX - 2)
                eqp.TypeFilter = typefilter + 1;//10 EQ的Filter，iindex=0,对应 (int)FFT_EQ.TYPE_NONE;
            else
            {
                Lib.Controls.FFTConstaint.XoverType xt = (Lib.Controls.FFTConstaint.XoverType)typefilter;
                typefilter = Lib.Controls.FFTConstaint.getFilterWithType(xt);
                eqp.TypeFilter = typefilter;
            }
            byte bytebypass = m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_byPass;
            eqp.ByPass = bytebypass;


            return eqp;

        }

        private static bool isChannelInRange(int Lay, int mechine, int chindex)
        {
            // Checks all three indexes against the table's actual dimensions. Example: byte 7 =
            // 0x10 gives lay 0 and passes, while byte 7 = 0x05 gives 5 / 16 - 1 = -1 and is
            // rejected, as is a machine or channel byte past the table.
            return Lay >= 0 && Lay < m_chEdit.GetLength(0)
                && mechine >= 0 && mechine < m_chEdit.GetLength(1)
                && chindex >= 0 && chindex < m_chEdit.GetLength(2);
        }

        /// <summary>
        /// Like every iRead_ handler, this decodes the lay from frame byte 7 as byte / 16 - 1, the
        /// inverse of the (Lay + 1) * 0x10 that the sends write, and takes the machine from byte 8.
        /// </summary>
        public void iRead_FACTORY_GAIN(List<byte> data, int dataLocation)
        { 
            // The payload starts at byte 11 as channel 1 gain, channel 2 gain and group.
            int iAryLocation = 11;
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
            // Both channels are written, so channel 1 is the index checked.
            if (!isChannelInRange(Lay, mechine, 1))
                return;

            int ch1gain = data[iAryLocation++];          //channel 1 gain  Value
            int ch2gain = data[iAryLocation++];          //channel 2 gain  Value
            int group = data[iAryLocation++];

            m_chEdit[Lay, mechine, 0].chanelGain = (byte)ch1gain;
            m_chEdit[Lay, mechine, 1].chanelGain = (byte)ch2gain;
          


        }
        public void iRead_FACTORY_DELAY(List<byte> data, int dataLocation)
        {

            int iAryLocation = 11;//从第11位开始是参数区域
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
            if (!isChannelInRange(Lay, mechine, 1))
                return;
            // Delay arrives as hundreds and then remainder: bytes 3 and 45 give 3 * 100 + 45 =
            // 345.
            int ch1delay = ((data[iAryLocation++]) * 100 + (data[iAryLocation++]));          //channel 1 delay  Value
            int ch2delay = ((data[iAryLocation++]) * 100 + (data[iAryLocation++]));          //channel 2 delay  Value
            int group = data[iAryLocation++];

            m_chEdit[Lay, mechine, 0].channelDelay = ch1delay;
            m_chEdit[Lay, mechine, 1].channelDelay = ch2delay;

        }
        public void iRead_FACTORY_INV(List<byte> data, int dataLocation)
        {
            int iAryLocation = 11;
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
            if (!isChannelInRange(Lay, mechine, 1))
                return;

            // The phase bytes are stored as received, with no check that they are 0 or 1.
            int ch1inv = data[iAryLocation++];          //channel 1 phase  Value
            int ch2inv = data[iAryLocation++];          //channel 2 phase  Value
            int group = data[iAryLocation++];

            m_chEdit[Lay, mechine, 0].chanelPhase = (byte)ch1inv;
            m_chEdit[Lay, mechine, 1].chanelPhase = (byte)ch2inv;
        }
        public void iRead_FACTORY_LIMITER(List<byte> data, int dataLocation, out int chindex)
        {

            int iAryLocation = 11;//从第11位开始是参数区域
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
            // The channel comes from the payload and is returned through chindex before the range
            // check, so the caller receives it even when the frame is dropped.
            chindex = data[iAryLocation++];
            if (!isChannelInRange(Lay, mechine, chindex))
                return;

            // Threshold, ratio, attack and release follow the channel byte in the same order that
            // sendCMD_Limit and getChanelSenceData use.
            m_chEdit[Lay, mechine, chindex].dynEdit.dyn_threshold = data[iAryLocation++];
            m_chEdit[Lay, mechine, chindex].dynEdit.dyn_ratio = data[iAryLocation++];
            m_chEdit[Lay, mechine, chindex].dynEdit.dyn_attack = data[iAryLocation++];
            m_chEdit[Lay, mechine, chindex].dynEdit.dyn_release = data[iAryLocation++];
        }
        public void iRead_FACTORY_LIMITER_BYPASS(List<byte> data, int dataLocation, out int chindex)
        {
            int iAryLocation = 11;
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
            // The payload is the channel and then the bypass byte; chindex is set even if the
            // range check then rejects the frame.
            chindex = data[iAryLocation++];
            if (!isChannelInRange(Lay, mechine, chindex))
                return;
         
            m_chEdit[Lay, mechine, chindex].dynEdit.dyn_bypas = data[iAryLocation++];
        }
        public void iRead_FACTORY_CLIP_LED(List<byte> data, int dataLocation)
        {
            // Unlike the handlers above, this reads from dataLocation. The single LED level
            // belongs to the machine and is kept on channel 0 only.
            int iAryLocation = dataLocation;
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
            if (!isChannelInRange(Lay, mechine, 0))
                return;

            int ledlevel = data[iAryLocation++];
          

            m_chEdit[Lay, mechine, 0].ledLevel = (byte)ledlevel;
        }
        public void iRead_FACTORY_HLPF_MUTE(List<byte> data, int dataLocation, out byte chindex)
        {
            int iAryLocation = 11;
            int mechine = data[8];
            int Lay = (data[7] / 16) - 1;
             // The payload is the channel and then the mute byte. Any mute value is stored here,
             // whereas iReadCurrentScene turns values other than 0 and 1 into 0.
             chindex = data[iAryLocation++];
            if (!isChannelInRange(Lay, mechine, chindex))
                return;
            int mutevalue = data[iAryLocation++];

          
            m_chEdit[Lay, mechine, chindex].chanelMute = (byte)mutevalue;
           
        }
        
        public void iRead_FACTORY_EQ(List<byte> data, int dataLocation,out int eindex,out int chindex)
        {

            // The payload from dataLocation is channel, band, filter + 1, frequency hundreds,
            // frequency remainder, Q index, 96 - gain index, bypass and group. Both out values are
            // assigned before validation.
            int iAryLocation = dataLocation;
            int Lay = (data[7] / 16) - 1;
            int mechine = data[8];
            chindex = data[iAryLocation++];
            eindex = data[iAryLocation++];
            // Bands 8 and above are refused here; the filter slots arrive through
            // iRead_FACTORY_HPLP instead.
            if (!isChannelInRange(Lay, mechine, chindex) || eindex >= FinalConst.BANDCOUNT_10)
                return;
            // The wire carries the filter index + 1; a 0 byte wraps to 255 after the byte cast.
            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_Filterindex = (byte)(data[iAryLocation++] - 1);
            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_freqindex = (data[iAryLocation++] * 100 + data[iAryLocation++]);
            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_qfactorindex = data[iAryLocation++];
            // Gain travels inverted from 96: wire byte 6 means gain index 90, and 96 means index
            // 0.
            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_gainindex = (byte)(96 - data[iAryLocation++]);
            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_byPass = data[iAryLocation++];

            int group = data[iAryLocation++];

        }



        /// <summary>
        /// 从邮箱接收的数据更新哦低频和高频点
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataLocation"></param>
        /// <param name="eindex"></param>
        /// <param name="chindex"></param>
        public void iRead_FACTORY_HPLP(List<byte> data, int dataLocation, out int eindex, out int chindex)
        {
            // The payload from dataLocation is channel, high/low flag, filter type, frequency
            // hundreds and frequency remainder; the slot's bypass byte is left untouched.
            int iAryLocation = dataLocation;
          
            chindex = data[iAryLocation++];//线阵没有逻辑，应该是filter的chanel
            int highlowindex = data[iAryLocation++];
            // Flag 0 selects the low pass slot (9) and any other value the high pass slot (8),
            // matching the 0x01/0x00 that sendCMD_FACTORY_HLPF writes.
            eindex = (highlowindex == 0x00 ? (int)EQType.dynamicLpf : (int)EQType.dynamicHpf);
            int Lay = (data[7] / 16) - 1;
            int mechine = data[8];
            if (!isChannelInRange(Lay, mechine, chindex))
                return;

            //FilterType;
            byte eqv = data[iAryLocation++];
         
            // The wire filter type is the stored index + 3, with 0 kept for no filter: wire 5
            // becomes index 2 and wire 0 stays 0, while wire 1 to 3 would wrap after the byte
            // cast.
            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_Filterindex = (byte)(eqv == 0 ? eqv : eqv - 3);

            //EQfreq;
            int ival = data[iAryLocation++] * 100 + data[iAryLocation++];

            m_chEdit[Lay, mechine, chindex].ma_eqEdit[eindex].eq_freqindex = ival;

        }






        /// <summary>
        /// 获取一个currscenedata
        /// </summary>
        /// <param name="Lay"></param>
        /// <param name="mechine"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public byte[] getFactoryPresetsData(int Lay, int mechine, int group)
        {
            // Returns the same bytes as getChanelSenceData as an array, which is empty when the
            // slots have not been created yet.
            List<byte> aryFactoryPreset = getChanelSenceData(Lay, mechine, group);

            return aryFactoryPreset.ToArray();

        }

        /// <summary>
        /// 获取一个currscenedata
        /// </summary>
        /// <param name="Lay"></param>
        /// <param name="mechine"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public static List<byte> getChanelSenceData(int Lay, int mechine, int group)
        {

            // Builds the 134-byte scene of one machine: 2 gains, 2 split delays, 2 phases, 8 bands
            // of 6 bytes per channel, 2 filter slots of 4 bytes per channel, 4 limiter bytes per
            // channel, 2 limiter bypasses, 2 mutes, the LED level and the group. iReadCurrentScene
            // reads this exact order, so the two must change together.
            List<byte> aryFactoryPreset = new List<byte>();


            CHEdit ch = m_chEdit[Lay, mechine, 0];
            CHEdit ch2 = m_chEdit[Lay, mechine, 1];

            // Both slots are null until the constructor has run, and in that case an empty list is
            // returned.
            if (ch != null && ch2 != null)
            {
                aryFactoryPreset.Add(ch.chanelGain);
                aryFactoryPreset.Add(ch2.chanelGain);
                aryFactoryPreset.Add((byte)(ch.channelDelay / 100));
                aryFactoryPreset.Add((byte)(ch.channelDelay % 100));
                aryFactoryPreset.Add((byte)(ch2.channelDelay / 100));
                aryFactoryPreset.Add((byte)(ch2.channelDelay % 100));
                aryFactoryPreset.Add(ch.chanelPhase);
                aryFactoryPreset.Add(ch2.chanelPhase);
                double ival = 0;


                // Only bands 0-7 go here; bands 8 and 9 follow in the filter blocks, which carry
                // no Q or gain.
                for (int eindex = 0; eindex < 8; eindex++)
                {

                    aryFactoryPreset.Add((byte)(ch.ma_eqEdit[eindex].eq_Filterindex + 1));


                    ival = (ch.ma_eqEdit[eindex].eq_freqindex);

                    // The frequency index is split as hundreds and remainder, so 1234 becomes 12
                    // and 34; indexes of 25600 and above do not survive the byte cast.
                    aryFactoryPreset.Add((byte)(ival / 100));
                    aryFactoryPreset.Add((byte)(ival % 100));
                    aryFactoryPreset.Add((ch.ma_eqEdit[eindex].eq_qfactorindex));
                    aryFactoryPreset.Add((byte)(96 - ch.ma_eqEdit[eindex].eq_gainindex));
                    aryFactoryPreset.Add(ch.ma_eqEdit[eindex].eq_byPass);


                }
                for (int eindex = 0; eindex < 8; eindex++)
                {

                    aryFactoryPreset.Add((byte)(ch2.ma_eqEdit[eindex].eq_Filterindex + 1));
                    ival = (ch2.ma_eqEdit[eindex].eq_freqindex);

                    aryFactoryPreset.Add((byte)(ival / 100));
                    aryFactoryPreset.Add((byte)(ival % 100));
                    aryFactoryPreset.Add((ch2.ma_eqEdit[eindex].eq_qfactorindex));
                    aryFactoryPreset.Add((byte)(96 - ch2.ma_eqEdit[eindex].eq_gainindex));
                    aryFactoryPreset.Add(ch2.ma_eqEdit[eindex].eq_byPass);


                }

                //HLPass;
                byte filterType = 0;
                // Slot 9 (low pass) is written before slot 8 (high pass). A stored filter index n
                // above 0 goes out as n + 3, so index 2 becomes 5, while 0 stays 0.
                for (int i = 9; i > 7; i--)
                {
                    filterType = ch.ma_eqEdit[i].eq_Filterindex;
                    if (filterType > 0)
                        filterType += 3;
                    aryFactoryPreset.Add(filterType);
                    ival = ch.ma_eqEdit[i].eq_freqindex;                    
                    aryFactoryPreset.Add((byte)(ival / 100));
                    aryFactoryPreset.Add((byte)(ival % 100));
                    aryFactoryPreset.Add(ch.ma_eqEdit[i].eq_byPass);

                }

                for (int i = 9; i > 7; i--)
                {
                    filterType = ch2.ma_eqEdit[i].eq_Filterindex;
                    if (filterType > 0)
                        filterType += 3;
                    aryFactoryPreset.Add(filterType);
                    ival = ch2.ma_eqEdit[i].eq_freqindex;                    
                    aryFactoryPreset.Add((byte)(ival / 100));
                    aryFactoryPreset.Add((byte)(ival % 100));
                    aryFactoryPreset.Add(ch2.ma_eqEdit[i].eq_byPass);

                }

                // The limiter values go channel 1 and then channel 2, each as threshold, ratio,
                // attack and release, followed by both bypass bytes.
                aryFactoryPreset.Add(ch.dynEdit.dyn_threshold);
                aryFactoryPreset.Add(ch.dynEdit.dyn_ratio);
                aryFactoryPreset.Add(ch.dynEdit.dyn_attack);
                aryFactoryPreset.Add((byte)(ch.dynEdit.dyn_release));

                aryFactoryPreset.Add(ch2.dynEdit.dyn_threshold);
                aryFactoryPreset.Add(ch2.dynEdit.dyn_ratio);
                aryFactoryPreset.Add(ch2.dynEdit.dyn_attack);
                aryFactoryPreset.Add((byte)(ch2.dynEdit.dyn_release));

                aryFactoryPreset.Add(ch.dynEdit.dyn_bypas);
                aryFactoryPreset.Add(ch2.dynEdit.dyn_bypas);

                aryFactoryPreset.Add(ch.chanelMute);
                aryFactoryPreset.Add(ch2.chanelMute);

                // One LED byte covers the whole machine and is taken from channel 0.
                aryFactoryPreset.Add(ch.ledLevel);

                aryFactoryPreset.Add((byte)group);


                // Prints 134 whenever both slots exist.
                Debug.WriteLine("data lenth:" + aryFactoryPreset.Count);

            }
            return aryFactoryPreset;




        }

        public static void sendCMD_FACTORY_EQ(int Lay, int mechine, int group, int chx_num, int eindex)
        {

            // The frame is addressed to FinalConst.Lay and FinalConst.FactortMechinID; the Lay and
            // mechine arguments only choose which stored slot supplies the values. Example:
            // FinalConst.Lay 1 gives byte 7 = 0x20, which the iRead_ handlers decode back to lay
            // 1.
            eqq[7] = (byte)((FinalConst.Lay + 1) * 0x10);
            eqq[8] = FinalConst.FactortMechinID;

            // Payload bytes 11-19 use the same encoding that iRead_FACTORY_EQ decodes: channel,
            // band, filter + 1, split frequency, Q, 96 - gain, bypass and group.
            eqq[11] = (byte)chx_num;
            eqq[12] = (byte)eindex;
            eqq[13] = (byte)(m_chEdit[Lay, mechine, chx_num].ma_eqEdit[eindex].eq_Filterindex + 1);
            eqq[14] = (byte)(m_chEdit[Lay, mechine, chx_num].ma_eqEdit[eindex].eq_freqindex / 100);
            eqq[15] = (byte)(m_chEdit[Lay, mechine, chx_num].ma_eqEdit[eindex].eq_freqindex % 100);
            eqq[16] = m_chEdit[Lay, mechine, chx_num].ma_eqEdit[eindex].eq_qfactorindex;
            eqq[17] = (byte)(96 - m_chEdit[Lay, mechine, chx_num].ma_eqEdit[eindex].eq_gainindex);
            eqq[18] = m_chEdit[Lay, mechine, chx_num].ma_eqEdit[eindex].eq_byPass;
            eqq[19] = (byte)group;




            // The checksum is the XOR of bytes 0-19 and the fixed byte 21, stored at byte 20,
            // which is itself left out of the sum.
            int datalength = 20;//22-2
            byte checksum = eqq[0];
            for (int i = 1; i < datalength; i++)
            {
                checksum = (byte)(checksum ^ eqq[i]);
            }
            checksum = (byte)(checksum ^ eqq[21]);    //校验和
            eqq[datalength] = checksum;


            // The same static buffer is rewritten on every call.
            XCoreData.gCilent().sendByte(eqq);

        }

        public static void sendCMD_Factory_Mute(byte chindex,byte mute,byte group)
        {
            // Three-byte payload of channel, mute and group sent with CMD_FACTORY_HL_MUTE.
            byte[] data = {chindex,mute,group };
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_HL_MUTE);

        }

        public static void sendCMD_FACTORY_GAIN(byte Ch1_Gain, byte Ch2_Gain)
        {

            // The group byte is always FinalConst.GroupValue, never a caller value.
            byte[] data ={Ch1_Gain,Ch2_Gain,FinalConst.GroupValue};
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_GAIN);

          
        }
        public static void sendCMD_FACTORY_PRESETS(int copylay,int copymechine,int group)
        {
            // Sends the whole 134-byte scene of the copylay/copymechine slot with
            // CMD_FACTORY_LOAD_PRESET.
            CMDSender.Send_FactoryData(getChanelSenceData(copylay,copymechine,group).ToArray(), FinalConst.CMD_FACTORY_LOAD_PRESET);
           

        }

        public static void sendCMD_FACTORY_PRESETS_WITH_MECHINE_AND_LAY(int copylay, int copymechine,int group,int lay,int mechine)
        {
            // Reads the scene from the copylay/copymechine slot but passes a separate lay and
            // mechine to CMDSender along with it.
            CMDSender.Send_FactoryDataWithMechineAndLay(getChanelSenceData(copylay, copymechine,group).ToArray(), FinalConst.CMD_FACTORY_LOAD_PRESET,lay,mechine);


        }

        public static void sendCMD_FACTORY_DELAY(int Ch1_Delay,int Ch2_Delay)
        {

            // Each delay is split into hundreds and remainder, so 250 gives 2 and 50, which
            // iRead_FACTORY_DELAY reads back as 2 * 100 + 50.
            byte[] data ={(byte)(Ch1_Delay/100),(byte)(Ch1_Delay%100),(byte)(Ch2_Delay/100),(byte)(Ch2_Delay%100),FinalConst.GroupValue};
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_DELAY);
            

        }

        public static void sendCMD_FACTORY_HLPF(int Lay,int Mechine,int group,int chinedex, int eindex)
        {

            // The addressing is the same as in sendCMD_FACTORY_EQ: FinalConst picks the target,
            // and the arguments pick the stored slot.
            eqhlpf[7] = (byte)((FinalConst.Lay + 1) * 0x10);
            eqhlpf[8] = FinalConst.FactortMechinID;
            eqhlpf[11] = (byte)chinedex;

            // Byte 12 is 0x01 for the high pass slot and 0x00 for anything else, the flag that
            // iRead_FACTORY_HPLP decodes.
            eqhlpf[12] = (byte)(eindex == (int)EQType.dynamicHpf ? 0x01 : 0x00);

            byte eqindexvalue = m_chEdit[Lay,Mechine,chinedex].ma_eqEdit[eindex].eq_Filterindex;


            // Filter index n above 0 goes out as n + 3 and 0 goes out as 0. Byte 16 is always 0,
            // and no bypass byte is sent.
            eqhlpf[13] = eqindexvalue > 0 ? (byte)(eqindexvalue + 3) : eqindexvalue;
            eqhlpf[14] = (byte)(m_chEdit[Lay,Mechine,chinedex].ma_eqEdit[eindex].eq_freqindex / 100);
            eqhlpf[15] = (byte)(m_chEdit[Lay,Mechine,chinedex].ma_eqEdit[eindex].eq_freqindex % 100);
            eqhlpf[16] = 0x00;
            eqhlpf[17] = (byte)group;//参数组


            // The checksum is the XOR of bytes 0-17 and the fixed byte 19, stored at byte 18.
            int datalength = 18;//19-2+1(从0开始）
            byte checksum = eqhlpf[0];
            for (int i = 1; i < datalength; i++)
            {
                checksum = (byte)(checksum ^ eqhlpf[i]);
            }
            checksum = (byte)(checksum ^ eqhlpf[19]);    //校验和
            eqhlpf[datalength] = checksum;

              
            XCoreData.gCilent().sendByte(eqhlpf);


        }

        public static void sendCMD_InvertPhase(byte ch1_invert,byte ch2_invert)
        {

            // Both phase bytes go out with FinalConst.GroupValue as the group.
            byte[] data = { ch1_invert, ch2_invert, FinalConst.GroupValue };
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_LINE_INV);


        }

        public static void sendCMD_Limit(int chindex)
        {
            // The values come from the slot at FinalConst.Lay and FinalConst.FactortMechinID, not
            // from a caller-chosen lay or machine, in the order that iRead_FACTORY_LIMITER reads.
            byte[] data = { (byte)chindex, 
                              m_chEdit[FinalConst.Lay,FinalConst.FactortMechinID,chindex].dynEdit.dyn_threshold, 
                              m_chEdit[FinalConst.Lay,FinalConst.FactortMechinID,chindex].dynEdit.dyn_ratio, 
                              m_chEdit[FinalConst.Lay,FinalConst.FactortMechinID,chindex].dynEdit.dyn_attack,
                              (byte)(m_chEdit[FinalConst.Lay,FinalConst.FactortMechinID,chindex].dynEdit.dyn_release),
                              FinalConst.GroupValue
                          };
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_LIMITER);
        }

        public static void sendCMD_LedLevel()
        {
            // The LED level lives on channel 0 of the current factory slot.
            byte[] data = { m_chEdit[FinalConst.Lay, FinalConst.FactortMechinID, 0].ledLevel,FinalConst.GroupValue};
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_CLIP_LED);

        }

        public static void sendCMD_Limit_Bypass(int chindex,int Bypass)
        {
            // Sends the bypass value it is given; dyn_bypas in the table is not read or updated
            // here.
            byte[] data = { (byte)chindex,
                              (byte)Bypass,
                              FinalConst.GroupValue
                          };
            CMDSender.Send_FactoryData(data, FinalConst.CMD_FACTORY_LIMITER_BYPASS);

        }
        /// <summary>
        /// 解析由邮箱传递过来的线阵的CurrScene数据.
        /// </summary>
        /// <param name="pdata">邮箱的数据区</param>
        /// <param name="dataLocation">数据区的索引值.</param>
        public void iReadCurrentScene(byte[] pdata, int dataLocation)
        {
            // Fills the slot at FinalConst.Lay and FinalConst.FactortMechinID regardless of the
            // frame's address bytes. The layout from dataLocation is the one getChanelSenceData
            // writes, up to and including the LED level.
            int iAryLocation = dataLocation;


            // The group is taken from the third byte from the end of pdata, not from the position
            // after the LED level.
            int group = pdata[pdata.Length - 3];
            CHEdit CA1 = m_chEdit[FinalConst.Lay, FinalConst.FactortMechinID,0];
            CHEdit CA2 = m_chEdit[FinalConst.Lay, FinalConst.FactortMechinID, 1];


            // Nothing is read while the slots are still null, that is, before the constructor has
            // run.
            if (CA1 != null && CA2 != null)
            {
                // No length check is made, so a pdata shorter than dataLocation + 133 throws
                // IndexOutOfRangeException partway through, after the earlier fields have already
                // been written.
                CA1.chanelGain = pdata[iAryLocation++];                                    //channel 1 gain  Value
                CA2.chanelGain = pdata[iAryLocation++];                                    //channel 2 gain  Value
                CA1.channelDelay = ((pdata[iAryLocation++]) * 100) + pdata[iAryLocation++]; //channel 1 Delay Value
                CA2.channelDelay = ((pdata[iAryLocation++]) * 100) + pdata[iAryLocation++]; //channel 2 Delay Value
                CA1.chanelPhase = pdata[iAryLocation++];                                   //channel 1 Phase Value
                CA2.chanelPhase = pdata[iAryLocation++];                                   //channel 2 Phase Value

                /*channel 1 & 2  EQ*/
                for (int i = 0; i < 8; i++)
                {
                    // The wire filter byte minus 1 is stored, so a 0 byte wraps to 255.
                    CA1.ma_eqEdit[i].eq_Filterindex = (byte)(pdata[iAryLocation++] - 1);    //Filter
                    int iFreq = ((pdata[iAryLocation++] * 100) + (pdata[iAryLocation++]));  //Frequency
                    CA1.ma_eqEdit[i].eq_freqindex = iFreq;
                    CA1.ma_eqEdit[i].eq_qfactorindex = pdata[iAryLocation++];               //Q Value
                    CA1.ma_eqEdit[i].eq_gainindex = (byte)(96 - pdata[iAryLocation++]);     //Gain
                    CA1.ma_eqEdit[i].eq_byPass = pdata[iAryLocation++];                     //BypassOnOff
                }
                for (int i = 0; i < 8; i++)
                {
                    CA2.ma_eqEdit[i].eq_Filterindex = (byte)(pdata[iAryLocation++] - 1);    //Filter
                    int iFreq = ((pdata[iAryLocation++] * 100) + (pdata[iAryLocation++]));  //Frequency
                    CA2.ma_eqEdit[i].eq_freqindex = iFreq;
                    CA2.ma_eqEdit[i].eq_qfactorindex = pdata[iAryLocation++];               //Q Value
                    CA2.ma_eqEdit[i].eq_gainindex = (byte)(96 - pdata[iAryLocation++]);     //Gain
                    CA2.ma_eqEdit[i].eq_byPass = pdata[iAryLocation++];                     //BypassOnOff
                }
                /**************************/
                /*channel 1 & 2 HPLPType*/
                byte tmp = 0;
                // Low pass (9) is read before high pass (8), and the filter type loses the + 3
                // offset that getChanelSenceData adds.
                for (int i = 9; i > 7; i--)
                {
                    tmp = pdata[iAryLocation++];                                            //filterType
                    CA1.ma_eqEdit[i].eq_Filterindex = (byte)(tmp == 0 ? 0 : tmp - 3);
                    int iFreq = ((pdata[iAryLocation++] * 100) + (pdata[iAryLocation++]));  //filterfrequency
                    CA1.ma_eqEdit[i].eq_freqindex = iFreq;
                    CA1.ma_eqEdit[i].eq_byPass = pdata[iAryLocation++];                     //BypassOnOff

                }
                for (int i = 9; i > 7; i--)
                {
                    tmp = pdata[iAryLocation++];                                            //filtertype
                    CA2.ma_eqEdit[i].eq_Filterindex = (byte)(tmp == 0 ? 0 : tmp - 3);
                    int iFreq = ((pdata[iAryLocation++] * 100) + (pdata[iAryLocation++]));  //filterfrequency
                    CA2.ma_eqEdit[i].eq_freqindex = iFreq;
                    CA2.ma_eqEdit[i].eq_byPass = pdata[iAryLocation++];                     //BypassOnOff
                }
                /****************************/
                /*channel 1 & 2 Limter/Compress params*/
                CA1.dynEdit.dyn_threshold = pdata[iAryLocation++];                          //dyn_threshold
                CA1.dynEdit.dyn_ratio = pdata[iAryLocation++];                              //dyn_ratio
                CA1.dynEdit.dyn_attack = pdata[iAryLocation++];                             //dyn_attack
                CA1.dynEdit.dyn_release = pdata[iAryLocation++];                            //dyn_release

                CA2.dynEdit.dyn_threshold = pdata[iAryLocation++];                          //dyn_threshold
                CA2.dynEdit.dyn_ratio = pdata[iAryLocation++];                              //dyn_ratio
                CA2.dynEdit.dyn_attack = pdata[iAryLocation++];                             //dyn_attack
                CA2.dynEdit.dyn_release = pdata[iAryLocation++];                            //dyn_release

                CA1.dynEdit.dyn_bypas = pdata[iAryLocation++];                               //CA1.dynEdit.dyn_bypas
                CA2.dynEdit.dyn_bypas = pdata[iAryLocation++];                               //CA2.dynEdit.dyn_bypas
                /****************************/
                byte btmp = pdata[iAryLocation++];
                // Mute bytes other than 0 and 1 are stored as 0.
                if (btmp != 0 && btmp != 1)
                    btmp = 0;
                CA1.chanelMute = btmp;
                btmp = pdata[iAryLocation++];
                if (btmp != 0 && btmp != 1)
                    btmp = 0;
                CA2.chanelMute = btmp;
                CA1.ledLevel = pdata[iAryLocation++];

            }

        }
    }
}
