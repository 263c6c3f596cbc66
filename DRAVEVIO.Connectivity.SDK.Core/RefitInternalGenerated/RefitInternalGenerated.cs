/*
 * Declares an internal PreserveAttribute that can be put on classes, structs, enums, constructors,
 * methods, properties, fields, events, interfaces and delegates. It carries two flag fields,
 * AllMembers and Conditional, has no logic, and is excluded from code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Connectivity.SDK.Core.RefitInternalGenerated
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Constructor |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Interface |
        AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    internal sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
