// Stand-in for the key set view of J#'s java.util.HashMap (vjslib).
namespace java.util {
    internal class KeySet : Set {
        
        private System.Collections.ICollection keys;
        
        internal KeySet(System.Collections.ICollection keys) {
            this.keys = keys;
        }
        
        public virtual Iterator iterator() {
            return new KeyIterator(this.keys.GetEnumerator());
        }
    }
}
