// Stand-in for J#'s java.util.Set (vjslib): the members that the adaptors call.
namespace java.util {
    public interface Set {
        
        Iterator iterator();
    }
}
