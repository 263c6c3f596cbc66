using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Contracts
{
    public class FlowTests
    {
        private readonly List<string> _steps = new List<string>();
        private Flow _flow;

        /// <summary>
        /// Every step records itself, then moves the flow on by calling Next or Fail.
        /// </summary>
        private void Read() { _steps.Add("read"); _flow.Next(); }
        private void Write() { _steps.Add("write"); _flow.Fail("write failed"); }
        private void Upload() { _steps.Add("upload"); _flow.Fail("no network"); }
        private void Verify() { _steps.Add("verify"); _flow.Next(); }
        private void Disconnect() { _steps.Add("disconnect"); _flow.Next(); }

        [Fact]
        public void RunsTasksInOrder_SkipsFalseConditions_AndOptionalFailuresDoNotStopIt()
        {
            bool completed = false;
            // Write is skipped, so it never records. Upload fails but is optional, so Verify still
            // runs.
            _flow = Flow.CreateFlow(
                FlowTask.New(Read),
                FlowTask.New(Write).ExecuteIf(() => false),
                FlowTask.New(Upload).Optional(),
                FlowTask.New(Verify));

            // Completion is checked right after Start, so the test relies on these tasks calling
            // back synchronously.
            _flow.Start(() => completed = true, reason => Assert.Fail("flow failed: " + reason));

            Assert.True(completed);
            Assert.Equal(new[] { "read", "upload", "verify" }, _steps);
        }

        [Fact]
        public void Fail_RunsOnlyRunEvenIfFlowFailsTasks_ThenReportsTheReasonAndFailedTask()
        {
            object failReason = null;
            string failedTask = null;
            // Verify is skipped after Write fails. Disconnect runs because it runs even on failure
            // and its condition holds.
            _flow = Flow.CreateFlow(
                FlowTask.New(Read),
                FlowTask.New(Write),
                FlowTask.New(Verify),
                FlowTask.New(Disconnect).ExecuteIf(() => _flow.IsFailed).RunEvenIfFlowFails());

            // The current task when the flow fails is the one that failed. Its key is the method
            // name.
            _flow.Start(() => Assert.Fail("flow completed"), reason => { failReason = reason; failedTask = _flow.CurrentTask.Key; });

            Assert.Equal(new[] { "read", "write", "disconnect" }, _steps);
            Assert.Equal("write failed", failReason);
            Assert.Equal(nameof(Write), failedTask);
        }
    }
}
