namespace TransferUI.ViewModel
{
    /// <summary>
    /// The base of the view models of list items.
    /// </summary>
    public class ListItemViewModelBase : ViewModelBase
    {
    }
}
