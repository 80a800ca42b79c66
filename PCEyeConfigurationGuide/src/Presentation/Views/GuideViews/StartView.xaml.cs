/*
 * Code-behind for the guide's start view that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views.GuideViews
{
    public partial class StartView : UserControl
    {
        public StartView()
        {
            this.InitializeComponent();
        }
    }
}
