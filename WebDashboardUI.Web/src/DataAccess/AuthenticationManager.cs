/*
 * Keeps one record per authenticated session and a registry that finds those records by Guid
 * token. Each AuthenticationInfo holds the user's credentials, its token, the time of the latest
 * request and its own WebDashboardDotNetInterop. AuthenticationManager adds, looks up and removes
 * these records by token. Its three methods lock on the manager instance, so concurrent requests
 * never touch the dictionary at the same time.
 */
using System;
using System.Collections.Generic;

namespace WebDashboardUI.Web.DataAccess
{
    public class AuthenticationInfo
    {
        #region Member Variables
        private string _userId;
        private string _password;
        private DateTime _lastRequestReceived;                        // last time the user did a webservice request
        private Guid _authenticationToken;                            // this token is returned to the client after login has been authenticated
        // and will be used to identify the user for rest of the session
        private WebDashboardDotNetInterop _dashboardInterface;          // each user session has its own WebDashboardDotNetInterop, this keeps
        // track of all users sessions
        #endregion

        #region Properties
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public DateTime LastRequestReceived
        {
            get { return _lastRequestReceived; }
            set { _lastRequestReceived = value; }
        }
        public Guid AuthenticationToken
        {
            get { return _authenticationToken; }
            set { _authenticationToken = value; }
        }
        public WebDashboardDotNetInterop DashboardInterface
        {
            get { return _dashboardInterface; }
            set { _dashboardInterface = value; }
        }
        #endregion

        #region Publics
        /// <summary>
        /// Uses local time from DateTime.Now, so any code comparing against LastRequestReceived has
        /// to use local time as well.
        /// </summary>
        public void UpdateTimestamp()
        {
            this.LastRequestReceived = System.DateTime.Now;
        }
        #endregion
    }

    public class AuthenticationManager
    {
        /// <summary>
        /// The key is the token read when the record is added, so setting AuthenticationToken later
        /// leaves the entry filed under the old token.
        /// </summary>
        private Dictionary<Guid, AuthenticationInfo> _authenticationMap = new Dictionary<Guid, AuthenticationInfo>();  // authenticationToken, AuthenticationInfo object

        /// <summary>
        /// Returns null for an unknown token instead of throwing, so callers must check the result
        /// before using it.
        /// </summary>
        public AuthenticationInfo LookupUser(Guid authenticationToken)
        {
            AuthenticationInfo authenticationInfo = null;
            lock (this)
            {
                if (_authenticationMap.ContainsKey(authenticationToken))
                {
                    authenticationInfo = _authenticationMap[authenticationToken];
                }
            }
            return (authenticationInfo);
        }
        public void AddAuthenticatedUser(AuthenticationInfo authenticationInfo)
        {
            lock (this)
            {
                // A second record with a token that is already registered is ignored without error
                // and the first record stays. A null argument throws NullReferenceException when
                // its token is read.
                if (!_authenticationMap.ContainsKey(authenticationInfo.AuthenticationToken))
                {
                    _authenticationMap.Add(authenticationInfo.AuthenticationToken, authenticationInfo);
                }
            }
        }
        public void RemoveAuthenticatedUser(Guid authenticationToken)
        {
            lock (this)
            {
                // Removing a token that is not registered does nothing.
                if (_authenticationMap.ContainsKey(authenticationToken))
                {
                    _authenticationMap.Remove(authenticationToken);
                }
            }
        }
    }
}
