// Stand-in for J#'s java.io.InputStream (vjslib): a stream of bytes.
namespace java.io {
    public abstract class InputStream {
        
        public abstract int read();
        
        public virtual void close() {
        }
    }
}
