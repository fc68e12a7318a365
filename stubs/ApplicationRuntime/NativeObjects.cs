// A stand-in for the native application runtime's objects that the web bridge (004) holds by pointer:
// E3Connection (the runtime started from a command line, with its login session), E3EventRouter (routes
// the runtime's answers to the registered IDashboardControlInterface), SIMDashboardFormView (the
// dashboard form: setup for a company) and SIMDashboardDoc (the graphs, favourites and lookups). Each is
// an unmanaged struct holding the handle of its runtime in RuntimeInstance's table. Calls return 0, a
// DashboardErrors value or RuntimeInstance.Refused; the answer goes to the control interface.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using LANVITOR.BaseWPFComponents.DashboardControls;
using DashboardDataDTO;

public unsafe struct E3Connection
	{
	internal int m_nHandle;

	/// <summary>
	/// Starts a runtime on the data file that the command line names; null when it cannot start.
	/// </summary>
	public static E3Connection* Connect(string strCommandLine)
		{
		RuntimeData data = RuntimeData.Load(strCommandLine);
		if (data == null)
			return null;
		E3Connection* p = (E3Connection*)Marshal.AllocHGlobal(sizeof(E3Connection));
		p->m_nHandle = RuntimeInstance.Add(new RuntimeInstance { Data = data });
		return p;
		}

	public static void Disconnect(E3Connection* p)
		{
		RuntimeInstance.Remove(p->m_nHandle);
		Marshal.FreeHGlobal((IntPtr)p);
		}

	public int Login(string strUserID, string strPassword, out Guid token)
		{
		RuntimeInstance r = RuntimeInstance.Get(m_nHandle);
		token = Guid.Empty;
		lock (r.Data)
			{
			RuntimeUser user = r.Data.Users.FirstOrDefault(u => u.Id == strUserID && u.Password == strPassword);
			if (user == null)
				return r.Refuse((int)DashboardErrors.InvalidLogin, "Invalid user id or password.");
			r.User = user;
			r.Token = token = Guid.NewGuid();
			r.CompanyID = user.CompanyID;
			r.Language = user.Language;
			r.Theme = user.Theme;
			return 0;
			}
		}

	public int ChangePassword(string strUserID, string strOldPassword, string strNewPassword)
		{
		RuntimeInstance r = RuntimeInstance.Get(m_nHandle);
		lock (r.Data)
			{
			RuntimeUser user = r.Data.Users.FirstOrDefault(u => u.Id == strUserID && u.Password == strOldPassword);
			if (user == null)
				return r.Refuse((int)DashboardErrors.InvalidLogin, "Invalid user id or password.");
			if (String.IsNullOrEmpty(strNewPassword))
				return r.Refuse(RuntimeInstance.Refused, "The new password is empty.");
			user.Password = strNewPassword;
			return 0;
			}
		}

	/// <summary>
	/// The languages, with the session's current one again as the last entry.
	/// </summary>
	public int GetLanguages(Guid token)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			r.Control.SetKeyValueStringCollection(r.Data.Languages.Concat(r.Data.Languages.Where(l => l.Value == r.Language)).ToList());
			return 0; });
		}

	/// <summary>
	/// The themes, with the session's current one again as the last entry.
	/// </summary>
	public int GetThemes(Guid token)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			r.Control.SetKeyValueStringCollection(r.Data.Themes.Concat(r.Data.Themes.Where(t => t.Value == r.Theme)).ToList());
			return 0; });
		}

	public int GetCompanyList(Guid token)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			r.Control.SetKeyValueStringCollection(r.Data.Companies.Select(c => new KeyValueString { Key = c.Id, Value = c.Name }).ToList());
			return 0; });
		}

	public int GetApplicationMode(Guid token, out int nMode)
		{
		int mode = 0;
		int result = RuntimeInstance.Run(m_nHandle, token, r => { mode = r.User.Mode; return 0; });
		nMode = mode;
		return result;
		}

	public int HasDashboardAccess(Guid token, out bool bAccess)
		{
		bool access = false;
		int result = RuntimeInstance.Run(m_nHandle, token, r => { access = r.User.HasAccess; return 0; });
		bAccess = access;
		return result;
		}

	public int SetLanguage(Guid token, string strLanguageCode)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			if (!r.Data.Languages.Any(l => l.Value == strLanguageCode))
				return r.Refuse(RuntimeInstance.Refused, "Unknown language " + strLanguageCode + ".");
			r.Language = strLanguageCode;
			r.Control.SetLocalizedStrings(r.StringsOf(strLanguageCode));
			return 0; });
		}

	public int SetCompany(Guid token, string strCompanyID)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			if (!r.Data.Companies.Any(c => c.Id == strCompanyID))
				return r.Refuse(RuntimeInstance.Refused, "Unknown company " + strCompanyID + ".");
			r.CompanyID = strCompanyID;
			return 0; });
		}

	public int SetTheme(Guid token, string strTheme)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			if (!r.Data.Themes.Any(t => t.Value == strTheme))
				return r.Refuse(RuntimeInstance.Refused, "Unknown theme " + strTheme + ".");
			r.Theme = strTheme;
			r.Control.DashboardTheme = SetupDataDTO.MapThemeType(int.Parse(strTheme, CultureInfo.InvariantCulture));
			return 0; });
		}
	}

