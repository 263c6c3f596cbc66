/*
 * Serialises a pump nameplate into the byte layout that CoMoPumpDecoder.BuildNameplate reads. It
 * chooses the long 5.4.1+ layout or the short older one from the firmware version string, then
 * appends a checksum computed over everything written before it.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils
{
    /// <summary>
    /// Contains methods for encoding pump data.
    /// </summary>
    internal class CoMoPumpEncoder
    {
        /// <summary>
        /// Encodes the nameplate.
        /// </summary>
        /// <param name="nameplate">The object which will be encoded.</param>
        internal static byte[] EncodeNameplate(CoMoPumpNameplate nameplate, string firmwareVersion)
        {   
            // Fields are written one after another, so this order must stay exactly in step with
            // the decoder's reads.
            using (var writer = new BinaryWriterExt())
            {
                writer.Write((byte)nameplate.Type);
                // Model and, further down, the three bearing numbers are written at the fixed
                // widths 20 and 10 that the decoder reads back.
                writer.Write(nameplate.Model, 20);
                writer.Write((byte)nameplate.MotorSpeedControl);
                writer.Write(nameplate.Voltage);
                writer.Write(nameplate.Speed);
                writer.Write(nameplate.Frequency);
                writer.Write(nameplate.Current);
                writer.Write(nameplate.Power);
                // Each Write overload is chosen by the property's type, so changing a property's
                // type changes its width and shifts every later field.
                writer.Write(nameplate.NoOfBlades);

                // This must branch on the same 5.4.1 threshold as the decoder. In the older layout
                // the extended fields are not written, even if they are set.
                if (firmwareVersion.ToVersion() >= "5.4.1".ToVersion())
                {
                    writer.Write((byte)nameplate.PumpApplication);
                    writer.Write(nameplate.DeBearingNumber, 10);
                    writer.Write(nameplate.DeBsf);
                    writer.Write(nameplate.DeBpfo);
                    writer.Write(nameplate.DeBpfi);
                    writer.Write(nameplate.NdeBearingNumber, 10);
                    writer.Write(nameplate.NdeBsf);
                    writer.Write(nameplate.NdeBpfo);
                    writer.Write(nameplate.NdeBpfi);
                    writer.Write(nameplate.BearingNumber3rd, 10);
                    writer.Write(nameplate.Bsf3rd);
                    writer.Write(nameplate.Bpfo3rd);
                    writer.Write(nameplate.Bpfi3rd);                    
                    writer.Write(nameplate.NoOfStages);
                    writer.Write((byte)nameplate.ImpellerType);
                    writer.Write(nameplate.ImpellerDiameter);
                    writer.Write((byte)nameplate.FluidType);
                    writer.Write(nameplate.SolidContent);
                    writer.Write(nameplate.AbrasiveSolidContent);
                    writer.Write(nameplate.SolidAverageDiameter);
                    writer.Write(nameplate.FiberContent);
                    writer.Write(nameplate.GasContent);
                    writer.Write(nameplate.FluidWorkingTemperature);
                    writer.Write(nameplate.FluidDensity);
                    writer.Write(nameplate.FluidViscosity);
                    writer.Write(nameplate.MotorPumpSpeedReduction);
                    writer.Write(nameplate.PumpTorqueNoLoad);
                    writer.Write(nameplate.RatedPumpSpeed);
                    writer.Write(nameplate.RatedPumpFlow);
                    writer.Write(nameplate.RatedPumpDifferentialHead);
                    writer.Write(nameplate.RatedPumpEfficiency);
                    writer.Write(nameplate.RatedPumpAbsorbedPower);
                    writer.Write(nameplate.RatedPumpNpshR3);
                }
                else
                {
                    // In the older layout RatedPumpFlow follows NoOfBlades directly, then come the
                    // three fields that exist only in this layout.
                    writer.Write(nameplate.RatedPumpFlow);
                    writer.Write(nameplate.MaxPressure);
                    writer.Write(nameplate.MaxFluidTemp);
                    writer.Write(nameplate.HeadPressure);
                }
                // The checksum covers every byte written so far and must stay after all field
                // writes. The second ToArray then returns the payload with the checksum appended.
                writer.Write(CoMoSensorUtils.ComputeChecksum(writer.ToArray()));
                return writer.ToArray();
            }
        } 
    }
}
