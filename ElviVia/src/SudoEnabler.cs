using System;

namespace ElviVia
{
	/// <summary>
	/// While it lives, the connection's user may run sudo with no password: the constructor adds a
	/// sudoers rule for the user as root (with the root password), Dispose removes that rule.
	/// </summary>
	public class SudoEnabler : IDisposable
	{
		private const string SUDOERS = "/etc/sudoers";

		private CSshConnection _conn;
		private readonly string _tag;

		public SudoEnabler(CSshConnection conn)
		{
			_conn = conn;
			_tag = "sudoenabler-" + Guid.NewGuid().ToString("N");
			ExecUtils.RunSU(conn, String.Format("echo '{0} ALL=(ALL) NOPASSWD: ALL #{1}' >> {2}", conn.User, _tag, SUDOERS));
		}

		public void Dispose()
		{
			if (_conn != null)
			{
				ExecUtils.RunSU(_conn, String.Format("sed -i '/#{0}$/d' {1}", _tag, SUDOERS));
				_conn = null;
			}
		}
	}
}
