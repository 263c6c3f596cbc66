/*
 * Maps a change log's method and entity type to a task identifier through a fixed lookup table.
 * GetTaskId strips an incoming entry down to those two fields and looks it up, returning null when
 * the pair has no task. Client tasks cover Add, Update and Delete on particular entity types.
 * Master tasks cover the Get pairs.
 */
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    /// <summary>
    /// The names of the tasks a change log can resolve to. The order of the members here does not
    /// affect the lookup table.
    /// </summary>
    public enum ChangeLogTaskId
    {
        AddPlant,
        AddEvent,
        AddAsset,
        AddSensorFeature,
        AddMeasurement,
        AddLogReport,
        AddOrDeletePicture,
        AddRawData,
        UpdateAsset,
        UpdateFavorite,
        UpdateProfile,
        UpdateAID,
        UpdatePasskey,
        UpdateAssetFirmware,
        DeleteAsset,
        GetPlant,
        GetAssets,
        GetAssetGroups,
        GetAssetTypes,
        GetEvents,
        GetConfigData
    }

    public static class ChangeLogExtensions
    {
        /// <summary>
        /// Each key holds only Method and Type, and each pair appears once. Two keys share a task:
        /// Add and Delete on AssetPicture both map to AddOrDeletePicture. The six Get keys are the
        /// same pairs that ChangeLogStore always appends, so each of those store entries resolves
        /// to a Get task.
        /// </summary>
        private static readonly Dictionary<ChangeLog, ChangeLogTaskId> _changeLogTasks = new Dictionary<ChangeLog, ChangeLogTaskId>()
        {
            // Client task
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.Plant }, ChangeLogTaskId.AddPlant},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.Event }, ChangeLogTaskId.AddEvent},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.Asset }, ChangeLogTaskId.AddAsset},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.Feature }, ChangeLogTaskId.AddSensorFeature},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.Measurement }, ChangeLogTaskId.AddMeasurement},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.MeasurementComment }, ChangeLogTaskId.AddLogReport},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.AssetPicture }, ChangeLogTaskId.AddOrDeletePicture},
            { new ChangeLog{Method = ChangeMethod.Add, Type = EntityType.CompleteRawData }, ChangeLogTaskId.AddRawData},

            { new ChangeLog{Method = ChangeMethod.Update, Type = EntityType.Asset}, ChangeLogTaskId.UpdateAsset},
            { new ChangeLog{Method = ChangeMethod.Update, Type = EntityType.Favorite}, ChangeLogTaskId.UpdateFavorite},
            { new ChangeLog{Method = ChangeMethod.Update, Type = EntityType.Profile}, ChangeLogTaskId.UpdateProfile},
            { new ChangeLog{Method = ChangeMethod.Update, Type = EntityType.AssetIdentificationData}, ChangeLogTaskId.UpdateAID},
            { new ChangeLog{Method = ChangeMethod.Update, Type = EntityType.PassKeys}, ChangeLogTaskId.UpdatePasskey},
            { new ChangeLog{Method = ChangeMethod.Update, Type = EntityType.AssetFirmware }, ChangeLogTaskId.UpdateAssetFirmware},

            { new ChangeLog{Method = ChangeMethod.Delete, Type = EntityType.Asset }, ChangeLogTaskId.DeleteAsset},
            { new ChangeLog{Method = ChangeMethod.Delete, Type = EntityType.AssetPicture }, ChangeLogTaskId.AddOrDeletePicture},

            // Master tasks
            { new ChangeLog{Method = ChangeMethod.Get, Type = EntityType.Plant }, ChangeLogTaskId.GetPlant },
            { new ChangeLog{Method = ChangeMethod.Get, Type = EntityType.Asset }, ChangeLogTaskId.GetAssets },
            { new ChangeLog{Method = ChangeMethod.Get, Type = EntityType.AssetGroup }, ChangeLogTaskId.GetAssetGroups },
            { new ChangeLog{Method = ChangeMethod.Get, Type = EntityType.AssetType }, ChangeLogTaskId.GetAssetTypes },
            { new ChangeLog{Method = ChangeMethod.Get, Type = EntityType.Event }, ChangeLogTaskId.GetEvents },
            { new ChangeLog{Method = ChangeMethod.Get, Type = EntityType.ClientConfigData}, ChangeLogTaskId.GetConfigData}
        };

        /// <summary>
        /// Builds a new key from only Method and Type, matching how the table's keys are built, so
        /// other fields on the argument play no part. An unmapped pair, such as Delete on Plant,
        /// returns null rather than throwing.
        /// </summary>
        public static ChangeLogTaskId? GetTaskId(this ChangeLog changeLog)
        {
            var newChangeLog = new ChangeLog { Method = changeLog.Method, Type = changeLog.Type};
            return _changeLogTasks.TryGetValue(newChangeLog, out var task) ? task : (ChangeLogTaskId?)null;
        }

    }
}
