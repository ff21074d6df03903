/*
 * Builds an in-memory tree of log messages and renders it as indented text. A cursor record starts
 * at an empty root. AddLog appends a child under the cursor, NewLevel moves the cursor into the
 * most recently added child, and SaveLevel or ReleaseLevel move it back up to the parent.
 */
using System.Collections.Generic;
using System.Text;

namespace CommonTools
{
	public class LogMemory
	{
		public LogMemory()
		{
			co_Top = new LogRecord(null, "", 0);
			co_Current = co_Top;
		}

		public void AddLog(string message)
		{
			AddLog("{0}", message);
		}
		public void AddLog(string format, params object[] args)
		{
			co_Current.AddLog(string.Format(format, args));
		}

		/// <summary>
		/// At least one message must have been logged at the current level first; with no children
		/// LastChild reads index -1 and throws ArgumentOutOfRangeException.
		/// </summary>
		public void NewLevel()
		{
			co_Current = co_Current.LastChild;
		}

		public void SaveLevel()
		{
			// At the root there is no parent, so the cursor stays where it is.
			if (co_Current.HasParent)
				co_Current = co_Current.Parent;
		}

		/// <summary>
		/// Unlike SaveLevel, this discards the messages logged under the level being left, though
		/// that level's own record stays in its parent. At the root it does nothing.
		/// </summary>
		public void ReleaseLevel()
		{
            if (co_Current.HasParent)
            {
                co_Current.ClearChildren();
                co_Current = co_Current.Parent;
            }
		}

		public override string ToString()
		{
			return co_Top.ToString();
		}

		protected class LogRecord
		{
			public LogRecord(LogRecord parent, string text, int level)
			{
				co_Parent = parent;
				i_Level = level;
				str_Text = text;
				aco_Children = new List<LogRecord>();
			}

			public int Level
			{
				get
				{
					return this.i_Level;
				}
			}

			public void ClearChildren()
			{
				this.aco_Children.Clear();
			}

			public LogRecord LastChild
			{
				get
				{
					return this.aco_Children[this.aco_Children.Count - 1];
				}
			}

			public bool HasParent
			{
				get
				{
					return (null != this.co_Parent);
				}
			}

			public LogRecord Parent
			{
				get
				{
					return this.co_Parent;
				}
			}

			public override string ToString()
			{
				// Each record is indented by its depth in spaces. The root has level 0 and empty
				// text, so the output starts with an empty line, and a message logged after one
				// NewLevel gets two spaces.
				StringBuilder sb = new StringBuilder(
					new string(' ', i_Level) + str_Text + "\n");
				this.aco_Children.ForEach(delegate(LogRecord rec)
				{
					sb.Append(rec.ToString());
				});

                return sb.ToString();
			}

			public void AddLog(string str)
			{
				aco_Children.Add(new LogRecord(this, str, i_Level + 1));
			}

			private string str_Text;
            private List<LogRecord> aco_Children;
			private LogRecord co_Parent;
			private int i_Level;
		}

		private LogRecord co_Top;
		private LogRecord co_Current;
	}
}
