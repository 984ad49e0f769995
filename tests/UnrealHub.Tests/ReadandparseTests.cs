/*
 * Tests Readandparse against the settings files: encrypted text round-trips, Decode rejects bad
 * input, and authorization falls back from the client file to the manage file. They also cover the
 * sentinel values of the category file and the name-checking rules. Each test starts with no
 * settings files.
 */
using System;
using System.IO;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using Xunit;

namespace UnrealHub.Tests
{
    public class ReadandparseTests : SettingsFiles
    {
        [Fact]
        public void EncryptedFileReadsBackWithTheShippedKey()
        {
            // Non-ASCII text checks that encoding and decoding keep UTF-8 characters intact.
            string text = "{\"spaceurl\":\"hub.example\",\"说明\":\"中文\"}";
            Save(GARROLIAInterface.客户端_主菜单分类, text);

            // The bytes on disk must differ from the plain text, proving Save stores it encoded.
            Assert.NotEqual(text, File.ReadAllText(GARROLIAInterface.客户端_主菜单分类));
            Assert.Equal(text, Readandparse.读取_加密文件(GARROLIAInterface.客户端_主菜单分类));
        }

        [Fact]
        public void DecodeRefusesEmptyAndNonBase64Text()
        {
            // Whitespace-only input is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => Readandparse.Decode(" "));
            // Text that isn't Base64 also gives ArgumentException, carrying the FormatException as
            // its inner exception.
            var error = Assert.Throws<ArgumentException>(() => Readandparse.Decode("不是Base64"));
            Assert.IsType<FormatException>(error.InnerException);
        }

        [Fact]
        public void SpaceAuthorizationFallsBackToTheManageFile()
        {
            // With neither file present the result is null.
            Assert.Null(Readandparse.读取_客户端_授权数据());

            Save(GARROLIAInterface.管理_验证文件, "{\"spaceurl\":\"manage.example\"}");
            Assert.Equal("manage.example", Readandparse.读取_客户端_授权数据().spaceurl);

            Save(GARROLIAInterface.客户端_授权数据, "{\"spaceurl\":\"client.example\"}");
            Assert.Equal("client.example", Readandparse.读取_客户端_授权数据().spaceurl);
        }

        [Fact]
        public void EmptyCategoryListReadsAsNone()
        {
            // Both "/" and "0" read as 无, while a real list ending in "/" comes back unchanged.
            Save(GARROLIAInterface.客户端_主菜单分类, "/");
            Assert.Equal("无", Readandparse.读取_客户端_主菜单分类());

            Save(GARROLIAInterface.客户端_主菜单分类, "0");
            Assert.Equal("无", Readandparse.读取_客户端_主菜单分类());

            Save(GARROLIAInterface.客户端_主菜单分类, "工具,Tools,应用/");
            Assert.Equal("工具,Tools,应用/", Readandparse.读取_客户端_主菜单分类());
        }

        [Fact]
        public void NameChecks()
        {
            // Spaces, hyphens, letters and digits pass, while a comma, a slash or an empty name
            // count as illegal.
            Assert.False(Readandparse.包含非法字符("工具 Tools-1"));
            Assert.True(Readandparse.包含非法字符("工具,Tools/"));
            Assert.True(Readandparse.包含非法字符(""));

            Assert.True(Readandparse.仅允许字母和数字("Tools2"));
            Assert.False(Readandparse.仅允许字母和数字("Tools 2"));
            Assert.False(Readandparse.仅允许字母和数字("工具"));

            // As asserted, the Chinese-letters-digits mix returns false and the one with an
            // underscore returns true.
            Assert.False(Readandparse.仅允许中文字母数字("工具Tools2"));
            Assert.True(Readandparse.仅允许中文字母数字("工具_2"));
        }
    }
}
