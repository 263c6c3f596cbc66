using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Navigation
{
    /// <summary>
    /// The page stack of the app. A page IXxxPage is shown by its view model XxxViewModel (the four activation pages share
    /// SensorActivationViewModel), resolved through DependencyManager and driven through the IPageViewModel lifecycle.
    /// A page's callback gets the page's navigation data when the page is left backwards (GoBack / ReturnPage).
    /// </summary>
    public class NavigationManager : INavigationManager
    {
        private const string LogicAssemblyName = "DRAVEVIO.SmartSensor.Logic";
        private const string MenuViewModelName = "NavigationViewModel";

        private static readonly Dictionary<Type, string> _sharedViewModels = new Dictionary<Type, string>
        {
            { typeof(IVibrationActivationPage), "SensorActivationViewModel" },
            { typeof(IFlipActivationPage), "SensorActivationViewModel" },
            { typeof(INfcActivationPage), "SensorActivationViewModel" },
            { typeof(IButtonClickActivationPage), "SensorActivationViewModel" },
        };

        private readonly List<Page> _pages = new List<Page>();
        private readonly TextWriter _output;
        private readonly Assembly[] _viewModelAssemblies;
        private IPageViewModel _menu;
        private Dictionary<string, Type> _viewModelTypes;

        /// <param name="viewModelAssemblies">where the view models are; by default the app logic assembly</param>
        public NavigationManager(TextWriter output, params Assembly[] viewModelAssemblies)
        {
            _output = output;
            _viewModelAssemblies = viewModelAssemblies;
        }

        public event EventHandler Changed;

        public Type CurrentPage => Top?.PageType;

        public IPageViewModel CurrentViewModel => Top?.ViewModel;

        public IReadOnlyList<Type> PageStack => _pages.Select(p => p.PageType).ToList();

        public bool IsNavigationMenuShown { get; private set; }

        public IPageViewModel NavigationMenu => _menu;

        public bool IsExitRequested { get; private set; }

        private Page Top => _pages.LastOrDefault();

        public void SetMainPage<TPage>(object parameter = null)
        {
            SetRoot(typeof(TPage), parameter, null);
        }

        public Task GoPageAsRootAsync<TPage>(object parameter = null, Action<object> action = null)
        {
            SetRoot(typeof(TPage), parameter, action);
            return Task.CompletedTask;
        }

        public Task GoPageAsync<TPage>(object parameter = null, Action<object> action = null, bool closeCurrentPage = false)
        {
            lock (_pages)
            {
                var page = NewPage(typeof(TPage), parameter, action);
                HideNavigationMenu();
                var previous = Top;
                if (previous != null)
                {
                    previous.ViewModel.OnPause();
                    previous.ViewModel.OnStop();
                }

                Push(page);
                if (closeCurrentPage && previous != null && _pages.Remove(previous))
                    previous.ViewModel.OnDestroy();

                Activate(page);
            }

            return Task.CompletedTask;
        }

        public Task GoBackAsync()
        {
            lock (_pages)
            {
                if (_pages.Count > 1)
                    Unwind(_pages.Count - 2, false);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Goes back to the topmost TPage of the stack (the root when there is none); with result false the current page stays
        /// on top and only the pages between it and TPage are closed.
        /// </summary>
        public Task ReturnPageAsync<TPage>(object result = null)
        {
            lock (_pages)
            {
                var index = _pages.FindLastIndex(p => p.PageType == typeof(TPage));
                if (_pages.Count > 0)
                    Unwind(Math.Max(index, 0), false.Equals(result));
            }

            return Task.CompletedTask;
        }

        public void ShowNavigationMenu()
        {
            if (IsNavigationMenuShown)
                return;

            if (_menu == null)
            {
                _menu = Resolve(MenuViewModelName);
                _menu.OnCreate(null);
            }

            IsNavigationMenuShown = true;
            _menu.OnStart();
            _menu.OnResume();
            OnChanged();
        }

        public void HideNavigationMenu()
        {
            if (!IsNavigationMenuShown)
                return;

            IsNavigationMenuShown = false;
            _menu.OnPause();
            _menu.OnStop();
            OnChanged();
        }

        public void OpenPhoneTimeSettings()
        {
            _output.WriteLine("[phone] Settings: date & time");
        }

        public void ExitApp()
        {
            lock (_pages)
            {
                HideNavigationMenu();
                CloseAll();
                IsExitRequested = true;
                _output.WriteLine("[phone] The app is closed");
                OnChanged();
            }
        }

        /// <summary>
        /// The phone's back button: closes the menu if shown, else asks the current page.
        /// </summary>
        public void RequestBack()
        {
            if (IsNavigationMenuShown)
                HideNavigationMenu();
            else
                Top?.ViewModel.OnBackRequested();
        }

        private void SetRoot(Type pageType, object parameter, Action<object> action)
        {
            lock (_pages)
            {
                var page = NewPage(pageType, parameter, action);
                HideNavigationMenu();
                CloseAll();
                Push(page);
                Activate(page);
            }
        }

        private Page NewPage(Type pageType, object parameter, Action<object> action) =>
            new Page(pageType, Resolve(ViewModelName(pageType)), parameter, action);

        private void Push(Page page)
        {
            _pages.Add(page);
            page.ViewModel.OnCreate(page.NavigationData);
        }

        private void Activate(Page page)
        {
            if (Top == page)
                page.ViewModel.OnStart();
            if (Top == page)
                page.ViewModel.OnResume();
            OnChanged();
        }

        private void Unwind(int targetIndex, bool keepCurrent)
        {
            var current = Top;
            var closed = _pages.Skip(targetIndex + 1).Reverse().Where(p => !keepCurrent || p != current).ToList();
            if (closed.Count == 0)
                return;

            foreach (var page in closed)
            {
                if (page == current)
                {
                    page.ViewModel.OnPause();
                    page.ViewModel.OnStop();
                }

                _pages.Remove(page);
                page.ViewModel.OnDestroy();
            }

            if (keepCurrent)
                OnChanged();
            else
                Activate(_pages[targetIndex]);

            foreach (var page in closed)
                page.Callback?.Invoke(page.NavigationData);
        }

        private void CloseAll()
        {
            var current = Top;
            if (current != null)
            {
                current.ViewModel.OnPause();
                current.ViewModel.OnStop();
            }

            foreach (var page in Enumerable.Reverse(_pages.ToList()))
            {
                _pages.Remove(page);
                page.ViewModel.OnDestroy();
            }
        }

        private static string ViewModelName(Type pageType)
        {
            if (_sharedViewModels.TryGetValue(pageType, out var name))
                return name;

            var pageName = pageType.Name;
            if (!pageName.StartsWith("I") || !pageName.EndsWith("Page"))
                throw new ArgumentException($"{pageName} is not a page interface (IXxxPage)");

            return pageName.Substring(1, pageName.Length - "I".Length - "Page".Length) + "ViewModel";
        }

        private IPageViewModel Resolve(string viewModelName)
        {
            if (_viewModelTypes == null)
            {
                var assemblies = _viewModelAssemblies.Length > 0 ? _viewModelAssemblies : new[] { Assembly.Load(LogicAssemblyName) };
                _viewModelTypes = assemblies.SelectMany(LoadableTypes)
                    .Where(t => !t.IsAbstract && typeof(IPageViewModel).IsAssignableFrom(t))
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            }

            if (!_viewModelTypes.TryGetValue(viewModelName, out var type))
                throw new InvalidOperationException($"There is no view model {viewModelName}");

            try
            {
                return (IPageViewModel)typeof(DependencyManager).GetMethod(nameof(DependencyManager.Resolve))
                    .MakeGenericMethod(type).Invoke(null, null);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        private class Page
        {
            public Page(Type pageType, IPageViewModel viewModel, object navigationData, Action<object> callback)
            {
                PageType = pageType;
                ViewModel = viewModel;
                NavigationData = navigationData;
                Callback = callback;
            }

            public Type PageType { get; }
            public IPageViewModel ViewModel { get; }
            public object NavigationData { get; }
            public Action<object> Callback { get; }
        }
    }
}
