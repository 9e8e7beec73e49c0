namespace ToolsHelper.RegisterInfo
{
    /// <summary>
    /// What the program is called.
    /// </summary>
    public class ProgramBaseInfo
    {
        private string _appName = "TransferUI";

        public string AppName
        {
            get { return _appName; }
        }
    }
}
