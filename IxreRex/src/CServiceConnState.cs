/*
 * Holds a connection spec and up to three service sessions, each built from the spec on the first
 * read of its property unless one was already set or passed in. Dispose releases only the sessions
 * that exist. A static check decides whether an exception may be retried.
 */
using System;

using VimApi;

namespace IxreRex
{
	internal class CServiceConnState : IDisposable
	{
		public const int OPERATION_RETRY_DELAY = 3000;
		public const int OPERATION_RETRY_COUNT = 2;

		public CServiceConnSpec _connSpec;

		private CServiceSession20 _serviceSession20;

		private CServiceSession25 _serviceSession25;

		private CServiceSession25Int _serviceSession25Int;

		public CServiceConnSpec ConnSpec
		{
			get { return _connSpec; }
		}

		public CServiceSession20 ServiceSession20
		{
			get
			{
				// A null field, whether never filled or set to null, makes this read build a new
				// session from the spec.
				if (_serviceSession20 == null)
				{
					_serviceSession20 = CServiceSession20.Create(_connSpec);
				}
				return _serviceSession20;
			}
			set { _serviceSession20 = value; }
		}

		public CServiceSession25 ServiceSession25
		{
			get
			{
				if (_serviceSession25 == null)
				{
					_serviceSession25 = CServiceSession25.Create(_connSpec);
				}
				return _serviceSession25;
			}
			set { _serviceSession25 = value; }
		}

		public CServiceSession25Int ServiceSession25Int
		{
			get
			{
				if (_serviceSession25Int == null)
				{
					_serviceSession25Int = CServiceSession25Int.Create(_connSpec);
				}
				return _serviceSession25Int;
			}
			set { _serviceSession25Int = value; }
		}

		public CServiceConnState(CServiceConnSpec connSpec, CServiceSession20 serviceSession20)
		{
			_connSpec = connSpec;
			_serviceSession20 = serviceSession20;
		}

		/// <summary>
		/// Release the service sessions.
		/// </summary>
		public void Dispose()
		{
			if (_serviceSession20 != null)
			{
				_serviceSession20.Dispose();
				// Clearing the field means a later read of the property creates a fresh session
				// rather than returning a disposed one.
				_serviceSession20 = null;
			}
			if (_serviceSession25 != null)
			{
				_serviceSession25.Dispose();
				_serviceSession25 = null;
			}
			if (_serviceSession25Int != null)
			{
				_serviceSession25Int.Dispose();
				_serviceSession25Int = null;
			}
		}

		/// <summary>
		/// Every error except the restricted version fault may be retried.
		/// </summary>
		public static bool IsRetryableException(Exception ex)
		{
			// Compare returns zero on a case-insensitive match, so only that exact message yields
			// false.
			return String.Compare(ex.Message, "fault.RestrictedVersion.summary", ignoreCase: true) != 0;
		}
	}
}
