/*
 * Picks the UI language and translates text keys into either Chinese or English strings. T looks
 * up a key in one of two in-memory tables and uses the English one only when 读取语言 returns exactly
 * "en-US". 读取语言 works out the language code once, from the file at GARROLIAInterface.语言配置文件 or, if
 * that file is absent, from the thread's UI culture. It passes the code to
 * Readandparse.SwitchLanguage and caches it in 语言 for every later call. Keys found in neither
 * table come back unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnrealHub.Procedure;

namespace UnrealHub.Interface
{
    public class Language
    {
        /// <summary>
        /// Cached language code, where null means it has not been resolved yet. The first read of
        /// 读取语言 fills it, and later reads return it as is, so edits to the config file take no
        /// effect for the rest of the process.
        /// </summary>
        private static string 语言 = null;

        public static string 读取语言
        {
            get
            {
                if (语言 != null)
                {
                    return 语言;
                }
                // The file content becomes the code verbatim. T compares it with "en-US" exactly,
                // so any other text selects the Chinese table.
                if (Readandparse.文件是否存在(GARROLIAInterface.语言配置文件))
                {
                    语言 = Readandparse.直接读取文件内容(GARROLIAInterface.语言配置文件);
                    Readandparse.SwitchLanguage(语言);
                    return 语言;
                }
                else
                {
                    // Only the exact culture name "en-US" gives English. For example, "en-GB" or
                    // "fr-FR" both resolve to "zh-CN". The result is not written back to the
                    // config file here.
                    System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
                    string cultureName = currentCulture.Name;
                    语言 = "zh-CN";
                    if (cultureName == "en-US")
                    {
                        语言 = "en-US";
                    }
                    Readandparse.SwitchLanguage(语言);
                    return 语言;
                }
            }
        }

        /// <summary>
        /// Chinese table. It holds the same key set as _enDict, so switching language never turns a
        /// translated key into a raw key. Lookups are case-sensitive, so "open" and "Open" are
        /// different keys.
        /// </summary>
        private static Dictionary<string, string> _zhDict = new Dictionary<string, string>
        {
            {"Maintenance", "应用维护中..." },
            {"NoData", "暂无数据" },
            {"Reassembly", "需要重装" },
            {"Update", "更新 {0}" },
            {"Launch",  "启动"},
            {"open",  "打开"},
            {"download", "下载" },
            {"CheckFailed", "检查失败"},
            {"NoNetwork", "无网络"},
            {"SELECTFILE", "选择文件"},
            {"OpenFailed", "启动失败"},
            {"InOperation", "运行中"},
            {"STARTING", "正在启动..."},
            {"Preparing", "正在准备"},
            {"updating", "正在更新..."},
            {"Downloading", "正在下载..."},
            {"installing", "安装中..."},
            {"DownloadProgress", "下载进度:"},
            {"PreparingForInstallation", "准备安装..."},
            {"PrepareToDownloadTheProgram", "准备下载主要程序..."},
            {"CleanUpFiles", "清理文件..."},
            {"installationIsComplete", "安装完成!"},
            {"LoggedInDevices", "已登录的设备:"},
            {"initialization", "初始化..."},
            {"UploadApplication", "请上传应用"},
            {"FileUploadCompleted", "文件上传完成"},
            {"PleaseUploadTheCover", "请上传封面"},
            {"UploadCompleted", "上传完成"},
            {"deploying", "正在部署"},
            {"complete", "完成"},
            {"reselect", "重新选择"},
            {"UploadingFiles", "正在上传文件"},
            {"UploadingWebApplication", "正在上传Web应用"},
            {"UploadingPCApplication", "正在上传PC应用"},
            {"Uploading3DModel", "正在上传3D模型"},
            {"UploadingData", "正在上传数据"},
            {"UploadFaileDretry", "上传失败！重试"},
            {"UploadCancelledRetry", "上传取消！重试"}

        };

        /// <summary>
        /// English table, mirroring the keys of _zhDict. Values pass through string.Format, so
        /// placeholders like {0} in "Update" are filled from T's args, and any literal brace would
        /// need doubling.
        /// </summary>
        private static Dictionary<string, string> _enDict = new Dictionary<string, string>
        {
            {"Maintenance", "Maintenance..." },
            {"NoData", "No Data" },
            {"Reassembly", "Reassembly" },
            {"Update", "Update {0}"},
            {"Launch",  "Launch"},
            {"open",  "Open"},
            {"download", "Download" },
            {"CheckFailed", "Check failed"},
            {"NoNetwork", "No Network"},
            {"SELECTFILE", "SELECTFILE"},
            {"OpenFailed", "Open Failed"},
            {"InOperation", "In operation"},
            {"STARTING", "Start..."},
            {"Preparing", "Prepare"},
            {"updating", "Update..." },
            {"Downloading", "Downloading..."},
            {"installing", "installing..."},
            {"DownloadProgress", "progress:"},
            {"PreparingForInstallation", "install..."},
            {"PrepareToDownloadTheProgram", "Download the main program..."},
            {"CleanUpFiles", "clean..."},
            {"UploadApplication", "Upload Application"},
            {"installationIsComplete", "complete!"},
            {"LoggedInDevices", "Logged in devices:"},
            {"initialization", "initialization..."},
            {"FileUploadCompleted", "File upload completed"},
            {"PleaseUploadTheCover", "Please upload the cover"},
            {"UploadCompleted", "Upload completed"},
            {"deploying", "deploying"},
            {"complete", "complete"},
            {"reselect", "reselect"},
            {"UploadingFiles", "Uploading files"},
            {"UploadingWebApplication", "Uploading web application"},
            {"UploadingPCApplication", "Uploading PC application"},
            {"Uploading3DModel", "Uploading 3D model"},
            {"UploadingData", "Uploading data"},
            {"UploadFaileDretry", "Upload failed! retry"},
            {"UploadCancelledRetry", "Upload cancelled! retry"}
        };

        /// <summary>
        /// Reading 读取语言 here resolves the language on the first call. For example, T("Update",
        /// "1.2") gives "Update 1.2" in English or "更新 1.2" in Chinese. A missing key returns the
        /// key itself, and the args are ignored. T("Update") with no args makes string.Format throw
        /// a FormatException because {0} has no value.
        /// </summary>
        public static string T(string key, params object[] args)
        {
            var dict = 读取语言 == "en-US" ? _enDict : _zhDict;
            if (dict.TryGetValue(key, out var value))
            {
                return string.Format(value, args);
            }
            return key;
        }
    }
}
