namespace TransferUI.Model
{
    /// <summary>
    /// When the register window is opened (ProgramValidTools.OpenRegisterWindow).
    /// </summary>
    public enum TimingEnum
    {
    }
}
