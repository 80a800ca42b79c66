/*
 * Event data carrying the page that was current before a change and the one current after it; both
 * are fixed at construction.
 */
namespace Tobii.ISConfig.Common.Navigation
{
    #region using...

    using System;

    #endregion using...

    public class CurrentChangedEventArgs : EventArgs
    {
        public CurrentChangedEventArgs(PageViewModel oldCurrent, PageViewModel newCurrent)
        {
            OldCurrent = oldCurrent;
            NewCurrent = newCurrent;
        }

        public PageViewModel OldCurrent { get; private set; }

        public PageViewModel NewCurrent { get; private set; }
    }
}
