using System;
using System.IO;
using System.Resources;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    public class LicenseManagerTests
    {
        /// <summary>
        /// The licence engine (stand-in) grants nothing: the offered file is refused by the
        /// validation before it is installed, with the message for a state the manager does not know.
        /// </summary>
        [Fact]
        public void InstallingLicenceFileIsRefused()
        {
            string file = Path.GetTempFileName();
            try
            {
                CLicenseManager manager = new CLicenseManager(null);
                CLicenseException e = Assert.Throws<CLicenseException>(() => manager.Install(file));
                string message = new ResourceManager("ManagerLib.Properties.Resources", typeof(CLicenseManager).Assembly).GetString("LicenseUnknown");
                Assert.Equal(string.Format(message, Environment.NewLine), e.Message);
                Assert.Equal(veComLic.LicStatus.LIC_Empty, manager.Status);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
