/*
 * Plain data holders for device channel settings: EQEdit holds one equalizer band, DYNEdit one
 * dynamics block, and CHEdit groups an array of bands with one DYNEdit plus gain, delay, phase and
 * mute bytes. EQEdit, DYNEdit and CHEdit each reset through clearData and take values from another
 * instance through Copy. CHEdit passes both calls on to each of its bands and to its dynamics
 * object. The show methods format fields into one tab-separated line for Debug output.
 * Lay_Mechine, Mechine_Info and Mechine_Cg are small standalone records whose public fields are
 * set by callers.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace LineArray
{
    /// <summary>
    /// One equalizer band; XCoreData reads and writes these fields directly when decoding device
    /// frames and building outgoing ones.
    /// </summary>
    public class EQEdit
    {

        public byte eq_byPass;//0
        public byte eq_Filterindex;//1
        public byte eq_qfactorindex;//2 // 2-80; (qfactor*100)-20
        public byte eq_gainindex;//0-96
        /// <summary>
        /// Kept as an int because it is split into two bytes on the wire, hundreds then remainder,
        /// so 1250 travels as 12 and 50.
        /// </summary>
        public int eq_freqindex;//20-20000
        /// <summary>
        /// A new band starts with every field at zero, the same state clearData gives.
        /// </summary>
        public EQEdit()
        {
            clearData();
        }

        public void clearData()
        {
            eq_byPass = 0;
            eq_Filterindex = 0;
            eq_qfactorindex = 0;
            eq_gainindex = 0;
            eq_freqindex = 0;
        }
        /// <summary>
        /// Field-by-field copy into this existing object; eq must not be null, or a
        /// NullReferenceException is thrown at the first read.
        /// </summary>
        public void Copy(EQEdit eq)
        {
            this.eq_byPass = eq.eq_byPass;
            this.eq_Filterindex = eq.eq_Filterindex;
            this.eq_qfactorindex = eq.eq_qfactorindex;
            this.eq_gainindex = eq.eq_gainindex;
            this.eq_freqindex = eq.eq_freqindex;
        }
        /// <summary>
        /// Builds one tab-separated line of all five fields; Debug.WriteLine is conditional on the
        /// DEBUG symbol, so release builds write nothing.
        /// </summary>
        public void showEQEdit()
        {
            StringBuilder eqInfo = new StringBuilder();
            string str = string.Format("eq bypass index {0} \t", this.eq_byPass);
            eqInfo.Append(str);
            str = string.Format("eq filter index is :{0}\t", this.eq_Filterindex);
            eqInfo.Append(str);
            str = string.Format("eq qfactor index is :{0}\t", this.eq_qfactorindex);
            eqInfo.Append(str);
            str = string.Format("eq gain index is :{0}\t", this.eq_gainindex);
            eqInfo.Append(str);
            str = string.Format("eq freq index is :{0}\t", this.eq_freqindex);
            eqInfo.Append(str);

            Debug.WriteLine(eqInfo.ToString());
        }
    }

    public class DYNEdit
    {
        public byte dyn_threshold;
        public byte dyn_ratio;
        public byte dyn_attack;
        public int dyn_release;
        public byte dyn_bypas;
        /// <summary>
        /// Delegates to clearData so a new object and a reset one hold the same defaults.
        /// </summary>
        public DYNEdit()
        {
            clearData();
        }
        public void Copy(DYNEdit de)
        {
            this.dyn_threshold = de.dyn_threshold;
            this.dyn_ratio = de.dyn_ratio;
            this.dyn_attack = de.dyn_attack;
            this.dyn_release = de.dyn_release;
            this.dyn_bypas = de.dyn_bypas;
        }

        /// <summary>
        /// Threshold resets to 80 rather than zero; the other four fields go to zero.
        /// </summary>
        public void clearData()
        {
            dyn_threshold = 80;
            dyn_ratio = 0;
            dyn_attack = 0;
            dyn_release = 0;
            dyn_bypas = 0;
        }

        
        public void showDynEdit()
        {
            StringBuilder dynInfo = new StringBuilder();
            string str = string.Format("dyn threshold index {0} \t", this.dyn_threshold);
            dynInfo.Append(str);
            str = string.Format("dyn ratio index is :{0}\t", this.dyn_ratio);
            dynInfo.Append(str);
            str = string.Format("dyn attack index is :{0}\t", this.dyn_attack);
            dynInfo.Append(str);
            str = string.Format("dyn release index is :{0}\t", this.dyn_release);
            dynInfo.Append(str);
            str = string.Format("dyn bypass index is :{0}\t", this.dyn_bypas);
            dynInfo.Append(str);
            
            Debug.WriteLine(dynInfo.ToString());
        }
    }
    /// <summary>
    /// One channel: a band array whose length is fixed when the object is built, one dynamics
    /// block, and per-channel gain, delay, phase and mute values.
    /// </summary>
    public class CHEdit
    {        
        public EQEdit[] ma_eqEdit;
        public DYNEdit dynEdit;
        public byte chanelGain;
        public byte chanelPhase;
        public byte chanelMute;
        public byte chanelRightDelay;
        public int channelDelay;

        public byte ledLevel;
        public byte eqAllBypas;
        public byte HLP_allByPas;
        
        /// <summary>
        /// eqNum sets the band count for the life of the object; Copy and clearData both iterate
        /// this array, so it must not be swapped for one of another length.
        /// </summary>
        public CHEdit(int eqNum)
        {
            ma_eqEdit = new EQEdit[eqNum];
            for (int i = 0; i < eqNum;i++ )
            {
                ma_eqEdit[i] = new EQEdit();
            }
            dynEdit = new DYNEdit();
            
            this.channelDelay = 1;
            this.HLP_allByPas = 0;
            this.chanelGain = 0;
            this.chanelRightDelay = 0;
            this.chanelPhase = 0;
            // A fresh channel starts with mute set to 1 and delay set to 1.
            this.chanelMute = 1;
            this.eqAllBypas = 0;
        }
        /// <summary>
        /// Loops over this object's band count, so cd needs at least as many bands or an
        /// IndexOutOfRangeException is thrown; values go into the existing EQEdit and DYNEdit
        /// objects, so references held to them elsewhere stay valid.
        /// </summary>
        public void Copy(CHEdit cd)
        {
            this.chanelGain = cd.chanelGain;
            this.chanelPhase = cd.chanelPhase;
            this.chanelMute = cd.chanelMute;
            this.chanelRightDelay = cd.chanelRightDelay;
            this.channelDelay = cd.channelDelay;
            this.eqAllBypas = cd.eqAllBypas;
            this.HLP_allByPas = cd.HLP_allByPas;
            for (int i = 0; i < this.ma_eqEdit.Length; i++)
            {
                this.ma_eqEdit[i].Copy(cd.ma_eqEdit[i]);
            }
            this.dynEdit.Copy(cd.dynEdit);
        }
        /// <summary>
        /// Zeroes the channel bytes, then resets each band through EQEdit.clearData and the
        /// dynamics block through DYNEdit.clearData, which sets threshold 80.
        /// </summary>
        public void clearData()
        {
            chanelGain = 0;
            chanelPhase = 0;
            chanelMute = 0;
            eqAllBypas = 0;
            channelDelay = 0;
            HLP_allByPas = 0;
            chanelRightDelay = 0;
            for (int i = 0; i < ma_eqEdit.Length; i++)
            {
                ma_eqEdit[i].clearData();
            }
            dynEdit.clearData();
        }
        public void showGain_delay_phase_Mute()
        {
            StringBuilder chanelInfo = new StringBuilder();
            string chanelString = string.Format("channel gain index {0} \t", this.chanelGain);
            chanelInfo.Append(chanelString);
            chanelString = string.Format("chanel Delay right  is :{0} ", this.chanelRightDelay);
            chanelInfo.Append(chanelString);
            chanelString = string.Format("chanel Delay left is :{0} ", this.channelDelay);
            chanelInfo.Append(chanelString);
            chanelString = string.Format("chanel phase index is :{0}\t", this.chanelPhase);
            chanelInfo.Append(chanelString);
            chanelString = string.Format("chanel mute index is :{0}\t", this.chanelMute);
            chanelInfo.Append(chanelString);
            chanelString = string.Format("all eqbypass  is :{0}\t", this.eqAllBypas);
            chanelInfo.Append(chanelString);
            Debug.WriteLine(chanelInfo.ToString());
        }
        /// <summary>
        /// Writes each band first, then the dynamics block, then the channel summary line.
        /// </summary>
        public void showInfo()
        {
            for (int i = 0; i < ma_eqEdit.Length; i++)
                ma_eqEdit[i].showEQEdit();
            dynEdit.showDynEdit();
            showGain_delay_phase_Mute();
            
        }
    }

    

    /// <summary>
    /// A lay and machine number pair; the parameterless constructor leaves both at zero.
    /// </summary>
    public class Lay_Mechine
    {
        public int Lay = 0;
        public int Mechine = 0;
        public Lay_Mechine()
        {
            this.Lay = 0;
            this.Mechine = 0;
        }
        public Lay_Mechine(int lay, int mechine)
        {
            this.Lay = lay;
            this.Mechine = mechine;

        }
    }

    /// <summary>
    /// Holds a single status flag that starts false.
    /// </summary>
    public class Mechine_Info
    {
        public bool status = false;
        public Mechine_Info()
        {
        }
    }

    /// <summary>
    /// One machine's record of numeric settings and flags.
    /// </summary>
    public class Mechine_Cg
    {
        public byte group;//1
        public int mechine;//2
        public int Line;//3
        public int mute;//4
        public int MIFMute;//5
        public int RomModel;//6
        public int Temp;//7
        public int protect;//8
        public int Sign;//9
        public bool select;
        public bool status;
        public bool Muteselect;//10
        public int Limiter;//11
        public string name;//12
        public string version;//13
        public bool Is_New_MCU;//14

        public Mechine_Cg()
        {
            clearData();
        }
        /// <summary>
        /// Sets mute and MIFMute to 1 and the other numeric fields and flags to zero or false;
        /// name, version and Is_New_MCU are not touched, so they stay at their defaults on a new
        /// object and keep earlier values after a reset.
        /// </summary>
        public void clearData()
        {
            group = 0;
            mechine = 0;
            Line = 0;
            Temp = 0;
            protect = 0;
            status = false;
            select = false;
            mute = 1;
            MIFMute = 1;//同步
            Muteselect = false;
            Limiter = 0;
            Sign = 0;
            RomModel = 0;
        }
    }
}
