/*
 * Keeps every channel's EQ, filter, gain, delay, phase and mute settings in a static grid of
 * CHEdit objects and converts them to and from device frame bytes. The iRead methods decode
 * incoming frames: the lay comes from byte 7 as value/16−1 and the channel from the payload or a
 * fixed offset, and most of them check the pair with isValidChannel before writing the grid. The
 * sendCMD methods read the grid and either fill a shared static frame buffer, add an XOR checksum
 * and send it through the client, or pass a short payload to CMDSender. The paramOf methods turn a
 * stored band into an EQParam. Only the constructor fills the grid, so shareData must run before
 * any static sender reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using LineArray.FFTControl;
using Lib.Controls;
using FFT;
using CommLibrary;

namespace LineArray
{
    /// <summary>
    /// The static members act as shared state, so a single instance from shareData is expected.
    /// </summary>
    class XCoreData
    {
        public static XCoreData coreData = null;
        /// <summary>
        /// Allocated at type initialization with null entries; the constructor fills every slot, 16
        /// channels per lay.
        /// </summary>
        public static CHEdit[,] m_chEdit = new CHEdit[FinalConst.MAX_LAY, 16];   //每排，每台16通道

        //Eq数据长度为21
        static byte[] eq = new byte[FinalConst.LENTH_USER_EQ];

        /// <summary>
        /// Outgoing acknowledge frame reused on every sendCMD_ack call; initAck writes the fixed
        /// bytes and each send refreshes bytes 7, 8, 11 and 12 and the checksum at 14.
        /// </summary>
        static byte[] ack = new byte[16];
        /// <summary>
        /// Q value given to the two dynamic filter bands in place of a table lookup from the stored
        /// Q index.
        /// </summary>
        public const double DefaultQfactor = 0.05;
        //电平表用于主机
        public byte[] MeterVol = new byte[2];
        /// <summary>
        /// Filled together with MeterVol by iRead_meter; entries 0 and 1 come from alternating
        /// bytes of the frame.
        /// </summary>
        public byte[] MeterLimiter = new byte[2];
        /// <summary>
        /// Rebuilds every grid entry with fresh bands and flat defaults, including gain and delay,
        /// and then writes the fixed frame bytes; creating a second instance would wipe all channel
        /// state held in the static grid.
        /// </summary>
        public XCoreData()
        {
            //初始化各排通道EQ数据
            for (int i = 0; i < FinalConst.MAX_LAY; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    m_chEdit[i, j] = new CHEdit(FinalConst.BANDCOUNT_10);
                    setUser_EQFlat(i, j, false);
                }
            }
            initEq();
            initAck();
        }
        /// <summary>
        /// Writes the fixed bytes of the EQ frame, including the trailer at index 20; sendCMD_EQ
        /// fills positions 7, 8 and 11 to 19 on every send.
        /// </summary>
        public void initEq()
        {
            eq[0] = 0x01;
            eq[1] = 0x20;
            eq[2] = 0x03;
            eq[3] = 0x00;
            eq[4] = 0x15;
            eq[5] = 0x00;
            eq[6] = 0x02;
            eq[7] = 0x00;
            eq[8] = 0x01;
            eq[9] = 0x00;
            eq[10] = 0x03;
            eq[20] = 0x40;
        }
        /// <summary>
        /// Writes the fixed bytes of the acknowledge frame; bytes 11 and 12 are seeded here and
        /// rewritten by sendCMD_ack before each send.
        /// </summary>
        public void initAck()
        {
            ack[0] = 0x01;
            ack[1] = 0x20;
            ack[2] = 0x03;
            ack[3] = 0x00;
            ack[4] = 0x10;
            ack[5] = 0x00;
            ack[6] = 0x02;
            ack[7] = 0x00;
            ack[8] = 0x01;
            ack[9] = 0x00;
            ack[10] = 0x1f;
            ack[11] = FinalConst.MetterLay;
            ack[12] = FinalConst.MetterMechine;
            ack[15] = 0x40;
        }

        /// <summary>
        /// Both framed senders send through this shared client object.
        /// </summary>
        public static Cilent gCilent()
        {
            return NetCilent.netCilent;
        }

        /// <summary>
        /// Bounds check against both grid dimensions; a frame whose byte 7 is under 16 yields lay
        /// −1 and is rejected here.
        /// </summary>
        private static bool isValidChannel(int Lay, int group)
        {
            return Lay >= 0 && Lay < m_chEdit.GetLength(0) && group >= 0 && group < m_chEdit.GetLength(1);
        }
        /// <summary>
        /// Creates the instance lazily on the first call and returns the same one afterwards.
        /// </summary>
        public static XCoreData shareData()
        {
            if (coreData == null)
            {
                coreData = new XCoreData();
            }
            return coreData;
        }
        /// <summary>
        /// 设置各排通道所有eq是否旁通
        /// </summary>
        /// <param name="bva"></param>
        public void setUser_AllByPass(byte bva, int Lay, int index)
        {
            // No bounds check here; iRead_eq_all_bypass validates lay and channel before calling.
            m_chEdit[Lay, index].eqAllBypas = bva;
        }

        //根据平坦度设置eq默认参数
        public EQParam paramOfFlatEQ(int eindex, int chindex, int Lay)
        {
            // Shows a band at the initial gain regardless of its stored gain, keeping its
            // frequency, bypass, Q and filter type; the dynamic filter bands get the fixed Q and
            // filter type 0.
            EQParam p = new EQParam();

            int fIndex = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_freqindex;
            int gIndex = FinalConst.Inital_Gain_index;
            byte eBypass = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_byPass;

            p.Freq = fIndex;
            p.Gain = FinalConst.EqGain[gIndex];
            p.ByPass = eBypass;

            int qIndex = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_qfactorindex;
            int type = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_Filterindex;
            switch (eindex)
            {
                case (int)EQType.dynamicHpf:
                case (int)EQType.dynamicLpf:
                    p.QValue = DefaultQfactor;
                    p.TypeFilter = 0;
                    break;
                default:
                    p.QValue = StrValueTables.QVFactorTable[qIndex];
                    // Adds one to the stored index, the same +1 offset sendCMD_EQ applies before
                    // sending.
                    p.TypeFilter = type + 1;
                    break;
            }
            return p;
        }
        public EQParam paramOfFlatEQ_bypass(int eindex, int chindex, int Lay)
        {
            // Same as paramOfFlatEQ except that ByPass is forced to 1.
            EQParam p = new EQParam();

            int fIndex = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_freqindex;
            int gIndex = FinalConst.Inital_Gain_index;
            byte eBypass = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_byPass;

            p.Freq = fIndex;
            p.Gain = FinalConst.EqGain[gIndex];
            p.ByPass = 1;

            int qIndex = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_qfactorindex;
            int type = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_Filterindex;
            switch (eindex)
            {
                case (int)EQType.dynamicHpf:
                case (int)EQType.dynamicLpf:
                    p.QValue = DefaultQfactor;
                    p.TypeFilter = 0;
                    break;
                default:
                    p.QValue = StrValueTables.QVFactorTable[qIndex];
                    p.TypeFilter = type + 1;
                    break;
            }
            return p;
        }


        public EQParam paramOfEQ(int eindex, int chindex, int Lay)
        {
            // Unlike the flat variants, gain comes from the stored gain index looked up in
            // FinalConst.EqGain.
            EQParam p = new EQParam();

            p.Freq = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_freqindex;
            p.Gain = FinalConst.EqGain[m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_gainindex];
            p.ByPass = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_byPass;

            int qIndex = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_qfactorindex;
            int type = m_chEdit[Lay, chindex].ma_eqEdit[eindex].eq_Filterindex;

            switch (eindex)
            {

                case (int)EQType.dynamicHpf:
                case (int)EQType.dynamicLpf:
                    p.QValue = DefaultQfactor;
                    // For the dynamic bands the stored filter index is read as an XoverType and
                    // mapped by getFilterWithType instead of getting the +1 offset.
                    Lib.Controls.FFTConstaint.XoverType swt = (Lib.Controls.FFTConstaint.XoverType)type;
                    type = Lib.Controls.FFTConstaint.getFilterWithType(swt);
                    p.TypeFilter = type;
                    break;
                default:
                    p.QValue = StrValueTables.QVFactorTable[qIndex];
                    p.TypeFilter = type + 1;
                    break;
            }
            return p;
        }

        public void setUser_EQFlat(int Lay, int chindex, bool flat)
        {
            // Band i takes its frequency from inital_freq_ary[i], so that array and the channel's
            // band array both need at least eqnum entries.
            int eqnum = FinalConst.BANDCOUNT_10;

            //初始化通道所有Eq，默认10段
            for (byte i = 0; i < eqnum; ++i)
            {
                m_chEdit[Lay, chindex].eqAllBypas = 0;
                m_chEdit[Lay, chindex].HLP_allByPas = 0;              
                m_chEdit[Lay, chindex].ma_eqEdit[i].eq_byPass = 0;
                m_chEdit[Lay, chindex].ma_eqEdit[i].eq_Filterindex = 0;
                m_chEdit[Lay, chindex].ma_eqEdit[i].eq_freqindex = FinalConst.inital_freq_ary[i];
                m_chEdit[Lay, chindex].ma_eqEdit[i].eq_gainindex = FinalConst.Inital_Gain_index;
                m_chEdit[Lay, chindex].ma_eqEdit[i].eq_qfactorindex = FinalConst.Inital_QV_index;

            }
            // The constructor passes false, which also resets delay and gain; iRead_flat passes
            // true, so a device flat command resets only the bands and bypass flags.
            if (!flat)
            {
                m_chEdit[Lay, chindex].channelDelay = 0;
                m_chEdit[Lay, chindex].chanelGain = FinalConst.Initial_UserGainIndex;//61在0dB下 与xover软件一致
            }
        }
        public void iRead_HLPF(List<byte> data, int begincount, out int hlpfType)
        {

            // The out value is set before validation, so the caller gets the type even when the
            // frame is dropped; 1 selects the high-pass band and any other value the low-pass
            // band.
            hlpfType = data[begincount++];

            int eqid = 0;
            if (hlpfType == 1)
                eqid = (int)EQType.dynamicHpf;
            else
                eqid = (int)EQType.dynamicLpf;

            // Lay is encoded as (lay+1)*16 in byte 7, so 0x30 (48) gives lay 2.
            int Lay = data[7] / 16 - 1;
            byte filterIndex = data[begincount++];
            // C# evaluates operands left to right, so the first byte is the hundreds part: bytes
            // 12 and 50 give 1250.
            int freq = (data[begincount++] * 100 + data[begincount++]);
            byte eq_bypass = data[begincount++];
             int group = data[begincount++];

            if (!isValidChannel(Lay, group))
                return;

            // Inverse of sendCMD_HLPF: 0 stays 0 and other values drop by 3, so wire 5 becomes
            // stored 2.
            m_chEdit[Lay,group].ma_eqEdit[eqid].eq_Filterindex = (byte)(filterIndex==0?0:(filterIndex-3));
            m_chEdit[Lay,group].ma_eqEdit[eqid].eq_freqindex = freq;
            m_chEdit[Lay, group].ma_eqEdit[eqid].eq_byPass = eq_bypass;
        }
        public void iRead_meter(List<byte> data, int begincount)
        {
            // Four bytes in order: volume 0, limiter 0, volume 1, limiter 1; no channel check is
            // made, and the list needs begincount+4 entries.
            MeterVol[0] = data[begincount++];
            MeterLimiter[0] = data[begincount++];
            MeterVol[1] = data[begincount++];
            MeterLimiter[1] = data[begincount++];
        }

        public void iRead_gain(List<byte> data, int begincount)
        {

            // Payload is the gain byte followed by the channel number.
            byte gain = data[begincount++];
            int currentGroup = data[begincount++];

            int Lay = data[7] / 16 - 1;
            int Mechine = data[8];

            if (!isValidChannel(Lay, currentGroup))
                return;

            m_chEdit[Lay, currentGroup].chanelGain = gain;
        }

        public void iRead_delay(List<byte> data, int begincount)
        {
            // Delay uses the same hundreds-and-remainder split as frequency: bytes 3 and 7 give
            // 307.
            int delay = data[begincount++] * 100 + data[begincount++];
            int currentGroup = data[begincount++];

            int Lay = data[7] / 16 - 1;
            if (!isValidChannel(Lay, currentGroup))
                return;
            m_chEdit[Lay, currentGroup].channelDelay = delay;
        }

        public void iReadUser_EQ(List<byte> data, int begincount, out int eindex)
        {

            // The band index comes from the payload and is returned through out before validation,
            // while the channel sits at absolute position 18, the offset sendCMD_EQ writes the
            // group to.
            eindex = data[begincount++];
            int Lay = data[7] / 16 - 1;
            int currentGroup = data[18];
            // Also rejects a band index past the channel's band array.
            if (!isValidChannel(Lay, currentGroup) || eindex >= m_chEdit[Lay, currentGroup].ma_eqEdit.Length)
                return;
            // Reverses the +1 that sendCMD_EQ adds to the filter index.
            m_chEdit[Lay, currentGroup].ma_eqEdit[eindex].eq_Filterindex = (byte)(data[begincount++] - 1);
            m_chEdit[Lay, currentGroup].ma_eqEdit[eindex].eq_freqindex = data[begincount++] * 100 + data[begincount++];
            m_chEdit[Lay, currentGroup].ma_eqEdit[eindex].eq_qfactorindex = data[begincount++];
            // Gain is stored as 72 minus the wire byte, and sending applies the same formula, so
            // wire 12 becomes index 60 and is sent back as 12.
            m_chEdit[Lay, currentGroup].ma_eqEdit[eindex].eq_gainindex = (byte)(72 - data[begincount++]);
            m_chEdit[Lay, currentGroup].ma_eqEdit[eindex].eq_byPass = data[begincount++];
        }
        //读取
        public void iRead_invert(List<byte> data, int begincount)
        {
            byte phase = data[begincount++];
            int currentGroup = data[begincount++];
            int Lay = data[7] / 16 - 1;
            if (!isValidChannel(Lay, currentGroup))
                return;
            m_chEdit[Lay, currentGroup].chanelPhase = phase;
        }
        //恢复默认设置时接受到的命令
        public void iRead_flat(List<byte> data, int begincount)
        {
            // Only the channel number is read; setUser_EQFlat with flat=true keeps gain and delay.
            int chindex = data[begincount++];
            int Lay = data[7] / 16 - 1;
            if (!isValidChannel(Lay, chindex))
                return;

            setUser_EQFlat(Lay, chindex, true);
        }
        //read HLP LPF BYPASS
        public void iRead_HFLF_all_bypass(List<byte> data, int begincount)
        {
            int hlpfAllBypass = data[begincount++];
            int currentGroup = data[begincount++];

            int Lay = data[7] / 16 - 1;
            if (!isValidChannel(Lay, currentGroup))
                return;

            // The one received value is written to both dynamic filter bands and to the
            // channel-wide flag.
            int hlpfId = (int)EQType.dynamicHpf;
            int lpfId = (int)EQType.dynamicLpf;

            m_chEdit[Lay, currentGroup].ma_eqEdit[hlpfId].eq_byPass = (byte)hlpfAllBypass;
            m_chEdit[Lay, currentGroup].ma_eqEdit[lpfId].eq_byPass = (byte)hlpfAllBypass;
            m_chEdit[Lay, currentGroup].HLP_allByPas = (byte)hlpfAllBypass;
        }

        public void iRead_eq_all_bypass(List<byte> data, int begincount)
        {
            byte eqAllByPas = data[begincount++];
            int currentGroup = data[begincount++];



            int Lay = data[7] / 16 - 1;
            if (!isValidChannel(Lay, currentGroup))
                return;

            setUser_AllByPass(eqAllByPas, Lay, currentGroup);



        }
        public void iRead_gain_mute(List<byte> data, int begincount)
        {
            int mute = data[begincount++];
            int currentGroup = data[begincount++];
            int Lay = data[7] / 16 - 1;
            if (!isValidChannel(Lay, currentGroup))
                return;

            // Stores the received mute byte unchanged.
            m_chEdit[Lay, currentGroup].chanelMute = (byte)mute;
        }
        /// <summary>
        /// Decodes a scene payload laid out as getChanelSenceData builds it; the target lay comes
        /// from byte 7 and the channel from near the end of the frame.
        /// </summary>
        public void iRead_user_recall(List<byte> data, int begincount)
        {
            int count = data.Count;

            int Lay = data[7] / 16 - 1;
            int currentGroup = data[count - 3];
            if (!isValidChannel(Lay, currentGroup))
                return;
            CHEdit tempEdit = m_chEdit[Lay, currentGroup];
       

            if (tempEdit != null)
            {

                tempEdit.chanelGain = data[begincount++];
                tempEdit.channelDelay = data[begincount++] * 100 + data[begincount++];
                tempEdit.chanelPhase = data[begincount++];

                // First eight bands, six bytes each: filter+1, frequency high and low, Q index, 72
                // minus gain, bypass.
                for (int i = 0; i < 8; i++)
                {
                    tempEdit.ma_eqEdit[i].eq_Filterindex = (byte)(data[begincount++] - 1);
                    int freqindex = data[begincount++] * 100 + data[begincount++];
                    tempEdit.ma_eqEdit[i].eq_freqindex = freqindex;
                    tempEdit.ma_eqEdit[i].eq_qfactorindex = data[begincount++];
                    tempEdit.ma_eqEdit[i].eq_gainindex = (byte)(72 - data[begincount++]);
                    tempEdit.ma_eqEdit[i].eq_byPass = data[begincount++];
                }

                byte lhpT = 0;
                // The two filter bands follow in order 9 then 8, four bytes each with no Q or
                // gain; values of 4 and up drop by 3 and 0 to 3 stay as they are, undoing the +3
                // getChanelSenceData applies to nonzero indexes, so 6 becomes 3.
                for (int i = 9; i > 7; i--)
                {
                    lhpT = data[begincount++];
                    if (lhpT >= 4)
                        lhpT = (byte)(lhpT - 3);

                    tempEdit.ma_eqEdit[i].eq_Filterindex = lhpT;
                    int freqindex = data[begincount++] * 100 + data[begincount++];
                    tempEdit.ma_eqEdit[i].eq_freqindex = freqindex;
                    tempEdit.ma_eqEdit[i].eq_byPass = data[begincount++];
                }
                tempEdit.HLP_allByPas = data[begincount++];
                tempEdit.eqAllBypas = data[begincount++];
                // Steps over the two placeholder bytes that getChanelSenceData writes as zeros.
                ++begincount;
                ++begincount;
            }
        }
        /// <summary>
        /// Same layout as iRead_user_recall, but the channel comes from FinalConst.Lay and
        /// FinalConst.GroupValue instead of the frame, no bounds check is made, and the mute byte
        /// after the placeholders is read too.
        /// </summary>
        public void iReadCurrentScene(byte[] data, int begincount)
        {
            CHEdit tempEdit = m_chEdit[FinalConst.Lay, FinalConst.GroupValue];
            if (tempEdit != null)
            {

                tempEdit.chanelGain = data[begincount++];
                tempEdit.channelDelay = data[begincount++] * 100 + data[begincount++];
                tempEdit.chanelPhase = data[begincount++];

                for (int i = 0; i < 8; i++)
                {
                    tempEdit.ma_eqEdit[i].eq_Filterindex = (byte)(data[begincount++] - 1);
                    int freqindex = data[begincount++] * 100 + data[begincount++];
                    tempEdit.ma_eqEdit[i].eq_freqindex = freqindex;
                    tempEdit.ma_eqEdit[i].eq_qfactorindex = data[begincount++];
                    tempEdit.ma_eqEdit[i].eq_gainindex = (byte)(72 - data[begincount++]);
                    tempEdit.ma_eqEdit[i].eq_byPass = data[begincount++];
                }

                byte lhpT = 0;
                for (int i = 9; i > 7; i--)
                {
                    lhpT = data[begincount++];
                    if (lhpT >= 4)
                        lhpT = (byte)(lhpT - 3);

                    tempEdit.ma_eqEdit[i].eq_Filterindex = lhpT;
                    int freqindex = data[begincount++] * 100 + data[begincount++];
                    tempEdit.ma_eqEdit[i].eq_freqindex = freqindex;
                    tempEdit.ma_eqEdit[i].eq_byPass = data[begincount++];
                }
                tempEdit.HLP_allByPas = data[begincount++];
                tempEdit.eqAllBypas = data[begincount++];
                ++begincount;
                ++begincount;

                tempEdit.chanelMute = data[begincount++];
            }
        }

        /// <summary>
        /// Fills the shared EQ frame buffer with one band's values and sends it; positions 11 to 18
        /// carry band index, filter+1, frequency high and low, Q index, 72 minus gain, bypass and
        /// channel.
        /// </summary>
        public static void sendCMD_EQ(byte group, byte eindex, byte Lay)
        {
            eq[11] = eindex;
            eq[12] = (byte)(m_chEdit[Lay, group].ma_eqEdit[eindex].eq_Filterindex + 1);
            eq[13] = (byte)(m_chEdit[Lay, group].ma_eqEdit[eindex].eq_freqindex / 100);
            eq[14] = (byte)(m_chEdit[Lay, group].ma_eqEdit[eindex].eq_freqindex % 100);
            // Inverse of the decode value/16−1: lay 1 is written as 32.
            eq[7] = (byte)((FinalConst.Lay + 1) * 16);
            eq[8] = FinalConst.MechinID;
            eq[15] = m_chEdit[Lay, group].ma_eqEdit[eindex].eq_qfactorindex;
            eq[16] = (byte)(72 - m_chEdit[Lay, group].ma_eqEdit[eindex].eq_gainindex);
            eq[17] = m_chEdit[Lay, group].ma_eqEdit[eindex].eq_byPass;
            eq[18] = group;
            // The checksum is the XOR of bytes 0 to 18 and the trailer at 20, stored at 19, so it
            // must be computed after every other byte is set.
            int nLen = 19;
            byte checkSum = eq[0];
            for (int i = 1; i < nLen; i++)
            {
                checkSum ^= eq[i];
            }
            checkSum ^= eq[20];
            eq[nLen] = checkSum;
            // The same static array is handed over on every call and overwritten by the next one.
            gCilent().sendByte(eq);
        }
        public static void sendCMD_HLPF(int group, int eindex, int Lay)
        {
            byte[] HLPData = new byte[6];
            // 1 marks the high-pass band and 0 the low-pass band, the test iRead_HLPF applies on
            // receive.
            HLPData[0] = (byte)(eindex == (int)EQType.dynamicHpf ? 1 : 0);

            byte filter = m_chEdit[Lay, group].ma_eqEdit[eindex].eq_Filterindex;
            // Nonzero indexes are sent raised by 3 and 0 is sent as is; iRead_HLPF undoes this.
            HLPData[1] = filter > 0 ? (byte)(filter + 3) : filter;
            HLPData[2] = (byte)(m_chEdit[Lay, group].ma_eqEdit[eindex].eq_freqindex / 100);
            HLPData[3] = (byte)(m_chEdit[Lay, group].ma_eqEdit[eindex].eq_freqindex % 100);
            HLPData[4] = m_chEdit[Lay, group].ma_eqEdit[eindex].eq_byPass;
            HLPData[5] = (byte)group;

            CMDSender.Send_Data(HLPData, (int)CMDTableSend.HLPCMD);
        }

        /// <summary>
        /// Refreshes the lay, machine and meter bytes of the shared frame, then stores at 14 the
        /// XOR of bytes 0 to 13 and the trailer at 15.
        /// </summary>
        public static void sendCMD_ack()
        {
            ack[7] = (byte)((FinalConst.Lay + 1) * 16);
            ack[8] = FinalConst.MechinID;
            ack[11] = FinalConst.MetterLay;
            ack[12] = FinalConst.MetterMechine;

            int nLen = 14;
            byte checkSum = ack[0];
            for (int i = 1; i < nLen; i++)
            {
                checkSum ^= ack[i];
            }
            checkSum ^= ack[15];
            ack[nLen] = checkSum;

            gCilent().sendByte(ack);
        }
        public static void sendCMD_online_ack()
        {
            CMDSender.sendCMD_Online_Ack();
        }

        public static void sendCMD_group(int group)
        {
            byte[] groupdata = new byte[1];
            groupdata[0] = (byte)group;
            CMDSender.Send_Data(groupdata, (int)CMDTableSend.CurrentCHCMD);
        }
        public static void sendCMD_Gain_Mute(int group, int mute)
        {
            byte[] muteValue = new byte[2];
            muteValue[0] = (byte)mute;
            muteValue[1] = (byte)group;
            CMDSender.Send_Data(muteValue, (int)CMDTableSend.MuteCMD);
        }
        public static void sendCMD_HLPF_AllByPas(byte group, byte allByPas)
        {
            byte[] data = new byte[2];
            data[0] = allByPas;
            data[1] = group;
            CMDSender.Send_Data(data, (int)CMDTableSend.HLPF_ALLBYPASS);
        }
        public static void sendCMD_EQ_AllByPas(byte group, byte allByPas)
        {
            byte[] data = new byte[2];
            data[0] = allByPas;
            data[1] = group;
            CMDSender.Send_Data(data, (int)CMDTableSend.EQ_ALLBYPASS);
        }
        public static void sendCMD_Gain()
        {
            // Sends only while FinalConst.isReady is true and then clears it, so later calls are
            // dropped until isReady is set again.
            if (FinalConst.isReady)
            {

                byte[] gain = new byte[2];
                gain[0] = m_chEdit[FinalConst.Lay, FinalConst.GroupValue].chanelGain;
                gain[1] = FinalConst.GroupValue;
                CMDSender.Send_Data(gain, (int)CMDTableSend.GainCMD);
                FinalConst.isReady = false;
            }
        }
        public static void sendCMD_Delay(int mdelay)
        {
            if (FinalConst.isReady)
            {

                byte[] delay = new byte[3];
                // Split into hundreds and remainder, 1234 gives 12 and 34, so values up to 25599
                // fit the first byte.
                delay[0] = (byte)(mdelay / 100);
                delay[1] = (byte)(mdelay % 100);
                delay[2] = FinalConst.GroupValue;

                CMDSender.Send_Data(delay, (int)CMDTableSend.DelayCMD);

                FinalConst.isReady = false;
            }
        }

        public static void sendCMD_User_Recall(int group, int Lay, int Mechine)
        {
            byte[] data = new byte[1];
            data[0] = (byte)group;
            CMDSender.Send_Data_Set_Lay_Mechine(data, (int)CMDTableSend.USERRECALLCMD, Lay, Mechine);
        }
        public static void sendCMD_EQFlat(int group)
        {
            byte[] flatdata = new byte[1];
            flatdata[0] = (byte)group;
            CMDSender.Send_Data(flatdata, (int)CMDTableSend.EQFLATCMD);
        }
        public static void sendCMD_InvertPhase(byte phase)
        {
            byte[] data = new byte[2];
            data[0] = phase;
            data[1] = FinalConst.GroupValue;

            CMDSender.Send_Data(data, (int)CMDTableSend.ChanelPhaseCMD);
        }
        public static void sendCMD_Factory_Recall(int group)
        {
            byte[] data = new byte[1];
            data[0] = (byte)group;

            CMDSender.Send_FactoryData(data, (int)CMDTableSend.FactoryRecallCMD);
        }
        /// <summary>
        /// Takes the scene of channel copygroup on lay copylay and sends it addressed to Lay and
        /// Mechine.
        /// </summary>
        public static void sendCMD_User_Presets(int copylay, int Lay, int copygroup, int Mechine)
        {
            byte[] preset = getChanelSenceData(copylay, copygroup).ToArray();

            CMDSender.Send_Data_Set_Lay_Mechine(preset, (int)CMDTableSend.UserPresetsCMD, Lay, Mechine);
        }
        /// <summary>
        /// Instance wrapper returning the same scene bytes as an array.
        /// </summary>
        public byte[] getUserPresetsData(int Lay, int group)
        {
            return getChanelSenceData(Lay, group).ToArray();
        }
        /// <summary>
        /// 得到场景复制数据发送给主机
        /// </summary>

        public static List<byte> getChanelSenceData(int Lay, int group)
        {
            // Builds 66 bytes for a non-null entry: 4 channel bytes, 8 bands of 6, 2 filter bands
            // of 4, then the two bypass flags, two zero bytes, mute and channel; an empty list is
            // returned when the grid entry is null.
            List<byte> preset = new List<byte>();
            CHEdit edit = m_chEdit[Lay, group];
            if (edit != null)
            {
                preset.Add(edit.chanelGain);
                // Delay 1234 gives 12.34, truncated to 12, and a remainder of 34.
                preset.Add((byte)((int)(edit.channelDelay / 100.0)));
                preset.Add((byte)((int)(edit.channelDelay % 100.0)));
                preset.Add(edit.chanelPhase);

                double gc = 0.0;
                byte contValue = 0;
                for (int j = 0; j < 8; j++)
                {
                    preset.Add((byte)(edit.ma_eqEdit[j].eq_Filterindex + 1));
                    gc = edit.ma_eqEdit[j].eq_freqindex;
                    preset.Add((byte)(gc / 100.0));
                    preset.Add((byte)(gc % 100.0));
                    preset.Add(edit.ma_eqEdit[j].eq_qfactorindex);
                    preset.Add((byte)(72 - edit.ma_eqEdit[j].eq_gainindex));
                    preset.Add(edit.ma_eqEdit[j].eq_byPass);
                }
                contValue = 0;
                // Band 9 comes before band 8, the order both scene readers expect.
                for (int j = 9; j > 7; j--)
                {
                    contValue = edit.ma_eqEdit[j].eq_Filterindex;
                    if (contValue > 0)
                        contValue += 3;
                    preset.Add(contValue);
                    gc = edit.ma_eqEdit[j].eq_freqindex;
                    preset.Add((byte)(gc / 100.0));
                    preset.Add((byte)(gc % 100.0));
                    preset.Add(edit.ma_eqEdit[j].eq_byPass);
                }

                preset.Add(edit.HLP_allByPas);
                preset.Add(edit.eqAllBypas);
                // Two zero placeholders that the readers step over.
                preset.Add(0);
                preset.Add(0);
                preset.Add(edit.chanelMute);
                // The scene's own group; the receiver reads it at count-3, before the frame's two
                // trailing bytes.
                preset.Add((byte)group);
                Debug.WriteLine("data lenth:" + preset.Count);
            }
            return preset;
        }
        /// <summary>
        /// Copies the array into a new list element by element, keeping the order.
        /// </summary>
        public List<byte> Debug_tolist(byte[] returnBytes)
        {
            List<byte> list = new List<byte>();
            for (int i = 0; i < returnBytes.Length; i++)
            {
                list.Add(returnBytes[i]);
            }
            return list;
        }
    }
}
