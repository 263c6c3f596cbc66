// Stand-in for Plugin.Geolocator: a fixed position of this machine from the setting SMARTSENSOR_POSITION ("latitude,longitude")
// and its address from SMARTSENSOR_ADDRESS (JSON of Address); without the position setting no location is available.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Address
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
        public string PostalCode { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null);
    }
}

namespace Plugin.Geolocator
{
    public class GeolocatorImplementation : IGeolocator
    {
        public double DesiredAccuracy { get; set; } = 100;

        public bool IsGeolocationAvailable => ReadPosition() != null;

        public bool IsGeolocationEnabled => IsGeolocationAvailable;

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(ReadPosition());

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) =>
            Task.FromResult(ReadPosition() ?? throw new InvalidOperationException("No position: set SMARTSENSOR_POSITION"));

        public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null)
        {
            var json = Environment.GetEnvironmentVariable("SMARTSENSOR_ADDRESS");
            if (position == null || string.IsNullOrWhiteSpace(json)) return Task.FromResult<IEnumerable<Address>>(new Address[0]);
            var address = JsonSerializer.Deserialize<Address>(json);
            address.Latitude = position.Latitude;
            address.Longitude = position.Longitude;
            return Task.FromResult<IEnumerable<Address>>(new[] { address });
        }

        private static Position ReadPosition()
        {
            var parts = Environment.GetEnvironmentVariable("SMARTSENSOR_POSITION")?.Split(',');
            if (parts == null || parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                return null;
            return new Position { Latitude = latitude, Longitude = longitude, Timestamp = DateTimeOffset.Now };
        }
    }

    public static class CrossGeolocator
    {
        private static readonly Lazy<IGeolocator> _implementation = new Lazy<IGeolocator>(() => new GeolocatorImplementation());

        public static IGeolocator Current => _implementation.Value;
    }
}
