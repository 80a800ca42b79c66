/*
 * Code-behind with no logic of its own; the constructor only loads the control's markup through
 * InitializeComponent.
 */
namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    #region using...

    using System.Windows.Controls;

    #endregion using...

    /// <summary>
    /// Interaction logic for WindowsAppearanceSettings.xaml
    /// </summary>
    public partial class WindowsAppearanceSettings : UserControl
    {
        public WindowsAppearanceSettings()
        {
            InitializeComponent();
        }
    }
}
