// Stand-in for J#'s java.lang.IllegalStateException (vjslib).
namespace java.lang {
    public class IllegalStateException : System.Exception {
        
        public IllegalStateException(string message) : base(message) {
        }
    }
}
