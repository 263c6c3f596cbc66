/*
 * Adds a plant by name: it first checks the locally stored plants for the same name, and only if
 * none matches does it call the remote add-plant API, store the returned plant locally and report
 * its unique id. Both outcomes are reported through the optional callback, never as a return
 * value.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddPlantUseCase : IUseCase<PlantResponse, AddPlantUseCase.ICallback>
    {
        /// <summary>
        /// Receives the outcome; the error text is either the localized duplicate-name message or
        /// the API error's own message.
        /// </summary>
        public interface ICallback
        {
            void OnAddPlantSuccess(string uniqueId);
            void OnAddPlantError(string apiError);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public AddPlantUseCase(IApiInvoker apiInvoker, ILocalization localization, PlantRepository plantRepository)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _plantRepository = plantRepository;
        }

        public async Task ExecuteAsync(PlantResponse request, ICallback callback = null)
        {
            var list = await _plantRepository.GetAllAsync();
            // Exact, case-sensitive comparison against the local repository only; names held
            // anywhere else are not checked here.
            if (list.Any(x => x.PlantName == request.PlantName))
            {
                callback?.OnAddPlantError(_localization.GetString("Error_AddPlant"));
            }
            else
            {
                await _apiInvoker.InvokeAsync(PlantApi.AddPlant(request)
                    .OnSuccess(async (PlantResponse response) =>
                        {
                            // The returned plant, not the request, is stored, and storing finishes
                            // before success is reported.
                            await _plantRepository.PutAsync(response);
                            callback?.OnAddPlantSuccess(response.UniqueID);
                        }
                    )
                    .OnFailure((ApiError apiError) =>
                        {
                            callback?.OnAddPlantError(apiError.Message);
                        }
                    ));
            }
        }

        public void Stop()
        {
        }
    }
}
