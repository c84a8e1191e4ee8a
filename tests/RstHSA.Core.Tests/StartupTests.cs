using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using RST.Actions;
using RST.Data;
using RST.Event;
using RST.Types;
using RstHsaMwRpcClient;
using RstModels.About;
using RstModels.Application;
using RstModels.Exceptions;
using RstUtils;
using Xunit;

namespace RstHSA.Core.Tests
{
    [Collection("Middleware")]
    public class StartupTests
    {
        private static StartupCheckers NewStartupCheckers(FakeToast toast = null) =>
            new StartupCheckers(new RstServerData(new RpcReadOnlyClient()), new AboutModel("1.0.0.0"), toast ?? new FakeToast(), new RstActions(new RpcActionClient()));

        [Fact]
        public void ConnectionChecksHoldOneInstanceAndNeedTheMiddleware()
        {
            // Not in a using block, because the test disposes it midway to take the service down.
            var middleware = Setup.StartMiddleware();
            var first = NewStartupCheckers();
            first.ConnectionChecks();
            Assert.True(first.IsConnected);

            // A second checker started while the first is connected is expected to fail with
            // AlreadyRunning.
            Assert.Equal(ErrorCode.AlreadyRunning, Assert.Throws<HsaException>(() => NewStartupCheckers().ConnectionChecks()).ErrorCode);

            middleware.Dispose();
            // After the pipe server stops, even the checker that connected earlier must report
            // ServiceUnavailable.
            Assert.Equal(ErrorCode.ServiceUnavailable, Assert.Throws<HsaException>(first.ConnectionChecks).ErrorCode);
        }

        [Fact]
        public void OnlyTheSameMajorVersionIsCompatible()
        {
            using (Setup.StartMiddleware("1.4.2"))
            {
                NewStartupCheckers().CheckVersionCompatibility();
            }
            using (Setup.StartMiddleware("2.0.0"))
            {
                Assert.Equal(ErrorCode.IncompatibleVersion, Assert.Throws<HsaException>(NewStartupCheckers().CheckVersionCompatibility).ErrorCode);
            }
        }

        [Fact]
        public void DisabledToastReachesTheMiddlewareAsNotificationsOff()
        {
            using var middleware = Setup.StartMiddleware();

            NewStartupCheckers(new FakeToast { Enabled = false }).NotificationsSettingsChecks();

            Assert.Equal("False", middleware.Notifications);
        }

        [Fact]
        public async Task MiddlewareEventLineRaisesItsKnownEvents()
        {
            using var middleware = Setup.StartMiddleware();
            var raised = new TaskCompletionSource<IEnumerable<RstEvents>>();
            var worker = new RstEventWorker(new RpcEventClient(), new RstEventData(), new TaskWrapper(), LogManager.CreateNullLogger());
            worker.RstCustomEvent += (sender, events) => raised.TrySetResult(events);

            // Publish returns the count of live subscribers. Spinning until it is above zero waits
            // up to 5 seconds for the worker's Subscribe request to arrive, because a line
            // published before that reaches nobody.
            Assert.True(SpinWait.SpinUntil(() => middleware.Publish("PID_BUTTON_REMOTE,NOT_AN_EVENT") > 0, 5000));

            // Only the known name in the comma-separated line is expected; NOT_AN_EVENT is
            // dropped.
            Assert.Equal(new[] { RstEvents.PID_BUTTON_REMOTE }, await raised.Task.WaitAsync(System.TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public async Task ModelsCacheShowsAnActionsChangeAfterRefresh()
        {
            using var middleware = Setup.StartMiddleware();
            var cache = Setup.NewModelsCache();
            // The order follows the components in the state file written by Setup.StartMiddleware.
            Assert.Equal(new[] { "a1", "v1", "d1", "d3", "c1" }, cache.Components.Select(c => c.Id));

            await new RstActions(new RpcActionClient()).Run(RstAction.MarkAsSpareDisk, "d3", null);
            // d3 has no Status in the file, and the cache keeps its earlier snapshot until
            // Refresh, so the Spare status is not visible yet.
            Assert.Null(cache.Components.Single(c => c.Id == "d3").Status);
            cache.Refresh();

            Assert.Equal("Spare", cache.Components.Single(c => c.Id == "d3").Status);
        }
    }
}
