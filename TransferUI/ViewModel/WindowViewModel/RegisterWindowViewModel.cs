/*
 * Picks the single message the register window shows, based on the trial state passed in.
 */
using TransferUI.Model;
using TransferUI.Utilities;

namespace TransferUI.ViewModel.WindowViewModel
{
    /// <summary>
    /// Tells the trial state in the register window.
    /// </summary>
    public class RegisterWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// The checks run in order, so expiry wins over everything else: an expired trial shows the
        /// expired text even for a clone or merge. A clone or merge comes next and asks the user to
        /// register. Otherwise a time trial fills its format with ProgramValidTools.FreeDays (4
        /// gives 4 days) and an item trial fills its format with FreeItems.
        /// </summary>
        public RegisterWindowViewModel(bool isTimeLimit, bool isExpired, TimingEnum timingEnum, bool isClone, bool isMerge)
        {
            ProgramValidTools programValidTools = ProgramValidTools.getInstance();
            if (isExpired)
                Message = LanguageResManager.GetResourceValue("RegisterWindow_Expired");
            else if (isClone || isMerge)
                Message = LanguageResManager.GetResourceValue("RegisterWindow_NeedRegister");
            else if (isTimeLimit)
                Message = string.Format(LanguageResManager.GetResourceValue("RegisterWindow_FreeDays"), programValidTools.FreeDays);
            else
                Message = string.Format(LanguageResManager.GetResourceValue("RegisterWindow_FreeItems"), programValidTools.FreeItems);
        }

        /// <summary>
        /// This is set only by the constructor.
        /// </summary>
        public string Message { get; private set; }
    }
}
