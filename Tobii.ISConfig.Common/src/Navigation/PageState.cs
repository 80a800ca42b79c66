namespace Tobii.ISConfig.Common.Navigation
{
    public enum PageState
    {
        /// <summary>
        /// The page has not been part of the page sequence yet.
        /// </summary>
        Unattended = 0,

        /// <summary>
        /// The page is the current page.
        /// </summary>
        Current,

        /// <summary>
        /// The page has been part of the page sequence and is not the current one.
        /// </summary>
        Visited
    }
}
