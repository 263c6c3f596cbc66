/*
 * Maps the three mounting enum types to a property-type name, and maps each of their member names
 * to a short image name. GetMountingPropertyType resolves a type, given generically or at runtime,
 * through the first table. GetMountingImageName looks up a member's ToString() text in the second
 * table.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class AssetMountingUtils
    {
        #region Private members

        /// <summary>
        /// Keyed by the enum's runtime Type; the value is the enum's own name, e.g.
        /// typeof(TerminalBoxPosition) gives "TerminalBoxPosition".
        /// </summary>
        private static readonly Dictionary<Type, string> _dataTypeToPropertyTypeMap = new Dictionary<Type, string>
        {
            { typeof(AssetMountingType), nameof(AssetMountingType) },
            { typeof(TerminalBoxPosition), nameof(TerminalBoxPosition) },
            { typeof(SensorMountingOrientation), nameof(SensorMountingOrientation) }
        };

        /// <summary>
        /// Member names from all three enums share one table, so the keys must stay unique across
        /// them; a duplicate would make the initializer throw when the class is first used.
        /// </summary>
        private static readonly Dictionary<string, string> _mountingImageDictionary = new Dictionary<string, string>
        {
            // AssetMountingType
            { AssetMountingType.FootMount.ToString(), "foot" },
            { AssetMountingType.FlangeMount.ToString(), "flange" },
            { AssetMountingType.FaceMount.ToString(), "face" },
            { AssetMountingType.FootMountFlangeMount.ToString(), "flangefoot" },
            { AssetMountingType.FootMountFaceMount.ToString(), "facefoot" },

            // TerminalBoxPosition
            { TerminalBoxPosition.Top.ToString(), "top" },
            { TerminalBoxPosition.Bottom.ToString(), "bottom" },
            { TerminalBoxPosition.Left.ToString(), "left" },
            { TerminalBoxPosition.Right.ToString(), "right" },

            // SensorMountingOrientation
            { SensorMountingOrientation.Portrait.ToString(), "portrait" },
            { SensorMountingOrientation.Landscape.ToString(), "landscape" }
        };

        #endregion Private members

        
        public static string GetMountingPropertyType<T>() where T : struct
        {
            return GetMountingPropertyType(typeof(T));
        }

        public static string GetMountingPropertyType(Type type)
        {
            // A null type, or any type other than the three mapped enums, falls through to
            // NotSupportedException.
            if (type != null && _dataTypeToPropertyTypeMap.ContainsKey(type))
                return _dataTypeToPropertyTypeMap[type];

            throw new NotSupportedException();
        }

        public static string GetMountingImageName(string mountingPopertyValue)
        {
            // Indexer lookup: an unmapped value throws KeyNotFoundException. For example,
            // "FootMountFaceMount" returns "facefoot".
            return _mountingImageDictionary[mountingPopertyValue];
        }
    }
}
