/*
 * Tests ModulesHelper, which loads from a folder's assemblies an instance of every concrete class
 * that derives from the given base and implements the given interfaces. The instances are ordered
 * by IModulePriorityOrder. The module source is compiled at run time against the library and this
 * test assembly, so its classes derive from TestModule.
 */
using System;
using System.IO;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public abstract class TestModule { }
    public interface IExtraModule { }

    public class ModulesHelperTests
    {
        /// <summary>
        /// Four of these classes are concrete TestModules, and three of those also implement
        /// IExtraModule. NotModule lacks the base, and AbstractModule cannot be instantiated.
        /// </summary>
        const string Modules =
            "using CYBEREL.Common.Lib.Helpers; using CYBEREL.Common.Lib.Helpers.Tests;" +
            "public class Low : TestModule, IExtraModule, IModulePriorityOrder { public int GetPriority() { return 5; } }" +
            "public class High : TestModule, IExtraModule, IModulePriorityOrder { public int GetPriority() { return 1; } }" +
            "public class Plain : TestModule, IExtraModule { }" +
            "public class NoExtra : TestModule { }" +
            "public abstract class AbstractModule : TestModule, IExtraModule { }" +
            "public class NotModule : IExtraModule { }";

        static string ModuleDir()
        {
            string dir = TestFiles.NewDir();
            TestFiles.Compile(dir, "Modules", Modules,
                Path.Combine(TestFiles.Dir, "CYBEREL.Common.Lib.Helpers.dll"),
                Path.Combine(TestFiles.Dir, "CYBEREL.Common.Lib.Helpers.Tests.dll"));
            return dir;
        }

        [Fact]
        public void LoadsMatchingModulesInPriorityOrder()
        {
            ModulesHelper<TestModule> modules = new ModulesHelper<TestModule>(ModuleDir(), new[] { typeof(IExtraModule) });

            // Plain has no priority and comes first, then High with 1 before Low with 5.
            Assert.Equal(new[] { "Plain", "High", "Low" }, modules.AvailableModules.ConvertAll(m => m.GetType().Name).ToArray());
            Assert.Equal("High", modules[1].GetType().Name);
        }

        [Fact]
        public void MissingFolderGivesNone_BadDllThrowsWithItsName()
        {
            // A missing folder gives an empty list rather than an error.
            Assert.Empty(new ModulesHelper<TestModule>(Path.Combine(TestFiles.NewDir(), "none")).AvailableModules);

            string dir = ModuleDir();
            ModulesHelper<TestModule> modules = new ModulesHelper<TestModule>(dir);
            // Without interfaces, every concrete TestModule counts, which makes four.
            Assert.Equal(4, modules.AvailableModules.Count);
            string bad = Path.Combine(dir, "Broken.dll");
            File.WriteAllText(bad, "not an assembly");
            // ReloadModules scans the folder again, and a file that is not an assembly makes it
            // throw an Exception naming that file's path.
            Exception ex = Assert.Throws<Exception>(() => modules.ReloadModules());
            Assert.Contains(bad, ex.Message);
        }
    }
}
