/*
 * Percent returns current as a whole percentage of total, truncated toward zero. It returns 0 when
 * total is zero or negative, which avoids a division by zero.
 */
namespace CommonTools
{
    public class MathEx
    {
        public static int Percent(long current, long total)
        {
            if (total <= 0)
            {
                return 0;
            }

            return (int)(((double)current) * 100 / ((double)total) );
        }
    }
}
