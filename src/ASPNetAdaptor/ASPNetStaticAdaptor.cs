using java.util;
using java.lang;
using vjslib = global::System;

namespace com.obrotro.wing.aspnetadaptor {
    public abstract class ASPNetStaticAdaptor : com.obrotro.wing.StaticEnvironmentAdaptor {
        
        public const vjslib.String DESCRIPTION = "ASP.NET Static Environment Adaptor";
        
        private vjslib.String appFilePath;
        
        private java.util.Locale locale;
        
        private vjslib.Web.HttpApplicationState applicationState;
        
        public abstract com.obrotro.wing.util.ResourceBundleFactory getResourceBundleFactory(vjslib.String bundleName);
        
        public abstract Logger getDiagnosticLogger();
        
        public ASPNetStaticAdaptor(vjslib.Web.HttpApplication app) {
            this.appFilePath = null;
            this.locale = Locale.getDefault();
            this.applicationState = null;
            if ((app == null)) {
                throw new IllegalArgumentException("Application object must be non-null");
            }
            this.appFilePath = app.Server.MapPath("~");
            this.applicationState = app.Application;
        }
        
        public virtual vjslib.String getComponentDescription() {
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
        
        public virtual vjslib.String getComponentVendor() {
            return "Obrotro Systems Inc.";
        }
        
        public virtual Component[] getChildComponents() {
            Component[] childComponents = new Component[0];
            return childComponents;
        }
        
        public virtual vjslib.String[] listResourcePath(vjslib.String root, vjslib.String path) {
            vjslib.String rootPath = this.getRootPath(root);
            if ((rootPath == null)) {
                vjslib.String[] emptyPaths = new vjslib.String[0];
                return emptyPaths;
            }
            vjslib.String fpath = new System.Text.StringBuilder().Append(this.appFilePath).Append(rootPath).ToString();
            if (!isWithinBase(fpath, new System.Text.StringBuilder().Append(fpath).Append(path).ToString())) {
                vjslib.String[] outsidePaths = new vjslib.String[0];
                return outsidePaths;
            }
            vjslib.String[] files;
            try {
                files = vjslib.IO.Directory.GetFiles(new System.Text.StringBuilder().Append(fpath).Append(path).ToString());
            } catch (System.Exception) {
                vjslib.String[] noFiles = new vjslib.String[0];
                files = noFiles;
            }
            vjslib.String[] dirs;
            try {
                dirs = vjslib.IO.Directory.GetDirectories(new System.Text.StringBuilder().Append(fpath).Append(path).ToString());
            } catch (System.Exception) {
                vjslib.String[] noDirs = new vjslib.String[0];
                dirs = noDirs;
            }
            vjslib.String[] mergedPaths = new vjslib.String[(files.Length + dirs.Length)];
            int i = 0;
            while ((i < files.Length)) {
                mergedPaths[i] = files[i].Substring(fpath.Length);
                i = (i + 1);
            }
            i = 0;
            while ((i < dirs.Length)) {
                mergedPaths[(i + files.Length)] = new System.Text.StringBuilder().Append(dirs[i].Substring(fpath.Length)).Append("/").ToString();
                i = (i + 1);
            }
            return mergedPaths;
        }
        
        public virtual java.io.InputStream getResourceStream(vjslib.String root, vjslib.String path) {
            vjslib.String rootPath = this.getRootPath(root);
            if ((rootPath != null)) {
                vjslib.String basePath = new System.Text.StringBuilder().Append(this.appFilePath).Append(rootPath).ToString();
                vjslib.String filePath = new System.Text.StringBuilder().Append(basePath).Append(path).ToString();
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
        
        public virtual vjslib.String getConfigurationValue(vjslib.String key) {
            return vjslib.Configuration.ConfigurationSettings.AppSettings[key];
        }
        
        public virtual object getApplicationAttribute(vjslib.String name) {
            return this.applicationState.Get(name);
        }
        
        public virtual void setApplicationAttribute(vjslib.String name, object value) {
            this.applicationState.Set(name, value);
        }
        
        public virtual java.util.Locale getSystemLocale() {
            return this.locale;
        }
        
        public virtual void overrideSystemLocale(java.util.Locale locale) {
            if (((object)locale) == null) {
                this.locale = Locale.getDefault();
            } else {
                this.locale = locale;
            }
        }
        
        private static bool isWithinBase(vjslib.String basePath, vjslib.String fullPath) {
            try {
                vjslib.String baseFull = vjslib.IO.Path.GetFullPath(basePath).TrimEnd('\\', '/');
                vjslib.String target = vjslib.IO.Path.GetFullPath(fullPath);
                return target.Equals(baseFull, vjslib.StringComparison.OrdinalIgnoreCase)
                    || target.StartsWith(baseFull + vjslib.IO.Path.DirectorySeparatorChar, vjslib.StringComparison.OrdinalIgnoreCase);
            } catch (System.Exception) {
                return false;
            }
        }
        
        vjslib.String getRootPath(vjslib.String root) {
            vjslib.String rootPath = this.getConfigurationValue(new System.Text.StringBuilder().Append("RESOURCE-ROOT:").Append(root).ToString());
            if (((rootPath != null) 
                        && rootPath.EndsWith("\\", vjslib.StringComparison.Ordinal))) {
                rootPath = rootPath.Substring(0, (rootPath.Length - 1));
            }
            return rootPath;
        }
    }
}
