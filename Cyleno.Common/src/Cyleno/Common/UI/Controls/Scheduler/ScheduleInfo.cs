/*
 * ScheduleInfo holds a 7-by-24 grid of integer IDs, one for each hour of each day. The grid is
 * indexed by DayOfWeek's numeric value, where Sunday is 0, and then by hour. Serialize writes a
 * "scheduler" XML element with one child per day name, each holding that day's 24 values separated
 * by commas. Deserialize reads back whichever day elements exist and leaves absent days at 0. Only
 * SetIdOfCell raises CellChanged, and only when a value actually changes.
 */
using System;
using System.Xml;
using System.Runtime.Serialization;

namespace Cyleno.Common.UI.Controls.Scheduler
{
	[Serializable]
	public class ScheduleInfo : ICloneable<ScheduleInfo>
	{
		public ScheduleInfo()
		{
			m_cells = new int[7][];
			for (int i = 0; i < 7; i++)
				m_cells[i] = new int[24];
		}

		/// <summary>
		/// Copies every cell into new arrays, so later edits to either object do not affect the
		/// other; event subscribers are not copied.
		/// </summary>
		public ScheduleInfo Clone()
		{
			ScheduleInfo info = new ScheduleInfo();
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 24; j++)
				{
					info.m_cells[i][j] = this.m_cells[i][j];
				}
			}
			return info;
		}

		/// <summary>
		/// The setter stores the given array as it is. Clone, FillCells and the serializers index
		/// it as 7 rows of 24.
		/// </summary>
		internal int[][] Cells
		{
			get
			{
				return m_cells;
			}
			set
			{
				m_cells = value;
			}
		}

		public event EventHandler CellChanged;

		protected void OnCellChanged()
		{
			if (CellChanged != null)
				CellChanged(this, EventArgs.Empty);
		}

		public static string Serialize(ScheduleInfo info)
		{
			string res;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));

				XmlNode root = doc.CreateElement("scheduler");
				doc.AppendChild(root);

				XmlNode node = null;
				// Enum.GetValues yields Sunday through Saturday, so the day elements are written
				// in that order.
				foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
				{
					node = doc.CreateElement(day.ToString());
					node.InnerText = SerializeDay(info.Cells, day);
					doc.DocumentElement.AppendChild(node);
				}
				res = doc.OuterXml;
			}
			catch (Exception ex)
			{
				throw new SerializationException("Failed to serialize 'ScheduleInfo'", ex);
			}
			return res;
		}

		private static string SerializeDay(int[][] cells, DayOfWeek day)
		{
			System.Text.StringBuilder serString = new System.Text.StringBuilder();
			foreach (int val in cells[(int)day])
			{
				if (serString.Length != 0)
				{
					serString.Append(",");
				}
				serString.Append(val.ToString());
			}
			return serString.ToString();
		}

		public static ScheduleInfo Deserialize(string str)
		{
			ScheduleInfo info = new ScheduleInfo();
			try
			{
				// A null or empty string gives an all-zero schedule instead of an error.
				if (string.IsNullOrEmpty(str))
				{
					return info;
				}

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(str);
				XmlNode node;

				foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
				{
					node = doc.DocumentElement[day.ToString()];
					if (node != null)
						DeserializeDay(info.Cells, day, node.InnerText);
				}
			}
			catch (Exception ex)
			{
				throw new SerializationException("Failed to deserialize 'ScheduleInfo'", ex);
			}
			return info;
		}


		private static void DeserializeDay(int[][] cells, DayOfWeek day, string dayString)
		{
			// Fewer than 24 values leave the later hours at 0. More than 24, or a non-numeric
			// value, throws, and Deserialize wraps that in SerializationException.
			string[] array = dayString.Split(',');
			int j = 0;
			foreach (string val in array)
			{
				cells[(int)day][j] = int.Parse(val);
				j++;
			}
		}

		public bool CheckOccurrence(DateTime time, int cellValue)
		{
			int hour = time.Hour;
			// GetIdOfCell takes the hour first and the day second, and reads cells[day][hour].
			return GetIdOfCell(hour, time.DayOfWeek) == cellValue;
		}

		public void FillCells(CellType type)
		{
            // A null type resets every cell to 0.
            if (type == null)
            {
                foreach (int[] row in m_cells)
                    Array.Clear(row, 0, row.Length);
                return;
            }
            
            int val = type.ID;
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 24; j++)
				{
					m_cells[i][j] = val;
				}
			}
		}

		public void SetIdOfCell(int x, DayOfWeek day, CellType type)
		{
			int numOfDay = (int)day;
			if (m_cells[numOfDay][x] != type.ID)
			{
				m_cells[numOfDay][x] = type.ID;
				OnCellChanged();
			}
		}

		/// <summary>
		/// Returns the shared ID when every hour from timeFirst to timeFirst+timeLength-1 on every
		/// listed day holds the same value, or -1 when they differ. For example, Monday and
		/// Tuesday, hours 8 and 9, all holding 3, gives 3. An empty days array throws at days[0].
		/// </summary>
		public int GetIdOfCells(int timeFirst, DayOfWeek[] days, int timeLength)
		{
			int id = -1;
			foreach (DayOfWeek day in days)
			{
				int numOfDay = (int)day;
				for (int i = timeFirst; i < timeFirst + timeLength; i++)
				{
					if (id != -1 && id != m_cells[numOfDay][i])
					{
						return -1;
					}
					id = m_cells[numOfDay][i];
				}
			}
			return GetIdOfCell(timeFirst, days[0]);
		}

		public int GetIdOfCell(int x, DayOfWeek day)
		{
			return GetIdOfCell((int)day, x);
		}

		/// <summary>
		/// Here y is the day index and x is the hour, the reverse of the DayOfWeek overload.
		/// </summary>
		public int GetIdOfCell(int y, int x)
		{
			return m_cells[y][x];
		}

		private int[][] m_cells;
	}
}