public unsafe struct E3EventRouter
	{
	internal int m_nHandle;

	public static E3EventRouter* Create(E3Connection* pConnection)
		{
		E3EventRouter* p = (E3EventRouter*)Marshal.AllocHGlobal(sizeof(E3EventRouter));
		p->m_nHandle = pConnection->m_nHandle;
		return p;
		}

	public static void Destroy(E3EventRouter* p)
		{
		Marshal.FreeHGlobal((IntPtr)p);
		}

	/// <summary>
	/// Registers the control interface that every answer of this runtime goes to.
	/// </summary>
	public void Advise(IDashboardControlInterface control)
		{
		RuntimeInstance.Get(m_nHandle).Control = control;
		}
	}

public unsafe struct SIMDashboardFormView
	{
	internal int m_nHandle;

	public static SIMDashboardFormView* Create(SIMDashboardDoc* pDoc)
		{
		SIMDashboardFormView* p = (SIMDashboardFormView*)Marshal.AllocHGlobal(sizeof(SIMDashboardFormView));
		p->m_nHandle = pDoc->m_nHandle;
		return p;
		}

	public static void Destroy(SIMDashboardFormView* p)
		{
		Marshal.FreeHGlobal((IntPtr)p);
		}

	/// <summary>
	/// Opens the dashboard on a company (null: the user's own) and answers with its strings and settings.
	/// </summary>
	public int InitDashboard(Guid token, string strCompanyID)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			RuntimeCompany company = r.Data.Companies.FirstOrDefault(c => c.Id == (strCompanyID ?? r.User.CompanyID));
			if (company == null)
				return r.Refuse(RuntimeInstance.Refused, "Unknown company " + strCompanyID + ".");
			r.CompanyID = company.Id;
			List<LocalizedString> strings = r.StringsOf(r.Language);
			r.Control.SetLocalizedStrings(strings);
			r.Control.SetDashboardInfo(new DashboardBusObj { EntityID = company.EntityID, IsReadOnly = r.User.IsReadOnly, CompanyID = company.Id,
				GraphPeriodicity = company.Periodicity, GraphPeriodicityDescription = company.PeriodicityDescription, DefaultGraphHierarchy = company.DefaultHierarchy,
				FavoritesPageSize = r.User.FavoritesPageSize, LocalizedStrings = strings, CurrentTheme = SetupDataDTO.MapThemeType(int.Parse(r.Theme, CultureInfo.InvariantCulture)) });
			return 0; });
		}
	}

