/*
 * Lets a page view model be split into modules and keyed scenarios. The non-generic class hands
 * itself to the modules at construction, keeps the ones that are page view models, and forwards
 * each lifecycle call to them after running its own. The generic class adds scenarios, looked up
 * by a key the page sets.
 */
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class CompositePageBaseViewModel : PageBaseViewModel
    {
        #region Constructor

        readonly IReadOnlyCollection<PageBaseViewModel> _modules;

        public CompositePageBaseViewModel(IEnumerable<IViewModelComponent> modules = null)
            : base(isSubModule: false)
        {
            // Modules are bound here, inside the base constructor, so their OnViewModelSet runs
            // before the derived page's constructor body.
            modules?.Foreach(p => p.SetViewModel(this));
            // Modules that are not PageBaseViewModel are bound but get no lifecycle calls and
            // cannot be found by GetModule; a null argument gives an empty list.
            _modules = modules?.OfType<PageBaseViewModel>().ToList() ?? new List<PageBaseViewModel>();
        }

        #endregion

        #region Getters

        protected T GetModule<T>()
        {
            // First module of type T, or default when none matches.
            return _modules.OfType<T>().FirstOrDefault();
        }
        protected IEnumerable<T> GetModules<T>()
        {
            return _modules.OfType<T>();
        }

        #endregion

        #region Page LifeCycle

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _modules.Foreach(p => p.OnCreate(navigationData));
        }
        public override void OnStart()
        {
            base.OnStart();
            _modules.Foreach(p => p.OnStart());
        }
        public override void OnResume()
        {
            base.OnResume();
            _modules.Foreach(p => p.OnResume());
        }
        public override void OnPause()
        {
            base.OnPause();
            _modules.Foreach(p => p.OnPause());
        }
        public override void OnStop()
        {
            base.OnStop();
            _modules.Foreach(p => p.OnStop());
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            _modules.Foreach(p => p.OnDestroy());
        }

        #endregion
    }

    public abstract class CompositePageBaseViewModel<TScenarioKey, TScenario> : CompositePageBaseViewModel where TScenario : IViewModelScenario<TScenarioKey>
    {
        private readonly List<TScenario> _scenarios;
        private TScenarioKey _currentKey;

        public CompositePageBaseViewModel(IEnumerable<TScenario> scearios = null, IEnumerable<IViewModelComponent> modules = null)
            : base(modules: modules)
        {
            // Scenarios are bound after the modules, since the base constructor runs first.
            scearios?.Foreach(p => p.SetViewModel(this));
            _scenarios = scearios?.ToList() ?? new List<TScenario>();
        }

        protected void SetCurrentScenario(TScenarioKey key)
        {
            _currentKey = key;
        }
        protected TScenario GetScenario()
        {
            // First scenario whose Key equals the current key, or default when none matches;
            // before SetCurrentScenario is called the key is default(TScenarioKey).
            return _scenarios.FirstOrDefault(p => p.Key.Equals(_currentKey));
        }
    }
}
