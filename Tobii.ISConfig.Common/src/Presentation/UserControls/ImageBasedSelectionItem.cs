/*
 * Describes one choice in the image selector: its value, the templates for its normal and selected
 * look, and a selection flag that the radio button binds two-way.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    public class ImageBasedSelectionItem : DependencyObject, INotifyPropertyChanged
    {
        // CurrentTemplate is a computed plain property, so this callback raises its change
        // notification whenever IsSelected changes, which lets the bound Template swap looks.
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ImageBasedSelectionItem),
            new PropertyMetadata((o, e) => ((ImageBasedSelectionItem)o).OnPropertyChanged("CurrentTemplate")));

        public ImageBasedSelectionItem()
        {
        }

        public object Choice
        {
            get;
            set;
        }

        public ControlTemplate NormalTemplate
        {
            get;
            set;
        }

        public ControlTemplate SelectedTemplate
        {
            get;
            set;
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }


        public ControlTemplate CurrentTemplate
        {
            get
            {
                // For example, once IsSelected turns true, SelectedTemplate is returned;
                // IsSelected starts false, so a new item shows NormalTemplate.
                return IsSelected ? SelectedTemplate : NormalTemplate;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            var eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
