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
	internal struct CWindowImpl { }
	internal struct CWindowImplBaseT { }
	internal struct CComCritSecLock { }
	internal struct CSimpleArray { }
	internal struct CWindowImplRoot { }
	internal struct CSimpleMap { }
	internal struct CHandle { }
	internal struct CharTempBuffer { }
	internal struct CharTempBuffer2 { }
	internal struct ByteTempBuffer { }

	// CAtlArray layouts: +0 buffer, +4 count, +8 capacity, +12 grow-by.
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct SeriesDataItemArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphSeriesDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphArchiveDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct StringArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphHierarchyLevelDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct LocalizedStringArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct KeyValueStringPairArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphHierarchyDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ProjectionArchiveDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ColumnDefinitionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct FilterConditionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphSeriesDefinitionInterfaceArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct GraphArchiveDefinitionInterfaceArray { }
}

namespace msclr
{
	// gcroot/auto_gcroot slots: one GCHandle held as a 32-bit int.
	internal struct AutoCalendarEventHandlerRoot { }
	internal struct AutoDashboardControlRoot { }
	internal struct AutoDashboardEventHandlerRoot { }
	internal struct AutoContextWrapperRoot { }
	internal struct AutoHwndSourceRoot { }
	internal struct AutoContainerWindowRoot { }

	// The safe-bool markers: a non-null string for true, null for false.
	internal static class _detail_class
	{
		internal static readonly string _safe_true = "";
		internal static readonly string _safe_false = null;
	}
}
