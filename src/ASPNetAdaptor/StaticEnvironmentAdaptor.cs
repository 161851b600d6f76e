using vjslib = global::System;

namespace com.obrotro.wing {
    public interface StaticEnvironmentAdaptor : Component {
        
        com.obrotro.wing.util.ResourceBundleFactory getResourceBundleFactory(vjslib.String bundleName);
        
        Logger getDiagnosticLogger();
        
        vjslib.String[] listResourcePath(vjslib.String root, vjslib.String path);
        
        java.io.InputStream getResourceStream(vjslib.String root, vjslib.String path);
        
        vjslib.String getConfigurationValue(vjslib.String key);
        
        object getApplicationAttribute(vjslib.String name);
        
        void setApplicationAttribute(vjslib.String name, object value);
        
        java.util.Locale getSystemLocale();
        
        void overrideSystemLocale(java.util.Locale locale);
    }
}
