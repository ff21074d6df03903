using System.Collections.Generic;
using CommonTools;
using IxreRex;
using Xunit;

namespace Cyleno.Tests.SoapLayer
{
    /// <summary>
    /// The guest OS string kept in the database and the datastore path links of the reports.
    /// </summary>
    public class SoapSlipTests
    {
        [Fact]
        public void GuestOsRoundTripsThroughItsString()
        {
            CGuestOs os = new CGuestOs(CGuestOs.EId.winNetEnterpriseGuest, "Windows Server 2003", CGuestOs.EFamily.WindowsGuest,
                VimApi.VirtualMachineToolsStatus.toolsOk, "7", CGuestOs.EState.Running, "guest1", "", new List<CNicInfo>());
            CGuestOs back = CGuestOs.Create(os.AsString());
            Assert.Equal(CGuestOs.EId.winNetEnterpriseGuest, back.Id);
            Assert.Equal(CGuestOs.EState.Running, back.State);
            Assert.Equal(VimApi.VirtualMachineToolsStatus.toolsOk, back.ToolsStatus);
            Assert.Equal("guest1", back.HostName);
        }

        [Fact]
        public void BadSoapPathLinkNamesTheLink()
        {
            CommonException e = Assert.Throws<CommonException>(() => CSoapPath.CreateFromLink("<datacenterRef>dc</datacenterRef>"));
            Assert.Contains("<datacenterRef>dc</datacenterRef>", e.Message);
        }
    }
}
