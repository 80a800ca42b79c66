/*
 * Code-behind for the finalize page view, which only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.InstallationGuide.Presentation.Views.GuideViews
{
    public partial class FinalizeView : UserControl
    {
        public FinalizeView()
        {
            InitializeComponent();
        }
    }
}
