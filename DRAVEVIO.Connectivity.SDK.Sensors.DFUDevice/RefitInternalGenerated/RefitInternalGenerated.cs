/*
 * Declares a Preserve marker attribute with AllMembers and Conditional flags that can be placed on
 * most kinds of members. It is excluded from code coverage and has no behaviour of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.RefitInternalGenerated
{
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    [ExcludeFromCodeCoverage]
    internal sealed class PreserveAttribute : System.Attribute {
        // Fields
        public bool AllMembers;

        public bool Conditional;
    }
}
