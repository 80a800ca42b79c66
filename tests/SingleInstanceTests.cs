using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TobiiPeltemex.SharedComponents.Application;
using Xunit;

namespace ISConfig.Tests
{
    public class SingleInstanceTests
    {
        private sealed class Application : ISingleInstanceApplication
        {
            public ManualResetEventSlim Dispatching { get; } = new ManualResetEventSlim();
            public ManualResetEventSlim Received { get; } = new ManualResetEventSlim();
            public string[] Arguments { get; private set; }

            public void InitializeArgumentInputDispatching(ArgumentInputDispatcher dispatcher)
            {
                dispatcher.ArgumentInputReceived += (s, e) =>
                {
                    Arguments = e.Arguments.ToArray();
                    Received.Set();
                };
                dispatcher.Open();
                Dispatching.Set();
            }

            public int Run() => Received.Wait(TimeSpan.FromSeconds(20)) ? 1 : -1;
        }

        [Fact]
        public void ASecondStartHandsItsArgumentsToTheRunningOne()
        {
            var id = "ISConfig.Tests." + Guid.NewGuid();
            var first = new Application();
            var running = Task.Run(() => first.RunAsSingleInstance(id, new string[0]));
            Assert.True(first.Dispatching.Wait(TimeSpan.FromSeconds(10)));

            var second = new Application();
            Assert.Equal(0, second.RunAsSingleInstance(id, new[] { "-StartConfigurationGuide", "two words" }));

            Assert.Equal(1, running.Result);
            Assert.Equal(new[] { "-StartConfigurationGuide", "two words" }, first.Arguments);
            Assert.False(second.Dispatching.IsSet);
        }
    }
}
