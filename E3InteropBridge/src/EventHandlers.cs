/*
 * Forwards the managed dashboard and calendar controls' events to a native host through hand-built
 * function-pointer tables. Each handler is built around a raw pointer to a native host object. On
 * every call it reads the 32-bit callback address stored four bytes into that object, then calls
 * the matching slot with that callback as the first argument. Strings are pinned only for the
 * length of a call and go as UTF-16 pointers, bools cross as one byte in each direction, and dates
 * cross as OLE automation doubles. SetDashboardInterface is the one member that makes no native
 * call: it stores the control's interface on the native object through Module1.
 */
using System;
using System.Windows;
using LANVITOR.BaseWPFComponents;
using LANVITOR.BaseWPFComponents.DashboardControls;

// The host's native callback interfaces. Their header is not in the repository, so the
// function-pointer layout is fixed here: one stdcall slot per member of the managed interface
// that the handler implements and forwards, in that interface's order, with the callback itself
// as first argument; strings go as wchar_t*, bools as one byte. The dashboard table leaves out
// SetDashboardInterface, which the handler answers itself, so it ends with Release.
internal unsafe struct IE3WPFDashboardCallback
{
	/// <summary>
	/// The slot table is reached only through this field at offset 0, and nothing else in the
	/// callback struct is read or written.
	/// </summary>
	internal IE3WPFDashboardCallbackVtbl* lpVtbl;
}

internal unsafe struct IE3WPFDashboardCallbackVtbl
{
	/// <summary>
	/// Field order is the slot order, so inserting, removing or reordering a field shifts every
	/// later slot and calls land on the wrong host function.
	/// </summary>
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, char*, int, byte> OnOpenGraphDefinitionEditor;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, char*, int, byte, int, byte> OnGetMyGraphDefinitions;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, char*, int, byte, int, byte> OnGetFavoriteGraphDefinitions;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, int, byte> OnGetFavoriteGraphDefinitionList;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, char*, int, byte, int, byte> OnGetSharedGraphDefinitions;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, char*, int, byte> OnGetGraphDefinition;
	/// <summary>
	/// The ints, three string pointers and two bool bytes appear in the order of the managed
	/// OnGetGraphData parameters; the trailing byte is the result.
	/// </summary>
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, int, byte, char*, char*, int, byte, int, int, int, byte> OnGetGraphData;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, void> OnSwitchViews;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, char*, byte> AddGraphToFavorites;
	/// <summary>
	/// This slot serves the managed overload that takes a position instead of a name, because one
	/// table cannot hold two slots under a single name.
	/// </summary>
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, int, byte> AddGraphToFavoritesAt;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, char*, byte> RemoveGraphFromFavorites;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, char*, int, byte> RepositionGraphInFavorites;
	/// <summary>
	/// Eight graph id and position pairs follow the company id, sixteen ints in all, whatever count
	/// the first int carries.
	/// </summary>
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, byte, char*, int, int, int, int, int, int, int, int, int, int, int, int, int, int, int, int, byte> OnRepositionGraphBatch;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, char*, char*, char*, byte> OnDeleteGraph;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, char*, byte> OnCopyGraph;
	/// <summary>
	/// The only dashboard slot whose result is an int rather than a one-byte flag.
	/// </summary>
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int> GetFavoritesPageSize;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, int, void> SetFavoritesPageSize;
	internal delegate* unmanaged[Stdcall]<IE3WPFDashboardCallback*, void> Release;
}

internal unsafe struct IE3WPFCalendarCallback
{
	/// <summary>
	/// Same single-field layout as the dashboard callback: the slot table pointer at offset 0.
	/// </summary>
	internal IE3WPFCalendarCallbackVtbl* lpVtbl;
}

// Dates go as OLE automation dates (double), the point as two doubles.
internal unsafe struct IE3WPFCalendarCallbackVtbl
{
	internal delegate* unmanaged[Stdcall]<IE3WPFCalendarCallback*, double, void> OnSchedulerMouseDoubleClick;
	internal delegate* unmanaged[Stdcall]<IE3WPFCalendarCallback*, double, double, void> OnSchedulerMouseRightClick;
	internal delegate* unmanaged[Stdcall]<IE3WPFCalendarCallback*, double, void> OnSchedulerSelectedDateChanged;
	/// <summary>
	/// The only calendar slot with a result; its byte becomes the managed bool.
	/// </summary>
	internal delegate* unmanaged[Stdcall]<IE3WPFCalendarCallback*, double, byte> OnSchedulerBeforeViewChanged;
}

