/*
 * Declares an internal attribute that can be placed on nearly every kind of code element and
 * carries two public boolean flags; it has no behavior of its own.
 */
namespace DRAVEVIO.SmartSensor.Logic.RefitInternalGenerated
{
  using System;
  using System.Diagnostics.CodeAnalysis;

  [ExcludeFromCodeCoverage]
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
  internal sealed class PreserveAttribute : Attribute
  {
    public bool AllMembers;
    public bool Conditional;
  }
}
