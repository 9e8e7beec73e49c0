/*
 * Presents one installed application as a bindable list item. Most properties read and write
 * straight through to the wrapped ApplicationEntry and then raise change notification under their
 * own name. The sizes, minimum OS version and icons are held in the view model itself.
 */
using System.Collections.Generic;
using CalrivioPodLib.Applications;
using System;
using System.Windows.Media.Imaging;

namespace TransferUI.ViewModel.ControlViewModel
{
    public class ApplicationItemViewModel : ListItemViewModelBase
    {
        public ApplicationEntry ApplicationEntity { get { return _applicationEntry; } set { _applicationEntry = value; } }
        /// <summary>
        /// The entry is stored as given. The pass-through properties dereference it, so a null
        /// entry makes them throw.
        /// </summary>
        public ApplicationItemViewModel(ApplicationEntry applicationEntry)
        {
            _applicationEntry = applicationEntry;
        }
        private ApplicationEntry _applicationEntry;
        public string AppName { get { return _applicationEntry.AppName; } set { _applicationEntry.AppName = value; OnPropertyChanged("AppName"); } }
        public string AppStoreID { get { return _applicationEntry.AppStoreID; } set { _applicationEntry.AppStoreID = value; OnPropertyChanged("AppStoreID"); } }
        private string _appSize = "";
        public string AppSize { get { return _appSize; } set { _appSize = value; OnPropertyChanged("AppSize"); } }
        private string _documentSize = "";
        public string DocumentSize { get { return _documentSize; } set { _documentSize = value; OnPropertyChanged("DocumentSize"); } }

        private string _minimumOSVersion;
        public string MinimumOSVersion { get { return _minimumOSVersion; } set { _minimumOSVersion = value; OnPropertyChanged("MinimumOSVersion"); } }

        private byte[] _iconByte;
        /// <summary>
        /// Setting IconByte raises no change notification, so bound views do not see it change.
        /// </summary>
        public byte[] IconByte { get { return _iconByte; } set { _iconByte = value; } }


        private BitmapSource _appIcon = null;
        /// <summary>
        /// Assigning the same bitmap instance again returns without raising a notification.
        /// </summary>
        public BitmapSource AppIcon { get { return _appIcon; } set { if (value == _appIcon) return; _appIcon = value; OnPropertyChanged("AppIcon"); } }



        public string AppKey { get { return _applicationEntry.AppKey; } set { _applicationEntry.AppKey = value; OnPropertyChanged("AppKey"); } }
        /// <summary>
        /// AppGroupKey is a plain auto-property and raises no change notification.
        /// </summary>
        public List<object> AppGroupKey { get; set; }

        public string Version { get { return _applicationEntry.Version; } set { _applicationEntry.Version = value; OnPropertyChanged("Version"); } }
        public string PurchaseDate { get { return _applicationEntry.PurchaseDate; } set { _applicationEntry.PurchaseDate = value; OnPropertyChanged("PurchaseDate"); } }
        public string Copyright { get { return _applicationEntry.Copyright; } set { _applicationEntry.Copyright = value; OnPropertyChanged("Copyright"); } }
    }
}
