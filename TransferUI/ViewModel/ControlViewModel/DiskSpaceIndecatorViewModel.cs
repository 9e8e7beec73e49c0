/*
 * Holds the display state of one disk usage indicator for data binding: a category name, item
 * count, physical size, bar width and color, plus visibility and two name strings. Most setters
 * store the value and then raise OnPropertyChanged from ViewModelBase with the property's name, so
 * bound views refresh after each assignment.
 */
using System.Windows;

namespace TransferUI.ViewModel.ControlViewModel
{
    public class DiskSpaceIndecatorViewModel: ViewModelBase
    {
        #region Field
        private int _itemCount;
        private long _physicalSize;
        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value, until RectVisible is set.
        /// </summary>
        private Visibility _rectVisible;
        private string _usageCategoryName;
        private double _indecatorWidth;
        private string _indecatorColor;
        private string _verifyName = "";
        private string _resourceName = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the category name and color null and the width zero; only VerifyName and
        /// ResourceName start as empty strings.
        /// </summary>
        public DiskSpaceIndecatorViewModel()
        {

        }
        /// <summary>
        /// Writes the fields directly, so no change notifications are raised here. The integer
        /// width widens to double with no change in value, for example 120 becomes 120.0.
        /// </summary>
        public DiskSpaceIndecatorViewModel(string categoryName, int width,string indecatorColor)
        {
            _usageCategoryName = categoryName;
            _indecatorWidth = width;
            _indecatorColor = indecatorColor;
        }
        #endregion
        
        #region Property
        public string VerifyName
        {
            get { return _verifyName; }
            set
            {
                _verifyName = value;
                // The string must match the property name exactly, or bindings on VerifyName will
                // not update.
                this.OnPropertyChanged("VerifyName");
            }
        }
        public int ItemCount
        {
            get { return _itemCount; }
            set
            {
                _itemCount = value;
                this.OnPropertyChanged("ItemCount");
            }
        }
        public long PhysicalSize
        {
            get { return _physicalSize; }
            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                _physicalSize = value;
                this.OnPropertyChanged("PhysicalSize");
            }
        }
        public Visibility RectVisible
        {
            get { return _rectVisible; }
            set
            {
                _rectVisible = value;
                this.OnPropertyChanged("RectVisible");
            }
        }
        public string UsageCategoryName
        {
            get { return _usageCategoryName; }
            set
            {
                _usageCategoryName = value;
                this.OnPropertyChanged("UsageCategoryName");
            }
        }
        public string ResourceName
        {
            get { return _resourceName; }
            // Unlike the other setters, this raises no notification, so views bound to
            // ResourceName will not pick up later changes.
            set
            {
                _resourceName = value;
            }
        }
        public double IndecatorWidth
        {
            get { return _indecatorWidth; }
            set
            {
                _indecatorWidth = value;
                this.OnPropertyChanged("IndecatorWidth");
            }
        }
        public string IndecatorColor
        {
            get { return _indecatorColor; }
            set
            {
                _indecatorColor = value;
                this.OnPropertyChanged("IndecatorColor");
            }
        }
        #endregion
    }
}
