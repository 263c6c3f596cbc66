/*
 * Exposes each SmartSensor command as a property on a shared singleton, pairing a processor type
 * with its listener interface, request type and result type. Every getter passes these four types
 * to the inherited New method each time it is read, so callers get a command by reading the
 * property and follow its outcome through the listener callbacks declared in the Listeners
 * namespace. The config and self-test properties throw NotSupportedException here and are virtual
 * so a sensor-specific subclass can supply them. ReadRawData has a working default that a subclass
 * may replace.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands
{
    /// <summary>
    /// The type arguments follow one pattern throughout: processor, listener, request value, result
    /// value. Commands that take no request use object as the request type.
    /// </summary>
    public class SmartSensorBaseCommands : CommandsBase
    {
        /// <summary>
        /// Built with this class's own constructor, so overrides in a subclass are not reached
        /// through this instance and need the subclass's own.
        /// </summary>
        public static readonly SmartSensorBaseCommands Instance = new SmartSensorBaseCommands();

        /// <summary>
        /// Protected so outside code goes through Instance while subclasses can still derive from
        /// it and override the virtual commands.
        /// </summary>
        protected SmartSensorBaseCommands()
        {
        }

        /// <summary>
        /// The AID goes in as a string and the result is a bool. The listener also carries
        /// OnAidGenerated through its shared authenticate base.
        /// </summary>
        public SmartSensorBaseCommand<IAuthenticateAidListener, string, bool> AuthenticateAid
        {
            get
            {
                return New<AuthenticateAidProcessor, IAuthenticateAidListener, string, bool>();
            }
        }

        public SmartSensorBaseCommand<IAuthenticatePinListener, short, bool> AuthenticatePin
        {
            get
            {
                return New<AuthenticatePinProcessor, IAuthenticatePinListener, short, bool>();
            }
        }

        public SmartSensorBaseCommand<IAuthenticateResetListener, AuthenticateResetRequest, bool> AuthenticateReset
        {
            get
            {
                return New<AuthenticateResetProcessor, IAuthenticateResetListener, AuthenticateResetRequest, bool>();
            }
        }

        /// <summary>
        /// The result type is a SmartSensorDamageReport, but the listener also declares OnNoDamage,
        /// so callers should handle the case with no report.
        /// </summary>
        public SmartSensorBaseCommand<IDamageReportListener, object, SmartSensorDamageReport> DamageReport
        {
            get
            {
                return New<DamageReportProcessor, IDamageReportListener, object, SmartSensorDamageReport>();
            }
        }

        public SmartSensorBaseCommand<IFactoryResetListener, object, bool> FactoryReset
        {
            get
            {
                return New<FactoryResetProcessor, IFactoryResetListener, object, bool>();
            }
        }

        /// <summary>
        /// FlightMode and Stop use the plain ISmartSensorProcessorListener, so they have no
        /// command-specific success callback.
        /// </summary>
        public SmartSensorBaseCommand<ISmartSensorProcessorListener, object, bool> FlightMode
        {
            get
            {
                return New<FlightModeProcessor, ISmartSensorProcessorListener, object, bool>();
            }
        }

        public SmartSensorBaseCommand<IReadBatteryListener, object, float> ReadBattery
        {
            get
            {
                return New<ReadBatteryProcessor, IReadBatteryListener, object, float>();
            }
        }

        public SmartSensorBaseCommand<IReadFirmwareListener, object, string> ReadFirmware
        {
            get
            {
                return New<ReadFirmwareProcessor, IReadFirmwareListener, object, string>();
            }
        }

        public SmartSensorBaseCommand<IReadMacListener, object, string> ReadMac
        {
            get
            {
                return New<ReadMacProcessor, IReadMacListener, object, string>();
            }
        }

        public SmartSensorBaseCommand<IReadUidListener, object, string> ReadUid
        {
            get
            {
                return New<ReadUidProcessor, IReadUidListener, object, string>();
            }
        }

        public SmartSensorBaseCommand<ISetPowerSavingConfigListener, SmartSensorPowerSavingConfig, bool> SetPowerSavingConfig
        {
            get
            {
                return New<SetPowerSavingConfigProcessor, ISetPowerSavingConfigListener, SmartSensorPowerSavingConfig, bool>();
            }
        }

        public SmartSensorBaseCommand<ISetSpeedSyncListener, SmartSensorSpeedSync, bool> SetSpeedSync
        {
            get
            {
                return New<SetSpeedSyncProcessor, ISetSpeedSyncListener, SmartSensorSpeedSync, bool>();
            }
        }

        public SmartSensorBaseCommand<ISetTimezoneListener, int, bool> SetTimezone
        {
            get
            {
                return New<SetTimezoneProcessor, ISetTimezoneListener, int, bool>();
            }
        }

        public SmartSensorBaseCommand<ISmartSensorProcessorListener, object, bool> Stop
        {
            get
            {
                return New<StopProcessor, ISmartSensorProcessorListener, object, bool>();
            }
        }

        /// <summary>
        /// Firmware writes report progress, verifying, updating and completion through separate
        /// callbacks on IWriteFirmwareListener.
        /// </summary>
        public SmartSensorBaseCommand<IWriteFirmwareListener, SmartSensorFirmware, bool> WriteFirmware
        {
            get
            {
                return New<WriteFirmwareProcessor, IWriteFirmwareListener, SmartSensorFirmware, bool>();
            }
        }

        public SmartSensorBaseCommand<IWriteTimeListener, long, bool> WriteTime
        {
            get
            {
                return New<WriteTimeProcessor, IWriteTimeListener, long, bool>();
            }
        }
        
        /// <summary>
        /// Throws NotSupportedException as soon as the property is read on an instance with no
        /// override, before any processor is requested.
        /// </summary>
        public virtual SmartSensorBaseCommand<IReadConfigListener, object, SmartSensorTagConfig> ReadConfig
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// As with ReadConfig, a subclass has to override this to make the self-test command
        /// usable.
        /// </summary>
        public virtual SmartSensorBaseCommand<ISelfTestListener, SmartSensorSelfTestRequest, SmartSensorSelfTest> SelfTest
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        
        public virtual SmartSensorBaseCommand<IWriteConfigListener, SmartSensorTagConfig, bool> WriteConfig
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Unlike the three properties above, this virtual one has a working default, which
        /// subclasses may keep or replace.
        /// </summary>
        public virtual SmartSensorBaseCommand<IReadRawDataListener, object, byte[]> ReadRawData
        {
            get
            {
                return New<ReadRawDataProcessor, IReadRawDataListener, object, byte[]>();
            }
        }

        /// <summary>
        /// Returns a constant true for every command built by this class. A subclass inherits this
        /// answer unless it overrides the method again.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            return true;
        }
    }
}
