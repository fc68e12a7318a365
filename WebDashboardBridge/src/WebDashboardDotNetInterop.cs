using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;
using LANVITOR.BaseWPFComponents.DashboardControls;
using E3InteropBridge;
using WebDashboardBridge;

// THIS IS THE INTEROP BRIDGE FOR ATTACHING THE .NET WPF LOGIC TO THE WEB NATIVE REST 
public partial class WebDashboardDotNetInterop : IDashboardControlInterface, IDisposable
	{
	unsafe SIMDashboardFormView *m_pFormView = null;	
	unsafe SIMDashboardDoc *m_pDoc = null;
	unsafe E3WPFDashboard *m_pWPFDashboard = null;
	unsafe E3Connection *m_pConnection = null;
	unsafe E3EventRouter *m_pEventRouter = null;
	WebDashboardContext m_pContextResult = null;
	String m_strContextID = null;
	bool m_bDeInitialized = false;
	bool m_bHasMoreGraphs = false;
	DashboardThemeTypes	m_eDashboardTheme;

	private void
	DestroyDashboard()
		{ 
		// Shares its teardown with Dispose(true).
		DeInitDashboard(); 
		}

	/// <summary>
	/// The bool goes to native callers as a single byte rather than the default four-byte BOOL. The
	/// same applies to the other U1-marshalled bools.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool
	GetHasMoreGraphs()
		{
		return m_bHasMoreGraphs;
		}
	
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool
	UpdateLoginInfo(String userId, String oldPassword, String newPassword)
		{
		NewContext();
		CheckResult(m_pConnection->ChangePassword(userId, oldPassword, newPassword));
		return true;
		}

	#region IDashboardControlInterface
	
	/// <summary>
	/// The dashboard instance calls the implementing client to act as a callback interface if such a container functionality is needed.
	/// </summary>
	public virtual void
	SetCallbackInterface(IDashboardNativeAPI dashboardCallback)
		{}

	/// <summary>
	/// The web application calls this function to inform the dashboard UI of the current theme.
	/// </summary>
	public virtual DashboardThemeTypes
	DashboardTheme
		{
		get { return m_eDashboardTheme; }
		set { m_eDashboardTheme = value; }
		}

	/// <summary>
	/// The web application calls this function to load up a full list of graphs with thier definitions.
	/// </summary>
	public virtual void
	BindGraphDefinitions(List<GraphDefinitionListColumnDefinition> columnDefinitions, List<GraphDefinition> graphDefinitions)
		{
		// Every Set and Bind method writes through m_pContextResult, so it must be assigned before
		// the first call from the web side, or the call throws NullReferenceException. Each call
		// replaces the previous value, including with null.
		m_pContextResult.ColumnDefinitions	= columnDefinitions;
		m_pContextResult.GraphDefinitionList	= graphDefinitions;
		}


	/// <summary>
	/// The web application calls this function once it has retrieved the graph definition. This call will trigger the viz type specific creation for the web view.
	/// </summary>
	public virtual void
	SetGraphDefinition(GraphDefinition graphDefinition)
		{
		m_pContextResult.SingleGraphDefinition	= graphDefinition;
		}

	/// <summary>
	/// The web application calls this function once it has retrieved the graph definition and the boolean to indicate if there is more data in either direction
	/// for the current graph selection for pagenation on the web page. This call will trigger the viz type specific creation for the web view.
	/// </summary>
	public virtual void
	BindGraph(GraphDefinition graphDefinition, [MarshalAs(UnmanagedType.U1)] bool bMoreDataAvailable)
		{
		m_pContextResult.SingleGraphDefinition	= graphDefinition;
		// The pagination flag lands in bResult and in m_bHasMoreGraphs, which GetHasMoreGraphs reads.
		m_pContextResult.bResult				= bMoreDataAvailable;
		m_bHasMoreGraphs						= bMoreDataAvailable;
		}

	/// <summary>
	/// The web application calls this function to load the data series collection for the currently form into which it will charted based on the viz type.
	/// </summary>
	public virtual void
	BindGraphSeriesData(int graphID, List<GraphSeriesDefinition> seriesCollection)
		{
		// The graph ID and its series are stored as a pair so readers can tell which graph the
		// series belong to. Each call overwrites both.
		m_pContextResult.GraphID				= graphID;
		m_pContextResult.SeriesCollection		= seriesCollection;
		}

	/// <summary>
	/// The web application calls this function after a bind graph call has been made and a previous bind series data. This lets the dashboard core map unit of 
	/// measures from the server to the client now, so any series data and graph axis lables can be properly translated and formatted from a locale perspective.
	/// </summary>
	public virtual void
	SetDashboardInfo(DashboardBusObj dashboardInfo)
		{
		// This only stores the object. The ordering described above is not checked here.
		m_pContextResult.DashboardBusinessObject = dashboardInfo;
		}

	/// <summary>
	/// The web application calls this function to load all localized string values from the business object layer as a collection of key value pairs.
	/// </summary>
	public virtual void
	SetLocalizedStrings(List<LocalizedString> localizedStrings)
		{
		// The list reference is stored, not copied, so later changes by the caller show up in the
		// context. The same holds for the other collections set here.
		m_pContextResult.LocalizedStrings		= localizedStrings;
		}

	/// <summary>
	/// The web application calls this function to delete the current graph definition.
	/// </summary>
	public virtual void
	DeleteCurrentGraph()
		{
		}

	/// <summary>
	/// The web application calls this function to copy the current graph definition.
	/// </summary>
	public virtual void
	CopyCurrentGraph()
		{
		}

	/// <summary>
	/// The web application calls this function to refresh the current view.
	/// </summary>
	public virtual void
	RefreshCurrentView()
		{
		}

	/// <summary>
	/// The web application calls this function to bind the available concentration hierarchies in the system.
	/// </summary>
	public virtual void
	SetHierarchyList(List<GraphHierarchyDefinition> hierarchyCollection)
		{
		// For Web Container ... 
		m_pContextResult.HierarchyCollection	= hierarchyCollection;
		}

	public virtual void
	SetProjectionArchiveList(List<ProjectionArchiveDefinition> projectionArchiveCollection)
		{
		// For Web Container ...
		m_pContextResult.ProjectionArchiveCollection = projectionArchiveCollection;
		}

	public virtual void
	SetGraphArchiveList(List<GraphArchiveDefinition> graphArchiveCollection)
		{
		// For Web Container ... 
		m_pContextResult.GraphArchiveCollection = graphArchiveCollection;
		}

	public virtual void
	SetKeyValueStringCollection(List<KeyValueString> keyValuePairs)
		{
		// For Web Container ...
		m_pContextResult.KeyValueCollection = keyValuePairs;
		}

	/// <summary>
	/// The web application calls this function to issue a typical browser alert message to an end user ... (JSON not poss here so ANSI or UTF-8)
	/// </summary>
	public virtual void
	SetTextMessage(String textMessage)
		{
		// For Web Container ... set the send back ...
		m_pContextResult.TextMessage = textMessage;
		}
	#endregion

	#region IDisposable Member
	
	/// <summary>
	/// Teardown runs only when disposing is true; a call with false does nothing here.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DeInitDashboard();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		// Cleanup has already run, so the runtime is told to skip finalizing this object.
		GC.SuppressFinalize(this);
	}
	#endregion
}
