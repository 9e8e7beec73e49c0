using System;
using System.IO;

namespace ToolsHelper.RegisterInfo
{
    /// <summary>
    /// The program's name, its registration state and where its config file lives.
    /// </summary>
    public class SoftwareInfo
    {
        private static SoftwareInfo _instence;

        public static SoftwareInfo getInstence()
        {
            if (_instence == null)
                _instence = new SoftwareInfo();
            return _instence;
        }

        private ProgramBaseInfo _programBaseInfo = new ProgramBaseInfo();

        public ProgramBaseInfo ProgramBaseInfo
        {
            get { return _programBaseInfo; }
        }

        /// <summary>
        /// The config file, in the user's application-data folder; the log is written beside it.
        /// </summary>
        public static string CalrivioConfigPath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            getInstence().ProgramBaseInfo.AppName, "Config.xml");

        /// <summary>
        /// Nothing in this program registers it, so the trial stays in force.
        /// </summary>
        public static bool IsRegister
        {
            get { return false; }
        }

        /// <summary>
        /// This is the trial build, not the free one.
        /// </summary>
        public static bool IsFreeProgram()
        {
            return false;
        }
    }
}
