/*
 * Binary search over buf[0..length-1], assumed ascending, for mvalue: it returns the index of an
 * exact match, otherwise the index b where the range stopped narrowing.
 */
namespace LineArray.FFTControl
{
    public class HalfSearcher
    {
        static public int search(double[] buf, int length, double mvalue)
        {
            int a;
            int b = 0;
            int e = length - 1;

            // Example: with buf {1,3,5,7}, length 4 and mvalue 4, a=1 (3<4) sets b=2, then a=2
            // (5>4) sets e=1, so the loop ends and returns 2. Length 0 skips the loop and returns
            // 0.
            while (b < e)
            {
                a = (b + e) / 2;
                    if( buf[a] < mvalue)
                    {
                        b = a + 1;
                    }
                    else if( buf[a] > mvalue)
                    {
                        e = a - 1;
                    }
                    else{
                        return a; //find it
                    }
            }
            return b;
        }
    };
}
