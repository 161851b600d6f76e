/*
 * Empty type, returned as a static environment adaptor's diagnostic logger.
 */
namespace com.obrotro.wing {
    public interface Logger {
    }
}
