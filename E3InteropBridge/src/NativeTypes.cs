using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("LANVITOR.Tests")]

// Native layout types of the host's objects, in the global namespace so that they win over the
// 002 DTOs of the same name. Pointers and GCHandles are held as 32-bit ints (x86 layout).

// The dashboard host object (80 bytes): +4 host callback, +36 control container (the content-host
// part, see E3BaseWPFContentHost), +52 ContainerWindow root, +64 IE3WPFDashboard, +72 event-handler
// root, +76 control-interface root. Public: the web bridge (004) holds one.
[StructLayout(LayoutKind.Sequential, Size = 80)]
public unsafe struct E3WPFDashboard
{
}

// The calendar host object (76 bytes): +4 host callback, +36 control container, +52 ContainerWindow
// root, +64 IE3WPFCalendar, +72 event-handler root.
[StructLayout(LayoutKind.Sequential, Size = 76)]
internal struct E3WPFCalendar { }

// The content host (64 bytes, container interface at +36). The hosting functions take the +36
// pointer c: c+4 ContextWrapperRoot, c+8 HwndSourceRoot, c+12 child HWND,
// c+16 ContainerWindowRoot.
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct E3BaseWPFContentHost { }
internal struct E3InteropClassFactory { }

// Win32
internal struct HWND__ { }
internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION { }
internal struct tagRECT
{
	internal int left;
	internal int top;
	internal int right;
	internal int bottom;
}

// Data objects (sizes as allocated by their creators)
[StructLayout(LayoutKind.Sequential, Size = 260)]
internal struct GraphDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 60)]
internal struct GraphSeriesDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct GraphArchiveDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct ProjectionArchiveDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 80)]
internal struct GraphHierarchyDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct GraphHierarchyLevelDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct GraphDefinitionListColumnDefinition { }
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct FilterCondition { }
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct SeriesDataItem { }
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct KeyValueStringPair { }
internal struct LocalizedString { }

// Collections (20 bytes: +4 buffer, +8 count)
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct SeriesCollection { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct GraphArchivesCollection { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct GraphCollectionContainer { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct LocalizedStringCollection { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct FilterConditionCollection { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct KeyValueStringCollection { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct HierarchyCollectionContainer { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct ProjectionArchiveCollectionContainer { }
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct ColumnDefinitionCollection { }

// Native interfaces (pointers to them are pointers into the objects above)
internal struct IColumnDefinition { }
internal struct IColumnDefinitionCollection { }
internal struct IE3WPFCalendar { }
internal struct IE3WPFControlContainer { }
internal struct IE3WPFDashboard { }
internal struct IFilterCondition { }
internal struct IGraphArchiveDefinition { }
internal struct IGraphArchivesCollection { }
internal struct IGraphDefinition { }
internal struct IGraphDefinitionListColumnDefinition { }
internal struct IGraphHierarchyDefinition { }
internal struct IGraphHierarchyLevelDefinition { }
internal struct IGraphSeriesDefinition { }
internal struct IKeyValueStringCollection { }
internal struct IKeyValueStringPair { }
internal struct IProjectionArchiveDefinition { }
internal struct ISeriesCollection { }
internal struct ISeriesDataItem { }

// GCHandle slots: each holds one GCHandle as a 32-bit int.
internal struct CalendarEventHandlerRoot { }
internal struct DashboardControlRoot { }
internal struct DashboardEventHandlerRoot { }
internal struct ContextWrapperRoot { }
internal struct HwndSourceRoot { }
internal struct ContainerWindowRoot { }

// Native enums
internal enum ChartTypes
{
	Line, Bar, Column, Area, Pie, Doughnut, Scatter, StackedBar, StackedColumn, StackedArea, Spline, Bubble, Radar, StepLine, Funnel
}

internal enum GraphDefinitionListFieldID
{
	GraphID, Description, DescriptionLocal, GraphType, XAxis, YAxis, HierarchyLevelID, HierarchyOrder, ComponentID, Periodicity,
	CompanyID, Owner, CreatedDate, LastUpdateDate, LastUpdateUser, IsReadOnly, IsPublic, SeriesCount, FilterCount, ArchiveID,
	ProjectionID, ReferenceID, ArchiveCode, LastRunTime, LastRunJobNum
}

internal enum FilterValueTypes { FVT_Number, FVT_Double, FVT_Boolean }
internal enum FilterOperators { }
internal enum SeriesUnitTypes { }
internal enum GraphViewTypes { }
internal enum ListUnitTypes { }

// Held in the content host's ContextWrapperRoot for the lifetime of the hosted control.
internal class ContextWrapper { }
