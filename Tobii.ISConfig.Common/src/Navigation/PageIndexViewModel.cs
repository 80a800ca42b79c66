/*
 * Wraps a PageViewModel with its position number and tracks its navigation state for binding.
 * Setting PageState keeps IsCurrent in step and raises change notifications, so views can bind to
 * either one.
 */
namespace Tobii.ISConfig.Common.Navigation
{
    using System.Linq.Expressions;
    using ViewModel;

    /// <summary>
    /// A page with an associated index
    /// </summary>
    public class PageIndexViewModel : ViewModelBase, IIndexedPage
    {
        private bool _isCurrent;
        private PageState _pageState;

        public PageIndexViewModel(int index, PageViewModel pageViewModel)
        {
            Index = index;
            PageViewModel = pageViewModel;
        }

        public int Index { get; private set; }

        public PageViewModel PageViewModel { get; private set; }

        public IPage Page => PageViewModel;

        public PageState PageState
        {
            get { return _pageState; }
            set
            {
                // Assigning the same state returns early, so IsCurrent is not touched and no
                // notification is raised.
                if (value == _pageState) return;
                _pageState = value;
                // IsCurrent is derived here: true only for PageState.Current, and its own setter
                // notifies only if it flips. IsCurrent can still be set directly without changing
                // PageState.
                IsCurrent = _pageState == PageState.Current;
                NotifyPropertyChanged(() => PageState);
            }
        }

        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                if (value == _isCurrent) return;
                _isCurrent = value;
                NotifyPropertyChanged(() => IsCurrent);
            }
        }

        public void SetPageState(PageState pageState)
        {
            PageState = pageState;
        }
    }
}
