using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AgentProvider;
using ElviVia;
using Xunit;

namespace Cyleno.Tests
{
	/// <summary>
	/// The server agent on the loopback SSH host (uploaded by SCP and started over SSH by
	/// CSshAgentFactory), the client agent on this machine.
	/// </summary>
	[Collection("ssh")]
	public class SshAgentTests : IDisposable
	{
		private readonly SshHost _ssh;
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "agents-" + Guid.NewGuid().ToString("N"));

		public SshAgentTests(SshHost ssh)
		{
			_ssh = ssh;
			Directory.CreateDirectory(_dir);
			// The agent on the SSH host runs as the test account.
			System.Diagnostics.Process.Start("chmod", "777 " + _dir).WaitForExit();
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		private CSshConnection Connect()
		{
			return new CSshConnection(_ssh.Host, _ssh.Port, _ssh.User, _ssh.Password, false, "", false);
		}

		[Fact]
		public void PutAndGetWithTheSshHost()
		{
			byte[] data = new byte[300000];
			new Random(1).NextBytes(data);
			string local = Path.Combine(_dir, "local.bin"), remote = Path.Combine(_dir, "remote.bin"), back = Path.Combine(_dir, "back.bin");
			File.WriteAllBytes(local, data);
			int lastPercent = -1;
			using (CSshConnection conn = Connect())
			using (BackupClient client = BackupClient.StartClientServer(
				new CSshAgentOptions(conn, new TransferOpts(), "test"), BackupClientTests.Local(), false))
			{
				client.OnCopyProgress += (s, e) => lastPercent = e.Progress;
				client.Put(local, remote);
				Assert.Equal(100, lastPercent);
				client.Get(remote, back);
			}
			Assert.Equal(data, File.ReadAllBytes(remote));
			Assert.Equal(data, File.ReadAllBytes(back));
		}

		[Fact]
		public void FirewallPortOfServerAgentIsOpenedAndClosed()
		{
			// The esxcfg-firewall stand-in on the PATH of the SSH sessions, with an empty port list.
			const string firewall = "/usr/local/bin/esxcfg-firewall", state = "/tmp/esxcfg-firewall.state";
			File.Copy(StandIn(), firewall, true);
			System.Diagnostics.Process.Start("chmod", "755 " + firewall).WaitForExit();
			File.Delete(state);
			try
			{
				using (CSshConnection conn = Connect())
				using (BackupClient client = BackupClient.StartClientServer(
					new CSshAgentOptions(conn, new TransferOpts(2500, 5000, 30000, false, 65536, true), "test"), BackupClientTests.Local(), false))
				{
					Assert.Matches(@"^\d+,tcp,in,", File.ReadAllLines(state).Single());
				}
				Assert.Empty(File.ReadAllLines(state));
			}
			finally
			{
				File.Delete(firewall);
				File.Delete(state);
			}
		}

		private static string StandIn([CallerFilePath] string source = "")
		{
			return Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs", "esxcfg-firewall", "esxcfg-firewall");
		}
	}
}
