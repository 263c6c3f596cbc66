/*
 * Declares PreserveAttribute, which can be placed on types, members, constructors, events and
 * delegates and carries two public bool flags. It is excluded from code coverage, and compiler
 * warnings are disabled for the file.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.RefitInternalGenerated
{
    #pragma warning disable
    /// <summary>
    /// The attribute has no constructor parameters, so AllMembers and Conditional are set only
    /// through named arguments, as in [Preserve(AllMembers = true)].
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(
        AttributeTargets.Class |
            AttributeTargets.Interface |
            AttributeTargets.Struct |
            AttributeTargets.Enum |
            AttributeTargets.Constructor |
            AttributeTargets.Method |
            AttributeTargets.Property |
            AttributeTargets.Field |
            AttributeTargets.Event |
            AttributeTargets.Delegate)]
        sealed class PreserveAttribute : System.Attribute
        {
            // Fields
            public bool AllMembers;

            public bool Conditional;
        }
}
