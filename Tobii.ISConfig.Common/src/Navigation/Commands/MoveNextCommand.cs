/*
 * Advances the shared PageNavigator; it is enabled only while a page lies ahead and the current
 * page's IsValid, tracked by the base class, is true.
 */
namespace Tobii.ISConfig.Common.Navigation.Commands
{
    public class MoveNextCommand : NavigateCommand
    {
        public MoveNextCommand(PageNavigator pageNavigator)
            : base(pageNavigator)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return PageNavigator.CanMoveNext() && IsCurrentValid;
        }

        public override void Execute(object parameter)
        {
            PageNavigator.MoveNext();
        }
    }
}
