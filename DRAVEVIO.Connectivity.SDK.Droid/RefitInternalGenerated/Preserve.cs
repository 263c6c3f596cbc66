/*
 * Declares a Preserve attribute that fits nearly every kind of member, with AllMembers and
 * Conditional flags, for the Xamarin linker convention of keeping marked code; the attribute
 * itself is excluded from code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Connectivity.SDK.Droid.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Class |AttributeTargets.Struct |AttributeTargets.Enum |AttributeTargets.Constructor |AttributeTargets.Method |AttributeTargets.Property |AttributeTargets.Field |AttributeTargets.Event |AttributeTargets.Interface |AttributeTargets.Delegate)]
    internal sealed class PreserveAttribute : System.Attribute {
    
        public bool AllMembers;
    
        public bool Conditional;
    }
}