public unsafe struct SIMDashboardDoc
	{
	internal int m_nHandle;

	public static SIMDashboardDoc* Create(E3Connection* pConnection)
		{
		SIMDashboardDoc* p = (SIMDashboardDoc*)Marshal.AllocHGlobal(sizeof(SIMDashboardDoc));
		p->m_nHandle = pConnection->m_nHandle;
		return p;
		}

	public static void Destroy(SIMDashboardDoc* p)
		{
		Marshal.FreeHGlobal((IntPtr)p);
		}

	/// <summary>
	/// One page of the user's own graphs (bShared false) or of the shared graphs of a company (null: the
	/// session's), narrowed by a criteria text (company id or part of the name) and by filter conditions.
	/// </summary>
	public int GetGraphDefinitionList(Guid token, bool bShared, string strCompanyID, string strCriteria, List<FilterCondition> filter,
		int currentVirtualOffset, bool bMoveForward, int lPageSize, out bool bMoreDataAvailable)
		{
		bool more = false;
		int result = RuntimeInstance.Run(m_nHandle, token, r => {
			if (lPageSize < 1)
				return r.Refuse(RuntimeInstance.Refused, "The page size must be at least 1.");
			string company = strCompanyID ?? r.CompanyID;
			List<GraphDefinition> graphs = r.Data.Graphs.Where(g => g.CompanyID == company && (bShared ? g.IsShared : g.GraphOwnerUserID == r.User.Id)
				&& (String.IsNullOrEmpty(strCriteria) || g.CompanyID == strCriteria || g.GraphName.IndexOf(strCriteria, StringComparison.OrdinalIgnoreCase) >= 0)
				&& RuntimeData.Matches(id => RuntimeData.GraphField(g, id), filter)).ToList();
			r.Control.BindGraphDefinitions(r.Data.Columns, RuntimeData.Page(graphs, currentVirtualOffset, bMoveForward, lPageSize, out more).Select(RuntimeData.Describe).ToList());
			return 0; });
		bMoreDataAvailable = more;
		return result;
		}

	/// <summary>
	/// One page of the user's favourites of a company in their order (page size below 1: the user's
	/// favourites page size): bound as a list, then each graph with the more flag.
	/// </summary>
	public int GetFavoriteGraphDefinitions(Guid token, string strCompanyID, int currentVirtualOffset, bool bMoveForward, int lPageSize)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			List<RuntimeFavorite> favorites = r.FavoritesOf(strCompanyID);
			bool more;
			List<GraphDefinition> page = RuntimeData.Page(favorites, currentVirtualOffset, bMoveForward, lPageSize < 1 ? r.User.FavoritesPageSize : lPageSize, out more)
				.Select(f => { GraphDefinition g = RuntimeData.Describe(r.Data.Graphs.First(x => x.GraphDefinitionID == f.GraphID));
					g.FavoritesUserID = r.User.Id; g.FavoritesPositionNumber = favorites.IndexOf(f) + 1; return g; }).ToList();
			r.Control.BindGraphDefinitions(r.Data.Columns, page);
			foreach (GraphDefinition g in page)
				r.Control.BindGraph(g, more);
			return 0; });
		}

	public int GetGraphDefinition(Guid token, string strCompanyID, int nGraphID)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			GraphDefinition g = r.FindGraph(nGraphID, strCompanyID);
			if (g == null)
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " is not available.");
			r.Control.SetGraphDefinition(RuntimeData.Describe(g));
			return 0; });
		}

	/// <summary>
	/// The graph's values at a drill-down level below a path of components ("A/B"), for the graph's year
	/// and period; or in history, the values of one component over the periods (of one year and period
	/// when given). The points (components, or periods) are paged; the graph is bound with the more flag,
	/// then its series with the page's values.
	/// </summary>
	public int GetGraphData(Guid token, int nGraphID, string strCompanyID, int drilldownLevel, bool bGetHistoryData, string strPreviousComponentValues,
		string strCurrentComponentValue, int currentDataVirtualOffset, bool bMoveForwardData, int dataPageSize, int nHistoryYear, int nHistoryPeriod)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			GraphDefinition stored = r.FindGraph(nGraphID, strCompanyID);
			if (stored == null)
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " is not available.");
			string path = strPreviousComponentValues ?? "";
			GraphHierarchyDefinition hierarchy = r.Data.Hierarchies.First(h => h.GraphHierarchyDefinitionID == stored.GraphHierarchyID);
			if (drilldownLevel != (path == "" ? 1 : path.Split('/').Length + 1) || drilldownLevel > hierarchy.HierarchyLevels.Count || dataPageSize < 1)
				return r.Refuse(RuntimeInstance.Refused, "Drill-down level " + drilldownLevel + " does not fit the path '" + path + "'.");
			Func<GraphSeriesDataItem, bool> selected = bGetHistoryData
				? (Func<GraphSeriesDataItem, bool>)(v => v.ComponentValue == strCurrentComponentValue && (nHistoryYear < 1 || v.Year == nHistoryYear) && (nHistoryPeriod < 1 || v.Period == nHistoryPeriod))
				: (v => v.Year == stored.GraphYear && v.Period == stored.GraphPeriod);
			Func<GraphSeriesDataItem, string> pointOf = bGetHistoryData ? (Func<GraphSeriesDataItem, string>)(v => v.Year + "/" + v.Period.ToString("00")) : (v => v.ComponentValue);
			List<GraphSeriesDataItem> values = stored.SeriesDefinitions.SelectMany(s => s.SeriesDataValues).Where(v => v.PreviousComponentValue == path && selected(v)).ToList();
			bool more;
			List<string> points = RuntimeData.Page(values.Select(pointOf).Distinct().OrderBy(p => bGetHistoryData ? p : "").ToList(), currentDataVirtualOffset, bMoveForwardData, dataPageSize, out more);
			GraphDefinition graph = RuntimeData.Describe(stored);
			graph.GraphHierarchy = hierarchy;
			graph.GraphHierarchyLevel = drilldownLevel;
			graph.PreviousLevelComponentValues = path;
			graph.CurrentLevelComponentValue = strCurrentComponentValue;
			graph.IsViewingHistory = bGetHistoryData;
			graph.SeriesAxisElementNames = points;
			r.Control.BindGraph(graph, more);
			r.Control.BindGraphSeriesData(nGraphID, stored.SeriesDefinitions.Select(s => { GraphSeriesDefinition c = s.CreateClone();
				c.SeriesDataValues = s.SeriesDataValues.Where(v => v.PreviousComponentValue == path && selected(v) && points.Contains(pointOf(v))).ToList(); return c; }).ToList());
			return 0; });
		}

	/// <summary>
	/// Adds a graph to the user's favourites of the company at a 1-based position (below 1: at the end).
	/// </summary>
	public int AddGraphToFavorites(Guid token, int nGraphID, string strCompanyID, int nPosition)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			if (r.FindGraph(nGraphID, strCompanyID) == null)
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " is not available.");
			if (r.FavoritesOf(strCompanyID).Any(f => f.GraphID == nGraphID))
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " is already a favourite.");
			r.PlaceFavorite(new RuntimeFavorite { UserID = r.User.Id, CompanyID = strCompanyID, GraphID = nGraphID }, nPosition);
			return 0; });
		}

	public int RemoveGraphFromFavorites(Guid token, int nGraphID, string strCompanyID)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			RuntimeFavorite favorite = r.FavoritesOf(strCompanyID).FirstOrDefault(f => f.GraphID == nGraphID);
			if (favorite == null)
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " is not a favourite.");
			r.Data.Favorites.Remove(favorite);
			return 0; });
		}

	/// <summary>
	/// Moves favourites to new 1-based positions, pair by pair in the order of their new positions;
	/// the stand-in does this alike whether or not the move changes the page.
	/// </summary>
	public int RepositionGraphs(Guid token, string strCompanyID, int[] graphIDs, int[] positions)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			List<RuntimeFavorite> favorites = r.FavoritesOf(strCompanyID);
			if (graphIDs.Any(id => !favorites.Any(f => f.GraphID == id)))
				return r.Refuse(RuntimeInstance.Refused, "A graph to move is not a favourite.");
			foreach (int i in Enumerable.Range(0, graphIDs.Length).OrderBy(i => positions[i]))
				r.PlaceFavorite(favorites.First(f => f.GraphID == graphIDs[i]), positions[i]);
			return 0; });
		}

	/// <summary>
	/// Adds the company's default favourites that the user does not have yet, at the end.
	/// </summary>
	public int AddDefaultFavorites(Guid token)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			foreach (int id in r.FindCompany(r.CompanyID).DefaultFavorites)
				if (r.FindGraph(id, r.CompanyID) != null && !r.FavoritesOf(r.CompanyID).Any(f => f.GraphID == id))
					r.PlaceFavorite(new RuntimeFavorite { UserID = r.User.Id, CompanyID = r.CompanyID, GraphID = id }, 0);
			return 0; });
		}

	public int SetFavoritesPageSize(Guid token, int nPageSize)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			if (nPageSize < 1)
				return r.Refuse(RuntimeInstance.Refused, "The page size must be at least 1.");
			r.User.FavoritesPageSize = nPageSize;
			return 0; });
		}

	/// <summary>
	/// Deletes one of the user's own graphs (type, owner and company must be the graph's) and its favourite entries.
	/// </summary>
	public int DeleteGraph(Guid token, int nGraphID, string strGraphType, string strGraphOwnerUserID, string strCompanyID)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			GraphDefinition g = r.FindGraph(nGraphID, strCompanyID);
			if (g == null || g.GraphType != strGraphType || g.GraphOwnerUserID != strGraphOwnerUserID || g.GraphOwnerUserID != r.User.Id || r.User.IsReadOnly)
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " cannot be deleted by " + r.User.Id + ".");
			r.Data.Graphs.Remove(g);
			r.Data.Favorites.RemoveAll(f => f.GraphID == nGraphID);
			return 0; });
		}

	/// <summary>
	/// Copies a graph of the company (given by id or name) with its values as a new, unshared graph of
	/// the user, and answers with the copy's definition.
	/// </summary>
	public int CopyGraph(Guid token, int nGraphID, string strCompany)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			RuntimeCompany company = r.FindCompany(strCompany);
			GraphDefinition g = company == null ? null : r.FindGraph(nGraphID, company.Id);
			if (g == null || r.User.IsReadOnly)
				return r.Refuse(RuntimeInstance.Refused, "Graph " + nGraphID + " cannot be copied.");
			GraphDefinition copy = g.CreateClone();
			copy.GraphDefinitionID = r.Data.NextGraphID();
			copy.GraphName = "Copy of " + g.GraphName;
			copy.GraphOwnerUserID = r.User.Id;
			copy.IsShared = false;
			copy.GraphCreated = DateTime.Now;
			for (int i = 0; i < copy.SeriesDefinitions.Count; i++)
				copy.SeriesDefinitions[i].SeriesDataValues = new List<GraphSeriesDataItem>(g.SeriesDefinitions[i].SeriesDataValues);
			r.Data.Graphs.Add(copy);
			r.Control.SetGraphDefinition(RuntimeData.Describe(copy));
			return 0; });
		}

	/// <summary>
	/// Saves a new graph of the user (placed among the favourites when a position is given) or one of
	/// the user's graphs, keeping the values of the series it still has; answers with the saved definition.
	/// </summary>
	public int SaveGraphDefinition(Guid token, GraphDefinition graphDefinition, bool bIsNewGraph, int nNewPosition)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			GraphDefinition stored = bIsNewGraph ? null : r.Data.Graphs.FirstOrDefault(g => g.GraphDefinitionID == graphDefinition.GraphDefinitionID && g.GraphOwnerUserID == r.User.Id);
			string company = graphDefinition.CompanyID ?? r.CompanyID;
			if (r.User.IsReadOnly || (!bIsNewGraph && stored == null) || r.FindCompany(company) == null || String.IsNullOrEmpty(graphDefinition.GraphName))
				return r.Refuse(RuntimeInstance.Refused, "Graph " + graphDefinition.GraphName + " cannot be saved.");
			GraphDefinition saved = RuntimeData.Describe(graphDefinition);
			saved.GraphDefinitionID = bIsNewGraph ? r.Data.NextGraphID() : stored.GraphDefinitionID;
			saved.GraphOwnerUserID = r.User.Id;
			saved.CompanyID = company;
			saved.GraphCreated = bIsNewGraph ? DateTime.Now : stored.GraphCreated;
			foreach (GraphSeriesDefinition s in saved.SeriesDefinitions)
				s.SeriesDataValues = stored == null ? new List<GraphSeriesDataItem>()
					: stored.SeriesDefinitions.Where(x => x.SeriesNumber == s.SeriesNumber).Select(x => x.SeriesDataValues).FirstOrDefault() ?? new List<GraphSeriesDataItem>();
			if (stored != null)
				r.Data.Graphs[r.Data.Graphs.IndexOf(stored)] = saved;
			else
				r.Data.Graphs.Add(saved);
			if (bIsNewGraph && nNewPosition > 0)
				r.PlaceFavorite(new RuntimeFavorite { UserID = r.User.Id, CompanyID = company, GraphID = saved.GraphDefinitionID }, nNewPosition);
			r.Control.SetGraphDefinition(RuntimeData.Describe(saved));
			return 0; });
		}

	public int GetSeriesMetrics(Guid token)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => { r.Control.SetKeyValueStringCollection(r.Data.Metrics.ToList()); return 0; });
		}

	/// <summary>
	/// The session company's hierarchies that pass the filter (company, hierarchy id, name as graph name, type as graph type, owner).
	/// </summary>
	public int GetGraphHierarchies(Guid token, List<FilterCondition> filter)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			r.Control.SetHierarchyList(r.Data.Hierarchies.Where(h => h.CompanyID == r.CompanyID && RuntimeData.Matches(id =>
				id == (int)GraphDefinitionListFieldIDs.CompanyIDFieldID ? h.CompanyID : id == (int)GraphDefinitionListFieldIDs.HierarchyIDFieldID ? h.GraphHierarchyDefinitionID.ToString(CultureInfo.InvariantCulture)
				: id == (int)GraphDefinitionListFieldIDs.GraphNameFieldID ? h.HierarchyName : id == (int)GraphDefinitionListFieldIDs.GraphTypeFieldID ? h.HierarchyType
				: id == (int)GraphDefinitionListFieldIDs.OwnerFieldID ? h.CreationUser : null, filter)).ToList());
			return 0; });
		}

	public int GetHierarchyByID(Guid token, int nHierarchyID)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			GraphHierarchyDefinition h = r.Data.Hierarchies.FirstOrDefault(x => x.GraphHierarchyDefinitionID == nHierarchyID);
			if (h == null)
				return r.Refuse(RuntimeInstance.Refused, "Hierarchy " + nHierarchyID + " does not exist.");
			r.Control.SetHierarchyList(new List<GraphHierarchyDefinition> { h });
			return 0; });
		}

	/// <summary>
	/// The session company's projection archives that pass the filter (company, owner, and each archive field under its own id).
	/// </summary>
	public int GetProjectionArchives(Guid token, List<FilterCondition> filter)
		{
		return RuntimeInstance.Run(m_nHandle, token, r => {
			r.Control.SetProjectionArchiveList(r.Data.Archives.Where(a => a.CompanyID == r.CompanyID && RuntimeData.Matches(id =>
				id == (int)GraphDefinitionListFieldIDs.CompanyIDFieldID ? a.CompanyID : id == (int)GraphDefinitionListFieldIDs.ArchiveIDFieldID ? a.ArchiveID.ToString(CultureInfo.InvariantCulture)
				: id == (int)GraphDefinitionListFieldIDs.ProjectionIDFieldID ? a.ProjectionID.ToString(CultureInfo.InvariantCulture) : id == (int)GraphDefinitionListFieldIDs.ReferenceIDFieldID ? a.ReferenceID
				: id == (int)GraphDefinitionListFieldIDs.ArchiveCodeFieldID ? a.ArchiveCode : id == (int)GraphDefinitionListFieldIDs.LastRunTimeFieldID ? a.LastRunTime.ToString(CultureInfo.InvariantCulture)
				: id == (int)GraphDefinitionListFieldIDs.LastRunJobNumFieldID ? a.LastRunJobNum.ToString(CultureInfo.InvariantCulture) : id == (int)GraphDefinitionListFieldIDs.OwnerFieldID ? a.Owner : null, filter)).ToList());
			return 0; });
		}

	/// <summary>
	/// The filter conditions offered for one filter type (no control member takes them: handed back directly).
	/// </summary>
	public int GetAvailableFilterOptions(Guid token, int nFilterType, out List<FilterCondition> options)
		{
		List<FilterCondition> found = null;
		int result = RuntimeInstance.Run(m_nHandle, token, r => {
			found = r.Data.FilterOptions.Where(o => o.Key == nFilterType).Select(o => o.Value).ToList();
			return found.Count == 0 ? r.Refuse(RuntimeInstance.Refused, "Unknown filter type " + nFilterType + ".") : 0; });
		options = found;
		return result;
		}
	}
