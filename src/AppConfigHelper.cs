namespace CYBEREL.Common.Lib.Helpers {
    using System;
    using CYBEREL.Common.Lib.Helpers;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// pomocna trida pro cteni a zapisovani nastaveni v appconfig
    /// </summary>
    public class AppConfigHelper {
        /// <summary>
        /// Vrati parametr z .config nebo .xml souboru assembly, z CYBEREL.config, pripadne z AppConfig
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dfltValue"></param>
        /// <returns></returns>
        public static string getSetting(string key, string dfltValue) {

            // The calling assembly is captured here, so the lookup is relative to whoever called
            // this overload, not to this library.
            return getSetting(key, dfltValue, AssemblyHelper.GetFileName(Assembly.GetCallingAssembly()));
        }
        public static string getSetting(string key, string dfltValue, string asmLocation) {
            object osett;
            // Lookup order: assembly .config, then assembly .xml, then CYBEREL.config next to it,
            // then the shared AppSettings; the first file that holds the key wins.
            osett = tryGetSettings(asmLocation, "config", key);
            if (osett is string) {
                return osett.ToString();
            }
            osett = tryGetSettings(asmLocation, "xml", key);
            if (osett is string) {
                return osett.ToString();
            }
            osett = tryGetSettings(Path.GetDirectoryName(asmLocation) + "\\CYBEREL.config", "config", key);
            if (osett is string) {
                return osett.ToString();
            }
            // Any failure while reaching the shared settings is swallowed and turns into the
            // default.
            try {
                string ret = null;
#pragma warning disable 612
                if (ConfigManager.AppSettings != null) {
                    // ConfigManager stores keys upper-cased, so a mixed-case key finds nothing
                    // here unless the lookup ignores case.
                    ret = ConfigManager.AppSettings[key];
                }
#pragma warning restore 612
                return ret == null ? dfltValue : ret;
            } catch {
                return dfltValue;
            }
        }
        /// <summary>
        /// Returns the value as object so callers can tell "found" (a string) from "not found"
        /// (null); a file that exists but cannot be read throws rather than falling through.
        /// </summary>
        private static object tryGetSettings(string filename, string extension, string key) {
            filename = Path.ChangeExtension(filename, extension);
            // Strips one extension per pass and retries, e.g. "a.b.dll" tries "a.b.config", then
            // "a.config", and stops when no extension is left.
            while (filename != "") {
                if (File.Exists(filename)) {
                    try {
#pragma warning disable 612
                        ConfigManager cm = new ConfigManager(filename);
                        string ret = cm.Settings[key];
#pragma warning restore 612
                        // A file without the key does not end the search; shorter names are still
                        // tried.
                        if (ret != null)
                            return ret;
                    }
                    catch (Exception ex) {
                        throw new Exception("AppConfigHelper - Chyba pri nacitani config souboru " + filename, ex);
                    }
                }
                filename = Path.ChangeExtension(filename, "");
                filename = filename.TrimEnd('.');
                if (!Path.HasExtension(filename))
                    break;
                filename = Path.ChangeExtension(filename, extension);
            }
            return null;
        }
        /// <summary>
        /// Vrati parametr z AppConfig
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dfltValue"></param>
        /// <returns></returns>
        public static int getSetting(string key, int dfltValue) {
            // The caller's assembly is resolved here again, because going through the string
            // overload without a path would make this library the caller.
            string retS = getSetting(key, dfltValue.ToString(), AssemblyHelper.GetFileName(Assembly.GetCallingAssembly()));
            try {
                // A stored value that is not an integer falls back to the default rather than
                // throwing.
                return int.Parse(retS);
            } catch {
                return dfltValue;
            }
        }
        /// <summary>
        /// nastavi hodnotu a zapise ji do config souboru
        /// </summary>
        /// <param name="key"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool setSetting(string key, string Value) {
            try {
                // Writes always go to the shared AppSettings file, never to the per-assembly files
                // that getSetting reads first.
                if (ConfigManager.AppSettings.Settings[key] != null)
                    ConfigManager.AppSettings.Settings[key] = Value;
                else
                    ConfigManager.AppSettings.Settings.Add(key, Value);
                ConfigManager.AppSettings.Save();
                // The refresh reads the file again into the same shared instance.
                ConfigManager.AppSettings.RefreshSettings();
                return true;
            } catch {

                // Any failure, such as no write access, is reported only as false.
                return false;
            }
        }
        /// <summary>
        /// prozkouma soubor moznosti ukladani (kvuli UAC)
        /// </summary>
        /// <returns></returns>
        public static bool CheckSaveUAC() {
            // A random value makes a stale value from an earlier run unable to pass the check.
            Random rnd = new Random();
            int tstVal = rnd.Next();
            // A failed save gives false at once, since the value is already in memory. After a
            // save, the read-back can be answered by a per-assembly config holding testSaveKey
            // before the shared file is reached.
            return setSetting("testSaveKey", tstVal.ToString()) && (getSetting("testSaveKey", "") == tstVal.ToString());
        }
    }
}
