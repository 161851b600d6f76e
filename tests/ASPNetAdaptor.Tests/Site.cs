/*
 * Starts the example site with bash as a test fixture, waits until its state handler answers, and
 * kills the process on Dispose; Get sends one request to that handler with a given cookie jar.
 */
using System.Diagnostics;
using System.IO;
using System.Net;

namespace com.obrotro.wing.aspnetadaptor.tests {
    // The example site, started as the README's start command starts it, on loopback; stopped when the tests end.
    public class Site : System.IDisposable {
        
        private Process run;
        
        public Site() {
            string script = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../../example/run"));
            this.run = Process.Start(new ProcessStartInfo("bash", script) { UseShellExecute = false });
            System.DateTime deadline = System.DateTime.Now.AddMinutes(3);
            while (true) {
                try {
                    Get(new CookieContainer(), "");
                    return;
                } catch (WebException) when (System.DateTime.Now < deadline && !this.run.HasExited) {
                    System.Threading.Thread.Sleep(1000);
                }
            }
        }
        
        public static string Get(CookieContainer jar, string query) {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/state.ashx" + query);
            // Reusing one jar sends back the cookies earlier responses set, so a jar acts as one
            // browser.
            request.CookieContainer = jar;
            using (WebResponse response = request.GetResponse()) {
                return new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
        }
        
        public void Dispose() {
            // kill sends the default TERM signal to the bash process.
            Process.Start("kill", this.run.Id.ToString()).WaitForExit();
            this.run.WaitForExit();
        }
    }
}
