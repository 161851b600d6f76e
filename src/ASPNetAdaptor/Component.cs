using vjslib = global::System;

namespace com.obrotro.wing {
    public interface Component {
        
        vjslib.String getComponentDescription();
        
        int getComponentVersionMajor();
        
        int getComponentVersionMinor();
        
        long getComponentRevision();
        
        vjslib.String getComponentVendor();
        
        Component[] getChildComponents();
    }
}
