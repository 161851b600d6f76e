// Stand-in for J#'s java.io.FileInputStream (vjslib), handing on to a .NET FileStream.
namespace java.io {
    public class FileInputStream : InputStream {
        
        private System.IO.FileStream stream;
        
        public FileInputStream(File file) {
            // A missing file throws .NET's FileNotFoundException here, not the java.io one.
            this.stream = new System.IO.FileStream(file.path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        }
        
        public override int read() {
            return this.stream.ReadByte();
        }
        
        public override void close() {
            this.stream.Close();
        }
    }
}
