// Replacement of the maker's framework XFrame: XFrame.Data.JLogger, handing on to log4net (member set taken from the callers).
// Error messages are also kept in EMessages, which callers read to report a failure.
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using log4net.Config;
using XFrame.Util;

namespace XFrame.Data
{
    /// <summary>
    /// Each JLogger wraps a log4net logger. Creating one first reads Config/log4net.config relative
    /// to EnvironmentUtil.FolderPath4App, unless log4net's default repository is already
    /// configured. If the file is missing, nothing is configured, so the next JLogger tries again.
    /// </summary>
    public class JLogger
    {
        private const string DefaultConfig = "Config/log4net.config";
        private static JLogger _current;
        private readonly ILog _log;

        public JLogger(Type type)
        {
            EnsureConfigured();
            _log = LogManager.GetLogger(type);
        }

        public JLogger(string name)
        {
            EnsureConfigured();
            _log = LogManager.GetLogger(name);
        }

        /// <summary>
        /// 程序的日志（未调用 Configure 时读取程序目录下的 Config/log4net.config）
        /// </summary>
        public static JLogger Current
        {
            get { return _current ?? (_current = new JLogger(AppDomain.CurrentDomain.FriendlyName)); }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public List<string> EMessages { get; } = new List<string>();

        /// <summary>
        /// 读取 log4net 配置文件（相对路径相对于程序目录）
        /// </summary>
        public static void Configure(string path)
        {
            string file = Path.IsPathRooted(path) ? path : FileUtil.CombinePath(EnvironmentUtil.FolderPath4App, path);
            if (File.Exists(file))
            {
                XmlConfigurator.Configure(new FileInfo(file));
            }
        }

        private static void EnsureConfigured()
        {
            if (!LogManager.GetRepository().Configured) Configure(DefaultConfig);
        }

        public void Clear()
        {
            EMessages.Clear();
        }

        public void Error(string message)
        {
            EMessages.Add(message);
            _log.Error(message);
        }

        public void Error(string message, Exception ex)
        {
            EMessages.Add(message);
            _log.Error(message, ex);
        }

        public void Error(string action, string message, Exception ex)
        {
            Error(action + " " + message, ex);
        }

        public void Info(string message)
        {
            _log.Info(message);
        }

        public void Info(string title, string message)
        {
            _log.Info(title + " " + message);
        }

        public void Debug(string message)
        {
            _log.Debug(message);
        }
    }
}
