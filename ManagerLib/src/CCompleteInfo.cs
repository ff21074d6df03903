namespace SyraVo
{
    /// <summary>
    /// Complete information
    /// </summary>
    public class CCompleteInfo
    {
        /// <summary>
        /// Holds no data; only its type is carried.
        /// </summary>
        public CCompleteInfo()
        {
        }
    }
}
