// Stand-in for J#'s java.util.Locale (vjslib): a language and a country.
namespace java.util {
    public class Locale {
        
        private string language;
        
        private string country;
        
        public Locale(string language, string country) {
            this.language = language.ToLowerInvariant();
            this.country = country.ToUpperInvariant();
        }
        
        public static Locale getDefault() {
            string[] parts = System.Globalization.CultureInfo.CurrentCulture.Name.Split('-');
            return new Locale(parts[0], ((parts.Length > 1) ? parts[(parts.Length - 1)] : ""));
        }
        
        public virtual string toString() {
            return ((this.country.Length == 0) ? this.language : (this.language + "_" + this.country));
        }
    }
}
