using System.Linq;
using System.Threading.Tasks;
using RST.Actions;
using RstHsaMwRpcClient;
using RstViewModels.Manage;
using RstViewModels.Optane;
using Xunit;

namespace RstHSA.Core.Tests
{
    [Collection("Middleware")]
    public class ViewModelTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so Shown starts empty every time.
        /// </summary>
        private readonly FakeToast _toast = new FakeToast();

        private ManageViewModel NewManageViewModel() => new ManageViewModel(Setup.NewModelsCache(), new RstActions(new RpcActionClient()), Setup.NewExceptionHandler(_toast));

        [Fact]
        public async Task SelectedVolumeOffersVolumeActionsAndRenameShowsTheNewName()
        {
            using var middleware = Setup.StartMiddleware();
            var manage = NewManageViewModel();
            manage.SelectedComponent = manage.Components.Single(c => c.Id == "d1");
            // A disk inside an array is expected to offer exactly these three actions, in this
            // order.
            Assert.Equal(new[] { RstAction.MarkAsSpareDisk, RstAction.ClearMetadata, RstAction.AddDiskToArray }, manage.Actions.Select(a => a.Action));

            manage.SelectedComponent = manage.Components.Single(c => c.Id == "v1");
            // Selecting v1 replaces the list with the volume's eight actions, among them
            // RenameVolume bound to RenameVolumeView.
            Assert.Equal(8, manage.Actions.Count);
            var rename = manage.Actions.Single(a => a.Action == RstAction.RenameVolume);
            Assert.Equal("RenameVolumeView", rename.ViewName);
            rename.Value = "Renamed";
            await rename.ApplyCommand.ExecuteAsync(null);

            // The new name is expected right after the command, with no explicit refresh in the
            // test.
            Assert.Equal("Renamed", manage.Components.Single(c => c.Id == "v1").Name);
            Assert.Empty(_toast.Shown);
        }

        [Fact]
        public async Task ActionOnAComponentTheMiddlewareNoLongerHasIsHandledAsActionFailed()
        {
            using var middleware = Setup.StartMiddleware();
            var manage = NewManageViewModel();
            manage.SelectedComponent = manage.Components.Single(c => c.Id == "v1");
            // The rename action is taken before the delete, so it still targets v1 after the
            // volume is gone.
            var rename = manage.Actions.Single(a => a.Action == RstAction.RenameVolume);
            await manage.Actions.Single(a => a.Action == RstAction.DeleteVolume).ApplyCommand.ExecuteAsync(null);
            Assert.DoesNotContain(manage.Components, c => c.Id == "v1");

            await rename.ApplyCommand.ExecuteAsync(null);

            Assert.StartsWith("text of ActionFailed", Assert.Single(_toast.Shown).message);
        }

        [Fact]
        public async Task EnableFlowPairsTheChosenDiskAndDisableUnpairsIt()
        {
            using var middleware = Setup.StartMiddleware();
            var optane = new OptaneViewModel(Setup.NewModelsCache(), new RstActions(new RpcActionClient()), Setup.NewExceptionHandler(_toast));
            // The wizard starts on its first step with c1 unpaired.
            Assert.True(optane.IsStart);
            Assert.False(optane.IsOptaneEnabled);

            optane.StartEnableCommand.Execute(null);
            Assert.True(optane.IsWarning);
            // After the warning step comes pair selection, which must offer exactly one valid
            // disk.
            optane.NextCommand.Execute(null);
            Assert.True(optane.IsValidPairs);
            optane.SelectedDisk = Assert.Single(optane.ValidDisks);
            await optane.EnableCommand.ExecuteAsync(null);

            Assert.True(optane.IsCompleted);
            Assert.True(optane.IsOptaneEnabled);
            // The pair is expected as the cache module followed by the chosen disk.
            Assert.Equal(new[] { "c1", "d3" }, optane.PairComponents.Select(c => c.Id));

            // Done closes the completed step before Disable runs. Afterwards no pair remains and
            // no error was toasted.
            optane.DoneCommand.Execute(null);
            await optane.DisableCommand.ExecuteAsync(null);

            Assert.True(optane.IsCompleted);
            Assert.False(optane.IsOptaneEnabled);
            Assert.Empty(optane.PairComponents);
            Assert.Empty(_toast.Shown);
        }
    }
}
