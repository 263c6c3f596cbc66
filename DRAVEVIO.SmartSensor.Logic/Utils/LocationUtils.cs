/*
 * Gets the device position through the Geolocator plugin and returns null when geolocation is
 * unavailable, disabled, lacks permission, or fails. It prefers a cached last-known fix up to one
 * day old, and otherwise asks for a fresh fix with a 10-second timeout.
 * GetCurrentPositionAddressAsync reverse-geocodes that position and returns only the first address
 * found.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class LocationUtils
    {
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();

        public static async Task<Position> GetCurrentPositionAsync()
        {
            IGeolocator locator = CrossGeolocator.Current;
            // The plugin measures DesiredAccuracy in metres.
            locator.DesiredAccuracy = 100;

            if (!locator.IsGeolocationAvailable) return null;

            bool isLocationEnabled = await PermissionUtils.CheckPermissionAsync(PermissionType.Location);

            if (!isLocationEnabled || !locator.IsGeolocationEnabled) return null;

            Position position = null;
            try
            {
                position = await locator.GetLastKnownLocationAsync();
                // For example, a last fix taken 30 hours ago is older than
                // DateTime.Now.AddDays(-1), so a fresh fix is requested.
                if (position == null                                                // null
                    || position.Timestamp < DateTime.Now.AddDays(-1))               // too old
                {
                    // if last position is not available or last update is older than 1 day, get current position
                    position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10), null, true);
                }
            }
            catch (Exception ex)
            {
                // If the cached fix was stale and the fresh request throws, position still holds
                // the stale fix, and that fix is returned.
                _logger.Log($"Unable to get location: {ex?.ToString()}", LogLevel.Debug);
            }

            return position;
        }

        public static async Task<Address> GetCurrentPositionAddressAsync()
        {
            IGeolocator locator = CrossGeolocator.Current;
            var position = await GetCurrentPositionAsync();
            if (position == null)
            {
                _logger.Log("No GPS", LogLevel.Debug);
                return null;
            }

            // Exceptions from reverse geocoding are not caught here and reach the caller.
            IEnumerable<Address> addresses = await locator.GetAddressesForPositionAsync(position);
            if (addresses == null || !addresses.Any())
            {
                _logger.Log("Unable to find adress", LogLevel.Debug);
                return null;
            }

            return addresses.First();
        }
    }
}
