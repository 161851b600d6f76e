/*
 * Declares what a component needs from its host application as a whole: resource bundles and a
 * logger, listing and opening resources under a root, configuration values, application-wide
 * attributes, and a system locale that can be overridden.
 */
namespace com.obrotro.wing {
    public interface StaticEnvironmentAdaptor : Component {
        
        com.obrotro.wing.util.ResourceBundleFactory getResourceBundleFactory(System.String bundleName);
        
        Logger getDiagnosticLogger();
        
        System.String[] listResourcePath(System.String root, System.String path);
        
        java.io.InputStream getResourceStream(System.String root, System.String path);
        
        System.String getConfigurationValue(System.String key);
        
        object getApplicationAttribute(System.String name);
        
        void setApplicationAttribute(System.String name, object value);
        
        java.util.Locale getSystemLocale();
        
        void overrideSystemLocale(java.util.Locale locale);
    }
}
