namespace Cyleno.Common.UI.Internals
{
	//http://msdn.microsoft.com/library/en-us/ds/ds/dsop_init_info.asp
	internal struct dsopInitInfo
	{
		/// <summary>
		/// Must be set to the size of this struct before it is passed to native code.
		/// </summary>
		public int cbSize;
		public unsafe short* pwzTargetComputer;
		public int cDsScopeInfos;
		public unsafe dsopScopeInitInfo* aDsScopeInfos;
		public int flOptions;
		public int cAttributesToFetch;
		public unsafe short** apwzAttributeNames;
	}
}
