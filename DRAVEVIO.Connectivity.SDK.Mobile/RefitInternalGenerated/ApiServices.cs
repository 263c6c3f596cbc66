using System;

namespace DRAVEVIO.Connectivity.SDK.Mobile.RefitInternalGenerated
{
    /// <summary>
    /// Declared locally because the mobile linker recognises this attribute by name. It keeps
    /// marked code that is only reached through reflection from being stripped. It holds no logic,
    /// so it is excluded from coverage.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.AttributeUsageAttribute(global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        //
        // Summary:
        //     Whether to preserve all classes?
        //
        // Remarks:
        //     Defaults to: false.
        public bool AllMembers;

        //
        // Summary:
        //     Whether this member may be removed - false if this type is always used externally,
        //     e.g. in JS code
        //
        // Remarks:
        //     Defaults to: false.
        public bool Conditional;
    }
}
