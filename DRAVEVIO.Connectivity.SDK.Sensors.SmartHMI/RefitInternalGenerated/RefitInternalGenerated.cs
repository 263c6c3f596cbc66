/*
 * Declares the internal PreserveAttribute, which can be placed on types, constructors, methods,
 * properties, fields and events. It is excluded from code coverage, and all warnings are off for
 * this file.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

using Refit;

#nullable enable
#pragma warning disable
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.RefitInternalGenerated
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
    sealed partial class PreserveAttribute : global::System.Attribute
    {
        /// <summary>
        /// Being a public field, it can be set by name, as in [Preserve(AllMembers = true)]. It
        /// stays false unless it is set.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
#pragma warning restore
#nullable restore