/// <summary>
/// The dashboard control's requests, handed to the host's callback stored at offset 4 of the
/// E3WPFDashboard; the host answers later through IDashboardControlInterface.
/// </summary>
internal unsafe class WPFDashboardEventHandler : IDashboardNativeAPI
{
	/// <summary>
	/// Every forwarded call dereferences this pointer, so the native dashboard must stay alive for
	/// as long as the control can raise events on this handler.
	/// </summary>
	private readonly E3WPFDashboard* m_pDashboard;

	internal WPFDashboardEventHandler(void* pE3WPFDashboard)
	{
		m_pDashboard = (E3WPFDashboard*)pE3WPFDashboard;
	}

	private IE3WPFDashboardCallback* Callback
	{
		// Read afresh on every access rather than cached, so an address written later by
		// Module1.SetCallbackInterface is picked up; each forwarding method reads it twice, once
		// for the table and once as the first argument.
		get { return (IE3WPFDashboardCallback*)(*(int*)((byte*)m_pDashboard + 4)); }
	}

	private static byte ToByte(bool value)
	{
		// Gives 1 for true and 0 for false; results come back the other way through != 0, so any
		// nonzero byte from the host counts as true.
		return value ? (byte)1 : (byte)0;
	}

	public bool OnOpenGraphDefinitionEditor(string sComp, int lGraphID)
	{
		// fixed pins the string only until the call returns, so the host gets a pointer that is
		// valid only during the call; a null string gives a null pointer.
		fixed (char* c = sComp)
			return Callback->lpVtbl->OnOpenGraphDefinitionEditor(Callback, c, lGraphID) != 0;
	}

	public bool OnGetMyGraphDefinitions(string strFilterCriteria, int currentVirtualOffset, bool bMoveForward, int lPageSize)
	{
		// The paging arguments pass straight through: offset and page size unchanged, the
		// direction as one byte.
		fixed (char* f = strFilterCriteria)
			return Callback->lpVtbl->OnGetMyGraphDefinitions(Callback, f, currentVirtualOffset, ToByte(bMoveForward), lPageSize) != 0;
	}

	public bool OnGetFavoriteGraphDefinitions(string sComp, int currentVirtualOffset, bool bMoveForward, int lPageSize)
	{
		fixed (char* c = sComp)
			return Callback->lpVtbl->OnGetFavoriteGraphDefinitions(Callback, c, currentVirtualOffset, ToByte(bMoveForward), lPageSize) != 0;
	}

	public bool OnGetFavoriteGraphDefinitionList(int currentVirtualOffset, int lPageSize)
	{
		// No string is involved, so the slot is called without pinning anything.
		return Callback->lpVtbl->OnGetFavoriteGraphDefinitionList(Callback, currentVirtualOffset, lPageSize) != 0;
	}

	public bool OnGetSharedGraphDefinitions(string sComp, int currentVirtualOffset, bool bMoveForward, int lPageSize)
	{
		fixed (char* c = sComp)
			return Callback->lpVtbl->OnGetSharedGraphDefinitions(Callback, c, currentVirtualOffset, ToByte(bMoveForward), lPageSize) != 0;
	}

	public bool OnGetGraphDefinition(string strCompanyID, int nGraphID)
	{
		fixed (char* c = strCompanyID)
			return Callback->lpVtbl->OnGetGraphDefinition(Callback, c, nGraphID) != 0;
	}

	public bool OnGetGraphData(int drilldownGraphID, string strCompanyID, int drilldownLevel, bool bGetHistoryData, string strPreviousComponentValues, string strCurrentComponentValue, int currentDataVirtualOffset, bool bMoveForwardData, int dataPageSize, int nHistoryYear, int nHistoryPeriod)
	{
		// One fixed statement pins all three strings together, and all three stay pinned for the
		// single host call.
		fixed (char* c = strCompanyID, prev = strPreviousComponentValues, cur = strCurrentComponentValue)
			return Callback->lpVtbl->OnGetGraphData(Callback, drilldownGraphID, c, drilldownLevel, ToByte(bGetHistoryData), prev, cur, currentDataVirtualOffset, ToByte(bMoveForwardData), dataPageSize, nHistoryYear, nHistoryPeriod) != 0;
	}

	public void OnSwitchViews(int viewIndex)
	{
		// The slot returns nothing, so the host gives the control no answer here.
		Callback->lpVtbl->OnSwitchViews(Callback, viewIndex);
	}

	public bool AddGraphToFavorites(int graphID, string graphName, string strCompanyID)
	{
		fixed (char* n = graphName, c = strCompanyID)
			return Callback->lpVtbl->AddGraphToFavorites(Callback, graphID, n, c) != 0;
	}

	public bool AddGraphToFavorites(int graphID, string strCompanyID, int graphPositionInFavorites)
	{
		// This overload goes to the separate AddGraphToFavoritesAt slot and sends no graph name.
		fixed (char* c = strCompanyID)
			return Callback->lpVtbl->AddGraphToFavoritesAt(Callback, graphID, c, graphPositionInFavorites) != 0;
	}

