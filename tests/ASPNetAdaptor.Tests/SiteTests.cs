/*
 * Tests the adaptors end to end through the example site's state handler, whose reply holds
 * name=value lines that Value picks out; queries such as list, read, key, locale and forget ask it
 * for resources, configuration, locale changes and state handling.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace com.obrotro.wing.aspnetadaptor.tests {
    // Through the example site on fastcgi-mono-server4 behind nginx, one cookie jar for each browser.
    public class SiteTests : IClassFixture<Site> {
        
        /// <summary>
        /// Matches a whole line starting with the name; with no such line the group is empty, so
        /// Value returns the empty string.
        /// </summary>
        static string Value(string text, string name) {
            return Regex.Match(text, "^" + name + "=(.*)$", RegexOptions.Multiline).Groups[1].Value;
        }
        
        /// <summary>
        /// A fresh jar each time: a new browser with no cookies.
        /// </summary>
        static string Get(string query) {
            return Site.Get(new CookieContainer(), query);
        }
        
        [Fact]
        public void IdentifiesBothAdaptors() {
            string text = Get("");
            // Each line gives description, major.minor version, revision, vendor and child count.
            Assert.Contains("component=ASP.NET Static Environment Adaptor 3.3 rev 0 Obrotro Systems Inc. children 0\n", text);
            Assert.Contains("component=ASP.NET User Environment Adaptor 3.3 rev 0 Obrotro Systems Inc. children 0\n", text);
        }
        
        [Fact]
        public void ListsAndReadsResourcesOnlyInsideTheRoot() {
            string[] root = Value(Get("?list=/"), "list").Split(',');
            // The two root files may come in any order, so they are sorted; the subdirectory,
            // shown with a trailing slash, comes third.
            Assert.Equal(new[] { "/a.txt", "/b.txt" }, root.Take(2).OrderBy(p => p));
            Assert.Equal("/sub/", root[2]);
            Assert.Equal("/sub/c.txt", Value(Get("?list=/sub"), "list"));
            // A path climbing above the root lists nothing, and reading outside it gives (none) as
            // for a missing file.
            Assert.Equal("", Value(Get("?list=/../"), "list"));
            Assert.Equal("Alpha", Value(Get("?read=/a.txt"), "read"));
            Assert.Equal("(none)", Value(Get("?read=/missing.txt"), "read"));
            Assert.Equal("(none)", Value(Get("?read=/../web.config"), "read"));
        }
        
        [Fact]
        public void ReadsConfigurationValues() {
            Assert.Equal("Hello from web.config", Value(Get("?key=greeting"), "key"));
            Assert.Equal("(none)", Value(Get("?key=absent"), "key"));
        }
        
        [Fact]
        public void SharesApplicationAttributesAcrossBrowsers() {
            int hits = int.Parse(Value(Get(""), "hits"));
            // Two separate jars still see one counter, so the attribute is shared by the whole
            // application.
            Assert.Equal((hits + 1).ToString(), Value(Get(""), "hits"));
        }
        
        [Fact]
        public void OverridesAndRestoresTheSystemLocale() {
            string initial = Value(Get(""), "locale");
            Assert.Equal("fr_FR", Value(Get("?locale=fr_FR"), "locale"));
            // The override outlasts its request; an empty locale value restores the initial one.
            Assert.Equal("fr_FR", Value(Get(""), "locale"));
            Assert.Equal(initial, Value(Get("?locale="), "locale"));
        }
        
        [Fact]
        public void KeepsEveryStateForItsBrowser() {
            CookieContainer jar = new CookieContainer();
            Assert.Equal("user 1 session 1 client 1 device 1 cache 1", Value(Site.Get(jar, ""), "visits"));
            Assert.Equal("user 2 session 2 client 2 device 2 cache 2", Value(Site.Get(jar, ""), "visits"));
            // A new jar starts every counter again at 1.
            Assert.Equal("user 1 session 1 client 1 device 1 cache 1", Value(Get(""), "visits"));
            CookieCollection cookies = jar.GetCookies(new System.Uri("http://127.0.0.1:8080/"));
            // MinValue means no expiry, so the session cookie ends with the browser, while user
            // and device cookies last about a year.
            Assert.Equal(System.DateTime.MinValue, cookies["WINGSession"].Expires);
            Assert.True(cookies["WINGUser"].Expires > System.DateTime.Now.AddDays(360));
            Assert.True(cookies["WINGDevice"].Expires > System.DateTime.Now.AddDays(360));
            Site.Get(jar, "?forget=1");
            // After forget the other states restart at 1, but the session cache goes on from 2 to
            // 4, counting the forget request.
            Assert.Equal("user 1 session 1 client 1 device 1 cache 4", Value(Site.Get(jar, ""), "visits"));
        }
    }
}
