// A stand-in for the native application runtime that the web bridge (004) drives: this file holds its
// database (loaded from the data file that the runtime's command line names, and kept in memory for the
// life of the process) and the table of running runtime instances that its native objects point at.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LANVITOR.BaseWPFComponents.DashboardControls;

internal class RuntimeUser
	{
	public string Id, Password, CompanyID, Language, Theme;
	public bool HasAccess, IsReadOnly;
	public int Mode, FavoritesPageSize;
	}

internal class RuntimeCompany
	{
	public string Id, Name, PeriodicityDescription;
	public int EntityID, Periodicity, DefaultHierarchy;
	public List<int> DefaultFavorites;
	}

internal class RuntimeFavorite
	{
	public string UserID, CompanyID;
	public int GraphID;
	}

internal class RuntimeData
	{
	static Dictionary<string, RuntimeData> s_loaded = new Dictionary<string, RuntimeData>();

	public List<RuntimeUser> Users = new List<RuntimeUser>();
	public List<RuntimeCompany> Companies = new List<RuntimeCompany>();
	public List<KeyValueString> Languages = new List<KeyValueString>();	// Key name, Value code
	public List<KeyValueString> Themes = new List<KeyValueString>();	// Key name, Value number
	public List<LocalizedString> Strings = new List<LocalizedString>();
	public Dictionary<LocalizedString, string> StringLanguage = new Dictionary<LocalizedString, string>();
	public List<GraphDefinitionListColumnDefinition> Columns = new List<GraphDefinitionListColumnDefinition>();
	public List<GraphDefinition> Graphs = new List<GraphDefinition>();
	public List<RuntimeFavorite> Favorites = new List<RuntimeFavorite>();	// in position order
	public List<GraphHierarchyDefinition> Hierarchies = new List<GraphHierarchyDefinition>();
	public List<ProjectionArchiveDefinition> Archives = new List<ProjectionArchiveDefinition>();
	public List<KeyValueString> Metrics = new List<KeyValueString>();
	public List<KeyValuePair<int, FilterCondition>> FilterOptions = new List<KeyValuePair<int, FilterCondition>>();

	/// <summary>
	/// The command line is the data file's path, relative to the application's base folder; one
	/// database per file and process. Returns null when the file does not exist.
	/// </summary>
	public static RuntimeData Load(string strCommandLine)
		{
		string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strCommandLine.Trim().Trim('"')));
		lock (s_loaded)
			{
			if (!s_loaded.ContainsKey(path))
				{
				if (!File.Exists(path))
					return null;
				s_loaded[path] = new RuntimeData(XDocument.Load(path).Root);
				}
			return s_loaded[path];
			}
		}

	static string Text(XElement e, string name) { return (string)e.Attribute(name) ?? ""; }
	static int Number(XElement e, string name) { return int.Parse(Text(e, name) == "" ? "0" : Text(e, name), CultureInfo.InvariantCulture); }
	static T EnumValue<T>(XElement e, string name) { return (T)Enum.Parse(typeof(T), Text(e, name)); }

	RuntimeData(XElement root)
		{
		foreach (XElement e in root.Elements("user"))
			Users.Add(new RuntimeUser { Id = Text(e, "id"), Password = Text(e, "password"), CompanyID = Text(e, "company"), Language = Text(e, "language"), Theme = Text(e, "theme"),
				HasAccess = Text(e, "access") == "true", IsReadOnly = Text(e, "readonly") == "true", Mode = Number(e, "mode"), FavoritesPageSize = Number(e, "pagesize") });
		foreach (XElement e in root.Elements("company"))
			Companies.Add(new RuntimeCompany { Id = Text(e, "id"), Name = Text(e, "name"), EntityID = Number(e, "entity"), Periodicity = Number(e, "periodicity"),
				PeriodicityDescription = Text(e, "periodicitydescription"), DefaultHierarchy = Number(e, "hierarchy"),
				DefaultFavorites = Text(e, "defaults").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() });
		foreach (XElement e in root.Elements("language"))
			Languages.Add(new KeyValueString { Key = Text(e, "name"), Value = Text(e, "code") });
		foreach (XElement e in root.Elements("theme"))
			Themes.Add(new KeyValueString { Key = Text(e, "name"), Value = Text(e, "id") });
		foreach (XElement e in root.Elements("string"))
			{
			LocalizedString s = new LocalizedString { StringId = EnumValue<LocalizedStringIds>(e, "id"), StringText = Text(e, "text") };
			Strings.Add(s);
			StringLanguage[s] = Text(e, "language");
			}
		foreach (XElement e in root.Elements("column"))
			Columns.Add(new GraphDefinitionListColumnDefinition { GraphDefinitionListFieldID = EnumValue<GraphDefinitionListFieldIDs>(e, "field"), ColumnHeaderText = Text(e, "header"),
				ColumnWidth = Number(e, "width"), ColumnUnitType = EnumValue<ListUnitTypes>(e, "unit"), DataColumnName = Text(e, "name") });
		foreach (XElement e in root.Elements("hierarchy"))
			Hierarchies.Add(new GraphHierarchyDefinition { GraphHierarchyDefinitionID = Number(e, "id"), CompanyID = Text(e, "company"), HierarchyName = Text(e, "name"),
				HierarchyType = Text(e, "type"), CreationUser = Text(e, "owner"),
				HierarchyLevels = e.Elements("level").Select(l => new GraphHierarchyLevelDefinition { GraphHierarchyLevelDefinitionID = Number(l, "id"), GraphLevel = Number(l, "level"),
					ComponentID = Number(l, "component"), CompanyID = Text(e, "company"), LevelDescription = Text(l, "description"), PluralLevelDescription = Text(l, "plural") }).ToList() });
		foreach (XElement e in root.Elements("archive"))
			Archives.Add(new ProjectionArchiveDefinition { ArchiveID = Number(e, "id"), CompanyID = Text(e, "company"), ArchiveCode = Text(e, "code"), ProjectionID = Number(e, "projection"),
				ReferenceID = Text(e, "reference"), ProjectionName = Text(e, "name"), Owner = Text(e, "owner"), LastRunJobNum = Number(e, "job"),
				LastRunDate = DateTime.Parse(Text(e, "date"), CultureInfo.InvariantCulture) });
		foreach (XElement e in root.Elements("metric"))
			Metrics.Add(new KeyValueString { Key = Text(e, "code"), Value = Text(e, "description") });
		foreach (XElement e in root.Elements("filter"))
			FilterOptions.Add(new KeyValuePair<int, FilterCondition>(Number(e, "type"), new FilterCondition { FilterFieldId = (int)EnumValue<GraphDefinitionListFieldIDs>(e, "field"),
				FilterDescription = Text(e, "description"), FilterValueType = EnumValue<FilterValueTypes>(e, "valuetype"), FilterValueMaxLength = Number(e, "maxlength"),
				ChoiceList = e.Elements("choice").Select(c => new KeyValueString { Key = Text(c, "key"), Value = Text(c, "value") }).ToList() }));
		foreach (XElement e in root.Elements("graph"))
			{
			GraphDefinition g = new GraphDefinition { GraphDefinitionID = Number(e, "id"), GraphOwnerUserID = Text(e, "owner"), CompanyID = Text(e, "company"), GraphName = Text(e, "name"),
				GraphDescription = Text(e, "description"), GraphType = Text(e, "type"), ChartType = EnumValue<ChartTypes>(e, "chart"), IsShared = Text(e, "shared") == "true",
				GraphHierarchyID = Number(e, "hierarchy"), StartingLevel = 1, GraphYear = Number(e, "year"), GraphPeriod = Number(e, "period"),
				GraphCreated = DateTime.Parse(Text(e, "created"), CultureInfo.InvariantCulture) };
			foreach (XElement s in e.Elements("series"))
				{
				GraphSeriesDefinition series = new GraphSeriesDefinition { SeriesNumber = Number(s, "number"), GraphSeriesDefinitionID = g.GraphDefinitionID * 100 + Number(s, "number"),
					MetricCode = Text(s, "metric"), MetricDescription = Metrics.First(m => m.Key == Text(s, "metric")).Value, SeriesDescription = Text(s, "description"),
					SeriesUnitType = EnumValue<SeriesUnitTypes>(s, "unit"), SeriesChartType = g.ChartType, IncludeSeriesInChart = true };
				// Each value line: component, the path of components above it ("" at level 1, then "A/B"), then year/period=value pairs.
				foreach (XElement v in s.Elements("values"))
					foreach (string point in Text(v, "data").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
						{
						string[] parts = point.Split('/', '=');
						series.SeriesDataValues.Add(new GraphSeriesDataItem { ComponentValue = Text(v, "component"), PreviousComponentValue = Text(v, "path"),
							Year = int.Parse(parts[0]), Period = int.Parse(parts[1]), DataValue = double.Parse(parts[2], CultureInfo.InvariantCulture) });
						}
				g.SeriesDefinitions.Add(series);
				}
			Graphs.Add(g);
			}
		foreach (XElement e in root.Elements("favorite"))
			Favorites.Add(new RuntimeFavorite { UserID = Text(e, "user"), CompanyID = Text(e, "company"), GraphID = Number(e, "graph") });
		}

	public int NextGraphID()
		{
		return Graphs.Count == 0 ? 1 : Graphs.Max(g => g.GraphDefinitionID) + 1;
		}

	/// <summary>
	/// A definition as the runtime hands it out: a copy with its id, the series without their values.
	/// </summary>
	public static GraphDefinition Describe(GraphDefinition g)
		{
		GraphDefinition copy = g.CreateClone();
		copy.GraphDefinitionID = g.GraphDefinitionID;
		copy.SeriesAxisElementNames = new List<string>();
		return copy;
		}

	/// <summary>
	/// The text of a list field of a graph (GraphDefinitionListFieldIDs), as filters compare it.
	/// </summary>
	public static string GraphField(GraphDefinition g, int nFieldID)
		{
		switch ((GraphDefinitionListFieldIDs)nFieldID)
			{
			case GraphDefinitionListFieldIDs.CompanyIDFieldID: return g.CompanyID;
			case GraphDefinitionListFieldIDs.GraphTypeFieldID: return g.GraphType;
			case GraphDefinitionListFieldIDs.GraphNameFieldID: return g.GraphName;
			case GraphDefinitionListFieldIDs.GraphIDFieldID: return g.GraphDefinitionID.ToString(CultureInfo.InvariantCulture);
			case GraphDefinitionListFieldIDs.HierarchyIDFieldID: return g.GraphHierarchyID.ToString(CultureInfo.InvariantCulture);
			case GraphDefinitionListFieldIDs.DescriptionFieldID: return g.GraphDescription;
			case GraphDefinitionListFieldIDs.CreationDateFieldID: return g.GraphCreated.ToString("s", CultureInfo.InvariantCulture);
			case GraphDefinitionListFieldIDs.OwnerFieldID: return g.GraphOwnerUserID;
			case GraphDefinitionListFieldIDs.SharedFlagFieldID: return g.IsShared.ToString();
			case GraphDefinitionListFieldIDs.ChartTypeFieldID: return g.ChartType.ToString();
			default: return null;
			}
		}

	/// <summary>
	/// True when every condition holds for the field values that fieldOf gives (null: the record has no such field).
	/// </summary>
	public static bool Matches(Func<int, string> fieldOf, List<FilterCondition> filter)
		{
		foreach (FilterCondition c in filter ?? new List<FilterCondition>())
			{
			string value = fieldOf(c.FilterFieldId);
			if (value == null)
				return false;
			int cmp;
			switch (c.FilterValueType)
				{
				case FilterValueTypes.FilterValueTypeInt:
				case FilterValueTypes.FilterValueTypeDouble: cmp = double.Parse(value, CultureInfo.InvariantCulture).CompareTo(double.Parse(c.FilterValue, CultureInfo.InvariantCulture)); break;
				case FilterValueTypes.FilterValueTypeDate: cmp = DateTime.Parse(value, CultureInfo.InvariantCulture).CompareTo(DateTime.Parse(c.FilterValue, CultureInfo.InvariantCulture)); break;
				case FilterValueTypes.FilterValueTypeBool: cmp = bool.Parse(value).CompareTo(bool.Parse(c.FilterValue)); break;
				default: cmp = string.Compare(value, c.FilterValue, StringComparison.OrdinalIgnoreCase); break;
				}
			bool holds;
			switch (c.FilterOperator)
				{
				case FilterFieldOperators.FilterOperatorLessThan: holds = cmp < 0; break;
				case FilterFieldOperators.FilterOperatorGreaterThan: holds = cmp > 0; break;
				case FilterFieldOperators.FilterOperatorGreaterOrEqualTo: holds = cmp >= 0; break;
				case FilterFieldOperators.FilterOperatorNotEqualTo: holds = cmp != 0; break;
				case FilterFieldOperators.FilterOperatorLessOrEqualTo: holds = cmp <= 0; break;
				default: holds = cmp == 0; break;
				}
			if (!holds)
				return false;
			}
		return true;
		}

	/// <summary>
	/// One page: forward from the offset, or the page before it going back; bMore tells whether items
	/// remain beyond the page in the direction moved.
	/// </summary>
	public static List<T> Page<T>(List<T> items, int offset, bool bMoveForward, int pageSize, out bool bMore)
		{
		int start = Math.Min(Math.Max(bMoveForward ? offset : offset - pageSize, 0), items.Count);
		List<T> page = items.Skip(start).Take(pageSize).ToList();
		bMore = bMoveForward ? start + page.Count < items.Count : start > 0;
		return page;
		}
	}

