namespace CommonTools
{
	public static class CCommonValidator
	{
		/// <summary>
		/// Throws when value (null counts as empty) is not minLength..maxLength characters long.
		/// </summary>
		public static void ValidateLength(string name, string value, int minLength, int maxLength)
		{
			int length = value == null ? 0 : value.Length;
			if (length < minLength || length > maxLength)
			{
				throw new CommonException("{0} must be from {1} to {2} characters long", name, minLength, maxLength);
			}
		}

		public static void CheckFreeSpace(long requiredSize, long freeSpace)
		{
			if (requiredSize > freeSpace)
			{
				throw new CommonException("Not enough free space: {0} required, {1} available",
					CHumanReadable.FormatSize(requiredSize), CHumanReadable.FormatSize(freeSpace));
			}
		}
	}
}
