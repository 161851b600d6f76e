<%@ WebHandler Language="C#" Class="StateHandler" %>
using System.Web;
using System.Text;
using com.obrotro.wing.aspnetadaptor;

// Counts this browser's visits in every WING state (?forget=1 removes them but the cache's) and shows what the static adaptor gives.
public class StateHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState {
    
    public bool IsReusable {
        get { return false; }
    }
    
    public void ProcessRequest(HttpContext context) {
        ASPNetStaticAdaptor site = (ASPNetStaticAdaptor)context.Application["WING.StaticAdaptor"];
        ASPNetUserAdaptor user = new ASPNetUserAdaptor(context);
        user.initialize();
        object hits = site.getApplicationAttribute("hits");
        site.setApplicationAttribute("hits", (hits == null ? 1 : (int)hits + 1));
        string locale = context.Request.QueryString["locale"];
        if (locale != null) {
            string[] parts = locale.Split('_');
            site.overrideSystemLocale(locale.Length == 0 ? null : new java.util.Locale(parts[0], parts[1]));
        }
        StringBuilder text = new StringBuilder();
        foreach (com.obrotro.wing.Component c in new com.obrotro.wing.Component[] { site, user }) {
            text.AppendFormat("component={0} {1}.{2} rev {3} {4} children {5}\n", c.getComponentDescription(), c.getComponentVersionMajor(),
                c.getComponentVersionMinor(), c.getComponentRevision(), c.getComponentVendor(), c.getChildComponents().Length);
        }
        text.AppendFormat("visits=user {0} session {1} client {2} device {3} cache {4}\n", Count(user.getUserState()), Count(user.getSessionState()),
            Count(user.getClientSessionState()), Count(user.getDeviceState()), Count(user.getSessionCache()));
        text.AppendFormat("hits={0}\nlocale={1}\n", site.getApplicationAttribute("hits"), site.getSystemLocale().toString());
        if (context.Request.QueryString["list"] != null) {
            text.AppendFormat("list={0}\n", string.Join(",", site.listResourcePath("docs", context.Request.QueryString["list"])));
        }
        if (context.Request.QueryString["read"] != null) {
            java.io.InputStream stream = site.getResourceStream("docs", context.Request.QueryString["read"]);
            text.Append("read=");
            if (stream == null) {
                text.Append("(none)");
            } else {
                for (int b = stream.read(); b != -1; b = stream.read()) {
                    text.Append((char)b);
                }
                stream.close();
            }
            text.Append("\n");
        }
        if (context.Request.QueryString["key"] != null) {
            text.AppendFormat("key={0}\n", site.getConfigurationValue(context.Request.QueryString["key"]) ?? "(none)");
        }
        if (context.Request.QueryString["forget"] != null) {
            foreach (java.util.Map state in new java.util.Map[] { user.getUserState(), user.getSessionState(), user.getClientSessionState(), user.getDeviceState() }) {
                state.remove("visits");
            }
        }
        user.commitState();
        context.Response.ContentType = "text/plain";
        context.Response.Write(text.ToString());
    }
    
    private static int Count(java.util.Map state) {
        object visits = state.get("visits");
        int count = (visits == null ? 1 : int.Parse(visits.ToString()) + 1);
        state.put("visits", count.ToString());
        return count;
    }
}
