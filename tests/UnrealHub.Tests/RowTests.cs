/*
 * Tests how a cached category row becomes the data of one tile (应用参数解析参数) and how 应用开关 values map
 * to a bool. TileData runs 从字典解析 and then a JSON round trip, so assertions see only what survives
 * serialization. The row comes from the encrypted category file, which holds a JSON array of
 * objects.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnrealHub.Interface;
using UnrealHub.Procedure;
using Xunit;
using static UnrealHub.Procedure.Parse;

namespace UnrealHub.Tests
{
    public class RowTests : SettingsFiles
    {
        /// <summary>The main window's path from a cached category to the data of one tile.</summary>
        private static 应用参数解析参数 TileData(Dictionary<string, object> row)
        {
            // Serializing and deserializing again means fields without a JSON mapping are lost,
            // just as they are on the window's path.
            string data = JsonConvert.SerializeObject(应用参数解析参数.从字典解析(row));
            return JsonConvert.DeserializeObject<应用参数解析参数>(data);
        }

        [Fact]
        public void CachedCategoryRowsBecomeTileData()
        {
            // The keys are the stored column names, and 应用英文名 and 应用中文名 map to 英文名 and 中文名.
            Save(GARROLIAInterface.客户端_主菜单分类, "[{\"应用英文名\":\"Demo\",\"应用中文名\":\"演示\",\"应用版本\":\"1.0.2\",\"更新说明\":\"修复\",\"应用开关\":true,\"id\":3}]");

            // Deserializing to dictionaries of object leaves values as Json.NET gives them:
            // strings, bools and longs.
            var rows = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(Readandparse.读取_加密文件(GARROLIAInterface.客户端_主菜单分类));
            应用参数解析参数 tile = TileData(rows[0]);

            Assert.Equal("Demo", tile.英文名);
            Assert.Equal("演示", tile.中文名);
            Assert.Equal("1.0.2", tile.应用版本);
            Assert.Equal("修复", tile.更新说明);
            Assert.True(tile.应用开关);
            // A key missing from the row reads as an empty string, not null.
            Assert.Equal("", tile.软件说明);
        }

        [Fact]
        public void SwitchIsOnForTrueAndOne()
        {
            // "True", "1" and 1L turn the switch on, while false, "0" and a missing key leave it
            // off. 1L is used because Json.NET reads integers as long.
            Assert.True(TileData(new Dictionary<string, object> { ["应用开关"] = "True" }).应用开关);
            Assert.False(TileData(new Dictionary<string, object> { ["应用开关"] = false }).应用开关);
            Assert.True(TileData(new Dictionary<string, object> { ["应用开关"] = "1" }).应用开关);
            Assert.True(TileData(new Dictionary<string, object> { ["应用开关"] = 1L }).应用开关);
            Assert.False(TileData(new Dictionary<string, object> { ["应用开关"] = "0" }).应用开关);
            Assert.False(TileData(new Dictionary<string, object>()).应用开关);
        }
    }
}
