/*
 * Holds what the runtime leaves behind for one call. The interop creates a fresh instance before
 * each call, reads one or two fields once the call returns, and reports TextMessage as the error
 * text when the call is refused.
 */
using System;
using System.Collections.Generic;
using LANVITOR.BaseWPFComponents.DashboardControls;

namespace WebDashboardBridge
{
	/// <summary>
	/// What the runtime handed back during one WebDashboardDotNetInterop call; the IDashboardControlInterface members write it.
	/// </summary>
	public class WebDashboardContext
		{
		public List<GraphDefinitionListColumnDefinition> ColumnDefinitions;
		public List<GraphDefinition> GraphDefinitionList;
		public GraphDefinition SingleGraphDefinition;
		public bool bResult;
		/// <summary>
		/// GetGraphData attaches SeriesCollection only when this id matches the returned graph
		/// definition's id.
		/// </summary>
		public int GraphID;
		public List<GraphSeriesDefinition> SeriesCollection;
		public DashboardBusObj DashboardBusinessObject;
		public List<LocalizedString> LocalizedStrings;
		public List<GraphHierarchyDefinition> HierarchyCollection;
		public List<ProjectionArchiveDefinition> ProjectionArchiveCollection;
		public List<GraphArchiveDefinition> GraphArchiveCollection;
		public List<KeyValueString> KeyValueCollection;
		public String TextMessage;
		}
}
