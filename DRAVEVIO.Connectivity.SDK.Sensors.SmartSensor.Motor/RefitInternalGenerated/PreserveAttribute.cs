/*
 * Declares an internal sealed marker attribute with two public bool fields and no behaviour of its
 * own. It can be placed on classes, structs, interfaces, enums, delegates, constructors, methods,
 * properties, fields and events, and warning 1591 for missing XML documentation is suppressed
 * around it.
 */
#pragma warning disable 1591

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.RefitInternalGenerated
{
    using System;

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute {
        //
        // Summary:
        //     Indicates all members of a type or assembly should be preserved.
        public bool AllMembers;
        public bool Conditional;
    }
}

#pragma warning restore 1591
