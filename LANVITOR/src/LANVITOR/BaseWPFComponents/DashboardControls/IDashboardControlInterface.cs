namespace LANVITOR.BaseWPFComponents.DashboardControls
{
	/// <summary>
	/// Defines the calls a host makes into a dashboard control, paired with IDashboardNativeAPI,
	/// which carries requests the other way. The host gives the control its callback object through
	/// SetCallbackInterface. It then pushes data in through the Bind and Set methods: graph
	/// definition lists with their column layout, single graphs, series data keyed by graph ID, and
	/// lists such as hierarchies, archives and localized strings.
	/// </summary>
	public interface IDashboardControlInterface
	{
		void SetCallbackInterface(IDashboardNativeAPI dashboardCallback);

        DashboardThemeTypes DashboardTheme { get; set; }

		void DeInitDashboard();

		void BindGraphDefinitions(System.Collections.Generic.List<GraphDefinitionListColumnDefinition>
									  columnDefinitions,
								  System.Collections.Generic.List<GraphDefinition>
									  graphDefinitions);

        void SetGraphDefinition(GraphDefinition graphDefinition);

		void BindGraph(GraphDefinition graphDefinition, bool bMoreDataAvailable);

		void BindGraphSeriesData(int graphID, System.Collections.Generic.List<GraphSeriesDefinition>
										   seriesCollection);

		void SetDashboardInfo(DashboardBusObj dashboardInfo);

		void SetLocalizedStrings(System.Collections.Generic.List<LocalizedString> localizedStrings);

        /// <summary>
        /// These three take no graph argument, so the control itself must track which graph is
        /// current.
        /// </summary>
        void DeleteCurrentGraph();

        void CopyCurrentGraph();

        void RefreshCurrentView();

        void SetHierarchyList(System.Collections.Generic.List<GraphHierarchyDefinition> hierarchyCollection);

        void SetProjectionArchiveList(System.Collections.Generic.List<ProjectionArchiveDefinition> projectionArchiveCollection);
        
        void SetGraphArchiveList(System.Collections.Generic.List<GraphArchiveDefinition> graphArchiveCollection);

        void SetKeyValueStringCollection(System.Collections.Generic.List<KeyValueString> keyValuePairs);

        /// <summary>
        /// METHOD: This Method will allow the Dashboard Application Level to Pass a Message to the Framework to be Displayed as a Text Message in the Graph Container 
        /// </summary>
        void SetTextMessage(string strTextMessage);
	}

}
