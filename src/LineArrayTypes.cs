/*
 * Declares shared value types for the line array screens: placement records for centers, terminals
 * and boxes, a delay unit choice, the EQ filter slots, command codes, resize directions and update
 * flags.
 */
namespace LineArray
{
    public struct CenterMSG
    {
        public int centerX;
        public int centerY;
        public int centerid;
        public int centerParenid;
        public int sundry;
        public bool DrawLine;
        public bool create;
    }

    public enum DELAY_UNIT
    {
        DUnit_Ms,
        DUnit_Meter,
        DUnit_Foot
    }

    public struct LBRectMSG
    {
        public int Number;
        public int MainX;
        public int SecX;
        public int MainY;
        public int SecY;
        public int Mtype;
        public int Sectype;
        public int MID;
        public int SecID;
        public bool MdrawLine;
        public bool SecdrawLine;
        public bool visible;
    }

    public struct LineMCStatus
    {
        public bool deletestatus;
        public int MechType;
    }

    /// <summary>
    /// EQ slots 8 and 9 of a channel: the high pass and the low pass.
    /// </summary>
    public enum EQType
    {
        /// <summary>
        /// Factory_XCoreData treats bands 0-7 as parametric EQ and these two as filters.
        /// sendCMD_FACTORY_HLPF writes 0x01 for dynamicHpf and 0x00 otherwise, and
        /// iRead_FACTORY_HPLP maps 0 back to dynamicLpf.
        /// </summary>
        dynamicHpf = 8,
        dynamicLpf = 9
    }

    /// <summary>
    /// The commands that XCoreData sends through CMDSender.
    /// </summary>
    public enum CMDTableSend
    {
        /// <summary>
        /// Each member takes its value from a FinalConst command code, so those codes must be
        /// compile-time constants; two equal codes would give two names for one value.
        /// </summary>
        GainCMD = FinalConst.CMD_USER_GAIN,
        DelayCMD = FinalConst.CMD_USER_DELAY,
        HLPCMD = FinalConst.CMD_USER_HPFLPF,
        ChanelPhaseCMD = FinalConst.CMD_USER_LINE_INV,
        EQFLATCMD = FinalConst.CMD_USER_FLAT,
        HLPF_ALLBYPASS = FinalConst.CMD_USER_HLPF_BPASS,
        EQ_ALLBYPASS = FinalConst.CMD_USER_EQ_ALL_BPASS,
        USERRECALLCMD = FinalConst.CMD_USER_RECALL,
        MuteCMD = FinalConst.CMD_USER_GAIN_MUTE,
        CurrentCHCMD = FinalConst.CMD_LINEGROUP,
        UserPresetsCMD = FinalConst.CMD_USER_LOAD_PRESET,
        FactoryRecallCMD = FinalConst.CMD_FACTORY_RECALL
    }

    public enum ResizeDirection
    {
        /// <summary>
        /// Numbering starts at 1, so a zero ResizeDirection matches no named edge.
        /// </summary>
        Left = 1,
        Right = 2,
        Top = 3,
        TopLeft = 4,
        TopRight = 5,
        Bottom = 6,
        BottomLeft = 7,
        BottomRight = 8
    }

    public struct TerminalMSG
    {
        public int TerminalX;
        public int TerminalY;
        public int Terminalid;
        public int TerminalidParenid;
        public int sundry;
        public bool DrawLine;
        public bool create;
    }

    public enum UpdateFlag
    {
        Update_Local = 299,
        Update_Device = 300
    }
}
