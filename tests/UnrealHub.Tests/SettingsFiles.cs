using System;
using System.IO;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using Xunit;

namespace UnrealHub.Tests
{
    [CollectionDefinition("SettingsFiles", DisableParallelization = true)]
    public class SettingsFilesCollection
    {
    }

    /// <summary>
    /// Tests that read the program's settings files from the output folder. The program names
    /// them with backslashes, so on Linux the shipped key is copied to the literal name it reads.
    /// Each test starts and ends with no settings files.
    /// </summary>
    [Collection("SettingsFiles")]
    public abstract class SettingsFiles : IDisposable
    {
        private static readonly string[] Files =
        {
            GARROLIAInterface.客户端_验证文件, GARROLIAInterface.客户端_授权数据, GARROLIAInterface.客户端_用户数据,
            GARROLIAInterface.客户端_主菜单分类, GARROLIAInterface.管理_验证文件
        };

        protected SettingsFiles()
        {
            if (!File.Exists(GARROLIAInterface.TokenKEY))
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, "manage", "TokenKEY.DLK"), GARROLIAInterface.TokenKEY);
            }
            Dispose();
        }

        /// <summary>What 保存_加密文件 writes, without its WPF error dialog.</summary>
        protected static void Save(string path, string text)
        {
            File.WriteAllText(path, Readandparse.Encode(text));
        }

        public void Dispose()
        {
            foreach (string file in Files)
            {
                File.Delete(file);
            }
        }
    }
}
