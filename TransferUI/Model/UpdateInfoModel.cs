using System;

namespace TransferUI.Model
{
    /// <summary>
    /// The update data that the maker's web service gives for this program: its trial limits
    /// and its newest version.
    /// </summary>
    public class UpdateInfoModel
    {
        public bool IsTimeLimit { get; set; }

        public int LimitDays { get; set; }

        public int LimitItems { get; set; }

        public Version Version { get; set; }

        public string DownloadUrl { get; set; }
    }
}
