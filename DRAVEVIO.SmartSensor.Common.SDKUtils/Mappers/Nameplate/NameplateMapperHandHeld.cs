/*
 * Converts a handheld sensor nameplate to a NameplateData property list and back. The forward map
 * copies line frequency, running speed, and the bearing numbers and manufacturers of both bearings
 * into "Nameplate_" properties. It also stores the source object in SensorData. The reverse map
 * writes those properties onto the stored object, or onto a new one if none of the right type is
 * present. Fields of the sensor nameplate that have no property are therefore kept only when the
 * stored object is reused.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;

using NameplateMapperHandHeldSensor = DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models.HandHeldNameplate;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperHandHeld : INameplateMapper<NameplateMapperHandHeldSensor>
    {
        public NameplateData Map(NameplateMapperHandHeldSensor sensorNameplate)
        {
            // A null input yields null instead of an empty list.
            if (sensorNameplate == null)
                return null;

            // The DE and NDE bearing fields are stored under the "DS" and "NDS" keys. These are
            // the same keys the MSR mapper uses, so both mappers produce matching property names.
            NameplateData nameplateData = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", sensorNameplate.LineFrequency),
                NameplateMapperHelpers.CreateProperty("Nameplate_Speed", sensorNameplate.RunningSpeed),
                NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", sensorNameplate.DEBearingNumber),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", sensorNameplate.NDEBearingNumber),
                NameplateMapperHelpers.CreateProperty("Nameplate_DS_Manufacturer", sensorNameplate.DEBearingManufacturer),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDS_Manufacturer", sensorNameplate.NDEBearingManufacturer)
            };

            nameplateData.SensorData = sensorNameplate;

            return nameplateData;
        }

        public NameplateMapperHandHeldSensor Map(NameplateData nameplateData)
        {
            // Reusing the stored object preserves unmapped fields. The new-object fallback starts
            // from that type's defaults.
            var sensorNameplate = nameplateData.SensorData as NameplateMapperHandHeldSensor ?? new NameplateMapperHandHeldSensor();

            // Speed and line frequency are read back as floats. The bearing and manufacturer
            // values are read back as strings.
            sensorNameplate.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            sensorNameplate.RunningSpeed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
            sensorNameplate.DEBearingNumber = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.NDEBearingNumber = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);
            sensorNameplate.DEBearingManufacturer = NameplateMapperHelpers.GetStringValue("Nameplate_DS_Manufacturer", nameplateData);
            sensorNameplate.NDEBearingManufacturer = NameplateMapperHelpers.GetStringValue("Nameplate_NDS_Manufacturer", nameplateData);

            return sensorNameplate;
        }
    }
}
