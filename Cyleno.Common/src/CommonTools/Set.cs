using System.Collections.Generic;

namespace CommonTools
{
	/// <summary>
	/// A set of distinct items.
	/// </summary>
	public class Set<T>
	{
		private readonly HashSet<T> _items = new HashSet<T>();

		public void Add(T item)
		{
			_items.Add(item);
		}

		public bool Exist(T item)
		{
			return _items.Contains(item);
		}
	}
}
