using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Text;
using Xunit;

// The library keeps static state (settings, validation errors, singletons), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    /// <summary>
    /// Files that the tests write beside the test assembly or into a folder of their own.
    /// </summary>
    static class TestFiles
    {
        public static string Dir
        {
            // CodeBase, since the runner loads a shadow copy of the assembly.
            get { return Path.GetDirectoryName(new Uri(typeof(TestFiles).Assembly.CodeBase).LocalPath); }
        }

        /// <summary>
        /// Writes the test assembly's own settings file, CYBEREL.Common.Lib.Helpers.Tests.config.
        /// </summary>
        public static void WriteOwnConfig(params string[] keysAndValues)
        {
            WriteConfig(Path.Combine(Dir, "CYBEREL.Common.Lib.Helpers.Tests.config"), keysAndValues);
        }

        /// <summary>
        /// Folder of the file logs, which every test that logs points log_path at.
        /// </summary>
        public static readonly string LogDir = NewDir();

        /// <summary>
        /// Writes CYBEREL.config beside the library, where the library's own lookups find it.
        /// </summary>
        public static void WriteLibraryConfig(params string[] keysAndValues)
        {
            string[] all = new string[keysAndValues.Length + 2];
            all[0] = "log_path";
            all[1] = LogDir + "/";
            keysAndValues.CopyTo(all, 2);
            WriteConfig(Path.Combine(Dir, "CYBEREL.config"), all);
        }

        public static void WriteConfig(string path, params string[] keysAndValues)
        {
            StringBuilder sb = new StringBuilder("<?xml version='1.0' encoding='utf-8'?><configuration><appSettings>");
            for (int i = 0; i < keysAndValues.Length; i += 2)
                sb.AppendFormat("<add key='{0}' value='{1}'/>", keysAndValues[i], keysAndValues[i + 1]);
            File.WriteAllText(path, sb.Append("</appSettings></configuration>").ToString());
        }

        /// <summary>
        /// Compiles C# source into dir/name.dll, for assemblies that only a folder of the test holds.
        /// </summary>
        public static string Compile(string dir, string name, string source, params string[] references)
        {
            CompilerParameters options = new CompilerParameters(references, Path.Combine(dir, name + ".dll"));
            CompilerResults result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            if (result.Errors.HasErrors)
                throw new Exception(result.Errors[0].ToString());
            return options.OutputAssembly;
        }

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
