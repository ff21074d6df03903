using System;

namespace SyraVo
{
	/// <summary>
	/// Logs the start event on the VM when created and the stop event when disposed, so a VM's
	/// processing is always closed in its event log.
	/// </summary>
	class CAutoVmEventLogger : IDisposable
	{
		private CVmEventLogger _logger;

		public CAutoVmEventLogger(CVmEventLogger logger)
		{
			_logger = logger;
			_logger.LogStart();
		}

		public void Dispose()
		{
			_logger.LogStop();
		}
	}
}
