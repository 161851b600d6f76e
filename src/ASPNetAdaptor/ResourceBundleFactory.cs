/*
 * Empty type, returned by bundle name from a static environment adaptor.
 */
namespace com.obrotro.wing.util {
    public interface ResourceBundleFactory {
    }
}
