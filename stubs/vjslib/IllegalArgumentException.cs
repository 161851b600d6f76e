// Stand-in for J#'s java.lang.IllegalArgumentException (vjslib).
namespace java.lang {
    public class IllegalArgumentException : System.Exception {
        
        public IllegalArgumentException(string message) : base(message) {
        }
    }
}
