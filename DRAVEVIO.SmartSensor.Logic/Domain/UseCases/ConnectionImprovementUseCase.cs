/*
 * Brings a sensor's connection settings to the values suggested by a per-sensor-type
 * IConnectionImprovementConfig, and reports the outcome to ICallback as a single true or false.
 * ExecuteAsync first runs IsRequiredAsync, which also loads the config strategy and sensor type
 * info that later steps read. It then starts a Flow that reads the config, adjusts it, writes it
 * and records the feature in the backend, then may wait for the sensor to reconnect after a reboot
 * and may rewrite its time. Each step starts a nested use case with this instance as its callback,
 * and those callbacks move the flow on with Next or end it with Fail.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Misc;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ConnectionImprovementUseCase :
        IUseCase<ConnectionImprovementUseCase.Parameter, ConnectionImprovementUseCase.ICallback>,
        ReadSensorConfigUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        ScanAndConnectSensorUseCase.ICallback,
        WriteTimeUseCase.ICallback
    {
        // ============================== Data ==============================

        [Obsolete("Remove param..")]
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// When true, the flow starts even if IsRequiredAsync returns false; IsRequiredAsync is
            /// still evaluated first.
            /// </summary>
            public bool ForceToApply { get; set; }
        }


        public interface ICallback
        {
            void OnConnectionImprovmentFinish(bool isSuccessful);
        }


        // UseCases
        private readonly IAppLogger _logger;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;
        private readonly WriteTimeUseCase _writeTimeUseCase;

        // Other
        private Parameter _parameters;
        /// <summary>
        /// May be null; every use goes through ?., so a caller without a callback gets no
        /// notification of the result.
        /// </summary>
        private ICallback _callback;
        /// <summary>
        /// Assigned only inside IsRequiredAsync, and only once every support check passes. It is
        /// then read by the flow steps and by IsRebootRequired.
        /// </summary>
        private IConnectionImprovementConfig _connectionImprovement;
        private SensorTypeResponse _sensorTypeInfo;
        /// <summary>
        /// Filled by the read step; BuildConfigToBeWritten edits this same object, and
        /// WriteSensorConfig sends it.
        /// </summary>
        private SensorConfigData _sensorConfig;
        private Flow _flow;

        // ============================== Constructor ==============================

        public ConnectionImprovementUseCase(
            IAppLogger logger,
            PackageDropRepository packageDropRepository,
            AddFeatureUseCase addFeatureUseCase,
            ReadSensorConfigUseCase readSensorConfigUseCase,
            WriteTimeUseCase writeTimeUseCase,
            ScanAndConnectSensorUseCase scanAndConnectSensorUseCase,
            WriteSensorConfigUseCase writeSensorConfigUseCase
        )
        {
            _logger = logger;
            _packageDropRepo = packageDropRepository;
            _addFeatureUseCase = addFeatureUseCase;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _writeTimeUseCase = writeTimeUseCase;
            _scanAndConnectSensorUseCase = scanAndConnectSensorUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
        }

        // ============================== Methods ==============================

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // Steps run in the listed order, and each finishes by calling _flow.Next() or
            // _flow.Fail(), either directly or from a nested use case callback. The ExecuteIf
            // conditions decide whether the reboot wait and the time restore run.
            _flow = Flow.CreateFlow(
                FlowTask.New(ReadSensorConfig),
                FlowTask.New(BuildConfigToBeWritten),
                FlowTask.New(WriteSensorConfig),
                FlowTask.New(UpdateBackendFeature),
                FlowTask.New(WaitForRebooting).ExecuteIf(IsRebootRequired),
                FlowTask.New(RestoreTime).ExecuteIf(IsRestoreTimeRequired)
            );

            // The || evaluates IsRequiredAsync before ForceToApply, so the strategy and sensor
            // type info are loaded even when the caller forces the run.
            if (await IsRequiredAsync(parameters.Asset) || _parameters.ForceToApply)
            {
                _flow.Start(OnSuccess, OnFail);
            }
            else
            {
                // When the run is neither required nor forced, it reports false without contacting
                // the sensor.
                _callback?.OnConnectionImprovmentFinish(false);
            }
        }

        /// <summary>
        /// Stops the four nested sensor use cases; the add-feature call and the flow itself are not
        /// stopped here.
        /// </summary>
        public void Stop()
        {
            _readSensorConfigUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _scanAndConnectSensorUseCase.Stop();
            _writeTimeUseCase.Stop();
        }

        /// <summary>
        /// Returns true only when all of these hold: the sensor type has a registered strategy,
        /// config read and write are both supported for this firmware, the firmware has the
        /// BLEConnectionImprove feature, and the asset's sensor lacks the suggested values. For
        /// example, a supported sensor whose stored values already match returns false.
        /// </summary>
        public async Task<bool> IsRequiredAsync(AssetExtendedResponse asset)
        {
            // check if functionality is supported
            var sensorTypeKey = asset.SensorTypeKey;
            var firmwareVersion = asset.FirmwareVersion;

            if (DependencyManager.IsSupported<IConnectionImprovementConfig>(sensorTypeKey) &&
                await _readSensorConfigUseCase.IsSupportedAsync(sensorTypeKey, firmwareVersion) &&
                await _writeSensorConfigUseCase.IsSupportedAsync(sensorTypeKey, firmwareVersion) &&
                await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, asset.FirmwareVersion, "BLEConnectionImprove"))
            {
                _connectionImprovement = DependencyManager.ResolveKeyed<IConnectionImprovementConfig>(sensorTypeKey);
                _sensorTypeInfo = await _packageDropRepo.GetSensorTypeAsync(asset.SensorType);

                if (!_connectionImprovement.HasSuggestedValues(asset.Sensor, _sensorTypeInfo))
                {
                    return true;
                }
            }

            return false;
        }

        // ============================== Connection Manager events ==============================

        private async void ReadSensorConfig()
        {
            // AutoConnectionClose is fixed to false for the read, while the write step takes the
            // caller's value. The result arrives through OnReadConfigSuccess or OnReadConfigFail.
            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
            {
                WithoutAsset = _parameters.Asset,
                ShowPopups = _parameters.ShowPopups,
                DispatchStatusEvents = _parameters.DispatchStatusEvents,
                AutoConnectionClose = false
            }, this);
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(ReadConfig.Result result)
        {
            // Stored before Next() because BuildConfigToBeWritten, the next step, reads it.
            _sensorConfig = result.SensorConfig;
            _flow.Next();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            _flow.Fail();
        }

        /// <summary>
        /// Progress text is ignored; the empty handlers here and below only satisfy the callback
        /// interfaces.
        /// </summary>
        void ReadSensorConfigUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        /// <summary>
        /// Only a config that needed changes and was changed successfully moves on. A null config,
        /// a config that already has the suggested values, or a failed ApplySuggestedValuesToConfig
        /// all end in Fail, so the caller gets false and nothing is written.
        /// </summary>
        private void BuildConfigToBeWritten()
        {
            if (_sensorConfig != null)
            {
                // check current configuration is as we want
                if (_connectionImprovement.HasSuggestedValues(_sensorConfig, _sensorTypeInfo))
                {
                    _logger.Log("Sensor config already up to date", LogLevel.Debug);
                }
                else
                {
                    // Apply values to the configuration
                    if (_connectionImprovement.ApplySuggestedValuesToConfig(_sensorConfig, _sensorTypeInfo))
                    {
                        _flow.Next();
                        return;
                    }
                }
            }

            _flow.Fail();
        }

        private async void WriteSensorConfig()
        {
            await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
            {
                WithoutAsset = _parameters.Asset,
                SensorConfig = _sensorConfig,
                ShowPopups = _parameters.ShowPopups,
                DispatchStatusEvents = _parameters.DispatchStatusEvents,
                AutoConnectionClose = _parameters.AutoConnectionClose
            }, this);
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess(Common.DataModels.Requests.SensorFeatureRequest configFeature)
        {
            _flow.Next();
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            _flow.Fail();
        }

        void WriteSensorConfigUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        /// <summary>
        /// No callback is given to AddFeatureUseCase, so the flow moves on once the call returns,
        /// without checking the backend result.
        /// </summary>
        private async void UpdateBackendFeature()
        {
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.Asset,
                FeatureRequest = _connectionImprovement.GetSuggestedValuesAsSensorFeature(_parameters.Asset, _sensorTypeInfo)
            });

            _flow.Next();
        }

        private bool IsRebootRequired()
        {
            return _connectionImprovement.IsRebootRequired();
        }

        /// <summary>
        /// Waits for the sensor to come back after a reboot by scanning and reconnecting, with a 60
        /// second scan timeout. OnConnectSuccess or OnConnectFail then advances or fails the flow.
        /// </summary>
        private async void WaitForRebooting()
        {
            await _scanAndConnectSensorUseCase.ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
            {
                Asset = _parameters.Asset,
                ScanTimeout = TimeSpan.FromSeconds(60),
                ShowPopups = _parameters.ShowPopups,
                DispatchStatusEvents = _parameters.DispatchStatusEvents,
                AutoConnectionClose = false
            }, this);
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            _flow.Next();
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            _flow.Fail();
        }

        private bool IsRestoreTimeRequired()
        {
            // Time is rewritten only when a reboot was required and time writing is supported for
            // the sensor type. A null Asset passes a null key to IsSupported.
            return IsRebootRequired() && _writeTimeUseCase.IsSupported(_parameters.Asset?.SensorTypeKey);
        }

        private async void RestoreTime()
        {
            await _writeTimeUseCase.ExecuteAsync(new WriteTimeUseCase.Parameter
            {
                Asset = _parameters.Asset,
                ShowPopups = _parameters.ShowPopups,
                DispatchStatusEvents = _parameters.DispatchStatusEvents,
                AutoConnectionClose = _parameters.AutoConnectionClose
            }, this);
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeSuccess()
        {
            _flow.Next();
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeFail()
        {
            _flow.Fail();
        }

        private void OnSuccess()
        {
            _callback?.OnConnectionImprovmentFinish(true);
        }

        /// <summary>
        /// The fail reason is not passed on; every failure reaches the caller as false.
        /// </summary>
        private void OnFail(object failReason = null)
        {
            _callback?.OnConnectionImprovmentFinish(false);
        }
    }
}
