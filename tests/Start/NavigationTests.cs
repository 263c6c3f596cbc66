using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Autofac;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Navigation;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Start
{
    public class NavigationTests
    {
        private readonly List<string> _log = new List<string>();
        private readonly NavigationManager _navigation;

        public NavigationTests()
        {
            var builder = new ContainerBuilder();
            // Every view model the container builds gets this same list, so the log records all
            // pages in order.
            builder.RegisterInstance(_log);
            builder.RegisterTypes(typeof(AssetListViewModel), typeof(AssetDashboardViewModel), typeof(SetNameplateViewModel),
                typeof(LoginViewModel), typeof(SensorActivationViewModel)).AsSelf();
            // The container is set up again in each test's constructor, before the navigation
            // manager resolves any view model.
            DependencyManager.Initialize(builder.Build());
            _navigation = new NavigationManager(System.IO.TextWriter.Null, typeof(NavigationTests).Assembly);
        }

        [Fact]
        public async System.Threading.Tasks.Task GoPage_creates_the_page_with_its_parameter_and_stops_the_previous()
        {
            // SetMainPage with "list" yields "Create list"; pages opened with no data log "Create
            // " with a trailing space.
            _navigation.SetMainPage<IAssetListPage>("list");
            await _navigation.GoPageAsync<IAssetDashboardPage>("asset 7");

            // The previous page is paused and stopped but not destroyed, because it stays on the
            // stack.
            Assert.Equal(new[] { "AssetList Create list", "AssetList Start", "AssetList Resume", "AssetList Pause", "AssetList Stop",
                "AssetDashboard Create asset 7", "AssetDashboard Start", "AssetDashboard Resume" }, Lifecycle());
            Assert.IsType<AssetDashboardViewModel>(_navigation.CurrentViewModel);

            // closeCurrentPage replaces the dashboard, so the stack holds only the list and the
            // activation page.
            await _navigation.GoPageAsync<INfcActivationPage>(null, closeCurrentPage: true);
            Assert.IsType<SensorActivationViewModel>(_navigation.CurrentViewModel);
            Assert.Equal(new[] { typeof(IAssetListPage), typeof(INfcActivationPage) }, _navigation.PageStack);
        }

        [Fact]
        public async System.Threading.Tasks.Task ReturnPage_closes_the_pages_above_and_hands_their_data_to_the_callbacks()
        {
            var returned = new List<object>();
            var edit = new Result();
            _navigation.SetMainPage<IAssetListPage>();
            await _navigation.GoPageAsync<IAssetDashboardPage>("asset 7", returned.Add);
            await _navigation.GoPageAsync<ISetNameplatePage>(edit, returned.Add);
            edit.Updated = true;
            _log.Clear();

            // true also closes the target's children and runs each closed page's callback, topmost
            // first.
            await _navigation.ReturnPageAsync<IAssetListPage>(true);

            Assert.Equal(new[] { typeof(IAssetListPage) }, _navigation.PageStack);
            // Each callback gets the data its page was opened with; the edit object comes back
            // with the change made while its page was open.
            Assert.Equal(new object[] { edit, "asset 7" }, returned);
            Assert.True(((Result)returned[0]).Updated);
            // Closed pages are destroyed from the top down. The target is started and resumed but
            // not created again.
            Assert.Equal(new[] { "SetNameplate Pause", "SetNameplate Stop", "SetNameplate Destroy", "AssetDashboard Destroy",
                "AssetList Start", "AssetList Resume" }, Lifecycle());
        }

        [Fact]
        public async System.Threading.Tasks.Task ReturnPage_false_keeps_the_current_page_over_the_target()
        {
            _navigation.SetMainPage<IAssetListPage>();
            await _navigation.GoPageAsync<ISetNameplatePage>();
            await _navigation.GoPageAsync<IAssetDashboardPage>();

            // false leaves the current page above the target and drops only the pages between
            // them.
            await _navigation.ReturnPageAsync<IAssetListPage>(false);
            Assert.Equal(new[] { typeof(IAssetListPage), typeof(IAssetDashboardPage) }, _navigation.PageStack);

            await _navigation.GoBackAsync();
            Assert.IsType<AssetListViewModel>(_navigation.CurrentViewModel);
        }

        [Fact]
        public async System.Threading.Tasks.Task GoPageAsRoot_clears_the_stack_without_callbacks()
        {
            var returned = new List<object>();
            _navigation.SetMainPage<IAssetListPage>();
            await _navigation.GoPageAsync<IAssetDashboardPage>("asset 7", returned.Add);
            _log.Clear();

            // Going to a root destroys every page without running callbacks.
            await _navigation.GoPageAsRootAsync<ILoginPage>();

            Assert.Equal(new[] { typeof(ILoginPage) }, _navigation.PageStack);
            Assert.Empty(returned);
            Assert.Equal(new[] { "AssetDashboard Pause", "AssetDashboard Stop", "AssetDashboard Destroy", "AssetList Destroy",
                "Login Create ", "Login Start", "Login Resume" }, Lifecycle());
        }

        /// <summary>
        /// Returns a copy, so a later _log.Clear() does not change a sequence already taken.
        /// </summary>
        private IEnumerable<string> Lifecycle() => _log.ToList();

        private class Result
        {
            public bool Updated { get; set; }
        }
    }

    public abstract class RecordingViewModel : IPageViewModel
    {
        private readonly List<string> _log;

        protected RecordingViewModel(List<string> log)
        {
            _log = log;
        }

        public IDictionary<string, ICommand> Commands { get; } = new Dictionary<string, ICommand>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnCreate(object navigationData) => Log($"Create {navigationData}");
        public void OnStart() => Log("Start");
        public void OnResume() => Log("Resume");
        public void OnPause() => Log("Pause");
        public void OnStop() => Log("Stop");
        public void OnDestroy() => Log("Destroy");
        public void OnBackRequested() => Log("Back");

        /// <summary>
        /// The log entry is the type name without "ViewModel" plus the step, for example
        /// "AssetDashboard Create asset 7".
        /// </summary>
        private void Log(string step) => _log.Add($"{GetType().Name.Replace("ViewModel", "")} {step}");
    }

    public class AssetListViewModel : RecordingViewModel { public AssetListViewModel(List<string> log) : base(log) { } }
    public class AssetDashboardViewModel : RecordingViewModel { public AssetDashboardViewModel(List<string> log) : base(log) { } }
    public class SetNameplateViewModel : RecordingViewModel { public SetNameplateViewModel(List<string> log) : base(log) { } }
    public class LoginViewModel : RecordingViewModel { public LoginViewModel(List<string> log) : base(log) { } }
    public class SensorActivationViewModel : RecordingViewModel { public SensorActivationViewModel(List<string> log) : base(log) { } }
}
