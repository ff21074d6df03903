/*
 * Logging detail levels, from least to most detailed, starting at 1.
 */
namespace Cyleno.Common
{
	public enum LogLevels
	{
		LowDetailed = 1,
		BelowNormal,
		Normal,
		AboveNormal,
		HighDetailed,
		UltimateDetailed
	}
}
