/*
 * Supplies sample data from JSON files embedded in the assembly. Each public getter reads one
 * resource through GetContent, deserializes it into DTOs with Json.NET and converts them with
 * DtoMapper. DtoMapper must therefore be initialized first, because its mapper is only assigned in
 * Initialize.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Common.Network.Mock
{
    public static class TestData
    {
        /// <summary>
        /// Manifest resource names are this prefix plus the file name. Renaming or moving a JSON
        /// file changes the name that GetContent has to find.
        /// </summary>
        private const string TesDataPath = "DRAVEVIO.SmartSensor.Common.Network.Mock.TestData";

        private const string Type = "ext_";

        /// <summary>
        /// Returns the mapped list. A JSON null yields a null list, because DtoMapper is configured
        /// to allow null collections.
        /// </summary>
        public static List<AssetExtendedResponse> GetAssetList()
        {
            string json = GetContent(TesDataPath + ".ext_assetList.json");

            List<AssetExtendedResponseDTO> assetListDTO = JsonConvert.DeserializeObject<List<AssetExtendedResponseDTO>>(json);
            var assetList = DtoMapper.Map<List<AssetExtendedResponse>>(assetListDTO);

            return assetList;
        }

        public static List<AssetGroupResponse> GetAssetGroupList()
        {
            string json = GetContent(TesDataPath + ".ext_assetGroupList.json");

            List<AssetGroupWithCountResponseDTO> groupListDTO = JsonConvert.DeserializeObject<List<AssetGroupWithCountResponseDTO>>(json);
            var groupList = DtoMapper.Map<List<AssetGroupResponse>>(groupListDTO);

            return groupList;
        }

        public static List<AssetType> GetAssetTypeList()
        {
            string json = GetContent(TesDataPath + ".ext_assetTypeList.json");

            List<AssetTypeDTO> typeListDTO = JsonConvert.DeserializeObject<List<AssetTypeDTO>>(json);
            var typeList = DtoMapper.Map<List<AssetType>>(typeListDTO);

            return typeList;
        }

        /// <summary>
        /// Unlike the other getters, this resource holds a single object rather than an array, so
        /// it deserializes to one DTO.
        /// </summary>
        public static PackageDrop GetPackageDropt()
        {
            string json = GetContent(TesDataPath + ".ext_packageDrop.json");

            PackageDropDTO typeListDTO = JsonConvert.DeserializeObject<PackageDropDTO>(json);
            var typeList = DtoMapper.Map<PackageDrop>(typeListDTO);

            return typeList;
        }

        public static List<MeasurementUnitGroupResponse> GetMeasurementUnits()
        {
            string json = GetContent(TesDataPath + ".ext_measurementUnit.json");

            List<MeasurementUnitGroupResponseDTO> measurementUnitsDTO = JsonConvert.DeserializeObject<List<MeasurementUnitGroupResponseDTO>>(json);
            var measurementUnits = DtoMapper.Map<List<MeasurementUnitGroupResponse>>(measurementUnitsDTO);

            return measurementUnits;
        }

        #region Private methods

        /// <summary>
        /// Reads the whole embedded resource as text. GetManifestResourceStream returns null for an
        /// unknown name, and the StreamReader constructor then throws ArgumentNullException.
        /// </summary>
        private static string GetContent(string path)
        {
            var assembly = typeof(TestData).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream(path);
            var text = string.Empty;
            // Disposing the reader also closes the underlying resource stream.
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            return text;
        }

        #endregion
    }
}
