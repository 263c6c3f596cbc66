/*
 * Base view model holding the shared service properties and a table of commands keyed by name.
 * Each command is built from a method whose name must start with "Cmd". The overloads wrap plain,
 * generic, task-returning and generic task-returning methods in RelayCommand objects under the
 * same naming rule.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using WELLATO.XForms.Controls.Mvvm;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public class ViewModelBase : ObservableDictionary
    {
        public ViewModelBase()
        {
            Commands = new XamlSafeDictionary<string, ICommand>();
        }

        protected void CreateCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false)
        {
            // The key comes from the delegate's method name, so a method not named with the Cmd
            // prefix throws.
            string commandName = GetCommandKey(execute.Method.Name);
            // Two methods mapping to the same key keep only the later command, e.g. CmdSave and
            // CmdSaveAsync both map to "Save".
            Commands[commandName] = new RelayCommand(execute, canExecute, doNotLock);
        }
        protected void CreateCommand<T>(Action<T> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
        {
            string commandName = GetCommandKey(execute.Method.Name);
            Commands[commandName] = new RelayCommand<T>(execute, canExecute, doNotLock);
        }

        protected void CreateCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false)
        {
            string commandName = GetCommandKey(execute.Method.Name);
            Commands[commandName] = new RelayCommand(execute, canExecute, doNotLock);
        }
        protected void CreateCommand<T>(Func<T, Task> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
        {
            string commandName = GetCommandKey(execute.Method.Name);
            Commands[commandName] = new RelayCommand<T>(execute, canExecute, doNotLock);
        }

        private string GetCommandKey(string methodName)
        {
            var funcPrefix = "Cmd";
            // Rejects null, a name not starting with "Cmd", and the bare name "Cmd", which would
            // leave an empty key.
            if (methodName == null || methodName.Length <= funcPrefix.Length || !methodName.StartsWith(funcPrefix))
                throw new NotSupportedException("Command method name should start with Cmd");

            int prefixStartIndex = methodName.IndexOf(funcPrefix);
            // The StartsWith check makes IndexOf return 0, so only the leading prefix is removed.
            methodName = methodName.Remove(prefixStartIndex, funcPrefix.Length);
            var asyncSuffix = "Async";
            int suffixStartIndex = methodName.LastIndexOf(asyncSuffix);
            // "Async" is dropped only as a trailing suffix: "CmdLoadAsync" gives "Load", while
            // "CmdAsyncLoad" keeps "AsyncLoad".
            if (suffixStartIndex >= 0 && suffixStartIndex == (methodName.Length - asyncSuffix.Length))
                methodName = methodName.Remove(suffixStartIndex, asyncSuffix.Length);

            return methodName;
        }

        protected INavigationManager Navigation { get; set; }
        protected IPopupManager Popup { get; set; }
        protected IApiInvoker ApiInvoker { get; set; }
        protected ILocalStorage LocalStorage { get; set; }
        protected ISessionStore SessionStore { get; set; }
        protected ILocalization Localization { get; set; }
        protected ISyncEngine SyncEngine { get; set; }
        protected IConnectivityManager Connectivity { get; set; }
        protected IAppLogger Logger { get; set; }
        protected IAuthenticationService AuthenticationService { get; set; }

        /// <summary>
        /// Filled by CreateCommand; keys are method names without Cmd and without a trailing Async.
        /// </summary>
        public IDictionary<string, ICommand> Commands { get; }
    }
}
