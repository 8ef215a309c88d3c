/*
 * Declares the high/low pass filter codes and a two-value line selector for the FFT display.
 */
using System.Windows;
using System.Windows.Controls;
namespace LineArray.FFTControl
{
    /// <summary>
    /// Codes run consecutively from 0xA (bypass) to 0x24, grouped by slope: 6 dB has one low and
    /// one high pass, and each of 12, 24 and 36 dB lists four low pass kinds and then four high
    /// pass kinds.
    /// </summary>
    public enum HLPassType
    {
        HLBYPASS = 0xA,
        LP6dB = 0xB,
        HP6dB = 0xC,
        BWLP12dB = 0xD,
        BESLP12dB = 0xE,
        LKLP12dB = 0xF,
        CHVLP12dB = 0x10,
        BWHP12dB = 0x11,
        BESHP12dB = 0x12,
        LKHP12dB = 0x13,
        CHVHP12dB = 0x14,
        BWLP24dB = 0x15,
        BESLP24dB = 0x16,
        LKLP24dB = 0x17,
        CHVLP24dB = 0x18,
        BWHP24dB = 0x19,
        BESHP24dB = 0x1A,
        LKHP24dB = 0x1B,
        CHVHP24dB = 0x1C,
        BWLP36dB = 0x1D,
        BESLP36dB = 0x1E,
        LKLP36dB = 0x1F,
        CHVLP36dB = 0x20,
        BWHP36dB = 0x21,
        BESHP36dB = 0x22,
        LKHP36dB = 0x23,
        CHVHP36dB = 0x24,

    }



    public enum FFT_LineType
    {
        LineI,
        LineII
    }

}
