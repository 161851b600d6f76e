/*
 * Connects one HTTP request to a framework's five state maps: a live session cache, session state,
 * client session state, user state and device state. After construction and the optional setters,
 * initialize() must run before any getter, and commitState() may run once to write everything
 * back. The session cache is a single map object kept in the ASP.NET session, so changes to it
 * take effect immediately. Session state is copied out of prefixed session entries and written
 * back on commit. The client, user and device maps come from cookies and are written back as
 * response cookies; non-persistent user state is stored inside session state instead.
 */
using java.util;
using java.lang;

namespace com.obrotro.wing.aspnetadaptor {
    public class ASPNetUserAdaptor : com.obrotro.wing.UserEnvironmentAdaptor {
        
        private const System.String DESCRIPTION = "ASP.NET User Environment Adaptor";
        
        private System.Web.HttpContext context;
        
        private System.Web.SessionState.HttpSessionState session;
        
        /// <summary>
        /// Non-null only after initialize(); checkInitialized() uses it as the initialised marker.
        /// </summary>
        private java.util.Map sessionCache;
        
        private java.util.Map sessionState;
        
        private java.util.Map clientSessionState;
        
        private java.util.Map userState;
        
        private java.util.Map deviceState;
        
        /// <summary>
        /// Null disables loading and saving of user state; getUserState() then returns a fresh
        /// empty map that is never written back.
        /// </summary>
        private System.String userStateCookieName;
        
        private bool userStatePersistent;
        
        /// <summary>
        /// Set at the start of commitState(), so a second commit throws even if the first one
        /// failed partway.
        /// </summary>
        private bool committed;
        
        /// <summary>
        /// When true, the device cookie uses path "/" and is visible to every application on the
        /// server, not just this one.
        /// </summary>
        private bool shareDeviceState;
        
        private const System.String SESSION_CACHE_KEY = "Obrotro.WING.SessionCacheKey";
        
        private const System.String SESSION_STATE_PREFIX = "WING.Sess.";
        
        private const System.String SESSION_COOKIE_NAME = "WINGSession";
        
        private const System.String DEVICE_COOKIE_NAME = "WINGDevice";
        
        private const System.String DEF_USER_COOKIE_NAME = "WINGUser";
        
        private const int STATE_INITIAL_CAPACITY = 15;
        
        public ASPNetUserAdaptor(System.Web.HttpContext context) {
            this.context = null;
            this.session = null;
            this.sessionCache = null;
            this.sessionState = null;
            this.clientSessionState = null;
            this.userState = null;
            this.deviceState = null;
            this.userStateCookieName = DEF_USER_COOKIE_NAME;
            this.userStatePersistent = true;
            this.committed = false;
            this.shareDeviceState = false;
            if ((context == null)) {
                throw new IllegalArgumentException("context must be non-null");
            }
            this.context = context;
        }
        
        /// <summary>
        /// The three setters should be called before initialize(), because both initialize() and
        /// commitState() read these settings and must agree.
        /// </summary>
        public virtual void setUserCookieName(System.String value) {
            this.userStateCookieName = value;
        }
        
        public virtual void setUserStateIsPersistent(bool value) {
            this.userStatePersistent = value;
        }
        
        public virtual void setShareDeviceState(bool value) {
            this.shareDeviceState = value;
        }
        
        /// <summary>
        /// Throws IllegalStateException when the context has no session. Each map is non-null
        /// afterwards; for non-persistent user state, a missing or absent entry falls back to a new
        /// empty map.
        /// </summary>
        public virtual void initialize() {
            this.session = this.context.Session;
            if ((this.session == null)) {
                throw new IllegalStateException("There must be a session associated with the supplied HttpContext");
            }
            this.sessionCache = this.recoverSessionCache();
            this.sessionState = this.recoverSessionState();
            this.clientSessionState = this.recoverStateFromCookie(SESSION_COOKIE_NAME);
            if ((this.userStateCookieName != null)) {
                if (this.userStatePersistent) {
                    this.userState = this.recoverStateFromCookie(this.userStateCookieName);
                } else {
                    // Non-persistent user state is stored as a map value inside session state,
                    // under the cookie name as key.
                    this.userState = (java.util.Map)this.sessionState.get(this.userStateCookieName);
                }
            }
            if ((this.userState == null)) {
                this.userState = new HashMap(STATE_INITIAL_CAPACITY);
            }
            this.deviceState = this.recoverStateFromCookie(DEVICE_COOKIE_NAME);
        }
        
        public virtual System.String getComponentDescription() {
            return DESCRIPTION;
        }
        
        public virtual int getComponentVersionMajor() {
            return 3;
        }
        
        public virtual int getComponentVersionMinor() {
            return 3;
        }
        
        public virtual long getComponentRevision() {
            return 0;
        }
        
        public virtual System.String getComponentVendor() {
            return "Obrotro Systems Inc.";
        }
        
        public virtual com.obrotro.wing.Component[] getChildComponents() {
            return new com.obrotro.wing.Component[0];
        }
        
        public virtual java.util.Map getSessionCache() {
            this.checkInitialized();
            return this.sessionCache;
        }
        
        public virtual java.util.Map getSessionState() {
            this.checkInitialized();
            return this.sessionState;
        }
        
        public virtual java.util.Map getClientSessionState() {
            this.checkInitialized();
            return this.clientSessionState;
        }
        
        public virtual java.util.Map getUserState() {
            this.checkInitialized();
            return this.userState;
        }
        
        public virtual java.util.Map getDeviceState() {
            this.checkInitialized();
            return this.deviceState;
        }
        
