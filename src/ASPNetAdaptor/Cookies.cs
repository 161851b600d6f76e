/*
 * Converts a map to one cookie value and back, as '&'-joined escaped name=value pairs.
 */
namespace com.obrotro.wing.util {
    public class Cookies {
        
        public static System.String createCookieValue(java.util.Map state) {
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            java.util.Iterator e = state.keySet().iterator();
            while (e.hasNext()) {
                object name = e.next();
                if ((value.Length > 0)) {
                    value.Append("&");
                }
                // Escaping both sides keeps any '&' or '=' inside a name or value from splitting a
                // pair, and a null value is written as an empty one; for example {a b: x&y} gives
                // a%20b=x%26y.
                value.Append(System.Uri.EscapeDataString(System.Convert.ToString(name))).Append("=").Append(System.Uri.EscapeDataString(System.Convert.ToString(state.get(name))));
            }
            return value.ToString();
        }
        
        public static java.util.Map parseCookieValue(System.String value) {
            java.util.Map state = new java.util.HashMap(15);
            System.String[] pairs = value.Split('&');
            int i = 0;
            while ((i < pairs.Length)) {
                // Only the first '=' separates; a piece without one, as with empty input, is
                // skipped, and a repeated name keeps its last value.
                int separator = pairs[i].IndexOf('=');
                if ((separator >= 0)) {
                    state.put(System.Uri.UnescapeDataString(pairs[i].Substring(0, separator)), System.Uri.UnescapeDataString(pairs[i].Substring((separator + 1))));
                }
                i = (i + 1);
            }
            return state;
        }
    }
}
