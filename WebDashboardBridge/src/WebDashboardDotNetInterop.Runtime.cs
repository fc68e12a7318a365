/*
 * Turns each dashboard operation (login, graph lists and data, favorites, per-user settings) into
 * a synchronous call on the native runtime. Every method calls NewContext, then makes one call on
 * the connection, the document or the form view. It passes that call's int result to CheckResult,
 * then reads the context fields the runtime filled in or an out value. m_pContextResult is one
 * shared field, so calls must not overlap: a second call replaces the context the first is still
 * reading. InitializeNativeRuntime has to succeed first, because every other member goes through
 * the pointers it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANVITOR.BaseWPFComponents.DashboardControls;
using DashboardDataDTO;
using WebDashboardBridge;

// THE WEB HALF OF THE INTEROP BRIDGE: EACH CALL ASKS THE NATIVE APPLICATION RUNTIME THROUGH THE OBJECTS IN THE FIELDS
// AND RETURNS WHAT THE RUNTIME HANDED BACK THROUGH THE IDashboardControlInterface MEMBERS INTO m_pContextResult.
public unsafe partial class WebDashboardDotNetInterop
	{
	/// <summary>
	/// Every call starts with a fresh context for the runtime's answers.
	/// </summary>
	private void
	NewContext()
		{
		// A new object rather than a cleared one, so a field the runtime leaves unset in this call
		// reads as null or zero instead of carrying over the previous call's value.
		m_pContextResult = new WebDashboardContext();
		}

	/// <summary>
	/// A refusal from the runtime (a result other than 0) becomes a DashboardException carrying its code
	/// (a DashboardErrors value when positive) and the text message the runtime sent with it.
	/// </summary>
	private void
	CheckResult(int nResult)
		{
		// Example: a result of 5 becomes (DashboardErrors)5, while -1 is reported as NoError with
		// only the message. TextMessage comes from the failed call's own context, which is why
		// each method calls NewContext before the runtime call.
		if (nResult != 0)
			throw new DashboardException(new ErrorInfo { ErrorCode = nResult > 0 ? (DashboardErrors)nResult : DashboardErrors.NoError, ErrorMessage = m_pContextResult.TextMessage });
		}

	/// <summary>
	/// Starts the runtime named by the command line and registers this object as the interface it answers through.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	public bool
	InitializeNativeRuntime(String strCommandLine)
		{
		// On a null connection it returns false at once, so the document, view and router are
		// never created and stay unset.
		m_pConnection = E3Connection.Connect(strCommandLine);
		if (m_pConnection == null)
			return false;
		// Creation follows dependency: the document is built on the connection, the form view on
		// the document, and the router on the connection.
		m_pDoc = SIMDashboardDoc.Create(m_pConnection);
		m_pFormView = SIMDashboardFormView.Create(m_pDoc);
		m_pEventRouter = E3EventRouter.Create(m_pConnection);
		m_pEventRouter->Advise(this);
		return true;
		}

	/// <summary>
	/// Shuts the runtime down; a second call does nothing.
	/// </summary>
	public virtual void
	DeInitDashboard()
		{
		// The flag is raised before teardown begins, so a second call, even one made during
		// teardown, returns at once; a runtime that never connected is skipped as well.
		if (m_bDeInitialized || m_pConnection == null)
			return;
		m_bDeInitialized = true;
		// Each object is destroyed before the one it was created from, and the connection goes
		// last.
		SIMDashboardFormView.Destroy(m_pFormView);
		SIMDashboardDoc.Destroy(m_pDoc);
		E3EventRouter.Destroy(m_pEventRouter);
		E3Connection.Disconnect(m_pConnection);
		m_pFormView = null;
		m_pDoc = null;
		m_pEventRouter = null;
		m_pConnection = null;
		}

	public SetupDataDTO
	LoginUser(String userId, String password)
		{
		NewContext();
		Guid authenticationToken;
		CheckResult(m_pConnection->Login(userId, password, out authenticationToken));
		SetupDataDTO setupData = new SetupDataDTO { AuthenticationToken = authenticationToken };
		// Languages and themes both come back in KeyValueCollection, so the language list is
		// copied out before the next NewContext replaces the context holding it.
		NewContext();
		CheckResult(m_pConnection->GetLanguages(authenticationToken));
		setupData.AvailableLanguages = m_pContextResult.KeyValueCollection;
		NewContext();
		CheckResult(m_pConnection->GetThemes(authenticationToken));
		setupData.AvailableThemes = m_pContextResult.KeyValueCollection;
		// Each of these helpers starts its own context; a refusal in any of them throws, and no
		// partly filled SetupDataDTO is returned.
		setupData.CompanyList = GetCompanyList(authenticationToken);
		setupData.CurrentApplicationMode = GetApplicationMode(authenticationToken);
		setupData.HasDashboardAccess = DoesUserHaveDashboardAccess(authenticationToken);
		setupData.DashboardData = InitDashboard(authenticationToken, null);
		// Read from the context InitDashboard left behind, so these are the strings sent during
		// dashboard initialisation, not during login.
		setupData.LocalizedStrings = m_pContextResult.LocalizedStrings;
		return setupData;
		}

	public SetupDataDTO
	ChangePasswordAndOpen(String userId, String oldPassword, String newPassword)
		{
		UpdateLoginInfo(userId, oldPassword, newPassword);
		return LoginUser(userId, newPassword);
		}

	public DashboardBusObj
	InitDashboard(Guid authenticationToken, String companyId)
		{
		NewContext();
		CheckResult(m_pFormView->InitDashboard(authenticationToken, companyId));
		return m_pContextResult.DashboardBusinessObject;
		}

	/// <summary>
	/// Core of the four list methods: bShared picks the user's own graphs or the shared ones, and
	/// each wrapper supplies only one of companyId, strFilterCriteria and filter, passing null for
	/// the other two.
	/// </summary>
	private GraphDefinitionListResult
	GetGraphDefinitionList(Guid authenticationToken, bool bShared, String companyId, String strFilterCriteria, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		NewContext();
		bool bMoreDataAvailable;
		// Whether more pages exist comes back as an out value; the columns and the graph page come
		// through the context.
		CheckResult(m_pDoc->GetGraphDefinitionList(authenticationToken, bShared, companyId, strFilterCriteria, filter, currentVirtualOffset, bMoveForward, lPageSize, out bMoreDataAvailable));
		return new GraphDefinitionListResult { ColumnDefinitions = m_pContextResult.ColumnDefinitions, GraphDefinitions = m_pContextResult.GraphDefinitionList, MoreDataAvailable = bMoreDataAvailable };
		}

	public GraphDefinitionListResult
	GetMyGraphDefinitionList(Guid authenticationToken, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		return GetGraphDefinitionList(authenticationToken, false, null, null, filter, currentVirtualOffset, bMoveForward, lPageSize);
		}

	public GraphDefinitionListResult
	GetMyGraphDefinitionList(Guid authenticationToken, String strFilterCriteria, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		return GetGraphDefinitionList(authenticationToken, false, null, strFilterCriteria, null, currentVirtualOffset, bMoveForward, lPageSize);
		}

	public GraphDefinitionListResult
	GetSharedGraphDefinitionList(Guid authenticationToken, String companyId, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		return GetGraphDefinitionList(authenticationToken, true, companyId, null, null, currentVirtualOffset, bMoveForward, lPageSize);
		}

	public GraphDefinitionListResult
	GetSharedGraphDefinitionList(Guid authenticationToken, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		return GetGraphDefinitionList(authenticationToken, true, null, null, filter, currentVirtualOffset, bMoveForward, lPageSize);
		}

	/// <summary>
	/// The runtime binds the page as a list and then each graph with BindGraph, whose flag GetHasMoreGraphs reads.
	/// </summary>
	public List<GraphDefinition>
	GetFavoriteGraphDefinitions(Guid authenticationToken, String companyId, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		NewContext();
		// Reset before the call, so GetHasMoreGraphs reports false unless BindGraph raises the
		// flag during this call.
		m_bHasMoreGraphs = false;
		CheckResult(m_pDoc->GetFavoriteGraphDefinitions(authenticationToken, companyId, currentVirtualOffset, bMoveForward, lPageSize));
		return m_pContextResult.GraphDefinitionList;
		}

	public GraphDefinition
	GetGraphDefinition(Guid authenticationToken, String companyId, int nGraphID)
		{
		NewContext();
		CheckResult(m_pDoc->GetGraphDefinition(authenticationToken, companyId, nGraphID));
		return m_pContextResult.SingleGraphDefinition;
		}

	public GraphDefinition
	GetGraphData(Guid authenticationToken, int graphId, String companyId, int drilldownLevel, bool bGetHistoryData, String strPreviousComponentValues, String strCurrentComponentValue,
		int currentDataVirtualOffset, bool bMoveForwardData, int dataPageSize, int nHistoryYear, int nHistoryPeriod)
		{
		NewContext();
		CheckResult(m_pDoc->GetGraphData(authenticationToken, graphId, companyId, drilldownLevel, bGetHistoryData, strPreviousComponentValues, strCurrentComponentValue,
			currentDataVirtualOffset, bMoveForwardData, dataPageSize, nHistoryYear, nHistoryPeriod));
		GraphDefinition graphDefinition = m_pContextResult.SingleGraphDefinition;
		// Series are attached only when the GraphID the runtime reported matches the returned
		// definition. Example: definition 42 with a reported GraphID of 42 gets the series; with 0
		// it keeps whatever SeriesDefinitions it came with.
		if (m_pContextResult.GraphID == graphDefinition.GraphDefinitionID)
			graphDefinition.SeriesDefinitions = m_pContextResult.SeriesCollection;
		return graphDefinition;
		}

	public long
	OnSaveGraphDefinition(Guid authenticationToken, GraphDefinition graphDefinition, bool isNewGraph, int newPosition)
		{
		NewContext();
		CheckResult(m_pDoc->SaveGraphDefinition(authenticationToken, graphDefinition, isNewGraph, newPosition));
		// The id is read from the definition the runtime hands back in the context, not from the
		// graphDefinition argument.
		return m_pContextResult.SingleGraphDefinition.GraphDefinitionID;
		}

	public List<KeyValueString>
	OnGetSeriesMetrics(Guid authenticationToken)
		{
		NewContext();
		CheckResult(m_pDoc->GetSeriesMetrics(authenticationToken));
		return m_pContextResult.KeyValueCollection;
		}

	public List<KeyValueString>
	GetCompanyList(Guid authenticationToken)
		{
		NewContext();
		CheckResult(m_pConnection->GetCompanyList(authenticationToken));
		return m_pContextResult.KeyValueCollection;
		}

	public int
	GetApplicationMode(Guid authenticationToken)
		{
		NewContext();
		int nMode;
		// The mode comes back as an out value; the context is still created so that a refusal has
		// a fresh TextMessage to report.
		CheckResult(m_pConnection->GetApplicationMode(authenticationToken, out nMode));
		return nMode;
		}

	public bool
	DoesUserHaveDashboardAccess(Guid authenticationToken)
		{
		NewContext();
		bool bAccess;
		CheckResult(m_pConnection->HasDashboardAccess(authenticationToken, out bAccess));
		return bAccess;
		}

	public List<GraphHierarchyDefinition>
	OnGetGraphHierarchies(Guid authenticationToken, List<FilterCondition> filter)
		{
		NewContext();
		CheckResult(m_pDoc->GetGraphHierarchies(authenticationToken, filter));
		return m_pContextResult.HierarchyCollection;
		}

	public GraphHierarchyDefinition
	GetHierarchyByID(Guid authenticationToken, int nHierarchyID)
		{
		NewContext();
		CheckResult(m_pDoc->GetHierarchyByID(authenticationToken, nHierarchyID));
		// Takes the first hierarchy the runtime sent; if it sent none, the indexing throws instead
		// of returning null.
		return m_pContextResult.HierarchyCollection[0];
		}

	public List<ProjectionArchiveDefinition>
	OnGetProjectionArchives(Guid authenticationToken, List<FilterCondition> filter)
		{
		NewContext();
		CheckResult(m_pDoc->GetProjectionArchives(authenticationToken, filter));
		return m_pContextResult.ProjectionArchiveCollection;
		}

	public List<FilterCondition>
	GetAvailableFilterOptions(Guid authenticationToken, int nFilterType)
		{
		NewContext();
		List<FilterCondition> options;
		// The options come back as an out value, not through the context.
		CheckResult(m_pDoc->GetAvailableFilterOptions(authenticationToken, nFilterType, out options));
		return options;
		}

	public bool
	AddGraphToFavorites(Guid authenticationToken, int graphId, String graphName, String companyId)
		{
		return AddGraphToFavorites(authenticationToken, graphId, companyId, 0);
		}

	public bool
	AddGraphToFavorites(Guid authenticationToken, int graphId, String companyId, int favoritesPosition)
		{
		NewContext();
		CheckResult(m_pDoc->AddGraphToFavorites(authenticationToken, graphId, companyId, favoritesPosition));
		// The result is true whenever CheckResult passes; a refusal surfaces as a
		// DashboardException, never as false, and the same holds for the other favorites and
		// settings methods that return true.
		return true;
		}

	public bool
	RemoveGraphFromFavorites(Guid authenticationToken, int graphId, String graphName, String companyId)
		{
		NewContext();
		CheckResult(m_pDoc->RemoveGraphFromFavorites(authenticationToken, graphId, companyId));
		return true;
		}

	public bool
	RepositionGraphInFavorites(Guid authenticationToken, int graphId, String graphName, String companyId, int newPosition)
		{
		NewContext();
		// A single move is sent as one-element id and position arrays to the same RepositionGraphs
		// call the batch uses.
		CheckResult(m_pDoc->RepositionGraphs(authenticationToken, companyId, new[] { graphId }, new[] { newPosition }));
		return true;
		}

	/// <summary>
	/// Only the first graphCount of the eight pairs go to the runtime.
	/// </summary>
	public bool
	RepositionGraphBatch(Guid authenticationToken, int graphCount, bool isChangingPage, String companyId, int graphID1, int position1, int graphID2, int position2,
		int graphID3, int position3, int graphID4, int position4, int graphID5, int position5, int graphID6, int position6, int graphID7, int position7, int graphID8, int position8)
		{
		NewContext();
		// Ids and positions stay paired by index. Example: graphCount 3 sends {graphID1, graphID2,
		// graphID3} with {position1, position2, position3}. A count above 8 sends all eight pairs,
		// because Take stops at the end of the array. A count of 0 or less sends two empty arrays.
		CheckResult(m_pDoc->RepositionGraphs(authenticationToken, companyId,
			new[] { graphID1, graphID2, graphID3, graphID4, graphID5, graphID6, graphID7, graphID8 }.Take(graphCount).ToArray(),
			new[] { position1, position2, position3, position4, position5, position6, position7, position8 }.Take(graphCount).ToArray()));
		return true;
		}

	public bool
	AddDefaultFavorites(Guid authenticationToken)
		{
		NewContext();
		CheckResult(m_pDoc->AddDefaultFavorites(authenticationToken));
		return true;
		}

	public bool
	SetFavoritesPageSize(Guid authenticationToken, int pageSize)
		{
		NewContext();
		CheckResult(m_pDoc->SetFavoritesPageSize(authenticationToken, pageSize));
		return true;
		}

	public bool
	OnSilentDeleteGraph(Guid authenticationToken, int graphId, String graphType, String graphOwnerUserId, String companyId)
		{
		NewContext();
		CheckResult(m_pDoc->DeleteGraph(authenticationToken, graphId, graphType, graphOwnerUserId, companyId));
		return true;
		}

	public bool
	CopyGraph(Guid authenticationToken, int graphId, String companyId)
		{
		// The copy's id from OnSilentCopyGraph is dropped; only success or a thrown
		// DashboardException reaches the caller.
		OnSilentCopyGraph(authenticationToken, graphId, companyId);
		return true;
		}

	/// <summary>
	/// Returns the copy's graph id.
	/// </summary>
	public int
	OnSilentCopyGraph(Guid authenticationToken, int graphID, String strCompanyName)
		{
		NewContext();
		CheckResult(m_pDoc->CopyGraph(authenticationToken, graphID, strCompanyName));
		return m_pContextResult.SingleGraphDefinition.GraphDefinitionID;
		}

	public bool
	SetCurrentLanguage(Guid authenticationToken, String strLanguageCode)
		{
		NewContext();
		// Language, company and theme changes go to the connection, as login does, not to the
		// document.
		CheckResult(m_pConnection->SetLanguage(authenticationToken, strLanguageCode));
		return true;
		}

	public bool
	SetCurrentCompany(Guid authenticationToken, String companyId)
		{
		NewContext();
		CheckResult(m_pConnection->SetCompany(authenticationToken, companyId));
		return true;
		}

	public bool
	SetCurrentTheme(Guid authenticationToken, String strCurrentTheme)
		{
		NewContext();
		CheckResult(m_pConnection->SetTheme(authenticationToken, strCurrentTheme));
		return true;
		}
	}
