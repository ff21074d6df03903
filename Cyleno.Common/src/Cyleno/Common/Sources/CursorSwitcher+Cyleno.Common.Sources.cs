/*
 * Swaps the cursor for the lifetime of a using block. The constructor saves the current cursor,
 * either the global Cursor.Current or a given form's Cursor. Dispose restores the saved cursor to
 * the same place.
 */
using System;

using System.Windows.Forms;

namespace Cyleno.Common.Sources
{
	public class CursorSwitcher : IDisposable
	{
		public CursorSwitcher(Cursor newCursor)
		{
			m_oldCursor = Cursor.Current;
			Cursor.Current = newCursor;
		}

		public CursorSwitcher(Cursor newCursor, Form cursorOwner)
		{
			m_cursorOwner = cursorOwner;
			m_oldCursor = m_cursorOwner.Cursor;
			m_cursorOwner.Cursor = newCursor;
		}

		void IDisposable.Dispose()
		{
			if (m_cursorOwner != null)
			{
				m_cursorOwner.Cursor = m_oldCursor;
			}
			else
			{
				Cursor.Current = m_oldCursor;
			}
		}

		private Form m_cursorOwner;
		private Cursor m_oldCursor;
	}
}
