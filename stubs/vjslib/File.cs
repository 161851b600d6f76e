// Stand-in for J#'s java.io.File (vjslib): a path on disk.
namespace java.io {
    public class File {
        
        internal string path;
        
        /// <summary>
        /// A null path is accepted here, unlike java.io.File, which throws.
        /// </summary>
        public File(string path) {
            this.path = path;
        }
        
        public virtual bool exists() {
            return (System.IO.File.Exists(this.path) || System.IO.Directory.Exists(this.path));
        }
    }
}
