using System;
using System.Text.RegularExpressions;
using ElviVia.SSHC;
using Renci.SshNet;

namespace ElviVia
{
	public static class ExecUtils
	{
		private static readonly TimeSpan SU_TIMEOUT = TimeSpan.FromSeconds(30);

		/// <summary>
		/// Runs a command as root and returns its output. A connection that needs no elevation runs
		/// it as is; otherwise su asks for the root password on a terminal, or sudo runs it when no
		/// root password is stored.
		/// </summary>
		/// <exception cref="SSHException">The command cannot be run as root or fails.</exception>
		public static string RunSU(CSshConnection conn, string cmd)
		{
			if (!conn.NeedToElevate)
			{
				return Run(conn, cmd);
			}
			if (String.IsNullOrEmpty(conn.RootPassword))
			{
				return Run(conn, "sudo sh -c " + Quote(cmd));
			}

			using (ShellStream shell = conn.Connection.Client.CreateShellStream("dumb", 200, 24, 800, 600, 4096))
			{
				// The quotes in the marker keep the terminal's echo of the line from matching it. The
				// shell is left open for Dispose to close: a shell that exits closes the channel from
				// the host's side while Dispose closes it from ours, and the two can deadlock.
				shell.WriteLine("LC_ALL=C su root -c " + Quote(cmd + "; echo __SU\"\"_END_$?"));

				Regex prompt = new Regex(@"[Pp]assword:\s*$|__SU_END_(\d+)");
				string text = shell.Expect(prompt, SU_TIMEOUT);
				if (text != null && !prompt.Match(text).Groups[1].Success)
				{
					shell.WriteLine(conn.RootPassword);
					text = shell.Expect(new Regex(@"__SU_END_(\d+)|(failure|incorrect|[Ss]orry)[^\n]*"), SU_TIMEOUT);
				}
				Match end = text == null ? Match.Empty : Regex.Match(text, @"__SU_END_(\d+)");
				if (!end.Success)
				{
					throw new SSHException(String.Format("su to root failed: {0}", text == null ? "timed out" : text.Trim()));
				}
				string output = text.Substring(0, end.Index);
				if (end.Groups[1].Value != "0")
				{
					throw new SSHException(String.Format("Command \"{0}\" failed as root ({1}): {2}", cmd, end.Groups[1].Value, output.Trim()));
				}
				return output;
			}
		}

		private static string Run(CSshConnection conn, string cmd)
		{
			LibFactory.FullAnswer fa = LibFactory.RunCommand(conn, cmd);
			if (fa.StdError.Length != 0)
			{
				throw new SSHException(String.Format("Command \"{0}\" failed: {1}", cmd, fa.StdError));
			}
			return fa.Answer;
		}

		/// <summary>
		/// Single-quotes a shell word: a'b becomes 'a'\''b'.
		/// </summary>
		private static string Quote(string s)
		{
			return "'" + s.Replace("'", "'\\''") + "'";
		}
	}
}
