/*
 * Declares an internal attribute that can be placed on classes, members, delegates, enums, events,
 * fields and structs. It holds two boolean fields that can be set where it is applied, and it is
 * excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
