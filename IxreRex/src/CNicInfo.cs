using System.Collections.Generic;

namespace IxreRex
{
    /// <summary>
    /// Holds the data of one guest NIC. IpAddresses is never null, and the constructor copies the
    /// given array into a new list.
    /// </summary>
    public class CNicInfo
    {
        /// <summary>
        /// Network name.
        /// </summary>
        public readonly string Network;

        /// <summary>
        /// MAC address.
        /// </summary>
        public readonly string MacAddress;

        /// <summary>
        /// IP addresses collection.
        /// </summary>
        public readonly List<string> IpAddresses; // list of string

        /// <summary>
        /// Is NIC connected to network.
        /// </summary>
        public readonly bool _connected;


        /// <summary>
        /// Is NIC connected to network.
        /// </summary>
        public bool Connected
        {
            get
            {
                if (!_connected)
                    return false;

                if (IpAddresses.Count == 1 && IpAddresses[0] == "0.0.0.0")
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Init ctor.
        /// </summary>
        public CNicInfo(string network, string macAddress, string[] ipAddresses, bool connected)
        {
            Network = network;
            MacAddress = macAddress;
            _connected = connected;

            if (ipAddresses != null)
            {
                IpAddresses = new List<string>(ipAddresses);
                return;
            }

            IpAddresses = new List<string>();
        }

        /// <summary>
        /// Creator.
        /// </summary>
        public static CNicInfo Create(VimApi.GuestNicInfo gni)
        {
            return new CNicInfo(gni.network, gni.macAddress, gni.ipAddress, gni.connected);
        }

        /// <summary>
        /// Creates list of CNicInfo objects.
        /// </summary>
        public static List<CNicInfo> Create(VimApi.GuestNicInfo[] guestNicInfos)
        {
            List<CNicInfo> collection = new List<CNicInfo>();
            // A null array yields an empty list, not null.
            if (guestNicInfos != null)
            {
                foreach (VimApi.GuestNicInfo gni in guestNicInfos)
                {
                    collection.Add(Create(gni));
                }
            }
            return collection;
        }
    }
}
