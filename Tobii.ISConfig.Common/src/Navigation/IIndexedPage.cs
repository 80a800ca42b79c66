/*
 * Describes a page at a numbered position, whose visiting state can be set from outside.
 */
namespace Tobii.ISConfig.Common.Navigation
{
    public interface IIndexedPage
    {
        int Index { get; }
        IPage Page { get; }

        PageState PageState { get; }

        bool IsCurrent { get; }

        void SetPageState(PageState pageState);
    }
}
