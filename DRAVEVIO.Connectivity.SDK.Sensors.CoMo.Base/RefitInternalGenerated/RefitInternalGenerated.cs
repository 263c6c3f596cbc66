using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.RefitInternalGenerated
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsageAttribute(global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
    sealed partial class PreserveAttribute : global::System.Attribute
    {
        //
        // Summary:
        //     Flag to apply to all members in a Type.
        public bool AllMembers;
        //
        // Summary:
        //     Flag to indicate if the decorated element should be preserved conditionally.
        //     Conditional elements will only be kept if the conditional assemblies reference
        //     the element.
        public bool Conditional;
    }
}
