// Stand-in for J#'s java.util.HashMap (vjslib), handing on to a .NET Hashtable.
namespace java.util {
    public class HashMap : Map {
        
        /// <summary>
        /// A null key makes the Hashtable throw here, unlike java.util.HashMap, which accepts one
        /// null key.
        /// </summary>
        private System.Collections.Hashtable table;
        
        public HashMap(int initialCapacity) {
            this.table = new System.Collections.Hashtable(initialCapacity);
        }
        
        public virtual object get(object key) {
            return this.table[key];
        }
        
        public virtual object put(object key, object value) {
            object previous = this.table[key];
            this.table[key] = value;
            return previous;
        }
        
        public virtual object remove(object key) {
            object previous = this.table[key];
            this.table.Remove(key);
            return previous;
        }
        
        public virtual bool isEmpty() {
            return (this.table.Count == 0);
        }
        
        public virtual Set keySet() {
            return new KeySet(this.table.Keys);
        }
    }
}
