// Stand-in for Autofac.Core.NonPublicProperty: AutoWireNonPublicProperties() injects registered services into properties
// with non-public setters too, keeping values already set.
using System.Reflection;
using Autofac.Builder;
using Autofac.Core;

namespace Autofac.Core.NonPublicProperty
{
    public static class RegistrationExtensions
    {
        public static IRegistrationBuilder<TLimit, TActivatorData, TStyle> AutoWireNonPublicProperties<TLimit, TActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration)
        {
            return registration.PropertiesAutowired(new NonPublicPropertySelector());
        }

        private class NonPublicPropertySelector : IPropertySelector
        {
            public bool InjectProperty(PropertyInfo propertyInfo, object instance)
            {
                if (propertyInfo.SetMethod == null || propertyInfo.GetMethod == null) return false;
                return propertyInfo.GetValue(instance) == null;
            }
        }
    }
}
