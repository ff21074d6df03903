using System.Threading;

namespace CommonTools.Caching
{
	/// <summary>
	/// An object shared through a cache and counted by reference: it starts with one reference,
	/// each AddRef adds one, and the Release that drops the last one closes it.
	/// </summary>
	public abstract class CachableObject
	{
		private int _refCount = 1;

		public abstract void close();

		public void AddRef()
		{
			Interlocked.Increment(ref _refCount);
		}

		public void Release()
		{
			if (Interlocked.Decrement(ref _refCount) == 0)
			{
				close();
			}
		}
	}
}