	public bool RemoveGraphFromFavorites(int graphID, string graphName, string strCompanyID)
	{
		fixed (char* n = graphName, c = strCompanyID)
			return Callback->lpVtbl->RemoveGraphFromFavorites(Callback, graphID, n, c) != 0;
	}

	public bool RepositionGraphInFavorites(int graphID, string graphName, string strCompanyID, int newPosition)
	{
		fixed (char* n = graphName, c = strCompanyID)
			return Callback->lpVtbl->RepositionGraphInFavorites(Callback, graphID, n, c, newPosition) != 0;
	}

	public bool OnRepositionGraphBatch(int graphCount, bool isChangingPage, string strCompanyID, int graphID1, int position1, int graphID2, int position2, int graphID3, int position3, int graphID4, int position4, int graphID5, int position5, int graphID6, int position6, int graphID7, int position7, int graphID8, int position8)
	{
		// All eight pairs always cross, whatever graphCount holds; the handler never reads the
		// count itself.
		fixed (char* c = strCompanyID)
			return Callback->lpVtbl->OnRepositionGraphBatch(Callback, graphCount, ToByte(isChangingPage), c, graphID1, position1, graphID2, position2, graphID3, position3, graphID4, position4, graphID5, position5, graphID6, position6, graphID7, position7, graphID8, position8) != 0;
	}

	public bool OnDeleteGraph(int graphID, string strGraphName, string strCompanyID, string strGraphType, string strGraphOwnerUserID)
	{
		// Four strings are pinned at once, and any that is null crosses as a null pointer.
		fixed (char* n = strGraphName, c = strCompanyID, t = strGraphType, o = strGraphOwnerUserID)
			return Callback->lpVtbl->OnDeleteGraph(Callback, graphID, n, c, t, o) != 0;
	}

	public bool OnCopyGraph(int graphID, string strCompanyID)
	{
		fixed (char* c = strCompanyID)
			return Callback->lpVtbl->OnCopyGraph(Callback, graphID, c) != 0;
	}

	public int GetFavoritesPageSize()
	{
		// The host's int is returned unchanged, with no range applied.
		return Callback->lpVtbl->GetFavoritesPageSize(Callback);
	}

	public void SetFavoritesPageSize(int pageSize)
	{
		Callback->lpVtbl->SetFavoritesPageSize(Callback, pageSize);
	}

	// The control hands over its interface; it is kept in the dashboard's control root, which
	// GetIDashboardControlInterface reads first.
	public void SetDashboardInterface(IDashboardControlInterface dashboardInterface)
	{
		Module1.SetIDashboardControlInterface(m_pDashboard, dashboardInterface);
	}

	public void Release()
	{
		Callback->lpVtbl->Release(Callback);
	}
}

/// <summary>
/// The calendar's four user events, handed to the host's callback stored at offset 4 of the
/// E3WPFCalendar.
/// </summary>
internal unsafe class WPFCalendarEventHandler : ISchedulerNotificationHandler
{
	/// <summary>
	/// Kept as a byte pointer so the + 4 in Callback counts bytes with no further cast.
	/// </summary>
	private readonly byte* m_pCalendar;

	internal WPFCalendarEventHandler(void* pE3WPFCalendar)
	{
		m_pCalendar = (byte*)pE3WPFCalendar;
	}

	private IE3WPFCalendarCallback* Callback
	{
		// The same offset 4 and the same 32-bit read as the dashboard handler.
		get { return (IE3WPFCalendarCallback*)(*(int*)(m_pCalendar + 4)); }
	}

	public void OnSchedulerMouseDoubleClick(DateTime clickedDate)
	{
		// ToOADate gives a count of days with the time of day as the fraction, so for dates after
		// the OLE base date a click at noon adds 0.5 to the day count.
		Callback->lpVtbl->OnSchedulerMouseDoubleClick(Callback, clickedDate.ToOADate());
	}

	public void OnSchedulerMouseRightClick(Point mousePosition)
	{
		// The WPF point's X and Y cross as two separate doubles, exactly as the control reported
		// them.
		Callback->lpVtbl->OnSchedulerMouseRightClick(Callback, mousePosition.X, mousePosition.Y);
	}

	public void OnSchedulerSelectedDateChanged(DateTime newSelectedDate)
	{
		Callback->lpVtbl->OnSchedulerSelectedDateChanged(Callback, newSelectedDate.ToOADate());
	}

	public bool OnSchedulerBeforeViewChanged(DateTime newDate)
	{
		// The host's byte decides the result, and nonzero becomes true.
		return Callback->lpVtbl->OnSchedulerBeforeViewChanged(Callback, newDate.ToOADate()) != 0;
	}
}
