using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tobii.ISConfig.Common.Navigation;
using Xunit;

namespace ISConfig.Tests
{
    public class NavigationTests
    {
        private sealed class Page : PageViewModel
        {
            private readonly string _heading;

            public Page(string heading) : base(null)
            {
                _heading = heading;
            }

            public bool FormValid { get; set; } = true;
            public Func<Task> StoreAction { get; set; } = () => Task.FromResult(0);
            public List<string> Visits { get; } = new List<string>();

            public override string Heading => _heading;

            public override void ValidateForm() => IsFormValid = FormValid;

            public override Task Store() => StoreAction();

            protected override void EnterOverride(bool firstTime) => Visits.Add(firstTime ? "enter first" : "enter");

            protected override void LeaveOverride(bool exit) => Visits.Add("leave");
        }

        private static (PageNavigator navigator, Page[] pages) Navigate(int count)
        {
            var pages = Enumerable.Range(1, count).Select(i => new Page("Page " + i)).ToArray();
            var navigator = new PageNavigator();
            navigator.SetPages(pages);
            return (navigator, pages);
        }

        [Fact]
        public void MovesForwardAndBackInPageOrder()
        {
            var (navigator, pages) = Navigate(3);
            Assert.Same(pages[0], navigator.Current);
            Assert.False(navigator.CanMovePrevious());

            navigator.MoveNext();
            navigator.MoveNext();
            Assert.Same(pages[2], navigator.Current);
            Assert.False(navigator.CanMoveNext());

            navigator.MovePrevious();
            Assert.Same(pages[1], navigator.Current);
            Assert.Equal(new[] { PageState.Visited, PageState.Current, PageState.Unattended }, navigator.IndexViewModels.Select(p => p.PageState).ToArray());
            Assert.Equal(new[] { "enter first", "leave", "enter" }, pages[1].Visits);
            Assert.Throws<InvalidOperationException>(() => { navigator.MovePrevious(); navigator.MovePrevious(); });
        }

        [Fact]
        public void MoveNextStaysOnAPageWhoseFormIsInvalid()
        {
            var (navigator, pages) = Navigate(2);
            pages[0].FormValid = false;
            navigator.MoveNext();
            Assert.Same(pages[0], navigator.Current);

            pages[0].FormValid = true;
            navigator.MoveNext();
            Assert.Same(pages[1], navigator.Current);
        }

        [Fact]
        public void StoreAllWaitsForEveryPageAndReportsAFailedOne()
        {
            var (navigator, pages) = Navigate(3);
            var stored = 0;
            foreach (var page in pages)
            {
                page.StoreAction = () => Task.Run(() => { System.Threading.Thread.Sleep(50); System.Threading.Interlocked.Increment(ref stored); });
            }
            pages[1].StoreAction = () => null;

            navigator.StoreAll();
            Assert.Equal(2, stored);

            pages[2].StoreAction = () => Task.Run(() => throw new System.IO.IOException("disk full"));
            Assert.Throws<InvalidOperationException>(() => navigator.StoreAll());
        }
    }
}