/// <summary>
/// One running runtime: its session and the control interface it answers through. The native
/// objects hold its handle.
/// </summary>
internal class RuntimeInstance
	{
	public const int Refused = -1;
	static Dictionary<int, RuntimeInstance> s_instances = new Dictionary<int, RuntimeInstance>();
	static int s_nNextHandle;

	public RuntimeData Data;
	public IDashboardControlInterface Control;
	public RuntimeUser User;
	public Guid Token;
	public string CompanyID, Language, Theme;

	public static int Add(RuntimeInstance instance)
		{
		lock (s_instances)
			{
			s_instances[++s_nNextHandle] = instance;
			return s_nNextHandle;
			}
		}

	public static RuntimeInstance Get(int nHandle)
		{
		lock (s_instances)
			return s_instances[nHandle];
		}

	public static void Remove(int nHandle)
		{
		lock (s_instances)
			s_instances.Remove(nHandle);
		}

	/// <summary>
	/// A refusal: the reason goes to the control as a text message, the code (a DashboardErrors value,
	/// or Refused) back to the caller.
	/// </summary>
	public int Refuse(int nCode, string strMessage)
		{
		Control.SetTextMessage(strMessage);
		return nCode;
		}

	/// <summary>
	/// Runs a call of the logged-in session under the database lock; a token other than the session's is refused.
	/// </summary>
	public static int Run(int nHandle, Guid token, Func<RuntimeInstance, int> call)
		{
		RuntimeInstance r = Get(nHandle);
		lock (r.Data)
			{
			if (r.User == null || token != r.Token)
				return r.Refuse((int)DashboardDataDTO.DashboardErrors.NotLoggedIn, "The session is not logged in.");
			return call(r);
			}
		}

	public RuntimeCompany FindCompany(string strCompany)
		{
		return Data.Companies.FirstOrDefault(c => c.Id == strCompany || c.Name == strCompany);
		}

	/// <summary>
	/// A graph of the company that this user may see (own or shared), or null.
	/// </summary>
	public GraphDefinition FindGraph(int nGraphID, string strCompanyID)
		{
		return Data.Graphs.FirstOrDefault(g => g.GraphDefinitionID == nGraphID && g.CompanyID == strCompanyID && (g.IsShared || g.GraphOwnerUserID == User.Id));
		}

	public List<RuntimeFavorite> FavoritesOf(string strCompanyID)
		{
		return Data.Favorites.Where(f => f.UserID == User.Id && f.CompanyID == strCompanyID).ToList();
		}

	/// <summary>
	/// Puts the favourite at a 1-based position among this user's favourites of its company (past the end: last).
	/// </summary>
	public void PlaceFavorite(RuntimeFavorite favorite, int nPosition)
		{
		Data.Favorites.Remove(favorite);
		List<RuntimeFavorite> mine = FavoritesOf(favorite.CompanyID);
		int index = nPosition < 1 || nPosition > mine.Count ? (mine.Count == 0 ? Data.Favorites.Count : Data.Favorites.IndexOf(mine[mine.Count - 1]) + 1) : Data.Favorites.IndexOf(mine[nPosition - 1]);
		Data.Favorites.Insert(index, favorite);
		}

	public List<LocalizedString> StringsOf(string strLanguage)
		{
		return Data.Strings.Where(s => Data.StringLanguage[s] == strLanguage).ToList();
		}
	}
