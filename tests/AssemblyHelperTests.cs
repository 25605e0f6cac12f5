/*
 * Tests AssemblyHelper against the helpers library itself. It covers the path parts of the
 * library's file and reading an embedded text resource. It also covers InitAssemblyLoader, which
 * lets Assembly.Load find assemblies compiled at run time into a folder that is not otherwise
 * searched.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class AssemblyHelperTests
    {
        static readonly Assembly Library = typeof(AssemblyHelper).Assembly;

        [Fact]
        public void GetFileName_GivesAbsolutePathOfAssembly()
        {
            string expected = Path.Combine(TestFiles.Dir, "CYBEREL.Common.Lib.Helpers.dll");
            Assert.Equal(expected, AssemblyHelper.GetFileName(Library));
            Assert.Equal(TestFiles.Dir, AssemblyHelper.GetPath(Library));
            Assert.Equal("CYBEREL.Common.Lib.Helpers.dll", AssemblyHelper.GetFileNameWithoutPath(Library));
        }

        [Fact]
        public void GetResource_ReadsEmbeddedText()
        {
            const string xsd = "ModuleConfigHelperXSD.PohodaModuleConfig.xsd";
            Assert.True(AssemblyHelper.ContainsResource(Library, xsd));
            Assert.Contains("targetNamespace=\"http://www.cyberel.cz/schema/PohodaModuleConfig.xsd\"", AssemblyHelper.GetResource(Library, xsd));
            Assert.False(AssemblyHelper.ContainsResource(Library, "missing.txt"));
            // A missing resource does not give an empty result: reading it throws
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => AssemblyHelper.GetResource(Library, "missing.txt"));
        }

        [Fact]
        public void InitAssemblyLoader_FindsAssemblyInRegisteredFolder()
        {
            string dir = TestFiles.NewDir();
            string name = "Probe" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            TestFiles.Compile(dir, name, "public class Probe { }");
            // This is the full name of a freshly compiled assembly that declares no version,
            // culture or key, and the registered loader must resolve exactly this name.
            string fullName = name + ", Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";

            // Before registration the new folder is unknown, so loading must fail; this proves
            // that the later success comes from InitAssemblyLoader.
            Assert.ThrowsAny<Exception>(() => Assembly.Load(fullName));
            AssemblyHelper.InitAssemblyLoader(dir);
            Assert.NotNull(Assembly.Load(fullName).GetType("Probe"));

            // A simple name, without version and culture, is found by the file's name alone.
            string simpleName = name + "Simple";
            TestFiles.Compile(dir, simpleName, "public class Simple { }");
            Assert.NotNull(Assembly.Load(simpleName).GetType("Simple"));
        }
    }
}
