/*
 * A contract whose single member, InvokeOnMainThread, hands an Action to the implementation to
 * run.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    public interface IPlatformFeatures
    {
        void InvokeOnMainThread(Action action);
    }
}
