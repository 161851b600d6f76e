// Stand-in for the key iterator of J#'s java.util.HashMap (vjslib).
namespace java.util {
    internal class KeyIterator : Iterator {
        
        private System.Collections.IEnumerator keys;
        
        private bool hasMore;
        
        internal KeyIterator(System.Collections.IEnumerator keys) {
            this.keys = keys;
            this.hasMore = keys.MoveNext();
        }
        
        public virtual bool hasNext() {
            return this.hasMore;
        }
        
        /// <summary>
        /// Past the end this throws InvalidOperationException, not Java's NoSuchElementException.
        /// </summary>
        public virtual object next() {
            object key = this.keys.Current;
            this.hasMore = this.keys.MoveNext();
            return key;
        }
    }
}
