/*
 * Code-behind with no logic of its own; the constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    /// <summary>
    /// Interaction logic for MonitorSelectionView.xaml
    /// </summary>
    public partial class MonitorSelectionView : UserControl
    {
        public MonitorSelectionView()
        {
            this.InitializeComponent();
        }
    }
}
