// Stand-in for the ATL and msclr (C++/CLI support library) layout types that the bridge points
// at: only the types it names, as unmanaged structs of the native size where the size matters.
using System.Runtime.InteropServices;

namespace ATL
{
	// String manager and string data: a CStringW holds a pointer to its chars; the CStringData
	// header sits 16 bytes before them (+0 manager, +4 length, +8 allocated, +12 refcount).
	internal struct IAtlStringMgr { }
	internal struct CAtlStringMgr { }
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CSimpleStringW { }
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct CStringW { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct CStringData { }
	[StructLayout(LayoutKind.Sequential, Size = 20)]
	internal struct CNilStringData { }
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct r { }
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct s { }

	internal struct CComBSTR { }
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct CComCriticalSection { }
	internal struct CExpansionVector { }
	internal struct CRegKey { }
	internal struct CRegObject { }
	internal struct CRegParser
	{
		internal struct CParseBuffer { }
	}
	internal struct CWin32Heap { }
	internal struct CWndProcThunk { }
	internal struct m { }
	internal struct bf { }
	internal struct bg { }
	internal struct bh { }
	internal struct bj { }
	internal struct bz { }
	internal struct cc { }
	internal struct cd { }
	internal struct ci { }
	internal struct ck { }

	// CAtlArray layouts: +0 buffer, +4 count, +8 capacity, +12 grow-by.
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct cr { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ct { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct cu { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct cv { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct cw { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct cx { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct dv { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct dw { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct dx { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct dy { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct dz { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ea { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct eb { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ec { }
}

namespace msclr
{
	// gcroot/auto_gcroot slots: one GCHandle held as a 32-bit int.
	internal struct AutoCalendarEventHandlerRoot { }
	internal struct dr { }
	internal struct ds { }
	internal struct n { }
	internal struct o { }
	internal struct q { }

	// The safe-bool markers: a non-null string for true, null for false.
	internal static class _detail_class
	{
		internal static readonly string _safe_true = "";
		internal static readonly string _safe_false = null;
	}
}
