/*
 * Serves files from the web application's physical directory to a host framework, and holds
 * application-wide attributes and a locale. A logical root name is mapped to a subdirectory
 * through the configuration key "RESOURCE-ROOT:" plus the name, and that subdirectory is appended
 * to the application's mapped root path. Both listing and opening check that the combined path
 * stays inside that subdirectory before touching the file system. The locale and attribute
 * accessors need no setup beyond the constructor.
 */
using java.util;
using java.lang;

namespace com.obrotro.wing.aspnetadaptor {
    public abstract class ASPNetStaticAdaptor : com.obrotro.wing.StaticEnvironmentAdaptor {
        
        public const System.String DESCRIPTION = "ASP.NET Static Environment Adaptor";
        
        private System.String appFilePath;
        
        private java.util.Locale locale;
        
        /// <summary>
        /// Application state captured from the HttpApplication, shared by every request of the
        /// application; the attribute accessors read and write it directly.
        /// </summary>
        private System.Web.HttpApplicationState applicationState;
        
        public abstract com.obrotro.wing.util.ResourceBundleFactory getResourceBundleFactory(System.String bundleName);
        
        public abstract Logger getDiagnosticLogger();
        
        /// <summary>
        /// Physical root path and application state are captured once here; a null application
        /// throws IllegalArgumentException before any field is set from it.
        /// </summary>
        public ASPNetStaticAdaptor(System.Web.HttpApplication app) {
            this.appFilePath = null;
            this.locale = Locale.getDefault();
            this.applicationState = null;
            if ((app == null)) {
                throw new IllegalArgumentException("Application object must be non-null");
            }
            this.appFilePath = app.Server.MapPath("~");
            this.applicationState = app.Application;
        }
        
        public virtual System.String getComponentDescription() {
            return DESCRIPTION;
        }
        
        public virtual int getComponentVersionMajor() {
            return 3;
        }
        
        public virtual int getComponentVersionMinor() {
            return 3;
        }
        
        public virtual long getComponentRevision() {
            return 0;
        }
        
        public virtual System.String getComponentVendor() {
            return "Obrotro Systems Inc.";
        }
        
        public virtual Component[] getChildComponents() {
            return new Component[0];
        }
        
        /// <summary>
        /// Returns an empty array when the root is not configured, when the path leaves the root,
        /// or when the directory cannot be read. Otherwise it returns files first, then
        /// directories, each relative to the root.
        /// </summary>
        public virtual System.String[] listResourcePath(System.String root, System.String path) {
            System.String rootPath = this.getRootPath(root);
            if ((rootPath == null)) {
                return new System.String[0];
            }
            System.String fpath = new System.Text.StringBuilder().Append(this.appFilePath).Append(rootPath).ToString();
            // Blocks paths such as "\..\secret" that would resolve outside the configured root.
            if (!isWithinBase(fpath, new System.Text.StringBuilder().Append(fpath).Append(path).ToString())) {
                return new System.String[0];
            }
            System.String[] files;
            try {
                files = System.IO.Directory.GetFiles(new System.Text.StringBuilder().Append(fpath).Append(path).ToString());
            } catch (System.Exception) {
                files = new System.String[0];
            }
            System.String[] dirs;
            try {
                dirs = System.IO.Directory.GetDirectories(new System.Text.StringBuilder().Append(fpath).Append(path).ToString());
            } catch (System.Exception) {
                dirs = new System.String[0];
            }
            System.String[] mergedPaths = new System.String[(files.Length + dirs.Length)];
            int i = 0;
            while ((i < files.Length)) {
                // Strips the root prefix: with fpath "C:\site\res" and file
                // "C:\site\res\img\a.png", the entry becomes "\img\a.png".
                mergedPaths[i] = files[i].Substring(fpath.Length);
                i = (i + 1);
            }
            i = 0;
            while ((i < dirs.Length)) {
                // A trailing "/" is added to directory entries so callers can tell them apart from
                // files.
                mergedPaths[(i + files.Length)] = new System.Text.StringBuilder().Append(dirs[i].Substring(fpath.Length)).Append("/").ToString();
                i = (i + 1);
            }
            return mergedPaths;
        }
        
        /// <summary>
        /// Returns null when the root is unconfigured, the path resolves outside the root, or
        /// nothing exists at the path.
        /// </summary>
        public virtual java.io.InputStream getResourceStream(System.String root, System.String path) {
            System.String rootPath = this.getRootPath(root);
            if ((rootPath != null)) {
                System.String basePath = new System.Text.StringBuilder().Append(this.appFilePath).Append(rootPath).ToString();
                System.String filePath = new System.Text.StringBuilder().Append(basePath).Append(path).ToString();
                if (!isWithinBase(basePath, filePath)) {
                    return null;
                }
                java.io.File resolvedFile = new java.io.File(filePath);
                if (resolvedFile.exists()) {
                    return new java.io.FileInputStream(resolvedFile);
                }
            }
            return null;
        }
        
        public virtual System.String getConfigurationValue(System.String key) {
            return System.Configuration.ConfigurationSettings.AppSettings[key];
        }
        
        public virtual object getApplicationAttribute(System.String name) {
            return this.applicationState.Get(name);
        }
        
        public virtual void setApplicationAttribute(System.String name, object value) {
            this.applicationState.Set(name, value);
        }
        
        public virtual java.util.Locale getSystemLocale() {
            return this.locale;
        }
        
        /// <summary>
        /// Passing null restores the JVM default locale instead of storing null.
        /// </summary>
        public virtual void overrideSystemLocale(java.util.Locale locale) {
            if ((locale == null)) {
                this.locale = Locale.getDefault();
            } else {
                this.locale = locale;
            }
        }
        
        /// <summary>
        /// Both paths are normalised by GetFullPath, so "." and ".." segments are resolved before
        /// comparing.
        /// </summary>
        private static bool isWithinBase(System.String basePath, System.String fullPath) {
            try {
                // Trailing separators are trimmed so that the base and base-plus-separator forms
                // compare the same way.
                System.String baseFull = System.IO.Path.GetFullPath(basePath).TrimEnd('\\', '/');
                System.String target = System.IO.Path.GetFullPath(fullPath);
                // Matching requires a separator after the base, so "C:\site\resX" is not treated
                // as inside "C:\site\res". The comparison ignores case.
                return target.Equals(baseFull, System.StringComparison.OrdinalIgnoreCase)
                    || target.StartsWith(baseFull + System.IO.Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase);
            } catch (System.Exception) {
                // Paths that GetFullPath rejects count as outside the base.
                return false;
            }
        }
        
        /// <summary>
        /// Returns null when no "RESOURCE-ROOT:" setting exists for the root name.
        /// </summary>
        System.String getRootPath(System.String root) {
            System.String rootPath = this.getConfigurationValue(new System.Text.StringBuilder().Append("RESOURCE-ROOT:").Append(root).ToString());
            // Only one trailing backslash is removed, so a path that begins with a separator joins
            // without doubling it.
            if (((rootPath != null) 
                        && rootPath.EndsWith("\\", System.StringComparison.Ordinal))) {
                rootPath = rootPath.Substring(0, (rootPath.Length - 1));
            }
            return rootPath;
        }
    }
}
