/// <summary>
/// Names the kind of value a fragment carries: EQ, delay unit or fader gain.
/// </summary>
public enum EQFragType
{
    EQ_QV,
    EQ_Gain,
    EQ_Freq,
    Delay_Ms,
    Delay_Meter,
    Delay_Feet,
    OtherType,
    Fader_Gain
}
