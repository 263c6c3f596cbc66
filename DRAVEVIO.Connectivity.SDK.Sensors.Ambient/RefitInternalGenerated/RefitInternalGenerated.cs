using System;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.RefitInternalGenerated
{
    /// <summary>
    /// Can mark types and members alike; it holds no logic and is left out of coverage counts.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage (    AttributeTargets.Class |     AttributeTargets.Constructor |     AttributeTargets.Delegate |     AttributeTargets.Enum |     AttributeTargets.Event |     AttributeTargets.Field |     AttributeTargets.Interface |     AttributeTargets.Method |     AttributeTargets.Property |     AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// Both flags default to false unless set in the attribute usage.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
