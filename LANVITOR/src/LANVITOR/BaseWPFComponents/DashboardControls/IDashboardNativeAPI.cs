namespace LANVITOR.BaseWPFComponents.DashboardControls
{
	/// <summary>
	/// Contract the host framework implements for the chart screen; the screen calls these members
	/// and the host answers by calling back through IDashboardControlInterface.
	/// </summary>
	public interface IDashboardNativeAPI
	{
		/// <summary>
		/// Called from Dashboard Application Level up to the Framework to Open the Graph Definition Editor
		/// </summary>
		bool OnOpenGraphDefinitionEditor(string sComp,
										   int lGraphID);

		/// <summary>
		/// Called from Dashboard Application Level up to the Framework to Retrieve User's Graphs
		/// </summary>
		bool OnGetMyGraphDefinitions(string strFilterCriteria,
									   int currentVirtualOffset, 
									   bool bMoveForward,
									   int lPageSize);

		/// <summary>
		/// Called from Dashboard Application Level up to the Framework to Retrieve Favorites Graphs
		/// </summary>
        bool OnGetFavoriteGraphDefinitions(string sComp,
                                                                   int currentVirtualOffset,
                                                                   bool bMoveForward,
                                                                   int lPageSize);

		/// <summary>
		/// Called from Dashboard Application Level up to the Framework to Retrieve Favorites Graphs
		/// </summary>
        bool OnGetFavoriteGraphDefinitionList(int currentVirtualOffset,
                                                                   int lPageSize);

		/// <summary>
		/// Called from Dashboard Application Level up to the Framework to Retrieve Shared Graphs
		/// </summary>
        bool OnGetSharedGraphDefinitions(string sComp,
                                            int currentVirtualOffset,
                                            bool bMoveForward,
                                            int lPageSize);

        /// <summary>
        /// Returns only whether the request was accepted; the definition itself comes back through
        /// the control interface, so callers should not expect data on return.
        /// </summary>
        bool OnGetGraphDefinition(string strCompanyID, int nGraphID);

        /// <summary>
        /// Paging mirrors the list calls: currentDataVirtualOffset plus bMoveForwardData choose the
        /// next or previous page of dataPageSize items.
        /// </summary>
        bool OnGetGraphData(int drilldownGraphID,
                                            string strCompanyID,
                                            int drilldownLevel,
                                            bool bGetHistoryData,
                                            string strPreviousComponentValues,
                                            string strCurrentComponentValue,
                                            int currentDataVirtualOffset,
                                            bool bMoveForwardData,
                                            int dataPageSize,
                                            int nHistoryYear,
                                            int nHistoryPeriod);

        /// <summary>
        /// viewIndex is a plain int, so its meaning is shared with the host by convention rather
        /// than by an enum here.
        /// </summary>
        void OnSwitchViews(int viewIndex);

        /// <summary>
        /// Two overloads share this name; the other takes a position instead of a graph name, so a
        /// call with a string second argument binds here.
        /// </summary>
        bool AddGraphToFavorites(int graphID, string graphName, string strCompanyID);

        /// <summary>
        /// Called from Dashboard Application Level up to the Framework to Add a Graph to Favorites GridView
        /// </summary>
        bool AddGraphToFavorites(int graphID, string strCompanyID, int graphPositionInFavorites);

        /// <summary>
        /// Favourites are keyed by graph ID and company together, so the same ID under another
        /// company is a different entry.
        /// </summary>
        bool RemoveGraphFromFavorites(int graphID, string graphName, string strCompanyID);

        bool RepositionGraphInFavorites(int graphID, 
												   string graphName, 
												   string strCompanyID, 
												   int newPosition);

		/// <summary>
		/// Fixed slots hold up to eight graph and position pairs; graphCount says how many are
		/// filled, and slots past it should be ignored.
		/// </summary>
		bool OnRepositionGraphBatch(int graphCount,
										 bool isChangingPage,
										 string strCompanyID,
										 int graphID1,
                                            int position1,
                                            int graphID2,
                                            int position2,
                                            int graphID3,
                                            int position3,
                                            int graphID4,
                                            int position4,
                                            int graphID5,
                                            int position5,
                                            int graphID6,
                                            int position6,
                                            int graphID7,
                                            int position7,
                                            int graphID8,
                                            int position8);

      /// <summary>
      /// Owner and type travel with the request, so the host can refuse built-in graphs or graphs
      /// owned by another user.
      /// </summary>
      bool OnDeleteGraph(int graphID,
                     string strGraphName,
                     string strCompanyID,
                     string strGraphType,
                     string strGraphOwnerUserID);

      /// <summary>
      /// Copies are made per company, so the company ID must match the one the graph was loaded
      /// under.
      /// </summary>
      bool OnCopyGraph(int graphID,
                         string strCompanyID);

        /// <summary>
        /// The favourites page size comes from the host, not the screen; read it before paging
        /// favourites.
        /// </summary>
        int GetFavoritesPageSize();

        void SetFavoritesPageSize(int pageSize);

        /// <summary>
        /// Pairs with IDashboardControlInterface.SetCallbackInterface; both sides must be set
        /// before any On call can answer.
        /// </summary>
        void SetDashboardInterface(IDashboardControlInterface dashboardInterface);

        /// <summary>
        /// After Release, no further calls should be made through this interface.
        /// </summary>
        void Release();
	}
}
