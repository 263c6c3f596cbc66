using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Network
{
    public class NetworkPlatformFeatures : IPlatformFeatures
    {
        public void InvokeOnMainThread(Action action) => TaskUtils.InvokeOnMainThread(action);
    }
}
