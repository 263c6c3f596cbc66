// Stands in for the SmartSensor cloud's storage: what the app posts, kept in memory.
using System;
using System.Collections.Generic;
using System.Threading;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Broadcast;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.User;

namespace SmartSensorCloud
{
    public class CloudStore
    {
        private int _nextId;

        public int NextId() => Interlocked.Increment(ref _nextId);

        /// <summary>The id of the user (or client) with this name, numbered as they first sign in.</summary>
        public int UserId(string name)
        {
            if (!UserIds.TryGetValue(name, out var id))
                UserIds[name] = id = UserIds.Count + 1;
            return id;
        }

        public Dictionary<string, DateTime> AccessTokens { get; } = new Dictionary<string, DateTime>();
        public Dictionary<string, string> RefreshTokens { get; } = new Dictionary<string, string>(); // the user each was issued to (none: a client's)
        public string SignedInUser { get; set; } = "user"; // the user a token was last issued to
        public Dictionary<string, int> UserIds { get; } = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public UserOrganizationResponseDTO Organization { get; set; }
        public Dictionary<string, UserOrganizationResponseDTO> Organizations { get; } = new Dictionary<string, UserOrganizationResponseDTO>(StringComparer.OrdinalIgnoreCase);
        public List<UserOrganizationResponseDTO> OrganizationHistory { get; } = new List<UserOrganizationResponseDTO>();
        public UserProfileResponseDTO Profile { get; set; }

        public List<AssetExtendedResponseDTO> Assets { get; } = new List<AssetExtendedResponseDTO>();
        public Dictionary<int, int> AssetGroups { get; } = new Dictionary<int, int>(); // an organization's first asset group
        public List<PlantResponseDTO> Plants { get; } = new List<PlantResponseDTO>();
        public List<(int OrganizationId, EventLogResponseDTO Event)> Events { get; } = new List<(int, EventLogResponseDTO)>();
        public Dictionary<string, SensorDetailResponseDTO> Sensors { get; } = new Dictionary<string, SensorDetailResponseDTO>();
        public Dictionary<string, string> SensorPassKeys { get; } = new Dictionary<string, string>();
        public List<(int AssetId, string Code, DateTime Time, string Value)> Measurements { get; } = new List<(int, string, DateTime, string)>();
        public Dictionary<string, int> MeasurementTypeIds { get; } = new Dictionary<string, int>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        public List<object> Received { get; } = new List<object>();

        public CloudStore()
        {
            ResetUser();
        }

        public void ResetUser()
        {
            AccessTokens.Clear();
            RefreshTokens.Clear();
            OrganizationHistory.Clear();
            Organization = NewOrganization("Private organization", true);
            Profile = new UserProfileResponseDTO
            {
                userMeasurementUnits = CloudServer.UserMeasurementUnits(_ => MeasurementUnitStandard.Metric),
                broadcastMessages = new List<BroadcastMessageResponseDTO>(),
                landingPages = new List<UserLandingPageResponseDTO>()
            };
        }

        public UserOrganizationResponseDTO NewOrganization(string name, bool isPrivate)
        {
            var organization = new UserOrganizationResponseDTO { organizationID = NextId(), organizationName = name, isPrivateOrgarnization = isPrivate };
            AssetGroups[organization.organizationID.Value] = NextId();
            if (!isPrivate)
                Organizations[name] = organization;
            return organization;
        }

        public UserOrganizationResponseDTO Join(UserOrganizationResponseDTO organization)
        {
            Organization = organization;
            OrganizationHistory.RemoveAll(p => p.organizationID == organization.organizationID);
            OrganizationHistory.Insert(0, organization);
            return organization;
        }
    }
}
