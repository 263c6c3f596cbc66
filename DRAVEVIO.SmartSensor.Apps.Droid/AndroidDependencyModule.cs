using Android.Content;
using DRAVEVIO.SmartSensor.Logic;
using WELLATO.XForms.Controls.Droid.Platform;
using Autofac;
using System.Linq;
using System.Runtime;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    /// <summary>
    /// Autofac module for platform dependent implementations for android.
    /// Required for platform specific services.
    /// </summary>
    public class AndroidDependencyModule : Module
    {
        #region Constants

        /// <summary>
        /// The platform namespace. This is used to identify platform dependent classes.
        /// </summary>
        private const string PlatformNamespace = "Platform";

        #endregion

        #region Method

        /// <summary>
        /// Performs the registrations.
        /// </summary>
        /// <param name="builder">The <see cref="ContainerBuilder"/>.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // Registers every type in this assembly whose namespace ends with "Platform" under all
            // its interfaces. Types without a namespace are skipped, and any namespace with that
            // suffix also matches.
            builder.RegisterAssemblyTypes(this.GetType().Assembly)
                   .Where(p => p.Namespace?.EndsWith(PlatformNamespace) ?? false)
                   .AsImplementedInterfaces();
        }

        #endregion
    }
}
