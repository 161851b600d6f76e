// Stand-in for J#'s java.util.Map (vjslib): the members that the adaptors call.
namespace java.util {
    public interface Map {
        
        object get(object key);
        
        object put(object key, object value);
        
        object remove(object key);
        
        bool isEmpty();
        
        Set keySet();
    }
}
