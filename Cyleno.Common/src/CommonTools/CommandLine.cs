using System;
using System.Collections.Generic;
using System.Text;

namespace CommonTools
{
	/// <summary>
	/// Builds a command line from switches and their values. Adding a switch again replaces its
	/// values in place, so a password masked for the log can be put in before the real run. Values
	/// are written as given; callers quote the ones that need it.
	/// </summary>
	public class CommandLine
	{
		private readonly List<string> _keys = new List<string>();
		private readonly Dictionary<string, object[]> _values = new Dictionary<string, object[]>();

		public void AddParam(string key, params object[] values)
		{
			if (!_values.ContainsKey(key))
			{
				_keys.Add(key);
			}
			_values[key] = values;
		}

		/// <summary>
		/// The agents' form: "-s5000-5100 -uname".
		/// </summary>
		public string Build()
		{
			return Build(" ", "", "-");
		}

		/// <summary>
		/// For example Build(" ", " ", ":") gives "-h host:902 -u root". Empty switches are left out.
		/// </summary>
		public string Build(string paramSeparator, string keyValueSeparator, string valuesSeparator)
		{
			StringBuilder builder = new StringBuilder();
			foreach (string key in _keys)
			{
				object[] values = _values[key];
				if (string.IsNullOrEmpty(key) && values.Length == 0)
				{
					continue;
				}
				if (builder.Length > 0)
				{
					builder.Append(paramSeparator);
				}
				builder.Append(key);
				if (values.Length > 0)
				{
					string[] texts = new string[values.Length];
					for (int i = 0; i < values.Length; i++)
					{
						texts[i] = Convert.ToString(values[i]);
					}
					builder.Append(keyValueSeparator);
					builder.Append(string.Join(valuesSeparator, texts));
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Splits a command line into the program (quotes removed) and the rest, e.g.
		/// "\"C:\Program Files\x.exe\" -a" gives "C:\Program Files\x.exe" and "-a".
		/// </summary>
		public static void Split(string commandLine, out string fileName, out string arguments)
		{
			string line = commandLine.Trim();
			int end;
			if (line.StartsWith("\""))
			{
				end = line.IndexOf('"', 1);
				if (end < 0)
				{
					end = line.Length;
				}
				fileName = line.Substring(1, end - 1);
				end++;
			}
			else
			{
				end = 0;
				while (end < line.Length && !char.IsWhiteSpace(line[end]))
				{
					end++;
				}
				fileName = line.Substring(0, end);
			}
			arguments = end < line.Length ? line.Substring(end).Trim() : string.Empty;
		}
	}
}
