using System;

namespace ElviVia
{
	/// <summary>
	/// Direction of an scp transfer. ToRemote is Put under another name.
	/// </summary>
	public enum SCPDirection
	{
		Put,
		Get,
		ToRemote = Put
	}
}
