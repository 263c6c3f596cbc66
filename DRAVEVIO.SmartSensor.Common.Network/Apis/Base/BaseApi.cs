using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using Manager = DRAVEVIO.SmartSensor.Common.Network.NetworkManager.NetworkManager;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Base
{
    /// <summary>
    /// Base of the Api classes: the Refit client of TApi at the configured address, api call factories
    /// and the mapper built from the deriving Api's profile.
    /// </summary>
    public abstract class BaseApi<TApi> where TApi : class
    {
        /// <summary>
        /// Statics belong to each closed BaseApi&lt;TApi&gt;, so every TApi has its own lock,
        /// client, address and mapper.
        /// </summary>
        private static readonly object _lock = new object();
        private static readonly Lazy<IMapper> _mapper = new Lazy<IMapper>(CreateMapper);
        private static TApi _api;
        private static string _apiUrl;

        /// <summary>
        /// The client is rebuilt whenever the configured ApiUrl differs from the address the cached
        /// client was made for. The lock stops two threads from both building it.
        /// </summary>
        protected static TApi Api
        {
            get
            {
                lock (_lock)
                {
                    var apiUrl = Manager.NetworkHandler.ApiUrl;
                    if (_api == null || _apiUrl != apiUrl)
                    {
                        _api = Manager.CreateApi<TApi>(apiUrl);
                        _apiUrl = apiUrl;
                    }
                    return _api;
                }
            }
        }

        /// <summary>
        /// Called once per TApi, on a throwaway instance that CreateMapper makes.
        /// </summary>
        protected abstract Profile ProvideMapProfile();

        protected static T Map<T>(object source)
        {
            return _mapper.Value.Map<T>(source);
        }

        /// <summary>
        /// The name defaults to the interface name, e.g. "IFirmwareApi".
        /// </summary>
        protected static IApiCall<T> CreateApiCall<T>(Func<Task<T>> call, string name = null)
        {
            return new ApiCall<T>(call, name ?? typeof(TApi).Name);
        }

        protected static IApiCall<T> CreateSyncableApiCall<T>(Func<Task<T>> call, ChangeLog changeLog, T offlineResponse = default,
            bool preventSync = false, bool requireNetwork = false, bool removePendingPasskeyChangeLog = false, bool isBackgroundSync = false)
        {
            return new ApiCall<T>(call, typeof(TApi).Name)
            {
                ChangeLog = changeLog,
                OfflineResponse = offlineResponse,
                PreventSync = preventSync,
                RequireNetwork = requireNetwork,
                RemovePendingPasskeyChangeLog = removePendingPasskeyChangeLog,
                IsBackgroundSync = isBackgroundSync
            };
        }

        /// <summary>
        /// Uses the first type in this assembly that derives directly from BaseApi&lt;TApi&gt;.
        /// First throws if there is none, and Activator needs a public parameterless constructor.
        /// Runs once, on the first Map call, through the Lazy.
        /// </summary>
        private static IMapper CreateMapper()
        {
            var apiType = typeof(BaseApi<TApi>).Assembly.GetTypes().First(type => type.BaseType == typeof(BaseApi<TApi>));
            var profile = ((BaseApi<TApi>)Activator.CreateInstance(apiType)).ProvideMapProfile();
            return new MapperConfiguration(cfg =>
            {
                // Null source collections stay null instead of becoming empty ones.
                cfg.AllowNullCollections = true;
                cfg.AddProfile(profile);
            }).CreateMapper();
        }
    }
}
