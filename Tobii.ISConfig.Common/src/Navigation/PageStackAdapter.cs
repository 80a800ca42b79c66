/*
 * Wraps a Stack of indexed pages and stamps each page's PageState as it moves: this stack's state
 * on entry and Current when popped. PageNavigator keeps one with Visited for history and one with
 * Unattended for pages ahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Tobii.ISConfig.Common.Navigation
{
    public class PageStackAdapter<TIndexedPage> where TIndexedPage : IIndexedPage
    {
        private readonly PageState _pageState;

        [NotNull]
        private Stack<TIndexedPage> _stack = new Stack<TIndexedPage>(5);

        public PageStackAdapter(PageState pageState)
        {
            _pageState = pageState;
        }

        public void SetPages([NotNull] IEnumerable<TIndexedPage> pages)
        {
            // Reversing makes the first page the top. Example: pages 1,2,3 are pushed as 3,2,1, so
            // the first Pop returns page 1.
            _stack = new Stack<TIndexedPage>(pages.Reverse());
            foreach (var page in _stack)
            {
                page.SetPageState(_pageState);
            }
        }

        /// <summary>
        /// Stack.Pop throws InvalidOperationException when empty, so callers check Any first.
        /// </summary>
        public TIndexedPage Pop()
        {
            var p = _stack.Pop();
            p.SetPageState(PageState.Current);
            return p;
        }

        public void Push(TIndexedPage viewModel)
        {
            viewModel.SetPageState(_pageState);
            _stack.Push(viewModel);
        }

        public void Clear()
        {
            // Page states are left as they were; SetPages or Push stamps them again.
            _stack.Clear();
        }

        public bool Any()
        {
            return _stack.Any();
        }
    }
}
