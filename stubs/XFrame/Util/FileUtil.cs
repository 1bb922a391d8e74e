// Replacement of the maker's framework XFrame: XFrame.Util.FileUtil and EnvironmentUtil (member set taken from the callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace XFrame.Util
{
    public class FileUtil
    {
        public static string CombinePath(string folder, string name)
        {
            return Path.Combine(_c.IfNull(folder), _c.IfNull(name).TrimStart('/', '\\'));
        }

        public static bool ExistsFolder(string folder)
        {
            return Directory.Exists(folder);
        }

        public static void CreateFolder(string folder)
        {
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// 查找文件，目录不存在时为 null
        /// </summary>
        public static List<FileInfo> FindFiles(string folder, string pattern, bool includeSubFolders)
        {
            if (!Directory.Exists(folder)) return null;
            return new DirectoryInfo(folder).GetFiles(pattern, includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).ToList();
        }

        /// <summary>
        /// 扩展名（不含点）
        /// </summary>
        public static string GetExtName(string fileName)
        {
            return Path.GetExtension(_c.IfNull(fileName)).TrimStart('.');
        }
    }

    public class EnvironmentUtil
    {
        /// <summary>
        /// 程序所在目录（不带末尾的分隔符）
        /// </summary>
        public static string FolderPath4App
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }
    }
}
