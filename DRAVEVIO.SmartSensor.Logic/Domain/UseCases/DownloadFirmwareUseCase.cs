/*
 * Fetches the firmware files that sensors need and stores them through the firmware file
 * repository. The update list in the parameters is reduced to distinct firmware IDs that have an
 * update available. That list can first be used to delete stored files for other IDs, and the
 * repository then filters it down to the IDs still to download. Each remaining file is requested
 * in turn and saved on success, and a failure does not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class DownloadFirmwareUseCase : IUseCase<DownloadFirmwareUseCase.Parameters, DownloadFirmwareUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnDownloadFirmwareSuccess();
            void OnDownloadFirmwareFail(ApiError error);
        }

        public class Parameters
        {
            public IEnumerable<FirmwareUpdateResponse> FirmwaresInformation { get; set; }
            public bool RemoveUnneededFiles { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly FirmwareFileRepository _firmwareFileRepository;

        public DownloadFirmwareUseCase(IApiInvoker apiInvoker, FirmwareFileRepository firmwareFileRepository)
        {
            _apiInvoker = apiInvoker;
            _firmwareFileRepository = firmwareFileRepository;
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            // Keeps only the most recent failure; any single failed download makes the whole run
            // report OnDownloadFirmwareFail with that error.
            ApiError error = null;
            var firmwareIds = GetNeededFirmwareIds(parameters);

            // Null parameters, a null list or no available updates skip all work and report
            // success.
            if (firmwareIds?.Any() == true)
            {
                if (parameters.RemoveUnneededFiles)
                {
                    await _firmwareFileRepository.CleanFilesExceptAsync(firmwareIds);
                }

                var firmwareIdsToDownload = await _firmwareFileRepository.FilterFirmwaresForDownloadAsync(firmwareIds);
                foreach (var firmwareId in firmwareIdsToDownload)
                {
                    await _apiInvoker.InvokeAsync(FirmwareApi.GetFirmwareFile(firmwareId)
                        .OnSuccess(async firmwareFile =>
                        {
                            await _firmwareFileRepository.PutAsync(firmwareFile);
                        })
                        .OnFailure(e =>
                        {
                            error = e;
                        })
                    );
                }
            }

            if (error == null)
                callback?.OnDownloadFirmwareSuccess();
            else
                callback?.OnDownloadFirmwareFail(error);
        }

        public void Stop()
        {
        }

        private IEnumerable<int> GetNeededFirmwareIds(Parameters parameters)
        {
            // Null entries and entries whose UpdateAvailable is false or null are dropped; two
            // entries both pointing at firmware 7 yield 7 once.
            return parameters?.FirmwaresInformation?.Where(p => p?.UpdateAvailable == true).Select(p => p.UpdateFirmwareID).Distinct();
        }
    }
}
