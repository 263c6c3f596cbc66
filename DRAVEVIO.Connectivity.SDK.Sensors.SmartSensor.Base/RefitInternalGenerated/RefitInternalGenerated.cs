/*
 * Declares an attribute that can be placed on interfaces, types, members, events, fields and
 * constructors, carries two public flags, AllMembers and Conditional, and is excluded from code
 * coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(
       AttributeTargets.Interface |
       AttributeTargets.Struct |
       AttributeTargets.Enum |
       AttributeTargets.Delegate |
       AttributeTargets.Class |
       AttributeTargets.Method |
       AttributeTargets.Event |
       AttributeTargets.Field |
       AttributeTargets.Property |
       AttributeTargets.Constructor)]
    sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
