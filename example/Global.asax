<%@ Application Language="C#" %>
<%@ Import Namespace="com.obrotro.wing.aspnetadaptor" %>
<script runat="server">
    // The application's static adaptor, made once when the application starts.
    public class SiteAdaptor : ASPNetStaticAdaptor {
        
        public SiteAdaptor(HttpApplication app) : base(app) {
        }
        
        public override com.obrotro.wing.util.ResourceBundleFactory getResourceBundleFactory(string bundleName) {
            return null;
        }
        
        public override com.obrotro.wing.Logger getDiagnosticLogger() {
            return null;
        }
    }
    
    void Application_Start(object sender, EventArgs e) {
        this.Application["WING.StaticAdaptor"] = new SiteAdaptor(this);
    }
</script>
