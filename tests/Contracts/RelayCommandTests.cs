using System.Threading.Tasks;
using WELLATO.XForms.Controls.Mvvm;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Contracts
{
    public class RelayCommandTests
    {
        [Fact]
        public async Task AsyncCommand_RunsAndIsLockedUntilItsTaskEnds()
        {
            var release = new TaskCompletionSource<bool>();
            int runs = 0, canExecuteChanges = 0;
            var command = new RelayCommand(async () => { runs++; await release.Task; });
            command.CanExecuteChanged += (s, e) => canExecuteChanges++;

            // The body runs synchronously up to its await, so runs is already 1.
            command.Execute(null);
            Assert.Equal(1, runs);
            Assert.False(command.CanExecute(null));

            // While the first run is pending, a second Execute does nothing.
            command.Execute(null);
            Assert.Equal(1, runs);

            release.SetResult(true);
            // One yield lets the continuation after the release unlock the command.
            await Task.Yield();
            Assert.True(command.CanExecute(null));
            // Two changes: one on locking, one on unlocking.
            Assert.Equal(2, canExecuteChanges);
        }

        [Fact]
        public async Task DoNotLock_CommandRunsAgainWhileRunning_AndCanExecuteRuleApplies()
        {
            var release = new TaskCompletionSource<bool>();
            int runs = 0;
            // With doNotLock, runs overlap, and the CanExecute rule still applies to each value.
            var command = new RelayCommand<int>(async value => { runs += value; await release.Task; }, value => value > 0, doNotLock: true);

            var first = command.ExecuteAsync(2);
            var second = command.ExecuteAsync(3);
            // -1 fails the rule and never runs, so runs is 2 + 3 = 5.
            await command.ExecuteAsync(-1);

            Assert.Equal(5, runs);
            Assert.True(command.CanExecute(1));
            Assert.False(command.CanExecute(0));
            // Releasing last lets both pending runs finish before the test ends.
            release.SetResult(true);
            await Task.WhenAll(first, second);
        }
    }
}
