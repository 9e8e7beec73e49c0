namespace BackupLibrary
{
    /// <summary>
    /// The backup databases that a clone can copy (CloneBaseModel.SelectedBackupDBs).
    /// </summary>
    public enum BackupDataBaseEnum
    {
    }
}
