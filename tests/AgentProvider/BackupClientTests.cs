using System;
using System.IO;
using System.Linq;
using AgentProvider;
using CommonTools;
using Xunit;

namespace Cyleno.Tests
{
	/// <summary>
	/// The archive jobs of BackupClient, with both agents (the stand-in agent program) started on
	/// this machine by CLocalAgentFactory.
	/// </summary>
	public class BackupClientTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "agents-" + Guid.NewGuid().ToString("N"));

		public BackupClientTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		private string P(string name)
		{
			return Path.Combine(_dir, name);
		}

		internal static IAgentOptions Local()
		{
			return new CLocalAgentOptions(new TransferOpts(), "test");
		}

		[Fact]
		public void BackupTwiceWithRollbackThenRestoresBothVersions()
		{
			string file = P("disk.vmdk"), vbk = P("vm.vbk"), vrb = P("vm1.vrb");
			File.WriteAllText(file, "first");
			using (BackupClient client = BackupClient.StartClientServer(Local(), Local(), false))
			{
				client.BackupFile(file, vbk, "vm", "disk.vmdk", "");
				File.WriteAllText(file, "second version");
				client.BackupFile(file, vbk, "vm", "disk.vmdk", vrb);

				var list = client.GetFileDirectory(vbk);
				Assert.Equal("vm/disk.vmdk", list.Single().Name.Trim());
				Assert.Equal(14, list.Single().Size);

				client.Restore(P("latest"), vbk, "vm", "disk.vmdk", null);
				client.Restore(P("before"), vbk, "vm", "disk.vmdk", new[] { vrb });
			}
			Assert.Equal("second version", File.ReadAllText(P("latest")));
			Assert.Equal("first", File.ReadAllText(P("before")));
		}

		[Fact]
		public void PatchUndirAndDeleteKeepWhatTheyUndo()
		{
			string file = P("disk.vmdk"), vbk = P("vm.vbk"), vrb = P("vm1.vrb"), running = P("running.rbk");
			File.WriteAllText(file, "first");
			using (BackupClient client = BackupClient.StartClient(Local()))
			{
				client.BackupFile(file, vbk, "vm", "disk.vmdk", "");
				File.WriteAllText(file, "second");
				client.BackupFile(file, vbk, "vm", "disk.vmdk", vrb);

				// back to the first state, keeping the second in the running rollback; then undone
				client.Patch(vbk, "vm", "disk.vmdk", new[] { vrb }, running);
				client.Restore(P("patched"), vbk, "vm", "disk.vmdk", null);
				client.Undir(vbk, "vm", running);
				client.Restore(P("undone"), vbk, "vm", "disk.vmdk", null);

				// a file deleted with a rollback comes back from it
				client.DeleteFromBackup(vbk, "vm", "disk.vmdk", P("del.rbk"));
				Assert.Empty(client.GetFileDirectory(vbk));
				client.Undir(vbk, "vm", P("del.rbk"));
				Assert.Single(client.GetFileDirectory(vbk));
			}
			Assert.Equal("first", File.ReadAllText(P("patched")));
			Assert.Equal("second", File.ReadAllText(P("undone")));
		}

		[Fact]
		public void TextIntoAndOutOfArchive()
		{
			// Longer than the 16 KiB after which CStringToStdioAdapter marks the text.
			string text = "<summary>" + new string('x', 40000) + "</summary>";
			using (BackupClient client = BackupClient.StartClient(Local()))
			{
				client.Text2Tar(text, P("vm.vbk"), "vm", "summary.xml");
				Assert.Equal(text, client.Tar2Text(P("vm.vbk"), "vm", "summary.xml"));
			}
		}

		[Fact]
		public void RcmdBrowsesReadsAndWritesThisMachine()
		{
			File.WriteAllText(P("a.txt"), "one\r\ntwo");
			Directory.CreateDirectory(P("sub"));
			using (WinRcmdProtocol rcmd = ((IWinRcmdFactory)new CLocalAgentFactory((CLocalAgentOptions)Local())).StartRcmd("CylenoRcmdService"))
			{
				Assert.Equal(new[] { "sub", "a.txt" }, rcmd.BrowseDirectory(_dir).Select(f => f.Name));
				Assert.Equal("one\ntwo", rcmd.ReadTextFile(P("a.txt")));
				// a CR LF pair ends one line
				rcmd.WriteTextFile(P("b.txt"), "one\r\ntwo");
			}
			Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(P("b.txt")));
		}

		[Fact]
		public void BackupOfMissingFileFailsAndLeavesArchive()
		{
			string file = P("disk.vmdk"), vbk = P("vm.vbk");
			File.WriteAllText(file, "first");
			using (BackupClient client = BackupClient.StartClientServer(Local(), Local(), false))
			{
				client.BackupFile(file, vbk, "vm", "disk.vmdk", "");
				var e = Assert.Throws<CommonException>(() => client.BackupFile(P("missing"), vbk, "vm", "other", ""));
				Assert.Equal("Backup failed", e.Message);
				Assert.StartsWith("Client error:", e.InnerException.Message);
			}
			using (BackupClient client = BackupClient.StartClient(Local()))
			{
				Assert.Equal("vm/disk.vmdk", client.GetFileDirectory(vbk).Single().Name.Trim());
			}
		}
	}
}
