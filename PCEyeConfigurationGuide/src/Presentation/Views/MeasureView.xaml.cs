/*
 * Wires two numeric text boxes so focusing either one selects all its text. A typed comma becomes
 * a period at the caret, so decimals are always entered with one separator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    /// <summary>
    /// Interaction logic for MeasureView.xaml
    /// </summary>
    public partial class MeasureView : UserControl
    {
        public MeasureView()
        {
            this.InitializeComponent();

            MeasureEdit.GotFocus += TextBoxGotFocus;
            FractionsEdit.GotFocus += TextBoxGotFocus;

            MeasureEdit.PreviewTextInput += PreValidateTextInput;
            FractionsEdit.PreviewTextInput += PreValidateTextInput;
        }

        /// <summary>
        /// Selecting everything on focus lets the next keystroke replace the old value instead of
        /// appending to it.
        /// </summary>
        private static void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;

            if (box != null)
            {
                box.SelectAll();
            }
        }

        private void PreValidateTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox inputBox = sender as TextBox;

            if (inputBox != null && e.Text.Contains(","))
            {
                // Handling the event blocks the comma itself; the period is then written into Text
                // by hand.
                e.Handled = true;

                int currentCaretIndex = inputBox.SelectionStart;

                // The selected text, if any, is removed first and the period goes where it began;
                // "12" with the caret at 2 becomes "12.".
                inputBox.Text = inputBox.Text.Remove(currentCaretIndex, inputBox.SelectionLength).Insert(currentCaretIndex, ".");

                // Assigning Text moves the caret, so it is put back just past the inserted period.
                inputBox.SelectionStart = currentCaretIndex + 1;

                inputBox.SelectionLength = 0;
            }
        }
    }
}
