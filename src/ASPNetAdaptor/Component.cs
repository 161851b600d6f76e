/*
 * Declares how a component reports its description, major and minor version, revision, vendor and
 * child components.
 */
namespace com.obrotro.wing {
    public interface Component {
        
        System.String getComponentDescription();
        
        int getComponentVersionMajor();
        
        int getComponentVersionMinor();
        
        long getComponentRevision();
        
        System.String getComponentVendor();
        
        Component[] getChildComponents();
    }
}
