/*
 * Holds the choices shown by the image selection control and keeps SelectedChoice and the items'
 * IsSelected flags in step in both directions. Setting SelectedChoice marks the matching item, and
 * checking a radio button calls NotifySelectionChanged, which reads the selection back.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    public class ImageBasedSingleSelectionViewModel : IReceiveImageBasedSingleSelectionControlNotifications, INotifyPropertyChanged
    {
        string _groupName;
        ObservableCollection<ImageBasedSelectionItem> _items = new ObservableCollection<ImageBasedSelectionItem>();
        object _selectedChoice;

        public ImageBasedSingleSelectionViewModel(string groupName)
        {
            _groupName = groupName;
        }

        public ObservableCollection<ImageBasedSelectionItem> Choices
        {
            get { return _items; }
        }

        public object SelectedChoice
        {
            get
            {
                return _selectedChoice;
            }
            set
            {
                _selectedChoice = value;
                foreach (var n in _items)
                {
                    // Items are matched with Equals, so every item's Choice must be non-null; a
                    // value that no item matches leaves every item unselected.
                    n.IsSelected = n.Choice.Equals(_selectedChoice);
                }
                OnPropertyChanged("SelectedChoice");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string GroupName
        {
            get { return _groupName; }
        }

        public void NotifySelectionChanged()
        {
            var selectedValue = _items.Where(x => x.IsSelected).FirstOrDefault();

            // If nothing is selected, the previous choice is kept, and a notification is raised
            // only when the choice object differs from the stored one.
            if (selectedValue != null && selectedValue.Choice != _selectedChoice)
            {
                _selectedChoice = selectedValue.Choice;
                this.OnPropertyChanged("SelectedChoice");
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
