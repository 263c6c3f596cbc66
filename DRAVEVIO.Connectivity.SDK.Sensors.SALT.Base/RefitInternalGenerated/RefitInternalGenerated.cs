namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.RefitInternalGenerated
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Marker attribute with no logic of its own. The two public fields are flags that only
    /// whatever inspects the attribute reads. The attribute itself is never measured for coverage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Constructor |
        AttributeTargets.Delegate |
        AttributeTargets.Enum |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : System.Attribute
    {
        //
        // Summary:
        //     Set to true to preserve the entire type, including all methods and properties.
        public bool AllMembers;

        //
        // Summary:
        //     Set to true to indicate Refit and Link Processor can be more aggressive with
        //     linking and treat this as a suggestion rather than a requirement.
        public bool Conditional;
    }
}
