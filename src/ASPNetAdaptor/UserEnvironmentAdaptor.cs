/*
 * Declares per-user state maps of several scopes, which are set up by initialize, written back by
 * commitState and released by destroy.
 */
namespace com.obrotro.wing {
    public interface UserEnvironmentAdaptor : Component {
        
        void initialize();
        
        java.util.Map getSessionCache();
        
        java.util.Map getSessionState();
        
        java.util.Map getClientSessionState();
        
        java.util.Map getUserState();
        
        java.util.Map getDeviceState();
        
        void commitState();
        
        bool isCommitted();
        
        void destroy();
    }
}
