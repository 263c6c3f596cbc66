/*
 * Turns one SmartHMI sensor measurement response into a flat list of named measurement fields for
 * the shared measurement mapper base class. The response is treated as a single measurement point
 * stamped with the current UTC time. Its four process variables (PV, SV, TV, QV) are each scaled
 * by a per-unit divisor from a static table, while temperatures are shifted to Celsius by formula
 * instead. Each scaled value is keyed by its variable prefix joined to its measurement type, and
 * values whose unit is absent from the table are dropped. The NAMUR diagnostic value and a
 * binary-string rendering of the active diagnostics bytes are always emitted first. The only state
 * this class declares is the static conversion table, which is read but never written after
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;


namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    /// <summary>
    /// Both generic arguments are the same response type, because the whole response and each
    /// measurement point it yields are one object, as GetMeasurementPoints shows.
    /// </summary>
    public class MeasurementsMapperSmartHMISensor : MeasurementsMapperBase<SmartHMIMeasurementsResponse, SmartHMIMeasurementsResponse>
    {
        /// <summary>
        /// Maps each device unit to the measurement type it belongs to and a divisor.
        /// GetConvertedValue returns the raw reading divided by ConversionRate, so a rate of 1
        /// passes the value through, and kPa with 1000 turns 250 into 0.25. The three Temperature
        /// entries with rate 0 are never used as divisors, because temperature readings take a
        /// separate formula branch before any division. Keys must be unique, since the collection
        /// initializer calls Add and a repeated unit would throw when the class is first
        /// initialized. The field is static, so it is shared by all instances.
        /// </summary>
        private static readonly Dictionary<SmartHMIMeasurementUnit, ConversionInfo> _conversion = new Dictionary<SmartHMIMeasurementUnit, ConversionInfo>
        {
            { SmartHMIMeasurementUnit.Bar, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 402.18668067657f) },
            { SmartHMIMeasurementUnit.inchHg_32, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 29.530027f) },
            { SmartHMIMeasurementUnit.inchH2O_32, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 33.515556f) },
            { SmartHMIMeasurementUnit.ftH2O_32, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 10215.542f) },
            { SmartHMIMeasurementUnit.mmHg_O, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 750.0627f) },
            { SmartHMIMeasurementUnit.PSI, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 14.503774f) },
            { SmartHMIMeasurementUnit.Pa, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 1f) },
            { SmartHMIMeasurementUnit.kPa, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 1000f) },
            { SmartHMIMeasurementUnit.mmH2O_O, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 1019.7162f) },
            { SmartHMIMeasurementUnit.mH2O_4, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 1.0197163f) },
            { SmartHMIMeasurementUnit.mBar, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 100) },
            { SmartHMIMeasurementUnit.hPa, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 100) },
            { SmartHMIMeasurementUnit.mmHg_C, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 750.0617f) },
            { SmartHMIMeasurementUnit.atm, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 0.9869233f) },
            { SmartHMIMeasurementUnit.q_US_gal_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.035314668f) },
            { SmartHMIMeasurementUnit.q_US_gal_min, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.26417205f) },
            { SmartHMIMeasurementUnit.q_m3_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 1f) },
            { SmartHMIMeasurementUnit.q_US_gal_h, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.21996924f) },
            { SmartHMIMeasurementUnit.q_OUS_gal_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 2.11888f) },
            { SmartHMIMeasurementUnit.vel_ft_s, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 0.00328084f) },
            { SmartHMIMeasurementUnit.vel_m_s, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 0.001f) },
            { SmartHMIMeasurementUnit.q_bbl_h, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.0044028675f) },
            { SmartHMIMeasurementUnit.q_bbl_d, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.000380408f) },
            { SmartHMIMeasurementUnit.q_bbl_min, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.016666668f) },
            { SmartHMIMeasurementUnit.q_ft3_d, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.00144f) },
            { SmartHMIMeasurementUnit.q_bbl_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.000588578f) },
            { SmartHMIMeasurementUnit.q_OUS_gal_h, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 50.85312f) },
            { SmartHMIMeasurementUnit.q_l_ms, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.000016667f) },
            { SmartHMIMeasurementUnit.q_ft3_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 1.44f) },
            { SmartHMIMeasurementUnit.q_OUS_gal_min, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 13.198154f) },
            { SmartHMIMeasurementUnit.q_ft3_h, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 316.7557f) },
            { SmartHMIMeasurementUnit.C, new ConversionInfo(SmartHMIMeasurementTypes.Temperature, 1f) },
            { SmartHMIMeasurementUnit.F, new ConversionInfo(SmartHMIMeasurementTypes.Temperature, 0f) },
            { SmartHMIMeasurementUnit.Ra, new ConversionInfo(SmartHMIMeasurementTypes.Temperature, 0f) },
            { SmartHMIMeasurementUnit.K, new ConversionInfo(SmartHMIMeasurementTypes.Temperature, 0f) },
            { SmartHMIMeasurementUnit.mV, new ConversionInfo(SmartHMIMeasurementTypes.Voltage, 1000f) },
            { SmartHMIMeasurementUnit.ohm, new ConversionInfo(SmartHMIMeasurementTypes.ElectricalResistance, 1f) },
            { SmartHMIMeasurementUnit.Hz, new ConversionInfo(SmartHMIMeasurementTypes.Frequency, 1f) },
            { SmartHMIMeasurementUnit.mA, new ConversionInfo(SmartHMIMeasurementTypes.ElectricCurrent, 1000f) },
            { SmartHMIMeasurementUnit.bbl, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.22702074f) },
            { SmartHMIMeasurementUnit.m3, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 1f) },
            { SmartHMIMeasurementUnit.US_gal, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.21996924f) },
            { SmartHMIMeasurementUnit.l, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.001f) },
            { SmartHMIMeasurementUnit.mm, new ConversionInfo(SmartHMIMeasurementTypes.Length, 1000f) },
            { SmartHMIMeasurementUnit.m, new ConversionInfo(SmartHMIMeasurementTypes.Length, 1f) },
            { SmartHMIMeasurementUnit.OUS_gal, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.006110257f) },
            { SmartHMIMeasurementUnit.@in, new ConversionInfo(SmartHMIMeasurementTypes.Length, 39.37008f) },
            { SmartHMIMeasurementUnit.cm, new ConversionInfo(SmartHMIMeasurementTypes.Length, 100f) },
            { SmartHMIMeasurementUnit.cc, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 1000f) },
            { SmartHMIMeasurementUnit.Sec, new ConversionInfo(SmartHMIMeasurementTypes.Seconds, 1f) },
            { SmartHMIMeasurementUnit.uS_, new ConversionInfo(SmartHMIMeasurementTypes.ElectricConductance, 1f) },
            { SmartHMIMeasurementUnit.pct, new ConversionInfo(SmartHMIMeasurementTypes.Percentage, 1f) },
            { SmartHMIMeasurementUnit.V, new ConversionInfo(SmartHMIMeasurementTypes.Voltage, 1f) },
            { SmartHMIMeasurementUnit.pH_, new ConversionInfo(SmartHMIMeasurementTypes.PH, 1f) },
            { SmartHMIMeasurementUnit.kg, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 1f) },
            { SmartHMIMeasurementUnit.g, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 0.001f) },
            { SmartHMIMeasurementUnit.mg, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 0.000001f) },
            { SmartHMIMeasurementUnit.t, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 0.002f) },
            { SmartHMIMeasurementUnit.lb, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 0.0000011023113f) },
            { SmartHMIMeasurementUnit.ton_UK_, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 0.0000009842065f) },
            { SmartHMIMeasurementUnit.uS_cm, new ConversionInfo(SmartHMIMeasurementTypes.ElectricConductivity, 10f) },
            { SmartHMIMeasurementUnit.mS_cm, new ConversionInfo(SmartHMIMeasurementTypes.ElectricConductivity, 10000f) },
            { SmartHMIMeasurementUnit.N, new ConversionInfo(SmartHMIMeasurementTypes.Force, 1f) },
            { SmartHMIMeasurementUnit.N_m, new ConversionInfo(SmartHMIMeasurementTypes.Torque, 1f) },
            { SmartHMIMeasurementUnit.mass_g_s, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 1000f) },
            { SmartHMIMeasurementUnit.mass_g_min, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 60000f) },
            { SmartHMIMeasurementUnit.mass_g_h, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 3600000f) },
            { SmartHMIMeasurementUnit.mass_kg_s, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 1f) },
            { SmartHMIMeasurementUnit.mass_kg_min, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 60f) },
            { SmartHMIMeasurementUnit.mass_kg_h, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 3600f) },
            { SmartHMIMeasurementUnit.mass_kg_d, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 86400f) },
            { SmartHMIMeasurementUnit.mass_t_min, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 0.06f) },
            { SmartHMIMeasurementUnit.mass_t_h, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 3.6f) },
            { SmartHMIMeasurementUnit.mass_t_d, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 86.4f) },
            { SmartHMIMeasurementUnit.mass_lb_s, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 2.2046223f) },
            { SmartHMIMeasurementUnit.mass_lb_min, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 132.27734f) },
            { SmartHMIMeasurementUnit.mass_lb_h, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 7936.6406f) },
            { SmartHMIMeasurementUnit.mass_lb_d, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 190479.39f) },
            { SmartHMIMeasurementUnit.mass_t_UK_min, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 0.06613866f) },
            { SmartHMIMeasurementUnit.mass_t_UK_h, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 3.9683197f) },
            { SmartHMIMeasurementUnit.mass_t_UK_d, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 95.23967f) },
            { SmartHMIMeasurementUnit.mass_t_US_h, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 3.5431435f) },
            { SmartHMIMeasurementUnit.mass_t_US_d, new ConversionInfo(SmartHMIMeasurementTypes.MassFlowRate, 85.03544f) },
            { SmartHMIMeasurementUnit.kWh, new ConversionInfo(SmartHMIMeasurementTypes.Energy, 0.003412f) },
            { SmartHMIMeasurementUnit.kg_m3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1f) },
            { SmartHMIMeasurementUnit.g_cm3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1000f) },
            { SmartHMIMeasurementUnit.lb_in3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 8.345434f) },
            { SmartHMIMeasurementUnit.lb_ft3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 62.427963f) },
            { SmartHMIMeasurementUnit.kg_l, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1000f) },
            { SmartHMIMeasurementUnit.Std_kg_m3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1f) },
            { SmartHMIMeasurementUnit.Std_g_cm3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1000f) },
            { SmartHMIMeasurementUnit.lb_US_gal, new ConversionInfo(SmartHMIMeasurementTypes.Density, 0.03612729f) },
            { SmartHMIMeasurementUnit.lb_Bl_US_, new ConversionInfo(SmartHMIMeasurementTypes.Density, 0.8427774f) },
            { SmartHMIMeasurementUnit.mbl, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.027496155f) },
            { SmartHMIMeasurementUnit.dmbl, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.0013079506f) },
            { SmartHMIMeasurementUnit.gal, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.035314668f) },
            { SmartHMIMeasurementUnit.cuin, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 61.023743f) },
            { SmartHMIMeasurementUnit.mm_s, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 0.0393701f) },
            { SmartHMIMeasurementUnit.cm_s, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 2.3622048f) },
            { SmartHMIMeasurementUnit.in_s, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 0.19685f) },
            { SmartHMIMeasurementUnit.rev_s, new ConversionInfo(SmartHMIMeasurementTypes.RotationalSpeed, 0.016666668f) },
            { SmartHMIMeasurementUnit.rev_min, new ConversionInfo(SmartHMIMeasurementTypes.RotationalSpeed, 1f) },
            { SmartHMIMeasurementUnit.km_h, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 3.6f) },
            { SmartHMIMeasurementUnit.q_dm3_min, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.06f) },
            { SmartHMIMeasurementUnit.mbl_15_C, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.0083864145f) },
            { SmartHMIMeasurementUnit.lb_Lg_Tn, new ConversionInfo(SmartHMIMeasurementTypes.Mass, 0.03527396f) },
            { SmartHMIMeasurementUnit.Mcal, new ConversionInfo(SmartHMIMeasurementTypes.Energy, 2655223.8f) },
            { SmartHMIMeasurementUnit.kW, new ConversionInfo(SmartHMIMeasurementTypes.Power, 0.001f) },
            { SmartHMIMeasurementUnit.kJ, new ConversionInfo(SmartHMIMeasurementTypes.Energy, 1f) },
            { SmartHMIMeasurementUnit.Mbtu_IT_, new ConversionInfo(SmartHMIMeasurementTypes.Power, 0.0013410221f) },
            { SmartHMIMeasurementUnit.oup_gal_d, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 2.11888f) },
            { SmartHMIMeasurementUnit.ml_min, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.001f) },
            { SmartHMIMeasurementUnit.ml_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.00013977358f) },
            { SmartHMIMeasurementUnit.mbl_d, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.0083864145f) },
            { SmartHMIMeasurementUnit.mbl_s, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.50318485f) },
            { SmartHMIMeasurementUnit.mmd_lh_d, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 12.076437f) },
            { SmartHMIMeasurementUnit.lb_ft, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 15.85f) },
            { SmartHMIMeasurementUnit.l_d, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 0.003666154f) },
            { SmartHMIMeasurementUnit.l_h, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 60f) },
            { SmartHMIMeasurementUnit.Percent_MSW, new ConversionInfo(SmartHMIMeasurementTypes.Concentration, 1000f) },
            { SmartHMIMeasurementUnit.KCAL_s, new ConversionInfo(SmartHMIMeasurementTypes.Power, 0.00085984526f) },
            { SmartHMIMeasurementUnit.kcal_IT_h, new ConversionInfo(SmartHMIMeasurementTypes.Power, 0.0036f) },
            { SmartHMIMeasurementUnit.GJ_s, new ConversionInfo(SmartHMIMeasurementTypes.Power, 3.4121416f) },
            { SmartHMIMeasurementUnit.Deg_, new ConversionInfo(SmartHMIMeasurementTypes.Angle, 1f) },
            { SmartHMIMeasurementUnit.bara, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 401.86032f) },
            { SmartHMIMeasurementUnit.kg_cub_m, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1000000000f) },
            { SmartHMIMeasurementUnit.g_m3, new ConversionInfo(SmartHMIMeasurementTypes.Density, 1000000000000f) },
            { SmartHMIMeasurementUnit.TPU, new ConversionInfo(SmartHMIMeasurementTypes.Consistency, 1f) },
            { SmartHMIMeasurementUnit.NTU, new ConversionInfo(SmartHMIMeasurementTypes.Concentration, 0.1f) },
            { SmartHMIMeasurementUnit.SC00, new ConversionInfo(SmartHMIMeasurementTypes.Density, 0.016018f) },
            { SmartHMIMeasurementUnit.kAh, new ConversionInfo(SmartHMIMeasurementTypes.ElectricCapacity, 1f) },
            { SmartHMIMeasurementUnit.dpstd, new ConversionInfo(SmartHMIMeasurementTypes.Concentration, 1f) },
            { SmartHMIMeasurementUnit.ppm, new ConversionInfo(SmartHMIMeasurementTypes.Concentration, 1000f) },
            { SmartHMIMeasurementUnit.kWs, new ConversionInfo(SmartHMIMeasurementTypes.Energy, 0.8598452f) },
            { SmartHMIMeasurementUnit.kOhm, new ConversionInfo(SmartHMIMeasurementTypes.ElectricalResistance, 0.001f) },
            { SmartHMIMeasurementUnit.kWh2, new ConversionInfo(SmartHMIMeasurementTypes.Energy, 3.6f) },
            { SmartHMIMeasurementUnit.kJs, new ConversionInfo(SmartHMIMeasurementTypes.Energy, 3412.1416f) },
            { SmartHMIMeasurementUnit.ppb, new ConversionInfo(SmartHMIMeasurementTypes.Concentration, 1000000f) },
            { SmartHMIMeasurementUnit.ggal_m, new ConversionInfo(SmartHMIMeasurementTypes.VolumetricFlowRate, 380.41f) },
            { SmartHMIMeasurementUnit.hl, new ConversionInfo(SmartHMIMeasurementTypes.Volume, 0.01f) },
            { SmartHMIMeasurementUnit.dbar, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 0.1f) },
            { SmartHMIMeasurementUnit.inH2O_Std, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 401.4743f) },
            { SmartHMIMeasurementUnit.HmH2O, new ConversionInfo(SmartHMIMeasurementTypes.Pressure, 10197.447f) },
            { SmartHMIMeasurementUnit.m_s, new ConversionInfo(SmartHMIMeasurementTypes.Velocity, 1f) }
        };

        /// <summary>
        /// Holds no state of its own; the application parameters go straight to the base mapper.
        /// </summary>
        public MeasurementsMapperSmartHMISensor(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override string GetFirmwareVersion(AssetSensorResponse asset, SmartHMIMeasurementsResponse measurementData)
        {
            // Falls back to "1.0" when either the asset or its firmware version is null; the
            // measurement data argument is not consulted.
            return asset?.FirmwareVersion ?? "1.0";
        }

        protected override IEnumerable<SmartHMIMeasurementsResponse> GetMeasurementPoints(SmartHMIMeasurementsResponse measurementData)
        {
            // A SmartHMI response carries one set of readings, so it becomes a single-item list
            // and is mapped once as its own measurement point.
            return new List<SmartHMIMeasurementsResponse> { measurementData };
        }

        protected override long GetMeasurementPointTimestampSeconds(SmartHMIMeasurementsResponse measurementPoint)
        {
            // The point is stamped with the current UTC time in Unix seconds at the moment of
            // mapping, not with any time taken from the response, so mapping the same response
            // twice can give different timestamps.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Builds between two and six fields: the two diagnostics fields always, then one field per
        /// process variable whose unit is known to the conversion table.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(SmartHMIMeasurementsResponse measurementPoint, string firmwareVersion)
        {
            // All four variables are converted up front, and each conversion returns its
            // measurement type alongside the value so the checks below can decide whether to emit
            // it.
            var pvConvertedValue = GetConvertedValue(measurementPoint.PVUnit, measurementPoint.PV);
            var svConvertedValue = GetConvertedValue(measurementPoint.SVUnit, measurementPoint.SV);
            var tvConvertedValue = GetConvertedValue(measurementPoint.TVUnit, measurementPoint.TV);
            var qvConvertedValue = GetConvertedValue(measurementPoint.QVUnit, measurementPoint.QV);


            // The diagnostics fields lead the list regardless of the variables; the active
            // diagnostics bytes become one string of binary digits, eight per byte.
            List<MeasurementDataField> returnValue = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(SmartHMIMeasurementTypes.NamurBits, measurementPoint.NAMURDiagnostic),
                MeasurementDataField.Build(SmartHMIMeasurementTypes.ActiveDiagnostics, GetStringBitmask(measurementPoint.ActiveDiagnostics))
            };

            // A variable whose unit fell back to Other is left out entirely rather than emitted
            // under a generic key; for a PV reported in PSI the key becomes "PVPressure".
            if (pvConvertedValue.measurmentType != SmartHMIMeasurementTypes.Other)
                returnValue.Add(MeasurementDataField.Build(GetTrendKey(pvConvertedValue.measurmentType, SmartHMIValueTypes.PV), pvConvertedValue.convertedValue));

            if (svConvertedValue.measurmentType != SmartHMIMeasurementTypes.Other)
                returnValue.Add(MeasurementDataField.Build(GetTrendKey(svConvertedValue.measurmentType, SmartHMIValueTypes.SV), svConvertedValue.convertedValue));

            if (tvConvertedValue.measurmentType != SmartHMIMeasurementTypes.Other)
                returnValue.Add(MeasurementDataField.Build(GetTrendKey(tvConvertedValue.measurmentType, SmartHMIValueTypes.TV), tvConvertedValue.convertedValue));

            // The four blocks differ only in the prefix, so two variables sharing a measurement
            // type still get distinct keys such as "PVTemperature" and "SVTemperature".
            if (qvConvertedValue.measurmentType != SmartHMIMeasurementTypes.Other)
                returnValue.Add(MeasurementDataField.Build(GetTrendKey(qvConvertedValue.measurmentType, SmartHMIValueTypes.QV), qvConvertedValue.convertedValue));

            return returnValue;
        }

        private string GetTrendKey(string measurementType, string valueType)
        {
            // The prefix comes first with no separator: valueType "QV" with measurementType "Mass"
            // gives "QVMass", so the emitted keys depend on the exact constant strings declared
            // below.
            return $"{valueType}{measurementType}";
        }

        private string GetStringBitmask(byte[] byteArray)
        {
            // Each byte is written in base 2, most significant bit first, and left-padded to eight
            // digits, which keeps byte boundaries at fixed positions. For example, bytes {5, 128}
            // give "0000010110000000", and an empty array gives an empty string.
            return string.Concat(byteArray.Select(byteValue => Convert.ToString(byteValue, 2).PadLeft(8, '0')));
        }

        /// <summary>
        /// Returns the unit's measurement type together with the scaled value; the float result of
        /// either branch is widened to double in the tuple.
        /// </summary>
        private (string measurmentType, double convertedValue) GetConvertedValue(SmartHMIMeasurementUnit measurementUnit, float value)
        {
            // Unknown units come back as Other with rate 1, so their value is returned unchanged
            // and the caller drops it.
            var conversionInfo = GetConversion(measurementUnit);

            if (conversionInfo.MeasurmentType == SmartHMIMeasurementTypes.Temperature)
            {
                // Temperatures need an offset as well as a scale, so a single divisor cannot
                // express them. Fahrenheit 212 gives (212 - 32) * 5/9 = 100, Rankine 491.67 gives
                // 0, Kelvin 273.15 gives 0, and Celsius falls to the default arm and passes
                // through. The f suffix makes 5 / 9f a float division; with two integers 5 / 9
                // would be 0.
                var convertedValue = measurementUnit switch
                {
                    SmartHMIMeasurementUnit.F => (value - 32) * (5 / 9f),
                    SmartHMIMeasurementUnit.Ra => (value - 491.67f) * (5 / 9f),
                    SmartHMIMeasurementUnit.K => (value - 273.15f),
                    _ => value,
                };
                // The switch result is already the final value, so the table rate stored for
                // temperature units plays no part here.
                return (conversionInfo.MeasurmentType, convertedValue);
            }

            // Every non-temperature unit, including Other, is divided by its rate: a PSI reading
            // of 29.007548 divided by 14.503774 gives 2.
            return (conversionInfo.MeasurmentType, value / conversionInfo.ConversionRate);
        }

        private ConversionInfo GetConversion(SmartHMIMeasurementUnit measurementUnit)
        {
            if (_conversion.ContainsKey(measurementUnit))
                return _conversion[measurementUnit];

            // A missing unit is not an error. A fresh Other entry with rate 1 is built on each
            // miss instead of throwing KeyNotFoundException, and the table itself is never
            // modified.
            return new ConversionInfo(SmartHMIMeasurementTypes.Other, 1f);
        }

        /// <summary>
        /// Immutable pair of a measurement type name and the divisor applied to raw readings of
        /// that unit; both are set once in the constructor and exposed read-only.
        /// </summary>
        private class ConversionInfo
        {
            public ConversionInfo(string measurmentType, float conversionRate)
            {
                MeasurmentType = measurmentType;
                ConversionRate = conversionRate;
            }

            public string MeasurmentType { get; }
            /// <summary>
            /// The rate is a float, so table constants written with more digits, such as the Bar
            /// entry, are rounded to float precision when stored.
            /// </summary>
            public float ConversionRate { get; }
        }

        /// <summary>
        /// String constants serving both as field names (NamurBits, ActiveDiagnostics) and as the
        /// measurement-type suffix of trend keys. Other marks a unit the table does not know, and
        /// MapMeasurementPoint never emits it as part of a key.
        /// </summary>
        internal static class SmartHMIMeasurementTypes
        {
            public const string ElectricConductivity = "ElectricConductivity";
            public const string AngularFrequency = "AngularFrequency";
            public const string ActiveDiagnostics = "ActiveDiagnostics";
            public const string RotationalSpeed = "RotationalSpeed";
            public const string Length = "Length";
            public const string Volume = "Volume";
            public const string Density = "Density";
            public const string ElectricCapacity = "ElectricCapacity";
            public const string Concentration = "Concentration";
            public const string Velocity = "Velocity";
            public const string Hours = "Hours";
            public const string ElectricConductance = "ElectricConductance";
            public const string Seconds = "Seconds";
            public const string Mass = "Mass";
            public const string VolumetricFlowRate = "VolumetricFlowRate";
            public const string DynamicViscosity = "DynamicViscosity";
            public const string Force = "Force";
            public const string ElectricalResistance = "ElectricalResistance";
            public const string Torque = "Torque";
            public const string Voltage = "Voltage";
            public const string Percentage = "Percentage";
            public const string Power = "Power";
            public const string Consistency = "Consistency";
            public const string KinematicViscosity = "KinematicViscosity";
            public const string Frequency = "Frequency";
            public const string Energy = "Energy";
            public const string Temperature = "Temperature";
            public const string Pressure = "Pressure";
            public const string ElectricCurrent = "ElectricCurrent";
            public const string MassFlowRate = "MassFlowRate";
            public const string Angle = "Angle";
            /// <summary>
            /// The value is lower case "pH", unlike the member name, so keys built from it read
            /// like "PVpH".
            /// </summary>
            public const string PH = "pH";
            public const string NamurBits = "NamurBits";
            public const string Other = "Other";
        }

        /// <summary>
        /// Prefixes for the four process variables; MapMeasurementPoint pairs each with the
        /// matching value and unit fields of the response when building trend keys.
        /// </summary>
        internal static class SmartHMIValueTypes
        {
            public const string PV = "PV";
            public const string SV = "SV";
            public const string TV = "TV";
            public const string QV = "QV";
        }
    }
}
