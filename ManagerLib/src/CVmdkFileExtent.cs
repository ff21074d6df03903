using System;
using System.Text.RegularExpressions;
using CommonTools;

namespace IxreRex
{
	/// <summary>
	/// One extent line of a VMDK descriptor, e.g. RW 4192256 VMFS "testWin-flat.vmdk": access,
	/// size in 512-byte sectors, type and file name.
	/// </summary>
	public class CVmdkFileExtent
	{
		private const long SECTOR_SIZE = 512;

		public enum EType
		{
			Undefined,
			FLAT,
			SPARSE,
			ZERO,
			VMFS,
			VMFSSPARSE,
			VMFSRDM,
			VMFSRAW
		}

		private long _size;
		private EType _type;
		private string _fileName;

		/// <summary>
		/// Size in bytes.
		/// </summary>
		public long Size { get { return _size; } }
		public EType Type { get { return _type; } }
		public string FileName { get { return _fileName; } }

		public CVmdkFileExtent(long size, EType type, string fileName)
		{
			_size = size;
			_type = type;
			_fileName = fileName;
		}

		public static CVmdkFileExtent Create(string line)
		{
			Match m = Regex.Match(line, "^(RW|NOACCESS|RDONLY)\\s+(\\d*)\\s+(\\w+)\\s+\\\"(.*)\\\"", RegexOptions.IgnoreCase);
			if (!m.Success)
				throw new CommonException("Wrong extent description \"{0}\"", line);

			long sectors = m.Groups[2].Value.Length == 0 ? 0 : long.Parse(m.Groups[2].Value);
			EType type = EType.Undefined;
			if (Enum.IsDefined(typeof(EType), m.Groups[3].Value.ToUpper()))
				type = (EType)Enum.Parse(typeof(EType), m.Groups[3].Value, true);

			return new CVmdkFileExtent(sectors * SECTOR_SIZE, type, m.Groups[4].Value);
		}
	}
}
