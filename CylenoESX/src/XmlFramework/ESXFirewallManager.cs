/*
 * Declares a firewall manager type whose only member is a parameterless constructor.
 */
using Cyleno.ESX.IO;

namespace Cyleno.ESX.XmlFramework
{
    public class ESXFirewallManager
    {
        public ESXFirewallManager()
        { }

    }

}
