/*
 * Maps an MSR nameplate request, whose machine block holds the motor and bearing details, to a
 * NameplateData list and back. The forward map flattens the machine's fields into fourteen
 * properties and keeps the request in SensorData. The reverse map writes every property onto the
 * Machine of the stored or a new request. A third overload runs the reverse map and then stamps an
 * asset id and configuration profile id. For known profiles it also replaces the shaft rotation
 * type with a value derived from the profile.
 */
using NameplateMapperMsrSensor = DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests.MSRNameplateRequest;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperMsr : INameplateMapper<NameplateMapperMsrSensor>
    {
        public NameplateData Map(NameplateMapperMsrSensor sensorNameplate)
        {
            // A null request returns null. A request without a Machine is still mapped, as shown
            // below.
            if (sensorNameplate == null)
                return null;

            // Machine may be null. The null-conditional reads then give null for every field, so
            // all fourteen properties are still created, each with a null value.
            MSRMachine machine = sensorNameplate.Machine;
            NameplateData nameplateData = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_Voltage", (double?)machine?.Voltage),
                NameplateMapperHelpers.CreateProperty("Nameplate_Current", (double?)machine?.Current),
                NameplateMapperHelpers.CreateProperty("Nameplate_Speed", (double?)machine?.Speed),
                NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact", (double?)machine?.PowerFact),
                NameplateMapperHelpers.CreateProperty("Nameplate_Power", (double?)machine?.Power),
                NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", (double?)machine?.LineFrequency),
                NameplateMapperHelpers.CreateProperty("ShaftRotationType", machine?.ShaftRotationType),
                NameplateMapperHelpers.CreateProperty("MotorType", machine?.MotorType),
                NameplateMapperHelpers.CreateProperty("MotorClass", machine?.MotorClass),
                NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", machine?.DSBearing),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", machine?.NDSBearing),
                NameplateMapperHelpers.CreateProperty("Nameplate_DS_Manufacturer", machine?.DSManufacturer),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDS_Manufacturer", machine?.NDSManufacturer),
                NameplateMapperHelpers.CreateProperty("MotorLoad", machine?.MotorLoad)
            };

            // The request is kept so the reverse Map can update it in place, preserving its ids
            // and other fields.
            nameplateData.SensorData = sensorNameplate;

            return nameplateData;
        }

        public NameplateMapperMsrSensor Map(NameplateData nameplateData)
        {
            // Every following line writes through Machine, so the request's Machine must be
            // non-null here.
            var sensorNameplate = nameplateData.SensorData as NameplateMapperMsrSensor ?? new NameplateMapperMsrSensor();

            sensorNameplate.Machine.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
            sensorNameplate.Machine.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
            sensorNameplate.Machine.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
            sensorNameplate.Machine.PowerFact = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
            sensorNameplate.Machine.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
            sensorNameplate.Machine.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            sensorNameplate.Machine.ShaftRotationType = NameplateMapperHelpers.GetStringValue("ShaftRotationType", nameplateData);
            sensorNameplate.Machine.MotorType = NameplateMapperHelpers.GetStringValue("MotorType", nameplateData);
            sensorNameplate.Machine.MotorClass = NameplateMapperHelpers.GetStringValue("MotorClass", nameplateData);
            sensorNameplate.Machine.DSBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.Machine.NDSBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);
            sensorNameplate.Machine.DSManufacturer = NameplateMapperHelpers.GetStringValue("Nameplate_DS_Manufacturer", nameplateData);
            sensorNameplate.Machine.NDSManufacturer = NameplateMapperHelpers.GetStringValue("Nameplate_NDS_Manufacturer", nameplateData);
            sensorNameplate.Machine.MotorLoad = NameplateMapperHelpers.GetStringValue("MotorLoad", nameplateData);

            return sensorNameplate;
        }

        /// <summary>
        /// The base map runs first, and then the asset and profile ids are applied. The
        /// profile-derived rotation type wins only when the profile is known. For example, profile
        /// 21 sets "Induction", while profile 99 maps to null and leaves the value read from the
        /// properties in place.
        /// </summary>
        public NameplateMapperMsrSensor Map(NameplateData nameplateData, int assetId, int configProfileId)
        {
            NameplateMapperMsrSensor sensorNameplate = Map(nameplateData);
            sensorNameplate.Machine.AssetId = assetId;
            sensorNameplate.ConfigurationProfileId = configProfileId;
            sensorNameplate.Machine.ShaftRotationType = MapConfigProfileToMotorType(configProfileId) ?? sensorNameplate.Machine.ShaftRotationType;
            return sensorNameplate;
        }


        /// <summary>
        /// Profiles 21 and 11 give "Induction", and 32 and 74 give "Synchronous". Any other id
        /// gives null, which the caller treats as "keep the existing value". The caller writes this
        /// result into ShaftRotationType.
        /// </summary>
        private string MapConfigProfileToMotorType(int configProfileId)
        {
            switch (configProfileId)
            {
                case 21:
                    return "Induction";
                case 11:
                    return "Induction";
                case 32:
                    return "Synchronous";
                case 74:
                    return "Synchronous";
                default:
                    return null;
            }
        }
    }
}
