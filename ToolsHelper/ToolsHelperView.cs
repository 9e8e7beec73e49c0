using ToolsHelper.RegisterInfo;

namespace ToolsHelper
{
    public static class ToolsHelperView
    {
        /// <summary>
        /// The program's config file: SoftwareInfo.CalrivioConfigPath.
        /// </summary>
        public static string GetSoftwareConfigFile()
        {
            return SoftwareInfo.CalrivioConfigPath;
        }
    }
}
