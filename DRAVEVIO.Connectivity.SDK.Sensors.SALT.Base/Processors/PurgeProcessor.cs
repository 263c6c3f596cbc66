/*
 * Runs a purge on the sensor and reports its progress. ExecuteAsync writes an empty Purge request
 * to the full transmit-data characteristic and listens for up to 120 seconds, feeding each
 * notification to OnDataReceivedAsync. That callback decodes PurgeStatus variables into
 * _purgeStatus and dispatches each one to listeners. It returns true while the purge is still
 * running. CancelAsync reads the same field to decide whether a PurgeCancel request should still
 * be sent.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class PurgeProcessor : SALTProcessor<object, bool, IPurgeListener>
    {
        /// <summary>
        /// Upper bound for the whole purge exchange, shared by every instance because it is static.
        /// </summary>
        private static readonly TimeSpan _timeout = TimeSpan.FromSeconds(120);

        /// <summary>
        /// Last status reported by the sensor; it holds the enum's default value until the first
        /// PurgeStatus notification arrives.
        /// </summary>
        private SALTPurgeStatus _purgeStatus;

        public PurgeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object _)
        {
            byte[] dataToWrite = SALTRequestFactory.BuildEmptyRequest(SALTHeaderCommand.Purge);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, 
                                                                      dataToWrite, 
                                                                      OnDataReceivedAsync, 
                                                                      this, 
                                                                      _timeout);
            return true;
        }

        #region Private methods

        private Task<bool> OnDataReceivedAsync(SALTHeaderCommand command, string payload)
        {
            // An Ack only confirms the request; it returns true, as a status that is not yet final
            // does.
            if (command == SALTHeaderCommand.Ack)
                return Task.FromResult(true);

            var variableType = SALTDecoder.GetVariableType(payload);

            if (variableType == SALTVariableType.PurgeStatus)
            {
                string purgeStatusHex = SALTDecoder.GetVariableValue(payload);

                _purgeStatus = (SALTPurgeStatus)SALTDecoder.HexStringToByte(purgeStatusHex);

                // Statuses ordered above Cancelled in the enum are treated as invalid and fall
                // through to the error below.
                if (_purgeStatus <= SALTPurgeStatus.Cancelled)
                {
                    Listeners.DispatchEvents(p => p.OnPurgeStatusChanged(_purgeStatus));

                    // Example: Finished, Cancelled or Idle makes IsCompleted true, so false is
                    // returned; any other accepted status returns true.
                    return Task.FromResult(!IsCompleted());
                }
            }

            // Reached for any non-Ack notification that is not a PurgeStatus variable or that
            // carries an out-of-range status.
            ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            return Task.FromResult(false);
        }

        protected override async Task CancelAsync()
        {
            // Relies on enum order: only statuses ordered before Finished send a cancel, so
            // nothing is written once the purge has finished.
            if (_purgeStatus < SALTPurgeStatus.Finished)
            {
                byte[] dataToWrite = SALTRequestFactory.BuildEmptyRequest(SALTHeaderCommand.PurgeCancel);

                // Uses TransmitDataAddress with a plain write, not the write-and-listen used to
                // start the purge, so no reply is awaited.
                await Transporter.WriteToCharacteristicAsync(Addresses.TransmitDataAddress, dataToWrite);
            }
        }

        private bool IsCompleted()
        {
            return _purgeStatus == SALTPurgeStatus.Finished ||
                    _purgeStatus == SALTPurgeStatus.Cancelled ||
                    _purgeStatus == SALTPurgeStatus.Idle;
        }

        #endregion
    }
}
