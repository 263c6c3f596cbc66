/*
 * Serializes a motor nameplate into bytes. It writes the motor name and serial number with lengths
 * 40 and 20, then one options byte, then the three motor configurations in a fixed field order,
 * then the drive-side and non-drive-side bearing blocks. A checksum computed over everything
 * written so far is appended last.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal class CoMoMotorEncoder
    {
        internal static byte[] EncodeNameplate(CoMoMotorNameplate nameplate)
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(nameplate.MotorName, 40);
                writer.Write(nameplate.SerialNumber, 20);

                // A selected config of 0 is encoded as 1, so the options byte never carries 0 in
                // that field.
                byte selectedMotorConfig = nameplate.SelectedMotorConfig > 0 ? nameplate.SelectedMotorConfig : (byte)1;
                var retrofit = true;
                var editable = true;
                var options = (byte)0;
                // Bits 0 and 1 are set from constants that are always true. The next two calls
                // place the selected config and the motor type at bit offsets 2 and 4.
                options.SetBitValue(0, retrofit);
                options.SetBitValue(1, editable);
                options.SetBitsValue(2, 2, selectedMotorConfig);
                options.SetBitsValue(4, 4, (byte)nameplate.MotorType);
                writer.Write(options);
                // Each configuration writes the same six values in the same order: power, line
                // frequency, voltage, current, speed and power factor.
                writer.Write(nameplate.MotorConfig1.Power);
                writer.Write(nameplate.MotorConfig1.LineFrequency);
                writer.Write(nameplate.MotorConfig1.Voltage);
                writer.Write(nameplate.MotorConfig1.Current);
                writer.Write(nameplate.MotorConfig1.Speed);
                writer.Write(nameplate.MotorConfig1.PowerFactor);
                writer.Write(nameplate.MotorConfig2.Power);
                writer.Write(nameplate.MotorConfig2.LineFrequency);
                writer.Write(nameplate.MotorConfig2.Voltage);
                writer.Write(nameplate.MotorConfig2.Current);
                writer.Write(nameplate.MotorConfig2.Speed);
                writer.Write(nameplate.MotorConfig2.PowerFactor);
                writer.Write(nameplate.MotorConfig3.Power);
                writer.Write(nameplate.MotorConfig3.LineFrequency);
                writer.Write(nameplate.MotorConfig3.Voltage);
                writer.Write(nameplate.MotorConfig3.Current);
                writer.Write(nameplate.MotorConfig3.Speed);
                writer.Write(nameplate.MotorConfig3.PowerFactor);
                // Each bearing block writes its name with length 10, followed by three values.
                writer.Write(nameplate.DsBearing, 10);
                writer.Write(nameplate.DsBpfo);
                writer.Write(nameplate.DsBpfi);
                writer.Write(nameplate.DsBsf);
                writer.Write(nameplate.NdsBearing, 10);
                writer.Write(nameplate.NdsBpfo);
                writer.Write(nameplate.NdsBpfi);
                writer.Write(nameplate.NdsBsf);
                // The checksum covers every byte before it, so any field written after this line
                // would not be included in it.
                writer.Write(CoMoSensorUtils.ComputeChecksum(writer.ToArray()));

                return writer.ToArray();
            }
        }
    }
}
