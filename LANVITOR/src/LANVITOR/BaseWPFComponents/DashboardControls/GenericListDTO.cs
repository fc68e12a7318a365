/*
 * Declares data-contract types for dashboard filters, localized strings, key-value pairs, list
 * columns and graphs, plus the enum of chart types. GraphDefinition is the central object: it owns
 * lists of series definitions, archive definitions and axis element names, and refers to a
 * hierarchy of levels. Its CreateClone builds a new graph with GraphDefinitionID reset to 0 and
 * DashboardObject cleared. It copies the scalar settings, clones each series and archive entry,
 * and copies the axis name list, while the hierarchy object itself stays shared with the source.
 * Series clones drop their data values, so a cloned graph carries no data values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    // List of Filter Fields used to identify how data is to be filtered
    [DataContractAttribute]
    public class FilterCondition
    {
        [DataMember]
        public int FilterFieldId { get; set; }

        [DataMember]
        public FilterFieldOperators FilterOperator { get; set; }

        /// <summary>
        /// The value is carried as text whatever its kind, next to FilterValueType.
        /// </summary>
        [DataMember]
        public string FilterValue { get; set; }

        [DataMember]
        public FilterValueTypes FilterValueType { get; set; }

        [DataMember]
        public bool IsLocked { get; set; }

        [DataMember]
        public int FilterValueMaxLength { get; set; }

        [DataMember]
        public string FilterDescription { get; set; }

        /// <summary>
        /// No initializer: ChoiceList stays null unless it is set in code or present in the
        /// serialized data.
        /// </summary>
        [DataMember]
        public List<KeyValueString> ChoiceList { get; set; }
    }

    /// <summary>
    /// Pairs a LocalizedStringIds key with its text; lists of these are carried in SetupDataDTO and
    /// DashboardBusObj.
    /// </summary>
    [DataContractAttribute]
    public class LocalizedString
    {
        [DataMember]
        public LocalizedStringIds StringId { get; set; }

        [DataMember]
        public string StringText { get; set; }
    }

    /// <summary>
    /// General key-value pair used for languages, themes and companies in SetupDataDTO and for
    /// filter choices; SetupDataDTO's setters create entries whose DashboardID is left null.
    /// </summary>
    [DataContract]
    public class KeyValueString
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string DashboardID { get; set; }
    }


    /// <summary>
    /// Same shape as KeyValueString plus SeriesID; the two classes are not related by inheritance,
    /// so one cannot be passed where the other is expected.
    /// </summary>
    [DataContract]
    public class KeyValueStringSeries
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string DashboardID { get; set; }

        [DataMember]
        public int SeriesID { get; set; }
    }
    
    // List of defined column types in a dashboard list
    [DataContractAttribute]
    public class ListColumnDefinition
    {
        [DataMember]
        public string ColumnHeaderText { get; set; }

        [DataMember]
        public int ColumnWidth { get; set; }

        [DataMember]
        public ListUnitTypes ColumnUnitType { get; set; }

        [DataMember]
        public string DataColumnName { get; set; }
    }

    /// <summary>
    /// Adds a GraphDefinitionListFieldID to a list column; GraphDefinitionListResult carries these
    /// as its ColumnDefinitions.
    /// </summary>
    [DataContractAttribute]
    public class GraphDefinitionListColumnDefinition : DashboardControls.ListColumnDefinition
    {
        [DataMember]
        public GraphDefinitionListFieldIDs GraphDefinitionListFieldID { get; set; }
    }

    [DataContractAttribute]
    public class GraphDefinition
    {
        /// <summary>
        /// These empty lists exist only for objects created in code; DataContractSerializer builds
        /// objects without running constructors, so after deserialization the lists hold whatever
        /// was sent and may be null, which the clone helpers allow for.
        /// </summary>
        public GraphDefinition()
        {
            this.SeriesDefinitions = new List<GraphSeriesDefinition>();
            this.GraphArchivesDefinitions = new List<GraphArchiveDefinition>();
            this.SeriesAxisElementNames = new List<string>();
        }

        /// <summary>
        /// Builds the copy field by field, so a property added to the class is not copied until a
        /// line is added here. Value-type and string properties are copied directly; strings are
        /// immutable, so edits to one graph's strings cannot show up in the other.
        /// </summary>
        public GraphDefinition CreateClone()
        {
            GraphDefinition graphClone = new GraphDefinition();
            // The copy does not take the source's ID; it starts at 0.
            graphClone.GraphDefinitionID = 0;
            // Series and archive lists are rebuilt item by item through the helpers below, so
            // adding or removing entries on one graph leaves the other's lists unchanged.
            graphClone.SeriesDefinitions = this.CreateSeriesDefinitionClone();
            graphClone.GraphArchivesDefinitions = this.CreateGraphArchiveDefinitionClone();
            graphClone.ActualValueType = this.ActualValueType;
            graphClone.ChartSubtypeDescription = this.ChartSubtypeDescription;
            graphClone.ChartType = this.ChartType;
            graphClone.ChartTypeDescription = this.ChartTypeDescription;
            graphClone.CompanyID = this.CompanyID;
            graphClone.CurrentComponentLength = this.CurrentComponentLength;
            graphClone.CurrentLevelComponentValue = this.CurrentLevelComponentValue;
            // The dashboard object is not carried over; a caller that needs it must set it on the
            // copy.
            graphClone.DashboardObject = null;
            graphClone.DataSelection = this.DataSelection;
            graphClone.DefaultToHistoryView = this.DefaultToHistoryView;
            graphClone.FavoritesPositionNumber = this.FavoritesPositionNumber;
            graphClone.FavoritesUserID = this.FavoritesUserID;
            graphClone.GraphCreated = this.GraphCreated;
            graphClone.GraphDescription = this.GraphDescription;
            // Reference copy: the clone and the source share one GraphHierarchyDefinition, so
            // changing its levels through either graph changes both.
            graphClone.GraphHierarchy = this.GraphHierarchy;
            graphClone.GraphHierarchyID = this.GraphHierarchyID;
            graphClone.GraphHierarchyLevel = this.GraphHierarchyLevel;
            graphClone.GraphHierarchyOrder = this.GraphHierarchyOrder;
            graphClone.GraphLastAccessed = this.GraphLastAccessed;
            graphClone.GraphLastGenerated = this.GraphLastGenerated;
            graphClone.GraphName = this.GraphName;
            graphClone.GraphOwnerUserID = this.GraphOwnerUserID;
            graphClone.GraphPeriod = this.GraphPeriod;
            graphClone.GraphSeriesType = this.GraphSeriesType;
            graphClone.GraphType = this.GraphType;
            graphClone.GraphTypeDescription = this.GraphTypeDescription;
            graphClone.GraphValueType = this.GraphValueType;
            graphClone.GraphViewType = this.GraphViewType;
            graphClone.GraphYear = this.GraphYear;
            graphClone.HorizontalAxisLabel = this.HorizontalAxisLabel;
            graphClone.IsShared = this.IsShared;
            graphClone.IsViewingHistory = this.IsViewingHistory;
            graphClone.LevelOneFilter = this.LevelOneFilter;
            // Copied even though it is not a data member, so the copy keeps the source's value
            // within the same process.
            graphClone.OriginalGraphViewType = this.OriginalGraphViewType;
            graphClone.PresentationTypeDescription = this.PresentationTypeDescription;
            graphClone.PreviousComponentCount = this.PreviousComponentCount;
            graphClone.PreviousComponentLength = this.PreviousComponentLength;
            graphClone.PreviousComponentTotalLength = this.PreviousComponentTotalLength;
            graphClone.DataSelectionDescription = this.DataSelectionDescription;
            graphClone.PreviousLevelComponentValues = this.PreviousLevelComponentValues;
            // The clone gets its own copy of the names, so editing one graph's list leaves the
            // other's alone.
            graphClone.SeriesAxisElementNames = this.SeriesAxisElementNames == null ? null : new List<string>(this.SeriesAxisElementNames);
            graphClone.SortAscending = this.SortAscending;
            graphClone.SortBy = this.SortBy;
            graphClone.SortByDescription = this.SortByDescription;
            graphClone.SortBySeries = this.SortBySeries;
            graphClone.StartingLevel = this.StartingLevel;
            graphClone.StartingViewDescription = this.StartingViewDescription;
            graphClone.SubsetNumber = this.SubsetNumber;
            graphClone.SubsetOption = this.SubsetOption;
            graphClone.SubsetRange = this.SubsetRange;
            graphClone.SubsetType = this.SubsetType;
            graphClone.ValueTypeDescription = this.ValueTypeDescription;
            graphClone.VerticalAxisLabel = this.VerticalAxisLabel;

            return graphClone;
        }

        /// <summary>
        /// Returns null for a null list and an empty list for an empty one, so the copy keeps that
        /// distinction; each item goes through GraphSeriesDefinition.CreateClone, so the new series
        /// carry no data values.
        /// </summary>
        public List<GraphSeriesDefinition> CreateSeriesDefinitionClone()
        {
            if (this.SeriesDefinitions == null)
            {
                return null;
            }

            List<GraphSeriesDefinition> retVal = new List<GraphSeriesDefinition>();

            foreach ( GraphSeriesDefinition graphSeriesDefinition in this.SeriesDefinitions)
            {
                retVal.Add(graphSeriesDefinition.CreateClone());
            }

            return retVal;
        }

        /// <summary>
        /// Mirrors the series helper for archive entries: null stays null, and each entry is copied
        /// field by field by GraphArchiveDefinition.CreateClone.
        /// </summary>
        public List<GraphArchiveDefinition> CreateGraphArchiveDefinitionClone()
        {
            if (this.GraphArchivesDefinitions == null)
            {
                return null;
            }

            List<GraphArchiveDefinition> retVal = new List<GraphArchiveDefinition>();

            foreach (GraphArchiveDefinition graphArchiveDefinition in this.GraphArchivesDefinitions)
            {
                retVal.Add(graphArchiveDefinition.CreateClone());
            }

            return retVal;
        }

        [DataMember]
        public int GraphDefinitionID
        {
            get;
            set;
        }

        [DataMember]
        public DashboardBusObj DashboardObject { get; set; }

        [DataMember]
        public string GraphType { get; set; }

        [DataMember]
        public ChartTypes ChartType { get; set; }

        [DataMember]
        public SeriesUnitTypes GraphValueType { get; set; }

        [DataMember]
        public string GraphName { get; set; }

        [DataMember]
        public GraphViewTypes GraphViewType { get; set; }

        [DataMember]
        public bool SortAscending { get; set; }

        [DataMember]
        public int ActualValueType { get; set; }

        /// <summary>
        /// Not a data member, so after deserialization it holds the enum's zero value; CreateClone
        /// still copies it.
        /// </summary>
        public GraphViewTypes OriginalGraphViewType { get; set; }

        [DataMember]
        public bool IsShared { get; set; }

        [DataMember]
        public bool IsViewingHistory { get; set; }

        [DataMember]
        public string GraphOwnerUserID { get; set; }

        [DataMember]
        public string GraphDescription { get; set; }

        [DataMember]
        public string CompanyID { get; set; }

        [DataMember]
        public bool DefaultToHistoryView { get; set; }

        [DataMember]
        public DateTime GraphLastGenerated { get; set; }

        [DataMember]
        public DateTime GraphCreated { get; set; }

        [DataMember]
        public DateTime GraphLastAccessed { get; set; }

        [DataMember]
        public string LevelOneFilter { get; set; }

        [DataMember]
        public int GraphHierarchyID { get; set; }

        [DataMember]
        public int GraphHierarchyLevel { get; set; }

        [DataMember]
        public int GraphHierarchyOrder { get; set; }

        [DataMember]
        public string SortBy { get; set; }

        [DataMember]
        public int SortBySeries { get; set; }

        [DataMember]
        public string DataSelection { get; set; }

        [DataMember]
        public int FavoritesPositionNumber { get; set; }

        [DataMember]
        public string FavoritesUserID { get; set; }

        [DataMember]
        public string SubsetType { get; set; }

        [DataMember]
        public SubsetTypes SubsetRange { get; set; }

        [DataMember]
        public SubsetOptions SubsetOption { get; set; }

        /// <summary>
        /// Not serialized; a one-letter view of SubsetOption. ActualCount reads as "A", Percentage
        /// as "P", and any other option as an empty string.
        /// </summary>
        public string SubsetNumberType
        {
            get
            {
                string retVal = string.Empty;
                switch (this.SubsetOption)
                {
                    case SubsetOptions.ActualCount:
                        retVal = "A";
                        break;
                    case SubsetOptions.Percentage:
                        retVal = "P";
                        break;
                    default:
                        break;
                }
                return retVal;
            }

            // Only "A" selects ActualCount; every other input, including "P", empty and null,
            // selects Percentage, so after setting "X" the getter returns "P".
            set
            {
                if (value == "A")
                {
                    this.SubsetOption = SubsetOptions.ActualCount;
                }
                else
                {
                    this.SubsetOption = SubsetOptions.Percentage;
                }
            }
        }


        [DataMember]
        public int SubsetNumber { get; set; }

        [DataMember]
        public int CurrentComponentLength { get; set; }

        [DataMember]
        public int PreviousComponentCount { get; set; }

        [DataMember]
        public int PreviousComponentTotalLength { get; set; }

        [DataMember]
        public string PreviousComponentLength { get; set; }

        [DataMember]
        public string PreviousLevelComponentValues { get; set; }

        [DataMember]
        public string CurrentLevelComponentValue { get; set; }

        [DataMember]
        public string GraphSeriesType { get; set; }

        [DataMember]
        public int GraphYear { get; set; }

        [DataMember]
        public int GraphPeriod { get; set; }

        [DataMember]
        public int StartingLevel { get; set; }

        [DataMember]
        public string GraphTypeDescription { get; set; }

        [DataMember]
        public string DataSelectionDescription { get; set; }

        [DataMember]
        public string ChartTypeDescription { get; set; }

        [DataMember]
        public string ChartSubtypeDescription { get; set; }

        [DataMember]
        public string PresentationTypeDescription { get; set; }

        [DataMember]
        public string SortByDescription { get; set; }

        [DataMember]
        public string StartingViewDescription { get; set; }

        [DataMember]
        public string ValueTypeDescription { get; set; }

        [DataMember]
        public GraphHierarchyDefinition GraphHierarchy { get; set; }

        [DataMember]
        public string HorizontalAxisLabel { get; set; }

        [DataMember]
        public string VerticalAxisLabel { get; set; }

        [DataMember]
        public List<GraphArchiveDefinition> GraphArchivesDefinitions { get; set; }

        [DataMember]
        public List<GraphSeriesDefinition> SeriesDefinitions { get; set; }

        [DataMember]
        public List<string> SeriesAxisElementNames { get; set; }
    }

    /// <summary>
    /// One entry of a series' SeriesDataValues: a numeric value tagged with its year, period and
    /// component values.
    /// </summary>
    [DataContractAttribute]
    public class GraphSeriesDataItem
    {
        [DataMember]
        public double DataValue { get; set; }

        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public int Period { get; set; }

        [DataMember]
        public string ComponentValue { get; set; }

        [DataMember]
        public string PreviousComponentValue { get; set; }
    }

    [DataContractAttribute]
    public class GraphSeriesDefinition
    {
        /// <summary>
        /// Starts with an empty data list, but CreateClone overwrites it with null and
        /// deserialization skips this constructor, so SeriesDataValues may be null.
        /// </summary>
        public GraphSeriesDefinition()
        {
            this.SeriesDataValues = new List<GraphSeriesDataItem>();
        }

        [DataMember]
        public bool IncludeSeriesInChart { get; set; }

        [DataMember]
        public long GraphSeriesDefinitionID { get; set; }

        [DataMember]
        public int SeriesNumber { get; set; }

        /// <summary>
        /// Adds one to SeriesNumber for display, e.g. 0 becomes 1; being computed, it is not a data
        /// member.
        /// </summary>
        public int DisplaySeriesNumber
        {
            get
            {
                return (this.SeriesNumber + 1);
            }
        }

        [DataMember]
        public string MetricDescription { get; set; }

        [DataMember]
        public string MetricCode { get; set; }

        [DataMember]
        public SeriesUnitTypes SeriesUnitType { get; set; }

        [DataMember]
        public string SeriesDescription { get; set; }

        [DataMember]
        public long GraphDrilldownID { get; set; }

        /// <summary>
        /// Chart type for this series alone, held apart from the graph-wide ChartType on
        /// GraphDefinition.
        /// </summary>
        [DataMember]
        public ChartTypes SeriesChartType { get; set; }

        [DataMember]
        public List<GraphSeriesDataItem> SeriesDataValues { get; set; }

        [DataMember]
        public int SeriesDisplayPrecision { get; set; }

        [DataMember]
        public int DashboardIDInt { get; set; }

        [DataMember]
        public string DashboardID { get; set; }

        /// <summary>
        /// Copies identifiers, metric, description, chart type, unit and display precision. The
        /// data values are set to null rather than an empty list, so the copy keeps the series
        /// layout without its data and callers must expect a null list.
        /// </summary>
        public GraphSeriesDefinition CreateClone()
        {
            GraphSeriesDefinition graphSeriesDefinitionClone = new GraphSeriesDefinition();

            graphSeriesDefinitionClone.GraphDrilldownID = this.GraphDrilldownID;
            graphSeriesDefinitionClone.GraphSeriesDefinitionID = this.GraphSeriesDefinitionID;
            graphSeriesDefinitionClone.IncludeSeriesInChart = this.IncludeSeriesInChart;
            graphSeriesDefinitionClone.MetricCode = this.MetricCode;
            graphSeriesDefinitionClone.MetricDescription = this.MetricDescription;
            graphSeriesDefinitionClone.SeriesChartType = this.SeriesChartType;
            graphSeriesDefinitionClone.SeriesDataValues = null;
            graphSeriesDefinitionClone.SeriesDescription = this.SeriesDescription;
            graphSeriesDefinitionClone.SeriesNumber = this.SeriesNumber;
            graphSeriesDefinitionClone.SeriesUnitType = this.SeriesUnitType;
            graphSeriesDefinitionClone.SeriesDisplayPrecision = this.SeriesDisplayPrecision;

            return graphSeriesDefinitionClone;
        }
    }

    [DataContractAttribute]
    public class GraphHierarchyLevelDefinition
    {
        public GraphHierarchyLevelDefinition()
        {
        }

        [DataMember]
        public long GraphHierarchyLevelDefinitionID { get; set; }

        [DataMember]
        public int GraphLevel { get; set; }

        [DataMember]
        public int ComponentID { get; set; }

        [DataMember]
        public string CompanyID { get; set; }

        [DataMember]
        public string LevelDescription { get; set; }

        [DataMember]
         public string PluralLevelDescription { get; set; }

        /// <summary>
        /// Pads ComponentID to at least three characters and joins it to LevelDescription, e.g.
        /// ComponentID 7 and "Region" give "007 - Region". IDs of three or more digits are
        /// unchanged, -5 becomes "0-5", and a null description leaves "007 - ".
        /// </summary>
        public string DisplayDescription
        {
            get
            {
                return string.Format("{0} - {1}",this.ComponentID.ToString().PadLeft(3,'0'),this.LevelDescription);
            }
        }
    }

    /// <summary>
    /// A named hierarchy made of GraphHierarchyLevelDefinition entries; a GraphDefinition refers to
    /// one through GraphHierarchy, and its clones share that same object.
    /// </summary>
    [DataContractAttribute]
    public class GraphHierarchyDefinition
    {
        public GraphHierarchyDefinition()
        {
            this.HierarchyLevels = new List<GraphHierarchyLevelDefinition>();
        }

        [DataMember]
        public long GraphHierarchyDefinitionID { get; set; }

        [DataMember]
        public int GraphID { get; set; }

        [DataMember]
        public string CompanyID { get; set; }

        [DataMember]
        public string HierarchyName { get; set; }

        [DataMember]
        public string HierarchyType { get; set; }

        [DataMember]
        public string CreationUser { get; set; }

        [DataMember]
        public string LastUpdateUser { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public DateTime DateUpdated { get; set; }

        [DataMember]
        public DateTime LastUsed { get; set; }

        [DataMember]
        public List<GraphHierarchyLevelDefinition> HierarchyLevels { get; set; }

        [DataMember]
        public bool ProjectionOnlySwitch { get; set; }
    }

    /// <summary>
    /// Per-dashboard settings carried in SetupDataDTO: periodicity, default hierarchy, favorites
    /// page size, localized strings and theme. CurrentTheme here is already the enum, whereas
    /// SetupDataDTO.CurrentTheme is a numeric string that MapThemeType converts.
    /// </summary>
    [DataContractAttribute]
    public class DashboardBusObj
    {
        [DataMember]
        public int EntityID { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public string CompanyID { get; set; }

        [DataMember]
        public int GraphPeriodicity { get; set; }

        [DataMember]
        public string GraphPeriodicityDescription { get; set; }

        [DataMember]
        public int DefaultGraphHierarchy { get; set; }

        [DataMember]
        public int FavoritesPageSize { get; set; }

        [DataMember]
        public List<LocalizedString> LocalizedStrings { get; set; }

        [DataMember]
        public DashboardThemeTypes CurrentTheme { get; set; }
    }

    /// <summary>
    /// Bundles the columns of a graph list with the graph definitions that fill it, plus a
    /// MoreDataAvailable flag that nothing in this class sets.
    /// </summary>
    [DataContractAttribute]
    public class GraphDefinitionListResult
    {
        [DataMember]
        public List<GraphDefinitionListColumnDefinition> ColumnDefinitions { get; set; }

        [DataMember]
        public List<GraphDefinition> GraphDefinitions { get; set; }

        [DataMember]
        public bool MoreDataAvailable { get; set; }
    }

    /// <summary>
    /// Holds a graph's archive and projection identifiers with last-run details; CreateClone copies
    /// all ten fields, each a value type or string, so the copy shares nothing mutable with the
    /// source.
    /// </summary>
    [DataContractAttribute]
    public class GraphArchiveDefinition
    {
        public GraphArchiveDefinition()
        {
        }

        [DataMember]
        public string CompanyID { get; set; }

        [DataMember]
        public long GraphID { get; set; }

        [DataMember]
        public long ArchiveID { get; set; }

        [DataMember]
        public long ProjectionID { get; set; }

        [DataMember]
        public string ReferenceID { get; set; }

        [DataMember]
        public string ProjectionName { get; set; }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public long LastRunJobNum { get; set; }

        [DataMember]
        public DateTime LastRunDate { get; set; }

        [DataMember]
        public long LastRunTime { get; set; }

        public GraphArchiveDefinition CreateClone()
        {
            GraphArchiveDefinition graphArchiveDefinitionClone = new GraphArchiveDefinition();
            graphArchiveDefinitionClone.CompanyID = this.CompanyID;
            graphArchiveDefinitionClone.GraphID = this.GraphID;
            graphArchiveDefinitionClone.ArchiveID = this.ArchiveID;
            graphArchiveDefinitionClone.ProjectionID = this.ProjectionID;
            graphArchiveDefinitionClone.ReferenceID = this.ReferenceID;
            graphArchiveDefinitionClone.ProjectionName = this.ProjectionName;
            graphArchiveDefinitionClone.Owner = this.Owner;
            graphArchiveDefinitionClone.LastRunJobNum = this.LastRunJobNum;
            graphArchiveDefinitionClone.LastRunDate = this.LastRunDate;
            graphArchiveDefinitionClone.LastRunTime = this.LastRunTime;
            return graphArchiveDefinitionClone;
        }
    }

    /// <summary>
    /// Same fields as GraphArchiveDefinition except ArchiveCode in place of GraphID, and it has no
    /// CreateClone.
    /// </summary>
    [DataContractAttribute]
    public class ProjectionArchiveDefinition
    {
        public ProjectionArchiveDefinition()
        {
        }

        [DataMember]
        public string CompanyID { get; set; }

        [DataMember]
        public string ArchiveCode { get; set; }

        [DataMember]
        public long ArchiveID { get; set; }

        [DataMember]
        public long ProjectionID { get; set; }

        [DataMember]
        public string ReferenceID { get; set; }

        [DataMember]
        public string ProjectionName { get; set; }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public long LastRunJobNum { get; set; }

        [DataMember]
        public DateTime LastRunDate { get; set; }

        [DataMember]
        public long LastRunTime { get; set; }

    }

    /// <summary>
    /// Default is the first member and so the zero value, which is what ChartType and
    /// SeriesChartType hold until they are set.
    /// </summary>
    public enum ChartTypes
    {
        Default,
        BarClustered,
        BarStacked,
        Bar100PercentStacked,
        ColumnClustered,
        ColumnStacked,
        Column100PercentStacked,
        LineSimple,
        LineSimpleWithMarkers,
        LineStacked,
        LineStackedWithMarkers,
        Line100PercentStacked,
        Line100PercentStackedWithMarkers,
        PieSimple,
        PieExploded,
        Area,
        Doughnut,
        Scatter,
        StackedArea,
        Spline,
        Bubble,
        Radar,
        StepLine,
        Funnel
    }
}
