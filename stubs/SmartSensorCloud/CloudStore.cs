// Stands in for the SmartSensor cloud's storage: what the app posts, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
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

        public Dictionary<string, (string User, DateTime Expires)> AccessTokens { get; } = new Dictionary<string, (string, DateTime)>(); // the user (or client) each was issued to
        public Dictionary<string, string> RefreshTokens { get; } = new Dictionary<string, string>(); // the user each was issued to (none: a client's)
        public string SignedInUser { get; set; } = "user"; // the user (or client) the access token of the request answered was issued to
        public string LastSignedInUser { get; set; } = "user"; // the user a token was last issued to: the one a request without a token is answered for
        public Dictionary<string, int> UserIds { get; } = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Each user's own profile and organizations, made at their first use: a private organization of their own, metric units.</summary>
        public Dictionary<string, UserData> Users { get; } = new Dictionary<string, UserData>(StringComparer.OrdinalIgnoreCase);
        public UserData User => Users.TryGetValue(SignedInUser, out var user) ? user : Users[SignedInUser] = new UserData
        {
            Organization = NewOrganization("Private organization", true),
            Profile = new UserProfileResponseDTO
            {
                userMeasurementUnits = CloudServer.UserMeasurementUnits(_ => MeasurementUnitStandard.Metric),
                broadcastMessages = new List<BroadcastMessageResponseDTO>(Broadcasts), landingPages = new List<UserLandingPageResponseDTO>()
            }
        };
        public UserOrganizationResponseDTO Organization { get => User.Organization; set => User.Organization = value; }
        public List<UserOrganizationResponseDTO> OrganizationHistory => User.OrganizationHistory;
        public UserProfileResponseDTO Profile => User.Profile;
        public List<BroadcastMessageResponseDTO> Broadcasts { get; } = new List<BroadcastMessageResponseDTO>();

        public Dictionary<string, UserOrganizationResponseDTO> Organizations { get; } = new Dictionary<string, UserOrganizationResponseDTO>(StringComparer.OrdinalIgnoreCase);
        public List<(UserOrganizationResponseDTO Organization, string Creator)> AllOrganizations { get; } = new List<(UserOrganizationResponseDTO, string)>();

        public List<AssetExtendedResponseDTO> Assets { get; } = new List<AssetExtendedResponseDTO>();
        public Dictionary<int, int[]> AssetGroups { get; } = new Dictionary<int, int[]>(); // the asset groups an organization starts with
        public List<PlantResponseDTO> Plants { get; } = new List<PlantResponseDTO>();
        public List<(int OrganizationId, EventLogResponseDTO Event)> Events { get; } = new List<(int, EventLogResponseDTO)>();
        public Dictionary<string, SensorDetailResponseDTO> Sensors { get; } = new Dictionary<string, SensorDetailResponseDTO>();
        public Dictionary<string, string> SensorPassKeys { get; } = new Dictionary<string, string>();
        public List<(int AssetId, string Code, DateTime Time, string Value)> Measurements { get; } = new List<(int, string, DateTime, string)>();
        public Dictionary<string, int> MeasurementTypeIds { get; } = new Dictionary<string, int>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        public List<object> Received { get; } = new List<object>();

        /// <summary>Forgets the signed-in user: their tokens, profile and organizations; they start anew at their next sign-in.</summary>
        public void ResetUser()
        {
            foreach (var token in AccessTokens.Where(p => p.Value.User == SignedInUser).Select(p => p.Key).ToList())
                AccessTokens.Remove(token);
            foreach (var token in RefreshTokens.Where(p => p.Value == SignedInUser).Select(p => p.Key).ToList())
                RefreshTokens.Remove(token);
            Users.Remove(SignedInUser);
        }

        /// <summary>A new organization, created by the signed-in user (its admin), numbered apart from other ids; it starts with two asset groups.</summary>
        public UserOrganizationResponseDTO NewOrganization(string name, bool isPrivate)
        {
            var organization = new UserOrganizationResponseDTO { organizationID = AllOrganizations.Count + 1, organizationName = name, isPrivateOrgarnization = isPrivate };
            AllOrganizations.Add((organization, SignedInUser));
            AssetGroups[organization.organizationID.Value] = new[] { NextId(), NextId() };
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

        public class UserData
        {
            public UserOrganizationResponseDTO Organization { get; set; }
            public List<UserOrganizationResponseDTO> OrganizationHistory { get; } = new List<UserOrganizationResponseDTO>();
            public UserProfileResponseDTO Profile { get; set; }
        }
    }
}
