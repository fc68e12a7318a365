/*
 * Connects web callers to a native dashboard runtime reached through WebDashboardDotNetInterop,
 * and tracks which caller owns which runtime. LoginUser and ChangePasswordAndOpen start a runtime
 * using the ApplicationCommandLine app setting and sign in. They then store that runtime, with the
 * token the native layer returned, in the _authenticationManager registry. Every other public
 * method takes that token and resolves it through GetAuthenticationInfo, which applies the
 * 30-minute inactivity expiry. It then forwards its arguments to the matching call on the stored
 * runtime. Native failures are caught and reported through the errorInfo out parameter, with null,
 * false or 0 as the return value, so a login must come before any other call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using LANVITOR.BaseWPFComponents.DashboardControls;
using DashboardDataDTO;


namespace WebDashboardUI.Web.DataAccess
{
    /// <summary>
    /// handles all interaction between the client and the dashboard native layer.  Also handles client authentication.
    /// </summary>
    public class DashboardManager
    {
        /// <summary>
        /// Registry of live sessions, keyed by authentication token. LoginUser and
        /// ChangePasswordAndOpen add entries only after the native sign-in succeeds;
        /// GetAuthenticationInfo reads entries and removes those that have expired. Each session
        /// record carries its own interop instance, so calls made with different tokens go to
        /// different runtimes.
        /// </summary>
        private AuthenticationManager _authenticationManager = new AuthenticationManager();

        /// <summary>
        /// Initializes the connection between the web client and the backend dashboard layer
        /// </summary>
        /// <returns>instance of the backend connection to the dashboard data</returns>
        private WebDashboardDotNetInterop InitializeNativeRuntime()
        {
            // A new interop object is created on every call, so each login, password change or
            // password update works against its own runtime instance rather than a shared one.
            WebDashboardDotNetInterop iWebDashboardInterface = new WebDashboardDotNetInterop();

            // Reads the native start-up command line from the appSettings section of the web
            // configuration; the same value is used for every runtime this class starts.
            String strCommandLine = ConfigurationSettings.AppSettings["ApplicationCommandLine"];

            // A missing key and an empty value are treated alike. Either one stops the start-up
            // before the native layer is touched, and the exception message reaches the caller
            // through errorInfo.
            if (String.IsNullOrEmpty(strCommandLine))
            {
                throw new ConfigurationException("The ApplicationCommandLine setting is missing from the web.config file.");
            }

            // The native start-up reports failure as a boolean. Turning it into an exception lets
            // every caller handle configuration errors and start-up errors in the same catch
            // block.
            if (!iWebDashboardInterface.InitializeNativeRuntime(strCommandLine))
            {
                throw new ApplicationException("Failed to initialize the SIM application runtime.");
            }

            // The caller now owns this runtime. It must either register it in a session or call
            // DeInitDashboard on it.
            return iWebDashboardInterface;
        }


        /// <summary>
        /// Logs a user in to the dashboard, also initialize all the required setup data the UI will need to init the dashboard.
        /// </summary>
        /// <param name="userId">the user's login id.</param>
        /// <param name="password">the user's password.</param>
        /// <param name="errorInfo">information about any errors that occurred</param>
        /// <returns></returns>
        public SetupDataDTO LoginUser(string userId, string password, out ErrorInfo errorInfo)
        {
            // A null errorInfo on return means success. Each exit path below that fails overwrites
            // it.
            errorInfo = null;
            WebDashboardDotNetInterop iWebDashboardInterface = null;
            try
            {
                // Start-up is wrapped in its own try because no runtime exists yet if it fails.
                // Returning straight from this catch keeps the later catch blocks from calling
                // DeInitDashboard on a null reference.
                iWebDashboardInterface = this.InitializeNativeRuntime();
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
                return null;
            }          

            try
            {
                // If the native LoginUser returned null, reading AuthenticationToken below would
                // throw a NullReferenceException. That lands in the general catch, which tears the
                // runtime down like any other failure.
                SetupDataDTO iSetupDataDTO = iWebDashboardInterface.LoginUser(userId, password);

                // The session record ties the token to this runtime and to the credentials used.
                // Setting LastRequestReceived to now starts the 30-minute inactivity window that
                // GetAuthenticationInfo checks.
                AuthenticationInfo authInfo = new AuthenticationInfo
                {
                    DashboardInterface = iWebDashboardInterface,
                    LastRequestReceived = DateTime.Now,
                    UserId = userId,
                    Password = password,
                    AuthenticationToken = iSetupDataDTO.AuthenticationToken
                };

                // Registration happens only after the native login and the token read have both
                // succeeded, so a failed login never leaves a session behind.
                _authenticationManager.AddAuthenticatedUser(authInfo);

                // The caller must keep the AuthenticationToken inside this setup data, because
                // every later call on this class is keyed by it.
                return iSetupDataDTO;
            }
            catch (DashboardException dashEx)
            {
                // A DashboardException already carries structured error details, which are passed
                // to the caller unchanged instead of being rebuilt from the message.
                errorInfo = dashEx.ErrorDetails;
                // Shuts the runtime started above, because no session will own it after a failed
                // login. Clearing the local reference makes plain that it must not be used again.
                iWebDashboardInterface.DeInitDashboard();
                iWebDashboardInterface = null;
            }
            catch (Exception ex)
            {
                // For any other exception only the message is kept; ErrorCode is left at its
                // default.
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
                iWebDashboardInterface.DeInitDashboard();
                iWebDashboardInterface = null;
            }
            // Reached only after one of the catch blocks has run. On success the method has
            // already returned inside the try.
            return null;
        }

        /// <summary>
        /// Same flow as LoginUser: start a runtime, call the native ChangePasswordAndOpen, then
        /// register a session. The new password, not the old one, is stored in the session record.
        /// On any failure errorInfo is set, the runtime is shut down and null is returned.
        /// </summary>
        public SetupDataDTO ChangePasswordAndOpen(string userId, string oldPassword, string newPassword, out ErrorInfo errorInfo)
        {
            // Cleared first so that a successful call reports no error.
            errorInfo = null;
            WebDashboardDotNetInterop iWebDashboardInterface = null;
            try
            {
                // Start-up failures return at once, before any runtime exists that would need
                // DeInitDashboard.
                iWebDashboardInterface = this.InitializeNativeRuntime();
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
                return null;
            }

            try
            {
                // The native layer changes the password and signs in as one call. A thrown
                // exception leaves no session registered.
                SetupDataDTO setupDataDto = iWebDashboardInterface.ChangePasswordAndOpen(userId, oldPassword, newPassword);

                // Password is set from newPassword so the stored credentials match the account
                // after the change. A null setupDataDto would throw when its token is read and be
                // handled by the general catch.
                AuthenticationInfo authInfo = new AuthenticationInfo
                {
                    DashboardInterface = iWebDashboardInterface,
                    LastRequestReceived = DateTime.Now,
                    UserId = userId,
                    Password = newPassword,
                    AuthenticationToken = setupDataDto.AuthenticationToken

                };

                // The session is added only after both the password change and the sign-in have
                // succeeded.
                _authenticationManager.AddAuthenticatedUser(authInfo);

                return setupDataDto;
            }
            catch (DashboardException dashEx)
            {
                // Native error details are passed through as they are.
                errorInfo = dashEx.ErrorDetails;
                // The runtime started for this call is shut down because it never became part of a
                // session.
                iWebDashboardInterface.DeInitDashboard();
                iWebDashboardInterface = null;
            }
            catch (Exception ex)
            {
                // Exceptions that are not DashboardException are wrapped with only their message.
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
                // The runtime is torn down on this path too, so a failed password change leaves no
                // runtime behind.
                iWebDashboardInterface.DeInitDashboard();
                iWebDashboardInterface = null;
            }
            // Only the catch paths reach this point.
            return null;
        }

        /// <summary>
        /// Starts a fresh native runtime, changes the password and shuts the runtime down again. On
        /// failure errorInfo is set and false is returned.
        /// </summary>
        public bool UpdateLoginInfo(string userId, string oldPassword, string newPassword, out ErrorInfo errorInfo)
        {
            // Cleared first; a false return with errorInfo still null means the native call itself
            // returned false without throwing.
            errorInfo = null;
            WebDashboardDotNetInterop iWebDashboardInterface = null;
            try
            {
                // Start-up failure returns false before the finally below is entered, so
                // DeInitDashboard is never called on a null reference.
                iWebDashboardInterface = this.InitializeNativeRuntime();
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
                return false;
            }

            try
            {
                // The native boolean is returned as it is. The finally block still shuts the
                // runtime down before control leaves the method.
                return iWebDashboardInterface.UpdateLoginInfo(userId, oldPassword, newPassword);
            }
            catch (DashboardException dashEx)
            {
                // Native error details pass through unchanged, and the method then returns false
                // below.
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                // Other exceptions are reduced to their message.
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            finally
            {
                // Runs on success and on every failure, so the runtime used for this call is
                // always shut down. Unlike ChangePasswordAndOpen, no session is registered and no
                // token is produced.
                iWebDashboardInterface.DeInitDashboard();
            }
            // Reached only after a catch block has run.
            return false;
        }

        /// <summary>
        /// Verifies the user account still has an active session.
        /// </summary>
        /// <param name="authenticationToken">the user's authentication token</param>
        /// <param name="errorInfo">information about any errors that occurred</param>
        /// <returns>the authentication info for the user</returns>
        private AuthenticationInfo GetAuthenticationInfo(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            // Null here tells callers of this helper that the session check passed.
            errorInfo = null;
            // Every public forwarding method starts here. The token passed in by the caller is the
            // only key used.
            AuthenticationInfo authInfo = _authenticationManager.LookupUser(authenticationToken);

            // An unknown token yields NotLoggedIn. Callers return their failure value at once
            // without calling the native layer.
            if (authInfo == null)
            {
                errorInfo = new ErrorInfo { ErrorCode = DashboardErrors.NotLoggedIn };
                return null;
            }
            //expire the users session after 30 min of inactivity
            if (authInfo.LastRequestReceived < DateTime.Now.AddMinutes(-30))
            {
                // For example, if the last request was at 10:00 and this call comes at 10:31, the
                // cutoff is 10:01 and 10:00 is earlier, so the session has expired. A call at
                // 10:30 exactly has a cutoff of 10:00, which is not earlier, so the session is
                // still valid.
                errorInfo = new ErrorInfo { ErrorCode = DashboardErrors.LoginExpired };
                // The expired entry is removed so the token is not accepted on a later call.
                _authenticationManager.RemoveAuthenticatedUser(authenticationToken);
                return null;
            }
            // Runs on every successful lookup and before the native call is made, so even a native
            // call that then fails still refreshes the session's activity time.
            authInfo.UpdateTimestamp();
            return authInfo;
        }

        /// <summary>
        /// Initializes the dashboard setup data for the specific company Id. 
        /// </summary>
        /// <param name="authenticationToken">the authentication user's authentication token</param>
        /// <param name="companyId">The company Id</param>
        /// <param name="errorInfo">information about any errors that occurred</param>
        /// <returns>the dashboard setup business object with the setup info</returns>
        public DashboardBusObj InitDashboard(Guid authenticationToken, string companyId, out ErrorInfo errorInfo)
        {
            // Each public method below follows the same shape: GetAuthenticationInfo sets
            // errorInfo and returns null for a missing or expired session, and the method then
            // returns its failure value without calling the native layer.
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            DashboardBusObj iDashboardBusObj = null;

            try
            {             
                // The token is passed on to the native layer as well as being used for the lookup
                // here. Any exception leaves iDashboardBusObj null, and errorInfo explains why.
                iDashboardBusObj = authInfo.DashboardInterface.InitDashboard(authenticationToken,companyId);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return iDashboardBusObj;
        }

        /// <summary>
        /// Uses the filter-list overload of the native GetMyGraphDefinitionList. The paging
        /// arguments (offset, direction and page size) are forwarded without any checks.
        /// </summary>
        public GraphDefinitionListResult GetMyFilteredGraphDefinitions(Guid authenticationToken, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize, out ErrorInfo errorInfo)
        {
            // Session failure returns null with NotLoggedIn or LoginExpired in errorInfo.
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            GraphDefinitionListResult graphDefinitionsResult = null;

            try
            {
                // Any exception leaves the result null, so a null return always comes with
                // errorInfo set.
                graphDefinitionsResult = authInfo.DashboardInterface.GetMyGraphDefinitionList(authenticationToken,filter, currentVirtualOffset, bMoveForward, lPageSize);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphDefinitionsResult;
        }

        /// <summary>
        /// The same native call as GetMyFilteredGraphDefinitions, but using the overload that takes
        /// a single filter string instead of a FilterCondition list.
        /// </summary>
        public GraphDefinitionListResult GetMyGraphDefinitions(Guid authenticationToken, string strFilterCriteria, int currentVirtualOffset, bool bMoveForward, int lPageSize,out ErrorInfo errorInfo)
        {           
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);           
            if (authInfo == null)
                return null;

            GraphDefinitionListResult graphDefinitionsResult = null;            

            try
            {
                // Overload resolution on the string argument picks the native string-filter
                // variant.
                graphDefinitionsResult = authInfo.DashboardInterface.GetMyGraphDefinitionList(authenticationToken, strFilterCriteria, currentVirtualOffset, bMoveForward, lPageSize);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphDefinitionsResult;
        }

        /// <summary>
        /// Unlike the list-result methods, favourites return a plain list. Whether more pages exist
        /// is reported through the separate bHasMoreGraphs out parameter.
        /// </summary>
        public List<GraphDefinition> GetFavoriteGraphDefinitions(Guid authenticationToken, string companyId, int currentVirtualOffset, bool bMoveForward, int lPageSize, out bool bHasMoreGraphs, out  ErrorInfo errorInfo)
        {
            // Set before the session check because an out parameter must be assigned on every
            // path, including the early return.
            bHasMoreGraphs = false;
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            List<GraphDefinition> graphDefinitions = null;
            
            try
            {
                // The native call runs against the runtime stored for this token, and the paging
                // values are forwarded unchanged.
                graphDefinitions = authInfo.DashboardInterface.GetFavoriteGraphDefinitions(authenticationToken, companyId, currentVirtualOffset, bMoveForward, lPageSize);
                // Read in a second call right after the fetch, on the same runtime. If the fetch
                // throws, this line is skipped and bHasMoreGraphs stays false.
                bHasMoreGraphs = authInfo.DashboardInterface.GetHasMoreGraphs();
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphDefinitions;
        }

        /// <summary>
        /// Returns the graph id from the native save. Zero is returned both for a missing session
        /// and for a native failure, so callers tell success from failure by checking errorInfo.
        /// </summary>
        public long OnSaveGraphDefinition(Guid authenticationToken, GraphDefinition graphDefinition, bool isNewGraph, int newPosition, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return 0;

            long graphId = 0;

            try
            {
                // isNewGraph and newPosition are forwarded unchanged; this method does not check
                // them.
                graphId = authInfo.DashboardInterface.OnSaveGraphDefinition(authenticationToken, graphDefinition, isNewGraph, newPosition);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphId;
        }

        /// <summary>
        /// Forwards to the native series-metrics lookup for the session's runtime.
        /// </summary>
        public List<KeyValueString> OnGetSeriesMetrics(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            List<KeyValueString> seriesMetrics = null;

            try
            {
                // A thrown exception leaves seriesMetrics null.
                seriesMetrics = authInfo.DashboardInterface.OnGetSeriesMetrics(authenticationToken);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return seriesMetrics;
        }

        /// <summary>
        /// Lists companies through the runtime stored for this token.
        /// </summary>
        public List<KeyValueString> GetCompanyList(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            List<KeyValueString> companyList = null;

            try
            {
                // Null is returned on failure, with the cause in errorInfo.
                companyList = authInfo.DashboardInterface.GetCompanyList(authenticationToken);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return companyList;
        }

        /// <summary>
        /// Returns the native application mode. Zero also stands for session failure and native
        /// failure, so errorInfo has to be checked to tell these apart.
        /// </summary>
        public int GetApplicationMode(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return 0;

            int mode = 0;

            try
            {
                // mode keeps its starting value of 0 if this call throws.
                mode = authInfo.DashboardInterface.GetApplicationMode(authenticationToken);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return mode;
        }

        /// <summary>
        /// Forwards the filter list unchanged to the native hierarchy query.
        /// </summary>
        public List<GraphHierarchyDefinition> OnGetGraphHierarchies(Guid authenticationToken, List<FilterCondition> filter, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            List<GraphHierarchyDefinition> graphHierarchies = null;

            try
            {
                // A thrown exception leaves graphHierarchies null.
                graphHierarchies = authInfo.DashboardInterface.OnGetGraphHierarchies(authenticationToken, filter);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphHierarchies;
        }

        /// <summary>
        /// Forwards the filter list unchanged to the native projection-archive query.
        /// </summary>
        public List<ProjectionArchiveDefinition> OnGetProjectionArchives(Guid authenticationToken, List<FilterCondition> filter, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            List<ProjectionArchiveDefinition> projectionArchives = null;

            try
            {
                // A thrown exception leaves projectionArchives null.
                projectionArchives = authInfo.DashboardInterface.OnGetProjectionArchives(authenticationToken, filter);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return projectionArchives;
        }


        /// <summary>
        /// nFilterType is passed straight through; its meaning is decided by the native layer.
        /// </summary>
        public List<FilterCondition> GetAvailableFilterOptions(Guid authenticationToken, int nFilterType, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            List<FilterCondition> options = null;

            try
            {
                // A thrown exception leaves options null.
                options = authInfo.DashboardInterface.GetAvailableFilterOptions(authenticationToken, nFilterType);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return options;
        }

        /// <summary>
        /// Uses the native GetSharedGraphDefinitionList overload that takes a company id.
        /// </summary>
        public GraphDefinitionListResult GetSharedGraphDefinitions(Guid authenticationToken, string companyId, int currentVirtualOffset, bool bMoveForward, int lPageSize, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            GraphDefinitionListResult graphDefinitions = null;

            try
            {
                // Offset, direction and page size are forwarded without checks.
                graphDefinitions = authInfo.DashboardInterface.GetSharedGraphDefinitionList(authenticationToken, companyId, currentVirtualOffset, bMoveForward, lPageSize);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphDefinitions;

        }

        /// <summary>
        /// Uses the GetSharedGraphDefinitionList overload that takes a FilterCondition list in
        /// place of a company id.
        /// </summary>
        public GraphDefinitionListResult GetSharedFilteredGraphDefinitions(Guid authenticationToken, List<FilterCondition> filter, int currentVirtualOffset, bool bMoveForward, int lPageSize, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

            GraphDefinitionListResult graphDefinitions = null;

            try
            {
                // The filter list goes to the native layer as it is.
                graphDefinitions = authInfo.DashboardInterface.GetSharedGraphDefinitionList(authenticationToken, filter, 
                    currentVirtualOffset, bMoveForward, lPageSize);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphDefinitions;
        }

        /// <summary>
        /// Fetches one graph definition by id within a company.
        /// </summary>
        public GraphDefinition GetGraphDefinition(Guid authenticationToken, string companyId, int nGraphID, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;

           GraphDefinition graph = null;

            try
            {
                // A thrown exception leaves graph null.
                graph = authInfo.DashboardInterface.GetGraphDefinition(authenticationToken, companyId, nGraphID);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graph;
        }

        /// <summary>
        /// Returns a graph definition loaded with data for one drill-down step. All twelve native
        /// arguments are forwarded in the same order they arrive, so the parameter order here must
        /// stay in step with the native GetGraphData.
        /// </summary>
        public GraphDefinition GetGraphData(Guid authenticationToken, int graphId,
            string companyId, int drilldownLevel, bool bGetHistoryData, string strPreviousComponentValues,
            string strCurrentComponentValue, int currentDataVirtualOffset, bool bMoveForwardData,
            int dataPageSize, int nHistoryYear, int nHistoryPeriod, out ErrorInfo errorInfo)
        {

            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return null;


            GraphDefinition graphDefinition = null;

            try
            {
                // Drill-down, history and paging values are forwarded unchanged. A thrown
                // exception leaves graphDefinition null.
                graphDefinition = authInfo.DashboardInterface.GetGraphData(authenticationToken, graphId, companyId, drilldownLevel, bGetHistoryData,
                    strPreviousComponentValues,  strCurrentComponentValue, currentDataVirtualOffset, bMoveForwardData,
                    dataPageSize, nHistoryYear, nHistoryPeriod);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return graphDefinition;
        }

        /// <summary>
        /// One of two overloads. This one takes a graph name; the other takes a favourites
        /// position. With argument types (Guid, int, string, string), the compiler picks this one.
        /// </summary>
        public bool AddGraphToFavorites(Guid authenticationToken, int graphId, string graphName, string companyId, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // The native boolean is returned as it is. False from here means the native layer
                // declined without throwing, so errorInfo stays null.
                return authInfo.DashboardInterface.AddGraphToFavorites(authenticationToken, graphId, graphName, companyId);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Overload with an int favoritesPosition where the other takes a graph name. It is chosen
        /// when the fourth argument is an int.
        /// </summary>
        public bool AddGraphToFavorites(Guid authenticationToken, int graphId, string companyId, int favoritesPosition, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // Passes the position to the native overload that takes a position.
                return authInfo.DashboardInterface.AddGraphToFavorites(authenticationToken, graphId, companyId, favoritesPosition);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Forwards graph id, name and company to the native removal call.
        /// </summary>
        public bool RemoveGraphFromFavorites(Guid authenticationToken, int graphId, string graphName, string companyId, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // A false return with errorInfo still null means the native layer declined the
                // removal without throwing.
                return authInfo.DashboardInterface.RemoveGraphFromFavorites(authenticationToken, graphId, graphName, companyId);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }


        /// <summary>
        /// Moves one favourite to newPosition through the native layer.
        /// </summary>
        public bool RepositionGraphInFavorites(Guid authenticationToken, int graphId, string graphName, string companyId, int newPosition, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;
            
            try
            {
                // newPosition is not range-checked here.
                return authInfo.DashboardInterface.RepositionGraphInFavorites(authenticationToken, graphId, graphName, companyId, newPosition);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Repositions up to eight favourites in one native call, using fixed parameter pairs
        /// instead of a collection. graphCount and all eight pairs are forwarded unchanged, and
        /// this method does not check graphCount against the pairs.
        /// </summary>
        public bool RepositionGraphBatch(Guid authenticationToken, int graphCount, bool isChangingPage, string companyId,  int graphID1, int position1, int graphID2, int position2,
             int graphID3, int position3,  int graphID4, int position4, int graphID5, int position5,
             int graphID6, int position6, int graphID7, int position7, int graphID8, int position8, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // The argument order must match the native RepositionGraphBatch exactly, because
                // every pair is a pair of ints and a swap would still compile.
                return authInfo.DashboardInterface.RepositionGraphBatch(authenticationToken, graphCount, isChangingPage, companyId, graphID1, position1, graphID2, position2, graphID3, position3,
                    graphID4, position4, graphID5, position5, graphID6, position6, graphID7, position7, graphID8, position8);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Deletes a graph through the native silent-delete call.
        /// </summary>
        public bool DeleteGraph(Guid authenticationToken, int graphId, string graphName, string companyId, string graphType, string graphOwnerUserId, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // The order differs from this method's parameters: companyId is passed last, after
                // graphType and graphOwnerUserId.
                return authInfo.DashboardInterface.OnSilentDeleteGraph(authenticationToken, graphId, graphType, graphOwnerUserId, companyId);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Copies a graph within a company through the session's runtime.
        /// </summary>
        public bool CopyGraph(Guid authenticationToken, int graphId, string companyId, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // The native boolean is returned as it is.
                return authInfo.DashboardInterface.CopyGraph(authenticationToken, graphId, companyId);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Forwards a new favourites page size; the value is not checked here.
        /// </summary>
        public bool SetFavoritesPageSize(Guid authenticationToken, int pageSize, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                return authInfo.DashboardInterface.SetFavoritesPageSize(authenticationToken, pageSize);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Changes language, company or both in one call. An empty or null string skips that step.
        /// </summary>
        public bool SetCurrentLanguageAndCompanyID(Guid authenticationToken, string strCurrentLanguageCode, string strNewCompanyID, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            // Starts as true so that when both strings are empty nothing is called and the method
            // still reports success.
            bool result = true;
            try
            {
                if (!String.IsNullOrEmpty(strCurrentLanguageCode))
                {
                    // result takes the native language outcome, and that outcome decides whether
                    // the company step runs.
                    result = authInfo.DashboardInterface.SetCurrentLanguage(authenticationToken, strCurrentLanguageCode);
                }
                // The company is changed only when the language step succeeded or was skipped. The
                // return value of SetCurrentCompany is ignored; a refusal throws and is caught
                // below.
                if (result && !String.IsNullOrEmpty(strNewCompanyID))
                {
                    authInfo.DashboardInterface.SetCurrentCompany(authenticationToken, strNewCompanyID);
                }
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
                // Forced to false because result could still hold true from an earlier step when
                // the exception was thrown.
                result = false;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
                // Forced to false for the same reason as in the DashboardException catch.
                result = false;
            }
            // If the native layer throws, the result is false and errorInfo holds the cause.
            return result;
        }

        /// <summary>
        /// Forwards the theme name unchanged; the native layer decides whether it is valid.
        /// </summary>
        public bool SetCurrentTheme(Guid authenticationToken, string strCurrentTheme, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {                
                // The native boolean is returned as it is.
                return authInfo.DashboardInterface.SetCurrentTheme(authenticationToken, strCurrentTheme);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// False can mean the user has no access, or that the check could not be made. Only the
        /// second case sets errorInfo.
        /// </summary>
        public bool DoesUserHaveDashboardAccess(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // The native answer is returned as it is.
                return authInfo.DashboardInterface.DoesUserHaveDashboardAccess(authenticationToken);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }

        /// <summary>
        /// Fetches one hierarchy by id through the session's runtime.
        /// </summary>
        public GraphHierarchyDefinition GetHierarchyByID(Guid authenticationToken, int nHierarchyID, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return  null;

            try
            {
                // Null is returned on failure, with the cause in errorInfo.
                return authInfo.DashboardInterface.GetHierarchyByID(authenticationToken, nHierarchyID);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return null;
        }

        /// <summary>
        /// Returns the native int result. Zero is also returned on session or native failure, so
        /// errorInfo decides which case applies.
        /// </summary>
        public int OnSilentCopyGraph(Guid authenticationToken, int graphID, String strCompanyName, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return 0;

            try
            {
                // strCompanyName is forwarded in the position where other copy calls pass a
                // company id.
                return authInfo.DashboardInterface.OnSilentCopyGraph(authenticationToken, graphID, strCompanyName);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return 0;
        }

        /// <summary>
        /// Forwards to the native default-favourites call for the session's runtime.
        /// </summary>
        public bool AddDefaultFavorites(Guid authenticationToken, out ErrorInfo errorInfo)
        {
            AuthenticationInfo authInfo = this.GetAuthenticationInfo(authenticationToken, out errorInfo);
            if (authInfo == null)
                return false;

            try
            {
                // The native boolean is returned as it is. False with errorInfo still null means
                // the native layer declined without throwing.
                return authInfo.DashboardInterface.AddDefaultFavorites(authenticationToken);
            }
            catch (DashboardException dashEx)
            {
                errorInfo = dashEx.ErrorDetails;
            }
            catch (Exception ex)
            {
                errorInfo = new ErrorInfo { ErrorMessage = ex.Message };
            }
            return false;
        }
    }
}
