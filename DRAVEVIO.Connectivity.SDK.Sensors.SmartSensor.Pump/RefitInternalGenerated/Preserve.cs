/*
 * Declares a marker attribute with no logic of its own, applicable to types, constructors,
 * delegates, events, fields, methods and properties, carrying two boolean flags, AllMembers and
 * Conditional.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.RefitInternalGenerated
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    sealed class PreserveAttribute : Attribute {
        public bool AllMembers;
        public bool Conditional;
    }
}
