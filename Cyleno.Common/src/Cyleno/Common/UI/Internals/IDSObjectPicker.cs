/*
 * COM interop declarations for the Windows directory object picker dialog. The picker is set up
 * through Initialize and shown through InvodeDialog. The user's selection comes back as an
 * IDataObject, whose GetData fills a stgMedium for a requested formatetc. The scope structures
 * describe where the picker searches and which kinds of objects each scope lists. Filter flags are
 * split by domain mode: mixed, native, or both.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyleno.Common.UI.Internals
{
	//http://msdn.microsoft.com/library/en-us/ds/ds/idsobjectpicker.asp
	[ComImport, Guid("0c87e64e-3b7a-11d2-b9e0-00c04fd8dbf7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDSObjectPicker
	{
		//HRESULT Initialize (PDSOP_INIT_INFO pInitInfo);
		[PreserveSig]
		void Initialize([In] ref dsopInitInfo InitInfo);

		//HRESULT InvokeDialog (HWND hwndParent, IDataObject **ppdoSelection);
		[PreserveSig]
		void InvodeDialog([In] IntPtr hwndParent, ref IDataObject ppdoSelection);
	}

	// https://docs.microsoft.com/en-us/windows/win32/api/shobjidl_core/nf-shobjidl_core-idataobject-enumformatetc?redirectedfrom=MSDN
	[Guid("0000010e-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataObject
	{
		// (const FORMATETC *pformatetcIn, STGMEDIUM *pmedium);
		[PreserveSig]
		void GetData(
		 [In] ref formatetc pFormatc,
		 [In, Out] ref stgMedium pStg
		);

		// (const FORMATETC *pformatetc, STGMEDIUM *pmedium);
		[PreserveSig]
		void GetDataHere(
		 [In] ref formatetc pFormatc,
		 [In, Out] ref stgMedium pStg
		);

		// (const FORMATETC *pformatetc);
		[PreserveSig]
		void QueryGetData(
		 [In] ref formatetc pFormatc
		);

		// (const FORMATETC *pformatectIn,FORMATETC *pformatetcOut);
		[PreserveSig]
		void GetCanonicalFormatEtc(
		 [In] ref formatetc pFormatcIn,
		 [In, Out] ref formatetc pFormatcOut
		);

		// (const FORMATETC *pformatetc, STGMEDIUM * pmedium,BOOL fRelease);
		[PreserveSig]
		void SetData(
		 [In] ref formatetc pFormatc,
		 ref stgMedium pStg,
		 [In, MarshalAs(UnmanagedType.Bool)] bool fRelease
		);

		// (DWORD dwDirection, IEnumFORMATETC **ppenumFormatEtc);
		void EnumFormatEtc(
		 [In, MarshalAs(UnmanagedType.U4)] int dwDirection,
		 ref IntPtr ppEnumFormat);

		// (const FORMATETC *pformatetc, DWORD advf,IAdviseSink *pAdvSnk, DWORD *pdwConnection);
		[PreserveSig]
		void DAdvise(
		 [In] ref formatetc pFormat,
		 [In, MarshalAs(UnmanagedType.U4)] int advf,
		 [In, MarshalAs(UnmanagedType.Interface)] ref IntPtr pAdvSink,
		 ref int pdfConnection
		);

		// (DWORD dwConnection);
		[PreserveSig]
		void DUnadvise([In, MarshalAs(UnmanagedType.U4)] int dwConnection);

		// (IEnumSTATDATA **ppenumAdvise);
		[PreserveSig]
		void EnumDAdvise(ref IntPtr ppEnumAdvise);
	}

	//http://msdn.microsoft.com/library/en-us/ds/ds/dsop_filter_flags.asp
	internal struct dsopFilter
	{
		/// <summary>
		/// Flags for uplevel (Active Directory) scopes, applied according to the domain's mode.
		/// </summary>
		public dsopUplevelFilter Uplevel;
		/// <summary>
		/// Flags for downlevel scopes.
		/// </summary>
		public int flDownlevel;
	}

	//http://msdn.microsoft.com/library/en-us/ds/ds/dsop_uplevel_filter_flags.asp
	internal struct dsopUplevelFilter
	{
		public int flBothModes;
		public int flMixedModeOnly;
		public int flNativeModeOnly;
	}

	//http://msdn.microsoft.com/library/en-us/ds/ds/dsop_scope_init_info.asp
	internal struct dsopScopeInitInfo
	{
		/// <summary>
		/// Size of this structure in bytes, which must be set before the picker reads it.
		/// </summary>
		public int cbSize;
		public int flType;
		public int flScope;
		/// <summary>
		/// Object filters for this scope.
		/// </summary>
		public dsopFilter FilterFlags;
		/// <summary>
		/// Null-terminated UTF-16 strings, held as pointers to 16-bit code units.
		/// </summary>
		public unsafe short* pwzDcName;
		public unsafe short* pwzADZPath;
		/// <summary>
		/// Receives this scope's result status from the picker.
		/// </summary>
		public unsafe void* hr;
	}

	/// <summary>
	/// Sequential layout keeps the fields in declared order, matching the native FORMATETC layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct formatetc
	{
		/// <summary>
		/// Clipboard format identifier of the requested data.
		/// </summary>
		public int cfFormat;
		/// <summary>
		/// Target device pointer; zero means none.
		/// </summary>
		public IntPtr ptd;
		public int dwAspect;
		public int lindex;
		/// <summary>
		/// Storage medium types the caller accepts.
		/// </summary>
		public int tymed;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct stgMedium
	{
		/// <summary>
		/// Storage medium type actually used, which tells which handle field holds the data.
		/// </summary>
		public int tymed;
		public IntPtr hGlobal;
		/// <summary>
		/// Interface that controls releasing the medium, corresponding to the native
		/// pUnkForRelease.
		/// </summary>
		public IntPtr pUnk;
	}
}
