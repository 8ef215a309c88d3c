// Stand-in for the outside Lib.Controls.MyControls assembly (no registry serves it): the band count
// of an EQ curve and the crossover types, in the order of FinalConst.strHL_FILTER.

namespace Lib.Controls
{
    public static class FFTConstaint
    {
        /// <summary>
        /// Bands of one channel: 0 to 7 are peaking bands, 8 and 9 the two filter curves.
        /// </summary>
        public const int CEQ_MAX = 10;

        public enum XoverType
        {
            Bypass, BW6, BES6, BW12, BES12, LK12, BW18,
            BES18, BW24, BES24, LK24, BW30, BES30,
            BW36, BES36, LK36, BW42, BES42, BW48,
            BES48, LK48
        }

        private static readonly int[] slopes = { 0, 6, 6, 12, 12, 12, 18, 18, 24, 24, 24, 30, 30, 36, 36, 36, 42, 42, 48, 48, 48 };

        /// <summary>
        /// The filter type the FFT drawer takes for a crossover: its slope in dB per octave, 0 for
        /// Bypass.
        /// </summary>
        public static int getFilterWithType(XoverType type)
        {
            return slopes[(int)type];
        }
    }

    public static class StrValueTables
    {
        /// <summary>
        /// Q for each Q index: Q = (index + 20) / 100, for the indices 0 to 80.
        /// </summary>
        public static readonly double[] QVFactorTable = qFactors();

        private static double[] qFactors()
        {
            double[] table = new double[81];
            for (int i = 0; i < table.Length; i++)
                table[i] = (i + 20) / 100.0;
            return table;
        }
    }
}
