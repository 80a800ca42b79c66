namespace Tobii.ISConfig.Common.Navigation.Commands
{
    public class MovePreviousCommand : NavigateCommand
    {
        public MovePreviousCommand(PageNavigator pageNavigator)
            : base(pageNavigator)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return PageNavigator.CanMovePrevious();
        }

        public override void Execute(object parameter)
        {
            PageNavigator.MovePrevious();
        }
    }
}
