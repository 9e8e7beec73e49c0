using System.Collections.Generic;

namespace BackupLibrary{
    /// <summary>
    /// Plain data holder with no logic or validation; each list and string property stays null, and
    /// the flag false, until a caller sets it.
    /// </summary>
    public class CloneBaseModel{
        public string SourceBackupPath { get; set; }

        public string TargetBackupPath { get; set; }

        public string SourceIOSVersion { get; set; }

        public string TargetIOSVersion { get; set; }

        public List<BackupDataBaseEnum> SelectedBackupDBs { get; set; }

        public bool IsBothIphone { get; set; }

        public List<string> AppKeys { get; set; }
    }
}