        /// <summary>
        /// Non-persistent user state is put into session state before writeSessionState() runs, so
        /// it is saved with the other session entries.
        /// </summary>
        public virtual void commitState() {
            this.checkInitialized();
            if (this.committed) {
                throw new IllegalStateException("Adaptor state already committed");
            }
            this.committed = true;
            // Client session state is written as a browser-session cookie with no expiry, scoped
            // to the application path.
            this.writeStateToCookie(SESSION_COOKIE_NAME, this.clientSessionState, false, false);
            if ((this.userStateCookieName != null)) {
                if (this.userStatePersistent) {
                    this.writeStateToCookie(this.userStateCookieName, this.userState, true, false);
                } else {
                    this.sessionState.put(this.userStateCookieName, this.userState);
                }
            }
            this.writeStateToCookie(DEVICE_COOKIE_NAME, this.deviceState, true, this.shareDeviceState);
            this.writeSessionState();
        }
        
        public virtual bool isCommitted() {
            return this.committed;
        }
        
        public virtual void destroy() {
        }
        
        void checkInitialized() {
            if ((this.sessionCache == null)) {
                throw new IllegalStateException("Environment Adaptor has not been initialized");
            }
        }
        
        /// <summary>
        /// Stores a new map in the session on first use; later requests get the same object back.
        /// </summary>
        java.util.Map recoverSessionCache() {
            java.util.Map sessionCache = ((java.util.Map)(this.session[SESSION_CACHE_KEY]));
            if ((sessionCache == null)) {
                sessionCache = new HashMap(STATE_INITIAL_CAPACITY);
                this.session[SESSION_CACHE_KEY] = sessionCache;
            }
            return sessionCache;
        }
        
        /// <summary>
        /// Copies only entries whose key starts with the prefix, stripping it: "WING.Sess.cart"
        /// becomes "cart".
        /// </summary>
        java.util.Map recoverSessionState() {
            Map sessionState = new HashMap(STATE_INITIAL_CAPACITY);
            System.Collections.IEnumerator e = this.session.Keys.GetEnumerator();
            while (e.MoveNext()) {
                System.String name = ((System.String)e.Current);
                if (name.StartsWith(SESSION_STATE_PREFIX, System.StringComparison.Ordinal)) {
                    sessionState.put(name.Substring(SESSION_STATE_PREFIX.Length), this.session[name]);
                }
            }
            return sessionState;
        }
        
        void writeSessionState() {
            // Iterates backwards because RemoveAt shifts the indices of the entries after the one
            // removed.
            int i = (this.session.Count - 1);
            while ((i >= 0)) {
                // Every prefixed entry is removed first, so keys deleted from the session-state
                // map also disappear from the session.
                if (this.session.Keys[i].StartsWith(SESSION_STATE_PREFIX, System.StringComparison.Ordinal)) {
                    this.session.RemoveAt(i);
                }
                i = (i - 1);
            }
            java.util.Iterator e = this.sessionState.keySet().iterator();
            while (e.hasNext()) {
                System.String name = ((System.String)e.next());
                System.String qualifiedName = new System.Text.StringBuilder().Append(SESSION_STATE_PREFIX).Append(name).ToString();
                this.session[System.String.Intern(qualifiedName)] = this.sessionState.get(name);
            }
        }
        
        /// <summary>
        /// Never returns null: a missing cookie or value yields an empty map.
        /// </summary>
        java.util.Map recoverStateFromCookie(System.String cookieName) {
            Map result;
            System.Web.HttpCookie cookie = this.context.Request.Cookies[cookieName];
            if (((cookie != null) 
                        && (cookie.Value != null))) {
                result = com.obrotro.wing.util.Cookies.parseCookieValue(cookie.Value);
            } else {
                result = new HashMap(STATE_INITIAL_CAPACITY);
            }
            return result;
        }
        
        /// <summary>
        /// Skips writing when the state is null, or when it is empty and the request carried no
        /// such cookie, since there is nothing to clear.
        /// </summary>
        void writeStateToCookie(System.String cookieName, java.util.Map state, bool persistent, bool perServer) {
            if (((state == null) 
                        || (state.isEmpty() && (this.context.Request.Cookies[cookieName] == null)))) {
                return ;
            }
            System.Web.HttpCookie cookie = new System.Web.HttpCookie(cookieName);
            if (persistent) {
                // A persistent cookie expires one year from now; a non-persistent cookie gets no
                // expiry and lasts for the browser session.
                cookie.Expires = System.DateTime.Now.AddYears(1);
            }
            if (state.isEmpty()) {
                // An empty state that previously had a cookie is deleted by setting the expiry in
                // the past; this overrides the persistent expiry set above.
                cookie.Expires = System.DateTime.Now.AddYears(-1);
            }
            cookie.Path = (!perServer ? getCookiePath(this.context) : "/");
            cookie.Value = com.obrotro.wing.util.Cookies.createCookieValue(state);
            this.context.Response.AppendCookie(cookie);
        }
        
        /// <summary>
        /// URL-encodes the application path and makes sure it ends with a slash: "/shop" becomes
        /// "/shop/", and "/" stays "/".
        /// </summary>
        public static System.String getCookiePath(System.Web.HttpContext context) {
            System.String path = System.Web.HttpUtility.UrlPathEncode(context.Request.ApplicationPath);
            return ((path.EndsWith("/") 
                        == false) 
                        ? new System.Text.StringBuilder().Append(path).Append("/").ToString() : path);
        }
    }
}
