/*
 * Keeps wizard pages in two stacks around a single current page: a history stack behind it, marked
 * Visited, and a forward stack ahead of it, marked Unattended. Each move pops the target from one
 * stack and pushes the old current onto the other. Around that it calls Leave(false) on the old
 * page and Enter on the new one, then raises CurrentChanged with both pages. SetPages must run
 * first; it numbers the pages and enters the first one. StoreAll waits for every page's Store
 * task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tobii.ISConfig.Common.Navigation.Commands;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Navigation
{
    using JetBrains.Annotations;

    public class PageNavigator
    {
        private readonly PageStackAdapter<PageIndexViewModel> _historyStack = new PageStackAdapter<PageIndexViewModel>(PageState.Visited);
        private readonly PageStackAdapter<PageIndexViewModel> _forwardStack = new PageStackAdapter<PageIndexViewModel>(PageState.Unattended);

        [CanBeNull]
        private PageIndexViewModel _current;

        public event EventHandler<CurrentChangedEventArgs> CurrentChanged;

        public IEnumerable<PageIndexViewModel> IndexViewModels { get; private set; }

        public PageViewModel Current
        {
            get { return _current == null ? null : _current.PageViewModel; }
        }

        public void SetPages(IEnumerable<PageViewModel> pages)
        {
            _historyStack.Clear();
            // Pages are numbered from 1 in the order given, and the forward stack's top is the
            // first page.
            IndexViewModels = pages.Select((vm, i) => new PageIndexViewModel(i + 1, vm)).ToList().AsReadOnly();
            _forwardStack.SetPages(IndexViewModels);

            // An empty page list leaves no current page and raises no CurrentChanged.
            if (CanMoveNext())
            {
                MoveNext();
            }
        }

        public bool CanMoveNext()
        {
            return _forwardStack.Any();
        }

        public bool CanMovePrevious()
        {
            return _historyStack.Any();
        }

        /// <summary>
        /// Forward moves run the current page's ValidateForm first, and an invalid form makes the
        /// call return without moving or notifying; MovePrevious performs no such check.
        /// </summary>
        public void MoveNext()
        {
            if (Current != null)
            {
                Current.ValidateForm();
                if (!Current.IsFormValid)
                {
                    return;
                }
            }
            Move(_forwardStack, _historyStack);
        }

        public void MovePrevious()
        {
            Move(_historyStack, _forwardStack);
        }

        /// <summary>
        /// Fails if SetPages has not run, since IndexViewModels is null until then. Pages returning
        /// a null task from Store (the default) are skipped. Each inner failure is logged, then all
        /// are wrapped in one InvalidOperationException.
        /// </summary>
        public void StoreAll()
        {
            try
            {
                Task.WaitAll(IndexViewModels.Select(vm => vm.Page.Store()).Where(t => t != null).ToArray());
            }
            catch (AggregateException ex)
            {
                foreach (var ex2 in ex.InnerExceptions)
                {
                    Log.Error("Page storing threw an exception: " + ex2.Message);
                }
                throw new InvalidOperationException("Failed to store all pages.", ex);
            }
        }

        /// <summary>
        /// Throws when the source stack is empty, so callers check CanMoveNext or CanMovePrevious
        /// first. The stack adapters set PageState on push and pop, so the old page takes the
        /// opposite stack's state and the new one becomes Current.
        /// </summary>
        private void Move(PageStackAdapter<PageIndexViewModel> directionStack, PageStackAdapter<PageIndexViewModel> oppositeStack)
        {
            var oldCurrent = Current;
            if (!directionStack.Any())
            {
                throw new InvalidOperationException("Failed to switch page");
            }

            if (_current != null)
            {
                _current.Page.Leave(false);
                oppositeStack.Push(_current);
            }

            _current = directionStack.Pop();
            _current.Page.Enter();

            if (CurrentChanged != null)
            {
                CurrentChanged(this, new CurrentChangedEventArgs(oldCurrent, Current));
            }
        }
    }
}
