/*
 * Holds the data shapes exchanged with the Hub server and kept locally: flat classes whose
 * property names, with almost no attributes, are the keys Json.NET matches, a converter mapping
 * "1"/"0" text to bool, and a parameter class that converts between a loosely typed row dictionary
 * and typed properties. Some classes repeat a field under different spellings (Popup and popup,
 * spacesort and space_sort), each a separate property with its own value. 应用参数解析参数 carries the
 * only logic: readers that never throw on missing keys or null values and fall back to an empty
 * string, false or zero.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnrealHub.Procedure
{
    /// <summary>
    /// 数据解析类
    /// </summary>
    internal class Parse
    {
        #region 系统页面_配置
        /// <summary>
        /// 系统页面_配置
        /// </summary>
        public class 系统页面_配置
        {
            /// <summary>
            /// When Json.NET reads this class, it matches JSON keys to these property names, trying
            /// an exact match before a case-insensitive one, since nothing here renames them.
            /// </summary>
            public bool success { get; set; }
            public string RootDirectory { get; set; }
            public string DataServer { get; set; }
            /// <summary>
            /// When read with Json.NET, a non-numeric value for DefaultDeviceCount makes
            /// deserialization throw, while the string DatabasePort accepts a port sent either as
            /// text or as a JSON number.
            /// </summary>
            public int DefaultDeviceCount { get; set; }
            public string DatabaseServer { get; set; }
            public string DatabasePort { get; set; }
            public string DatabaseUsername { get; set; }
            public string DatabasePassword { get; set; }
            public string DatabaseName { get; set; }

            public string AppDescription { get; set; }
            public string developerlogo { get; set; }
            public string Information { get; set; }
            public string Popup { get; set; }
            public string Huburl { get; set; }
            public string url1 { get; set; }
            public string url2 { get; set; }
            public string url3 { get; set; }
            public string url4 { get; set; }
            public string url5 { get; set; }

            public string ExtraField { get; set; }
        }

        #endregion

        #region 登录用户数据解析类
        /// <summary>
        /// 登录用户数据解析类
        /// </summary>
        public class LogonDATA
        {
            /// <summary>
            /// 用户名
            /// </summary>
            public string user_name { get; set; }
            /// <summary>
            /// 用户密码
            /// </summary>
            public string user_password { get; set; }
            /// <summary>
            /// ID
            /// </summary>
            public int user_id { get; set; }
            /// <summary>
            /// 登录名
            /// </summary>
            public string user_login { get; set; }
            /// <summary>
            /// 昵称
            /// </summary>
            public string display_name { get; set; }
            /// <summary>
            /// 权限
            /// </summary>
            public List<string> roles { get; set; }
            /// <summary>
            /// 登录是否成功
            /// </summary>
            public bool success { get; set; }
            /// <summary>
            /// 登录信息
            /// </summary>
            public string message { get; set; }
            /// <summary>
            /// 问题总次数
            /// </summary>
            public string sum { get; set; }
            /// <summary>
            /// 余次
            /// </summary>
            public string balance { get; set; }
            /// <summary>
            /// 记住密码
            /// </summary>
            public bool rememberpassword { get; set; }
            /// <summary>
            /// 自动登录
            /// </summary>
            public bool AutomaticLogin { get; set; }
            /// <summary>
            /// 支付数据
            /// </summary>
            public List<int> PayArray { get; set; }
            /// <summary>
            /// 用户设备ID
            /// </summary>
            public string user_DeviceID { get; set; }
            /// <summary>
            /// 用户Key
            /// </summary>
            public string user_key { get; set; }
            /// <summary>
            /// 用户限制设备数量
            /// </summary>
            public int? user_LimitingDevice { get; set; }
            /// <summary>
            /// 用户头像
            /// </summary>
            public string user_logo { get; set; }
            /// <summary>
            /// 用户应用开关
            /// </summary>
            public bool user_ApplicationSwitch { get; set; }
            /// <summary>
            ///MultispacePush 
            /// </summary>
            public string space_sort { get; set; }
            /// <summary>
            ///SpacePush 
            /// </summary>
            public string space_data { get; set; }
            /// <summary>
            ///PopupPush 
            /// </summary>
            public string popup { get; set; }

            /// <summary>
            ///开发者标识 
            /// </summary>
            public bool user_HubDeveloper { get; set; }
        }
        #endregion

        #region 后台创建数据库解析

        /// <summary>
        /// Envelope USMyMySql uses for table reads: success flags the request, message carries a
        /// status string ("1" there means rows came back), and data holds the payload as raw text
        /// rather than a parsed object, so callers store or parse it themselves.
        /// </summary>
        public class 后台创建数据库解析
        {
            public bool success { get; set; }
            public string message { get; set; }
            public string data { get; set; }
        }
        #endregion

        #region 空间管理/授权
        /// <summary>
        /// 空间管理数据解析类
        /// </summary>
        public class Hub授权
        {
            /// <summary>
            /// 是否成功
            /// </summary>
            public bool success { get; set; }
            /// <summary>
            /// 授权空间key
            /// </summary>
            public string spaceKey { get; set; }
            /// <summary>
            /// 创建信息
            /// </summary>
            public string message { get; set; }
            /// <summary>
            /// 空间域名
            /// </summary>
            public string spaceurl { get; set; }
            /// <summary>
            /// 空间大小MB
            /// </summary>
            public float space_SizeMB { get; set; }
            /// <summary>
            /// Hub二级数据
            /// </summary>
            public string spacedata { get; set; }
            /// <summary>
            /// 公告
            /// </summary>
            public string Popup { get; set; }
            /// <summary>
            /// 空间数据遍历
            /// </summary>
            public string spacesort { get; set; }
            /// <summary>
            /// 授权用户名
            /// </summary>
            public string user_name { get; set; }
            /// <summary>
            /// 授权密码
            /// </summary>
            public string user_password { get; set; }


            /// <summary>
            /// 空间TokenKEY
            /// </summary>
            public string spaceToken { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            public int user_id { get; set; }
            /// <summary>
            /// 英文名
            /// </summary>
            public string letterName { get; set; }
            /// <summary>
            /// 中文名
            /// </summary>
            public string ChineseName { get; set; }
            /// <summary>
            /// 应用版本
            /// </summary>
            public string ApplicationVersion { get; set; }
            /// <summary>
            /// 应用更新说明
            /// </summary>
            public string ApplicationUpdateNote { get; set; }
            /// <summary>
            /// 需要更新版本
            /// </summary>
            public string Updateversion { get; set; }
            /// <summary>
            /// 软件开关
            /// </summary>
            public bool Switch { get; set; }
            /// <summary>
            /// 公共下载
            /// </summary>
            public string Download { get; set; }
            /// <summary>
            /// 现成版本
            /// </summary>
            public string DisabledVersion { get; set; }

            /// <summary>
            /// These duplicate spacesort, spacedata and Popup under other spellings. Json.NET looks
            /// for an exact key match before a case-insensitive one, so JSON "popup" fills popup
            /// and "Popup" fills Popup; underscores are not ignored, so "space_sort" never reaches
            /// spacesort.
            /// </summary>
            public string space_sort { get; set; }
            public string space_data { get; set; }
            public string popup { get; set; }

        }
        #endregion

        #region 官方数据配置类
        /// <summary>
        /// 官方数据配置类
        /// </summary>
        public class 官方授权
        {
            /// <summary>
            /// 是否成功
            /// </summary>
            public bool success { get; set; }
            /// <summary>
            /// 授权空间key
            /// </summary>
            public string spaceKey { get; set; }

            /// <summary>
            /// 空间TokenKEY
            /// </summary>
            public string spaceToken { get; set; }
            /// <summary>
            /// 创建信息
            /// </summary>
            public string message { get; set; }
            /// <summary>
            /// 空间域名
            /// </summary>
            public string spaceurl { get; set; }
            /// <summary>
            /// 空间大小MB
            /// </summary>
            public float space_SizeMB { get; set; }

            /// <summary>
            ///开发者标识 
            /// </summary>
            public bool user_HubDeveloper { get; set; }

            /// <summary>
            /// 管理员用户名
            /// </summary>
            public string spacUsername { get; set; }
            /// <summary>
            /// 管理员密码
            /// </summary>
            public string spacPassword { get; set; }


            /// <summary>
            /// 用户ID
            /// </summary>
            public int user_id { get; set; }
            /// <summary>
            /// 英文名
            /// </summary>
            public string letterName { get; set; }
            /// <summary>
            /// 中文名
            /// </summary>
            public string ChineseName { get; set; }
            /// <summary>
            /// 应用版本
            /// </summary>
            public string ApplicationVersion { get; set; }
            /// <summary>
            /// 应用更新说明
            /// </summary>
            public string ApplicationUpdateNote { get; set; }
            /// <summary>
            /// 需要更新版本
            /// </summary>
            public string Updateversion { get; set; }
            /// <summary>
            /// 可使用次数
            /// </summary>
            public string Numberofuses { get; set; }
            /// <summary>
            /// 软件开关
            /// </summary>
            public bool Switch { get; set; }
            /// <summary>
            /// 公共下载
            /// </summary>
            public string Download { get; set; }
            /// <summary>
            /// 现成版本
            /// </summary>
            public string DisabledVersion { get; set; }

            /// <summary>
            /// 空间数据遍历
            /// </summary>
            public string space_sort { get; set; }
            /// <summary>
            /// Here only the underscore and lowercase spellings exist, so a "Popup" key still lands
            /// in popup through the case-insensitive match, while a "spacedata" key matches nothing
            /// and is dropped.
            /// </summary>
            public string space_data { get; set; }
            public string popup { get; set; }
        }

        #endregion

        #region UpdateData

        /// <summary>
        /// Turns a JSON token into bool by comparing its text with "1": the string "1" and the
        /// integer 1 (whose reader value prints as "1") give true, while "0", "true", a JSON true
        /// (whose value prints as "True"), null and anything else give false. It never throws on an
        /// unexpected value and ignores existingValue.
        /// </summary>
        public class ZeroOneToBoolConverter : JsonConverter<bool>
        {
            public override bool ReadJson(JsonReader reader, Type objectType, bool existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                var value = reader.Value?.ToString();
                return value == "1"; // 仅处理"1"转为true，避免无关字符串解析异常
            }

            public override void WriteJson(JsonWriter writer, bool value, JsonSerializer serializer)
            {
                // Writes a string rather than a number or JSON boolean, so true round-trips as "1"
                // and reads back as true through ReadJson.
                writer.WriteValue(value ? "1" : "0");
            }
        }

        // 根对象类
        public class UpdateHistoryRoot
        {
            /// <summary>
            /// Null, not an empty list, when the key is absent from the JSON.
            /// </summary>
            public List<UpdateInfo> update_documents { get; set; }
        }

        // 单条更新记录类
        public class UpdateInfo
        {
            public string Version { get; set; }

            public string UpdateTitle { get; set; }

            public string UpdateDescription { get; set; }

            /// <summary>
            /// Being a non-nullable value type, a missing UpdateTime is left at DateTime.MinValue.
            /// </summary>
            public DateTime UpdateTime { get; set; }

            /// <summary>
            /// Kept as raw text; ZeroOneToBoolConverter is not applied, so callers compare the
            /// string themselves.
            /// </summary>
            public string is_active { get; set; }
        }


        #endregion


        #region 用户数据应用解析

        /// <summary>
        /// 应用参数类，用于SQL中获取应用数据
        /// </summary>
        public class AppDataModel
        {
            /// <summary>
            /// ID
            /// </summary>
            public int Id { get; set; }
            /// <summary>
            /// 应用名称（中文）
            /// </summary>
            public string ChineseName { get; set; }
            /// <summary>
            /// 应用名称（英文）
            /// </summary>
            public string LetterName { get; set; }
            /// <summary>
            /// 平台LoGo
            /// </summary>
            public string developerlogo { get; set; }
            /// <summary>
            /// 启动功能接口
            /// </summary>
            public string ApplicationPageInterface { get; set; }
            /// <summary>
            /// 应用版本
            /// </summary>
            public string ApplicationVersion { get; set; }
            /// <summary>
            /// 应用更新说明
            /// </summary>
            public string ApplicationUpdateNote { get; set; }
            /// <summary>
            /// 应用介绍
            /// </summary>
            public string ApplicationIntroduction { get; set; }
            /// <summary>
            /// 应用开关（true为启用，false为禁用）
            /// </summary>
            public bool ApplicationSwitch { get; set; }

            /// <summary>
            /// 备用应用
            /// </summary>
            public string AtandbyApplication { get; set; }
            /// <summary>
            /// 黑名单
            /// </summary>
            public string blacklist { get; set; }

            /// <summary>
            /// 免费用户
            /// </summary>
            public string freeuser { get; set; }

            /// <summary>
            /// 图片资源链接
            /// </summary>
            public string ImageURL { get; set; }
            /// <summary>
            /// 视频教程链接
            /// </summary>
            public string videoURL { get; set; }
            /// <summary>
            /// 软件资源链接
            /// </summary>
            public string resourceURL { get; set; }
            /// <summary>
            /// 公开数据地址
            /// </summary>
            public string OpenData { get; set; }
            /// <summary>
            /// 用户数据地址
            /// </summary>
            public string UserData { get; set; }
            /// <summary>
            /// 数据接口
            /// </summary>
            public string CommunityDataServer { get; set; }
            /// <summary>
            /// 空间域名
            /// </summary>
            public string Communityspaceurl { get; set; }
            /// <summary>
            /// 空间根目录
            /// </summary>
            public string CommunityRootDirectory { get; set; }
            /// <summary>
            /// 数据表前缀
            /// </summary>
            public string CommunityTable { get; set; }
            /// <summary>
            /// 数据令牌
            /// </summary>
            public string CommunityToken { get; set; }
            /// <summary>
            /// 数据密钥
            /// </summary>
            public string CommunitKey { get; set; }

        }

        /// <summary>
        /// API响应解析的数据结构
        /// </summary>
        public class ApiResponse
        {
            /// <summary>
            /// data is a nested object parsed into AppData; a data value that is not a JSON object
            /// makes deserialization fail.
            /// </summary>
            public bool success { get; set; }
            public string message { get; set; }
            public AppData data { get; set; }
        }

        public class DApiResponse
        {
            public bool success { get; set; }
            public string message { get; set; }
            /// <summary>
            /// Table-read shape: columns lists column names and data holds one dictionary per row
            /// keyed by column name, the same Dictionary&lt;string, object&gt; type 应用参数解析参数.从字典解析
            /// takes. isEmpty is a separate server flag, not derived from data.
            /// </summary>
            public List<string> columns { get; set; }
            public List<Dictionary<string, object>> data { get; set; }
            public bool isEmpty { get; set; }
        }

        public class AppData
        {
            public string ChineseName { get; set; }
            public string LetterName { get; set; }
            public string ApplicationPageInterface { get; set; }
            public string ApplicationVersion { get; set; }
            public string ApplicationIntroduction { get; set; }
            public string ApplicationUpdateNote { get; set; }
            /// <summary>
            /// Text here, unlike the bool in AppDataModel and the converter-backed 应用开关, so a "1"
            /// or "0" from the server arrives unchanged.
            /// </summary>
            public string ApplicationSwitch { get; set; }         
            public string AtandbyApplication { get; set; }
            public string blacklist { get; set; }
            public string freeuser { get; set; }
            public string CommunityTable { get; set; }
            public bool Share { get; set; }
        }


        /// <summary>
        /// 应用解析参数
        /// </summary>
        public class 应用参数解析参数
        {

            /// <summary>
            /// 应用英文名
            /// </summary>
            public string 英文名 { get; set; }
            /// <summary>
            /// 应用中文名
            /// </summary>
            public string 中文名 { get; set; }
            /// <summary>
            /// 平台Logo
            /// </summary>
            public string 平台Logo { get; set; }
            /// <summary>
            /// 应用版本
            /// </summary>
            public string 应用版本 { get; set; }
            /// <summary>
            /// 更新说明
            /// </summary>
            public string 更新说明 { get; set; }
            /// <summary>
            /// 软件说明
            /// </summary>
            public string 软件说明 { get; set; }
            /// <summary>
            /// 应用开关
            /// </summary>
            [JsonConverter(typeof(ZeroOneToBoolConverter))]
            public bool 应用开关 { get; set; }
            /// <summary>
            /// 应用ID
            /// </summary>
            public string 应用ID { get; set; }
            /// <summary>
            /// 备用
            /// </summary>
            public string 备用 { get; set; }
            /// <summary>
            /// 黑名单
            /// </summary>
            public string 黑名单 { get; set; }
            /// <summary>
            /// 免费用户
            /// </summary>
            public string 免费用户 { get; set; }
            /// <summary>
            /// 应用图片链接
            /// </summary>
            public string 图片链接 { get; set; }
            /// <summary>
            /// 应用视频链接
            /// </summary>
            public string 视频链接 { get; set; }
            /// <summary>
            /// 应用资源链接
            /// </summary>
            public string 资源链接 { get; set; }
            /// <summary>
            /// 公开数据
            /// </summary>
            public string 公开数据 { get; set; }
            /// <summary>
            /// 共享数据
            /// </summary>
            public string 用户数据 { get; set; }
            /// <summary>
            /// 数据API
            /// </summary>
            public string 数据API { get; set; }
            /// <summary>
            /// 接口API
            /// </summary>
            public string 接口API { get; set; }
            /// <summary>
            /// 根目录
            /// </summary>
            public string 根目录 { get; set; }
            /// <summary>
            /// 分类表
            /// </summary>
            public string 分类表 { get; set; }
            /// <summary>
            /// 社区Token
            /// </summary>
            public string 社区Token { get; set; }
            /// <summary>
            /// 社区Key
            /// </summary>
            public string 社区Key { get; set; }
            /// <summary>
            /// 分享
            /// </summary>
            public string 分享 { get; set; }




            // 将 Dictionary<string, object> 转为 应用参数解析参数 类的实例
            public static 应用参数解析参数 从字典解析(Dictionary<string, object> 数据字典)
            {
                // Builds an instance by key lookup; every missing or null entry becomes an empty
                // string (or false for 应用开关), so no string property ends up null. Three keys
                // differ from the property names: 英文名 reads "应用英文名", 中文名 reads "应用中文名" and 平台Logo
                // reads "平台LoGo". 转换为字典 writes "英文名", "中文名" and "平台Logo", so passing its output
                // back here leaves those three fields empty.
                return new 应用参数解析参数
                {
                    英文名 = 获取字符串值(数据字典, "应用英文名"),
                    中文名 = 获取字符串值(数据字典, "应用中文名"),
                    平台Logo = 获取字符串值(数据字典, "平台LoGo"),
                    应用版本 = 获取字符串值(数据字典, "应用版本"),
                    更新说明 = 获取字符串值(数据字典, "更新说明"),
                    软件说明 = 获取字符串值(数据字典, "软件说明"),
                    应用开关 = 获取布尔值(数据字典, "应用开关"),
                    应用ID = 获取字符串值(数据字典, "应用ID"),
                    备用 = 获取字符串值(数据字典, "备用"),
                    黑名单 = 获取字符串值(数据字典, "黑名单"),
                    免费用户 = 获取字符串值(数据字典, "免费用户"),
                    图片链接 = 获取字符串值(数据字典, "图片链接"),
                    视频链接 = 获取字符串值(数据字典, "视频链接"),
                    资源链接 = 获取字符串值(数据字典, "资源链接"),
                    公开数据 = 获取字符串值(数据字典, "公开数据"),
                    用户数据 = 获取字符串值(数据字典, "用户数据"),
                    数据API = 获取字符串值(数据字典, "数据API"),
                    接口API = 获取字符串值(数据字典, "接口API"),
                    根目录 = 获取字符串值(数据字典, "根目录"),
                    分类表 = 获取字符串值(数据字典, "分类表"),
                    社区Token = 获取字符串值(数据字典, "社区Token"),
                    社区Key = 获取字符串值(数据字典, "社区Key"),
                    分享 = 获取字符串值(数据字典, "分享")
                };
            }

            // 工具方法：安全转换字符串
            private static string 获取字符串值(Dictionary<string, object> 字典, string 键)
            {
                // A missing key and a null value both give string.Empty; anything else goes
                // through ToString, so 5 becomes "5" and a bool true becomes "True".
                return 字典.TryGetValue(键, out var 值)
                    ? 值?.ToString() ?? string.Empty
                    : string.Empty;
            }

            // 工具方法：安全转换布尔值
            private static bool 获取布尔值(Dictionary<string, object> 字典, string 键)
            {
                // Checks in order: a real bool, then the text "1", then bool.TryParse, which
                // accepts "true" and "false" in any letter case. Examples: "1" gives true, "TRUE"
                // gives true, "0" gives false, "yes" gives false, a missing key gives false. An
                // integer 1 stored as int or long prints as "1" and so also gives true.
                if (字典.TryGetValue(键, out var 值))
                {
                    if (值 is bool 布尔值) return 布尔值;
                    if (值?.ToString() == "1") return true;
                    if (bool.TryParse(值?.ToString(), out var 转换结果)) return 转换结果;
                }
                return false;
            }

            // 工具方法：安全转换整数
            private static int 获取INT值(Dictionary<string, object> 字典, string 键)
            {
                // The is-int test matches only a boxed int; other numeric types, such as the long
                // Json.NET produces for integers, fall through to parsing their text, so long 42
                // gives 42. Text outside the int range, non-numeric text and a missing key all
                // give 0.
                if (字典.TryGetValue(键, out var 值))
                {
                    if (值 is int 整数值) return 整数值;
                    if (int.TryParse(值?.ToString(), out var 转换结果)) return 转换结果;
                }
                return 0;
            }

            // 将实例转换为 Dictionary<string, object>
            public Dictionary<string, object> 转换为字典()
            {
                // 应用开关 is stored as a real bool, not the "1"/"0" text ZeroOneToBoolConverter
                // writes; 获取布尔值 accepts either form when reading back.
                return new Dictionary<string, object>
                {
                    ["英文名"] = this.英文名,
                    ["中文名"] = this.中文名,
                    ["平台Logo"] = this.平台Logo,
                    ["应用版本"] = this.应用版本,
                    ["更新说明"] = this.更新说明,
                    ["软件说明"] = this.软件说明,
                    ["应用开关"] = this.应用开关,
                    ["应用ID"] = this.应用ID,
                    ["备用"] = this.备用,
                    ["黑名单"] = this.黑名单,
                    ["免费用户"] = this.免费用户,
                    ["图片链接"] = this.图片链接,
                    ["视频链接"] = this.视频链接,
                    ["资源链接"] = this.资源链接,
                    ["公开数据"] = this.公开数据,
                    ["用户数据"] = this.用户数据,
                    ["数据API"] = this.数据API,
                    ["接口API"] = this.接口API,
                    ["根目录"] = this.根目录,
                    ["分类表"] = this.分类表,
                    ["社区Token"] = this.社区Token,
                    ["社区Key"] = this.社区Key,
                    ["分享"] = this.分享
                };
            }
        }


        #endregion

    }
}
