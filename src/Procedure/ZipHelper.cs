/*
 * Packs a folder into a zip archive by running an external 7z.exe. ZipDirectory copies the source
 * tree into a staging folder under the packing cache path, using CopyDirectory. It then runs 7-Zip
 * from the staging folder's parent so the archive holds the copied folder as its single top entry.
 * After waiting for 7-Zip to exit on a pool thread, it deletes the staging tree and opens the
 * output folder in Explorer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using UnrealHub.Interface;
using UnrealHub.Procedure;

namespace UnrealHub.Procedure
{
    class ZipHelper
    {
        /// <summary>
        /// Checks only files directly inside 路径, not subfolders. The extension is compared with its
        /// dot and ignoring case, so "App.EXE" matches ".exe". Directory.GetFiles throws if the
        /// folder does not exist.
        /// </summary>
        public bool 文件夹内是否包含指定的文件类型(string 路径, string 类型)
        {
            string[] files = Directory.GetFiles(路径);
            return files.Any(file => Path.GetExtension(file).Equals(类型, StringComparison.OrdinalIgnoreCase));
        }

        public async Task ZipDirectory(string 压缩路径, string 保存压缩文件的路径, string strPassword, ProgressBar progressBar, Label 提示)
        {
            GARROLIAInterface garroLiaInterface = new GARROLIAInterface();
            Readandparse readandparse = new Readandparse();

            string 临时目录;
            string 压缩目录;
            // Folders that directly contain an .exe or .html file keep their own name. For
            // example, D:\Apps\Demo with cache C:\cache stages to C:\cache\Demo\Demo and writes
            // <save path>\Demo.zip.
            if (文件夹内是否包含指定的文件类型(压缩路径, ".exe") || 文件夹内是否包含指定的文件类型(压缩路径, ".html"))
            {          
                string 选择的文件夹名字 = new DirectoryInfo(压缩路径).Name;
                临时目录 = garroLiaInterface.打包缓存路径 + "\\" + 选择的文件夹名字 + "\\" + 选择的文件夹名字;//文件存储的临时目录，压缩的路径
                压缩目录 = garroLiaInterface.打包缓存路径 + "\\" + 选择的文件夹名字;
                string 保存文件名 = "\\" + 选择的文件夹名字 + ".zip";
                保存压缩文件的路径 = 保存压缩文件的路径 + 保存文件名;
            }
            else
            {
                // Other folders get a "GARROLIA_" name plus the result of 字符串随机(6). The same name
                // is used for the staging folders and the zip.
                string 随机文件名 = "GARROLIA_" + readandparse.字符串随机(6);
                临时目录 = garroLiaInterface.打包缓存路径 + "\\" + 随机文件名 + "\\" + 随机文件名;//文件存储的临时目录，压缩的路径
                压缩目录 = garroLiaInterface.打包缓存路径 + "\\" + 随机文件名;
                string 保存文件名 = "\\" + 随机文件名 + ".zip";
                保存压缩文件的路径 = 保存压缩文件的路径 + 保存文件名;

            }

            string libPath = garroLiaInterface.程序根路径 + "7Zip\\7z.exe";  // 7-Zip压缩可执行路径
            // Creating 临时目录 also creates its parent 压缩目录, which later becomes the 7-Zip working
            // directory.
            Directory.CreateDirectory(临时目录);

            CopyDirectory(压缩路径, 临时目录); // 复制源文件夹到临时目录

            // 调用7-Zip进行压缩
            using Process process = new Process();
            process.StartInfo.FileName = libPath;
            process.StartInfo.WorkingDirectory = 压缩目录; // 将工作目录设置为上级目录
            process.StartInfo.ArgumentList.Add("a");
            process.StartInfo.ArgumentList.Add("-tzip");
            process.StartInfo.ArgumentList.Add(保存压缩文件的路径); // 最终压缩文件保存路径
            // Because the working directory holds only the staged copy, "*" puts exactly that one
            // folder at the archive root.
            process.StartInfo.ArgumentList.Add("*"); // *表示压缩上级目录中的所有文件和文件夹
            if (!string.IsNullOrEmpty(strPassword))
            {
                process.StartInfo.ArgumentList.Add("-p" + strPassword);
            }
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; // 隐藏窗口
            process.Start();

            // 等待进程执行完成
            await Task.Run(() =>
            {
                // WaitForExit blocks a thread-pool thread instead of the caller's thread, and the
                // await resumes only after 7-Zip has finished.
                process.WaitForExit();
            });

            // This runs after 7-Zip exits, because deleting earlier would remove files still being
            // read. It deletes the whole 压缩目录 tree, including anything already there under that
            // name.
            Directory.Delete(压缩目录, true);

            string 文件名字带后缀 = Path.GetFileName(保存压缩文件的路径);
            // Removes the file-name text to leave the folder path with its trailing separator. For
            // example, C:\out\Demo.zip becomes C:\out\, which Explorer then opens.
            string 文件路径 = 保存压缩文件的路径.Replace(文件名字带后缀, string.Empty);
            // 使用Windows资源管理器打开文件路径
            Process.Start("explorer.exe", 文件路径)?.Dispose();
        }

        /// <summary>
        /// Copies files and then recurses into each subfolder, to a depth equal to the source
        /// tree's depth. A missing source returns silently, and existing target files are
        /// overwritten.
        /// </summary>
        private void CopyDirectory(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDirectory);

            if (!sourceDirInfo.Exists)
                return;

            if (!Directory.Exists(targetDirectory))
                Directory.CreateDirectory(targetDirectory);

            FileInfo[] fileInfos = sourceDirInfo.GetFiles();
            foreach (FileInfo fileInfo in fileInfos)
                fileInfo.CopyTo(Path.Combine(targetDirectory, fileInfo.Name), true);

            DirectoryInfo[] dirInfos = sourceDirInfo.GetDirectories();
            foreach (DirectoryInfo dirInfo in dirInfos)
                CopyDirectory(dirInfo.FullName, Path.Combine(targetDirectory, dirInfo.Name));
        }
    }
}
