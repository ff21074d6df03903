using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VimApi;
using Xunit;

namespace Cyleno.Tests.VimProxies
{
    /// <summary>
    /// The VI proxy against a loopback listener that plays back one RetrieveProperties answer: the
    /// subtypes a real host sends by xsi:type inside typed members (controllers, CD-ROM and network
    /// backings in a VM's device list, typed file entries, a failed task's fault) must come back as
    /// their own classes; one unknown name makes the whole answer unreadable.
    /// </summary>
    public class VimServiceWireTests : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly VimService _service = new VimService();
        string _answer;

        public VimServiceWireTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/sdk/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            _service.Url = "http://127.0.0.1:" + port + "/sdk";
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = _listener.GetContext();
                    new StreamReader(c.Request.InputStream).ReadToEnd();
                    byte[] b = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><soapenv:Body><RetrievePropertiesResponse xmlns=\"urn:vim2\">" + _answer + "</RetrievePropertiesResponse></soapenv:Body></soapenv:Envelope>");
                    c.Response.ContentType = "text/xml; charset=utf-8";
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }   // listener stopped
        }

        public void Dispose()
        {
            _listener.Close();
        }

        static ManagedObjectReference Mor(string type, string value)
        {
            return new ManagedObjectReference() { type = type, Value = value };
        }

        [Fact]
        public void AnswerSubtypesComeBackAsTheirClasses()
        {
            _answer = "<returnval><obj type=\"VirtualMachine\">16</obj>" +
                "<propSet><name>config.hardware.device</name><val xsi:type=\"ArrayOfVirtualDevice\">" +
                "<VirtualDevice xsi:type=\"VirtualIDEController\"><key>200</key><deviceInfo><label>IDE 0</label><summary>IDE 0</summary></deviceInfo><busNumber>0</busNumber><device>3000</device></VirtualDevice>" +
                "<VirtualDevice xsi:type=\"VirtualLsiLogicController\"><key>1000</key><deviceInfo><label>SCSI 0</label><summary>LSI</summary></deviceInfo><busNumber>0</busNumber><device>2000</device><sharedBus>noSharing</sharedBus></VirtualDevice>" +
                "<VirtualDevice xsi:type=\"VirtualCdrom\"><key>3000</key><deviceInfo><label>CD/DVD Drive 1</label><summary>Remote</summary></deviceInfo><backing xsi:type=\"VirtualCdromRemotePassthroughBackingInfo\"><deviceName></deviceName><exclusive>false</exclusive></backing></VirtualDevice>" +
                "<VirtualDevice xsi:type=\"VirtualE1000\"><key>4000</key><deviceInfo><label>Network Adapter 1</label><summary>VM Network</summary></deviceInfo><backing xsi:type=\"VirtualEthernetCardNetworkBackingInfo\"><deviceName>VM Network</deviceName></backing><addressType>generated</addressType></VirtualDevice>" +
                "<VirtualDevice xsi:type=\"VirtualDisk\"><key>2000</key><deviceInfo><label>Hard Disk 1</label><summary>8 GB</summary></deviceInfo><backing xsi:type=\"VirtualDiskFlatVer2BackingInfo\"><fileName>[ds1] vm1/vm1.vmdk</fileName><diskMode>persistent</diskMode></backing><controllerKey>1000</controllerKey><unitNumber>0</unitNumber><capacityInKB>8388608</capacityInKB></VirtualDevice>" +
                "</val></propSet>" +
                "<propSet><name>info</name><val xsi:type=\"TaskInfo\"><key>haTask-1</key><task type=\"Task\">haTask-1</task><state>error</state><error><fault xsi:type=\"FileNotFound\"><file>[ds1] gone</file></fault><localizedMessage>File [ds1] gone was not found</localizedMessage></error></val></propSet>" +
                "<propSet><name>result</name><val xsi:type=\"HostDatastoreBrowserSearchResults\"><folderPath>[ds1] vm1</folderPath>" +
                "<file xsi:type=\"FolderFileInfo\"><path>sub</path></file><file xsi:type=\"VmDiskFileInfo\"><path>vm1.vmdk</path><fileSize>512</fileSize></file><file><path>vmware.log</path><fileSize>7</fileSize></file></val></propSet>" +
                "</returnval>";

            ObjectContent[] oc = _service.RetrieveProperties(Mor("PropertyCollector", "ha-property-collector"), new PropertyFilterSpec[] { new PropertyFilterSpec() });

            VirtualDevice[] devices = (VirtualDevice[])oc[0].propSet[0].val;
            Assert.Equal(new[] { "VirtualIDEController", "VirtualLsiLogicController", "VirtualCdrom", "VirtualE1000", "VirtualDisk" }, devices.Select(d => d.GetType().Name).ToArray());
            VirtualDisk disk = (VirtualDisk)devices[4];
            Assert.Equal("[ds1] vm1/vm1.vmdk", ((VirtualDiskFlatVer2BackingInfo)disk.backing).fileName);
            Assert.Equal(8388608L, disk.capacityInKB);

            TaskInfo task = (TaskInfo)oc[0].propSet[1].val;
            Assert.Equal(TaskInfoState.error, task.state);
            Assert.IsType<FileNotFound>(task.error.fault);
            Assert.Equal("File [ds1] gone was not found", task.error.localizedMessage);

            HostDatastoreBrowserSearchResults found = (HostDatastoreBrowserSearchResults)oc[0].propSet[2].val;
            Assert.IsType<FolderFileInfo>(found.file[0]);
            Assert.IsType<VmDiskFileInfo>(found.file[1]);
            Assert.Equal(7L, found.file[2].fileSize);
        }
    }
}
