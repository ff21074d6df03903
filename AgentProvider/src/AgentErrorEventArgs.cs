using System;

namespace AgentProvider
{
	/// <summary>
	/// Carries the error text of an agent error event.
	/// </summary>
	public class AgentErrorEventArgs : System.EventArgs
	{
		public string Error;
		
		public AgentErrorEventArgs (string err)
		{
			Error = err;
		}
	}
}
