namespace CYBEREL.Common.Lib.Helpers
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Collections.Specialized;
    using System.Xml.Schema;

    /// <summary>
    /// slouzi k operovani s konfiguracnymi soubory.
    /// </summary>
    public class ConfigManager
    {
        static private object _syncRoot = new object();
        /// <summary>
        /// volatile so a thread outside the lock sees a fully built instance after the
        /// double-checked setup.
        /// </summary>
        static private volatile ConfigManager _instance;

        #region Nested-interface

        /// <summary>
        /// Tato trida slouzi jako base pro tridu Config v plugins, ktere potrebuji svoji konfiguraci
        /// </summary>
        public class ConfigClass {
            private ConfigManager _instance;

            /// <summary>
            /// vrati cestu ke konfiguracnimu souboru
            /// </summary>
            public string ConfigFile {
                get {
                    if (string.IsNullOrEmpty(_configFile)) {
                        // Plugin config lives in a conf subfolder next to the plugin, named after
                        // its DLL, e.g. "C:\app\Foo.dll" gives "C:\app\conf\Foo.xml".
                        _configFile = AssemblyHelper.GetPath(GetType().Assembly) + "\\conf\\" + Path.ChangeExtension(AssemblyHelper.GetFileNameWithoutPath(GetType().Assembly), "xml");
                    }
                    return _configFile;
                }
            } private string _configFile = "";

            /// <summary>
            /// vraci instanci ConfigManager, parametry se ctou z konfiguracniho souboru pri prvnim zavolani.
            /// </summary>
            public ConfigManager Config {
                get {
                    if (_instance == null) {
                        // Created with create=false, so a missing plugin config throws
                        // FileNotFoundException on first use.
                        _instance = new ConfigManager(ConfigFile, false);
                    }
                    return _instance;
                }
            }
        }
        #endregion
        /// <summary>
        /// je zavolana pro inicializaci manageru!
        /// konfiguracni soubor je nacten a je vytvorena instance.
        /// </summary>
        /// <param name="configFile">konfiguracni soubor</param>
        public static void SetUpAppSettings(string configFile)
        {
            // The first file set up wins; later calls with another path are ignored while an
            // instance exists.
            if (_instance == null)
            {
                lock (_syncRoot)
                {
                    if (_instance == null)
                    {
                        // create=true writes an empty configuration file when none exists, so
                        // first start does not fail.
                        _instance = new ConfigManager(configFile, true);
                    }
                }
            }
        }
        /// <summary>
        /// inicializace - defaultne hleda config vstupni assembly
        /// </summary>
        public static void SetUpAppSettings()
        {
            // Uses "<entry assembly file>.config", e.g. "C:/app/App.exe.config".
            SetUpAppSettings(String.Format("{0}.config", AssemblyHelper.GetFileName(AssemblyHelper.GetEntryAssembly())));
        }
        
        /// <summary>
        /// Vrati instanci
        /// </summary>
        public static ConfigManager AppSettings
        {
            get
            {
                if (_instance == null)
                    SetUpAppSettings();
                return _instance;                
            }
        }

        /// <summary>
        /// vrati/nastavi nazev konfiguracniho souboru
        /// </summary>
        public string ConfigFile
        {
            get
            {
                return configFile;
            }
            set
            {
                configFile = value;
            }
        }

        private string configFile;
        private NameValueCollection settings = new NameValueCollection();

        /// <summary>
        /// vrati kolekci hodnot konfiguracniho souboru
        /// </summary>
        public NameValueCollection Settings
        {
            get
            {
                return settings;
            }
        }

        /// <summary>
        /// vrati hodnotu podle klice
        /// </summary>
        public string this[string key]
        {
            get
            {
                return settings[key];
            }
        }

        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="fileName"></param>
        public ConfigManager(string fileName)
        {
            init(fileName);
        }
        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="create">pokud se soubor nenajde, vytvori novy</param>
        public ConfigManager(string fileName, bool create)
        {
            if (!File.Exists(fileName)) {
                if (create) {
                    // Only the XML shell is written; init reads it straight back, giving an empty
                    // settings collection.
                    StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8);
                    sw.Write(@"<?xml version='1.0' encoding='utf-8' ?><configuration><appSettings/></configuration>");
                    sw.Close();
                }
            }
            init(fileName);
        }

        /// <summary>
        /// nacti config soubor
        /// </summary>
        /// <param name="fileName"></param>
        private void init(string fileName)
        {
            configFile = fileName;
            if (!File.Exists(configFile))
                throw new FileNotFoundException(String.Format("Configuration file ({0}) could not be found.", configFile));
            XmlDocument doc = new XmlDocument();
            // No resolver, so external DTDs and entities in the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(configFile);
            // local-name() lets the root element carry any namespace, but appSettings and add must
            // be unqualified.
            XmlNodeList settingNodes = doc.SelectNodes("*[local-name()='configuration']/appSettings/add");
            foreach (XmlNode node in settingNodes)
            {
                // Keys are upper-cased on load; a duplicate key is appended to the same entry, not
                // replaced.
                settings.Add(node.Attributes["key"].Value.ToUpper(), node.Attributes["value"].Value);   
            }

        }

        /// <summary>
        /// ulozi hodnoty Settings do konfiguracniho souboru
        /// </summary>
        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (File.Exists(configFile))
                doc.Load(configFile);            
            XmlNode nAppSet = doc.SelectSingleNode("*[local-name()='configuration']/appSettings");
            if ( nAppSet == null ) {
                XmlNode n = doc.SelectSingleNode("*[local-name()='configuration']");
                if ( n == null ) {
                    doc.AppendChild(doc.CreateElement(@"configuration"));
                    n = doc.SelectSingleNode("*[local-name()='configuration']");
                }
                n.AppendChild(doc.CreateElement(@"appSettings"));
                nAppSet = doc.SelectSingleNode("*[local-name()='configuration']/appSettings");
            }
            if ( nAppSet != null ){
                // All existing entries, including comments and other attributes, are dropped and
                // rewritten from the collection.
                nAppSet.RemoveAll();
                foreach(string key in settings.AllKeys)
                {
                    XmlElement element  = doc.CreateElement(@"add");
                    XmlAttribute akey   = doc.CreateAttribute(@"key");
                    // Written upper-cased, matching how init loads them.
                    akey.Value          = key.ToUpper();
                    XmlAttribute value  = doc.CreateAttribute(@"value");
                    value.Value         = Settings[key];
                    element.Attributes.Append(akey);
                    element.Attributes.Append(value);
                    nAppSet.AppendChild(element);
                }
            }
            doc.Save(configFile);
        }

        /// <summary>
        /// znovu nacte nastaveni aplikace z konfiguracniho souboru
        /// </summary>
        public void RefreshSettings()
        {
            // provest refresh
            // This instance's own file is read again, and its settings are replaced in one step, so
            // a reader meanwhile sees the old values or the new ones.
            settings = new ConfigManager(configFile, true).settings;
        }
    }
}
