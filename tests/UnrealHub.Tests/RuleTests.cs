/*
 * Tests rules that need no settings files: version bumping with carry, random database names, and
 * a search for a file type in a folder. The class doesn't inherit SettingsFiles, so it stays
 * outside that serial collection.
 */
using System;
using System.IO;
using System.Linq;
using UnrealHub.Backstage.Procedure;
using UnrealHub.Procedure;
using Xunit;

namespace UnrealHub.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Each part carries over at 99: 1.2.99 gives 1.3.0 and 1.99.99 gives 2.0.0. At 2050.99.99
        /// the version stays unchanged.
        /// </summary>
        [Theory]
        [InlineData("1.2.3", "1.2.4")]
        [InlineData("1.2.99", "1.3.0")]
        [InlineData("1.99.99", "2.0.0")]
        [InlineData("2050.99.99", "2050.99.99")]
        public void VersionBumpCarries(string version, string next)
        {
            Assert.Equal(next, VersionManagement.自动版本管理(version));
        }

        [Fact]
        public void DatabaseNamesStartWithALetter()
        {
            // The name must have the requested length, start with an ASCII letter, and use only
            // letters, digits and "_".
            string name = DatabaseNameGenerator.Generate(12);
            Assert.Equal(12, name.Length);
            Assert.True(char.IsAsciiLetter(name[0]));
            Assert.All(name, c => Assert.True(char.IsAsciiLetterOrDigit(c) || c == '_'));

            // GenerateGEN gives lowercase letters only, and a length of 1 is refused with
            // ArgumentException.
            Assert.True(DatabaseNameGenerator.GenerateGEN(8).All(char.IsAsciiLetterLower));
            Assert.Throws<ArgumentException>(() => DatabaseNameGenerator.Generate(1));
        }

        [Fact]
        public void FileTypeIsLookedForAtTheTopOfTheFolderOnly()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "Demo.EXE"), "");
            Directory.CreateDirectory(Path.Combine(folder, "web"));
            File.WriteAllText(Path.Combine(folder, "web", "index.html"), "");

            var zipHelper = new ZipHelper();
            // Demo.EXE matches ".exe", so the extension check ignores case.
            Assert.True(zipHelper.文件夹内是否包含指定的文件类型(folder, ".exe"));
            // index.html sits only in a subfolder, so it isn't found.
            Assert.False(zipHelper.文件夹内是否包含指定的文件类型(folder, ".html"));
            Directory.Delete(folder, true);
        }
    }
}
