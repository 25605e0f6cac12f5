namespace CYBEREL.Common.Lib.Helpers
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// trida pro ziskavani informaci o assembly
    /// </summary>
    public class AssemblyHelper
    {
        /// <summary>
        /// Vrati cestu z GetFileName
        /// </summary>
        /// <returns></returns>
        static public string GetPath(Assembly asm)
        {
            return Path.GetDirectoryName(GetFileName(asm));
        }
        /// <summary>
        /// vrati cestu k DLL
        /// </summary>
        /// <param name="asm"></param>
        /// <returns></returns>
        static public string GetFileName(Assembly asm)
        {
            string sPath = asm.GetName().CodeBase.ToString();
            // "file:///C:/a.dll" gives "C:/a.dll", "file:///tmp/a.dll" keeps its leading "/".
            if (sPath.StartsWith(@"file:///"))
                sPath = sPath.Remove(0, sPath.Length > 9 && sPath[9] == ':' ? 8 : 7);
            else if (sPath.StartsWith(@"file://"))
                sPath = sPath.Remove(0, 5);
            return sPath;
        }
        /// <summary>
        /// Vrati jmeno souboru assembly, ale samotne bez cesty
        /// </summary>
        /// <param name="asm"></param>
        /// <returns></returns>
        static public string GetFileNameWithoutPath(Assembly asm)
        {
            return Path.GetFileName(GetFileName(asm));
        }
        /// <summary>
        /// Vrati obrsah textoveho souboru ulozeneho v resources
        /// </summary>
        /// <param name="resString">rest. string bez DIR, pouze jmeno v solution</param>
        /// <returns>obsah resource</returns>
        static public string GetResource(Assembly asm, string resString)
        {
            // Resource names are built as the assembly file name with its extension replaced, e.g.
            // "Foo.dll" with "x.txt" gives "Foo.x.txt".
            string resourceName = Path.ChangeExtension(GetFileNameWithoutPath(asm), "." + resString);
            // A missing resource gives a null stream and the StreamReader constructor throws.
            using (StreamReader reader = new StreamReader(asm.GetManifestResourceStream(resourceName)))
                return reader.ReadToEnd();
        }
        /// <summary>
        /// zjisti, zda assembly obsahuje resource
        /// </summary>
        /// <param name="resString"></param>
        /// <returns></returns>
        static public bool ContainsResource(Assembly asm, string resString)
        {
            string resourceName = Path.ChangeExtension(GetFileNameWithoutPath(asm), "." + resString);
            using (Stream stream = asm.GetManifestResourceStream(resourceName))
                return stream != null;
        }
        /// <summary>
        /// vrati vstupni assembly (toho, co bezi)
        /// </summary>
        /// <returns></returns>
        static public Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly();
        }
        static private object _syncRoot = new object();
        static private bool _assignedAssemblyResolve = false;
        static private List<string> _assemblyLoaderDir = new List<string>();
        /// <summary>
        /// inicializuje načítání dll knihoven ze zadaného adresáře - pomáhá tehdy,
        /// když se knihovny (např. pluginy) nenajdou běžným resolvováním jmen assemblies.
        /// </summary>
        /// <param name="dir"></param>
        static public void InitAssemblyLoader(string dir)
        {
            //zaridim presne adresar
            if (!dir.EndsWith(@"\"))
                dir += @"\";
            //dam do listu adresaru
            lock (_syncRoot)
                _assemblyLoaderDir.Add(dir);
            //handler AssemblyResolve se prirazuje jen jednou
            if (!_assignedAssemblyResolve)
            {
                // Double-checked so the handler is attached once even when several threads
                // initialise at the same time.
                lock (_syncRoot)
                {
                    if (!_assignedAssemblyResolve)
                    {
                        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                        _assignedAssemblyResolve = true;
                    }
                }
            }
        }
        /// <summary>
        /// inicializuje načítání dll knihoven, adresarem je adresar volajici assembly
        /// </summary>
        static public void InitAssemblyLoader()
        {
            // The caller's folder is captured here; through the other overload it would be this
            // library's folder.
            InitAssemblyLoader(
                GetPath(Assembly.GetCallingAssembly())
                );
        }
        /// <summary>
        /// handler, ktery hleda assembly ve vsech zaregistrovanych adresarich.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("AssemblyHelper - nemohu najit assembly " + args.Name + ", prohledavane cesty:\n");
            string fileName;
            // Folders are searched in registration order; the same folder registered twice is
            // searched twice. The list is copied under the lock, as another thread may register a
            // folder meanwhile.
            string[] dirs;
            lock (_syncRoot)
                dirs = _assemblyLoaderDir.ToArray();
            foreach (string path in dirs)
            {
                fileName = "";
                if (args.Name.IndexOf(',') != -1)
                    fileName = path + args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";
                else //jmeno bez verze a culture
                    fileName = path + args.Name + ".dll";
                if (File.Exists(fileName)) {
                    Assembly a = Assembly.LoadFile(fileName);
                    // The file is loaded even when its name does not match, and the search then
                    // moves on to the next folder. A simple name is matched by name alone.
                    if (a.FullName == args.Name || a.GetName().Name == args.Name)
                        return a;
                }
                sb.AppendLine(fileName);
            }
            // Throwing ends resolution with a list of searched paths; null lets the runtime fall
            // back, which is what XmlSerializers lookups need.
            if (!args.Name.Contains("XmlSerializers")) //XmlSerializers jsou dynamicky vytvarene assembly, pro ne se chyba nevyhazuje
                throw new System.NotSupportedException(sb.ToString());
            return null;
        }
    }
}
