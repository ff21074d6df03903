using System;
using System.Net;
using CommonTools;

namespace IxreRex
{
    internal class NetCredential : ICredentials
    {
        private NetworkCredential _creds;

        public NetCredential(string user, string password)
        {
            string domain = "";
            // "CORP\alice" gives domain "CORP" and user "alice"; "alice" or "a\b\c" gives another
            // count, so the user string is kept whole with an empty domain.
            string[] arr = user.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length == 2)
            {
                domain = arr[0];
                user = arr[1];
            }
            _creds = new NetworkCredential(user, password, domain);
        }

        #region ICredentials Members

        /// <summary>
        /// Ignores both arguments and returns the same stored credential for any URI and
        /// authentication type.
        /// </summary>
        public NetworkCredential GetCredential(Uri uriObj, string authenticationType)
        {
            return _creds;
        }

        #endregion
    }
}
