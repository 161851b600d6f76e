/*
 * Tests ASPNetStaticAdaptor and ASPNetUserAdaptor against hand-built HttpContext objects, and
 * Cookies on its own. NewContext builds each request and NewSession a fresh in-memory session, so
 * passing one session to two contexts acts as two requests of one visitor. User-adaptor tests
 * follow the order the adaptor needs: setters, initialize, state maps, then commitState and a look
 * at the response cookies or the session.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;
using com.obrotro.wing.util;
using java.lang;
using java.util;
using Xunit;

namespace com.obrotro.wing.aspnetadaptor.tests {
    // In-process: a System.Web HttpContext with a session added through SessionStateUtility.
    public class AdaptorTests {
        
        /// <summary>
        /// Gives null for the bundle factory and logger; the tests use it only to reach the
        /// ASPNetStaticAdaptor constructor's argument check.
        /// </summary>
        class TestStaticAdaptor : ASPNetStaticAdaptor {
            
            public TestStaticAdaptor(HttpApplication app) : base(app) {
            }
            
            public override ResourceBundleFactory getResourceBundleFactory(string bundleName) {
                return null;
            }
            
            public override Logger getDiagnosticLogger() {
                return null;
            }
        }
        
        /// <summary>
        /// The response writes into a StringWriter, so nothing is sent anywhere; with a null
        /// session the context has none at all, and the cookies are added as if the browser had
        /// sent them.
        /// </summary>
        static HttpContext NewContext(HttpSessionStateContainer session, params HttpCookie[] cookies) {
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            if (session != null) {
                SessionStateUtility.AddHttpSessionStateToContext(context, session);
            }
            foreach (HttpCookie cookie in cookies) {
                context.Request.Cookies.Add(cookie);
            }
            return context;
        }
        
        static HttpSessionStateContainer NewSession() {
            // Arguments in order: id, an empty item collection, static objects, a 20-minute
            // timeout, a new session, cookie mode, in-process mode and not read-only.
            return new HttpSessionStateContainer("id", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        }
        
        [Fact]
        public void RefusesNullHostObjectsAndStateOutsideASession() {
            Assert.Throws<IllegalArgumentException>(() => new TestStaticAdaptor(null));
            Assert.Throws<IllegalArgumentException>(() => new ASPNetUserAdaptor(null));
            // Without a session every state operation, initialize included, must throw
            // IllegalStateException.
            ASPNetUserAdaptor user = new ASPNetUserAdaptor(NewContext(null));
            Assert.Throws<IllegalStateException>(() => user.getUserState());
            Assert.Throws<IllegalStateException>(() => user.commitState());
            Assert.Throws<IllegalStateException>(() => user.initialize());
        }
        
        [Fact]
        public void CommitsOnceAndWritesNoCookieForEmptyStates() {
            HttpContext context = NewContext(NewSession());
            ASPNetUserAdaptor user = new ASPNetUserAdaptor(context);
            user.initialize();
            Assert.False(user.isCommitted());
            user.commitState();
            Assert.True(user.isCommitted());
            // No state held a value, so commit writes no cookie at all rather than empty ones;
            // commitState is one-shot, and a second call throws.
            Assert.Empty(context.Response.Cookies);
            Assert.Throws<IllegalStateException>(() => user.commitState());
        }
        
        [Fact]
        public void KeepsUserStateInTheSessionWhenNotPersistent() {
            HttpSessionStateContainer session = NewSession();
            HttpContext context = NewContext(session);
            ASPNetUserAdaptor user = new ASPNetUserAdaptor(context);
            // Non-persistent user state lives in the session rather than a cookie, under the key
            // checked below.
            user.setUserStateIsPersistent(false);
            user.initialize();
            user.getUserState().put("name", "Ann");
            user.commitState();
            Assert.Empty(context.Response.Cookies);
            // Same, not Equal: the session keeps the very map the adaptor hands out.
            Assert.Same(user.getUserState(), context.Session["WING.Sess.WINGUser"]);
            ASPNetUserAdaptor next = new ASPNetUserAdaptor(NewContext(session));
            next.setUserStateIsPersistent(false);
            next.initialize();
            Assert.Equal("Ann", next.getUserState().get("name"));
        }
        
        [Fact]
        public void SharesTheDeviceCookieAtTheRootForAYear() {
            HttpContext context = NewContext(NewSession());
            ASPNetUserAdaptor user = new ASPNetUserAdaptor(context);
            user.setShareDeviceState(true);
            user.initialize();
            user.getDeviceState().put("screen", "wide");
            user.commitState();
            HttpCookie cookie = context.Response.Cookies["WINGDevice"];
            Assert.Equal("/", cookie.Path);
            // A cookie without an expiry would have MinValue here and fail this check.
            Assert.True(cookie.Expires > System.DateTime.Now.AddDays(360));
            Assert.Equal("wide", Cookies.parseCookieValue(cookie.Value).get("screen"));
        }
        
        [Fact]
        public void RecoversStatesFromRequestCookiesUnderTheirNames() {
            // WINGSession, WINGDevice and WINGUser are the default cookie names; Mine carries a
            // different user value so the chosen cookie can be told apart.
            HttpCookie[] cookies = { new HttpCookie("WINGSession", "s=1"), new HttpCookie("WINGDevice", "d=2"), new HttpCookie("WINGUser", "u=3"), new HttpCookie("Mine", "u=4") };
            ASPNetUserAdaptor user = new ASPNetUserAdaptor(NewContext(NewSession(), cookies));
            user.setUserCookieName("Mine");
            user.initialize();
            Assert.Equal("1", user.getClientSessionState().get("s"));
            Assert.Equal("2", user.getDeviceState().get("d"));
            // 4, not 3: with the user cookie renamed to Mine, WINGUser is ignored.
            Assert.Equal("4", user.getUserState().get("u"));
            ASPNetUserAdaptor anonymous = new ASPNetUserAdaptor(NewContext(NewSession(), cookies));
            // A null user cookie name reads no cookie, so user state starts empty even though
            // WINGUser was sent.
            anonymous.setUserCookieName(null);
            anonymous.initialize();
            Assert.True(anonymous.getUserState().isEmpty());
        }
        
        [Fact]
        public void CookieValuesCarryAnyCharacters() {
            Map state = new HashMap(15);
            state.put("a b=&;,%", "x&y=z; ,%+");
            state.put("plain", "");
            string value = Cookies.createCookieValue(state);
            // Escaping must leave no space, semicolon or comma, which would break the cookie
            // header.
            Assert.DoesNotMatch("[ ;,]", value);
            Map parsed = Cookies.parseCookieValue(value);
            Assert.Equal("x&y=z; ,%+", parsed.get("a b=&;,%"));
            // plain= parses back as the empty string, because the text after the first '=' is
            // empty.
            Assert.Equal("", parsed.get("plain"));
        }
    }
}
