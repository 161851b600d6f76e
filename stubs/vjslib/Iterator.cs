// Stand-in for J#'s java.util.Iterator (vjslib): the members that the adaptors call.
namespace java.util {
    public interface Iterator {
        
        bool hasNext();
        
        object next();
    }
}
