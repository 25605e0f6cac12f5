using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Interface pro obecne moduly, podporujici dynamicke nacteni a pouzivani
    /// </summary>
    public interface IModulePriorityOrder
    {
        /// <summary>
        /// vraci prioritu nacitani modulu (cim nize tim prednostnejsi)
        /// </summary>
        int GetPriority();
    }
    /// <summary>
    /// Trida kazeta pro nacitani, srovnavani a indexovani modulu definovanych svym typem
    /// </summary>
    /// <typeparam name="BaseType">Zakladni trida, ktera se dedi</typeparam>
    public class ModulesHelper<BaseType>
    {
        /// <summary>
        /// Adresar ze ktereho se nacitaji moduly (v konstruktoru mohou <see cref="ModulesHelper&lt;BaseType&gt;.ModulesHelper()"/>)
        /// </summary>
        private String _modDir;
        /// <summary>
        /// Dalsi typy dedene zakladem. (v konstruktoru se mohou predat)
        /// </summary>
        private List<Type> _reqTypes = new List<Type>();
        /// <summary>
        /// seznam modulu dedicich adekvatni <see cref="BaseType"/> (lze prohlizet pomoci <see cref="ModulesHelper&lt;BaseType&gt;.AvailableModules"/>)
        /// </summary>
        private List<BaseType> _modules = new List<BaseType>();
        /// <summary>
        /// Konstruktor s cestou ke slozce s moduly
        /// </summary>
        /// <param name="directoryPath">relativni cesta k modulum</param>
        public ModulesHelper(String directoryPath)
        {
            _modDir = directoryPath;
            Init();
        }
        /// <summary>
        /// Vychozi konstruktor modulu, nelusi se pomoci kofigurace
        /// </summary>
        public ModulesHelper()
        {
            Init();
        }
        /// <summary>
        /// Konstruktor s procim typu, ktere moduly mohou dedit (a kterymi muzou byt vsechny moduly)
        /// </summary>
        public ModulesHelper(System.Type[] anotherRequiredTypesOrInterfaces)
        {
            // A null or empty array leaves BaseType as the only requirement.
            if (anotherRequiredTypesOrInterfaces != null && anotherRequiredTypesOrInterfaces.Length > 0)
            {
                _reqTypes.AddRange(anotherRequiredTypesOrInterfaces);
            }
            Init();
        }
        /// <summary>
        /// Konstruktor s procim typu, ktere moduly mohou dedit (a kterymi muzou byt vsechny moduly)
        /// </summary>
        /// <param name="directoryPath">relativni cesta k modulum</param>
        public ModulesHelper(string directoryPath, System.Type[] anotherRequiredTypesOrInterfaces)
        {
            _modDir = directoryPath;
            if (anotherRequiredTypesOrInterfaces != null && anotherRequiredTypesOrInterfaces.Length > 0)
            {
                _reqTypes.AddRange(anotherRequiredTypesOrInterfaces);
            }            
            Init();
        }
        /// <summary>
        /// Incializacni metoda, pouzivana vsemi konstruktory
        /// </summary>
        private void Init()
        {
            //inicializuje adresar s moduly ktery se bude prohledavat
            InitModDir();
            //pokud zaklad neni mezi dalsimi typy tak ho to prida
            //necha modul dedit i od interface
            if (!_reqTypes.Contains(typeof(BaseType)))
                _reqTypes.Add(typeof(BaseType));
            //provede prvni nacteni modules 
            ReloadModules();
        }
        /// <summary>
        /// A bare folder name has no directory part and gets prefixed with the path of the calling
        /// method's assembly, which is Init in this class. Rooted or multi-level paths are left as
        /// they are.
        /// </summary>
        private void InitModDir()
        {
            if (String.IsNullOrEmpty(_modDir))
                _modDir = AppConfigHelper.getSetting("modulesDir", "Modules");
            if (Path.GetDirectoryName(_modDir) == "")
                _modDir = AssemblyHelper.GetPath(Assembly.GetCallingAssembly()) + "\\" + _modDir;
            EventLogHelper.Instance.logMessage("Adresar pro moduly inicializovan - " + _modDir);         
        }
        #region public methods

        /// <summary>
        /// Seznam dostupnych modulu v hledanem adresari
        /// </summary>
        public List<BaseType> AvailableModules
        {
            // Returns the live list, so changes made by the caller alter the helper's modules
            // until the next reload.
            get { return _modules; }
        }

        public BaseType this[int index]
        {
            get { return _modules[index]; }
        }

        /// <summary>
        /// Vraci, jestli modul (type) se to z dostupnych nahranych modulu, jejichz typ splnuje <see cref="_reqTypes"></see>
        /// </summary>
        private bool MeetsCriteria(Type type)
        {
            // A type qualifies only if it meets every required type. Interfaces are matched by
            // FullName, so an interface from a separately loaded copy of its assembly still
            // matches.
            foreach (Type t in _reqTypes)
            {
                if (t.IsInterface)
                {
                    bool implemented = false;
                    foreach (Type intType in type.GetInterfaces())
                    {
                        if (intType.FullName == t.FullName)
                        {
                            implemented = true;
                            break;
                        }
                    }
                    if (!implemented)
                        return false;
                }
                else
                {
                    // IsSubclassOf compares type identity and is false for the class itself, so
                    // BaseType never loads as a module.
                    if (!type.IsSubclassOf(t))
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// porovna na kterou stranu ma modul posunout podle <see cref="IModulePriorityOrder.GetPriority()"/>
        /// </summary>
        private static int CompareModulesByPrio(BaseType xBase, BaseType yBase)
        {
            // Modules without IModulePriorityOrder sort before all that have it. List.Sort is
            // unstable, so modules that compare equal may come out in any order.
            IModulePriorityOrder xModule = xBase as IModulePriorityOrder, yModule = yBase as IModulePriorityOrder;
            if (xModule == null)
            {
                if (yModule == null)
                    return 0;
                return -1;
            }
            else
            {
                if (yModule == null)
                    return 1;
                return xModule.GetPriority().CompareTo(yModule.GetPriority());
            }
        }
        /// <summary>
        /// nacte moduly z adresare, ktery je nastaven
        /// </summary>
        public void ReloadModules()
        {
            EventLogHelper.Instance.logMessage("Nahravam moduly ...");
            AssemblyHelper.InitAssemblyLoader(this._modDir + "\\bin\\");
            // Cleared before the folder check, so a missing folder yields an empty list instead of
            // keeping the old modules.
            _modules.Clear();
            if (System.IO.Directory.Exists(this._modDir))
            {

                // Only top-level .dll files are scanned, and the order of files is not guaranteed.
                foreach (string file in System.IO.Directory.GetFiles(this._modDir, "*.dll"))
                {
                    try
                    {
                        Assembly assembly = Assembly.LoadFrom(file);
                        // GetTypes throws ReflectionTypeLoadException when any type in the file
                        // cannot load, which fails the whole file.
                        foreach (Type type in assembly.GetTypes())
                        {
                            // Abstract classes and interfaces cannot be instantiated, so they are
                            // passed over.
                            if (!type.IsAbstract && MeetsCriteria(type))
                            {
                                // CreateInstance needs a public parameterless constructor on each
                                // matching type.
                                _modules.Add((BaseType)assembly.CreateInstance(type.FullName));
                                EventLogHelper.Instance.logMessage("Modul " + type.Name + " ze souboru " + file + " byl uspesne inicializovan");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The first failing file aborts the reload. Modules already added stay in
                        // the list unsorted. The message includes the first loader exception when
                        // there is one.
                        throw new Exception(" Chyba při načítání modulu " + file + " (vice v logu): " + ex.Message + ((ex is ReflectionTypeLoadException) ? ((((ReflectionTypeLoadException)ex).LoaderExceptions.Length > 0) ? (((ReflectionTypeLoadException)ex).LoaderExceptions[0]) : ex) : ex), ex);
                    }
                }
            }
            //zapise seznam prioritne seradenych modulu do logu
            _modules.Sort(CompareModulesByPrio);
            StringBuilder sbModOrder = new StringBuilder(" Poradi modulu:\n");
            foreach (BaseType mod in _modules)
            {
                sbModOrder.Append("   " + mod.ToString() + "\n");
            }
            EventLogHelper.Instance.logMessage(sbModOrder.ToString());
            EventLogHelper.Instance.logMessage(" moduly uspesne nahrany");
        }
        #endregion

    }
}
