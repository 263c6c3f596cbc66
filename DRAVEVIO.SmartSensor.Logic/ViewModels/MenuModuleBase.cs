/*
 * Maps dashboard menu actions to public methods marked with MenuActionAttribute, found by
 * reflection on the runtime type at construction, and lets callers run one by its action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRAVEVIO.SmartSensor.Logic.Helpers;
using DRAVEVIO.SmartSensor.Logic.Localize;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.OperationData;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Menu;
using DRAVEVIO.SmartSensor.Logic.Views;
using DRAVEVIO.SmartSensor.PlatformContracts;
using WELLATO.XForms.Controls.Popups;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    class MenuModuleBase : ViewModelModuleBase<AssetDashboardViewModel>, IMenuModule
    {
        private readonly Dictionary<DashboardMenuAction, MethodInfo> _featureMethods;
        public MenuModuleBase()
        {
            // GetType() finds methods on the derived class; two methods sharing one action make
            // ToDictionary throw.
            _featureMethods = GetType().GetMethods().Where(p => p.GetCustomAttribute<MenuActionAttribute>() != null).ToDictionary(p => p.GetCustomAttribute<MenuActionAttribute>().Action);
        }

        public bool InvokeAction(DashboardMenuAction action)
        {
            _featureMethods.TryGetValue(action, out var method);
            if(method != null)
            {
                // Called with no arguments, so marked methods must be parameterless; true means a
                // handler ran.
                method.Invoke(this, null);
                return true;
            }
            return false;
        }
    }
}
