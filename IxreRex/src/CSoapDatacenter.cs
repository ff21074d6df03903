namespace IxreRex
{
    /// <summary>
    /// SOAP datacenter. 
    /// </summary>
    public class CSoapDatacenter
    {
        /// <summary>
        /// Only the string reference is stored. Name always returns an empty string, so Reference
        /// is the identifying value.
        /// </summary>
        private string _referense;

        /// <summary>
        /// VI string reference.
        /// </summary>
        public string Reference
        {
            get { return _referense; }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return "";
            }
        }

        internal CSoapDatacenter(string referense)
        {
            _referense = referense;
        }
    }
}
