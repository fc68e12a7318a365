/*
 * Exposes the dashboard's operations as a WCF service contract, and each operation is a one-line
 * pass-through to a single static DashboardManager. That manager is created when the class is
 * first used and is shared by every service instance and request. The class holds no other state
 * and adds no locking, validation or exception handling, so results, error reporting and any
 * thread safety come from the manager. Errors go back to the client through the ErrorInfo out
 * parameter that each operation forwards. The three login operations take a user id and passwords,
 * and every other operation takes the client's authentication token as its first argument and
 * passes it on unchanged.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using LANVITOR.BaseWPFComponents.DashboardControls;
using WebDashboardUI.Web.DataAccess;
using DashboardDataDTO;

namespace WebDashboardUI.Web.DataAccess
{
    /// <summary>
    /// Allowed lets the service run with or without ASP.NET compatibility mode; it neither requires
    /// nor forbids access to the ASP.NET request context.
    /// </summary>
    [ServiceContract(Namespace = "")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DashboardDataService
    {
        // One shared DashboardManager per application
        static private DashboardManager _dashboardManager = new DashboardManager();

        #region Login/Setup
        /// <summary>
        /// The user id and password are neither trimmed nor checked for null here, so they reach
        /// the manager exactly as sent.
        /// </summary>
        [OperationContract]
        public SetupDataDTO LoginUser(String userId, String password, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.LoginUser(userId, password, out errorInfo));
        }

        /// <summary>
        /// Returns the same SetupDataDTO type as LoginUser but also carries the old and new
        /// password, so a single call both changes the password and returns setup data.
        /// </summary>
        [OperationContract]
        public SetupDataDTO ChangePasswordAndOpen(String userId, String oldPassword, string newPassword, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.ChangePasswordAndOpen(userId, oldPassword, newPassword, out errorInfo));
        }

        /// <summary>
        /// Takes the same three credentials as ChangePasswordAndOpen, but the manager's reply is
        /// only a bool with no setup data.
        /// </summary>
        [OperationContract]
        public bool UpdateLoginInfo(String userId, string oldPassword, string newPassword, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.UpdateLoginInfo(userId, oldPassword, newPassword, out errorInfo));
        }
        #endregion

        [OperationContract]
        public DashboardBusObj InitDashboard(Guid authenticationToken, String companyId, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.InitDashboard(authenticationToken, companyId, out errorInfo));
        }

        /// <summary>
        /// The paging arguments (offset, direction flag and page size) are forwarded as received.
        /// Nothing here checks them, so a zero or negative page size reaches the manager unchanged.
        /// The filter arrives as a single string, unlike the list-based overload below.
        /// </summary>
        [OperationContract]
        public GraphDefinitionListResult GetMyGraphDefinitions(Guid authenticationToken, String strFilterCriteria, int currentVirtualOffset, bool bMoveForward, int lPageSize, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetMyGraphDefinitions(authenticationToken, strFilterCriteria, currentVirtualOffset, bMoveForward, lPageSize, out errorInfo));
		}

        [OperationContract]
        public GraphDefinitionListResult GetMyFilteredGraphDefinitions(Guid authenticationToken, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetMyFilteredGraphDefinitions(authenticationToken, filter, currentVirtualOffset, bMoveForward, lPageSize, out errorInfo));
        }

        /// <summary>
        /// Unlike the other list operations, this returns a plain List and reports whether more
        /// pages exist through the separate bHasMoreGraphs out flag.
        /// </summary>
        [OperationContract]
        public List<GraphDefinition> GetFavoriteGraphDefinitions(Guid authenticationToken, String companyId, int currentVirtualOffset, bool bMoveForward, int lPageSize, out bool bHasMoreGraphs, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetFavoriteGraphDefinitions(authenticationToken, companyId, currentVirtualOffset, bMoveForward, lPageSize, out bHasMoreGraphs, out errorInfo));
        }

        [OperationContract]
        public GraphDefinitionListResult GetSharedGraphDefinitions(Guid authenticationToken, String companyId, int currentVirtualOffset, bool bMoveForward, int lPageSize, out  ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetSharedGraphDefinitions(authenticationToken, companyId, currentVirtualOffset, bMoveForward, lPageSize, out errorInfo));
        }

        /// <summary>
        /// The operation name and the manager method differ in word order (FilteredShared versus
        /// SharedFiltered). WCF exposes the method name as the operation name, so renaming this
        /// method changes what clients call.
        /// </summary>
        [OperationContract]
        public GraphDefinitionListResult GetFilteredSharedGraphDefinitions(Guid authenticationToken, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetSharedFilteredGraphDefinitions(authenticationToken, filter, currentVirtualOffset, bMoveForward, lPageSize, out errorInfo));
        }

        #region Graph Definition
        [OperationContract]
        public GraphDefinition GetGraphDefinition(Guid authenticationToken, String companyId, int nGraphID, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetGraphDefinition(authenticationToken, companyId, nGraphID, out errorInfo));
        }

        /// <summary>
        /// The argument order differs from GetGraphDefinition: here graphId comes before companyId,
        /// and both are ints and strings passed by position, so callers must follow each signature
        /// separately.
        /// </summary>
        [OperationContract]
        public GraphDefinition GetGraphData(Guid authenticationToken, int graphId, String companyId, int drilldownLevel, bool bGetHistoryData, String strPreviousComponentValues, String strCurrentComponentValue,
                                            int currentDataVirtualOffset, bool bMoveForwardData, int dataPageSize, int nHistoryYear, int nHistoryPeriod, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetGraphData(authenticationToken, graphId, companyId, drilldownLevel, bGetHistoryData, strPreviousComponentValues, strCurrentComponentValue, 
                                                   currentDataVirtualOffset, bMoveForwardData, dataPageSize, nHistoryYear, nHistoryPeriod, out errorInfo));
        }

        /// <summary>
        /// graphPosition is forwarded without a range check.
        /// </summary>
        [OperationContract]
        public bool AddGraphToFavorites(Guid authenticationToken, int graphId, String companyId, int graphPosition, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.AddGraphToFavorites(authenticationToken, graphId, companyId, graphPosition, out errorInfo));
        }

        /// <summary>
        /// Both graphId and graphName go to the manager, and this layer does not check that they
        /// refer to the same graph.
        /// </summary>
        [OperationContract]
        public bool RemoveGraphFromFavorites(Guid authenticationToken, int graphId, string graphName, String companyId, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.RemoveGraphFromFavorites(authenticationToken, graphId, graphName, companyId, out errorInfo));
        }

        [OperationContract]
        public bool RepositionGraphInFavorites(Guid authenticationToken, int graphId, string graphName, String companyId, int newPosition, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.RepositionGraphInFavorites(authenticationToken, graphId, graphName, companyId, newPosition, out errorInfo));
        }

        /// <summary>
        /// Positions up to eight graphs in one call through fixed id and position pairs instead of
        /// a list. graphCount and isChangingPage are forwarded along with all eight pairs, and
        /// which pairs are read is left to the manager. Allowing more graphs means adding
        /// parameters here and in the manager's signature together.
        /// </summary>
        [OperationContract]
        public bool RepositionGraphBatch(Guid authenticationToken, int graphCount, bool isChangingPage, String companyId,
                                                                                                    int graphID1, int position1,
                                                                                                    int graphID2, int position2,
                                                                                                    int graphID3, int position3,
                                                                                                    int graphID4, int position4,
                                                                                                    int graphID5, int position5,
                                                                                                    int graphID6, int position6,
                                                                                                    int graphID7, int position7,
                                                                                                    int graphID8, int position8, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.RepositionGraphBatch(authenticationToken, graphCount, isChangingPage, companyId, 
                                                                                            graphID1, position1,
                                                                                            graphID2, position2,
                                                                                            graphID3, position3,
                                                                                            graphID4, position4,
                                                                                            graphID5, position5,
                                                                                            graphID6, position6,
                                                                                            graphID7, position7,
                                                                                            graphID8, position8, out errorInfo));
        }

        /// <summary>
        /// graphType and graphOwnerUserId come from the client and are passed on with the id and
        /// name. This method makes no ownership or type check of its own.
        /// </summary>
        [OperationContract]
        public bool DeleteGraph(Guid authenticationToken, int graphId, string graphName, string companyId, string graphType, string graphOwnerUserId, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.DeleteGraph(authenticationToken, graphId, graphName, companyId, graphType, graphOwnerUserId, out errorInfo));
        }

        /// <summary>
        /// Returns a bool, while OnSilentCopyGraph below returns an int from a separate manager
        /// method.
        /// </summary>
        [OperationContract]
        public bool CopyGraph(Guid authenticationToken, int graphId, String companyId, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.CopyGraph(authenticationToken, graphId, companyId, out errorInfo));
        }

        [OperationContract]
        public bool SetFavoritesPageSize(Guid authenticationToken, int pageSize, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.SetFavoritesPageSize(authenticationToken, pageSize, out errorInfo));
        }

        /// <summary>
        /// The long result is whatever OnSaveGraphDefinition returns, and isNewGraph and
        /// newPosition travel with the definition.
        /// </summary>
        [OperationContract]
        public long SaveGraphDefinition(Guid authenticationToken, GraphDefinition graphDefinition, bool isNewGraph, int newPosition, out ErrorInfo errorInfo)
        {
            // errorInfo is also an out argument of the call below, so C# requires
            // OnSaveGraphDefinition to assign it, and this null is replaced whenever that call
            // returns.
            errorInfo = null;
            return (_dashboardManager.OnSaveGraphDefinition(authenticationToken, graphDefinition, isNewGraph, newPosition, out errorInfo));
        }

        /// <summary>
        /// Several manager methods here carry an On prefix that the service operation drops, so
        /// search for both forms when tracing a call.
        /// </summary>
        [OperationContract]
        public List<KeyValueString> GetSeriesMetrics(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.OnGetSeriesMetrics(authenticationToken, out errorInfo));
        }

        /// <summary>
        /// Takes the same List&lt;FilterCondition&gt; type as the filtered graph operations.
        /// </summary>
        [OperationContract]
        public List<ProjectionArchiveDefinition> GetProjectionArchives(Guid authenticationToken, List<FilterCondition> filter, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.OnGetProjectionArchives(authenticationToken, filter, out errorInfo));
        }

        [OperationContract]
        public List<GraphHierarchyDefinition> GetGraphHierarchies(Guid authenticationToken, List<FilterCondition> filter, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.OnGetGraphHierarchies(authenticationToken, filter, out errorInfo));
        }

        /// <summary>
        /// nFilterType is a plain int forwarded without any mapping.
        /// </summary>
        [OperationContract]
        public List<FilterCondition> GetAvailableFilterOptions(Guid authenticationToken, int nFilterType, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetAvailableFilterOptions(authenticationToken, nFilterType, out errorInfo));
        }

        /// <summary>
        /// Language code and company id are sent together in one manager call, and either string
        /// goes through as sent, null included.
        /// </summary>
        [OperationContract]
        public bool SetCurrentLanguageAndCompanyID(Guid authenticationToken, string strCurrentLanguageCode, string strNewCompanyID, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.SetCurrentLanguageAndCompanyID(authenticationToken, strCurrentLanguageCode, strNewCompanyID, out errorInfo));
        }

        [OperationContract]
        public bool SetCurrentTheme(Guid authenticationToken, string strCurrentTheme, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.SetCurrentTheme(authenticationToken, strCurrentTheme, out errorInfo));
        }

        [OperationContract]
        public List<KeyValueString> GetCompanyList(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetCompanyList(authenticationToken, out errorInfo));
        }

        [OperationContract]
        public int GetApplicationMode(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetApplicationMode(authenticationToken, out errorInfo));
        }

        [OperationContract]
        public bool DoesUserHaveDashboardAccess(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.DoesUserHaveDashboardAccess(authenticationToken, out errorInfo));
        }

        [OperationContract]
        public GraphHierarchyDefinition GetHierarchyByID(Guid authenticationToken, int nHierarchyID, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.GetHierarchyByID(authenticationToken, nHierarchyID, out errorInfo));
        }

        /// <summary>
        /// Takes a company name string, where most other operations take a company id. The int
        /// result comes straight from the manager.
        /// </summary>
        [OperationContract]
        public int OnSilentCopyGraph(Guid authenticationToken, int graphID, string strCompanyName, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.OnSilentCopyGraph(authenticationToken, graphID, strCompanyName, out errorInfo));
        }

        /// <summary>
        /// Takes only the token, so everything about which favorites are added is decided by the
        /// manager.
        /// </summary>
        [OperationContract]
        public bool AddDefaultFavorites(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            return (_dashboardManager.AddDefaultFavorites(authenticationToken, out errorInfo));
        }
        #endregion
    }
}
