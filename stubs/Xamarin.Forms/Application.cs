// Stand-in for Xamarin.Forms (the UI host): Application with its lifecycle hooks.
namespace Xamarin.Forms
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public void SendStart() => OnStart();

        /// <summary>
        /// Unlike Xamarin.Forms, sleeping here saves no application properties.
        /// </summary>
        public void SendSleep() => OnSleep();

        public void SendResume() => OnResume();

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }
    }
}
