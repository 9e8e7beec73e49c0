using System;
using System.IO;
using ToolsHelper.RegisterInfo;

namespace ToolsHelper.SysLog
{
    /// <summary>
    /// Appends timed lines to Log.txt beside the config file.
    /// </summary>
    public class LogMessager
    {
        public enum LogMessageType
        {
            Info,
            Error
        }

        private static readonly object _lock = new object();

        public static void WriteInfo(string message)
        {
            Write(message, LogMessageType.Info);
        }

        public static void Write(string message, LogMessageType type)
        {
            try
            {
                string folder = Path.GetDirectoryName(SoftwareInfo.CalrivioConfigPath);
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, type, message, Environment.NewLine);
                lock (_lock)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "Log.txt"), line);
                }
            }
            catch
            {
                // A log that can't be written must not stop the caller.
            }
        }
    }
}
